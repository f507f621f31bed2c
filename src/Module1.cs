/*
 * Low-level helpers over raw native memory: character copy wrappers, string and stream-buffer
 * storage handling, iterator and error teardown chains, GCHandle-backed slots that hold managed
 * MIDAC objects, and field reads at fixed byte offsets inside MidacDataImpl, FrameImpl and
 * DriftScanImpl. Strings share one layout: the length is at offset 20, the capacity at 24, the
 * allocator at 28, and offset 4 holds either the characters inline or a pointer to an external
 * block. Many typed overloads only cast to a related pointer type and forward, so a destroy or
 * assign call walks a chain until it reaches Orphan or InitIterator on _Iterator_base12. Each
 * handle slot needs InitHandle before SetTarget or GetTarget, and FreeHandle last, which zeroes
 * the slot. Every offset here must match the real layout of the memory passed in.
 */
using System;
using System.Text;
using Agilent.MassSpectrometry.MIDAC;
using pwiz.vendor_api.Agilent;

internal static partial class Module1
{
    /// <summary>
    /// The body is empty, so the pointed-to value is never read or changed.
    /// </summary>
    internal static unsafe void Noop(std._Bool_struct* value)
    {
    }

    /// <summary>
    /// Placement form: size is ignored and _Where is returned as is, so the object is built in
    /// memory the caller already owns and nothing is allocated.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* block, void* place)
    {
    }

    /// <summary>
    /// _N counts two-byte characters, so it is doubled into a byte count: _N = 5 copies 10 bytes.
    /// The result is _S1 as returned by memcpy.
    /// </summary>
    internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N)
    {
        return (char*)memcpy(_S1, _S2, _N * 2u);
    }

    /// <summary>
    /// Same character-to-byte scaling as wmemcpy, but through memmove. Use this one when the two
    /// ranges can overlap.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return (char*)memmove(_S1, _S2, _N * 2u);
    }

    /// <summary>
    /// The result is a count of characters, not bytes, up to the terminating zero character found
    /// by wcslen.
    /// </summary>
    internal static unsafe uint Length(char* _First)
    {
        return wcslen(_First);
    }

    /// <summary>
    /// Thin forwarder. _Count is in characters and is doubled inside wmemcpy.
    /// </summary>
    internal static unsafe char* Copy(char* _First1, char* _First2, uint _Count)
    {
        return wmemcpy(_First1, _First2, _Count);
    }

    /// <summary>
    /// Overlap-tolerant counterpart of Copy above. The count is again in characters.
    /// </summary>
    internal static unsafe char* Move(char* _First1, char* _First2, uint _Count)
    {
        return wmemmove(_First1, _First2, _Count);
    }

    /// <summary>
    /// Copies exactly one two-byte unit, read and written through ushort pointers.
    /// </summary>
    internal static unsafe void Assign(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    /// <summary>
    /// Byte count up to the first zero byte. There is no scaling, unlike the char overload.
    /// </summary>
    internal static unsafe uint Length(sbyte* _First)
    {
        return strlen(_First);
    }

    /// <summary>
    /// For one-byte characters the count already is the byte count, so it goes to memcpy unscaled.
    /// </summary>
    internal static unsafe sbyte* Copy(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return (sbyte*)memcpy(_First1, _First2, _Count);
    }

    /// <summary>
    /// Unscaled byte count, as in the sbyte Copy, but through memmove for overlapping ranges.
    /// </summary>
    internal static unsafe sbyte* Move(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return (sbyte*)memmove(_First1, _First2, _Count);
    }

    internal static unsafe void Assign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Compares the pointed-to values, not the addresses, so two distinct locations holding equal
    /// ints count as equal.
    /// </summary>
    internal static unsafe bool AreEqual(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }

    /// <summary>
    /// -1 is the fixed end-of-file marker. It cannot equal any non-negative character code.
    /// </summary>
    internal static int EndOfFile()
    {
        return -1;
    }

    /// <summary>
    /// Zeroes the first two 32-bit words, at offsets 0 and 4, and returns the same pointer, so the
    /// proxy must be at least 8 bytes.
    /// </summary>
    internal static unsafe std._Container_proxy* InitProxy(std._Container_proxy* proxy)
    {
        *(int*)proxy = 0;
        *(int*)((byte*)proxy + 4) = 0;
        return proxy;
    }

    /// <summary>
    /// Leaves both words zero, which is the same state the copying overload below starts from
    /// before Adopt.
    /// </summary>
    internal static unsafe std._Iterator_base12* InitIterator(std._Iterator_base12* iterator)
    {
        *(int*)iterator = 0;
        *(int*)((byte*)iterator + 4) = 0;
        return iterator;
    }

    /// <summary>
    /// Used by the Assign overloads of the iterator chains. It rebuilds target from scratch and
    /// then links it to _Right through Adopt.
    /// </summary>
    internal static unsafe std._Iterator_base12* InitIterator(std._Iterator_base12* iterator, std._Iterator_base12* _Right)
    {
        *(int*)iterator = 0;
        *(int*)((byte*)iterator + 4) = 0;
        // Both words are zeroed before Adopt runs, so it starts from an empty object rather than
        // leftover memory.
        Adopt(iterator, _Right);
        return iterator;
    }

    /// <summary>
    /// Errors are torn down by casting to the immediate base and recursing. For example
    /// ios_base.failure goes to system_error, then runtime_error, then the exception overload.
    /// </summary>
    internal static unsafe void DestroyError(std.logic_error* error)
    {
        DestroyError((std.exception*)error);
    }

    internal static unsafe void DestroyError(std.invalid_argument* error)
    {
        DestroyError((std.logic_error*)error);
    }

    internal static unsafe void DestroyError(std.out_of_range* error)
    {
        DestroyError((std.logic_error*)error);
    }

    internal static unsafe void DestroyError(std.runtime_error* error)
    {
        DestroyError((std.exception*)error);
    }

    internal static unsafe void DestroyFacet(std.locale.facet* facet)
    {
        DestroyFacetBase(facet);
    }

    /// <summary>
    /// The first word holds the facet reference, and zero means there is none, so nothing is
    /// released. Otherwise the value ReleaseFacet returns for it is passed to DeleteFacet.
    /// </summary>
    internal static unsafe void DestroyLocale(std.locale* locale)
    {
        if ((*(int*)locale != 0))
        {
            DeleteFacet(ReleaseFacet(*(int*)locale));
        }
    }

    internal static unsafe void DestroyError(std.system_error* error)
    {
        DestroyError((std.runtime_error*)error);
    }

    internal static unsafe void DestroyError(std.ios_base.failure* error)
    {
        DestroyError((std.system_error*)error);
    }

    /// <summary>
    /// Both calls act on the object at offset 80. Tidy runs first, while that object is still
    /// whole, and the stream-buffer base is destroyed after it.
    /// </summary>
    internal static unsafe void DestroyStringStream(std.dj* stream)
    {
        Tidy((std.dj*)((byte*)stream + 80));
        DestroyStreamBuffer((std.basic_streambuf<sbyte>*)((byte*)stream + 80));
    }

    /// <summary>
    /// The UTF-8 path copies exactly Size bytes, so embedded zero bytes survive. The other path
    /// builds the string with new string(sbyte*), which stops at the first zero byte and decodes
    /// with the system default code page. For a string holding "a\0b" (size 3), the UTF-8 path
    /// yields three characters and the other path yields "a". A size of 0 gives an empty array and
    /// an empty string.
    /// </summary>
    internal static unsafe string ToManagedString(std.basic_string<sbyte>* source, bool utf8)
    {
        Encoding encoding;
        byte[] @byte = null;
        if (utf8)
        {
            encoding = Encoding.UTF8;
            int count = (int)Size(source);
            @byte = new byte[count];
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)(void*)CStr(source), @byte, 0, count);
            return encoding.GetString(@byte);
        }
        else
        {
            return new string(CStr(source));
        }
    }

    internal static unsafe void DestroyVector(std.dp* vector)
    {
        DestroyVector((std.es*)vector);
    }

    internal static unsafe void DestroyVector(std.dq* vector)
    {
        DestroyVector((std.et*)vector);
    }

    /// <summary>
    /// Teardown chain: ds, dt, du, dv and dw each cast to the next type, ending in Orphan on the
    /// shared iterator base.
    /// </summary>
    internal static unsafe void DestroyIterator(std.ds* iterator)
    {
        DestroyIterator((std.dt*)iterator);
    }

    internal static unsafe void DestroyIterator(std.dt* iterator)
    {
        DestroyIterator((std.du*)iterator);
    }

    internal static unsafe void DestroyIterator(std.du* iterator)
    {
        DestroyIterator((std.dv*)iterator);
    }

    internal static unsafe void DestroyIterator(std.dv* iterator)
    {
        DestroyIterator((std.dw*)iterator);
    }

    internal static unsafe void DestroyIterator(std.dw* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    /// <summary>
    /// The data argument is not read. The result is always the zero value of DeviceType.
    /// </summary>
    internal static unsafe DeviceType GetDeviceType(MidacDataImpl* data)
    {
        return default(DeviceType);
    }

    /// <summary>
    /// Reads a single byte at offset 120. Any non-zero value means true.
    /// </summary>
    internal static unsafe bool coq(MidacDataImpl* data)
    {
        return *((byte*)data + 120) != 0;
    }

    /// <summary>
    /// Returns true for every input, without reading data.
    /// </summary>
    internal static unsafe bool cor(MidacDataImpl* data)
    {
        return true;
    }

    /// <summary>
    /// The count object starts 4 bytes in. Only it is released, and the first word is left as it
    /// is. The same layout is used for dy, eb, ec and ee below.
    /// </summary>
    internal static unsafe void DestroySharedPointer(boost.dx* pointer)
    {
        Release((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    internal static unsafe void DestroySharedPointer(boost.dy* pointer)
    {
        Release((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    /// <summary>
    /// Returns an address inside data, not a copy, so writes through the result change data itself.
    /// </summary>
    internal static unsafe std.dp* cox(MidacDataImpl* data)
    {
        return (std.dp*)((byte*)data + 80);
    }

    /// <summary>
    /// Address of the object at offset 16 of data. coz uses the same type 16 bytes later.
    /// </summary>
    internal static unsafe dz* coy(MidacDataImpl* data)
    {
        return (dz*)((byte*)data + 16);
    }

    internal static unsafe dz* coz(MidacDataImpl* data)
    {
        return (dz*)((byte*)data + 32);
    }

    /// <summary>
    /// cpa and cpb return addresses at offsets 48 and 64, following the 16-byte spacing of coy and
    /// coz.
    /// </summary>
    internal static unsafe ea* cpa(MidacDataImpl* data)
    {
        return (ea*)((byte*)data + 48);
    }

    internal static unsafe ea* cpb(MidacDataImpl* data)
    {
        return (ea*)((byte*)data + 64);
    }

    internal static unsafe void DestroySharedPointer(boost.eb* pointer)
    {
        Release((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    internal static unsafe void DestroySharedPointer(boost.ec* pointer)
    {
        Release((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    /// <summary>
    /// Constant result: record is never read. cpw and cpx below return false and cpy returns true
    /// in the same way.
    /// </summary>
    internal static unsafe double cpo(MidacScanRecord* record)
    {
        return 0.0;
    }

    internal static unsafe bool cpw(MidacScanRecord* record)
    {
        return false;
    }

    internal static unsafe bool cpx(MidacScanRecord* record)
    {
        return false;
    }

    internal static unsafe bool cpy(MidacScanRecord* record)
    {
        return true;
    }

    /// <summary>
    /// The 32-bit word at offset 4. GetNonEmptyDriftBins passes this value plus one to the reader.
    /// </summary>
    internal static unsafe int GetFrameIndex(FrameImpl* frame)
    {
        return *(int*)((byte*)frame + 4);
    }

    /// <summary>
    /// The 32-bit word at offset 8 of the frame.
    /// </summary>
    internal static unsafe int cqg(FrameImpl* frame)
    {
        return *(int*)((byte*)frame + 8);
    }

    internal static unsafe std.vector<short>* GetNonEmptyDriftBins(FrameImpl* frame)
    {
        // The object at offset 24 is filled on the first call that IsEmpty reports true for. Later
        // calls return the same object without asking the reader again.
        if (IsEmpty((std.vector<short>*)((byte*)frame + 24)))
        {
            // The handle at offset 12 gives the reader, and the stored index is passed plus one,
            // so a stored 0 asks for 1. If the result leaves the vector empty, IsEmpty stays true
            // and the next call asks the reader again.
            Fill(GetTarget((gcroot<IMidacImsReader>*)((byte*)frame + 12)).NonEmptyDriftBins(*(int*)((byte*)frame + 4) + 1), (std.vector<short>*)((byte*)frame + 24));
        }
        return (std.vector<short>*)((byte*)frame + 24);
    }

    internal static unsafe void DestroySharedPointer(boost.ee* pointer)
    {
        Release((boost.detail.shared_count*)((byte*)pointer + 4));
    }

    /// <summary>
    /// The int at offset 4 is cast with no range check, so any stored value comes out as an
    /// MSStorageMode, even one with no named member.
    /// </summary>
    internal static unsafe MSStorageMode GetMSStorageMode(DriftScanImpl* scan)
    {
        return (MSStorageMode)(*(int*)((byte*)scan + 4));
    }

    /// <summary>
    /// The int at offset 8, cast to DeviceType unchecked, like GetMSStorageMode.
    /// </summary>
    internal static unsafe DeviceType GetDeviceType(DriftScanImpl* scan)
    {
        return (DeviceType)(*(int*)((byte*)scan + 8));
    }

    /// <summary>
    /// Chain eg, eh, ei, then Orphan on the iterator base.
    /// </summary>
    internal static unsafe void DestroyIterator(std.eg* iterator)
    {
        DestroyIterator((std.eh*)iterator);
    }

    internal static unsafe void DestroyIterator(std.eh* iterator)
    {
        DestroyIterator((std.ei*)iterator);
    }

    internal static unsafe std.eg* Assign(std.eg* target, std.eg* source)
    {
        Assign((std.eh*)target, (std.eh*)source);
        return target;
    }

    internal static unsafe void DestroyIterator(std.ei* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    /// <summary>
    /// target is rebuilt from source through InitIterator, and the same pointer is returned so
    /// calls can be chained.
    /// </summary>
    internal static unsafe std.ei* Assign(std.ei* target, std.ei* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    /// <summary>
    /// cqy and cqz read the doubles at offsets 64 and 72 of the scan.
    /// </summary>
    internal static unsafe double cqy(DriftScanImpl* scan)
    {
        return *(double*)((byte*)scan + 64);
    }

    internal static unsafe double cqz(DriftScanImpl* scan)
    {
        return *(double*)((byte*)scan + 72);
    }

    internal static unsafe int cra(DriftScanImpl* scan)
    {
        return *(int*)((byte*)scan + 80);
    }

    /// <summary>
    /// Reads the Size of the same object that crc returns, cast from unsigned to int.
    /// </summary>
    internal static unsafe int crb(DriftScanImpl* scan)
    {
        return (int)Size((std.vector<double>*)((byte*)scan + 84));
    }

    /// <summary>
    /// Returns the address at offset 84, not a copy. Changes through it are seen by later crb
    /// calls.
    /// </summary>
    internal static unsafe std.vector<double>* crc(DriftScanImpl* scan)
    {
        return (std.vector<double>*)((byte*)scan + 84);
    }

    /// <summary>
    /// Address of the object at offset 104, just past the one crc returns.
    /// </summary>
    internal static unsafe std.ej* crd(DriftScanImpl* scan)
    {
        return (std.ej*)((byte*)scan + 104);
    }

    internal static unsafe std.basic_string<sbyte>* MoveAssign(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        // _Right goes through Forward first, and Move then works from that result.
        return Move(str, Forward(_Right));
    }

    /// <summary>
    /// Both AddAssign overloads only forward to Append and return its result.
    /// </summary>
    internal static unsafe std.basic_string<sbyte>* AddAssign(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        return Append(str, _Right);
    }

    internal static unsafe std.basic_string<sbyte>* AddAssign(std.basic_string<sbyte>* str, sbyte* _Ptr)
    {
        return Append(str, _Ptr);
    }

    /// <summary>
    /// Whether the result is inline or external depends on the capacity test in Chars.
    /// </summary>
    internal static unsafe sbyte* CStr(std.basic_string<sbyte>* str)
    {
        return Chars(str);
    }

    /// <summary>
    /// Size and Length read the same word at offset 20, so they always agree.
    /// </summary>
    internal static unsafe uint Size(std.basic_string<sbyte>* str)
    {
        return *(uint*)((byte*)str + 20);
    }

    internal static unsafe uint Length(std.basic_string<sbyte>* str)
    {
        return *(uint*)((byte*)str + 20);
    }

    /// <summary>
    /// Same offset as the narrow Size, but here the value counts two-byte characters.
    /// </summary>
    internal static unsafe uint Size(std.basic_string<char>* str)
    {
        return *(uint*)((byte*)str + 20);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe gcroot<IMidacImsReader>* InitHandle(gcroot<IMidacImsReader>* slot)
    {
        // Allocates a handle with no target so the slot already holds a valid handle and SetTarget can
        // later set its target without another allocation. The handle value lives in the first
        // 32-bit word of slot.
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    /// <summary>
    /// A normal GCHandle keeps t from being collected until FreeHandle frees it. The handle value
    /// is stored in the first word of slot.
    /// </summary>
    internal static unsafe gcroot<IMidacImsReader>* InitHandle(gcroot<IMidacImsReader>* slot, IMidacImsReader t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacImsReader>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)slot = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacImsReader>* SetTarget(gcroot<IMidacImsReader>* slot, IMidacImsReader t)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // Retargets the existing handle, with no allocation or free. The slot must already hold a
        // handle from InitHandle.
        gCHandle.Target = t;
        return slot;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacImsReader GetTarget(gcroot<IMidacImsReader>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // The target is null when the slot came from InitHandle without a reader and was never
        // retargeted, and the cast then yields null.
        return (IMidacImsReader)gCHandle.Target;
    }

    /// <summary>
    /// Same pattern as the IMidacImsReader slots: a handle with no target, stored in the first
    /// word.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe er* InitHandle(er* slot)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(er* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// The IMidacFrameInfo slots repeat the reader's protocol: InitHandle first, then SetTarget and
    /// GetTarget, and FreeHandle last.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacFrameInfo>* InitHandle(gcroot<IMidacFrameInfo>* slot)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    internal static unsafe gcroot<IMidacFrameInfo>* InitHandle(gcroot<IMidacFrameInfo>* slot, IMidacFrameInfo t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(gcroot<IMidacFrameInfo>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)slot = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacFrameInfo>* SetTarget(gcroot<IMidacFrameInfo>* slot, IMidacFrameInfo t)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        return slot;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacFrameInfo GetTarget(gcroot<IMidacFrameInfo>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacFrameInfo)gCHandle.Target;
    }

    /// <summary>
    /// Allocates a handle already aimed at t. Only FreeHandle and GetTarget follow for this type
    /// here.
    /// </summary>
    internal static unsafe gcroot<IMidacMsDetailsSpec>* InitHandle(gcroot<IMidacMsDetailsSpec>* slot, IMidacMsDetailsSpec t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacMsDetailsSpec>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)slot = 0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacMsDetailsSpec GetTarget(gcroot<IMidacMsDetailsSpec>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacMsDetailsSpec)gCHandle.Target;
    }

    /// <summary>
    /// The IMidacSpecDataMs slots follow the same protocol as the reader slots.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacSpecDataMs>* InitHandle(gcroot<IMidacSpecDataMs>* slot)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)slot = (int)intPtr.ToPointer();
        return slot;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacSpecDataMs>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)slot = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacSpecDataMs>* SetTarget(gcroot<IMidacSpecDataMs>* slot, IMidacSpecDataMs t)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        return slot;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacSpecDataMs GetTarget(gcroot<IMidacSpecDataMs>* slot)
    {
        IntPtr intPtr = new IntPtr(*(int*)slot);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacSpecDataMs)gCHandle.Target;
    }

    /// <summary>
    /// Returns whatever GetPointer gives for iterator, without any further check.
    /// </summary>
    internal static unsafe boost.ez* Dereference(std.dt* iterator)
    {
        return GetPointer(iterator);
    }

    /// <summary>
    /// String iterators cast to the const form, then to ff, whose teardown ends in Orphan.
    /// </summary>
    internal static unsafe void DestroyIterator(std._String_iterator<sbyte>* iterator)
    {
        DestroyIterator((std._String_const_iterator<sbyte>*)iterator);
    }

    internal static unsafe void DestroyIterator(std._String_const_iterator<sbyte>* iterator)
    {
        DestroyIterator((std.ff*)iterator);
    }

    /// <summary>
    /// Assignment chain: ds forwards to dt and dt to du, each returning its own target.
    /// </summary>
    internal static unsafe std.ds* Assign(std.ds* target, std.ds* source)
    {
        Assign((std.dt*)target, (std.dt*)source);
        return target;
    }

    internal static unsafe std.du* Assign(std.du* target, std.du* source)
    {
        Assign((std.dv*)target, (std.dv*)source);
        return target;
    }

    /// <summary>
    /// Rebuilt from source via InitIterator, the same way as the dw, fs, fv and fw overloads.
    /// </summary>
    internal static unsafe std.ff* Assign(std.ff* target, std.ff* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    internal static unsafe void DestroyIterator(std.ff* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    internal static unsafe std.dt* Assign(std.dt* target, std.dt* source)
    {
        Assign((std.du*)target, (std.du*)source);
        return target;
    }

    internal static unsafe std.dw* Assign(std.dw* target, std.dw* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    /// <summary>
    /// Copies the whole of _Right through the four-argument Assign, from offset 0 with no length
    /// limit.
    /// </summary>
    internal static unsafe std.basic_string<sbyte>* CopyAssign(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        return Assign(str, _Right);
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        // Takes the whole of _Right from offset 0. NoPosition is only an upper bound that the remaining
        // length clamps.
        return Append(str, _Right, 0u, NoPosition);
    }

    /// <summary>
    /// The allocator stored at offset 28 is passed to InitAllocator, which only returns its target,
    /// so no state moves. The caller's pointer is returned.
    /// </summary>
    internal static unsafe std.allocator<sbyte>* GetAllocator(std.basic_string<sbyte>* str, std.allocator<sbyte>* allocator)
    {
        InitAllocator(allocator, (std.allocator<sbyte>*)((byte*)str + 28));
        return allocator;
    }

    /// <summary>
    /// Example: capacity 31 and _Newsize 5 copy 5 bytes from the external block into the inline
    /// area, release the 32-byte block, and leave capacity 15 and size 5. The inline area is
    /// offsets 4 to 19, so _Newsize must fit in 15 bytes plus terminator.
    /// </summary>
    internal static unsafe void Tidy(std.basic_string<sbyte>* str, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            // A capacity field at offset 24 of 16 or more means offset 4 holds a pointer to an
            // external block. Below 16 the bytes sit at offset 4 itself. Chars uses the same
            // test.
            if (16u <= (uint)(*(int*)((byte*)str + 24)))
            {
                sbyte* source = (sbyte*)(*(int*)((byte*)str + 4));
                if (0u < _Newsize)
                {
                    Copy((sbyte*)((byte*)str + 4), source, _Newsize);
                }
                Deallocate((std.allocator<sbyte>*)((byte*)str + 28), source, (uint)(*(int*)((byte*)str + 24) + 1));
            }
        }
        *(int*)((byte*)str + 24) = 15;
        // The capacity field was just reset to 15, so Chars now uses the inline area. The
        // length is then set to _Newsize.
        SetSize(str, _Newsize);
    }

    internal static unsafe sbyte* Chars(std.basic_string<sbyte>* str)
    {
        // Capacity 15 gives the address str + 4. Capacity 16 or more gives the pointer stored at
        // str + 4.
        return 16u <= *(uint*)((byte*)str + 24) ? (sbyte*)*(int*)((byte*)str + 4) : (sbyte*)((byte*)str + 4);
    }

    /// <summary>
    /// The allocator overloads keep no state and return the pointer unchanged.
    /// </summary>
    internal static unsafe std.allocator<sbyte>* InitAllocator(std.allocator<sbyte>* allocator)
    {
        return allocator;
    }

    internal static unsafe std.allocator<sbyte>* InitAllocator(std.allocator<sbyte>* target, std.allocator<sbyte>* source)
    {
        return target;
    }

    /// <summary>
    /// The allocator and count are not used. Only the pointer reaches delete.
    /// </summary>
    internal static unsafe void Deallocate(std.allocator<sbyte>* allocator, sbyte* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// _Count is a byte count, passed on with a second argument of 0.
    /// </summary>
    internal static unsafe sbyte* Allocate(std.allocator<sbyte>* allocator, uint _Count)
    {
        return AllocateBytes(_Count, 0);
    }

    internal static unsafe std.basic_string<char>* Assign(std.basic_string<char>* str, std.basic_string<char>* _Right, uint _Roff, uint _Count)
    {
        // An offset past the end goes to ThrowOutOfRange before num is computed.
        if (Size(_Right) < _Roff)
        {
            ThrowOutOfRange(str);
        }
        // Example: size 10, _Roff 3 and _Count NoPosition give num 7. _Count 4 gives num 4.
        uint num = Size(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // Same-object case as in the narrow Assign. The tail call comes first so that offset _Roff is still
        // valid for the head call.
        if ((str == _Right))
        {
            Erase(str, _Roff + num, WideNoPosition);
            Erase(str, 0u, _Roff);
        }
        else if (Grow(str, num, false))
        {
            // The offset into _Right is scaled to bytes: _Roff 3 starts 6 bytes past its first
            // character.
            Copy(Chars(str), (char*)((byte*)Chars(_Right) + (int)(_Roff * 2u)), num);
            SetSize(str, num);
        }
        return str;
    }

    /// <summary>
    /// This is the two-byte counterpart of the narrow Tidy. The threshold is 8, the reset value is 7,
    /// and Copy counts characters, so 5 characters move 10 bytes.
    /// </summary>
    internal static unsafe void Tidy(std.basic_string<char>* str, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            // Eight two-byte units fill the same 16-byte inline area that sixteen narrow bytes do,
            // so the threshold is 8.
            if (8u <= (uint)(*(int*)((byte*)str + 24)))
            {
                // The pointer is read before Copy overwrites offset 4 with the inline copy.
                char* source = (char*)(*(int*)((byte*)str + 4));
                if (0u < _Newsize)
                {
                    Copy((char*)((byte*)str + 4), source, _Newsize);
                }
                Deallocate((std.allocator<char>*)((byte*)str + 28), source, (uint)(*(int*)((byte*)str + 24) + 1));
            }
        }
        *(int*)((byte*)str + 24) = 7;
        SetSize(str, _Newsize);
    }

    internal static unsafe char* Chars(std.basic_string<char>* str)
    {
        // Same test as the narrow Chars, with the wide threshold of 8.
        return 8u <= *(uint*)((byte*)str + 24) ? (char*)*(int*)((byte*)str + 4) : (char*)((byte*)str + 4);
    }

    internal static unsafe std.allocator<char>* InitAllocator(std.allocator<char>* allocator)
    {
        return allocator;
    }

    internal static unsafe std.allocator<char>* InitAllocator(std.allocator<char>* target, std.allocator<char>* source)
    {
        return target;
    }

    internal static unsafe void Tidy(std.basic_stringbuf<sbyte>* buffer)
    {
        // Bit 0 of the word at offset 64 marks that the range starting at GetAreaFirst must be released.
        // The end is PutAreaLast when PutAreaNext is non-null, otherwise GetAreaLast.
        if (((*(int*)((byte*)buffer + 64) & 1) != 0))
        {
            sbyte* value;
            if (PutAreaNext((std.basic_streambuf<sbyte>*)buffer) != null)
            {
                value = PutAreaLast((std.basic_streambuf<sbyte>*)buffer);
            }
            else
            {
                value = GetAreaLast((std.basic_streambuf<sbyte>*)buffer);
            }
            // The released size is end minus start in bytes. For example, a put area ending 100
            // bytes after GetAreaFirst releases 100.
            Deallocate((std.allocator<sbyte>*)((byte*)buffer + 68), GetAreaFirst((std.basic_streambuf<sbyte>*)buffer), (uint)(int)(value - GetAreaFirst((std.basic_streambuf<sbyte>*)buffer)));
        }
        // The areas are cleared and bit 0 is dropped after the release, so a second Tidy skips the
        // release and only clears again.
        SetGetArea((std.basic_streambuf<sbyte>*)buffer, null, null, null);
        SetPutArea((std.basic_streambuf<sbyte>*)buffer, null, null);
        *(int*)((byte*)buffer + 60) = 0;
        *(int*)((byte*)buffer + 64) &= ~1;
    }

    /// <summary>
    /// These allocator initializers keep no state. Each returns its argument.
    /// </summary>
    internal static unsafe std.allocator<pwiz.vendor_api.Agilent.Transition>* InitAllocator(std.allocator<pwiz.vendor_api.Agilent.Transition>* allocator)
    {
        return allocator;
    }

    internal static unsafe std.allocator<std.ge>* InitAllocator(std.allocator<std.ge>* allocator)
    {
        return allocator;
    }

    internal static unsafe std.allocator<short>* InitAllocator(std.allocator<short>* allocator)
    {
        return allocator;
    }

    internal static unsafe std.allocator<short>* InitAllocator(std.allocator<short>* target, std.allocator<short>* source)
    {
        return target;
    }

    /// <summary>
    /// Moves the dt part by _Off and returns the ds pointer, so calls can be chained.
    /// </summary>
    internal static unsafe std.ds* AddOffset(std.ds* iterator, int _Off)
    {
        AddOffset((std.dt*)iterator, _Off);
        return iterator;
    }

    /// <summary>
    /// Teardown chains: fo goes to fs, fp to ft to fv, and fq to fr to fu to fw. Each one ends in
    /// Orphan.
    /// </summary>
    internal static unsafe void DestroyIterator(std.fo* iterator)
    {
        DestroyIterator((std.fs*)iterator);
    }

    internal static unsafe void DestroyIterator(std.fp* iterator)
    {
        DestroyIterator((std.ft*)iterator);
    }

    internal static unsafe void DestroyIterator(std.fq* iterator)
    {
        DestroyIterator((std.fr*)iterator);
    }

    /// <summary>
    /// fr forwards to fu. fp forwards to ft in the same way below.
    /// </summary>
    internal static unsafe std.fr* Assign(std.fr* target, std.fr* source)
    {
        Assign((std.fu*)target, (std.fu*)source);
        return target;
    }

    internal static unsafe void DestroyIterator(std.fr* iterator)
    {
        DestroyIterator((std.fu*)iterator);
    }

    internal static unsafe std._String_iterator<sbyte>* Assign(std._String_iterator<sbyte>* target, std._String_iterator<sbyte>* source)
    {
        Assign((std._String_const_iterator<sbyte>*)target, (std._String_const_iterator<sbyte>*)source);
        return target;
    }

    internal static unsafe void DestroyIterator(std.fs* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    internal static unsafe void DestroyIterator(std.ft* iterator)
    {
        DestroyIterator((std.fv*)iterator);
    }

    internal static unsafe std.fp* Assign(std.fp* target, std.fp* source)
    {
        Assign((std.ft*)target, (std.ft*)source);
        return target;
    }

    internal static unsafe void DestroyIterator(std.fu* iterator)
    {
        DestroyIterator((std.fw*)iterator);
    }

    internal static unsafe std.fs* Assign(std.fs* target, std.fs* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    internal static unsafe void DestroyIterator(std.fv* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    internal static unsafe std.fw* Assign(std.fw* target, std.fw* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    internal static unsafe void DestroyIterator(std.fw* iterator)
    {
        Orphan((std._Iterator_base12*)(iterator));
    }

    internal static unsafe std.fv* Assign(std.fv* target, std.fv* source)
    {
        InitIterator((std._Iterator_base12*)(target), (std._Iterator_base12*)(source));
        return target;
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right, uint _Roff, uint _Count)
    {
        // An offset past the end of _Right goes to ThrowOutOfRange before any copying.
        if (Length(_Right) < _Roff)
        {
            ThrowOutOfRange(str);
        }
        // Example: length 10 and _Roff 4 leave 6. A _Count of NoPosition is then clamped to 6.
        uint num = Length(_Right) - _Roff;
        if (num < _Count)
        {
            _Count = num;
        }
        // The current length plus _Count must stay below NoPosition, otherwise ThrowLengthError is called. The
        // subtraction is unsigned and uses the length at offset 20.
        if ((uint)((int)NoPosition - *(int*)((byte*)str + 20)) <= _Count)
        {
            ThrowLengthError(str);
        }
        // A count of 0 leaves str untouched.
        if (0u < _Count)
        {
            // The new total length, for example old length 5 plus 6 gives 11, is what Grow must
            // accommodate.
            num = (uint)(*(int*)((byte*)str + 20)) + _Count;
            if (Grow(str, num, false))
            {
                // Chars is read only after Grow returns, so the destination is whatever buffer str
                // holds at that point. Bytes are appended at the old length.
                Copy((Chars(str) + *(int*)((byte*)str + 20)), (sbyte*)((byte*)Chars(_Right) + (int)_Roff), _Count);
                SetSize(str, num);
            }
        }
        return str;
    }

    internal static unsafe std.basic_string<sbyte>* Assign(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right)
    {
        // Whole-string copy: offset 0 and NoPosition as the limit, which the remaining length
        // clamps.
        return Assign(str, _Right, 0u, NoPosition);
    }

    internal static unsafe std.basic_string<sbyte>* Assign(std.basic_string<sbyte>* str, std.basic_string<sbyte>* _Right, uint _Roff, uint _Count)
    {
        if (Length(_Right) < _Roff)
        {
            ThrowOutOfRange(str);
        }
        // Example: length 8, _Roff 2 and _Count 3 give num 3. With _Count NoPosition, num is 6.
        uint num = Length(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // When str and _Right are the same object no bytes are copied. Erase is applied at _Roff + num
        // first, then at 0 with length _Roff, so the first call does not shift the positions the
        // second one uses.
        if ((str == _Right))
        {
            Erase(str, _Roff + num, NoPosition);
            Erase(str, 0u, _Roff);
        }
        else if (Grow(str, num, false))
        {
            // num bytes from _Right, starting _Roff bytes in, overwrite str from its start, and
            // SetSize then fixes the length. If Grow returns false, nothing is copied and the size
            // is not changed.
            Copy(Chars(str), (sbyte*)((byte*)Chars(_Right) + (int)_Roff), num);
            SetSize(str, num);
        }
        return str;
    }
}
