using System;
using System.Text;
using Agilent.MassSpectrometry.MIDAC;
using pwiz.vendor_api.Agilent;

internal partial class Module1
{
    internal static unsafe void Noop(std._Bool_struct* n)
    {
    }

    /// <summary>
    /// This does no allocation: it returns _Where unchanged, and the matching delete does nothing.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* n, void* p)
    {
    }

    internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N)
    {
        // The count is in characters and memcpy takes bytes, so 5 characters copy 10 bytes. The
        // ranges must not overlap.
        return (char*)memcpy(_S1, _S2, _N * 2u);
    }

    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        // memmove is used so overlapping ranges are copied correctly.
        return (char*)memmove(_S1, _S2, _N * 2u);
    }

    internal static unsafe uint Length(char* _First)
    {
        return wcslen(_First);
    }

    internal static unsafe char* Copy(char* _First1, char* _First2, uint _Count)
    {
        return wmemcpy(_First1, _First2, _Count);
    }

    internal static unsafe char* Move(char* _First1, char* _First2, uint _Count)
    {
        return wmemmove(_First1, _First2, _Count);
    }

    internal static unsafe void Assign(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    internal static unsafe uint Length(sbyte* _First)
    {
        return strlen(_First);
    }

    internal static unsafe sbyte* Copy(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return (sbyte*)memcpy(_First1, _First2, _Count);
    }

    internal static unsafe sbyte* Move(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        return (sbyte*)memmove(_First1, _First2, _Count);
    }

    internal static unsafe void Assign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static unsafe bool AreEqual(int* _Left, int* _Right)
    {
        return *_Left == *_Right;
    }

    internal static int EndOfFile()
    {
        return -1;
    }

    internal static unsafe std._Container_proxy* InitProxy(std._Container_proxy* n)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        return n;
    }

    internal static unsafe std._Iterator_base12* InitIterator(std._Iterator_base12* n)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        return n;
    }

    internal static unsafe std._Iterator_base12* InitIterator(std._Iterator_base12* n, std._Iterator_base12* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        // Both words are zeroed before Adopt runs, so it starts from an empty object rather than
        // leftover memory.
        Adopt(n, _Right);
        return n;
    }

    internal static unsafe void DestroyError(std.logic_error* n)
    {
        DestroyError((std.exception*)n);
    }

    internal static unsafe void DestroyError(std.invalid_argument* n)
    {
        DestroyError((std.logic_error*)n);
    }

    internal static unsafe void DestroyError(std.out_of_range* n)
    {
        DestroyError((std.logic_error*)n);
    }

    internal static unsafe void DestroyError(std.runtime_error* n)
    {
        DestroyError((std.exception*)n);
    }

    internal static unsafe void DestroyFacet(std.locale.facet* n)
    {
        DestroyFacetBase(n);
    }

    internal static unsafe void DestroyLocale(std.locale* n)
    {
        // Nothing is released when the first word is zero.
        if ((*(int*)n != 0))
        {
            DeleteFacet(ReleaseFacet(*(int*)n));
        }
    }

    internal static unsafe void DestroyError(std.system_error* n)
    {
        DestroyError((std.runtime_error*)n);
    }

    internal static unsafe void DestroyError(std.ios_base.failure* n)
    {
        DestroyError((std.system_error*)n);
    }

    internal static unsafe void DestroyStringStream(std.dj* n)
    {
        Tidy((std.dj*)((byte*)n + 80));
        DestroyStreamBuffer((std.basic_streambuf<sbyte>*)((byte*)n + 80));
    }

    /// <summary>
    /// Converts the native text at source to a managed string. The UTF-8 path honours the stored
    /// length, and the other path stops at the first zero byte.
    /// </summary>
    internal static unsafe string ToManagedString(std.basic_string<sbyte>* source, bool utf8)
    {
        Encoding encoding;
        byte[] @byte = null;
        if (utf8)
        {
            encoding = Encoding.UTF8;
            // The byte count comes from the length field at offset 20, not from a terminator, so
            // embedded zero bytes are decoded too. A count of 0 gives an empty string.
            int count = (int)Size(source);
            @byte = new byte[count];
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)(void*)CStr(source), @byte, 0, count);
            return encoding.GetString(@byte);
        }
        else
        {
            // The length field is ignored here. The String(sbyte*) constructor reads up to the
            // first zero byte and decodes with the current system code page.
            return new string(CStr(source));
        }
    }

    internal static unsafe void DestroyVector(std.dp* n)
    {
        DestroyVector((std.es*)n);
    }

    internal static unsafe void DestroyVector(std.dq* n)
    {
        DestroyVector((std.et*)n);
    }

    internal static unsafe void DestroyIterator(std.ds* n)
    {
        DestroyIterator((std.dt*)n);
    }

    internal static unsafe void DestroyIterator(std.dt* n)
    {
        DestroyIterator((std.du*)n);
    }

    internal static unsafe void DestroyIterator(std.du* n)
    {
        DestroyIterator((std.dv*)n);
    }

    internal static unsafe void DestroyIterator(std.dv* n)
    {
        DestroyIterator((std.dw*)n);
    }

    internal static unsafe void DestroyIterator(std.dw* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe DeviceType GetDeviceType(MidacDataImpl* n)
    {
        return default(DeviceType);
    }

    internal static unsafe bool coq(MidacDataImpl* n)
    {
        return *((byte*)n + 120) != 0;
    }

    internal static unsafe bool cor(MidacDataImpl* n)
    {
        return true;
    }

    internal static unsafe void DestroySharedPointer(boost.dx* n)
    {
        Release((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe void DestroySharedPointer(boost.dy* n)
    {
        Release((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe std.dp* cox(MidacDataImpl* n)
    {
        return (std.dp*)((byte*)n + 80);
    }

    internal static unsafe dz* coy(MidacDataImpl* n)
    {
        return (dz*)((byte*)n + 16);
    }

    internal static unsafe dz* coz(MidacDataImpl* n)
    {
        return (dz*)((byte*)n + 32);
    }

    internal static unsafe ea* cpa(MidacDataImpl* n)
    {
        return (ea*)((byte*)n + 48);
    }

    internal static unsafe ea* cpb(MidacDataImpl* n)
    {
        return (ea*)((byte*)n + 64);
    }

    internal static unsafe void DestroySharedPointer(boost.eb* n)
    {
        Release((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe void DestroySharedPointer(boost.ec* n)
    {
        Release((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe double cpo(MidacScanRecord* n)
    {
        return 0.0;
    }

    internal static unsafe bool cpw(MidacScanRecord* n)
    {
        return false;
    }

    internal static unsafe bool cpx(MidacScanRecord* n)
    {
        return false;
    }

    internal static unsafe bool cpy(MidacScanRecord* n)
    {
        return true;
    }

    internal static unsafe int GetFrameIndex(FrameImpl* n)
    {
        return *(int*)((byte*)n + 4);
    }

    internal static unsafe int cqg(FrameImpl* n)
    {
        return *(int*)((byte*)n + 8);
    }

    internal static unsafe std.vector<short>* GetNonEmptyDriftBins(FrameImpl* n)
    {
        // The object at offset 24 is filled on the first call that IsEmpty reports true for. Later
        // calls return the same object without asking the reader again.
        if (IsEmpty((std.vector<short>*)((byte*)n + 24)))
        {
            // The value at offset 4 is passed plus one, so a stored 9 asks NonEmptyDriftBins for
            // 10.
            Fill(GetTarget((gcroot<IMidacImsReader>*)((byte*)n + 12)).NonEmptyDriftBins(*(int*)((byte*)n + 4) + 1), (std.vector<short>*)((byte*)n + 24));
        }
        return (std.vector<short>*)((byte*)n + 24);
    }

    internal static unsafe void DestroySharedPointer(boost.ee* n)
    {
        Release((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe MSStorageMode GetMSStorageMode(DriftScanImpl* n)
    {
        // The raw integer is cast straight to the enum, so values without a named member pass
        // through unchanged.
        return (MSStorageMode)(*(int*)((byte*)n + 4));
    }

    internal static unsafe DeviceType GetDeviceType(DriftScanImpl* n)
    {
        return (DeviceType)(*(int*)((byte*)n + 8));
    }

    internal static unsafe void DestroyIterator(std.eg* n)
    {
        DestroyIterator((std.eh*)n);
    }

    internal static unsafe void DestroyIterator(std.eh* n)
    {
        DestroyIterator((std.ei*)n);
    }

    internal static unsafe std.eg* Assign(std.eg* n, std.eg* p)
    {
        Assign((std.eh*)n, (std.eh*)p);
        return n;
    }

    internal static unsafe void DestroyIterator(std.ei* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe std.ei* Assign(std.ei* n, std.ei* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe double cqy(DriftScanImpl* n)
    {
        return *(double*)((byte*)n + 64);
    }

    internal static unsafe double cqz(DriftScanImpl* n)
    {
        return *(double*)((byte*)n + 72);
    }

    internal static unsafe int cra(DriftScanImpl* n)
    {
        return *(int*)((byte*)n + 80);
    }

    internal static unsafe int crb(DriftScanImpl* n)
    {
        return (int)Size((std.vector<double>*)((byte*)n + 84));
    }

    internal static unsafe std.vector<double>* crc(DriftScanImpl* n)
    {
        return (std.vector<double>*)((byte*)n + 84);
    }

    internal static unsafe std.ej* crd(DriftScanImpl* n)
    {
        return (std.ej*)((byte*)n + 104);
    }

    internal static unsafe std.basic_string<sbyte>* MoveAssign(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        return Move(n, Forward(_Right));
    }

    internal static unsafe std.basic_string<sbyte>* AddAssign(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        return Append(n, _Right);
    }

    internal static unsafe std.basic_string<sbyte>* AddAssign(std.basic_string<sbyte>* n, sbyte* _Ptr)
    {
        return Append(n, _Ptr);
    }

    internal static unsafe sbyte* CStr(std.basic_string<sbyte>* n)
    {
        return Chars(n);
    }

    internal static unsafe uint Size(std.basic_string<sbyte>* n)
    {
        return *(uint*)((byte*)n + 20);
    }

    internal static unsafe uint Length(std.basic_string<sbyte>* n)
    {
        return *(uint*)((byte*)n + 20);
    }

    internal static unsafe uint Size(std.basic_string<char>* n)
    {
        return *(uint*)((byte*)n + 20);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe gcroot<IMidacImsReader>* InitHandle(gcroot<IMidacImsReader>* n)
    {
        // Allocates a handle with no target so the slot already holds a valid handle and SetTarget can
        // later set its target without another allocation. The handle value lives in the first
        // 32-bit word of n.
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    /// <summary>
    /// The handle keeps t reachable for as long as it stays allocated.
    /// </summary>
    internal static unsafe gcroot<IMidacImsReader>* InitHandle(gcroot<IMidacImsReader>* n, IMidacImsReader t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacImsReader>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // The word is zeroed after Free. Converting a zero value back to a GCHandle throws
        // InvalidOperationException.
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacImsReader>* SetTarget(gcroot<IMidacImsReader>* n, IMidacImsReader t)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // Retargets the existing handle, with no allocation or free. The slot must already hold a
        // handle from InitHandle.
        gCHandle.Target = t;
        return n;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacImsReader GetTarget(gcroot<IMidacImsReader>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // The target is null when the slot came from InitHandle without a reader and was never
        // retargeted, and the cast then yields null.
        return (IMidacImsReader)gCHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe er* InitHandle(er* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(er* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacFrameInfo>* InitHandle(gcroot<IMidacFrameInfo>* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    internal static unsafe gcroot<IMidacFrameInfo>* InitHandle(gcroot<IMidacFrameInfo>* n, IMidacFrameInfo t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(gcroot<IMidacFrameInfo>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacFrameInfo>* SetTarget(gcroot<IMidacFrameInfo>* n, IMidacFrameInfo t)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        return n;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacFrameInfo GetTarget(gcroot<IMidacFrameInfo>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacFrameInfo)gCHandle.Target;
    }

    internal static unsafe gcroot<IMidacMsDetailsSpec>* InitHandle(gcroot<IMidacMsDetailsSpec>* n, IMidacMsDetailsSpec t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacMsDetailsSpec>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacMsDetailsSpec GetTarget(gcroot<IMidacMsDetailsSpec>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacMsDetailsSpec)gCHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacSpecDataMs>* InitHandle(gcroot<IMidacSpecDataMs>* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(gcroot<IMidacSpecDataMs>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot<IMidacSpecDataMs>* SetTarget(gcroot<IMidacSpecDataMs>* n, IMidacSpecDataMs t)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        return n;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe IMidacSpecDataMs GetTarget(gcroot<IMidacSpecDataMs>* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        return (IMidacSpecDataMs)gCHandle.Target;
    }

    internal static unsafe boost.ez* Dereference(std.dt* n)
    {
        return GetPointer(n);
    }

    internal static unsafe void DestroyIterator(std._String_iterator<sbyte>* n)
    {
        DestroyIterator((std._String_const_iterator<sbyte>*)n);
    }

    internal static unsafe void DestroyIterator(std._String_const_iterator<sbyte>* n)
    {
        DestroyIterator((std.ff*)n);
    }

    internal static unsafe std.ds* Assign(std.ds* n, std.ds* p)
    {
        Assign((std.dt*)n, (std.dt*)p);
        return n;
    }

    internal static unsafe std.du* Assign(std.du* n, std.du* p)
    {
        Assign((std.dv*)n, (std.dv*)p);
        return n;
    }

    internal static unsafe std.ff* Assign(std.ff* n, std.ff* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe void DestroyIterator(std.ff* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe std.dt* Assign(std.dt* n, std.dt* p)
    {
        Assign((std.du*)n, (std.du*)p);
        return n;
    }

    internal static unsafe std.dw* Assign(std.dw* n, std.dw* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe std.basic_string<sbyte>* CopyAssign(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        return Assign(n, _Right);
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        // Takes the whole of _Right from offset 0. NoPosition is only an upper bound that the remaining
        // length clamps.
        return Append(n, _Right, 0u, NoPosition);
    }

    internal static unsafe std.allocator<sbyte>* GetAllocator(std.basic_string<sbyte>* n, std.allocator<sbyte>* p)
    {
        InitAllocator(p, (std.allocator<sbyte>*)((byte*)n + 28));
        return p;
    }

    /// <summary>
    /// Moves the contents into the inline area and drops any external block. With _Built false
    /// nothing is copied or released, and only the capacity and length fields are reset.
    /// </summary>
    internal static unsafe void Tidy(std.basic_string<sbyte>* n, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            // A capacity field at offset 24 of 16 or more means offset 4 holds a pointer to an
            // external block. Below 16 the bytes sit at offset 4 itself. Chars uses the same
            // test.
            if (16u <= (uint)(*(int*)((byte*)n + 24)))
            {
                // The pointer is read into a local first because the copy below writes into the
                // inline area at offset 4, which overwrites the word that held it.
                sbyte* source = (sbyte*)(*(int*)((byte*)n + 4));
                if (0u < _Newsize)
                {
                    // Only _Newsize bytes are moved back inline. Nothing here checks that _Newsize
                    // fits the inline area, so callers must keep it within that space.
                    Copy((sbyte*)((byte*)n + 4), source, _Newsize);
                }
                // The block is released only after its bytes are copied out. The count passed is
                // the capacity field plus one, e.g. 31 gives 32.
                Deallocate((std.allocator<sbyte>*)((byte*)n + 28), source, (uint)(*(int*)((byte*)n + 24) + 1));
            }
        }
        *(int*)((byte*)n + 24) = 15;
        // The capacity field was just reset to 15, so Chars now uses the inline area. The
        // length is then set to _Newsize.
        SetSize(n, _Newsize);
    }

    internal static unsafe sbyte* Chars(std.basic_string<sbyte>* n)
    {
        return 16u <= *(uint*)((byte*)n + 24) ? (sbyte*)*(int*)((byte*)n + 4) : (sbyte*)((byte*)n + 4);
    }

    internal static unsafe std.allocator<sbyte>* InitAllocator(std.allocator<sbyte>* n)
    {
        return n;
    }

    internal static unsafe std.allocator<sbyte>* InitAllocator(std.allocator<sbyte>* n, std.allocator<sbyte>* p)
    {
        return n;
    }

    internal static unsafe void Deallocate(std.allocator<sbyte>* n, sbyte* _Ptr, uint count)
    {
        // count is not used, so the release depends only on _Ptr.
        delete((void*)_Ptr);
    }

    internal static unsafe sbyte* Allocate(std.allocator<sbyte>* n, uint _Count)
    {
        return AllocateBytes(_Count, 0);
    }

    internal static unsafe std.basic_string<char>* Assign(std.basic_string<char>* n, std.basic_string<char>* _Right, uint _Roff, uint _Count)
    {
        if (Size(_Right) < _Roff)
        {
            ThrowOutOfRange(n);
        }
        uint num = Size(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // Same-object case as in the narrow Assign. The tail call comes first so that offset _Roff is still
        // valid for the head call.
        if ((n == _Right))
        {
            Erase(n, _Roff + num, WideNoPosition);
            Erase(n, 0u, _Roff);
        }
        else if (Grow(n, num, false))
        {
            // The source offset is in characters, so _Roff 3 skips 6 bytes.
            Copy(Chars(n), (char*)((byte*)Chars(_Right) + (int)(_Roff * 2u)), num);
            SetSize(n, num);
        }
        return n;
    }

    /// <summary>
    /// This is the two-byte counterpart of the narrow Tidy. The threshold is 8, the reset value is 7,
    /// and Copy counts characters, so 5 characters move 10 bytes.
    /// </summary>
    internal static unsafe void Tidy(std.basic_string<char>* n, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            if (8u <= (uint)(*(int*)((byte*)n + 24)))
            {
                // The pointer is read before Copy overwrites offset 4 with the inline copy.
                char* source = (char*)(*(int*)((byte*)n + 4));
                if (0u < _Newsize)
                {
                    Copy((char*)((byte*)n + 4), source, _Newsize);
                }
                Deallocate((std.allocator<char>*)((byte*)n + 28), source, (uint)(*(int*)((byte*)n + 24) + 1));
            }
        }
        *(int*)((byte*)n + 24) = 7;
        SetSize(n, _Newsize);
    }

    internal static unsafe char* Chars(std.basic_string<char>* n)
    {
        return 8u <= *(uint*)((byte*)n + 24) ? (char*)*(int*)((byte*)n + 4) : (char*)((byte*)n + 4);
    }

    internal static unsafe std.allocator<char>* InitAllocator(std.allocator<char>* n)
    {
        return n;
    }

    internal static unsafe std.allocator<char>* InitAllocator(std.allocator<char>* n, std.allocator<char>* p)
    {
        return n;
    }

    internal static unsafe void Tidy(std.basic_stringbuf<sbyte>* n)
    {
        // Bit 0 of the word at offset 64 marks that the range starting at GetAreaFirst must be released.
        // The end is PutAreaLast when PutAreaNext is non-null, otherwise GetAreaLast.
        if (((*(int*)((byte*)n + 64) & 1) != 0))
        {
            sbyte* value;
            if (PutAreaNext((std.basic_streambuf<sbyte>*)n) != null)
            {
                value = PutAreaLast((std.basic_streambuf<sbyte>*)n);
            }
            else
            {
                value = GetAreaLast((std.basic_streambuf<sbyte>*)n);
            }
            // The count is the distance from the start to the chosen end, e.g. 40 bytes apart
            // gives 40.
            Deallocate((std.allocator<sbyte>*)((byte*)n + 68), GetAreaFirst((std.basic_streambuf<sbyte>*)n), (uint)(int)(value - GetAreaFirst((std.basic_streambuf<sbyte>*)n)));
        }
        // The pointers, the word at offset 60 and the flag bit are cleared after the release, so a
        // second call skips the release.
        SetGetArea((std.basic_streambuf<sbyte>*)n, null, null, null);
        SetPutArea((std.basic_streambuf<sbyte>*)n, null, null);
        *(int*)((byte*)n + 60) = 0;
        *(int*)((byte*)n + 64) &= ~1;
    }

    internal static unsafe std.allocator<pwiz.vendor_api.Agilent.Transition>* InitAllocator(std.allocator<pwiz.vendor_api.Agilent.Transition>* n)
    {
        return n;
    }

    internal static unsafe std.allocator<std.ge>* InitAllocator(std.allocator<std.ge>* n)
    {
        return n;
    }

    internal static unsafe std.allocator<short>* InitAllocator(std.allocator<short>* n)
    {
        return n;
    }

    internal static unsafe std.allocator<short>* InitAllocator(std.allocator<short>* n, std.allocator<short>* p)
    {
        return n;
    }

    internal static unsafe std.ds* AddOffset(std.ds* n, int _Off)
    {
        AddOffset((std.dt*)n, _Off);
        return n;
    }

    internal static unsafe void DestroyIterator(std.fo* n)
    {
        DestroyIterator((std.fs*)n);
    }

    internal static unsafe void DestroyIterator(std.fp* n)
    {
        DestroyIterator((std.ft*)n);
    }

    internal static unsafe void DestroyIterator(std.fq* n)
    {
        DestroyIterator((std.fr*)n);
    }

    internal static unsafe std.fr* Assign(std.fr* n, std.fr* p)
    {
        Assign((std.fu*)n, (std.fu*)p);
        return n;
    }

    internal static unsafe void DestroyIterator(std.fr* n)
    {
        DestroyIterator((std.fu*)n);
    }

    internal static unsafe std._String_iterator<sbyte>* Assign(std._String_iterator<sbyte>* n, std._String_iterator<sbyte>* p)
    {
        Assign((std._String_const_iterator<sbyte>*)n, (std._String_const_iterator<sbyte>*)p);
        return n;
    }

    internal static unsafe void DestroyIterator(std.fs* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe void DestroyIterator(std.ft* n)
    {
        DestroyIterator((std.fv*)n);
    }

    internal static unsafe std.fp* Assign(std.fp* n, std.fp* p)
    {
        Assign((std.ft*)n, (std.ft*)p);
        return n;
    }

    internal static unsafe void DestroyIterator(std.fu* n)
    {
        DestroyIterator((std.fw*)n);
    }

    internal static unsafe std.fs* Assign(std.fs* n, std.fs* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe void DestroyIterator(std.fv* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe std.fw* Assign(std.fw* n, std.fw* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe void DestroyIterator(std.fw* n)
    {
        Orphan((std._Iterator_base12*)(n));
    }

    internal static unsafe std.fv* Assign(std.fv* n, std.fv* p)
    {
        InitIterator((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        return n;
    }

    internal static unsafe std.basic_string<sbyte>* Append(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right, uint _Roff, uint _Count)
    {
        // An offset past the end of _Right goes to ThrowOutOfRange before any copying.
        if (Length(_Right) < _Roff)
        {
            ThrowOutOfRange(n);
        }
        uint num = Length(_Right) - _Roff;
        if (num < _Count)
        {
            _Count = num;
        }
        // The current length plus _Count must stay below NoPosition, otherwise ThrowLengthError is called. The
        // subtraction is unsigned and uses the length at offset 20.
        if ((uint)((int)NoPosition - *(int*)((byte*)n + 20)) <= _Count)
        {
            ThrowLengthError(n);
        }
        // A count of 0 leaves n untouched.
        if (0u < _Count)
        {
            // num is reused here as the new total length, e.g. 4 existing bytes plus 3 copied
            // gives 7.
            num = (uint)(*(int*)((byte*)n + 20)) + _Count;
            if (Grow(n, num, false))
            {
                // Chars is read only after Grow returns, so the destination is whatever buffer n
                // holds at that point. Bytes are appended at the old length.
                Copy((Chars(n) + *(int*)((byte*)n + 20)), (sbyte*)((byte*)Chars(_Right) + (int)_Roff), _Count);
                SetSize(n, num);
            }
        }
        return n;
    }

    internal static unsafe std.basic_string<sbyte>* Assign(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right)
    {
        return Assign(n, _Right, 0u, NoPosition);
    }

    internal static unsafe std.basic_string<sbyte>* Assign(std.basic_string<sbyte>* n, std.basic_string<sbyte>* _Right, uint _Roff, uint _Count)
    {
        if (Length(_Right) < _Roff)
        {
            ThrowOutOfRange(n);
        }
        // num is what remains after _Roff, capped by _Count. For example, a length of 10, an
        // offset of 3 and a count of 4 give 4.
        uint num = Length(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // When n and _Right are the same object no bytes are copied. Erase is applied at _Roff + num
        // first, then at 0 with length _Roff, so the first call does not shift the positions the
        // second one uses.
        if ((n == _Right))
        {
            Erase(n, _Roff + num, NoPosition);
            Erase(n, 0u, _Roff);
        }
        else if (Grow(n, num, false))
        {
            Copy(Chars(n), (sbyte*)((byte*)Chars(_Right) + (int)_Roff), num);
            SetSize(n, num);
        }
        return n;
    }
}
