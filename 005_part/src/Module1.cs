internal partial class Module1
{
    /// <summary>
    /// Marked FixedAddressValueType, so the runtime keeps this static at one address for the life
    /// of the domain. Native code can then hold a raw pointer to it without pinning. The same holds
    /// for every field below that carries the attribute.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static e.Progress.State StartupProgressState;
    /// <summary>
    /// A plain bool that starts false like any static. Its fixed address lets unmanaged code read
    /// or set it through a pointer instead of through a managed accessor.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool IsFinalizing;
    /// <summary>
    /// Has the same e.Progress.State type as StartupProgressState but is a separate static, so the
    /// two values never track each other unless code copies one into the other.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static e.Progress.State UnloadProgressState;
    /// <summary>
    /// Another independent e.Progress.State slot with its own fixed address. Writing it leaves the
    /// startup, unload and init slots unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static e.Progress.State RegistrationProgressState;
    /// <summary>
    /// Declared as int rather than bool. Int is a type that System.Threading.Interlocked accepts,
    /// which makes atomic compare-and-swap possible on this field.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int UnloadStarted;
    /// <summary>
    /// Also an int at a fixed address, set and read apart from UnloadStarted, so the two values
    /// need not agree at any moment.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int UnloadRegistered;
    /// <summary>
    /// A fixed-address e.Progress.State kept beside the startup, unload and registration slots.
    /// Like them it starts at the type's default value.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static e.Progress.State InitProgressState;
    /// <summary>
    /// An unsigned 64-bit count. Because it is a ulong it can never hold a negative value:
    /// subtracting 1 from 0 wraps to 18446744073709551615 instead of going below zero.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Typed as a pointer into an array of parameterless function pointers (delegate*&lt;void&gt;).
    /// Calling through an entry requires the entry to be non-null and to point at a real function
    /// of that shape.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Same element type as __onexitbegin_app_domain, so subtracting the two pointers yields an
    /// element count, not a byte count. For example, three 8-byte entries apart gives a difference
    /// of 3.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// A signed int, so it can hold negative values as well as zero and positive counts. Like every
    /// static it starts at 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int InitDepth;
    /// <summary>
    /// An untyped void* at a fixed address. It must be cast to a concrete pointer type before it is
    /// dereferenced, and it starts as null like every static pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* ManagedHandleSlot;

    /// <summary>
    /// Binds the Win32 DecodePointer export. It reverses EncodePointer, so only a value produced by
    /// EncodePointer in the same process decodes back to the original address. The reliability
    /// contract declares that the call succeeds and does not corrupt state, which allows it inside
    /// constrained execution regions.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    public static extern unsafe void* DecodePointer(void* Ptr);

    /// <summary>
    /// Binds the Win32 EncodePointer export, which scrambles a pointer with a per-process secret.
    /// Storing the encoded form and decoding it just before use keeps the raw address out of stored
    /// data. SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* Ptr);

    /// <summary>
    /// MethodImplOptions.Unmanaged means the body is native with no managed IL. PreserveSig passes
    /// the int result back as-is instead of turning failure codes into exceptions, so callers must
    /// test the return value themselves. Takes the section record to set up, a spin count and
    /// flags.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitCriticalSectionEx(_RTL_CRITICAL_SECTION* section, uint spinCount, uint flags);

    /// <summary>
    /// A native implementation that returns nothing, so it cannot report failure through a result.
    /// The pointer must refer to a live CAtlComModule record.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyAtlComModule(ATL.CAtlComModule* module);

    /// <summary>
    /// Each DllImport binding from here on uses Cdecl, SetLastError = true and
    /// SuppressUnmanagedCodeSecurity. SetLastError makes the runtime save the thread's last error
    /// right after the call, so Marshal.GetLastWin32Error still returns it after later runtime
    /// work. This one returns a uint code for the given material.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetMaterialCode(symerixIray.Material* material);

    /// <summary>
    /// Returns a raw AP_MATDEF_TYP pointer for the material. Nothing in the signature hands over
    /// ownership, so callers should not release it through free, delete or DeleteBuffer on the
    /// strength of this declaration alone.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AP_MATDEF_TYP* GetMaterialDefinition(symerixIray.Material* material);

    /// <summary>
    /// Returns a Gdiplus.Bitmap pointer. That type differs from the GpImage and GpBitmap pointers
    /// taken by the flat Gdip functions declared below, so it cannot be passed to them without a
    /// conversion.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Gdiplus.Bitmap* GetMaterialBitmap(symerixIray.Material* material);

    /// <summary>
    /// Element count for the subset's vertex data. The float pointer from GetVertices carries no
    /// length, so this count is the only bound on how far that pointer may be read.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetVertexCount(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Count that bounds reads through the pointer returned by GetNormals.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetNormalCount(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Count that bounds reads through the pointer returned by GetTexCoords.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetTexCoordCount(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Number of int entries readable through GetIndices. The entries are signed ints, so each one
    /// should be checked against the vertex count before it is used as an offset.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetIndexCount(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Returns a bare float pointer into the subset's vertex data. The signature does not say how
    /// many floats make up one vertex, so callers combine GetVertexCount with the layout they
    /// expect.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe float* GetVertices(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Float pointer to normal data, bounded by GetNormalCount.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe float* GetNormals(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Float pointer to texture-coordinate data, bounded by GetTexCoordCount.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe float* GetTexCoords(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Int pointer to index data, bounded by GetIndexCount.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* GetIndices(symerixIray.MeshSubSet* subSet);

    /// <summary>
    /// Builds a CadConvImpl in storage supplied by the caller and returns a pointer of the same
    /// type. Each object built this way needs one matching DestructCadConvImpl on the same address
    /// before that storage is reused.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe symerixIray.CadConvImpl* ConstructCadConvImpl(symerixIray.CadConvImpl* impl);

    /// <summary>
    /// Counterpart of ConstructCadConvImpl. It returns nothing, so it cannot signal failure, and it
    /// should run once per constructed object.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructCadConvImpl(symerixIray.CadConvImpl* impl);

    /// <summary>
    /// Returns a writable sbyte pointer into the AtlRecord01's ANSI text. GetAnsiString and
    /// GetAnsiCharAt, declared below, are the other ways to read that same record.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetAnsiStringBuffer(ATL.AtlRecord01* str);

    /// <summary>
    /// Default constructor form: the caller supplies the storage and gets the same pointer type
    /// back. The overloads below construct from another AtlRecord03, from ANSI text, or with a
    /// string manager. Each constructed instance needs a matching DestructAtlString.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* ConstructAtlString(ATL.AtlRecord03* str);

    /// <summary>
    /// Tears down an AtlRecord03 built by any ConstructAtlString overload. The storage must have
    /// been constructed first, and it must be destructed only once.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructAtlString(ATL.AtlRecord03* str);

    /// <summary>
    /// Named with @ because new is a C# keyword. Takes a 64-bit byte count and returns an untyped
    /// pointer that must be cast before use. In C++ rules, memory from operator new goes back
    /// through operator delete and never through free.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong size);

    /// <summary>
    /// Takes no input and returns the size the C++ exception helpers need for an exception-storage
    /// buffer. That buffer is the exceptionStorage later passed to both the register and unregister
    /// calls, so it must be at least this large.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    /// <summary>
    /// Takes exception pointers and returns an int rethrow indicator. That value has the same int
    /// type as the rethrow argument of __CxxUnregisterExceptionObject, which lets the two calls be
    /// chained.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

    /// <summary>
    /// Raises a native exception carrying exceptionObject and described by throwInfo. Control does
    /// not come back to the caller by a normal return.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    /// <summary>
    /// Ends the registration made by __CxxRegisterExceptionObject. It must receive the same storage
    /// buffer, along with the rethrow indicator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionStorage, int rethrow);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer);

    /// <summary>
    /// Exception filter for native exceptions: it tests the exception in exceptionPointers against
    /// typeInfo, with flags and copy passed through to the match. The int result is what a filter
    /// clause acts on.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* typeInfo, int flags, void* copy);

    /// <summary>
    /// Releases a buffer by address. FreeErrorBlock below routes the first pointer field of an
    /// error block here.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteBuffer(void* buffer);

    /// <summary>
    /// Fills the description record from the light and returns an int status, so the record's
    /// contents depend on that status.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AVGetLight(Light_* light, AVLightDescTYP* description);

    /// <summary>
    /// MarshalAs U1 reads the result as a one-byte bool. Without it, default bool marshaling
    /// expects a four-byte Win32 BOOL and would read three bytes the native side never set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern unsafe bool ConvertMesh(symerixIray.CadConvImpl* impl, symerixIray.Mesh* mesh);

    /// <summary>
    /// Returns a one-byte bool like ConvertMesh. Takes the converter, the items to write, and the
    /// output path as an AtlRecord03 rather than a managed string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern unsafe bool ConvertToFile(symerixIray.CadConvImpl* impl, std.eg* items, ATL.AtlRecord03* path);

    /// <summary>
    /// Has exactly the same signature and marshaling as ConvertToFile, so either can stand at the
    /// same call site. Which one runs is the caller's choice.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern unsafe bool ConvertToFileAlternate(symerixIray.CadConvImpl* impl, std.eg* items, ATL.AtlRecord03* path);

    /// <summary>
    /// Returns a pointer to a D3DXMATRIX for the material. The matrix is read in place through the
    /// pointer, so later changes on the native side are visible through it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe D3DXMATRIX* GetTextureTransform(symerixIray.Material* material);

    /// <summary>
    /// Takes the parameter list of the Win32 function of the same name. In that API, passing
    /// multiByteLength 0 returns the required byte count without writing, and a 0 return signals
    /// failure. usedDefaultChar receives whether a substitute character was used.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, char* wideText, int wideLength, sbyte* multiByteText, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);

    /// <summary>
    /// Registers a caught exception from exceptionPointers into exceptionStorage, a buffer sized by
    /// __CxxQueryExceptionSize. The same storage must later be handed to
    /// __CxxUnregisterExceptionObject.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* exceptionStorage);

    /// <summary>
    /// C runtime free. Under the C standard a null pointer is ignored, and any pointer not obtained
    /// from the malloc family gives undefined behavior.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* pointer);

    /// <summary>
    /// Allocates size bytes and returns an untyped pointer, typed ulong so sizes above 4 GB are
    /// expressible.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateBuffer(ulong size);

    /// <summary>
    /// GDI+ flat API call that writes the width through the out pointer and returns a Status. The
    /// width is meaningful only when the result is Status.Ok, whose value is 0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Gdiplus.Status GdipGetImageWidth(Gdiplus.GpImage* image, uint* width);

    /// <summary>
    /// GDI+ reads one pixel as a 32-bit ARGB value into color. If x or y lies outside the bitmap,
    /// GDI+ returns a non-Ok status, so color must not be used without checking the result.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Gdiplus.Status GdipBitmapGetPixel(Gdiplus.GpBitmap* bitmap, int x, int y, uint* color);

    /// <summary>
    /// Height counterpart of GdipGetImageWidth. The value written is valid only on Status.Ok.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Gdiplus.Status GdipGetImageHeight(Gdiplus.GpImage* image, uint* height);

    /// <summary>
    /// Takes an sbyte buffer pointer and returns nothing, so release failures cannot be observed
    /// here.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseAnsiBuffer(sbyte* buffer);

    /// <summary>
    /// Copy form: builds an exception in target from source and returns target. Each object built
    /// this way needs one DestructException.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ConstructException(std.exception* target, std.exception* source);

    /// <summary>
    /// Destroys an exception built by either ConstructException overload. The storage must not be
    /// used as an exception afterwards.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructException(std.exception* target);

    /// <summary>
    /// Raises a native allocation failure and does not return normally, so code after the call in
    /// the same path does not run.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void ThrowBadAlloc();

    /// <summary>
    /// Takes the _Container_base0 part of a standard container and returns nothing.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void OrphanAllIterators(std._Container_base0* container);

    /// <summary>
    /// The bool comes back as one byte through U1 marshaling. In iostreams terms, good means that
    /// no error bit is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern unsafe bool IsStreamGood(std.ios_base* stream);

    /// <summary>
    /// Returns the stream's format flags packed into an int. Individual flags are read by masking
    /// bits.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetStreamFlags(std.ios_base* stream);

    /// <summary>
    /// Reader form. The width is a 64-bit long, matching the 64-bit streamsize of a 64-bit C++
    /// build. C# picks this overload or the one below by argument count.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreamWidth(std.ios_base* stream);

    /// <summary>
    /// Two-argument form. In standard iostreams, width(n) stores n and returns the previous width,
    /// so the result is the old value and not n.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long StreamWidth(std.ios_base* stream, long width);

    /// <summary>
    /// Returns the ANSI character at a zero-based int index, which should be below GetAnsiLength
    /// for the same record.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte GetAnsiCharAt(ATL.AtlRecord01* str, int index);

    /// <summary>
    /// Returns the text pointer of the AtlRecord01, the read counterpart of GetAnsiStringBuffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetAnsiString(ATL.AtlRecord01* str);

    /// <summary>
    /// Returns the length as a signed int, which is the upper bound for GetAnsiCharAt indexes.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetAnsiLength(ATL.AtlRecord01* str);

    /// <summary>
    /// Copy constructor form that builds str from another constructed AtlRecord03. Both the copy
    /// and the source need their own DestructAtlString.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* ConstructAtlString(ATL.AtlRecord03* str, ATL.AtlRecord03* source);

    /// <summary>
    /// Constructs from ANSI text passed as an sbyte pointer. C# chooses between this overload and
    /// the AtlRecord03 one by the static type of source.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* ConstructAtlString(ATL.AtlRecord03* str, sbyte* source);

    /// <summary>
    /// Assignment overloads return the target pointer so calls can be chained. C# picks among them
    /// by the static type of source: another AtlRecord03, ANSI sbyte* text, or wide char* text.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AssignAtlString(ATL.AtlRecord03* str, ATL.AtlRecord03* source);

    /// <summary>
    /// ANSI form of assignment, taking sbyte* text.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AssignAtlString(ATL.AtlRecord03* str, sbyte* source);

    /// <summary>
    /// Wide form of assignment, taking char* text (two bytes per character).
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AssignAtlString(ATL.AtlRecord03* str, char* source);

    /// <summary>
    /// Appends one character. Because there are sbyte, byte and char overloads, a C# char literal
    /// binds to the char (U2) form, so an ANSI byte needs an explicit (sbyte) or (byte) cast.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AppendAtlChar(ATL.AtlRecord03* str, sbyte value);

    /// <summary>
    /// Unsigned 8-bit form. A value such as 233 passes through unchanged here, whereas the sbyte
    /// form would see it as -23.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AppendAtlChar(ATL.AtlRecord03* str, byte value);

    /// <summary>
    /// The char is marshaled as U2, two bytes on the native side.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* AppendAtlChar(ATL.AtlRecord03* str, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char value);

    /// <summary>
    /// Trims in place and returns the same pointer, so the result can feed straight into another
    /// call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* TrimAtlString(ATL.AtlRecord03* str);

    /// <summary>
    /// U2 return marshaling reads the 16-bit native character into a C# char. The index is
    /// zero-based and should be below GetWideLength.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
    internal static extern unsafe char GetWideCharAt(ATL.AtlRecord02* str, int index);

    /// <summary>
    /// Length of the wide record as a signed int, the bound for GetWideCharAt.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetWideLength(ATL.AtlRecord02* str);

    /// <summary>
    /// Builds an AtlRecord04 conversion from ANSI text in storage supplied by the caller. It must
    /// be matched by DestructConversion on the same address.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord04* ConstructConversion(ATL.AtlRecord04* conversion, sbyte* source);

    /// <summary>
    /// Tears down a conversion built by ConstructConversion. It returns nothing, so it reports no
    /// failure.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructConversion(ATL.AtlRecord04* conversion);

    /// <summary>
    /// Takes a state int plus a one-byte bool (U1); the bool selects whether a state change
    /// reraises.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetStreamState(std.em* stream, int state, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool reraise);

    /// <summary>
    /// Returns the el pointer associated with the given em record.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.el* GetStreamBuffer(std.em* stream);

    /// <summary>
    /// WriteValue overloads share one name and differ only by the C# type of value: int, long and
    /// double here, and short, uint, ushort and void* further down. Each returns the eh pointer it
    /// received, so calls can be chained.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, int value);

    /// <summary>
    /// C# long is 64 bits, so this form carries values beyond the int range. For example,
    /// 5000000000 fits here but not in the int form.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, long value);

    /// <summary>
    /// Double form. The float results of sqrtf or acosf widen to double without loss when passed
    /// here.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, double value);

    /// <summary>
    /// Constructs an AtlRecord01 that uses the given string manager, in storage supplied by the
    /// caller. It must be matched by DestructAnsiString.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord01* ConstructAnsiString(ATL.AtlRecord01* str, ATL.IAtlStringMgr* manager);

    /// <summary>
    /// Counterpart of ConstructAnsiString. It returns nothing and should run once per constructed
    /// record.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructAnsiString(ATL.AtlRecord01* str);

    /// <summary>
    /// Concatenation takes explicit lengths for both parts, so each pointer must have at least that
    /// many readable characters. For example, "ab" (length 2) and "cd" (length 2) give four
    /// characters.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ConcatenateAnsi(ATL.AtlRecord01* str, sbyte* first, int firstLength, sbyte* second, int secondLength);

    /// <summary>
    /// Constructs with an explicit manager. That manager can come from AfxGetStringManager or from
    /// GetAtlStringManager called on an existing string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlRecord03* ConstructAtlString(ATL.AtlRecord03* str, ATL.IAtlStringMgr* manager);

    /// <summary>
    /// Returns the manager of an already constructed string, so a new string can share it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* GetAtlStringManager(ATL.AtlRecord03* str);

    /// <summary>
    /// Compares against ANSI text and returns an int.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CompareAtlString(ATL.AtlRecord03* str, sbyte* other);

    /// <summary>
    /// Returns the fill character of the em record as an sbyte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte GetFillChar(std.em* stream);

    /// <summary>
    /// Returns the tied eh pointer for an em record. The pointer can be null-checked before use.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* GetTiedStream(std.em* stream);

    /// <summary>
    /// Converts one sbyte character through the em record and returns the result as an sbyte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte WidenChar(std.em* stream, sbyte value);

    /// <summary>
    /// Takes an eh pointer and returns nothing.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FinishStreamOutput(std.eh* stream);

    /// <summary>
    /// Returns the same eh pointer it received, so a flush can sit at the end of a chain of
    /// WriteValue calls.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* FlushStream(std.eh* stream);

    /// <summary>
    /// In standard streambuf terms, sputc returns the written character, or EOF (-1) on failure, so
    /// the int result must be compared with -1 and not treated as a count.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int PutBufferChar(std.el* buffer, sbyte value);

    /// <summary>
    /// Returns how many characters were written. A result below count means a partial write; for
    /// example, asking for 10 and getting 4 leaves 6 unwritten.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long PutBufferChars(std.el* buffer, sbyte* data, long count);

    /// <summary>
    /// Writes one sbyte character and returns the eh pointer for chaining.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* PutStreamChar(std.eh* stream, sbyte value);

    /// <summary>
    /// Takes a 16-bit code unit and returns nonzero for a printable wide character. Surrogate
    /// halves are tested one unit at a time.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int iswprint(ushort character);

    /// <summary>
    /// Single-precision square root. Under C rules a negative input yields NaN rather than an
    /// error.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern float sqrtf(float value);

    /// <summary>
    /// Under the C standard the argument must be EOF or in the 0–255 range. An sbyte character such
    /// as -23 must first be cast through byte (giving 233), otherwise the behavior is undefined.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int isprint(int character);

    /// <summary>
    /// The Microsoft runtime's dynamic_cast helper. With isReference set to 0, a failed cast
    /// returns null; with a nonzero value, it throws bad_cast instead.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __RTDynamicCast(void* source, int offset, void* sourceType, void* targetType, int isReference);

    /// <summary>
    /// D3DX normalize writes the unit vector into output and returns output, so the result can be
    /// used directly in an expression. The input and output may be the same vector.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe D3DXVECTOR3* D3DXVec3Normalize(D3DXVECTOR3* output, D3DXVECTOR3* input);

    /// <summary>
    /// Takes no arguments and returns a string-manager pointer suited to the constructor overloads
    /// that take a manager.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    /// <summary>
    /// Under C rules the domain is -1 to 1, and anything outside gives NaN. A dot product of unit
    /// vectors that rounds to 1.0000001 already produces NaN, so such inputs need clamping first.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern float acosf(float value);

    /// <summary>
    /// U1 marshaling reads the one-byte bool result. It takes no arguments and reports on the
    /// current thread's native state.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static extern bool IsUncaughtException();

    /// <summary>
    /// Message form: the text arrives as a pointer to a pointer to sbyte characters, one level
    /// deeper than the sbyte* used by the string overloads.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ConstructException(std.exception* target, sbyte** message);

    /// <summary>
    /// Returns a factory pointer with no arguments.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe DBFactory.Factory* GetDbFactory();

    /// <summary>
    /// Two overloads that differ in the third parameter: a one-byte bool (U1) here, or an
    /// AtlRecord03 value below. Both build into caller-supplied ko storage from an AtlRecord03 key.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ko* ConstructEntry(std.ko* entry, ATL.AtlRecord03* key, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool flag);

    /// <summary>
    /// Key and value form. Both AtlRecord03 arguments must already be constructed strings.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ko* ConstructEntry(std.ko* entry, ATL.AtlRecord03* key, ATL.AtlRecord03* value);

    /// <summary>
    /// Short form of WriteValue, picked when the argument's static type is short.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, short value);

    /// <summary>
    /// Given its own name because an overload WriteValue(eh*, int) already exists, and C# cannot
    /// declare two methods with the same name and parameter types.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteLongValue(std.eh* stream, int value);

    /// <summary>
    /// Unsigned int form of WriteValue.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, uint value);

    /// <summary>
    /// Separately named for the same reason as WriteLongValue: WriteValue(eh*, uint) already
    /// exists.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteULongValue(std.eh* stream, uint value);

    /// <summary>
    /// Pointer form that writes the address value. A C# pointer argument binds here rather than to
    /// any integer overload.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, void* value);

    /// <summary>
    /// Ushort form, picked when the argument's static type is ushort.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteValue(std.eh* stream, ushort value);

    /// <summary>
    /// Takes a Logger pointer and returns the eh pointer for chaining.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.eh* WriteLogger(std.eh* stream, DaoLogging.Logger* logger);

    /// <summary>
    /// The Microsoft runtime's typeid helper: it takes an object pointer and returns its
    /// type-information pointer untyped.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __RTtypeid(void* source);

    /// <summary>
    /// Returns the name of the type as an sbyte pointer, using node as the list that caches
    /// produced names.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetTypeName(type_info* type, __type_info_node* node);

    /// <summary>
    /// Takes no arguments and returns nothing.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void ReportNativeFailure();

    /// <summary>
    /// A native body with PreserveSig that returns an untyped pointer. It takes no arguments.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Runtime exit path that takes an int code. Callers should not expect code after it in the
    /// same path to run.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int code);

    /// <summary>
    /// Native body with PreserveSig; it sets up the security cookie and takes no arguments.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Suspends the thread for the given number of milliseconds. In Win32, a value of 0 gives up
    /// the rest of the time slice.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);

    /// <summary>
    /// C runtime exit processing that runs termination handlers without ending the process.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    /// <summary>
    /// Takes the exception pointers of an unwind and returns the int verdict that an exception
    /// filter acts on.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* pointers);

    /// <summary>
    /// Ends the program abnormally and does not return.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Two-argument overload with an empty body: nothing at pointer or place is released or
    /// touched. Whoever owns that storage must free it by other means.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    internal static unsafe void RegisterAtExitHook()
    {
        // Passes the address of the static dlj to _atexit_m. Taking &dlj requires dlj to be a
        // static function with the shape _atexit_m accepts.
        _atexit_m(&dlj);
    }

    internal static unsafe void ReleaseViewportHandle(Eyeshot.Viewport* viewport)
    {
        // The cast treats the first eight bytes of the Viewport as its model-container handle
        // slot. FreeModelContainerHandle frees that GCHandle and zeroes the slot, so a second call
        // on the same viewport throws InvalidOperationException.
        FreeModelContainerHandle((NativeRecord05*)viewport);
    }

    /// <summary>
    /// Builds a Color from four floats by passing each one, with the converter, through dmm.
    /// </summary>
    internal static unsafe System.Drawing.Color MakeColorFromFloats(SymerixOpenDWG.WebGLEyeshotImpl.CadConvImplForWebGL* converter, float alpha, float red, float green, float blue)
    {
        // Color.FromArgb(int, int, int, int) throws ArgumentException if any component lies
        // outside 0–255, so each dmm result must fall in that range. Arguments go in alpha, red,
        // green, blue order, matching FromArgb's parameters.
        return System.Drawing.Color.FromArgb(dmm(converter, alpha), dmm(converter, red), dmm(converter, green), dmm(converter, blue));
    }

    /// <summary>
    /// Pins no memory; GCHandle.Alloc(value) creates a Normal handle that keeps value alive until
    /// Free. Every call must be matched by exactly one FreeModelContainerHandle, or the
    /// ModelContainer can never be collected.
    /// </summary>
    internal static unsafe NativeRecord05* AllocModelContainerHandle(NativeRecord05* handle, garlaFen.symerixEyeshot.ModelContainer value)
    {
        // ToIntPtr turns the handle into an integer that unmanaged memory can hold. The write
        // below stores it as 64 bits in the record's first eight bytes, which also works in a
        // 32-bit process because ToInt64 widens.
        System.IntPtr handleValue = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value));
        *((long*)(handle)) = handleValue.ToInt64();
        // Returns the same pointer it was given, so the call can be used in an expression that
        // builds a NativeRecord05.
        return handle;
    }

    /// <summary>
    /// Releases the GCHandle stored in the record's first eight bytes. The slot must hold a live
    /// handle from AllocModelContainerHandle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeModelContainerHandle(NativeRecord05* handle)
    {
        // The slot is read as a 64-bit integer and rebuilt into an IntPtr, the reverse of the
        // store in AllocModelContainerHandle.
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        // The explicit conversion goes through GCHandle.FromIntPtr, which throws
        // InvalidOperationException for IntPtr.Zero. A slot already zeroed by an earlier Free
        // therefore fails here before Free is reached.
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // After Free, the ModelContainer is no longer kept alive by this handle. Zeroing the slot
        // next makes any later Get or Set throw instead of using a dead handle.
        gcHandle.Free();
        *((long*)(handle)) = 0L;
    }

    /// <summary>
    /// Reads the first pointer field of the block and passes it to DeleteBuffer. The block itself
    /// is not released, and the field is not cleared, so a second call hands the same address to
    /// DeleteBuffer again.
    /// </summary>
    internal static unsafe void FreeErrorBlock(msclr.interop.details.InteropRecord01* block)
    {
        DeleteBuffer(*((void**)(block)));
    }

    /// <summary>
    /// Copies a keyed collection of blocks into a new Dictionary keyed by each block's Name. A null
    /// keyedColl throws NullReferenceException at GetEnumerator, before the try block.
    /// </summary>
    internal static System.Collections.Generic.IDictionary<string, devDept.Eyeshot.Block> ToBlockDictionary(System.Collections.ObjectModel.KeyedCollection<string, devDept.Eyeshot.Block> keyedColl)
    {
        System.Collections.Generic.IEnumerator<devDept.Eyeshot.Block> enumerator;
        devDept.Eyeshot.Block block;
        // A new Dictionary uses the default ordinal, case-sensitive comparer whatever comparer
        // keyedColl uses. For example, blocks named "Door" and "door" become two entries.
        System.Collections.Generic.IDictionary<string, devDept.Eyeshot.Block> dictionary = new System.Collections.Generic.Dictionary<string, devDept.Eyeshot.Block>();
        enumerator = keyedColl.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                block = enumerator.Current;
                // The indexer overwrites instead of throwing, so if two blocks share a Name the
                // later one in enumeration order wins. A null Name throws ArgumentNullException
                // from the indexer.
                dictionary[(block.Name)] = block;
            }
        }
        finally
        {
            // The finally block disposes the enumerator even when the indexer throws partway
            // through. Entries already added stay in the local dictionary but are never returned.
            if ((enumerator != null))
                enumerator.Dispose();
        }

        // An empty collection gives an empty dictionary, never null.
        return dictionary;
    }

    /// <summary>
    /// Same copy as ToBlockDictionary but for materials, keyed by Material.Name. It follows the
    /// same duplicate, null-name and case rules.
    /// </summary>
    internal static System.Collections.Generic.IDictionary<string, devDept.Graphics.Material> ToMaterialDictionary(System.Collections.ObjectModel.KeyedCollection<string, devDept.Graphics.Material> keyedColl)
    {
        System.Collections.Generic.IEnumerator<devDept.Graphics.Material> enumerator;
        devDept.Graphics.Material material;
        System.Collections.Generic.IDictionary<string, devDept.Graphics.Material> dictionary = new System.Collections.Generic.Dictionary<string, devDept.Graphics.Material>();
        enumerator = keyedColl.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                material = enumerator.Current;
                // The indexer keeps the last material seen for a repeated Name. For example, two
                // materials named "Steel" leave only the second one.
                dictionary[(material.Name)] = material;
            }
        }
        finally
        {
            // Disposal runs whether the loop finishes or throws, which releases the enumerator's
            // hold on the collection.
            if ((enumerator != null))
                enumerator.Dispose();
        }

        // Returns a new dictionary independent of keyedColl. Adding to or removing from one later
        // does not change the other, though both refer to the same Material objects.
        return dictionary;
    }

    /// <summary>
    /// Returns the viewport's ModelContainer, creating it on first use. The viewport's handle slot
    /// must already hold a live GCHandle, because GetModelContainer throws on a zero slot.
    /// </summary>
    internal static unsafe garlaFen.symerixEyeshot.ModelContainer GetOrCreateModelContainer(Eyeshot.Viewport* viewport, devDept.Eyeshot.TextStyleKeyedCollection textStyleDict)
    {
        // A null Target means no container has been stored yet. The new container is built with a
        // fixed string and textStyleDict; textStyleDict is only used when a container is created,
        // so later calls ignore it.
        if (GetModelContainer((NativeRecord05*)viewport) == null)
            SetModelContainer((NativeRecord05*)viewport, new garlaFen.symerixEyeshot.ModelContainer("A_License_Key", textStyleDict));
        // Reads back through the handle instead of keeping the new instance in a local, so the
        // result is whatever Target holds after the Set.
        return GetModelContainer((NativeRecord05*)viewport);
    }

    internal static unsafe void VisitLayer(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityLayer* entity)
    {
    }

    internal static unsafe void VisitBlockHeader(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityBlockHeader* entity)
    {
    }

    internal static unsafe void VisitShapeFile(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityShapeFile* entity)
    {
    }

    internal static unsafe void VisitDimStyle(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityDimStyle* entity)
    {
    }

    internal static unsafe void VisitObj(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityObj* entity)
    {
    }

    internal static unsafe void VisitLineType(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityLineType* entity)
    {
    }

    internal static unsafe void VisitBlob(SymerixOpenDWG.OpenDwgEyeshotImpl.IEntityVisitor* visitor, SymerixOpenDWG.OpenDwgEyeshotImpl.EntityBlob* entity)
    {
    }

    /// <summary>
    /// Maps a 1–255 color index to RGB. Any other value, including 0 and negatives, falls through
    /// the switch and returns Color.Empty, which callers can detect with IsEmpty.
    /// </summary>
    internal static System.Drawing.Color ToAutoCadColor(int colorValue)
    {
        // Color.Empty has alpha 0 and IsEmpty true. Every mapped case below uses the
        // three-argument FromArgb, which gives alpha 255, so an alpha of 0 marks an unmapped
        // index.
        System.Drawing.Color result = System.Drawing.Color.Empty;
        switch (colorValue)
        {
            // Indexes 1 to 9 are single fixed colors. For example, 1 gives pure red (255, 0, 0)
            // and 5 gives pure blue (0, 0, 255).
            case 1:
                result = System.Drawing.Color.FromArgb(255, 0, 0);
                break;
            case 2:
                result = System.Drawing.Color.FromArgb(255, 255, 0);
                break;
            case 3:
                result = System.Drawing.Color.FromArgb(0, 255, 0);
                break;
            case 4:
                result = System.Drawing.Color.FromArgb(0, 255, 255);
                break;
            case 5:
                result = System.Drawing.Color.FromArgb(0, 0, 255);
                break;
            case 6:
                result = System.Drawing.Color.FromArgb(255, 0, 255);
                break;
            // Index 7 returns black, the same RGB as index 255. Note that FromArgb(0, 0, 0) is not
            // == to Color.Black in System.Drawing, because equality also compares the named state,
            // so compare with ToArgb.
            case 7:
                result = System.Drawing.Color.FromArgb(0, 0, 0);
                break;
            case 8:
                result = System.Drawing.Color.FromArgb(65, 65, 65);
                break;
            case 9:
                result = System.Drawing.Color.FromArgb(128, 128, 128);
                break;
            // From 10 to 249 the table repeats in blocks of ten per hue. Even offsets step the
            // saturated color down through 255, 189, 129, 104 and 79, and odd offsets give a paler
            // partner. For example, 10 is (255, 0, 0), 11 is (255, 170, 170) and 12 is (189, 0,
            // 0).
            case 10:
                result = System.Drawing.Color.FromArgb(255, 0, 0);
                break;
            case 11:
                result = System.Drawing.Color.FromArgb(255, 170, 170);
                break;
            case 12:
                result = System.Drawing.Color.FromArgb(189, 0, 0);
                break;
            case 13:
                result = System.Drawing.Color.FromArgb(189, 126, 126);
                break;
            case 14:
                result = System.Drawing.Color.FromArgb(129, 0, 0);
                break;
            case 15:
                result = System.Drawing.Color.FromArgb(129, 86, 86);
                break;
            case 16:
                result = System.Drawing.Color.FromArgb(104, 0, 0);
                break;
            case 17:
                result = System.Drawing.Color.FromArgb(104, 69, 69);
                break;
            case 18:
                result = System.Drawing.Color.FromArgb(79, 0, 0);
                break;
            case 19:
                result = System.Drawing.Color.FromArgb(79, 53, 53);
                break;
            // The hue shifts with each block of ten. For example, 20 is (255, 63, 0), 30 is (255,
            // 127, 0), 40 is (255, 191, 0) and 50 is (255, 255, 0), with green rising in steps of
            // about 64.
            case 20:
                result = System.Drawing.Color.FromArgb(255, 63, 0);
                break;
            case 21:
                result = System.Drawing.Color.FromArgb(255, 191, 170);
                break;
            case 22:
                result = System.Drawing.Color.FromArgb(189, 46, 0);
                break;
            case 23:
                result = System.Drawing.Color.FromArgb(189, 141, 126);
                break;
            case 24:
                result = System.Drawing.Color.FromArgb(129, 31, 0);
                break;
            case 25:
                result = System.Drawing.Color.FromArgb(129, 96, 86);
                break;
            case 26:
                result = System.Drawing.Color.FromArgb(104, 25, 0);
                break;
            case 27:
                result = System.Drawing.Color.FromArgb(104, 78, 69);
                break;
            case 28:
                result = System.Drawing.Color.FromArgb(79, 19, 0);
                break;
            case 29:
                result = System.Drawing.Color.FromArgb(79, 59, 53);
                break;
            case 30:
                result = System.Drawing.Color.FromArgb(255, 127, 0);
                break;
            case 31:
                result = System.Drawing.Color.FromArgb(255, 212, 170);
                break;
            case 32:
                result = System.Drawing.Color.FromArgb(189, 94, 0);
                break;
            case 33:
                result = System.Drawing.Color.FromArgb(189, 157, 126);
                break;
            case 34:
                result = System.Drawing.Color.FromArgb(129, 64, 0);
                break;
            case 35:
                result = System.Drawing.Color.FromArgb(129, 107, 86);
                break;
            case 36:
                result = System.Drawing.Color.FromArgb(104, 52, 0);
                break;
            case 37:
                result = System.Drawing.Color.FromArgb(104, 86, 69);
                break;
            case 38:
                result = System.Drawing.Color.FromArgb(79, 39, 0);
                break;
            case 39:
                result = System.Drawing.Color.FromArgb(79, 66, 53);
                break;
            case 40:
                result = System.Drawing.Color.FromArgb(255, 191, 0);
                break;
            case 41:
                result = System.Drawing.Color.FromArgb(255, 234, 170);
                break;
            case 42:
                result = System.Drawing.Color.FromArgb(189, 141, 0);
                break;
            case 43:
                result = System.Drawing.Color.FromArgb(189, 173, 126);
                break;
            case 44:
                result = System.Drawing.Color.FromArgb(129, 96, 0);
                break;
            case 45:
                result = System.Drawing.Color.FromArgb(129, 118, 86);
                break;
            case 46:
                result = System.Drawing.Color.FromArgb(104, 78, 0);
                break;
            case 47:
                result = System.Drawing.Color.FromArgb(104, 95, 69);
                break;
            case 48:
                result = System.Drawing.Color.FromArgb(79, 59, 0);
                break;
            case 49:
                result = System.Drawing.Color.FromArgb(79, 73, 53);
                break;
            case 50:
                result = System.Drawing.Color.FromArgb(255, 255, 0);
                break;
            case 51:
                result = System.Drawing.Color.FromArgb(255, 255, 170);
                break;
            case 52:
                result = System.Drawing.Color.FromArgb(189, 189, 0);
                break;
            case 53:
                result = System.Drawing.Color.FromArgb(189, 189, 126);
                break;
            case 54:
                result = System.Drawing.Color.FromArgb(129, 129, 0);
                break;
            case 55:
                result = System.Drawing.Color.FromArgb(129, 129, 86);
                break;
            case 56:
                result = System.Drawing.Color.FromArgb(104, 104, 0);
                break;
            case 57:
                result = System.Drawing.Color.FromArgb(104, 104, 69);
                break;
            case 58:
                result = System.Drawing.Color.FromArgb(79, 79, 0);
                break;
            case 59:
                result = System.Drawing.Color.FromArgb(79, 79, 53);
                break;
            case 60:
                result = System.Drawing.Color.FromArgb(191, 255, 0);
                break;
            case 61:
                result = System.Drawing.Color.FromArgb(234, 255, 170);
                break;
            case 62:
                result = System.Drawing.Color.FromArgb(141, 189, 0);
                break;
            case 63:
                result = System.Drawing.Color.FromArgb(173, 189, 126);
                break;
            case 64:
                result = System.Drawing.Color.FromArgb(96, 129, 0);
                break;
            case 65:
                result = System.Drawing.Color.FromArgb(118, 129, 86);
                break;
            case 66:
                result = System.Drawing.Color.FromArgb(78, 104, 0);
                break;
            case 67:
                result = System.Drawing.Color.FromArgb(95, 104, 69);
                break;
            case 68:
                result = System.Drawing.Color.FromArgb(59, 79, 0);
                break;
            case 69:
                result = System.Drawing.Color.FromArgb(73, 79, 53);
                break;
            case 70:
                result = System.Drawing.Color.FromArgb(127, 255, 0);
                break;
            case 71:
                result = System.Drawing.Color.FromArgb(212, 255, 170);
                break;
            case 72:
                result = System.Drawing.Color.FromArgb(94, 189, 0);
                break;
            case 73:
                result = System.Drawing.Color.FromArgb(157, 189, 126);
                break;
            case 74:
                result = System.Drawing.Color.FromArgb(64, 129, 0);
                break;
            case 75:
                result = System.Drawing.Color.FromArgb(107, 129, 86);
                break;
            case 76:
                result = System.Drawing.Color.FromArgb(52, 104, 0);
                break;
            case 77:
                result = System.Drawing.Color.FromArgb(86, 104, 69);
                break;
            case 78:
                result = System.Drawing.Color.FromArgb(39, 79, 0);
                break;
            case 79:
                result = System.Drawing.Color.FromArgb(66, 79, 53);
                break;
            case 80:
                result = System.Drawing.Color.FromArgb(63, 255, 0);
                break;
            case 81:
                result = System.Drawing.Color.FromArgb(191, 255, 170);
                break;
            case 82:
                result = System.Drawing.Color.FromArgb(46, 189, 0);
                break;
            case 83:
                result = System.Drawing.Color.FromArgb(141, 189, 126);
                break;
            case 84:
                result = System.Drawing.Color.FromArgb(31, 129, 0);
                break;
            case 85:
                result = System.Drawing.Color.FromArgb(96, 129, 86);
                break;
            case 86:
                result = System.Drawing.Color.FromArgb(25, 104, 0);
                break;
            case 87:
                result = System.Drawing.Color.FromArgb(78, 104, 69);
                break;
            case 88:
                result = System.Drawing.Color.FromArgb(19, 79, 0);
                break;
            case 89:
                result = System.Drawing.Color.FromArgb(59, 79, 53);
                break;
            case 90:
                result = System.Drawing.Color.FromArgb(0, 255, 0);
                break;
            case 91:
                result = System.Drawing.Color.FromArgb(170, 255, 170);
                break;
            case 92:
                result = System.Drawing.Color.FromArgb(0, 189, 0);
                break;
            case 93:
                result = System.Drawing.Color.FromArgb(126, 189, 126);
                break;
            case 94:
                result = System.Drawing.Color.FromArgb(0, 129, 0);
                break;
            case 95:
                result = System.Drawing.Color.FromArgb(86, 129, 86);
                break;
            case 96:
                result = System.Drawing.Color.FromArgb(0, 104, 0);
                break;
            case 97:
                result = System.Drawing.Color.FromArgb(69, 104, 69);
                break;
            case 98:
                result = System.Drawing.Color.FromArgb(0, 79, 0);
                break;
            case 99:
                result = System.Drawing.Color.FromArgb(53, 79, 53);
                break;
            case 100:
                result = System.Drawing.Color.FromArgb(0, 255, 63);
                break;
            case 101:
                result = System.Drawing.Color.FromArgb(170, 255, 191);
                break;
            case 102:
                result = System.Drawing.Color.FromArgb(0, 189, 46);
                break;
            case 103:
                result = System.Drawing.Color.FromArgb(126, 189, 141);
                break;
            case 104:
                result = System.Drawing.Color.FromArgb(0, 129, 31);
                break;
            case 105:
                result = System.Drawing.Color.FromArgb(86, 129, 96);
                break;
            case 106:
                result = System.Drawing.Color.FromArgb(0, 104, 25);
                break;
            case 107:
                result = System.Drawing.Color.FromArgb(69, 104, 78);
                break;
            case 108:
                result = System.Drawing.Color.FromArgb(0, 79, 19);
                break;
            case 109:
                result = System.Drawing.Color.FromArgb(53, 79, 59);
                break;
            case 110:
                result = System.Drawing.Color.FromArgb(0, 255, 127);
                break;
            case 111:
                result = System.Drawing.Color.FromArgb(170, 255, 212);
                break;
            case 112:
                result = System.Drawing.Color.FromArgb(0, 189, 94);
                break;
            case 113:
                result = System.Drawing.Color.FromArgb(126, 189, 157);
                break;
            case 114:
                result = System.Drawing.Color.FromArgb(0, 129, 64);
                break;
            case 115:
                result = System.Drawing.Color.FromArgb(86, 129, 107);
                break;
            case 116:
                result = System.Drawing.Color.FromArgb(0, 104, 52);
                break;
            case 117:
                result = System.Drawing.Color.FromArgb(69, 104, 86);
                break;
            case 118:
                result = System.Drawing.Color.FromArgb(0, 79, 39);
                break;
            case 119:
                result = System.Drawing.Color.FromArgb(53, 79, 66);
                break;
            case 120:
                result = System.Drawing.Color.FromArgb(0, 255, 191);
                break;
            case 121:
                result = System.Drawing.Color.FromArgb(170, 255, 234);
                break;
            case 122:
                result = System.Drawing.Color.FromArgb(0, 189, 141);
                break;
            case 123:
                result = System.Drawing.Color.FromArgb(126, 189, 173);
                break;
            case 124:
                result = System.Drawing.Color.FromArgb(0, 129, 96);
                break;
            case 125:
                result = System.Drawing.Color.FromArgb(86, 129, 118);
                break;
            case 126:
                result = System.Drawing.Color.FromArgb(0, 104, 78);
                break;
            case 127:
                result = System.Drawing.Color.FromArgb(69, 104, 95);
                break;
            case 128:
                result = System.Drawing.Color.FromArgb(0, 79, 59);
                break;
            case 129:
                result = System.Drawing.Color.FromArgb(53, 79, 73);
                break;
            case 130:
                result = System.Drawing.Color.FromArgb(0, 255, 255);
                break;
            case 131:
                result = System.Drawing.Color.FromArgb(170, 255, 255);
                break;
            case 132:
                result = System.Drawing.Color.FromArgb(0, 189, 189);
                break;
            case 133:
                result = System.Drawing.Color.FromArgb(126, 189, 189);
                break;
            case 134:
                result = System.Drawing.Color.FromArgb(0, 129, 129);
                break;
            case 135:
                result = System.Drawing.Color.FromArgb(86, 129, 129);
                break;
            case 136:
                result = System.Drawing.Color.FromArgb(0, 104, 104);
                break;
            case 137:
                result = System.Drawing.Color.FromArgb(69, 104, 104);
                break;
            case 138:
                result = System.Drawing.Color.FromArgb(0, 79, 79);
                break;
            case 139:
                result = System.Drawing.Color.FromArgb(53, 79, 79);
                break;
            case 140:
                result = System.Drawing.Color.FromArgb(0, 191, 255);
                break;
            case 141:
                result = System.Drawing.Color.FromArgb(170, 234, 255);
                break;
            case 142:
                result = System.Drawing.Color.FromArgb(0, 141, 189);
                break;
            case 143:
                result = System.Drawing.Color.FromArgb(126, 173, 189);
                break;
            case 144:
                result = System.Drawing.Color.FromArgb(0, 96, 129);
                break;
            case 145:
                result = System.Drawing.Color.FromArgb(86, 118, 129);
                break;
            case 146:
                result = System.Drawing.Color.FromArgb(0, 78, 104);
                break;
            case 147:
                result = System.Drawing.Color.FromArgb(69, 95, 104);
                break;
            case 148:
                result = System.Drawing.Color.FromArgb(0, 59, 79);
                break;
            case 149:
                result = System.Drawing.Color.FromArgb(53, 73, 79);
                break;
            case 150:
                result = System.Drawing.Color.FromArgb(0, 127, 255);
                break;
            case 151:
                result = System.Drawing.Color.FromArgb(170, 212, 255);
                break;
            case 152:
                result = System.Drawing.Color.FromArgb(0, 94, 189);
                break;
            case 153:
                result = System.Drawing.Color.FromArgb(126, 157, 189);
                break;
            case 154:
                result = System.Drawing.Color.FromArgb(0, 64, 129);
                break;
            case 155:
                result = System.Drawing.Color.FromArgb(86, 107, 129);
                break;
            case 156:
                result = System.Drawing.Color.FromArgb(0, 52, 104);
                break;
            case 157:
                result = System.Drawing.Color.FromArgb(69, 86, 104);
                break;
            case 158:
                result = System.Drawing.Color.FromArgb(0, 39, 79);
                break;
            case 159:
                result = System.Drawing.Color.FromArgb(53, 66, 79);
                break;
            case 160:
                result = System.Drawing.Color.FromArgb(0, 63, 255);
                break;
            case 161:
                result = System.Drawing.Color.FromArgb(170, 191, 255);
                break;
            case 162:
                result = System.Drawing.Color.FromArgb(0, 46, 189);
                break;
            case 163:
                result = System.Drawing.Color.FromArgb(126, 141, 189);
                break;
            case 164:
                result = System.Drawing.Color.FromArgb(0, 31, 129);
                break;
            case 165:
                result = System.Drawing.Color.FromArgb(86, 96, 129);
                break;
            case 166:
                result = System.Drawing.Color.FromArgb(0, 25, 104);
                break;
            case 167:
                result = System.Drawing.Color.FromArgb(69, 78, 104);
                break;
            case 168:
                result = System.Drawing.Color.FromArgb(0, 19, 79);
                break;
            case 169:
                result = System.Drawing.Color.FromArgb(53, 59, 79);
                break;
            case 170:
                result = System.Drawing.Color.FromArgb(0, 0, 255);
                break;
            case 171:
                result = System.Drawing.Color.FromArgb(170, 170, 255);
                break;
            case 172:
                result = System.Drawing.Color.FromArgb(0, 0, 189);
                break;
            case 173:
                result = System.Drawing.Color.FromArgb(126, 126, 189);
                break;
            case 174:
                result = System.Drawing.Color.FromArgb(0, 0, 129);
                break;
            case 175:
                result = System.Drawing.Color.FromArgb(86, 86, 129);
                break;
            case 176:
                result = System.Drawing.Color.FromArgb(0, 0, 104);
                break;
            case 177:
                result = System.Drawing.Color.FromArgb(69, 69, 104);
                break;
            case 178:
                result = System.Drawing.Color.FromArgb(0, 0, 79);
                break;
            case 179:
                result = System.Drawing.Color.FromArgb(53, 53, 79);
                break;
            case 180:
                result = System.Drawing.Color.FromArgb(63, 0, 255);
                break;
            case 181:
                result = System.Drawing.Color.FromArgb(191, 170, 255);
                break;
            case 182:
                result = System.Drawing.Color.FromArgb(46, 0, 189);
                break;
            case 183:
                result = System.Drawing.Color.FromArgb(141, 126, 189);
                break;
            case 184:
                result = System.Drawing.Color.FromArgb(31, 0, 129);
                break;
            case 185:
                result = System.Drawing.Color.FromArgb(96, 86, 129);
                break;
            case 186:
                result = System.Drawing.Color.FromArgb(25, 0, 104);
                break;
            case 187:
                result = System.Drawing.Color.FromArgb(78, 69, 104);
                break;
            case 188:
                result = System.Drawing.Color.FromArgb(19, 0, 79);
                break;
            case 189:
                result = System.Drawing.Color.FromArgb(59, 53, 79);
                break;
            case 190:
                result = System.Drawing.Color.FromArgb(127, 0, 255);
                break;
            case 191:
                result = System.Drawing.Color.FromArgb(212, 170, 255);
                break;
            case 192:
                result = System.Drawing.Color.FromArgb(94, 0, 189);
                break;
            case 193:
                result = System.Drawing.Color.FromArgb(157, 126, 189);
                break;
            case 194:
                result = System.Drawing.Color.FromArgb(64, 0, 129);
                break;
            case 195:
                result = System.Drawing.Color.FromArgb(107, 86, 129);
                break;
            case 196:
                result = System.Drawing.Color.FromArgb(52, 0, 104);
                break;
            case 197:
                result = System.Drawing.Color.FromArgb(86, 69, 104);
                break;
            case 198:
                result = System.Drawing.Color.FromArgb(39, 0, 79);
                break;
            case 199:
                result = System.Drawing.Color.FromArgb(66, 53, 79);
                break;
            case 200:
                result = System.Drawing.Color.FromArgb(191, 0, 255);
                break;
            case 201:
                result = System.Drawing.Color.FromArgb(234, 170, 255);
                break;
            case 202:
                result = System.Drawing.Color.FromArgb(141, 0, 189);
                break;
            case 203:
                result = System.Drawing.Color.FromArgb(173, 126, 189);
                break;
            case 204:
                result = System.Drawing.Color.FromArgb(96, 0, 129);
                break;
            case 205:
                result = System.Drawing.Color.FromArgb(118, 86, 129);
                break;
            case 206:
                result = System.Drawing.Color.FromArgb(78, 0, 104);
                break;
            case 207:
                result = System.Drawing.Color.FromArgb(95, 69, 104);
                break;
            case 208:
                result = System.Drawing.Color.FromArgb(59, 0, 79);
                break;
            case 209:
                result = System.Drawing.Color.FromArgb(73, 53, 79);
                break;
            case 210:
                result = System.Drawing.Color.FromArgb(255, 0, 255);
                break;
            case 211:
                result = System.Drawing.Color.FromArgb(255, 170, 255);
                break;
            case 212:
                result = System.Drawing.Color.FromArgb(189, 0, 189);
                break;
            case 213:
                result = System.Drawing.Color.FromArgb(189, 126, 189);
                break;
            case 214:
                result = System.Drawing.Color.FromArgb(129, 0, 129);
                break;
            case 215:
                result = System.Drawing.Color.FromArgb(129, 86, 129);
                break;
            case 216:
                result = System.Drawing.Color.FromArgb(104, 0, 104);
                break;
            case 217:
                result = System.Drawing.Color.FromArgb(104, 69, 104);
                break;
            case 218:
                result = System.Drawing.Color.FromArgb(79, 0, 79);
                break;
            case 219:
                result = System.Drawing.Color.FromArgb(79, 53, 79);
                break;
            case 220:
                result = System.Drawing.Color.FromArgb(255, 0, 191);
                break;
            case 221:
                result = System.Drawing.Color.FromArgb(255, 170, 234);
                break;
            case 222:
                result = System.Drawing.Color.FromArgb(189, 0, 141);
                break;
            case 223:
                result = System.Drawing.Color.FromArgb(189, 126, 173);
                break;
            case 224:
                result = System.Drawing.Color.FromArgb(129, 0, 96);
                break;
            case 225:
                result = System.Drawing.Color.FromArgb(129, 86, 118);
                break;
            case 226:
                result = System.Drawing.Color.FromArgb(104, 0, 78);
                break;
            case 227:
                result = System.Drawing.Color.FromArgb(104, 69, 95);
                break;
            case 228:
                result = System.Drawing.Color.FromArgb(79, 0, 59);
                break;
            case 229:
                result = System.Drawing.Color.FromArgb(79, 53, 73);
                break;
            case 230:
                result = System.Drawing.Color.FromArgb(255, 0, 127);
                break;
            case 231:
                result = System.Drawing.Color.FromArgb(255, 170, 212);
                break;
            case 232:
                result = System.Drawing.Color.FromArgb(189, 0, 94);
                break;
            case 233:
                result = System.Drawing.Color.FromArgb(189, 126, 157);
                break;
            case 234:
                result = System.Drawing.Color.FromArgb(129, 0, 64);
                break;
            case 235:
                result = System.Drawing.Color.FromArgb(129, 86, 107);
                break;
            case 236:
                result = System.Drawing.Color.FromArgb(104, 0, 52);
                break;
            case 237:
                result = System.Drawing.Color.FromArgb(104, 69, 86);
                break;
            case 238:
                result = System.Drawing.Color.FromArgb(79, 0, 39);
                break;
            case 239:
                result = System.Drawing.Color.FromArgb(79, 53, 66);
                break;
            case 240:
                result = System.Drawing.Color.FromArgb(255, 0, 63);
                break;
            case 241:
                result = System.Drawing.Color.FromArgb(255, 170, 191);
                break;
            case 242:
                result = System.Drawing.Color.FromArgb(189, 0, 46);
                break;
            case 243:
                result = System.Drawing.Color.FromArgb(189, 126, 141);
                break;
            case 244:
                result = System.Drawing.Color.FromArgb(129, 0, 31);
                break;
            case 245:
                result = System.Drawing.Color.FromArgb(129, 86, 96);
                break;
            case 246:
                result = System.Drawing.Color.FromArgb(104, 0, 25);
                break;
            case 247:
                result = System.Drawing.Color.FromArgb(104, 69, 78);
                break;
            case 248:
                result = System.Drawing.Color.FromArgb(79, 0, 19);
                break;
            case 249:
                result = System.Drawing.Color.FromArgb(79, 53, 59);
                break;
            // Indexes 250 to 254 are a gray ramp with equal components: 51, 80, 105, 130 and 190.
            case 250:
                result = System.Drawing.Color.FromArgb(51, 51, 51);
                break;
            case 251:
                result = System.Drawing.Color.FromArgb(80, 80, 80);
                break;
            case 252:
                result = System.Drawing.Color.FromArgb(105, 105, 105);
                break;
            case 253:
                result = System.Drawing.Color.FromArgb(130, 130, 130);
                break;
            case 254:
                result = System.Drawing.Color.FromArgb(190, 190, 190);
                break;
            // Index 255 returns black, the same RGB as index 7.
            case 255:
                result = System.Drawing.Color.FromArgb(0, 0, 0);
                break;
        }

        // Exactly one case runs for 1–255, and every case breaks, so result holds either that
        // case's color or the initial Color.Empty.
        return result;
    }

    internal static unsafe short QueryEntityFlag(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg, void* handle)
    {
        return 1;
    }

    internal static unsafe short QueryBlobControl(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg, adblobctrlstru* bcptr)
    {
        return 1;
    }

    internal static unsafe void ResetOpenDwg(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg)
    {
    }

    internal static unsafe void CloseOpenDwg(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg)
    {
    }

    internal static unsafe void SetConvertFlag(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg, short convert)
    {
    }

    internal static unsafe void FinishOpenDwg(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg)
    {
    }

    /// <summary>
    /// Writes 0 through initerror before returning 1, so a caller checking *initerror after the
    /// call sees 0. The file path is not read.
    /// </summary>
    internal static unsafe short OpenDwgFile(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg, sbyte* initfilepath, short* initerror)
    {
        *initerror = 0;
        return 1;
    }

    /// <summary>
    /// Returns 40 for any openDwg and handle.
    /// </summary>
    internal static unsafe ushort GetVersionCode(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* openDwg, void* handle)
    {
        return 40;
    }

    /// <summary>
    /// Replaces the object that an existing GCHandle refers to, without allocating a new handle.
    /// The slot must hold a live handle, or the conversion below throws InvalidOperationException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativeRecord05* SetModelContainer(NativeRecord05* handle, garlaFen.symerixEyeshot.ModelContainer value)
    {
        // Rebuilds the IntPtr from the 64-bit value that AllocModelContainerHandle stored.
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // Setting Target on a Normal handle swaps the kept-alive object. The previous container is
        // no longer kept alive by this handle, and passing null clears it so that
        // GetOrCreateModelContainer will create a new one.
        gcHandle.Target = value;
        // Returns the same record pointer, so the call can be nested or chained.
        return handle;
    }

    /// <summary>
    /// Reads the ModelContainer held by the record's GCHandle. A zero slot throws
    /// InvalidOperationException, and a null Target comes back as null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe garlaFen.symerixEyeshot.ModelContainer GetModelContainer(NativeRecord05* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // The cast throws InvalidCastException if the handle holds some other type. A null Target
        // passes through the cast unchanged.
        return (garlaFen.symerixEyeshot.ModelContainer)gcHandle.Target;
    }

    /// <summary>
    /// Despite the name, this returns the same object reference as GetModelContainer: nothing is
    /// cloned, so changes made through either result are visible through both.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe garlaFen.symerixEyeshot.ModelContainer GetModelContainerCopy(NativeRecord05* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // The same read-and-cast as GetModelContainer, with the same zero-slot and wrong-type
        // failures.
        return (garlaFen.symerixEyeshot.ModelContainer)gcHandle.Target;
    }

    internal static unsafe void ReleaseStdHandle(std.hr* handle)
    {
        // Forwards the hr pointer unchanged to ebt and returns nothing.
        ebt(handle);
    }

    /// <summary>
    /// Frees the GCHandle in the first eight bytes of a NativeRecord02 and zeroes the slot. Calling
    /// it twice on the same record throws InvalidOperationException on the second call.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeEntityListHandle(NativeRecord02* handle)
    {
        // Reads the 64-bit slot written by the code that created the handle.
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // Free ends the handle's hold on the EntityList. The following zero store makes a later
        // use fail at FromIntPtr instead of reusing a freed handle value.
        gcHandle.Free();
        *((long*)(handle)) = 0L;
    }

    /// <summary>
    /// Swaps the EntityList held by an existing handle. The slot must already be non-zero, or the
    /// conversion throws.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord02* SetEntityList(NativeRecord02* handle, devDept.Eyeshot.EntityList value)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // Assigning Target leaves the handle value in the slot unchanged, so native code that
        // copied the slot still reaches the new list.
        gcHandle.Target = value;
        return handle;
    }

    /// <summary>
    /// Returns the EntityList held by the handle. It returns null if nothing has been set yet, and
    /// throws InvalidOperationException if the slot is zero.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe devDept.Eyeshot.EntityList GetEntityList(NativeRecord02* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        return (devDept.Eyeshot.EntityList)gcHandle.Target;
    }

    /// <summary>
    /// Returns the same EntityList reference as GetEntityList; no copy of the list is made here.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe devDept.Eyeshot.EntityList GetEntityListCopy(NativeRecord02* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        return (devDept.Eyeshot.EntityList)gcHandle.Target;
    }

    /// <summary>
    /// Allocates a Normal GCHandle with a null target and stores it in the ie record's first eight
    /// bytes. The slot is then valid for Get and Set calls and needs one matching FreeEntryHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ie* CreateEntryHandle(ie* handle)
    {
        // Alloc(null) is permitted and yields a handle whose Target reads as null until set. This
        // lets a record own its handle slot before it has an object.
        System.IntPtr handleValue = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *((long*)(handle)) = handleValue.ToInt64();
        return handle;
    }

    /// <summary>
    /// Frees the ie record's GCHandle and zeroes its slot. A second call throws
    /// InvalidOperationException, because the zero slot cannot be converted back into a handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeEntryHandle(ie* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        gcHandle.Free();
        *((long*)(handle)) = 0L;
    }

    /// <summary>
    /// Same allocate-with-null pattern as CreateEntryHandle, for a NativeRecord03 layer slot. It
    /// must be matched by FreeLayerHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord03* CreateLayerHandle(NativeRecord03* handle)
    {
        // The handle starts empty, so GetLayerCollection returns null until SetLayerCollection
        // stores a collection.
        System.IntPtr handleValue = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *((long*)(handle)) = handleValue.ToInt64();
        return handle;
    }

    /// <summary>
    /// Frees the layer handle and zeroes the slot; the same double-free rule applies as for the
    /// other Free helpers.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeLayerHandle(NativeRecord03* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        gcHandle.Free();
        *((long*)(handle)) = 0L;
    }

    /// <summary>
    /// Stores a LayerKeyedCollection in the handle that CreateLayerHandle made. The handle value in
    /// the slot stays the same.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord03* SetLayerCollection(NativeRecord03* handle, devDept.Eyeshot.LayerKeyedCollection value)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // Replacing Target means the previous collection is no longer kept alive by this handle.
        gcHandle.Target = value;
        return handle;
    }

    /// <summary>
    /// Returns the stored LayerKeyedCollection, or null before SetLayerCollection has been called.
    /// A zero slot throws InvalidOperationException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe devDept.Eyeshot.LayerKeyedCollection GetLayerCollection(NativeRecord03* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        return (devDept.Eyeshot.LayerKeyedCollection)gcHandle.Target;
    }

    /// <summary>
    /// Returns the same LayerKeyedCollection reference as GetLayerCollection; nothing is cloned.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe devDept.Eyeshot.LayerKeyedCollection GetLayerCollectionCopy(NativeRecord03* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        return (devDept.Eyeshot.LayerKeyedCollection)gcHandle.Target;
    }

    /// <summary>
    /// Allocates an empty Normal GCHandle for a NativeRecord01 block slot. It must be followed
    /// later by exactly one FreeBlockHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord01* CreateBlockHandle(NativeRecord01* handle)
    {
        // The handle's integer value is widened to 64 bits so the slot layout is the same in
        // 32-bit and 64-bit processes.
        System.IntPtr handleValue = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *((long*)(handle)) = handleValue.ToInt64();
        return handle;
    }

    /// <summary>
    /// Frees the block handle and writes 0 into the slot. Any later Get or Set on this record then
    /// throws instead of touching a freed handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeBlockHandle(NativeRecord01* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        gcHandle.Free();
        *((long*)(handle)) = 0L;
    }

    /// <summary>
    /// Stores a BlockKeyedCollection in an existing block handle. The collection's entries can then
    /// be copied by ToBlockDictionary into a name-keyed dictionary.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord01* SetBlockCollection(NativeRecord01* handle, devDept.Eyeshot.BlockKeyedCollection value)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        // The slot keeps the same handle value, so only the referenced collection changes.
        gcHandle.Target = value;
        return handle;
    }

    /// <summary>
    /// Returns the stored BlockKeyedCollection, or null before SetBlockCollection has been called.
    /// The cast throws InvalidCastException if some other type was stored.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe devDept.Eyeshot.BlockKeyedCollection GetBlockCollection(NativeRecord01* handle)
    {
        System.IntPtr handleValue = new System.IntPtr(*((long*)(handle)));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handleValue;
        return (devDept.Eyeshot.BlockKeyedCollection)gcHandle.Target;
    }

    /// <summary>
    /// Allocates an empty Normal GCHandle for a NativeRecord04 entity-collection slot, following
    /// the same create pattern as the entry, layer and block helpers.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeRecord04* CreateEntityCollectionHandle(NativeRecord04* handle)
    {
        // The new handle refers to null until a collection is stored, and it stays alive until it
        // is freed through its handle value.
        System.IntPtr handleValue = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *((long*)(handle)) = handleValue.ToInt64();
        return handle;
    }
}
