using System;

internal partial class Module1
{
    internal static readonly uint bgk = uint.MaxValue;

    internal static readonly uint bgl = uint.MaxValue;

    /// <summary>
    /// Sets the length and writes the zero after the text: _Newsize 5 puts the zero at index 5.
    /// </summary>
    internal static unsafe void cuv(std.dg* n, uint _Newsize)
    {
        sbyte nul = 0;
        *(int*)((byte*)n + 20) = (int)_Newsize;
        cmc(ctf(n) + _Newsize, &nul);
    }

    internal static unsafe void ctm(std.di* n, uint _Newsize)
    {
        char nul = '\0';
        *(int*)((byte*)n + 20) = (int)_Newsize;
        cly(cto(n) + _Newsize, &nul);
    }

    internal static unsafe void cuy(std.dg* n)
    {
        throw new ArgumentException("string too long");
    }

    internal static unsafe void cuz(std.dg* n)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe void cvd(std.di* n)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe std.dg* ctc(std.dg* n, sbyte* _Ptr)
    {
        uint _Count = clz(_Ptr);
        std.dg* result;
        // Text that lies inside n is appended from n itself, by offset, since growing may move it.
        if (Inside(n, _Ptr))
        {
            result = ctc(n, n, (uint)(_Ptr - ctf(n)), _Count);
            return result;
        }
        // With length 10, (uint)(-1 - 10) is 4294967285, so any count from 4294967285 up throws
        // before num can wrap.
        if ((uint)((int)bgk - *(int*)((byte*)n + 20)) <= _Count)
        {
            cuy(n);
        }
        uint num = (uint)(*(int*)((byte*)n + 20)) + _Count;
        // Nothing is copied when the count is zero or Grow returns false; n is returned either
        // way.
        if (0u < _Count && Grow(n, num, false))
        {
            // Copies at the old end, read before cuv raises the length.
            cma(ctf(n) + *(int*)((byte*)n + 20), _Ptr, _Count);
            cuv(n, num);
        }
        result = n;
        return result;
    }

    /// <summary>
    /// Moves _Right into n: n takes _Right's bytes or its outside block, and _Right is left empty
    /// and inline.
    /// </summary>
    internal static unsafe std.dg* ctb(std.dg* n, std.dg* _Right)
    {
        if (n != _Right)
        {
            std.fa left;
            std.fa right;
            // eja is used only when the allocators differ and _Right's text is in an outside
            // block; otherwise the words move directly.
            if (AreNotEqual(ctd(n, &left), ctd(_Right, &right)) && 16u <= (uint)(*(int*)((byte*)_Right + 24)))
            {
                eja(n, _Right);
            }
            else
            {
                cte(n, true, 0u);
                // Capacity 16 or more means the word at offset 4 points to an outside block; below
                // that the text lies inline there.
                if (16u <= (uint)(*(int*)((byte*)_Right + 24)))
                {
                    *(int*)((byte*)n + 4) = *(int*)((byte*)_Right + 4);
                }
                else
                {
                    cma((sbyte*)((byte*)n + 4), (sbyte*)((byte*)_Right + 4), (uint)(*(int*)((byte*)_Right + 20) + 1));
                }
                *(int*)((byte*)n + 20) = *(int*)((byte*)_Right + 20);
                *(int*)((byte*)n + 24) = *(int*)((byte*)_Right + 24);
                // Reset without freeing, since the block now belongs to n.
                cte(_Right, false, 0u);
            }
        }
        std.dg* result = n;
        return result;
    }

    internal static unsafe sbyte* cwv(uint _Count, int p)
    {
        sbyte* result = (sbyte*)@new(_Count);
        return result;
    }

    internal static unsafe void crr(std.dj* n)
    {
        ctu((std.en*)n);
    }

    internal static unsafe void dxx(std.dm* n, sbyte* _First, sbyte* _Next, sbyte* _Last)
    {
        *(int*)((byte*)n + 4) = (int)_First;
        *(int*)((byte*)n + 8) = (int)_Next;
        *(int*)((byte*)n + 12) = (int)_Last;
    }

    /// <summary>
    /// The second triple starts empty: first and next both point at _First.
    /// </summary>
    internal static unsafe void dxy(std.dm* n, sbyte* _First, sbyte* _Last)
    {
        dxy(n, _First, _First, _Last);
    }

    internal static unsafe sbyte* dzk(std.dm* n)
    {
        sbyte* result = (sbyte*)(*(int*)((byte*)n + 4));
        return result;
    }

    internal static unsafe sbyte* dxw(std.dm* n)
    {
        sbyte* result = (sbyte*)(*(int*)((byte*)n + 12));
        return result;
    }

    internal static unsafe sbyte* dxv(std.dm* n)
    {
        sbyte* result = (sbyte*)(*(int*)((byte*)n + 20));
        return result;
    }

    internal static unsafe sbyte* dzl(std.dm* n)
    {
        sbyte* result = (sbyte*)(*(int*)((byte*)n + 24));
        return result;
    }

    internal static unsafe void dxz(std.el* n)
    {
        std.locale* locale = (std.locale*)(*(int*)((byte*)n + 56));
        if (locale != null)
        {
            cmy(locale);
            delete((void*)locale);
        }
    }

    /// <summary>
    /// Drops one reference; only the last gives back the facet for the caller to delete, any other
    /// gives null.
    /// </summary>
    internal static unsafe std.locale.facet* dvw(int n)
    {
        std.locale.facet* result = null;
        *(int*)((byte*)n + 4) -= 1;
        if (*(int*)((byte*)n + 4) == 0)
        {
            result = (std.locale.facet*)n;
        }
        return result;
    }

    internal static unsafe void cwe(std.locale.facet* n)
    {
        if (n != null)
        {
            cmx(n);
            delete((void*)n);
        }
    }

    internal static unsafe void duy(std.locale.facet* n)
    {
    }

    internal static unsafe void eei(std.exception* n)
    {
        // The byte at 8 marks the text at 4 as owned; clearing both makes a second call free
        // nothing.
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
    internal static unsafe void dwk(boost.detail.shared_count* n)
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
                    dwj((boost.detail.sp_counted_base*)counter);
                    delete((void*)counter);
                }
            }
        }
    }

    /// <summary>
    /// n leaves the iterator list of its old proxy and goes first in the list of _Right's proxy.
    /// </summary>
    internal static unsafe void cmh(std._Iterator_base12* n, std._Iterator_base12* _Right)
    {
        int proxy = *(int*)_Right;
        // An iterator already on that proxy is left as it is; with no proxy it ends up only
        // unlinked.
        if (*(int*)n != proxy)
        {
            cmi(n);
            if (proxy != 0)
            {
                *(int*)((byte*)n + 4) = *(int*)((byte*)proxy + 4);
                *(int*)((byte*)proxy + 4) = (int)n;
                *(int*)n = proxy;
            }
        }
    }

    internal static unsafe void cmi(std._Iterator_base12* n)
    {
        if (*(int*)n != 0)
        {
            int* next = (int*)(*(int*)n + 4);
            // Walks next links from the proxy's list head at offset 4 to the one that points at n.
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

    internal static unsafe std.dv* csz(std.dv* n, std.dv* p)
    {
        cta((std.dw*)n, (std.dw*)p);
        std.dv* result = n;
        return result;
    }

    internal static unsafe std.eh* cqw(std.eh* n, std.eh* p)
    {
        cqx((std.ei*)n, (std.ei*)p);
        std.eh* result = n;
        return result;
    }

    internal static unsafe std.fu* cum(std.fu* n, std.fu* p)
    {
        cur((std.fw*)n, (std.fw*)p);
        std.fu* result = n;
        return result;
    }

    internal static unsafe std.ft* cuq(std.ft* n, std.ft* p)
    {
        cut((std.fv*)n, (std.fv*)p);
        std.ft* result = n;
        return result;
    }

    internal static unsafe std.fc* csq(std.fc* n, std.fc* p)
    {
        csw((std.ff*)n, (std.ff*)p);
        *(int*)((byte*)n + 8) = *(int*)((byte*)p + 8);
        std.fc* result = n;
        return result;
    }

    internal static unsafe boost.ez* csn(std.dt* n)
    {
        boost.ez* result = (boost.ez*)(*(int*)((byte*)n + 8));
        return result;
    }

    internal static unsafe void dym(std.es* n)
    {
        // Clearing all three words leaves the vector empty, and a repeat call deletes null.
        delete((void*)(*(int*)((byte*)n + 4)));
        *(int*)((byte*)n + 4) = 0;
        *(int*)((byte*)n + 8) = 0;
        *(int*)((byte*)n + 12) = 0;
    }

    internal static unsafe void dyo(std.et* n)
    {
        dym((std.es*)n);
    }

    internal static unsafe bool dyr(std.ed* n)
    {
        bool result = *(int*)((byte*)n + 4) == *(int*)((byte*)n + 8);
        return result;
    }

    internal static unsafe uint dyw(std.ef* n)
    {
        // Elements are 8 bytes: begin 0x1000 and end 0x1018 give 3.
        uint result = (uint)((*(int*)((byte*)n + 8) - *(int*)((byte*)n + 4)) / 8);
        return result;
    }

    internal static unsafe void cwk(short[] _Array, std.ed* n)
    {
        std.fe allocator;
        short* first = Allocate(&allocator, (uint)_Array.Length);
        // End and capacity end are set equal, so the vector has no spare room.
        System.Runtime.InteropServices.Marshal.Copy(_Array, 0, (IntPtr)first, _Array.Length);
        *(int*)((byte*)n + 4) = (int)first;
        *(int*)((byte*)n + 8) = (int)(first + _Array.Length);
        *(int*)((byte*)n + 12) = (int)(first + _Array.Length);
    }
}
