using System;

internal partial class Module1
{
    internal static readonly uint NoPosition = uint.MaxValue;

    internal static readonly uint WideNoPosition = uint.MaxValue;

    internal static unsafe void SetSize(std.basic_string<sbyte>* n, uint _Newsize)
    {
        sbyte nul = 0;
        *(int*)((byte*)n + 20) = (int)_Newsize;
        Assign(Chars(n) + _Newsize, &nul);
    }

    internal static unsafe void SetSize(std.basic_string<char>* n, uint _Newsize)
    {
        char nul = '\0';
        *(int*)((byte*)n + 20) = (int)_Newsize;
        Assign(Chars(n) + _Newsize, &nul);
    }

    internal static unsafe void ThrowLengthError(std.basic_string<sbyte>* n)
    {
        throw new ArgumentException("string too long");
    }

    internal static unsafe void ThrowOutOfRange(std.basic_string<sbyte>* n)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe void ThrowOutOfRange(std.basic_string<char>* n)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* n, sbyte* _Ptr)
    {
        uint _Count = Length(_Ptr);
        // Text that lies inside n is appended from n itself, by offset, since growing may move it.
        if (Inside(n, _Ptr))
        {
            return Append(n, n, (uint)(_Ptr - Chars(n)), _Count);
        }
        if ((uint)((int)NoPosition - *(int*)((byte*)n + 20)) <= _Count)
        {
            ThrowLengthError(n);
        }
        uint num = (uint)(*(int*)((byte*)n + 20)) + _Count;
        if (0u < _Count && Grow(n, num, false))
        {
            Copy(Chars(n) + *(int*)((byte*)n + 20), _Ptr, _Count);
            SetSize(n, num);
        }
        return n;
    }

    /// <summary>
    /// Moves _Right into n: n takes _Right's bytes or its outside block, and _Right is left empty
    /// and inline.
    /// </summary>
    internal static unsafe std.basic_string<sbyte>* Move(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        if (n != _Right)
        {
            std.allocator<sbyte> left;
            std.allocator<sbyte> right;
            if (AreNotEqual(GetAllocator(n, &left), GetAllocator(_Right, &right)) && 16u <= (uint)(*(int*)((byte*)_Right + 24)))
            {
                Assign(n, _Right);
            }
            else
            {
                Tidy(n, true, 0u);
                if (16u <= (uint)(*(int*)((byte*)_Right + 24)))
                {
                    *(int*)((byte*)n + 4) = *(int*)((byte*)_Right + 4);
                }
                else
                {
                    Copy((sbyte*)((byte*)n + 4), (sbyte*)((byte*)_Right + 4), (uint)(*(int*)((byte*)_Right + 20) + 1));
                }
                *(int*)((byte*)n + 20) = *(int*)((byte*)_Right + 20);
                *(int*)((byte*)n + 24) = *(int*)((byte*)_Right + 24);
                Tidy(_Right, false, 0u);
            }
        }
        return n;
    }

    internal static unsafe sbyte* AllocateBytes(uint _Count, int p)
    {
        return (sbyte*)@new(_Count);
    }

    internal static unsafe void Tidy(std.dj* n)
    {
        Tidy((std.basic_stringbuf<sbyte>*)n);
    }

    internal static unsafe void SetGetArea(std.basic_streambuf<sbyte>* n, sbyte* _First, sbyte* _Next, sbyte* _Last)
    {
        *(int*)((byte*)n + 4) = (int)_First;
        *(int*)((byte*)n + 8) = (int)_Next;
        *(int*)((byte*)n + 12) = (int)_Last;
    }

    internal static unsafe void SetPutArea(std.basic_streambuf<sbyte>* n, sbyte* _First, sbyte* _Last)
    {
        SetPutArea(n, _First, _First, _Last);
    }

    internal static unsafe sbyte* GetAreaFirst(std.basic_streambuf<sbyte>* n)
    {
        return (sbyte*)(*(int*)((byte*)n + 4));
    }

    internal static unsafe sbyte* GetAreaLast(std.basic_streambuf<sbyte>* n)
    {
        return (sbyte*)(*(int*)((byte*)n + 12));
    }

    internal static unsafe sbyte* PutAreaNext(std.basic_streambuf<sbyte>* n)
    {
        return (sbyte*)(*(int*)((byte*)n + 20));
    }

    internal static unsafe sbyte* PutAreaLast(std.basic_streambuf<sbyte>* n)
    {
        return (sbyte*)(*(int*)((byte*)n + 24));
    }

    internal static unsafe void DestroyStreamBuffer(std.basic_streambuf<sbyte>* n)
    {
        std.locale* locale = (std.locale*)(*(int*)((byte*)n + 56));
        if (locale != null)
        {
            DestroyLocale(locale);
            delete((void*)locale);
        }
    }

    internal static unsafe std.locale.facet* ReleaseFacet(int n)
    {
        *(int*)((byte*)n + 4) -= 1;
        return *(int*)((byte*)n + 4) == 0 ? (std.locale.facet*)n : null;
    }

    internal static unsafe void DeleteFacet(std.locale.facet* n)
    {
        if (n != null)
        {
            DestroyFacet(n);
            delete((void*)n);
        }
    }

    internal static unsafe void DestroyFacetBase(std.locale.facet* n)
    {
    }

    internal static unsafe void DestroyError(std.exception* n)
    {
        if (*((byte*)n + 8) != 0)
        {
            delete((void*)(*(int*)((byte*)n + 4)));
        }
        *(int*)((byte*)n + 4) = 0;
        *((byte*)n + 8) = 0;
    }

    /// <summary>
    /// Drops one use of the counter; the last use deletes the owned object and drops one weak
    /// count, and the last weak count deletes the counter.
    /// </summary>
    internal static unsafe void Release(boost.detail.shared_count* n)
    {
        int counter = *(int*)n;
        if (counter != 0)
        {
            *(int*)((byte*)counter + 4) -= 1;
            if (*(int*)((byte*)counter + 4) == 0)
            {
                delete((void*)(*(int*)((byte*)counter + 12)));
                *(int*)((byte*)counter + 8) -= 1;
                if (*(int*)((byte*)counter + 8) == 0)
                {
                    DestroyCounter((boost.detail.sp_counted_base*)counter);
                    delete((void*)counter);
                }
            }
        }
    }

    /// <summary>
    /// n leaves the iterator list of its old proxy and goes first in the list of _Right's proxy.
    /// </summary>
    internal static unsafe void Adopt(std._Iterator_base12* n, std._Iterator_base12* _Right)
    {
        int proxy = *(int*)_Right;
        if (*(int*)n != proxy)
        {
            Orphan(n);
            if (proxy != 0)
            {
                *(int*)((byte*)n + 4) = *(int*)((byte*)proxy + 4);
                *(int*)((byte*)proxy + 4) = (int)n;
                *(int*)n = proxy;
            }
        }
    }

    internal static unsafe void Orphan(std._Iterator_base12* n)
    {
        if (*(int*)n != 0)
        {
            int* next = (int*)(*(int*)n + 4);
            while (*next != 0 && *next != (int)n)
            {
                next = (int*)(*next + 4);
            }
            if (*next != 0)
            {
                *next = *(int*)((byte*)n + 4);
            }
            *(int*)n = 0;
        }
    }

    internal static unsafe std.dv* Assign(std.dv* n, std.dv* p)
    {
        Assign((std.dw*)n, (std.dw*)p);
        return n;
    }

    internal static unsafe std.eh* Assign(std.eh* n, std.eh* p)
    {
        Assign((std.ei*)n, (std.ei*)p);
        return n;
    }

    internal static unsafe std.fu* Assign(std.fu* n, std.fu* p)
    {
        Assign((std.fw*)n, (std.fw*)p);
        return n;
    }

    internal static unsafe std.ft* Assign(std.ft* n, std.ft* p)
    {
        Assign((std.fv*)n, (std.fv*)p);
        return n;
    }

    internal static unsafe std._String_const_iterator<sbyte>* Assign(std._String_const_iterator<sbyte>* n, std._String_const_iterator<sbyte>* p)
    {
        Assign((std.ff*)n, (std.ff*)p);
        *(int*)((byte*)n + 8) = *(int*)((byte*)p + 8);
        return n;
    }

    internal static unsafe boost.ez* GetPointer(std.dt* n)
    {
        return (boost.ez*)(*(int*)((byte*)n + 8));
    }

    internal static unsafe void DestroyVector(std.es* n)
    {
        delete((void*)(*(int*)((byte*)n + 4)));
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        *(int*)((byte*)n + 12) = 0;
    }

    internal static unsafe void DestroyVector(std.et* n)
    {
        DestroyVector((std.es*)n);
    }

    internal static unsafe bool IsEmpty(std.vector<short>* n)
    {
        return *(int*)((byte*)n + 4) == *(int*)((byte*)n + 8);
    }

    internal static unsafe uint Size(std.vector<double>* n)
    {
        return (uint)((*(int*)((byte*)n + 8) - *(int*)((byte*)n + 4)) / 8);
    }

    internal static unsafe void Fill(short[] _Array, std.vector<short>* n)
    {
        std.allocator<short> allocator;
        short* first = Allocate(&allocator, (uint)_Array.Length);
        System.Runtime.InteropServices.Marshal.Copy(_Array, 0, (IntPtr)first, _Array.Length);
        *(int*)((byte*)n + 4) = (int)first;
        *(int*)((byte*)n + 8) = (int)(first + _Array.Length);
        *(int*)((byte*)n + 12) = (int)(first + _Array.Length);
    }
}
