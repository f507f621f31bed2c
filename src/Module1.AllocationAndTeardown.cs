/*
 * Manages raw memory for native strings, stream buffers and iterator lists, all laid out as 32-bit
 * words, and tears down native error objects. Element allocation goes through one overflow-checked
 * helper that the typed allocators share. String reallocation copies into the new block, resets
 * the string, then stores the block pointer, capacity and size in that order. Iterator bookkeeping
 * rests on a container proxy whose word at offset 4 heads a singly linked list of iterators,
 * chained through each iterator's own word at offset 4. The error teardown overloads all end in
 * the base exception teardown, which frees an owned message.
 */
using System;
using System.Runtime.InteropServices;

using Agilent.MassSpectrometry.DataAnalysis;

internal static partial class Module1
{
	/// <summary>
	/// Always throws; str is not read.
	/// </summary>
	internal static unsafe void ThrowLengthError(std.basic_string<char>* str)
	{
		throw new ArgumentException("string too long");
	}

	/// <summary>
	/// Moves a narrow string to a new outside block of capacity newSize | 15, keeping its first
	/// oldLength chars.
	/// </summary>
	internal static unsafe void Reallocate(std.basic_string<sbyte>* str, uint newSize, uint oldLength)
	{
		// Or-ing with 15 rounds the request up to one less than a multiple of 16. For example,
		// newSize 20 gives capacity 31 and a 32-byte block, and the extra byte holds the
		// terminator.
		uint capacity = newSize | 15u;
		// The allocator lives at offset 28 of the string. The string keeps a block pointer at
		// offset 4 (or its chars inline there), its size at 20 and its capacity at 24.
		sbyte* block = Allocate((std.allocator<sbyte>*)((nint)str + 28), capacity + 1u);
		// Copying must come before Tidy, which resets the string that the old chars are read from.
		Copy(block, Chars(str), oldLength);
		Tidy(str, true, 0u);
		*(int*)((nint)str + 4) = (int)(nint)block;
		*(int*)((nint)str + 24) = (int)capacity;
		// SetSize runs only after the new pointer and capacity are stored, because it writes the
		// size and a terminator at block[oldLength].
		SetSize(str, oldLength);
	}

	/// <summary>
	/// Same steps for two-byte chars, with or-7 rounding: newSize 20 gives capacity 23 and a
	/// 24-element block.
	/// </summary>
	internal static unsafe void Reallocate(std.basic_string<char>* str, uint newSize, uint oldLength)
	{
		uint capacity = newSize | 7u;
		char* block = Allocate((std.allocator<char>*)((nint)str + 28), capacity + 1u);
		Copy(block, Chars(str), oldLength);
		Tidy(str, true, 0u);
		*(int*)((nint)str + 4) = (int)(nint)block;
		*(int*)((nint)str + 24) = (int)capacity;
		SetSize(str, oldLength);
	}

	/// <summary>
	/// Refuses two string iterators that do not belong to one container.
	/// </summary>
	internal static unsafe void CheckCompatible(std._String_const_iterator<sbyte>* left, std._String_const_iterator<sbyte>* right)
	{
		// An iterator's first word names its container proxy. Zero means it belongs to no
		// container, and two different words mean two containers; either case throws.
		if (*(int*)left == 0 || *(int*)left != *(int*)right)
		{
			throw new ArgumentException("string iterators incompatible");
		}
	}

	/// <summary>
	/// Allocates count elements of size bytes each; a count whose bytes pass 32 bits is refused.
	/// </summary>
	private static unsafe void* AllocateElements(uint count, uint size)
	{
		// Dividing instead of multiplying avoids wrapping. For size 2 and count 0x80000000,
		// 4294967295 / 2 = 2147483647, which is below count, so the request throws; the product
		// would have wrapped to zero.
		if (uint.MaxValue / size < count)
		{
			throw new OutOfMemoryException();
		}
		// The check above guarantees that this product fits in 32 bits.
		return @new(count * size);
	}

	internal static unsafe char* AllocateChars(uint count, char* ptr)
	{
		// Chars are two bytes, so the largest count accepted is 2147483647.
		return (char*)AllocateElements(count, 2u);
	}

	internal static unsafe short* AllocateShorts(uint count, short* ptr)
	{
		return (short*)AllocateElements(count, 2u);
	}

	internal static unsafe std._Container_proxy* AllocateProxies(uint count, std._Container_proxy* ptr)
	{
		// sizeof follows the Size in the struct's layout attribute, 8 bytes here.
		return (std._Container_proxy*)AllocateElements(count, (uint)sizeof(std._Container_proxy));
	}

	internal static unsafe std.fx._Node* AllocateTransitionNodes(uint count, std.fx._Node* ptr)
	{
		return (std.fx._Node*)AllocateElements(count, (uint)sizeof(std.fx._Node));
	}

	internal static unsafe std.fz._Node* AllocateNodes(uint count, std.fz._Node* ptr)
	{
		return (std.fz._Node*)AllocateElements(count, (uint)sizeof(std.fz._Node));
	}

	internal static unsafe void Construct(std.allocator<std._Container_proxy>* allocator, std._Container_proxy* dest, std._Container_proxy* source)
	{
		// The two-argument @new gives the place at dest, and the proxy is copied only when that
		// place is non-null.
		void* place = @new((uint)sizeof(std._Container_proxy), dest);
		if (place != null)
		{
			*(std._Container_proxy*)place = *source;
		}
	}

	/// <summary>
	/// The put area's first, next and last pointers occupy offsets 16, 20 and 24.
	/// </summary>
	internal static unsafe void SetPutArea(std.basic_streambuf<sbyte>* buffer, sbyte* first, sbyte* next, sbyte* last)
	{
		*(int*)((nint)buffer + 16) = (int)(nint)first;
		*(int*)((nint)buffer + 20) = (int)(nint)next;
		*(int*)((nint)buffer + 24) = (int)(nint)last;
	}

	internal static unsafe sbyte* GetAreaNext(std.basic_streambuf<sbyte>* buffer)
	{
		// The get area's next pointer is the word at offset 8.
		return (sbyte*)(nint)(*(int*)((nint)buffer + 8));
	}

	internal static unsafe void Tidy(boost.io.jh* buffer)
	{
		// The jh object is reinterpreted as a narrow string buffer and torn down as one.
		Tidy((std.basic_stringbuf<sbyte>*)buffer);
	}

	/// <summary>
	/// Orphans every iterator in the container's list: each loses its proxy word, and the list is
	/// emptied.
	/// </summary>
	internal static unsafe void OrphanAll(std._Container_base12* container)
	{
		// The container's only word is its proxy. When it is zero, nothing is walked or cleared.
		int proxy = *(int*)container;
		if (proxy != 0)
		{
			// Each iterator's word at offset 4 links to the next one. The walk can therefore still
			// read that link after clearing the iterator's proxy word at offset 0.
			for (int iterator = *(int*)((nint)proxy + 4); iterator != 0; iterator = *(int*)((nint)iterator + 4))
			{
				*(int*)(nint)iterator = 0;
			}
			*(int*)((nint)proxy + 4) = 0;
		}
	}

	internal static unsafe std.jb* Assign(std.jb* target, std.jb* source)
	{
		// The jc overload does the assignment on the same memory, and the target is returned for
		// chaining.
		Assign((std.jc*)target, (std.jc*)source);
		return target;
	}

	/// <summary>
	/// The pointer word at offset 8 moves by whole elements: offset 3 adds three times
	/// sizeof(boost.ez), which matches typed pointer arithmetic on boost.ez*.
	/// </summary>
	internal static unsafe void AddOffset(std.du* iterator, int offset)
	{
		*(int*)((nint)iterator + 8) += offset * sizeof(boost.ez);
	}

	internal static unsafe void Swap(short* left, short* right)
	{
		short value = *left;
		*left = *right;
		*right = value;
	}

	internal static unsafe void Swap(float* left, float* right)
	{
		float value = *left;
		*left = *right;
		*right = value;
	}

	/// <summary>
	/// Writes [first, last) through dest, which appends each char to the string its word points
	/// to, and stores the iterator after it in result.
	/// </summary>
	internal static unsafe void CopyRange(std.back_insert_iterator<std.basic_string<sbyte>>* result, sbyte* first, sbyte* last, std.back_insert_iterator<std.basic_string<sbyte>> dest)
	{
		// The inserter's single word is the address of the string it appends to.
		std.basic_string<sbyte>* str = (std.basic_string<sbyte>*)(nint)(*(int*)&dest);
		for (; first != last; first++)
		{
			uint size = Length(str);
			// Grow is asked for room for one more char. When it returns false, the char is skipped
			// and the size stays as it was.
			if (Grow(str, size + 1u, false))
			{
				// The char goes at the old end, then SetSize puts the terminator after it. For a
				// 5-char string, the char lands at index 5 and the terminator at index 6.
				Assign(Chars(str) + size, first);
				SetSize(str, size + 1u);
			}
		}
		*result = dest;
	}

	internal static unsafe void DestroyHolder(boost.algorithm.hi* holder)
	{
		// A count above 8 means the chars live in an outside block whose address is word 0. Up to
		// 8, they sit inline in the first 8 bytes and nothing is freed.
		if (8u < *(uint*)((nint)holder + 8))
		{
			delete((void*)(nint)(*(int*)holder));
		}
	}

	/// <summary>
	/// Copies the character set of source: up to 8 chars inline, more into a new block.
	/// </summary>
	internal static unsafe void Assign(boost.algorithm.hi* target, boost.algorithm.hi* source)
	{
		// The count at offset 8 decides the form, as in DestroyHolder: 8 chars are copied inline,
		// while 9 get a new 9-byte block.
		uint count = *(uint*)((nint)source + 8);
		*(uint*)((nint)target + 8) = count;
		if (count <= 8u)
		{
			Copy((sbyte*)target, (sbyte*)source, count);
		}
		else
		{
			sbyte* block = AllocateBytes(count, 0);
			Copy(block, (sbyte*)(nint)(*(int*)source), count);
			*(int*)target = (int)(nint)block;
		}
	}

	internal static unsafe IBDASpecData GetTarget(gcroot<IBDASpecData>* slot)
	{
		// The slot's word holds a GCHandle value. Converting it back gives the managed object it
		// keeps alive, which is then cast to the interface.
		IntPtr intPtr = new IntPtr(*(int*)slot);
		return (IBDASpecData)((GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Has nothing to destroy; Release deletes the counter's memory itself right after calling
	/// this.
	/// </summary>
	internal static unsafe void DestroyCounter(boost.detail.sp_counted_base* counter)
	{
	}

	internal static unsafe void DestroyCloneBase(boost.exception_detail.clone_base* error)
	{
	}

	internal static unsafe void DestroyDateError(boost.date_time.gz* error)
	{
		// Forwards to the out_of_range teardown on the same memory.
		DestroyError((std.out_of_range*)error);
	}

	/// <summary>
	/// This overload and each one below reinterpret their error as the base exception, whose
	/// teardown frees the message only when the ownership byte is set.
	/// </summary>
	internal static unsafe void DestroyError(boost.exception_detail.gf* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gh* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gj* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gl* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gn* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gp* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gr* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gt* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gv* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.gx* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.hk* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.hm* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.ho* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.hq* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.hs* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.hz* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.ib* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.ij* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.ir* error)
	{
		DestroyError((std.exception*)error);
	}

	internal static unsafe void DestroyError(boost.exception_detail.iy* error)
	{
		DestroyError((std.exception*)error);
	}

	/// <summary>
	/// Last of the forwarding overloads; like the rest, it leaves the message word and ownership
	/// byte at zero.
	/// </summary>
	internal static unsafe void DestroyError(boost.exception_detail.jf* error)
	{
		DestroyError((std.exception*)error);
	}
}
