using System;
using System.Text;
using pwiz.vendor_api.Agilent;

internal partial class Module1
{
    internal static unsafe void clr(std._Bool_struct* n)
    {
    }

    /// <summary>
    /// This does no allocation: it returns _Where unchanged, and the matching delete does nothing.
    /// </summary>
    internal static unsafe void* @new(uint size, void* _Where)
    {
        void* result = _Where;
        return result;
    }

    internal static unsafe void delete(void* n, void* p)
    {
    }

    internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N)
    {
        // The count is in characters and memcpy takes bytes, so 5 characters copy 10 bytes. The
        // ranges must not overlap.
        char* result = (char*)(memcpy((void*)_S1, (void*)_S2, ((uint)(_N * 2u))));
        return result;
    }

    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        // memmove is used so overlapping ranges are copied correctly.
        char* result = (char*)(memmove((void*)_S1, (void*)_S2, ((uint)(_N * 2u))));
        return result;
    }

    internal static unsafe uint clv(char* _First)
    {
        uint result = wcslen(_First);
        return result;
    }

    internal static unsafe char* clw(char* _First1, char* _First2, uint _Count)
    {
        char* result = wmemcpy(_First1, _First2, _Count);
        return result;
    }

    internal static unsafe char* clx(char* _First1, char* _First2, uint _Count)
    {
        char* result = wmemmove(_First1, _First2, _Count);
        return result;
    }

    internal static unsafe void cly(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    internal static unsafe uint clz(sbyte* _First)
    {
        uint result = strlen(_First);
        return result;
    }

    internal static unsafe sbyte* cma(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        sbyte* result = (sbyte*)(memcpy((void*)_First1, (void*)_First2, _Count));
        return result;
    }

    internal static unsafe sbyte* cmb(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        sbyte* result = (sbyte*)(memmove((void*)_First1, (void*)_First2, _Count));
        return result;
    }

    internal static unsafe void cmc(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static unsafe bool cmd(int* _Left, int* _Right)
    {
        bool result = ((*_Left == *_Right) ? 1 : 0) != 0;
        return result;
    }

    internal static int cme()
    {
        int result = -1;
        return result;
    }

    internal static unsafe std._Container_proxy* cmf(std._Container_proxy* n)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        std._Container_proxy* result = n;
        return result;
    }

    internal static unsafe std._Iterator_base12* cmg(std._Iterator_base12* n)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        std._Iterator_base12* result = n;
        return result;
    }

    internal static unsafe std._Iterator_base12* cmg(std._Iterator_base12* n, std._Iterator_base12* _Right)
    {
        *(int*)n = 0;
        *(int*)((byte*)n + 4) = 0;
        // Both words are zeroed before cmh runs, so it starts from an empty object rather than
        // leftover memory.
        cmh(n, _Right);
        std._Iterator_base12* result = n;
        return result;
    }

    internal static unsafe void cmo(std.logic_error* n)
    {
        eei((std.exception*)n);
    }

    internal static unsafe void cmq(std.invalid_argument* n)
    {
        cmo((std.logic_error*)n);
    }

    internal static unsafe void cmt(std.out_of_range* n)
    {
        cmo((std.logic_error*)n);
    }

    internal static unsafe void cmw(std.runtime_error* n)
    {
        eei((std.exception*)n);
    }

    internal static unsafe void cmx(std.locale.facet* n)
    {
        duy(n);
    }

    internal static unsafe void cmy(std.locale* n)
    {
        // Nothing is released when the first word is zero.
        if ((*(int*)n != 0))
        {
            cwe(dvw(*(int*)n));
        }
    }

    internal static unsafe void cnb(std.system_error* n)
    {
        cmw((std.runtime_error*)n);
    }

    internal static unsafe void cnd(std.ios_base.failure* n)
    {
        cnb((std.system_error*)n);
    }

    internal static unsafe void cnf(std.dj* n)
    {
        crr((std.dj*)((byte*)n + 80));
        dxz((std.el*)((byte*)n + 80));
    }

    internal static void cnn()
    {
    }

    /// <summary>
    /// Converts the native text at source to a managed string. The UTF-8 path honours the stored
    /// length, and the other path stops at the first zero byte.
    /// </summary>
    internal static unsafe string cnq(std.dg* source, bool utf8)
    {
        Encoding encoding;
        byte[] @byte = null;
        if (utf8)
        {
            encoding = Encoding.UTF8;
            // The byte count comes from the length field at offset 20, not from a terminator, so
            // embedded zero bytes are decoded too. A count of 0 gives an empty string.
            int count = (int)crk(source);
            @byte = new byte[count];
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)(void*)crj(source), @byte, 0, count);
            return encoding.GetString(@byte);
        }
        else
        {
            // The length field is ignored here. The String(sbyte*) constructor reads up to the
            // first zero byte and decodes with the current system code page.
            return new string(crj(source));
        }
    }

    internal static unsafe void coa(std.dp* n)
    {
        dym((std.es*)n);
    }

    internal static unsafe void cob(std.dq* n)
    {
        dyo((std.et*)n);
    }

    internal static unsafe void coc(std.ds* n)
    {
        cod((std.dt*)n);
    }

    internal static unsafe void cod(std.dt* n)
    {
        coe((std.du*)n);
    }

    internal static unsafe void coe(std.du* n)
    {
        cof((std.dv*)n);
    }

    internal static unsafe void cof(std.dv* n)
    {
        cog((std.dw*)n);
    }

    internal static unsafe void cog(std.dw* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe DeviceType coj(MidacDataImpl* n)
    {
        DeviceType result = default(DeviceType);
        return result;
    }

    internal static unsafe bool coq(MidacDataImpl* n)
    {
        bool result = (*((byte*)n + 120) != 0);
        return result;
    }

    internal static unsafe bool cor(MidacDataImpl* n)
    {
        bool result = true;
        return result;
    }

    internal static unsafe void cou(boost.dx* n)
    {
        dwk((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe void cow(boost.dy* n)
    {
        dwk((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe std.dp* cox(MidacDataImpl* n)
    {
        std.dp* result = (std.dp*)((byte*)n + 80);
        return result;
    }

    internal static unsafe dz* coy(MidacDataImpl* n)
    {
        dz* result = (dz*)((byte*)n + 16);
        return result;
    }

    internal static unsafe dz* coz(MidacDataImpl* n)
    {
        dz* result = (dz*)((byte*)n + 32);
        return result;
    }

    internal static unsafe ea* cpa(MidacDataImpl* n)
    {
        ea* result = (ea*)((byte*)n + 48);
        return result;
    }

    internal static unsafe ea* cpb(MidacDataImpl* n)
    {
        ea* result = (ea*)((byte*)n + 64);
        return result;
    }

    internal static unsafe void cpd(boost.eb* n)
    {
        dwk((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe void cpf(boost.ec* n)
    {
        dwk((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe double cpo(MidacScanRecord* n)
    {
        double result = 0.0;
        return result;
    }

    internal static unsafe bool cpw(MidacScanRecord* n)
    {
        bool result = false;
        return result;
    }

    internal static unsafe bool cpx(MidacScanRecord* n)
    {
        bool result = false;
        return result;
    }

    internal static unsafe bool cpy(MidacScanRecord* n)
    {
        bool result = true;
        return result;
    }

    internal static unsafe int cqd(FrameImpl* n)
    {
        int result = *(int*)((byte*)n + 4);
        return result;
    }

    internal static unsafe int cqg(FrameImpl* n)
    {
        int result = *(int*)((byte*)n + 8);
        return result;
    }

    internal static unsafe std.ed* cqh(FrameImpl* n)
    {
        // The object at offset 24 is filled on the first call that dyr reports true for. Later
        // calls return the same object without asking the reader again.
        if (dyr((std.ed*)((byte*)n + 24)))
        {
            // The value at offset 4 is passed plus one, so a stored 9 asks NonEmptyDriftBins for
            // 10.
            cwk(cry((eq*)((byte*)n + 12)).NonEmptyDriftBins(*(int*)((byte*)n + 4) + 1), (std.ed*)((byte*)n + 24));
        }
        std.ed* result = (std.ed*)((byte*)n + 24);
        return result;
    }

    internal static unsafe void cqj(boost.ee* n)
    {
        dwk((boost.detail.shared_count*)((byte*)n + 4));
    }

    internal static unsafe MSStorageMode cqp(DriftScanImpl* n)
    {
        // The raw integer is cast straight to the enum, so values without a named member pass
        // through unchanged.
        MSStorageMode result = (MSStorageMode)(*(int*)((byte*)n + 4));
        return result;
    }

    internal static unsafe DeviceType cqq(DriftScanImpl* n)
    {
        DeviceType result = (DeviceType)(*(int*)((byte*)n + 8));
        return result;
    }

    internal static unsafe void cqs(std.eg* n)
    {
        cqt((std.eh*)n);
    }

    internal static unsafe void cqt(std.eh* n)
    {
        cqv((std.ei*)n);
    }

    internal static unsafe std.eg* cqu(std.eg* n, std.eg* p)
    {
        cqw((std.eh*)n, (std.eh*)p);
        std.eg* result = n;
        return result;
    }

    internal static unsafe void cqv(std.ei* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe std.ei* cqx(std.ei* n, std.ei* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.ei* result = n;
        return result;
    }

    internal static unsafe double cqy(DriftScanImpl* n)
    {
        double result = *(double*)((byte*)n + 64);
        return result;
    }

    internal static unsafe double cqz(DriftScanImpl* n)
    {
        double result = *(double*)((byte*)n + 72);
        return result;
    }

    internal static unsafe int cra(DriftScanImpl* n)
    {
        int result = *(int*)((byte*)n + 80);
        return result;
    }

    internal static unsafe int crb(DriftScanImpl* n)
    {
        int result = (int)dyw((std.ef*)((byte*)n + 84));
        return result;
    }

    internal static unsafe std.ef* crc(DriftScanImpl* n)
    {
        std.ef* result = (std.ef*)((byte*)n + 84);
        return result;
    }

    internal static unsafe std.ej* crd(DriftScanImpl* n)
    {
        std.ej* result = (std.ej*)((byte*)n + 104);
        return result;
    }

    internal static unsafe std.dg* crf(std.dg* n, std.dg* _Right)
    {
        std.dg* result = ctb(n, Forward(_Right));
        return result;
    }

    internal static unsafe std.dg* crh(std.dg* n, std.dg* _Right)
    {
        std.dg* result = ctc(n, _Right);
        return result;
    }

    internal static unsafe std.dg* crh(std.dg* n, sbyte* _Ptr)
    {
        std.dg* result = ctc(n, _Ptr);
        return result;
    }

    internal static unsafe sbyte* crj(std.dg* n)
    {
        sbyte* result = ejb(n);
        return result;
    }

    internal static unsafe uint crk(std.dg* n)
    {
        uint result = (uint)(*(int*)((byte*)n + 20));
        return result;
    }

    internal static unsafe uint crl(std.dg* n)
    {
        uint result = (uint)(*(int*)((byte*)n + 20));
        return result;
    }

    internal static unsafe uint crp(std.di* n)
    {
        uint result = (uint)(*(int*)((byte*)n + 20));
        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe eq* cru(eq* n)
    {
        // Allocates a handle with no target so the slot already holds a valid handle and crw can
        // later set its target without another allocation. The handle value lives in the first
        // 32-bit word of n.
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    /// <summary>
    /// The handle keeps t reachable for as long as it stays allocated.
    /// </summary>
    internal static unsafe eq* cru(eq* n, Agilent.MassSpectrometry.MIDAC.IMidacImsReader t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void crv(eq* n)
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
    internal static unsafe eq* crw(eq* n, Agilent.MassSpectrometry.MIDAC.IMidacImsReader t)
    {
        eq* result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // Retargets the existing handle, with no allocation or free. The slot must already hold a
        // handle from cru.
        gCHandle.Target = t;
        result = n;
        return result;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Agilent.MassSpectrometry.MIDAC.IMidacImsReader crx(eq* n)
    {
        Agilent.MassSpectrometry.MIDAC.IMidacImsReader result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        // The target is null when the slot came from cru(eq*) and was never retargeted, and the
        // cast then yields null.
        result = (Agilent.MassSpectrometry.MIDAC.IMidacImsReader)(gCHandle.Target);
        return result;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Agilent.MassSpectrometry.MIDAC.IMidacImsReader cry(eq* n)
    {
        Agilent.MassSpectrometry.MIDAC.IMidacImsReader result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        result = (Agilent.MassSpectrometry.MIDAC.IMidacImsReader)(gCHandle.Target);
        return result;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe er* crz(er* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void csa(er* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe eu* csb(eu* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    internal static unsafe eu* csb(eu* n, Agilent.MassSpectrometry.MIDAC.IMidacFrameInfo t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void csc(eu* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe eu* csd(eu* n, Agilent.MassSpectrometry.MIDAC.IMidacFrameInfo t)
    {
        eu* result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        result = n;
        return result;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Agilent.MassSpectrometry.MIDAC.IMidacFrameInfo cse(eu* n)
    {
        Agilent.MassSpectrometry.MIDAC.IMidacFrameInfo result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        result = (Agilent.MassSpectrometry.MIDAC.IMidacFrameInfo)(gCHandle.Target);
        return result;
    }

    internal static unsafe ev* csf(ev* n, Agilent.MassSpectrometry.MIDAC.IMidacMsDetailsSpec t)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void csg(ev* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Agilent.MassSpectrometry.MIDAC.IMidacMsDetailsSpec csh(ev* n)
    {
        Agilent.MassSpectrometry.MIDAC.IMidacMsDetailsSpec result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        result = (Agilent.MassSpectrometry.MIDAC.IMidacMsDetailsSpec)(gCHandle.Target);
        return result;
    }

    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ew* csi(ew* n)
    {
        IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)n = (int)intPtr.ToPointer();
        return n;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void csj(ew* n)
    {
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Free();
        *(int*)n = 0;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ew* csk(ew* n, Agilent.MassSpectrometry.MIDAC.IMidacSpecDataMs t)
    {
        ew* result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        gCHandle.Target = t;
        result = n;
        return result;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Agilent.MassSpectrometry.MIDAC.IMidacSpecDataMs csl(ew* n)
    {
        Agilent.MassSpectrometry.MIDAC.IMidacSpecDataMs result;
        IntPtr intPtr = new IntPtr(*(int*)n);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)(intPtr);
        result = (Agilent.MassSpectrometry.MIDAC.IMidacSpecDataMs)(gCHandle.Target);
        return result;
    }

    internal static unsafe boost.ez* cso(std.dt* n)
    {
        boost.ez* result = csn(n);
        return result;
    }

    internal static unsafe void csp(std.fb* n)
    {
        csr((std.fc*)n);
    }

    internal static unsafe void csr(std.fc* n)
    {
        csx((std.ff*)n);
    }

    internal static unsafe std.ds* csu(std.ds* n, std.ds* p)
    {
        csy((std.dt*)n, (std.dt*)p);
        std.ds* result = n;
        return result;
    }

    internal static unsafe std.du* csv(std.du* n, std.du* p)
    {
        csz((std.dv*)n, (std.dv*)p);
        std.du* result = n;
        return result;
    }

    internal static unsafe std.ff* csw(std.ff* n, std.ff* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.ff* result = n;
        return result;
    }

    internal static unsafe void csx(std.ff* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe std.dt* csy(std.dt* n, std.dt* p)
    {
        csv((std.du*)n, (std.du*)p);
        std.dt* result = n;
        return result;
    }

    internal static unsafe std.dw* cta(std.dw* n, std.dw* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.dw* result = n;
        return result;
    }

    internal static unsafe std.dg* eiz(std.dg* n, std.dg* _Right)
    {
        std.dg* result = eja(n, _Right);
        return result;
    }

    internal static unsafe std.dg* ctc(std.dg* n, std.dg* _Right)
    {
        // Takes the whole of _Right from offset 0. bgk is only an upper bound that the remaining
        // length clamps.
        std.dg* result = ctc(n, _Right, 0u, bgk);
        return result;
    }

    internal static unsafe std.fa* ctd(std.dg* n, std.fa* p)
    {
        cti(p, (std.fa*)((byte*)n + 28));
        std.fa* result = p;
        return result;
    }

    /// <summary>
    /// Moves the contents into the inline area and drops any external block. With _Built false
    /// nothing is copied or released, and only the capacity and length fields are reset.
    /// </summary>
    internal static unsafe void cte(std.dg* n, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            // A capacity field at offset 24 of 16 or more means offset 4 holds a pointer to an
            // external block. Below 16 the bytes sit at offset 4 itself. ctf and ejb use the same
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
                    cma((sbyte*)((byte*)n + 4), source, _Newsize);
                }
                // The block is released only after its bytes are copied out. The count passed is
                // the capacity field plus one, e.g. 31 gives 32.
                ctj((std.fa*)((byte*)n + 28), source, (uint)(*(int*)((byte*)n + 24) + 1));
            }
        }
        *(int*)((byte*)n + 24) = 15;
        // The capacity field was just reset to 15, so ctf and ejb now use the inline area. The
        // length is then set to _Newsize.
        cuv(n, _Newsize);
    }

    internal static unsafe sbyte* ctf(std.dg* n)
    {
        sbyte* result = ((16u <= (uint)(*(int*)((byte*)n + 24))) ? (sbyte*)(*(int*)((byte*)n + 4)) : (sbyte*)((byte*)n + 4));
        return result;
    }

    internal static unsafe sbyte* ejb(std.dg* n)
    {
        sbyte* result = ((16u <= (uint)(*(int*)((byte*)n + 24))) ? (sbyte*)(*(int*)((byte*)n + 4)) : (sbyte*)((byte*)n + 4));
        return result;
    }

    internal static unsafe std.fa* cti(std.fa* n)
    {
        return n;
    }

    internal static unsafe std.fa* cti(std.fa* n, std.fa* p)
    {
        return n;
    }

    internal static unsafe void ctj(std.fa* n, sbyte* _Ptr, uint count)
    {
        // count is not used, so the release depends only on _Ptr.
        delete((void*)_Ptr);
    }

    internal static unsafe sbyte* ctk(std.fa* n, uint _Count)
    {
        sbyte* result = cwv(_Count, 0);
        return result;
    }

    internal static unsafe std.di* ctl(std.di* n, std.di* _Right, uint _Roff, uint _Count)
    {
        if (crp(_Right) < _Roff)
        {
            cvd(n);
        }
        uint num = crp(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // Same-object case as in ctb. The tail call comes first so that offset _Roff is still
        // valid for the head call.
        if ((n == _Right))
        {
            Erase(n, _Roff + num, bgl);
            Erase(n, 0u, _Roff);
        }
        else if (Grow(n, num, false))
        {
            // The source offset is in characters, so _Roff 3 skips 6 bytes.
            clw(cto(n), (char*)((byte*)ejc(_Right) + (int)(_Roff * 2u)), num);
            ctm(n, num);
        }
        std.di* result = n;
        return result;
    }

    /// <summary>
    /// This is the two-byte counterpart of cte. The threshold is 8, the reset value is 7, and clw
    /// counts characters, so 5 characters move 10 bytes.
    /// </summary>
    internal static unsafe void ctn(std.di* n, bool _Built, uint _Newsize)
    {
        if (_Built)
        {
            if (8u <= (uint)(*(int*)((byte*)n + 24)))
            {
                // The pointer is read before clw overwrites offset 4 with the inline copy.
                char* source = (char*)(*(int*)((byte*)n + 4));
                if (0u < _Newsize)
                {
                    clw((char*)((byte*)n + 4), source, _Newsize);
                }
                Deallocate((std.fd*)((byte*)n + 28), source, (uint)(*(int*)((byte*)n + 24) + 1));
            }
        }
        *(int*)((byte*)n + 24) = 7;
        ctm(n, _Newsize);
    }

    internal static unsafe char* cto(std.di* n)
    {
        char* result = ((8u <= (uint)(*(int*)((byte*)n + 24))) ? (char*)(*(int*)((byte*)n + 4)) : (char*)((byte*)n + 4));
        return result;
    }

    internal static unsafe char* ejc(std.di* n)
    {
        char* result = ((8u <= (uint)(*(int*)((byte*)n + 24))) ? (char*)(*(int*)((byte*)n + 4)) : (char*)((byte*)n + 4));
        return result;
    }

    internal static unsafe std.fd* ctr(std.fd* n)
    {
        return n;
    }

    internal static unsafe std.fd* ctr(std.fd* n, std.fd* p)
    {
        return n;
    }

    internal static unsafe void ctu(std.en* n)
    {
        // Bit 0 of the word at offset 64 marks that the range starting at dzk must be released.
        // The end is dzl when dxv is non-null, otherwise dxw.
        if (((*(int*)((byte*)n + 64) & 1) != 0))
        {
            sbyte* value;
            if (dxv((std.dm*)n) != null)
            {
                value = dzl((std.dm*)n);
            }
            else
            {
                value = dxw((std.dm*)n);
            }
            // The count is the distance from the start to the chosen end, e.g. 40 bytes apart
            // gives 40.
            ctj((std.fa*)((byte*)n + 68), dzk((std.dm*)n), (uint)(int)(value - dzk((std.dm*)n)));
        }
        // The pointers, the word at offset 60 and the flag bit are cleared after the release, so a
        // second call skips the release.
        dxx((std.dm*)n, null, null, null);
        dxy((std.dm*)n, null, null);
        *(int*)((byte*)n + 60) = 0;
        *(int*)((byte*)n + 64) &= ~1;
    }

    internal static unsafe std.fm* ctv(std.fm* n)
    {
        return n;
    }

    internal static unsafe std.fn* ctw(std.fn* n)
    {
        return n;
    }

    internal static unsafe std.fe* ctx(std.fe* n)
    {
        return n;
    }

    internal static unsafe std.fe* ctx(std.fe* n, std.fe* p)
    {
        return n;
    }

    internal static unsafe std.ds* cty(std.ds* n, int _Off)
    {
        AddOffset((std.dt*)n, _Off);
        std.ds* result = n;
        return result;
    }

    internal static unsafe void cuc(std.fo* n)
    {
        cui((std.fs*)n);
    }

    internal static unsafe void cud(std.fp* n)
    {
        cuk((std.ft*)n);
    }

    internal static unsafe void cue(std.fq* n)
    {
        cug((std.fr*)n);
    }

    internal static unsafe std.fr* cuf(std.fr* n, std.fr* p)
    {
        cum((std.fu*)n, (std.fu*)p);
        std.fr* result = n;
        return result;
    }

    internal static unsafe void cug(std.fr* n)
    {
        cun((std.fu*)n);
    }

    internal static unsafe std.fb* cuh(std.fb* n, std.fb* p)
    {
        csq((std.fc*)n, (std.fc*)p);
        std.fb* result = n;
        return result;
    }

    internal static unsafe void cui(std.fs* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe void cuk(std.ft* n)
    {
        cup((std.fv*)n);
    }

    internal static unsafe std.fp* cul(std.fp* n, std.fp* p)
    {
        cuq((std.ft*)n, (std.ft*)p);
        std.fp* result = n;
        return result;
    }

    internal static unsafe void cun(std.fu* n)
    {
        cus((std.fw*)n);
    }

    internal static unsafe std.fs* cuo(std.fs* n, std.fs* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.fs* result = n;
        return result;
    }

    internal static unsafe void cup(std.fv* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe std.fw* cur(std.fw* n, std.fw* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.fw* result = n;
        return result;
    }

    internal static unsafe void cus(std.fw* n)
    {
        cmi((std._Iterator_base12*)(n));
    }

    internal static unsafe std.fv* cut(std.fv* n, std.fv* p)
    {
        cmg((std._Iterator_base12*)(n), (std._Iterator_base12*)(p));
        std.fv* result = n;
        return result;
    }

    internal static unsafe std.dg* ctc(std.dg* n, std.dg* _Right, uint _Roff, uint _Count)
    {
        // An offset past the end of _Right goes to cuz before any copying.
        if (crl(_Right) < _Roff)
        {
            cuz(n);
        }
        uint num = crl(_Right) - _Roff;
        if (num < _Count)
        {
            _Count = num;
        }
        // The current length plus _Count must stay below bgk, otherwise cuy is called. The
        // subtraction is unsigned and uses the length at offset 20.
        if ((uint)((int)bgk - *(int*)((byte*)n + 20)) <= _Count)
        {
            cuy(n);
        }
        std.dg* result;
        // A count of 0 leaves n untouched.
        if (0u < _Count)
        {
            // num is reused here as the new total length, e.g. 4 existing bytes plus 3 copied
            // gives 7.
            num = (uint)(*(int*)((byte*)n + 20)) + _Count;
            if (Grow(n, num, false))
            {
                // ctf is read only after cuw returns, so the destination is whatever buffer n
                // holds at that point. Bytes are appended at the old length.
                cma((ctf(n) + *(int*)((byte*)n + 20)), (sbyte*)((byte*)ejb(_Right) + (int)_Roff), _Count);
                cuv(n, num);
            }
        }
        result = n;
        return result;
    }

    internal static unsafe std.dg* eja(std.dg* n, std.dg* _Right)
    {
        std.dg* result = ctb(n, _Right, 0u, bgk);
        return result;
    }

    internal static unsafe std.dg* ctb(std.dg* n, std.dg* _Right, uint _Roff, uint _Count)
    {
        if (crl(_Right) < _Roff)
        {
            cuz(n);
        }
        // num is what remains after _Roff, capped by _Count. For example, a length of 10, an
        // offset of 3 and a count of 4 give 4.
        uint num = crl(_Right) - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        // When n and _Right are the same object no bytes are copied. cuu is applied at _Roff + num
        // first, then at 0 with length _Roff, so the first call does not shift the positions the
        // second one uses.
        if ((n == _Right))
        {
            Erase(n, _Roff + num, bgk);
            Erase(n, 0u, _Roff);
        }
        else if (Grow(n, num, false))
        {
            cma(ctf(n), (sbyte*)((byte*)ejb(_Right) + (int)_Roff), num);
            cuv(n, num);
        }
        std.dg* result = n;
        return result;
    }
}
