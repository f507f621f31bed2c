/*
 * Keeps narrow and wide native strings consistent, exposes the get and put areas of a stream
 * buffer, and releases reference-counted and owned native objects. Every string writer finishes
 * through SetSize, which stores the size at offset 20 and a terminator right after the last char,
 * so size and terminator always agree. Iterators join a container proxy's list through Adopt and
 * leave it through Orphan, and both edit the same singly linked list. Counted objects, facets and
 * exceptions are released only when their count reaches zero or their ownership flag is set.
 */
using System;

internal static partial class Module1
{
    /// <summary>
    /// All bits are set, so Append reads this as -1. Minus one minus the size, taken unsigned, is
    /// the room left before the size would wrap.
    /// </summary>
    internal static readonly uint NoPosition = uint.MaxValue;

    internal static readonly uint WideNoPosition = uint.MaxValue;

    internal static unsafe void SetSize(std.basic_string<sbyte>* str, uint _Newsize)
    {
        // The terminator is copied from this local right after the size word is stored, so index
        // size always holds zero.
        sbyte nul = 0;
        *(int*)((byte*)str + 20) = (int)_Newsize;
        Assign(Chars(str) + _Newsize, &nul);
    }

    internal static unsafe void SetSize(std.basic_string<char>* str, uint _Newsize)
    {
        char nul = '\0';
        *(int*)((byte*)str + 20) = (int)_Newsize;
        Assign(Chars(str) + _Newsize, &nul);
    }

    internal static unsafe void ThrowLengthError(std.basic_string<sbyte>* str)
    {
        throw new ArgumentException("string too long");
    }

    /// <summary>
    /// Always throws; str is not read.
    /// </summary>
    internal static unsafe void ThrowOutOfRange(std.basic_string<sbyte>* str)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe void ThrowOutOfRange(std.basic_string<char>* str)
    {
        throw new ArgumentOutOfRangeException(null, "invalid string position");
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* str, sbyte* _Ptr)
    {
        // The appended length is found by scanning _Ptr for its terminator.
        uint _Count = Length(_Ptr);
        // Text that lies inside str is appended from str itself, by offset, since growing may move it.
        if (Inside(str, _Ptr))
        {
            return Append(str, str, (uint)(_Ptr - Chars(str)), _Count);
        }
        // With size 10, the room is 4294967285, and a count that large or larger throws before any
        // memory is touched.
        if ((uint)((int)NoPosition - *(int*)((byte*)str + 20)) <= _Count)
        {
            ThrowLengthError(str);
        }
        uint num = (uint)(*(int*)((byte*)str + 20)) + _Count;
        // A zero count skips Grow, so an empty append never changes storage. A false Grow also
        // leaves str unchanged.
        if (0u < _Count && Grow(str, num, false))
        {
            // New chars go after the old ones. With size 5 and 3 chars, the copy fills offsets 5
            // to 7, and SetSize then writes the terminator at 8.
            Copy(Chars(str) + *(int*)((byte*)str + 20), _Ptr, _Count);
            SetSize(str, num);
        }
        return str;
    }

    /// <summary>
    /// Moves _Right into str: str takes _Right's bytes or its outside block, and _Right is left empty
    /// and inline.
    /// </summary>
    internal static unsafe std.basic_string<sbyte>* Move(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        // Moving a string into itself does nothing.
        if (str != _Right)
        {
            std.allocator<sbyte> left;
            std.allocator<sbyte> right;
            // With unequal allocators, an outside block is not handed over and its chars are
            // copied instead. An inline string takes the other path either way.
            if (AreNotEqual(GetAllocator(str, &left), GetAllocator(_Right, &right)) && 16u <= (uint)(*(int*)((byte*)_Right + 24)))
            {
                Assign(str, _Right);
            }
            else
            {
                // str is reset before it receives _Right's fields, which then overwrite its
                // pointer, size and capacity.
                Tidy(str, true, 0u);
                // Capacity 16 or more marks an outside block, whose pointer is taken as it is.
                if (16u <= (uint)(*(int*)((byte*)_Right + 24)))
                {
                    *(int*)((byte*)str + 4) = *(int*)((byte*)_Right + 4);
                }
                else
                {
                    // Inline chars are copied together with their terminator, so size 5 copies 6
                    // bytes.
                    Copy((sbyte*)((byte*)str + 4), (sbyte*)((byte*)_Right + 4), (uint)(*(int*)((byte*)_Right + 20) + 1));
                }
                *(int*)((byte*)str + 20) = *(int*)((byte*)_Right + 20);
                *(int*)((byte*)str + 24) = *(int*)((byte*)_Right + 24);
                // Runs last, after every field of _Right has been read into str.
                Tidy(_Right, false, 0u);
            }
        }
        return str;
    }

    internal static unsafe sbyte* AllocateBytes(uint _Count, int p)
    {
        // The count is in bytes, since each element is one byte.
        return (sbyte*)@new(_Count);
    }

    internal static unsafe void Tidy(std.dj* buffer)
    {
        // dj has the 72-byte size of a narrow string buffer and is torn down as one.
        Tidy((std.basic_stringbuf<sbyte>*)buffer);
    }

    /// <summary>
    /// The get area's first, next and last pointers occupy offsets 4, 8 and 12.
    /// </summary>
    internal static unsafe void SetGetArea(std.basic_streambuf<sbyte>* buffer, sbyte* _First, sbyte* _Next, sbyte* _Last)
    {
        *(int*)((byte*)buffer + 4) = (int)_First;
        *(int*)((byte*)buffer + 8) = (int)_Next;
        *(int*)((byte*)buffer + 12) = (int)_Last;
    }

    internal static unsafe void SetPutArea(std.basic_streambuf<sbyte>* buffer, sbyte* _First, sbyte* _Last)
    {
        // Next starts at first, so the new put area holds no written chars.
        SetPutArea(buffer, _First, _First, _Last);
    }

    internal static unsafe sbyte* GetAreaFirst(std.basic_streambuf<sbyte>* buffer)
    {
        return (sbyte*)(*(int*)((byte*)buffer + 4));
    }

    internal static unsafe sbyte* GetAreaLast(std.basic_streambuf<sbyte>* buffer)
    {
        return (sbyte*)(*(int*)((byte*)buffer + 12));
    }

    internal static unsafe sbyte* PutAreaNext(std.basic_streambuf<sbyte>* buffer)
    {
        return (sbyte*)(*(int*)((byte*)buffer + 20));
    }

    internal static unsafe sbyte* PutAreaLast(std.basic_streambuf<sbyte>* buffer)
    {
        return (sbyte*)(*(int*)((byte*)buffer + 24));
    }

    internal static unsafe void DestroyStreamBuffer(std.basic_streambuf<sbyte>* buffer)
    {
        // The word at offset 56 points to an owned locale; zero means none is held.
        std.locale* locale = (std.locale*)(*(int*)((byte*)buffer + 56));
        if (locale != null)
        {
            DestroyLocale(locale);
            delete((void*)locale);
        }
    }

    /// <summary>
    /// facet is the object's address as a 32-bit word, and its use count is at offset 4.
    /// </summary>
    internal static unsafe std.locale.facet* ReleaseFacet(int facet)
    {
        *(int*)((byte*)facet + 4) -= 1;
        // Returns the facet only when this call dropped the count to zero, for example from 1 to
        // 0. Otherwise it returns null, which DeleteFacet ignores.
        return *(int*)((byte*)facet + 4) == 0 ? (std.locale.facet*)facet : null;
    }

    internal static unsafe void DeleteFacet(std.locale.facet* facet)
    {
        if (facet != null)
        {
            DestroyFacet(facet);
            delete((void*)facet);
        }
    }

    /// <summary>
    /// Has nothing to destroy.
    /// </summary>
    internal static unsafe void DestroyFacetBase(std.locale.facet* facet)
    {
    }

    internal static unsafe void DestroyError(std.exception* error)
    {
        // Offset 4 holds the message block, and the byte at 8 says whether it is owned. A message
        // that is not owned is left alone, and clearing both fields makes a second call free
        // nothing.
        if (*((byte*)error + 8) != 0)
        {
            delete((void*)(*(int*)((byte*)error + 4)));
        }
        *(int*)((byte*)error + 4) = 0;
        *((byte*)error + 8) = 0;
    }

    /// <summary>
    /// Drops one use of the counter; the last use deletes the owned object and drops one weak
    /// count, and the last weak count deletes the counter.
    /// </summary>
    internal static unsafe void Release(boost.detail.shared_count* count)
    {
        // Word 0 points to the counter block, with the use count at 4, the weak count at 8 and the
        // owned object at 12. A zero word means nothing is shared.
        int counter = *(int*)count;
        if (counter != 0)
        {
            *(int*)((byte*)counter + 4) -= 1;
            if (*(int*)((byte*)counter + 4) == 0)
            {
                // With use 1 and weak 1, this call deletes the object, drops weak to 0, then
                // deletes the counter. With weak 2, only the object is deleted.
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
    /// The iterator leaves the list of its old proxy and goes first in the list of _Right's proxy.
    /// </summary>
    internal static unsafe void Adopt(std._Iterator_base12* iterator, std._Iterator_base12* _Right)
    {
        // An iterator already in _Right's proxy list stays where it is.
        int proxy = *(int*)_Right;
        if (*(int*)iterator != proxy)
        {
            // Leaving the old list first keeps an iterator in at most one list. A zero proxy on
            // _Right leaves the iterator in no list.
            Orphan(iterator);
            if (proxy != 0)
            {
                *(int*)((byte*)iterator + 4) = *(int*)((byte*)proxy + 4);
                *(int*)((byte*)proxy + 4) = (int)iterator;
                *(int*)iterator = proxy;
            }
        }
    }

    internal static unsafe void Orphan(std._Iterator_base12* iterator)
    {
        if (*(int*)iterator != 0)
        {
            // next points at a link slot, starting with the proxy's head slot, so the same code
            // can unlink the head or an inner iterator.
            int* next = (int*)(*(int*)iterator + 4);
            while (*next != 0 && *next != (int)iterator)
            {
                next = (int*)(*next + 4);
            }
            // A walk that ends on zero means the iterator was not in the list, and the list is
            // left as it was. The proxy word is cleared either way.
            if (*next != 0)
            {
                *next = *(int*)((byte*)iterator + 4);
            }
            *(int*)iterator = 0;
        }
    }

    internal static unsafe std.dv* Assign(std.dv* target, std.dv* source)
    {
        // Forwards to the dw overload on the same memory and returns the target.
        Assign((std.dw*)target, (std.dw*)source);
        return target;
    }

    internal static unsafe std.eh* Assign(std.eh* target, std.eh* source)
    {
        Assign((std.ei*)target, (std.ei*)source);
        return target;
    }

    internal static unsafe std.fu* Assign(std.fu* target, std.fu* source)
    {
        Assign((std.fw*)target, (std.fw*)source);
        return target;
    }

    internal static unsafe std.ft* Assign(std.ft* target, std.ft* source)
    {
        Assign((std.fv*)target, (std.fv*)source);
        return target;
    }

    internal static unsafe std._String_const_iterator<sbyte>* Assign(std._String_const_iterator<sbyte>* target, std._String_const_iterator<sbyte>* source)
    {
        // The base part handles the proxy link, and the char pointer at offset 8 is then copied on
        // its own.
        Assign((std.ff*)target, (std.ff*)source);
        *(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
        return target;
    }

    internal static unsafe boost.ez* GetPointer(std.dt* iterator)
    {
        // The element pointer is the word at offset 8.
        return (boost.ez*)(*(int*)((byte*)iterator + 8));
    }

    internal static unsafe void DestroyVector(std.es* vector)
    {
        // Offsets 4, 8 and 12 hold the first, last and end-of-storage pointers. The block at first
        // is deleted, then all three are zeroed so the vector reads as empty.
        delete((void*)(*(int*)((byte*)vector + 4)));
        *(int*)((byte*)vector + 4) = 0;
        *(int*)((byte*)vector + 8) = 0;
        *(int*)((byte*)vector + 12) = 0;
    }

    internal static unsafe void DestroyVector(std.et* vector)
    {
        // et shares es's 16-byte layout.
        DestroyVector((std.es*)vector);
    }

    internal static unsafe bool IsEmpty(std.vector<short>* vector)
    {
        // The vector is empty when first equals last, whatever its capacity.
        return *(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8);
    }

    internal static unsafe uint Size(std.vector<double>* vector)
    {
        // Byte span divided by 8 per double: 24 bytes give 3.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 8);
    }

    internal static unsafe void Fill(short[] _Array, std.vector<short>* vector)
    {
        std.allocator<short> allocator;
        // An empty array asks for zero elements.
        short* first = Allocate(&allocator, (uint)_Array.Length);
        // Marshal.Copy fills the native block with the array's shorts. Last and end then both sit
        // after the final element, so size equals capacity.
        System.Runtime.InteropServices.Marshal.Copy(_Array, 0, (IntPtr)first, _Array.Length);
        *(int*)((byte*)vector + 4) = (int)first;
        *(int*)((byte*)vector + 8) = (int)(first + _Array.Length);
        *(int*)((byte*)vector + 12) = (int)(first + _Array.Length);
    }
}
