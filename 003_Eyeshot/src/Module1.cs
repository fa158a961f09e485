/*
 * Connects the managed runtime to a native module that builds geometry through an Eyeshot loader.
 * It declares the native entry points it needs: C runtime and exception helpers, ATL and MFC
 * helpers, and constructors for vectors, colours, matrices and text. DispatchEntityLoad sends each
 * Eyeshot entity to a loader picked by its exact runtime type. Module loading raises a shared
 * count of active initializations and keeps a failure message in a GC handle slot. On failure,
 * domain unload or process exit, that count is lowered, the exit callbacks run once and the
 * startup flags are cleared. A counted lock object guards the setup of the at-exit function lists,
 * whose start pointers are stored encoded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// The fixed-address attribute keeps each of these statics at one address, so native code that
	/// holds a pointer to one keeps seeing the same storage. ProgressStateMain is set back to
	/// NotStarted by ResetProgressStateMain.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static d.Progress.State ProgressStateMain;

	/// <summary>
	/// Cleared by ResetShutdownRequested; nothing else in this class sets it.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool ShutdownRequested;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static d.Progress.State ProgressStateSecondary;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static d.Progress.State ProgressStateTertiary;

	/// <summary>
	/// Once-only guard for OnDomainUnload: Interlocked.Exchange flips it from 0 to 1, and only the
	/// caller that saw 0 runs the exit callback.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int ExitCallbackState;

	/// <summary>
	/// Gate for OnDomainUnload: while this is 0 the unload handler does nothing. ResetAppExitState
	/// puts it back to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int AppExitState;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static d.Progress.State ProgressStateFinal;

	/// <summary>
	/// Capacity of the app-domain exit list, counted in entries. _initatexit_app_domain sets it to
	/// 32, which fills the 256 bytes it allocates at 8 bytes per function pointer.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list, stored as the value EncodePointer returned, so
	/// DecodePointer must be applied before it is used as an address.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Fill position of the app-domain exit list. It starts equal to the begin pointer, so a new
	/// list holds no entries.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Number of open lock scopes. IncrementLockCount sets it to 0 when it creates the lock object,
	/// and DecrementLockCount releases that object when the count reaches 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int StartupLockCount;

	/// <summary>
	/// Raw GCHandle value for the stored lock object. When null, GetStoredValue returns null
	/// instead of a handle.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static void *StoredValueHandle;


	/// <summary>
	/// Windows pointer encoding, used here so the exit-list start pointers are not kept in memory
	/// as plain addresses. A value from EncodePointer has to be passed through DecodePointer before
	/// it is dereferenced.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	public unsafe static extern void *DecodePointer(void *Ptr);

	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	public unsafe static extern void *EncodePointer(void *Ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int InitCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern ATL.CAtlComModule* ConstructAtlComModule(ATL.CAtlComModule* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyAtlComModule(ATL.CAtlComModule* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TermAtlComModule(ATL.CAtlComModule* p0);

	/// <summary>
	/// The native helpers declared from here on take raw pointers to native objects. The caller
	/// owns those objects and must keep them alive and correctly laid out for the whole call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void ReleaseContainer(std._Container_base0* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetSlotText(AtlModuleSlot* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsSlotEmpty(AtlModuleSlot* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AtlFactorySlot* ConstructFactorySlot(AtlFactorySlot* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern AtlFactorySlot* ConstructFactorySlot(AtlFactorySlot* p0, AtlFactorySlot* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyFactorySlot(AtlFactorySlot* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern AtlFactorySlot* AssignFactorySlot(AtlFactorySlot* p0, AtlFactorySlot* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern AtlFactorySlot* AppendToFactorySlot(AtlFactorySlot* p0, AtlModuleSlot* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern AtlFactorySlot* AppendToFactorySlot(AtlFactorySlot* p0, sbyte p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern AtlModuleSlot* ConstructModuleSlot(AtlModuleSlot* p0, ATL.IAtlStringMgr* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void DestroyModuleSlot(AtlModuleSlot* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern AtlFactorySlot* AssignFactorySlot(AtlFactorySlot* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int CompareFactorySlot(AtlFactorySlot* p0, sbyte* p1);

	/// <summary>
	/// Native allocation of the given number of bytes. The Allocate*Nodes helpers treat a null
	/// result as failure and call RaiseBadAlloc.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void *@new(ulong p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int DestroyWindow(HWND__* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal extern static int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxDetectRethrow(void *p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void _CxxThrowException(void *p0, _s__ThrowInfo* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CWinThread* AfxGetThread();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void *p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void *p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __CxxExceptionFilter(void *p0, void *p1, int p2, void *p3);

	/// <summary>
	/// Geometry and window helpers: each Construct* call fills the storage passed as its first
	/// argument and returns that same pointer, so the caller must supply memory of the right size.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Eyeshot.CEyeshotParentWnd* ConstructParentWnd(Eyeshot.CEyeshotParentWnd* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern HWND__* CreateParentWnd(Eyeshot.CEyeshotParentWnd* p0, tagRECT* p1, CWnd* p2, [MarshalAs(UnmanagedType.U1)] bool p3, uint p4);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Acad.AcadIndexTriangle* ConstructIndexTriangle(Acad.AcadIndexTriangle* p0, ulong p1, ulong p2, ulong p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadColor* ConstructColor(Acad.AcadColor* p0, uint p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadColor* ConstructColor(Acad.AcadColor* p0, Acad.AcadColorID p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadVCT3* ConstructVct3(Acad.AcadVCT3* p0, double* p1, double* p2, double* p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Acad.AcadVCT3* ConstructVct3(Acad.AcadVCT3* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Acad.AcadVCT3* AddVct3(Acad.AcadVCT3* p0, Acad.AcadVCT3* p1, Acad.AcadVCT3* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadVCT3* SubtractVct3(Acad.AcadVCT3* p0, Acad.AcadVCT3* p1, Acad.AcadVCT3* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadMatrix* ConstructMatrix(Acad.AcadMatrix* p0, MatrixSource* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool SetMatrixTransform(Acad.AcadMatrix* p0, double* p1, double* p2, double* p3, double* p4, Acad.AcadVCT3* p5);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Acad.AcadEntityInfo* ConstructEntityInfo(Acad.AcadEntityInfo* p0, Acad.AcadSpaceType p1, Acad.ILayer* p2, Acad.IBlock* p3, Acad.AcadColor* p4, Acad.ILineType* p5);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Acad.AcadTextProps* ConstructTextProps(Acad.AcadTextProps* p0, double* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Acad.AcadTextPos* ConstructTextPos(Acad.AcadTextPos* p0, Acad.AcadVCT3* p1, Acad.AcadVCT3* p2, double* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void *p0, void *p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void free(void *p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void *memmove(void *p0, void *p1, ulong p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void RaiseLengthError(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal extern static void RaiseBadAlloc();

	/// <summary>
	/// Native DllMain entry points. RunPostRawDllMainAttach and RunRawDllMainDetach call RawDllMain
	/// with reason 1 (process attach) and 0 (process detach).
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal extern static int AfxIsModuleDll();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HINSTANCE__* AfxGetInstanceHandleHelper();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void *_getFiberPtrId();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal extern static void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void Sleep(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal extern static void _cexit();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void terminate();

	internal unsafe static void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Frees p through the one-argument native delete; p must come from the native allocator.
	/// </summary>
	internal unsafe static void ReleaseBuffer(void* p)
	{
		Module1.delete(p);
	}

	/// <summary>
	/// Passes the address of AtExitHandler to _atexit_m, so that handler is called when the
	/// module's exit list is processed.
	/// </summary>
	internal unsafe static void RegisterAtExitCallback()
	{
		Module1._atexit_m(&AtExitHandler);
	}

	/// <summary>
	/// Packs four bytes into one 32-bit value in the order a, r, g, b, from the high byte to the
	/// low byte. Example: a=0xFF, r=0x10, g=0x20, b=0x30 gives 0xFF10, then 0xFF1020, then
	/// 0xFF102030.
	/// </summary>
	internal static uint PackArgbColor(byte a, byte r, byte g, byte b)
	{
		return (((uint)a << 8 | r) << 8 | g) << 8 | b;
	}

	/// <summary>
	/// The vector is reinterpreted as a Block24C and tidied, so the two layouts must match.
	/// </summary>
	internal unsafe static void DestroyVct3Vector(Acad.vAcadVCT3* vector)
	{
		TidyBlock24C((Block24C*)vector);
	}

	/// <summary>
	/// Sends each entity to the loader for its type. A null list is skipped, and so is any entity
	/// whose type has no branch.
	/// </summary>
	internal unsafe static void DispatchEntityLoad(Eyeshot.EyeshotLoader* loader, devDept.Eyeshot.ViewportLayout viewport, List<devDept.Eyeshot.Entities.Entity> entities)
	{
		if (entities != null)
		{
			List<devDept.Eyeshot.Entities.Entity>.Enumerator enumerator = entities.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					devDept.Eyeshot.Entities.Entity current = enumerator.Current;
					// The match is exact (GetType() == typeof), not "is". A class derived from one
					// of these types matches no branch and is skipped. Because each test is exact,
					// the order of the branches does not change the result, and the "as" cast that
					// follows can never give null.
					Type type = current.GetType();
					if (type == typeof(devDept.Eyeshot.Entities.Line))
					{
						LoadLine(loader, current as devDept.Eyeshot.Entities.Line);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Curve))
					{
						LoadCurve(loader, current as devDept.Eyeshot.Entities.Curve);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.LinearPath))
					{
						LoadLinearPath(loader, current as devDept.Eyeshot.Entities.LinearPath);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.CompositeCurve))
					{
						// CompositeCurve and BlockReference are the only types whose loaders also
						// receive the viewport.
						LoadCompositeCurve(loader, viewport, current as devDept.Eyeshot.Entities.CompositeCurve);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Mesh))
					{
						LoadMesh(loader, current as devDept.Eyeshot.Entities.Mesh);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Circle))
					{
						LoadCircle(loader, current as devDept.Eyeshot.Entities.Circle);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Arc))
					{
						LoadArc(loader, current as devDept.Eyeshot.Entities.Arc);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Ellipse))
					{
						LoadEllipse(loader, current as devDept.Eyeshot.Entities.Ellipse);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.EllipticalArc))
					{
						LoadEllipticalArc(loader, current as devDept.Eyeshot.Entities.EllipticalArc);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Point))
					{
						LoadPoint(loader, current as devDept.Eyeshot.Entities.Point);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Text))
					{
						LoadText(loader, current as devDept.Eyeshot.Entities.Text);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.MultilineText))
					{
						LoadMultilineText(loader, current as devDept.Eyeshot.Entities.MultilineText);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.LinearDim))
					{
						LoadLinearDim(loader, current as devDept.Eyeshot.Entities.LinearDim);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Attribute))
					{
						LoadAttribute(loader, current as devDept.Eyeshot.Entities.Attribute);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.HatchRegion))
					{
						LoadHatchRegion(loader, current as devDept.Eyeshot.Entities.HatchRegion);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.Region))
					{
						LoadRegion(loader, current as devDept.Eyeshot.Entities.Region);
					}
					else if (type == typeof(devDept.Eyeshot.Entities.BlockReference))
					{
						LoadBlockReference(loader, viewport, current as devDept.Eyeshot.Entities.BlockReference);
					}
				}
				while (enumerator.MoveNext());
			}
		}
	}

	/// <summary>
	/// The 16-byte block is treated as an ATL factory slot, and that slot's destructor is run on
	/// it.
	/// </summary>
	internal unsafe static void DestroyBlock16A(Block16A* block)
	{
		DestroyFactorySlot((AtlFactorySlot*)block);
	}

	/// <summary>
	/// As with the other Destroy*Vector helpers, the vector is reinterpreted as the matching
	/// Block24 type and its Tidy routine releases the storage.
	/// </summary>
	internal unsafe static void DestroyVct2Vector(Acad.vAcadVCT2* vector)
	{
		TidyBlock24B((Block24B*)vector);
	}

	internal unsafe static void DestroyTriangleVector(Acad.vAcadIndexTriangle* vector)
	{
		TidyBlock24A((Block24A*)vector);
	}

	internal unsafe static void DestroyNestedVct3Vector(Acad.vvAcadVCT3* vector)
	{
		TidyBlock24F((Block24F*)vector);
	}

	internal unsafe static void DestroyBlock24H(Block24H* block)
	{
		TidyBlock24H(block);
	}

	/// <summary>
	/// Copies the first 8 bytes of the block, its head pointer, into result and returns result, so
	/// the caller gets a handle to the first element.
	/// </summary>
	internal unsafe static StdUniqueHandle* GetBlock24HHead(Block24H* block, StdUniqueHandle* result)
	{
		*(long*)result = *(long*)block;
		return result;
	}

	/// <summary>
	/// Inserts one copy of *_Val before _Where by calling InsertAt with a count of 1. The resulting
	/// handle is written to result, which is returned.
	/// </summary>
	internal unsafe static StdUniqueHandle* InsertOneAt(Block24H* block, StdUniqueHandle* result, StdWeakHandle _Where, ulong* _Val)
	{
		InsertAt(block, result, _Where, 1uL, _Val);
		return result;
	}

	/// <summary>
	/// Calls InsertNode with false and InsertHint, then returns result, which InsertNode has
	/// filled.
	/// </summary>
	internal unsafe static Block16D* InsertBlock12A(StdVectorBlock* block, Block16D* result, Block12A* _Val)
	{
		InsertNode(block, result, false, _Val, InsertHint);
		return result;
	}

	internal unsafe static void DestroyBlock24E(Block24E* block)
	{
		TidyBlock24E(block);
	}

	internal unsafe static void DestroyBlock24D(Block24D* block)
	{
		TidyBlock24D(block);
	}

	internal unsafe static void DestroyBlock24G(Block24G* block)
	{
		TidyBlock24G(block);
	}

	/// <summary>
	/// Frees only the pointer held in the block's first field. The block's own storage is not
	/// released here.
	/// </summary>
	internal unsafe static void FreeLockBlock(StdLockBlock* block)
	{
		Module1.delete(*(void**)block);
	}

	internal unsafe static void FreeIteratorBlock(StdIteratorBlock* block)
	{
		Module1.delete(*(void**)block);
	}

	internal unsafe static void FreeAllocBlock(StdAllocBlock* block)
	{
		Module1.delete(*(void**)block);
	}

	/// <summary>
	/// Stores only _Pnode in the handle's first field. _Plist is not read.
	/// </summary>
	internal unsafe static StdCtypeHandle* InitCtypeHandle(StdCtypeHandle* handle, StdFileBuffer* _Pnode, StdErrorBlock* _Plist)
	{
		*(StdFileBuffer**)handle = _Pnode;
		return handle;
	}

	/// <summary>
	/// Stores only _Parg. _Pvector is ignored.
	/// </summary>
	internal unsafe static StdRefHandle* InitRefHandle(StdRefHandle* handle, Acad.vAcadVCT3* _Parg, std._Container_base0* _Pvector)
	{
		*(Acad.vAcadVCT3**)handle = _Parg;
		return handle;
	}

	internal unsafe static StdCharTraits* InitCharTraits(StdCharTraits* traits, StdStreamState* _Pnode, StdTimeBlock* _Plist)
	{
		*(StdStreamState**)traits = _Pnode;
		return traits;
	}

	internal unsafe static StdCodecState* InitCodecState(StdCodecState* state, StdStreamBuffer* _Pnode, StdNumericBlock* _Plist)
	{
		*(StdStreamBuffer**)state = _Pnode;
		return state;
	}

	/// <summary>
	/// Allocates storage for _Count nodes of 40 bytes each. A count of 0 returns null without
	/// allocating. 461168601842738790 is the largest count whose 40-byte total fits in 64 bits:
	/// 461168601842738790 × 40 = 18446744073709551600, while one more would wrap. A count above
	/// that limit, or a failed allocation, calls RaiseBadAlloc. The hint is not used.
	/// </summary>
	internal unsafe static StdFileBuffer* AllocateListNodes(ulong _Count, StdFileBuffer* hint)
	{
		void* memory = null;
		if (_Count != 0uL)
		{
			if (_Count > 461168601842738790uL || (memory = Module1.@new(_Count * 40uL)) == null)
			{
				Module1.RaiseBadAlloc();
				return null;
			}
		}
		return (StdFileBuffer*)memory;
	}

	/// <summary>
	/// Same checks as AllocateListNodes, with 40-byte nodes and the same overflow limit. A count of
	/// 0 returns null.
	/// </summary>
	internal unsafe static StdStreamState* AllocateMapNodes(ulong _Count, StdStreamState* hint)
	{
		void* memory = null;
		if (_Count != 0uL)
		{
			if (_Count > 461168601842738790uL || (memory = Module1.@new(_Count * 40uL)) == null)
			{
				Module1.RaiseBadAlloc();
				return null;
			}
		}
		return (StdStreamState*)memory;
	}

	/// <summary>
	/// 48-byte nodes, so the limit is 384307168202282325: 384307168202282325 × 48 =
	/// 18446744073709551600, the largest multiple of 48 that fits in 64 bits. A count of 0 returns
	/// null, and a larger count or a failed allocation calls RaiseBadAlloc.
	/// </summary>
	internal unsafe static StdStreamBuffer* AllocateVectorNodes(ulong _Count, StdStreamBuffer* hint)
	{
		void* memory = null;
		if (_Count != 0uL)
		{
			if (_Count > 384307168202282325uL || (memory = Module1.@new(_Count * 48uL)) == null)
			{
				Module1.RaiseBadAlloc();
				return null;
			}
		}
		return (StdStreamBuffer*)memory;
	}

	/// <summary>
	/// Returns its argument unchanged, so the caller's color ID is used in place, not copied.
	/// </summary>
	internal unsafe static Acad.AcadColorID* ForwardColorId(Acad.AcadColorID* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Runs the native attach path with a null instance and null reserved pointer, then returns
	/// postMain unchanged so it can be used in a constructor chain.
	/// </summary>
	internal unsafe static PostRawDllMain* RunPostRawDllMainAttach(PostRawDllMain* postMain)
	{
		RawDllMain((HINSTANCE__*)0, 1u, (void*)0);
		return postMain;
	}

	internal unsafe static void RunRawDllMainDetach()
	{
		RawDllMain((HINSTANCE__*)0, 0u, (void*)0);
	}

	/// <summary>
	/// True when the reason holds uint.MaxValue or any value other than 1 (attach) or 0 (detach).
	/// Example: 1 gives false, 0 gives false, 2 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllMainReasonUnset()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Thrown when cleanup after a load failure fails too. It carries both the original exception
	/// and the one raised during cleanup.
	/// </summary>
	internal static void ThrowHandlerException(Exception innerException, Exception nestedException)
	{
		throw new d.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowLoadException(string errorMessage)
	{
		throw new d.ModuleLoadException(errorMessage);
	}

	internal static void ThrowLoadExceptionWithInner(string errorMessage, Exception innerException)
	{
		throw new d.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUninitializer(EventHandler handler)
	{
		d.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Keeps a boxed int.MaxValue alive, not the cookie argument, and always returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when vtable setup is needed and not yet done, or when native setup is needed, has not
	/// run and the startup state is still uninitialized.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool ShouldRunStartupCleanup()
	{
		return (NeedsVtableInit() && !VtablesInitialized) || (NeedsNativeInit() && !NativeInitialized && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitialized()
	{
		return ModuleInitialized;
	}

	internal static void ResetAppExitState()
	{
		AppExitState = 0;
	}

	internal static void ResetExitCallbackState()
	{
		ExitCallbackState = 0;
	}

	internal static void ResetShutdownRequested()
	{
		ShutdownRequested = false;
	}

	internal static void ResetProgressStateMain()
	{
		ProgressStateMain = d.Progress.State.NotStarted;
	}

	internal static void ResetProgressStateTertiary()
	{
		ProgressStateTertiary = d.Progress.State.NotStarted;
	}

	internal static void ResetProgressStateFinal()
	{
		ProgressStateFinal = d.Progress.State.NotStarted;
	}

	internal static void ResetProgressStateSecondary()
	{
		ProgressStateSecondary = d.Progress.State.NotStarted;
	}

	/// <summary>
	/// The message is written to the support slot before InitializeDefaultDomain runs, so a failure
	/// in that call is reported with this text by LoadNativeModule's catch blocks.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void HandleDefaultAppDomainLoadFailure(d.LanguageSupport* support)
	{
		SetGcHandleMessage((GcHandleSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomain();
	}

	/// <summary>
	/// Writes the unload-phase message first, then registers OnDomainUnload as an uninitializer
	/// handler.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void HandleUnloadRegistrationFailure(d.LanguageSupport* support)
	{
		SetGcHandleMessage((GcHandleSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(OnDomainUnload));
	}

	[SecurityCritical]
	internal static void InvokeAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback, then clears the startup flags. _cexit runs only when native startup
	/// was initialized, and afterwards the startup state goes back to uninitialized. Always returns
	/// 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int OnProcessExit(void* cookie)
	{
		_exit_callback();
		VtablesInitialized = false;
		if (NativeStartupInitialized)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			NativeStartupInitialized = false;
		}
		NativeInitialized = false;
		return 0;
	}

	/// <summary>
	/// Does nothing unless AppExitState is nonzero. Interlocked.Exchange makes sure that only one
	/// caller runs the app exit callback, even when several threads race. The decrement is read
	/// before the callback runs, and FinishUninitialization follows only when this was the last
	/// active initialization (the count fell to 0).
	/// </summary>
	[SecurityCritical]
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (AppExitState != 0 && Interlocked.Exchange(ref ExitCallbackState, 1) == 0)
		{
			bool lastInitialization = Interlocked.Decrement(ref ActiveInitializationCount) == 0;
			InvokeAppExitCallback();
			if (lastInitialization)
			{
				FinishUninitialization();
			}
		}
	}

	/// <summary>
	/// Undoes the initialization count that LoadNativeModule added, runs the app exit callback and,
	/// if no initializations remain, finishes uninitialization. Any exception thrown during this
	/// cleanup is wrapped together with the original exception. The second catch covers exceptions
	/// that do not derive from Exception.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void ReleaseHandleOnFailure(d.LanguageSupport* support, Exception innerException)
	{
		try
		{
			bool lastInitialization = Interlocked.Decrement(ref ActiveInitializationCount) == 0;
			InvokeAppExitCallback();
			if (lastInitialization)
			{
				FinishUninitialization();
			}
		}
		catch (Exception nestedException)
		{
			ThrowHandlerException(innerException, nestedException);
		}
		catch
		{
			ThrowHandlerException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates a GC handle in the support slot and returns the same pointer. FreeLanguageHandle
	/// must later free that handle.
	/// </summary>
	[SecurityCritical]
	internal unsafe static d.LanguageSupport* AllocateLanguageHandle(d.LanguageSupport* support)
	{
		AllocateGcHandle((GcHandleSlot*)support);
		return support;
	}

	[SecurityCritical]
	internal unsafe static void FreeLanguageHandle(d.LanguageSupport* support)
	{
		FreeGcHandle((GcHandleSlot*)support);
	}

	/// <summary>
	/// Loads the native module and turns any failure into a ModuleLoadException carrying the slot's
	/// current message.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void LoadNativeModule(d.LanguageSupport* support)
	{
		bool initializationCounted = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Sets a generic message first. Later phases overwrite it with more specific text, so
			// the catch blocks report the last phase that was reached.
			SetGcHandleMessage((GcHandleSlot*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in the finally of an empty try inside a constrained region, so a
			// thread abort cannot land between the increment and the flag being set. The flag then
			// says exactly whether the count has to be undone.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref ActiveInitializationCount);
				initializationCounted = true;
			}
			InitializeModule(support);
		}
		catch (Exception ex)
		{
			// Only an initialization that was actually counted is rolled back. Otherwise the
			// shared count would be decremented without a matching increment.
			if (initializationCounted)
			{
				ReleaseHandleOnFailure(support, ex);
			}
			ThrowLoadExceptionWithInner(GetGcHandleMessage((GcHandleSlot*)support), ex);
		}
		catch
		{
			if (initializationCounted)
			{
				ReleaseHandleOnFailure(support, null);
			}
			ThrowLoadExceptionWithInner(GetGcHandleMessage((GcHandleSlot*)support), null);
		}
	}

	/// <summary>
	/// Allocates a GCHandle whose target is null and stores its raw value in the slot's first 8
	/// bytes. SetGcHandleMessage later fills in the target.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static GcHandleSlot* AllocateGcHandle(GcHandleSlot* slot)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)slot = handle.ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(GcHandleSlot* slot)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)slot);
		handle.Free();
		*(long*)slot = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static GcHandleSlot* SetGcHandleMessage(GcHandleSlot* slot, string message)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)slot);
		handle.Target = message;
		return slot;
	}

	/// <summary>
	/// Reads the target back as a string. A slot whose target has not been set returns null.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetGcHandleMessage(GcHandleSlot* slot)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(long*)slot);
		return (string)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetStoredValue()
	{
		if (StoredValueHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(StoredValueHandle));
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void StoreValue(object value)
	{
		StoredValueHandle = null;
		Module1.SetStoredValue(value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasStoredValue()
	{
		return Module1.GetLockObject() != null;
	}

	/// <summary>
	/// On first use this creates the lock object and starts the count at 0, then adds one. Example:
	/// two BeginLockScope calls leave the count at 2, and the second DecrementLockCount after them
	/// releases the object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void IncrementLockCount()
	{
		if (!Module1.HasStoredValue())
		{
			Module1.StoreValue(new object());
			StartupLockCount = 0;
		}
		StartupLockCount = StartupLockCount + 1;
	}

	/// <summary>
	/// Releases the lock object when the count returns to 0. A decrement with no matching increment
	/// drops the count below 0, and the object is not released.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void DecrementLockCount()
	{
		StartupLockCount = StartupLockCount - 1;
		if (StartupLockCount == 0)
		{
			Module1.ReleaseLockObject();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(Module1.GetLockObject());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(Module1.GetLockObject());
	}

	/// <summary>
	/// Enters the monitor only when a lock object exists, and returns whether it did. The caller
	/// should call TryExitLock only after a true result.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool entered = false;
		if (Module1.HasStoredValue())
		{
			Module1.EnterLock();
			entered = true;
		}
		return entered;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool exited = false;
		if (Module1.HasStoredValue())
		{
			Module1.ExitLock();
			exited = true;
		}
		return exited;
	}

	/// <summary>
	/// Opens a counted scope and reports whether a lock object now exists. Every call must be
	/// matched by EndLockScope.
	/// </summary>
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool BeginLockScope()
	{
		Module1.IncrementLockCount();
		return Module1.HasStoredValue();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EndLockScope()
	{
		Module1.DecrementLockCount();
	}

	/// <summary>
	/// Allocates 256 bytes for 32 function-pointer entries, stores the start encoded, and sets the
	/// end equal to the start so the list is empty. Returns 1 on success and 0 when no lock scope
	/// could be opened.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (Module1.BeginLockScope())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			ExitListBegin = (delegate*<void>*)Module1.EncodePointer(intPtr.ToPointer());
			ExitListEnd = ExitListBegin;
			ExitListSize = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup as _initatexit_m but for the app-domain list. It returns 1 even when the lock
	/// scope fails and nothing is allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (Module1.BeginLockScope())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1.EncodePointer(intPtr.ToPointer());
			Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
			Module1.__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(d.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata token, resolves that method in this module, and
	/// returns its native entry point. Values that are not valid method tokens make
	/// ResolveMethodHandle throw.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
