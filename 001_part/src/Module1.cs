/*
 * Declares native entry points and holds managed helpers that match Argos50 edges, map
 * boundary-condition codes, and run module load and unload bookkeeping. qr finds an edge in a list
 * in two passes: first by shared endpoint objects, then by the lowest score below 1.0. qs turns an
 * integer code into a BoundaryConditionType. qw, qx and qy scale an object's angle before handing
 * it to qv. A GCHandle, whose value sits in the first 8 bytes of a db block, carries the current
 * load-failure text: vj creates it, vl sets it, vm reads it and vk frees it. The count nm is
 * shared by vi, vf and ve through Interlocked calls, and nz counts vt/vu pairs around the object
 * that vv and vw lock.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Therm;

internal partial class Module1
{
    /// <summary>
    /// EncodePointer encodes a pointer with a process-specific value, and DecodePointer reverses
    /// it. A pointer stored through EncodePointer must pass through DecodePointer before it is
    /// dereferenced.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall,
        EntryPoint = "DecodePointer", SetLastError = false)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* DecodePointer(void* Ptr);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("KERNEL32.dll", ExactSpelling = false, CallingConvention = CallingConvention.StdCall,
        EntryPoint = "EncodePointer", SetLastError = false)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* EncodePointer(void* Ptr);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe int we(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe ATL.CAtlComModule* wf(ATL.CAtlComModule* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wg(ATL.CAtlComModule* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wh(ATL.CAtlComModule* p0);

    /// <summary>
    /// Every argument and result in these declarations is a raw pointer. The caller must keep each
    /// pointed-to block allocated and unmoved for the whole call, because the runtime neither
    /// copies it nor pins it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wi(std._Container_base0* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wj(std._Container_base0* p0, std._Container_base0* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wk(ProjPropsDrawing* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wl(ProjPropsThermalBridge* p0);

    [MethodImpl( MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wm(ThermBoundaryCondition* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wn(ThermMaterialProps* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wo(ThermUValue* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ATL.y* wp(ATL.y* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe ATL.y* wp(ATL.y* p0, ATL.y* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wq(ATL.y* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe ATL.y* wr(ATL.y* p0, ATL.y* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ATL.z* ws(ATL.z* p0, ATL.IAtlStringMgr* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void wt(ATL.z* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ATL.y* wr(ATL.y* p0, char* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ThermBoundaryCondition* wu(ThermBoundaryCondition* p0,
        ThermBoundaryCondition* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ThermBoundaryCondition* wv(ThermBoundaryCondition* p0,
        ThermBoundaryCondition* p1);

    /// <summary>
    /// The @ prefix lets the keyword new serve as the method name. The two overloads differ only by
    /// the extra std.nothrow_t* argument.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* @new(ulong p0, std.nothrow_t* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void* @new(ulong p0);

    /// <summary>
    /// MarshalAs U1 sends the bool as a single byte, so the native side receives 0 or 1 rather than
    /// a 4-byte BOOL.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe CdPoly2D* ww(CdPoly2D* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void wx(CdPoly2D* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe dVCT2* wy(CdPoly2D* p0, dVCT2* p1, ulong p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe double wz(dVCT2* p0, dVCT2* p1, dVCT2* p2, dVCT2* p3, double* p4,
        double* p5);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool xa(dVCT2* p0, dVCT2* p1, dVCT2* p2, double p3, [MarshalAs(UnmanagedType.U1)] bool p4,
        double* p5);

    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe bool xb(dVCT2* p0, dVCT2* p1, dVCT2* p2, dVCT2* p3, double p4);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe int xc(dVCT2* p0, dVCT2* p1, dVCT2* p2, dVCT2* p3, double* p4, double* p5,
        dVCT2* p6);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe appLineNFill* xd(appLineNFill* p0, appLine* p1, appFill* p2, appHatch* p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// This one-argument delete is the extern. The two-argument overload further down is a separate
    /// managed method with an empty body.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void delete(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void xe(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ProjPropsDrawing* xf(ProjPropsDrawing* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void xg(dRect2D* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool isCCW(std.aa* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe appLine* xh(appLine* p0, uint p1, Gdiplus.DashStyle p2, float p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ResetToXLS(uint p0, appLineExtension* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe appHatch* xi(appHatch* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// The enum is passed by value as its underlying integer, and the one-byte result is read back
    /// as a bool.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool bctHeated(BoundaryConditionType p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ProjPropsThermalBridge* xj(ProjPropsThermalBridge* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe ThermUValue* xk(ThermUValue* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void xl(ThermUValue* p0, FxType p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ThermMaterialProps* xm(ThermMaterialProps* p0, ATL.y* p1, ATL.y* p2, double* p3,
        appLineNFill* p4);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe ThermIsotherms.SingleIsotherm* xn(ThermIsotherms.SingleIsotherm* p0, double p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ThermTemperatureRange* xo(ThermTemperatureRange* p0, double p1, double p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe ThermLocalFEMGridProps* xp(ThermLocalFEMGridProps* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ThermBoundaryCondition* wu(ThermBoundaryCondition* p0, BoundaryConditionType p1,
        appLine* p2, double p3, double p4, [MarshalAs(UnmanagedType.U1)] bool p5, double p6, double p7,
        [MarshalAs(UnmanagedType.U1)] bool p8);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern ThermalResultType xq(ThermalResultType p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void free(void* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe appFill* xr(appFill* p0, appFillStyle p1, uint p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe void xs(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void xt();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int AfxIsModuleDll();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern void Sleep(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void _cexit();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void terminate();

    /// <summary>
    /// FixedAddressValueType keeps each of these static fields at one address for its lifetime, so
    /// native code holding a pointer to it keeps seeing the live value. un, uo, up, uq, ur, us and
    /// ut each reset one of the fields on these lines.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static d.Progress.State mt;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static bool mv;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static d.Progress.State my;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static d.Progress.State nb;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static int ne;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static int ng;
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static d.Progress.State nj;
    /// <summary>
    /// _initatexit_app_domain fills these three fields together. It sets the slot capacity and two
    /// pointers that start at the same encoded address.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static ulong __exit_list_size_app_domain;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// nz counts vt calls not yet matched by vu. vt restarts it at 0 whenever vs reports no object.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static int nz;
    /// <summary>
    /// vn reads oa as a GCHandle value and returns null while it is null; vo clears it before
    /// calling vp.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType] internal static unsafe void* oa;

    /// <summary>
    /// This two-argument overload has an empty body, so calling it releases nothing.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1)
    {
    }

    /// <summary>
    /// The address of pu is passed to _atexit_m, which registers pu with that exit list.
    /// </summary>
    internal static unsafe void pt()
    {
        _atexit_m(&pu);
    }

    /// <summary>
    /// The body is empty, so the loader pointer is never read.
    /// </summary>
    internal static unsafe void qg(symerixArgosReader.Argos50Loader* a)
    {
    }

    /// <summary>
    /// Scores how far p lies from the edge segment, given a direction (rx, ry) and a length l
    /// measured from the edge's start. The score is the absolute cross-product distance plus any
    /// overshoot past either end of the segment. For example, with start (0,0), direction (1,0), l
    /// = 10 and p = (12,3): the cross term is 3, along is 12, and the overshoot adds 2, giving 5.
    /// The score is a true distance only when (rx, ry) has unit length.
    /// </summary>
    internal static double qq(Argos50.Edge @ref, double rx, double ry, double l, Argos50.Pt p)
    {
        double score;
        Argos50.Pt start = @ref.start;
        // Identity comparison: a point that is the same object as either endpoint scores 0 at
        // once, even if another Pt object has equal coordinates.
        if (((object)p != (object)start) && ((object)p != (object)@ref.end))
        {
            double along;
            // Adding crossX below gives (p − start) × (rx, ry), the signed perpendicular offset;
            // Math.Abs drops the side.
            double crossX = (p.x - start.x)*-ry;
            score = Math.Abs((((p.y - start.y)*rx) + crossX));
            double alongX = (p.x - start.x)*rx;
            // along is the projection of p − start onto the direction. A negative value means p
            // lies before start, and the distance behind start is added to the score.
            if ((along = ((((p.y - start.y)*ry) + alongX))) < 0.0)
            {
                score = (0.0 - along) + score;
            }
            // When the projection passes l, the excess beyond the far end is added instead. Both
            // branches cannot fire for l ≥ 0.
            if (along > l)
            {
                score = (along - l) + score;
            }
            return score;
        }
        return 0.0;
    }

    /// <summary>
    /// Returns the index of the edge in all that best matches e, or −1. The loops use ulong
    /// counters and cast back to int for indexing. An empty list skips both loops and returns −1.
    /// </summary>
    internal static int qr(EFW.PDM.EList<Argos50.Edge> all, Argos50.Edge e)
    {
        ulong i = 0;
        while (i < (ulong)all.Count)
        {
            Argos50.Edge candidate = all[(int)i];
            Argos50.Pt start = e.start;
            Argos50.Pt candidateStart = candidate.start;
            // Exact match first: the same two Pt objects in either order, compared by reference.
            // The first such edge wins, and the scoring pass is skipped entirely.
            if ((((object)start == (object)candidateStart) && ((object)e.end == (object)candidate.end)) || (((object)start == (object)candidate.end) && ((object)e.end == (object)candidateStart)))
            {
                return (int)i;
            }
            i++;
        }
        int best = -1;
        // Starting bestScore at 1.0 means only edges scoring strictly below 1.0 can be chosen. If
        // none does, −1 is returned.
        double bestScore = 1.0;
        ulong j = 0;
        while (j < (ulong)all.Count)
        {
            int index = (int)j;
            // This calls the two-argument qq overload, not the five-argument one above.
            double score = qq(all[index], e);
            // The strict less-than keeps the earlier index on ties. For scores 0.4, 0.2 and 0.2,
            // the result is index 1.
            if (score < bestScore)
            {
                best = index;
                bestScore = score;
            }
            j++;
        }
        return best;
    }

    /// <summary>
    /// Maps bc.type codes 0–9 and 11–15 straight to enum values. Code 10, and any code outside
    /// 0–15, falls through to the checks after the switch.
    /// </summary>
    internal static BoundaryConditionType qs(Argos50.BoundaryCondition bc)
    {
        switch ((int)bc.type)
        {
            case 0:
                return BoundaryConditionType.BCT_MU;

            case 1:
                return BoundaryConditionType.BCT_MR;

            case 2:
                return BoundaryConditionType.BCT_MP;

            case 3:
                return BoundaryConditionType.BCT_MH;

            case 4:
                return BoundaryConditionType.BCT_D;

            case 5:
                return BoundaryConditionType.BCT_N;

            case 6:
                return BoundaryConditionType.BCT_R;

            case 7:
                return BoundaryConditionType.BCT_AS;

            case 8:
                return BoundaryConditionType.BCT_ASCOND;

            case 9:
                return BoundaryConditionType.BCT_ASCONV;

            case 10:
                break;

            case 11:
                return BoundaryConditionType.BCT_P;

            case 12:
                return BoundaryConditionType.BCT_I_OR_S;

            case 13:
                return BoundaryConditionType.BCT_FLUXGRAPH_X;

            case 14:
                return BoundaryConditionType.BCT_FLUXGRAPH_Y;

            case 15:
                return BoundaryConditionType.BCT_R_SRT;
        }
        // Both fields must equal their defaults exactly; the double values are compared with ==,
        // not within a tolerance. Only then is BCT_P chosen.
        if ((bc.temperature == Argos50.BoundaryCondition.defaultT) 
            && (bc.Rs == Argos50.BoundaryCondition.defaultRs))
        {
            return BoundaryConditionType.BCT_P;
        }
        // Once the defaults test fails, qIsSelected alone decides between BCT_NEW and BCT_L.
        if (bc.qIsSelected)
        {
            return BoundaryConditionType.BCT_NEW;
        }
        else
        {
            return BoundaryConditionType.BCT_L;
        }
    }

    /// <summary>
    /// Returns false for a null object. Otherwise it hands qv the angle cast to float after scaling
    /// by π/180, so a stored 90 becomes about 1.5708. The cast to Argos50.MObj throws
    /// InvalidCastException if o is not one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool qw(symerixArgosReader.Argos50Loader* a, Argos50.GObj o)
    {
        if ((object)o == null)
        {
            return false;
        }
        double angle = ((Argos50.MObj)o).angle;
        return qv(a, o, (float)(angle * 0.01745329238474369));
    }

    /// <summary>
    /// Same scaling as qw. In addition, a rectangle taller than it is wide, with hatch value 2, is
    /// turned a further quarter turn (about 1.5708). For example, angle 30 with width 2 and height
    /// 5 gives about 0.5236 + 1.5708 = 2.0944.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool qx(symerixArgosReader.Argos50Loader* a, Argos50.Rect o)
    {
        if ((object)o == null)
        {
            return false;
        }
        float angle = (float)(((Argos50.MObj)o).angle * 0.01745329238474369);
        if (o.width < o.height && ((Argos50.GObj)o).hatch == (EFW.Database.Hatches)2)
        {
            angle = angle + 1.5707964f;
        }
        return qv(a, o, angle);
    }

    /// <summary>
    /// Identical to qw but typed for Argos50.Loop. A null loop returns false without calling qv.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool qy(symerixArgosReader.Argos50Loader* a, Argos50.Loop o)
    {
        if ((object)o == null)
        {
            return false;
        }
        double angle = ((Argos50.MObj)o).angle;
        return qv(a, o, (float)(angle * 0.01745329238474369));
    }

    /// <summary>
    /// qz writes the surface resistance to use into *rs and, into *customRs, whether it differs from
    /// the edge's own value.
    /// </summary>
    internal static unsafe void qz(symerixArgosReader.Argos50Loader* a, double* rs, bool* customRs, double Rs, Argos50.Edge edge)
    {
        *rs = Rs;
        // Only a zero Rs is replaced by the edge's value. Any other value, including a negative
        // one, is kept as given. For example, Rs = 0 with edge.bc.Rs = 0.13 leaves *rs = 0.13 and
        // *customRs = false.
        if (Rs == 0.0)
        {
            // When the edge is null and Rs is 0, *rs stays 0.
            if ((object)edge != null)
            {
                *rs = edge.bc.Rs;
            }
        }
        // With a null edge, *customRs is always true; with an edge, it is true only when the chosen
        // value differs from edge.bc.Rs.
        if (((object)edge == null) || (*rs != edge.bc.Rs))
        {
            *customRs = true;
        }
        else
        {
            *customRs = false;
        }
    }

    /// <summary>
    /// The same address is passed on as a ThermBoundaryCondition*; nothing is converted or copied.
    /// </summary>
    internal static unsafe void rg(symerixArgosReader.IArgos50Importer.BCEdge* a)
    {
        wm((ThermBoundaryCondition*)a);
    }

    internal static unsafe void rj(std.aa* a)
    {
        rq(a);
    }

    internal static unsafe void rl(std.ac* a)
    {
        ru(a);
    }

    /// <summary>
    /// Stores the _Parg address as a 64-bit value in the first 8 bytes of a and returns a. _Pvector
    /// is never read. sd and se follow the same pattern for their own pointer types.
    /// </summary>
    internal static unsafe std.ak* sc(std.ak* a, D3DXVECTOR2* _Parg, std._Container_base0* _Pvector)
    {
        *((long*)a) = (long)_Parg;
        return a;
    }

    internal static unsafe std.ae* sd(std.ae* a, std.ad* _Parg, std._Container_base0* _Pvector)
    {
        *((long*)a) = (long)_Parg;
        return a;
    }

    internal static unsafe std.af* se(std.af* a, symerixArgosReader.IArgos50Importer.BCEdge* _Parg, std._Container_base0* _Pvector)
    {
        *((long*)a) = (long)_Parg;
        return a;
    }

    /// <summary>
    /// Calls RawDllMain with a null instance handle, reason 1 and a null reserved pointer, then
    /// returns a unchanged. Under the Windows DllMain convention, 1 is process attach; tz passes 0,
    /// which is detach.
    /// </summary>
    internal static unsafe PostRawDllMain* tx(PostRawDllMain* a)
    {
        RawDllMain(null, 1, null);
        return a;
    }

    internal static unsafe void tz()
    {
        RawDllMain(null, 0, null);
    }

    /// <summary>
    /// Returns true when __native_dllmain_reason is uint.MaxValue or any value other than 0 and 1.
    /// For example, 2 gives true, while 1 or 0 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ua()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Always throws, keeping both the exception that stopped the load and the one raised while
    /// cleaning up after it.
    /// </summary>
    internal static void ub(Exception innerException, Exception nestedException)
    {
        throw new d.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both uc overloads always throw d.ModuleLoadException, with or without an inner exception, so
    /// code after a uc call never runs.
    /// </summary>
    internal static void uc(string errorMessage)
    {
        throw new d.ModuleLoadException(errorMessage);
    }

    internal static void uc(string errorMessage, Exception innerException)
    {
        throw new d.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to d.ModuleUninitializer, which is how uz hooks ve into unload events.
    /// </summary>
    internal static void ud(EventHandler handler)
    {
        d.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Ignores cookie and returns 0 in every case.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int uh(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool uk()
    {
        // True when ui holds and ni is false, or when uj holds, nl is false and
        // __native_startup_state is still its default value.
        return (ui() && !ni) || (uj() && !nl && __native_startup_state == default(__enative_startup_state));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ul()
    {
        return nk;
    }

    internal static void un()
    {
        ng = 0;
    }

    internal static void uo()
    {
        ne = 0;
    }

    internal static void up()
    {
        mv = false;
    }

    internal static void uq()
    {
        mt = default(d.Progress.State);
    }

    internal static void ur()
    {
        nb = default(d.Progress.State);
    }

    internal static void us()
    {
        nj = default(d.Progress.State);
    }

    internal static void ut()
    {
        my = default(d.Progress.State);
    }

    /// <summary>
    /// vl swaps the text held by a's GCHandle before um runs. If this runs within vi's try and um
    /// throws, vi's catch reports this message instead of the generic one.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void uv(d.LanguageSupport* a)
    {
        vl((db*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        um();
    }

    /// <summary>
    /// The message is set before registration, so a failure in ud is reported with this text. The
    /// handler registered is ve.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void uz(d.LanguageSupport* a)
    {
        vl((db*)a, "The C++ module failed to load during registration for the unload events.\n");
        ud(new EventHandler(ve));
    }

    [SecurityCritical]
    internal static void vb()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback first, then clears ni. Only when np is set does it call _cexit, reset
    /// __native_startup_state to default and clear np, in that order. nl is cleared in every case,
    /// and the result is always 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int vc(void* cookie)
    {
        _exit_callback();
        ni = false;
        if (np)
        {
            _cexit();
            __native_startup_state = default(__enative_startup_state);
            np = false;
        }
        nl = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void ve(object source, EventArgs arguments)
    {
        // The body runs only when ng is nonzero and this call is the first to swap ne from 0 to 1.
        // Repeated unload events therefore act once, until uo sets ne back to 0.
        if (ng != 0 && Interlocked.Exchange(ref ne, 1) == 0)
        {
            // The decrement is taken before vb runs, but vd waits until after vb. So vd runs only
            // for the call that brings nm to 0, and only after vb.
            bool isLast = Interlocked.Decrement(ref nm) == 0;
            vb();
            if (isLast)
            {
                vd();
            }
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void vf(d.LanguageSupport* a, Exception innerException)
    {
        // Undoes the nm increment made in vi, using the same decrement, vb, vd order as ve. Any
        // exception thrown here is wrapped by ub together with the original failure.
        try
        {
            bool isLast = Interlocked.Decrement(ref nm) == 0;
            vb();
            if (isLast)
            {
                vd();
            }
        }
        catch (Exception nestedException)
        {
            ub(innerException, nestedException);
        }
    }

    /// <summary>
    /// vg and vh bracket the lifetime of the GCHandle kept in a: vg allocates it through vj, and vh
    /// frees it through vk. vl and vm are valid only between the two.
    /// </summary>
    [SecurityCritical]
    internal static unsafe d.LanguageSupport* vg(d.LanguageSupport* a)
    {
        vj((db*)a);
        return a;
    }

    [SecurityCritical]
    internal static unsafe void vh(d.LanguageSupport* a)
    {
        vk((db*)a);
    }

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void vi(d.LanguageSupport* a)
    {
        // counted records whether nm was incremented, so the catch undoes the increment only when
        // it happened.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            vl((db*)a, "The C++ module failed to load.\n");
            // The empty try with the increment in finally is the constrained-region pattern. The
            // runtime does not interrupt a finally block with a thread abort, so nm and counted
            // change together or not at all.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref nm);
                counted = true;
            }
            // va runs after nm is counted, so any failure inside it reaches the catch with counted
            // set.
            va(a);
        }
        catch (Exception ex)
        {
            if (counted)
            {
                vf(a, ex);
            }
            // vm returns whatever text a's handle holds at the moment of failure: the generic
            // message set above, unless a later vl call on the same a replaced it. The original
            // exception becomes the inner exception.
            uc(vm((db*)a), ex);
        }
    }

    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe db* vj(db* a)
    {
        // Allocates a normal GCHandle with a null target and writes its value, as a 64-bit
        // integer, into the first 8 bytes of a.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *((long*)a) = handle.ToInt64();
        return a;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void vk(db* a)
    {
        // Frees the handle, then zeroes the slot. After this, vl or vm on the same block would
        // convert IntPtr.Zero to a GCHandle, which throws InvalidOperationException.
        GCHandle handle = (GCHandle)new IntPtr(*((long*)a));
        handle.Free();
        *((long*)a) = 0L;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe db* vl(db* a, string t)
    {
        // Rebuilds the handle from the stored 64-bit value and replaces its target. The string
        // stays reachable through the handle until vk frees it.
        GCHandle handle = (GCHandle)new IntPtr(*((long*)a));
        handle.Target = t;
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe string vm(db* a)
    {
        // The cast assumes the target is a string or null, which holds as long as only vl sets it.
        GCHandle handle = (GCHandle)new IntPtr(*((long*)a));
        return (string)handle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe ValueType vn()
    {
        // When oa is set, its value is read as a GCHandle and boxed as a ValueType; when it is
        // null, the result is null.
        if (oa != null)
        {
            return (ValueType)GCHandle.FromIntPtr(new IntPtr(oa));
        }
        return null;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void vo(object value)
    {
        // oa is cleared before vp runs, so vn returns null from this point until oa is set again.
        oa = null;
        vp(value);
    }

    [SecuritySafeCritical, DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool vs()
    {
        return (vq() != null);
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void vt()
    {
        // The first vt, or any vt after the object has gone, creates a fresh object through vo and
        // restarts nz at 0 before the increment. For example, two vt calls starting from nothing
        // leave nz at 2.
        if (!vs())
        {
            vo(new object());
            nz = 0;
        }
        nz = nz + 1;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void vu()
    {
        // Each vu undoes one vt. When the count reaches 0, vr runs; with nz at 2, the second vu
        // triggers it.
        nz--;
        if (nz == 0)
        {
            vr();
        }
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void vv()
    {
        // vq must return a non-null object here: Monitor.Enter throws ArgumentNullException on
        // null. vx checks this first.
        Monitor.Enter(vq());
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void vw()
    {
        // Must follow a matching vv on the same thread; Monitor.Exit throws
        // SynchronizationLockException if the lock is not held.
        Monitor.Exit(vq());
    }

    [SecurityCritical, DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool vx()
    {
        // Locks only when the object exists and reports whether it did. A caller should pair vy
        // only with a vx that returned true.
        bool locked = false;
        if (vs())
        {
            vv();
            locked = true;
        }
        return locked;
    }

    [SecurityCritical, DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool vy()
    {
        bool unlocked = false;
        if (vs())
        {
            vw();
            unlocked = true;
        }
        return unlocked;
    }

    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool vz()
    {
        // Takes a vt reference first, then reports whether the object exists. Each call must later
        // be balanced by wa, which calls vu.
        vt();
        return vs();
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe void wa()
    {
        vu();
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int num = 0;
        if (vz())
        {
            // 0x100 is 256 bytes: 32 slots of 8 bytes each, which is why the capacity nw is set to
            // 32. AllocHGlobal throws OutOfMemoryException if the allocation fails, and this
            // method does not free the block.
            IntPtr ptr = Marshal.AllocHGlobal(0x100);
            // The block address is stored only in encoded form. nx and ny start at the same
            // encoded value, and any reader must call DecodePointer before dereferencing it.
            nx = (delegate*<void>*)EncodePointer(ptr.ToPointer());
            ny = (delegate*<void>*)nx;
            nw = 32ul;
            // Returns 1 only when vz succeeded and the list was set up; otherwise it returns 0.
            num = 1;
        }
        return num;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        // Same 256-byte, 32-slot setup as _initatexit_m, but stored in the app-domain fields.
        // Unlike _initatexit_m, it returns 1 even when vz is false and nothing was allocated.
        if (vz())
        {
            IntPtr ptr = Marshal.AllocHGlobal(0x100);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(ptr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32ul;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle wc()
    {
        // Uses the module that defines d.ThisModule, so the tokens resolved in wd are looked up in
        // that module's metadata.
        return typeof(d.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe delegate*<void*> wd(delegate*<void*> methodToken)
    {
        IntPtr ptr;
        RuntimeMethodHandle handle;
        ModuleHandle module = wc();
        // The function-pointer value is treated as a metadata method token and truncated to 32
        // bits before resolution. ResolveMethodHandle throws if the token names no method in this
        // module.
        handle = module.ResolveMethodHandle((int)(nint)methodToken);
        // GetFunctionPointer returns the resolved method's native entry address, which is handed
        // back typed as a function pointer.
        ptr = handle.GetFunctionPointer();
        return (delegate*<void*>)ptr.ToPointer();
    }
}
