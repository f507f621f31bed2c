/*
 * Helpers that work on native standard-library strings, string buffers, iterators and allocators
 * through raw offsets, plus exception-cleanup chains and a few accessors for the vendor spectrum
 * API. Strings of both widths are read with one layout: the element count as a 32-bit int at +20,
 * the capacity at +24 and the allocator at +28, with pointers held as 32-bit ints. Erase, Grow and
 * Inside bound their work by that count, and Grow chooses Reallocate, Tidy or SetSize by comparing
 * against the capacity. GetBufferState turns mode bits into the flag word that InitBuffer reads
 * when it lays out a buffer's get and put areas. The spectrum accessors read the managed data
 * object through the handle at +4 of a spectrum.
 */
using System;
using System.Runtime.InteropServices;

using Agilent.MassSpectrometry.DataAnalysis;

internal static partial class Module1
{
	/// <summary>
	/// Removes count chars at offset from a narrow string. An offset past the current size (stored
	/// at +20) is reported through ThrowOutOfRange before any change.
	/// </summary>
	internal static unsafe std.basic_string<sbyte>* Erase(std.basic_string<sbyte>* str, uint offset, uint count)
	{
		// An offset equal to the size is allowed and, after the clamp below, removes nothing; only
		// an offset strictly beyond the size is reported.
		if ((uint)(*(int*)((nint)str + 20)) < offset)
		{
			ThrowOutOfRange(str);
		}
		uint size = (uint)(*(int*)((nint)str + 20));
		// Clamps count so the removal stops at the end of the string: with size 10, offset 7 and
		// count 5, count becomes 3.
		if (size - offset < count)
		{
			count = size - offset;
		}
		if (0u < count)
		{
			// Shifts the tail that follows the removed run down over it. With size 10, offset 2
			// and count 3, the five elements from index 5 move to index 2 and the size becomes 7.
			Move((sbyte*)((nint)Chars(str) + (int)offset), (sbyte*)((nint)Chars(str) + (int)offset + (int)count), size - offset - count);
			SetSize(str, size - count);
		}
		return str;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Grow(std.basic_string<sbyte>* str, uint newSize, [MarshalAs(UnmanagedType.U1)] bool trim)
	{
		// A request above MaxSize is reported through ThrowLengthError before any allocation is tried.
		if (MaxSize(str) < newSize)
		{
			ThrowLengthError(str);
		}
		// The size is read before any reallocation so Reallocate is told how many existing
		// elements there are.
		uint size = (uint)(*(int*)((nint)str + 20));
		// Only a request beyond the capacity at +24 reallocates; otherwise the buffer is kept and
		// only the trim and empty cases below act.
		if ((uint)(*(int*)((nint)str + 24)) < newSize)
		{
			Reallocate(str, newSize, size);
		}
		else if (trim && newSize < 16u)
		{
			// With trim set and a request under 16 elements, Tidy keeps the smaller of the request
			// and the current size: a 30-element string with a request of 5 keeps 5, while a
			// 3-element one keeps 3.
			Tidy(str, true, newSize < size ? newSize : size);
		}
		else if (newSize == 0u)
		{
			SetSize(str, 0u);
		}
		// The result only says whether the requested size is nonzero; a zero request returns false
		// after Tidy or SetSize has reset the size.
		return 0u < newSize;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Inside(std.basic_string<sbyte>* str, sbyte* ptr)
	{
		// True only for a pointer in the half-open range from the first element up to, but not
		// including, the element at index size; null, a pointer before the data and a pointer at
		// or past the end all give false.
		if (ptr == null
			|| (nuint)(nint)ptr < (nuint)(nint)Chars(str)
			|| (nuint)((nint)Chars(str) + *(int*)((nint)str + 20)) <= (nuint)(nint)ptr)
		{
			return false;
		}
		return true;
	}

	internal static unsafe std.basic_string<char>* Erase(std.basic_string<char>* str, uint offset, uint count)
	{
		// Same bounds rules as the narrow Erase, with offset and count counted in two-byte
		// elements.
		if ((uint)(*(int*)((nint)str + 20)) < offset)
		{
			ThrowOutOfRange(str);
		}
		uint size = (uint)(*(int*)((nint)str + 20));
		if (size - offset < count)
		{
			count = size - offset;
		}
		if (0u < count)
		{
			// Byte addresses scale offset and count by 2: with offset 2 and count 3 the source
			// starts 10 bytes in and the destination 4 bytes in.
			Move((char*)((nint)Chars(str) + (int)(offset * 2u)), (char*)((nint)Chars(str) + (int)(offset * 2u) + (int)(count * 2u)), size - offset - count);
			SetSize(str, size - count);
		}
		return str;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Grow(std.basic_string<char>* str, uint newSize, [MarshalAs(UnmanagedType.U1)] bool trim)
	{
		if (MaxSize(str) < newSize)
		{
			ThrowLengthError(str);
		}
		uint size = (uint)(*(int*)((nint)str + 20));
		if ((uint)(*(int*)((nint)str + 24)) < newSize)
		{
			Reallocate(str, newSize, size);
		}
		else if (trim && newSize < 8u)
		{
			Tidy(str, true, newSize < size ? newSize : size);
		}
		else if (newSize == 0u)
		{
			SetSize(str, 0u);
		}
		return 0u < newSize;
	}

	internal static unsafe void Deallocate(std.allocator<char>* allocator, char* ptr, uint count)
	{
		// The count is not used; the whole block is released with delete.
		delete((void*)ptr);
	}

	/// <summary>
	/// The end pointer at +60 is reset and the flag word stored at +64 before anything else, so a
	/// zero count or fully excluded areas leave an empty buffer that still carries those flags.
	/// </summary>
	internal static unsafe void InitBuffer(std.basic_stringbuf<sbyte>* buffer, sbyte* source, uint count, int state)
	{
		*(int*)((nint)buffer + 60) = 0;
		*(int*)((nint)buffer + 64) = state;
		// Nothing is allocated when count is zero or when flags 2 and 4 are both set, since then
		// neither area would be built; flag 1 is added at the end only on this path.
		if (count != 0u && (*(int*)((nint)buffer + 64) & 6) != 6)
		{
			// Storage comes from the allocator at +68 and receives a copy of count elements from
			// source.
			sbyte* data = Allocate((std.allocator<sbyte>*)((nint)buffer + 68), count);
			Copy(data, source, count);
			*(int*)((nint)buffer + 60) = (int)((nint)data + (int)count);
			// With flag 4 clear, a get area spanning the whole copy is set, so reading starts at
			// the first element.
			if ((*(int*)((nint)buffer + 64) & 4) == 0)
			{
				SetGetArea((std.basic_streambuf<sbyte>*)buffer, data, data, data + count);
			}
			if ((*(int*)((nint)buffer + 64) & 2) == 0)
			{
				// Flag 16 places the write position after the copied data instead of over it: with
				// count 5 it is data+5 rather than data.
				sbyte* next = (*(int*)((nint)buffer + 64) & 16) != 0 ? data + count : data;
				SetPutArea((std.basic_streambuf<sbyte>*)buffer, data, next, data + count);
				// When no get area was built, one with base and end at data and a null next
				// pointer is set in its place.
				if (GetAreaNext((std.basic_streambuf<sbyte>*)buffer) == null)
				{
					SetGetArea((std.basic_streambuf<sbyte>*)buffer, data, null, data);
				}
			}
			*(int*)((nint)buffer + 64) = *(int*)((nint)buffer + 64) | 1;
		}
	}

	internal static unsafe int GetBufferState(std.basic_stringbuf<sbyte>* buffer, int mode)
	{
		// Missing mode bits set exclusion flags: mode bit 1 clear adds 4 and mode bit 2 clear adds
		// 2, which InitBuffer reads as skipping the get and put areas; mode 8 passes through as 8
		// and mode 4 becomes 16. Mode 3 gives 0, mode 1 gives 2, and mode 6 gives 4|16 = 20.
		int state = 0;
		if ((mode & 1) == 0)
		{
			state = state | 4;
		}
		if ((mode & 2) == 0)
		{
			state = state | 2;
		}
		if ((mode & 8) != 0)
		{
			state = state | 8;
		}
		if ((mode & 4) != 0)
		{
			state = state | 16;
		}
		return state;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(std._String_const_iterator<sbyte>* left, std._String_const_iterator<sbyte>* right)
	{
		// Both iterators are checked by CheckCompatible first, then their positions at +8 are compared.
		CheckCompatible(left, right);
		return *(int*)((nint)left + 8) == *(int*)((nint)right + 8);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreNotEqual(std._String_const_iterator<sbyte>* left, std._String_const_iterator<sbyte>* right)
	{
		return !AreEqual(left, right);
	}

	internal static unsafe std.allocator<pwiz.vendor_api.Agilent.Transition>* Assign(std.allocator<pwiz.vendor_api.Agilent.Transition>* target, std.allocator<pwiz.vendor_api.Agilent.Transition>* source)
	{
		// Nothing is copied; the target allocator is returned as is.
		return target;
	}

	internal static unsafe void Deallocate(std.allocator<std.fx._Node>* allocator, std.fx._Node* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal static unsafe std.allocator<std.ge>* Assign(std.allocator<std.ge>* target, std.allocator<std.ge>* source)
	{
		return target;
	}

	internal static unsafe void Deallocate(std.allocator<std.fz._Node>* allocator, std.fz._Node* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal static unsafe void Deallocate(std.allocator<short>* allocator, short* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal static unsafe std.dt* AddOffset(std.dt* iterator, int offset)
	{
		// The base iterator at the same address does the advancing; the derived pointer is
		// returned for chaining.
		AddOffset((std.du*)iterator, offset);
		return iterator;
	}

	internal static unsafe void Deallocate(std.allocator<std._Container_proxy>* allocator, std._Container_proxy* ptr, uint count)
	{
		delete((void*)ptr);
	}

	internal static unsafe std._Container_proxy* Allocate(std.allocator<std._Container_proxy>* allocator, uint count)
	{
		return AllocateProxies(count, null);
	}

	internal static unsafe void ReleaseContainer(std.gc* container)
	{
		// Cleanup is handed to OrphanAll on the container's base part.
		OrphanAll((std._Container_base12*)container);
	}

	internal static unsafe void ReleaseContainer(std.gd* container)
	{
		OrphanAll((std._Container_base12*)container);
	}

	internal static unsafe uint MaxSize(std.basic_string<sbyte>* str)
	{
		uint max = MaxSize((std.allocator<sbyte>*)((nint)str + 28));
		// One element is held back below the allocator limit, and a limit of 0 or 1 still yields
		// 1. The narrow allocator's uint.MaxValue gives 4294967294, and the wide allocator's
		// int.MaxValue gives 2147483646.
		return max <= 1u ? 1u : max - 1u;
	}

	internal static unsafe uint MaxSize(std.basic_string<char>* str)
	{
		uint max = MaxSize((std.allocator<char>*)((nint)str + 28));
		return max <= 1u ? 1u : max - 1u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Inside(std.basic_string<char>* str, char* ptr)
	{
		// The end bound doubles the size to get bytes: for size 4, a pointer 8 bytes past the
		// start is already outside.
		if (ptr == null
			|| (nuint)(nint)ptr < (nuint)(nint)Chars(str)
			|| (nuint)((nint)Chars(str) + *(int*)((nint)str + 20) * 2) <= (nuint)(nint)ptr)
		{
			return false;
		}
		return true;
	}

	internal static unsafe std.fx._Node* Allocate(std.allocator<std.fx._Node>* allocator, uint count)
	{
		// Sizing and allocation are left to AllocateTransitionNodes, with a null hint.
		return AllocateTransitionNodes(count, null);
	}

	internal static unsafe std.fz._Node* Allocate(std.allocator<std.fz._Node>* allocator, uint count)
	{
		return AllocateNodes(count, null);
	}

	internal static unsafe uint MaxSize(std.allocator<sbyte>* allocator)
	{
		uint count = uint.MaxValue;
		// The ternary only guards a zero limit; here it always returns uint.MaxValue.
		return 0u < count ? count : 1u;
	}

	internal static unsafe char* Allocate(std.allocator<char>* allocator, uint count)
	{
		return AllocateChars(count, null);
	}

	internal static unsafe uint MaxSize(std.allocator<char>* allocator)
	{
		// Two-byte elements get int.MaxValue as their limit, about half of the narrow allocator's.
		uint count = int.MaxValue;
		return 0u < count ? count : 1u;
	}

	internal static unsafe std.fw* InitIterator(std.fw* iterator)
	{
		// The base iterator at the same address is initialized and the derived pointer returned.
		InitIterator((std._Iterator_base12*)iterator);
		return iterator;
	}

	internal static unsafe std.allocator<sbyte>* Forward(std.allocator<sbyte>* arg)
	{
		return arg;
	}

	internal static unsafe std.basic_string<sbyte>* Forward(std.basic_string<sbyte>* arg)
	{
		return arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreNotEqual(std.allocator<sbyte>* left, std.allocator<sbyte>* right)
	{
		// AreEqual on two narrow allocators always returns true, so this always returns false.
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Rebinding copies nothing; the target allocator is returned whatever element type the source
	/// has.
	/// </summary>
	internal static unsafe std.allocator<std._Container_proxy>* Rebind(std.allocator<std._Container_proxy>* target, std.allocator<sbyte>* source)
	{
		return target;
	}

	internal static unsafe void ConstructWith(std.allocator<std._Container_proxy>* allocator, std._Container_proxy* dest, std._Container_proxy* source)
	{
		// Forward returns its argument, so the source pointer reaches Construct unchanged.
		Construct(allocator, dest, Forward(source));
	}

	internal static unsafe void DestroyWith(std.allocator<std._Container_proxy>* allocator, std._Container_proxy* dest)
	{
		Destroy(allocator, dest);
	}

	internal static unsafe std.allocator<std._Container_proxy>* Rebind(std.allocator<std._Container_proxy>* target, std.allocator<char>* source)
	{
		return target;
	}

	internal static unsafe std.allocator<std._Container_proxy>* Rebind(std.allocator<std._Container_proxy>* target, std.allocator<short>* source)
	{
		return target;
	}

	internal static unsafe std.allocator<std._Container_proxy>* Rebind(std.allocator<std._Container_proxy>* target, std.allocator<std.fx._Node>* source)
	{
		return target;
	}

	internal static unsafe std.allocator<std._Container_proxy>* Rebind(std.allocator<std._Container_proxy>* target, std.allocator<std.fz._Node>* source)
	{
		return target;
	}

	internal static unsafe void DestroyRange(short* first, short* last, std.allocator<short>* allocator)
	{
		// The tag value only selects the DestroyRange overload that takes it.
		std._Scalar_ptr_iterator_tag category = PointerCategory(first, last);
		DestroyRange(first, last, allocator, category);
	}

	internal static unsafe pwiz.vendor_api.Agilent.Transition* AddressOf(pwiz.vendor_api.Agilent.Transition* value)
	{
		return value;
	}

	internal static unsafe void DestroyWith(std.allocator<pwiz.vendor_api.Agilent.Transition>* allocator, pwiz.vendor_api.Agilent.Transition* dest)
	{
		Destroy(allocator, dest);
	}

	internal static unsafe std.allocator<std.fx._Node>* Rebind(std.allocator<std.fx._Node>* target, std.allocator<pwiz.vendor_api.Agilent.Transition>* source)
	{
		return target;
	}

	internal static unsafe std.ge* AddressOf(std.ge* value)
	{
		return value;
	}

	internal static unsafe void DestroyWith(std.allocator<std.ge>* allocator, std.ge* dest)
	{
		Destroy(allocator, dest);
	}

	internal static unsafe std.allocator<std.fz._Node>* Rebind(std.allocator<std.fz._Node>* target, std.allocator<std.ge>* source)
	{
		return target;
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gf* error)
	{
		// The error part is destroyed before the clone_base part, which sits at a type-specific
		// offset: 40 bytes here, and 48 or 80 in other overloads.
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 80));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gh* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gj* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gl* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gn* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 48));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gp* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 80));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gr* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gt* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gv* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.gx* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void Destroy(std.allocator<pwiz.vendor_api.Agilent.Transition>* allocator, pwiz.vendor_api.Agilent.Transition* ptr)
	{
		// Destruction of the element is left to DestroyObject.
		DestroyObject(ptr);
	}

	internal static unsafe void Destroy(std.allocator<std.ge>* allocator, std.ge* ptr)
	{
		DestroyObject(ptr);
	}

	internal static unsafe void Destroy(std.allocator<std._Container_proxy>* allocator, std._Container_proxy* ptr)
	{
		DestroyObject(ptr);
	}

	internal static unsafe void DestroyIterator(std.hc* iterator)
	{
		// Teardown passes from hc to hd to he, where the base iterator is orphaned.
		DestroyIterator((std.hd*)iterator);
	}

	internal static unsafe void DestroyIterator(std.hd* iterator)
	{
		DestroyIterator((std.he*)iterator);
	}

	internal static unsafe std.he* Assign(std.he* target, std.he* source)
	{
		// Assignment is done by InitIterator on the two base iterators, and the target is returned
		// for chaining.
		InitIterator((std._Iterator_base12*)target, (std._Iterator_base12*)source);
		return target;
	}

	internal static unsafe void DestroyIterator(std.he* iterator)
	{
		Orphan((std._Iterator_base12*)iterator);
	}

	internal static unsafe void DestroyIterator(std.hf* iterator)
	{
		DestroyIterator((std.hg*)iterator);
	}

	internal static unsafe void DestroyIterator(std.hg* iterator)
	{
		Orphan((std._Iterator_base12*)iterator);
	}

	internal static unsafe std.hg* Assign(std.hg* target, std.hg* source)
	{
		InitIterator((std._Iterator_base12*)target, (std._Iterator_base12*)source);
		return target;
	}

	internal static unsafe void DestroyDateError(boost.date_time.ha* error)
	{
		// Both date-error types hand their teardown to the shared gz part.
		DestroyDateError((boost.date_time.gz*)error);
	}

	internal static unsafe void DestroyDateError(boost.date_time.hb* error)
	{
		DestroyDateError((boost.date_time.gz*)error);
	}

	internal static unsafe std.he* InitIterator(std.he* iterator)
	{
		InitIterator((std._Iterator_base12*)iterator);
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(std.allocator<sbyte>* left, std.allocator<sbyte>* right)
	{
		// Any two narrow allocators compare equal.
		return true;
	}

	internal static unsafe std._Container_proxy* Forward(std._Container_proxy* arg)
	{
		return arg;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(short* first, short* last)
	{
		// Only the tag's type matters; it selects the memmove-based CopyRange and the matching
		// DestroyRange.
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyRange(short* first, short* last, std.allocator<short>* allocator, std._Scalar_ptr_iterator_tag category)
	{
	}

	internal static unsafe void DestroyObject(pwiz.vendor_api.Agilent.Transition* ptr)
	{
	}

	internal static unsafe void DestroyObject(std.ge* ptr)
	{
	}

	internal static unsafe void DestroyObject(std._Container_proxy* ptr)
	{
	}

	internal static unsafe short* CopyRange(short* first, short* last, short* dest)
	{
		// The category is taken from first and dest, both short pointers, which picks the overload
		// that copies with memmove.
		std._Scalar_ptr_iterator_tag category = PointerCategory(first, dest);
		return CopyRange(first, last, dest, category);
	}

	internal static unsafe void DestroyHolder(boost.hj* holder)
	{
		DestroyHolder((boost.hu*)holder);
	}

	internal static unsafe boost.hj* Assign(boost.hj* target, boost.hj* source)
	{
		// Assignment is delegated to the hu overload and from there to hi.
		Assign((boost.hu*)target, (boost.hu*)source);
		return target;
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.hk* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.hm* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.ho* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.hq* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.hs* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyHolder(boost.hu* holder)
	{
		DestroyHolder((boost.algorithm.hi*)holder);
	}

	internal static unsafe boost.hu* Assign(boost.hu* target, boost.hu* source)
	{
		Assign((boost.algorithm.hi*)target, (boost.algorithm.hi*)source);
		return target;
	}

	internal static unsafe sbyte* GetPointer(std._String_const_iterator<sbyte>* iterator)
	{
		// The position at +8 is a pointer stored as a 32-bit int.
		return (sbyte*)(nint)(*(int*)((nint)iterator + 8));
	}

	internal static unsafe void VerifyRange(std.back_insert_iterator<std.basic_string<sbyte>>* target, char* ptr, uint count)
	{
	}

	internal static unsafe std.hx* Construct(std.hx* target, std.back_insert_iterator<std.basic_string<sbyte>> source)
	{
		return target;
	}

	internal static unsafe void VerifyRange(std.eg* target, char* ptr, uint count)
	{
	}

	internal static unsafe std.hy* Construct(std.hy* target, std.eg* source)
	{
		// The source iterator is destroyed here, so the caller must not use it after this call.
		DestroyIterator(source);
		return target;
	}

	internal static unsafe short* CopyRange(short* first, short* last, short* dest, std._Scalar_ptr_iterator_tag category)
	{
		// The byte distance is halved to a count of shorts, and memmove keeps overlapping copies
		// correct. For 3 shorts the distance is 6 bytes, 6 bytes move and the result is dest+3.
		int count = (int)((nint)last - (nint)first >> 1);
		memmove((void*)dest, (void*)first, (uint)(count * 2));
		return (short*)((nint)dest + count * 2);
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.hz* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 48));
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.ib* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 48));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLess(std._String_const_iterator<sbyte>* left, std._String_const_iterator<sbyte>* right)
	{
		CheckCompatible(left, right);
		// After the compatibility check, positions are compared as unsigned addresses, so the
		// order follows memory order within the string.
		return (uint)(*(int*)((nint)left + 8)) < (uint)(*(int*)((nint)right + 8));
	}

	internal static unsafe void DestroyCounter(boost.detail.ie* counter)
	{
		// The counter's teardown is done by its sp_counted_base part.
		DestroyCounter((boost.detail.sp_counted_base*)counter);
	}

	internal static unsafe void DestroyCounter(boost.detail.ig* counter)
	{
		DestroyCounter((boost.detail.sp_counted_base*)counter);
	}

	internal static unsafe void DestroyCounter(boost.detail.ih* counter)
	{
		DestroyCounter((boost.detail.sp_counted_base*)counter);
	}

	internal static unsafe std.output_iterator_tag IteratorCategory(std.back_insert_iterator<std.basic_string<sbyte>>* iterator)
	{
		return default(std.output_iterator_tag);
	}

	internal static unsafe std.back_insert_iterator<std.basic_string<sbyte>>* CopyRange(std.back_insert_iterator<std.basic_string<sbyte>>* result, sbyte* first, sbyte* last, std.back_insert_iterator<std.basic_string<sbyte>> dest, std.input_iterator_tag inputCategory, std.output_iterator_tag outputCategory)
	{
		// The category tags only pick this overload; copying is done by the four-argument
		// CopyRange into result.
		CopyRange(result, first, last, dest);
		return result;
	}

	internal static unsafe float* MoveValue(float* source)
	{
		return source;
	}

	internal static unsafe void VerifyRange(std._String_const_iterator<sbyte>* target, char* ptr, uint count)
	{
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.ij* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void VerifyRange(std.eh* target, char* ptr, uint count)
	{
	}

	internal static unsafe double* CopyRange(double* first, double* last, double* dest)
	{
		std._Scalar_ptr_iterator_tag category = PointerCategory(first, dest);
		// Same scheme as the short copy, with an 8-byte element size.
		return CopyRange(first, last, dest, category);
	}

	internal static unsafe short* Allocate(std.allocator<short>* allocator, uint count)
	{
		return AllocateShorts(count, null);
	}

	internal static unsafe uint MaxSize(std.allocator<short>* allocator)
	{
		uint count = int.MaxValue;
		return 0u < count ? count : 1u;
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(sbyte** first, std.back_insert_iterator<std.basic_string<sbyte>>* dest)
	{
		return default(std._Nonscalar_ptr_iterator_tag);
	}

	internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(double* first, double* dest)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe double* CopyRange(double* first, double* last, double* dest, std._Scalar_ptr_iterator_tag category)
	{
		// Shifting by 3 turns bytes into doubles: 4 doubles span 32 bytes and the result is
		// dest+4.
		int count = (int)((nint)last - (nint)first >> 3);
		memmove((void*)dest, (void*)first, (uint)(count * 8));
		return (double*)((nint)dest + count * 8);
	}

	internal static unsafe short* MoveValue(short* source)
	{
		return source;
	}

	internal static unsafe void Rotate(short* first, short* mid, short* last, std.random_access_iterator_tag category)
	{
		// DistanceTypeOf and ValueTypeOf return null; they only select the RotateRange overload,
		// which never reads them.
		RotateRange(first, mid, last, DistanceTypeOf(first), ValueTypeOf(first));
	}

	internal static unsafe void Rotate(float* first, float* mid, float* last, std.random_access_iterator_tag category)
	{
		RotateRange(first, mid, last, DistanceTypeOf(first), ValueTypeOf(first));
	}

	internal static unsafe short* ValueTypeOf(short* ptr)
	{
		return null;
	}

	internal static unsafe int* DistanceTypeOf(short* ptr)
	{
		return null;
	}

	internal static unsafe void RotateRange(short* first, short* mid, short* last, int* distanceType, short* valueType)
	{
		// Brings the element at mid to first by splitting the range into gcd(shift, length) cycles
		// and turning each cycle with swaps.
		int shift = (int)(mid - first);
		int count = (int)(last - first);
		int divisor = shift;
		// Euclid's algorithm leaves the greatest common divisor of the length and the shift in
		// count: length 6 with shift 2 gives 2, and length 6 with shift 4 also gives 2.
		while (divisor != 0)
		{
			int remainder = count % divisor;
			count = divisor;
			divisor = remainder;
		}
		// When mid equals first or last, count ends equal to the length, so the range is left
		// untouched; an empty range gives count 0 and is also left alone.
		if (count < last - first)
		{
			for (; 0 < count; count--)
			{
				// Each cycle starts at first+count and visits every shift-th element, wrapping
				// past last; count runs from the gcd down to 1, so each residue class is covered
				// once.
				short* hole = first + count;
				short* current = hole;
				short* next = current + shift == last ? first : current + shift;
				while (true)
				{
					// Swapping along the cycle moves each element back by shift places. For length
					// 6, shift 2 and the hole at index 2, the swaps touch indices 2 and 4, then 4
					// and 0, leaving a2, a4, a0 at indices 0, 2, 4.
					IterSwap(current, next);
					current = next;
					// The next index wraps to first when stepping by shift would reach or pass
					// last.
					if (shift < last - next)
					{
						next = next + shift;
					}
					else
					{
						next = first + (shift - (last - next));
					}
					if (next == hole)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Random-access advance is plain pointer arithmetic, so a negative offset moves backward.
	/// </summary>
	internal static unsafe void Advance(short** where, int offset, std.random_access_iterator_tag category)
	{
		*where = *where + offset;
	}

	internal static unsafe float* ValueTypeOf(float* ptr)
	{
		return null;
	}

	internal static unsafe int* DistanceTypeOf(float* ptr)
	{
		return null;
	}

	internal static unsafe void RotateRange(float* first, float* mid, float* last, int* distanceType, float* valueType)
	{
		// Same cycle rotation as the short overload, applied to floats.
		int shift = (int)(mid - first);
		int count = (int)(last - first);
		int divisor = shift;
		while (divisor != 0)
		{
			int remainder = count % divisor;
			count = divisor;
			divisor = remainder;
		}
		if (count < last - first)
		{
			for (; 0 < count; count--)
			{
				float* hole = first + count;
				float* current = hole;
				float* next = current + shift == last ? first : current + shift;
				while (true)
				{
					IterSwap(current, next);
					current = next;
					if (shift < last - next)
					{
						next = next + shift;
					}
					else
					{
						next = first + (shift - (last - next));
					}
					if (next == hole)
					{
						break;
					}
				}
			}
		}
	}

	internal static unsafe void Advance(float** where, int offset, std.random_access_iterator_tag category)
	{
		*where = *where + offset;
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.ir* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 40));
	}

	internal static unsafe void DestroyIterator(std.iu* iterator)
	{
		DestroyIterator((std.iv*)iterator);
	}

	internal static unsafe void DestroyIterator(std.iv* iterator)
	{
		Orphan((std._Iterator_base12*)iterator);
	}

	internal static unsafe std.iv* Assign(std.iv* target, std.iv* source)
	{
		InitIterator((std._Iterator_base12*)target, (std._Iterator_base12*)source);
		return target;
	}

	internal static unsafe void DestroyIterator(std.iw* iterator)
	{
		DestroyIterator((std.ix*)iterator);
	}

	internal static unsafe void DestroyIterator(std.ix* iterator)
	{
		Orphan((std._Iterator_base12*)iterator);
	}

	internal static unsafe std.ix* Assign(std.ix* target, std.ix* source)
	{
		InitIterator((std._Iterator_base12*)target, (std._Iterator_base12*)source);
		return target;
	}

	internal static unsafe void IterSwap(short* left, short* right)
	{
		Swap(left, right);
	}

	internal static unsafe void IterSwap(float* left, float* right)
	{
		Swap(left, right);
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.iy* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 48));
	}

	internal static unsafe void DestroyIterator(std.jb* iterator)
	{
		DestroyIterator((std.jc*)iterator);
	}

	internal static unsafe void DestroyIterator(std.jc* iterator)
	{
		Orphan((std._Iterator_base12*)iterator);
	}

	internal static unsafe void DestroyIterator(std.jd* iterator)
	{
		// Teardown passes from jd through je and jb to jc, where the base iterator is orphaned.
		DestroyIterator((std.je*)iterator);
	}

	internal static unsafe void DestroyIterator(std.je* iterator)
	{
		DestroyIterator((std.jb*)iterator);
	}

	internal static unsafe std.jd* Assign(std.jd* target, std.jd* source)
	{
		// Assignment follows the same chain and ends in InitIterator on jc's base iterator.
		Assign((std.je*)target, (std.je*)source);
		return target;
	}

	internal static unsafe std.je* Assign(std.je* target, std.je* source)
	{
		Assign((std.jb*)target, (std.jb*)source);
		return target;
	}

	internal static unsafe std.jc* Assign(std.jc* target, std.jc* source)
	{
		InitIterator((std._Iterator_base12*)target, (std._Iterator_base12*)source);
		return target;
	}

	internal static unsafe short* Forward(short* arg)
	{
		return arg;
	}

	internal static unsafe float* Forward(float* arg)
	{
		return arg;
	}

	internal static unsafe void DestroyCloneImpl(boost.exception_detail.jf* error)
	{
		DestroyError(error);
		DestroyCloneBase((boost.exception_detail.clone_base*)((nint)error + 48));
	}

	internal static unsafe void DestroyStringBuffer(boost.io.jh* buffer)
	{
		// The part at +16 is tidied first, and its stream-buffer base is destroyed after.
		Tidy((boost.io.jh*)((nint)buffer + 16));
		DestroyStreamBuffer((std.basic_streambuf<sbyte>*)((nint)buffer + 16));
	}

	internal static unsafe void DestroySharedPointer(boost.ji* pointer)
	{
		DestroySharedPointer((boost.jj*)pointer);
	}

	internal static unsafe void DestroySharedPointer(boost.jj* pointer)
	{
		// Dropping the pointer releases the shared count stored at +4.
		Release((boost.detail.shared_count*)((nint)pointer + 4));
	}

	internal static unsafe void DestroyCounter(boost.detail.jk* counter)
	{
		DestroyCounter((boost.detail.sp_counted_base*)counter);
	}

	internal static void Noop()
	{
	}

	internal static IBDASpecFilter CreateSpecFilter(int scanId, [MarshalAs(UnmanagedType.U1)] bool preferProfileData)
	{
		// Builds a filter for exactly one scan that asks for mass spectra and picks profile or
		// peak storage, with the other as a fallback.
		IBDASpecFilter filter = new BDASpecFilter();
		int[] scanIds = new int[1];
		scanIds[0] = scanId;
		filter.ScanIds = scanIds;
		filter.SpectrumType = SpecType.MassSpectrum;
		if (preferProfileData)
		{
			// Profile data is preferred but peak data is accepted when no profile is stored; the
			// else branch reverses that order.
			filter.DesiredMSStorageType = DesiredMSStorageType.ProfileElsePeak;
		}
		else
		{
			filter.DesiredMSStorageType = DesiredMSStorageType.PeakElseProfile;
		}
		return filter;
	}

	internal static unsafe int GetScanId(pwiz.vendor_api.Agilent.SpectrumImpl* spectrum)
	{
		// The managed spectrum object is reached through the handle at +4, as in the two accessors
		// below.
		return GetTarget((gcroot<IBDASpecData>*)((nint)spectrum + 4)).ScanId;
	}

	internal static unsafe int GetMSLevel(pwiz.vendor_api.Agilent.SpectrumImpl* spectrum)
	{
		// Only MSMS maps to 2; every other level value gives 1.
		return GetTarget((gcroot<IBDASpecData>*)((nint)spectrum + 4)).MSLevelInfo == MSLevel.MSMS ? 2 : 1;
	}

	internal static unsafe pwiz.vendor_api.Agilent.MSScanType GetMSScanType(pwiz.vendor_api.Agilent.SpectrumImpl* spectrum)
	{
		// The vendor value is carried over by its number, with no mapping table.
		return (pwiz.vendor_api.Agilent.MSScanType)GetTarget((gcroot<IBDASpecData>*)((nint)spectrum + 4)).MSScanType;
	}
}
