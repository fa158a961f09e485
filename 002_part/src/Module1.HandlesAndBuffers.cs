/*
 * Provides thin helpers that connect DWG reading code to native memory and to Eyeshot objects. The
 * wrappers for OpenDwgEyeshotImpl.OpenDwg pass the 4-byte value at offset 4 of self as their first
 * argument. The wrappers for OpenDwg32BitImpl.OpenDwg call the ad* functions directly and never
 * read self. A second group keeps managed Eyeshot collections and the viewport layout reachable
 * from native structs by storing a GCHandle as an int in the struct's first slot, used in the
 * order Allocate, Set, Get or Read, then Free. A third group manages native records of two 4-byte
 * slots: it releases the buffer pointer held in the second slot, moves slot pairs between records,
 * appends 8-byte elements, and tears down 32-byte tree nodes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using devDept.Geometry;
using DaoDelegator;
using SymerixOpenDWG;
using msclr.interop.details;
using NativeStd;

internal unsafe partial class Module1
{
    /// <summary>
    /// Forwards to dhm with the 4-byte value stored at offset 4 of self as the first argument,
    /// followed by bcptr and str unchanged. The blob and layer wrappers down to ReadLayer use this
    /// same pattern.
    /// </summary>
    internal static short ReadBlobText(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, sbyte* str)
    {
        return dhm(*(int*)((byte*)self + 4), bcptr, str);
    }

    /// <summary>
    /// Returns dhl's BlobControl pointer without changing it. The Read* blob wrappers take a
    /// pointer of this same type as bcptr.
    /// </summary>
    internal static BlobControl* StartBlobRead(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, sbyte* blob)
    {
        return dhl(*(int*)((byte*)self + 4), blob);
    }

    /// <summary>
    /// Passes chunksize to dhk unchanged and returns dhk's sbyte pointer without checking it.
    /// </summary>
    internal static sbyte* AllocateBlobBuffer(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, short chunksize)
    {
        return dhk(*(int*)((byte*)self + 4), chunksize);
    }

    /// <summary>
    /// Returns whatever short dhn returns; the value read is delivered through l, not through the
    /// return value.
    /// </summary>
    internal static short ReadBlobLong(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, int* l)
    {
        return dhn(*(int*)((byte*)self + 4), bcptr, l);
    }

    /// <summary>
    /// Same shape as ReadBlobLong, but goes through dho and writes to a short.
    /// </summary>
    internal static short ReadBlobShort(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, short* s)
    {
        return dho(*(int*)((byte*)self + 4), bcptr, s);
    }

    /// <summary>
    /// ReadBlob2DoubleValue, ReadBlob3DoubleValue and ReadBlobDoubleValue all call dhp and differ
    /// only in its final argument: 2 here, 3 and 1 in the next two methods.
    /// </summary>
    internal static short ReadBlob2DoubleValue(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return dhp(*(int*)((byte*)self + 4), bcptr, d, 2);
    }

    internal static short ReadBlob3DoubleValue(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return dhp(*(int*)((byte*)self + 4), bcptr, d, 3);
    }

    internal static short ReadBlobDoubleValue(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return dhp(*(int*)((byte*)self + 4), bcptr, d, 1);
    }

    internal static void ReleaseSession(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self)
    {
    }

    internal static void ResetSession(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self)
    {
    }

    internal static void SetConvertFlag(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, short convert)
    {
    }

    internal static void CloseSession(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self)
    {
    }

    /// <summary>
    /// Writes 0 into initerror[0] and returns 1 without reading initfilepath or self, so initerror
    /// must point to writable memory.
    /// </summary>
    internal static short InitializeDwgLibrary(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, sbyte* initfilepath, short* initerror)
    {
        initerror[0] = 0;
        return 1;
    }

    /// <summary>
    /// The handle parameter is not passed on; dhg receives only the slot value from self and lay.
    /// </summary>
    internal static short ReadLayer(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, void* handle, adlaystru* lay)
    {
        return dhg(*(int*)((byte*)self + 4), lay);
    }

    /// <summary>
    /// Returns the constant 40 for every handle, including null, without looking at handle or self.
    /// </summary>
    internal static ushort GetHandleSize(SymerixOpenDWG.OpenDwgEyeshotImpl.OpenDwg* self, void* handle)
    {
        return 40;
    }

    /// <summary>
    /// Reinterprets the 4-byte value at offset 4 of self as an IOpenDwg pointer, with no null
    /// check.
    /// </summary>
    internal static IOpenDwg* GetDwgInterface(fo* self)
    {
        return (IOpenDwg*)(*(int*)((byte*)self + 4));
    }

    /// <summary>
    /// Reads exactly the same slot as GetDwgInterface, so both methods return the identical pointer
    /// and nothing is duplicated.
    /// </summary>
    internal static IOpenDwg* GetDwgInterfaceCopy(fo* self)
    {
        return (IOpenDwg*)(*(int*)((byte*)self + 4));
    }

    /// <summary>
    /// Hands the value in the first 4-byte slot to fpx and leaves the slot holding that same value
    /// afterwards.
    /// </summary>
    internal static void ReleaseDwgHandle(ls* self)
    {
        fpx(*(int*)self);
    }

    /// <summary>
    /// Zeroes both slots of self before dpl runs, so dpl starts from an empty pair rather than
    /// leftover values. Returns self so the call can be chained.
    /// </summary>
    [SpecialName]
    internal static li* CopyListFrom(li* self, li* _Other)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = 0;
        dpl((mn*)self, (mn*)_Other);
        return self;
    }

    internal static li* AssignList(li* self, li* _Right)
    {
        // Delegates to AssignNodeList. That method moves the slots instead of copying them, so
        // _Right ends with both slots zero.
        AssignNodeList((mn*)self, (mn*)_Right);
        return self;
    }

    internal static void FreeListBuffer(li* self)
    {
        // The buffer pointer lives in the second slot. cjz is called only when it is nonzero, and
        // the slot is not cleared afterwards, unlike the Reset* methods further down.
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void ClearMapList(BlockEntityList* self)
    {
        dnv(self);
    }

    /// <summary>
    /// Appends a copy of *_Val to an array of 8-byte elements. The array's header holds the start
    /// in its first slot, the end of the used elements at offset 4, and a limit at offset 8.
    /// Elements are built through dpm, as in CopyVectorFrom.
    /// </summary>
    internal static void InsertIntoMapList(BlockEntityList* self, lj* _Val)
    {
        uint last = (uint)(*(int*)((byte*)self + 4));
        // _Val may point into the array itself. The test is start ≤ _Val < end. When it holds, the
        // element's position is saved as an index because dnu may change the start pointer.
        bool inside = (uint)_Val < last && !((uint)(*(int*)self) > (uint)_Val);
        if (inside)
        {
            // Example: start 0x1000 and _Val 0x1010 give (0x10 >> 3) = index 2.
            int index = ((int)_Val - *(int*)self) >> 3;
            // When the end equals the limit at offset 8, dnu(self, 1) runs before anything is
            // written.
            if ((int)last == *(int*)((byte*)self + 8))
            {
                dnu(self, 1u);
            }
            // Rebuilds the source address from the saved index and the current start. After dnu,
            // the old _Val address may no longer lie inside the array. With index 2 and a new
            // start of 0x2000, the source becomes 0x2010.
            lj* source = (lj*)(index * 8 + *(int*)self);
            // The new element is written at the current end, which is re-read after dnu.
            lj* target = (lj*)(*(int*)((byte*)self + 4));
            // If dpm throws, constructed stays false and the finally block passes target to
            // delete. The increment of the end after the try is then skipped, because the
            // exception propagates.
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    *(int*)target = 0;
                    *(int*)((byte*)target + 4) = 0;
                    dpm((mp*)target, (mp*)source);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 8;
        }
        else
        {
            // When _Val lies outside the array, growth cannot move it, so it is passed to dpm
            // directly.
            if ((int)last == *(int*)((byte*)self + 8))
            {
                dnu(self, 1u);
            }
            lj* target = (lj*)(*(int*)((byte*)self + 4));
            if (target != null)
            {
                *(int*)target = 0;
                *(int*)((byte*)target + 4) = 0;
                dpm((mp*)target, (mp*)_Val);
            }
            *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 8;
        }
    }

    /// <summary>
    /// Turns the int in the first slot back into a GCHandle, frees it, and zeroes the slot. A
    /// second call then fails in the IntPtr-to-GCHandle conversion, which rejects zero, instead of
    /// freeing a handle twice. The same holds for every Free*Handle method in this file.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeEntityListHandle(lu* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Replaces the handle's target in place; the slot must still hold a live handle from an
    /// earlier allocation. Returns self for chaining.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static lu* SetEntityListTarget(lu* self, devDept.Eyeshot.EntityList t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Casts the handle's target. A null target returns null, and an object of another type throws
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static devDept.Eyeshot.EntityList GetEntityListTarget(lu* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (devDept.Eyeshot.EntityList)gcHandle.Target;
    }

    /// <summary>
    /// Same code as GetEntityListTarget: it reads the same slot and performs the same cast.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static devDept.Eyeshot.EntityList ReadEntityListTarget(lu* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (devDept.Eyeshot.EntityList)gcHandle.Target;
    }

    /// <summary>
    /// Same pattern as CopyListFrom: both slots of self are zeroed before dpm runs, and self is
    /// returned.
    /// </summary>
    [SpecialName]
    internal static lj* CopyVectorFrom(lj* self, lj* _Other)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = 0;
        dpm((mp*)self, (mp*)_Other);
        return self;
    }

    /// <summary>
    /// Same buffer release as FreeListBuffer: cjz runs only for a nonzero second slot, and the slot
    /// keeps its value.
    /// </summary>
    internal static void FreeVectorBuffer(lj* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a Normal handle with no target and stores it as an int in the
    /// first slot. SetLayerListTarget and the other Set* methods fill the target later. Until then,
    /// Get-style reads return null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static lv* AllocateHandle(lv* self)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    /// <summary>
    /// Releases a handle created by AllocateHandle and zeroes the slot.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeHandle(lv* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Same allocation as AllocateHandle, for the slot that will hold a list of Eyeshot layers. It
    /// is paired with FreeLayerListHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static LayerList* AllocateLayerListHandle(LayerList* self)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeLayerListHandle(LayerList* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Any IList&lt;Layer&gt; may be stored as the target, including null. GetLayerListTarget then
    /// returns it as is.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static LayerList* SetLayerListTarget(LayerList* self, IList<devDept.Eyeshot.Layer> t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// A target that is not an IList&lt;Layer&gt; throws InvalidCastException here.
    /// ReadLayerListTarget below behaves identically.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static IList<devDept.Eyeshot.Layer> GetLayerListTarget(LayerList* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IList<devDept.Eyeshot.Layer>)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static IList<devDept.Eyeshot.Layer> ReadLayerListTarget(LayerList* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IList<devDept.Eyeshot.Layer>)gcHandle.Target;
    }

    /// <summary>
    /// Unlike the other allocators, this one passes the viewport layout to GCHandle.Alloc, so the
    /// target is set from the start. SetViewportTarget can still replace it.
    /// </summary>
    internal static ViewportLayoutSlot* AllocateViewportHandle(ViewportLayoutSlot* self, devDept.Eyeshot.ViewportLayout t)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeViewportHandle(ViewportLayoutSlot* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static ViewportLayoutSlot* SetViewportTarget(ViewportLayoutSlot* self, devDept.Eyeshot.ViewportLayout t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Returns the ViewportLayout held by the handle, or null if the target was set to null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static devDept.Eyeshot.ViewportLayout GetViewportTarget(ViewportLayoutSlot* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (devDept.Eyeshot.ViewportLayout)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static devDept.Eyeshot.ViewportLayout ReadViewportTarget(ViewportLayoutSlot* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (devDept.Eyeshot.ViewportLayout)gcHandle.Target;
    }

    /// <summary>
    /// Same second-slot release as the other Free*Buffer methods; the pointer is not cleared.
    /// </summary>
    internal static void FreeLayerStateBuffer(ly* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeLayerBuffer(lz* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeMaBuffer(ma* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeMbBuffer(mb* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeLlBuffer(ll* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    /// <summary>
    /// Allocates an empty handle for a string-keyed dictionary of Eyeshot blocks. SetBlockTarget
    /// must run before GetBlockTarget returns anything but null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static mc* AllocateBlockHandle(mc* self)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeBlockHandle(mc* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static mc* SetBlockTarget(mc* self, IDictionary<string, devDept.Eyeshot.Block> t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Casts the target to IDictionary&lt;string, Block&gt;; other target types throw
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static IDictionary<string, devDept.Eyeshot.Block> GetBlockTarget(mc* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IDictionary<string, devDept.Eyeshot.Block>)gcHandle.Target;
    }

    /// <summary>
    /// Allocates an empty handle for an Eyeshot entity list. It is released with FreeEntityHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static md* AllocateEntityHandle(md* self)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeEntityHandle(md* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static md* SetEntityTarget(md* self, IList<devDept.Eyeshot.Entities.Entity> t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// GetEntityTarget and ReadEntityTarget contain the same code and give the same result.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static IList<devDept.Eyeshot.Entities.Entity> GetEntityTarget(md* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IList<devDept.Eyeshot.Entities.Entity>)gcHandle.Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static IList<devDept.Eyeshot.Entities.Entity> ReadEntityTarget(md* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IList<devDept.Eyeshot.Entities.Entity>)gcHandle.Target;
    }

    /// <summary>
    /// Allocates an empty handle for a string-keyed dictionary of text styles, following the same
    /// lifecycle as the block handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static me* AllocateTextStyleHandle(me* self)
    {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = intPtr.ToInt32();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void FreeTextStyleHandle(me* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Free();
        *(int*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static me* SetTextStyleTarget(me* self, IDictionary<string, devDept.Eyeshot.TextStyle> t)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gcHandle.Target = t;
        return self;
    }

    [System.Security.SecuritySafeCritical]
    internal static IDictionary<string, devDept.Eyeshot.TextStyle> GetTextStyleTarget(me* self)
    {
        System.IntPtr intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (IDictionary<string, devDept.Eyeshot.TextStyle>)gcHandle.Target;
    }

    /// <summary>
    /// Returns self unchanged; only the pointer type changes.
    /// </summary>
    internal static void* AsVoidPointer(SymerixOpenDWG.OpenDwgEyeshotImpl.ln* self)
    {
        return self;
    }

    /// <summary>
    /// FreeMhBuffer through FreeMkBuffer share one body. Each releases the second slot through cjz
    /// when it is nonzero and leaves the struct's contents untouched.
    /// </summary>
    internal static void FreeMhBuffer(mh* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeMiBuffer(mi* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeMjBuffer(mj* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeMkBuffer(mk* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    /// <summary>
    /// Passes the value in the first slot to delete and leaves the slot unchanged.
    /// </summary>
    internal static void DeleteHandleValue(ml* self)
    {
        delete(*(int*)self);
    }

    /// <summary>
    /// Moves the two slots from _Right into self. Self is cleared first, then the pointer and
    /// counter slots are swapped with _Right. Example: self holding (A, B) and _Right holding (C,
    /// D) ends with self = (C, D) and _Right = (0, 0). The old A and B are simply overwritten, not
    /// released.
    /// </summary>
    internal static mn* AssignNodeList(mn* self, mn* _Right)
    {
        *(int*)self = 0;
        mn* counter = (mn*)((byte*)self + 4);
        *(int*)counter = 0;
        // When self and _Right are the same object, the swap is skipped and the object is left
        // with both slots zero.
        if (self != _Right)
        {
            // The counter slot was just zeroed, so previousCounter is always 0 here and _Right's
            // counter slot becomes 0.
            _Ref_count_base** counterSlot = (_Ref_count_base**)counter;
            _Ref_count_base* previousCounter = (_Ref_count_base*)(*(int*)counterSlot);
            *(int*)counterSlot = *(int*)((byte*)_Right + 4);
            *(int*)((byte*)_Right + 4) = (int)previousCounter;
            SymerixOpenDWG.OpenDwgEyeshotImpl.Entity* previousPointer = (SymerixOpenDWG.OpenDwgEyeshotImpl.Entity*)(*(int*)self);
            *(int*)self = *(int*)_Right;
            *(int*)_Right = (int)previousPointer;
        }
        return self;
    }

    internal static void FreeNodeListBuffer(mn* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    internal static void FreeQueueBuffer(mq* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    /// <summary>
    /// Same move as AssignNodeList for a record whose first slot points to an EntityBlob.
    /// </summary>
    internal static mu* AssignEntityBlobList(mu* self, mu* _Right)
    {
        *(int*)self = 0;
        mu* counter = (mu*)((byte*)self + 4);
        *(int*)counter = 0;
        if (self != _Right)
        {
            _Ref_count_base** counterSlot = (_Ref_count_base**)counter;
            _Ref_count_base* previousCounter = (_Ref_count_base*)(*(int*)counterSlot);
            *(int*)counterSlot = *(int*)((byte*)_Right + 4);
            *(int*)((byte*)_Right + 4) = (int)previousCounter;
            SymerixOpenDWG.OpenDwgEyeshotImpl.EntityBlob* previousPointer = (SymerixOpenDWG.OpenDwgEyeshotImpl.EntityBlob*)(*(int*)self);
            *(int*)self = *(int*)_Right;
            *(int*)_Right = (int)previousPointer;
        }
        return self;
    }

    internal static void FreeEntityBlobBuffer(mu* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
    }

    /// <summary>
    /// Same move again, for a record whose first slot points to an AdDbHandle.
    /// </summary>
    internal static nb* AssignAdHandleList(nb* self, nb* _Right)
    {
        *(int*)self = 0;
        nb* counter = (nb*)((byte*)self + 4);
        *(int*)counter = 0;
        if (self != _Right)
        {
            _Ref_count_base** counterSlot = (_Ref_count_base**)counter;
            _Ref_count_base* previousCounter = (_Ref_count_base*)(*(int*)counterSlot);
            *(int*)counterSlot = *(int*)((byte*)_Right + 4);
            *(int*)((byte*)_Right + 4) = (int)previousCounter;
            SymerixOpenDWG.OpenDwgEyeshotImpl.AdDbHandle* previousPointer = (SymerixOpenDWG.OpenDwgEyeshotImpl.AdDbHandle*)(*(int*)self);
            *(int*)self = *(int*)_Right;
            *(int*)_Right = (int)previousPointer;
        }
        return self;
    }

    /// <summary>
    /// Both slots are cleared before dop runs, so dop sees an empty header. Its result becomes the
    /// first slot, while the second slot stays 0. _Al is not passed on.
    /// </summary>
    internal static mm* InitializeMapHeader(mm* self, mv* _Al)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = (int)dop((mx*)self);
        return self;
    }

    /// <summary>
    /// Stores _Pnode in the first slot and returns self; _Plist does not affect the result.
    /// </summary>
    internal static mz* InitializeTreeNode(mz* self, mw* _Pnode, my* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    /// <summary>
    /// Deletes a chain of 32-byte nodes and everything reachable from them. Each node holds a link
    /// at offset 0, a link at offset 8, a flag byte at offset 13, and a value starting at offset
    /// 16. A node whose flag byte is nonzero is neither freed nor followed.
    /// </summary>
    internal static void DestroyTreeNodes(mf* self, mw* _Rootnode)
    {
        mw* node = _Rootnode;
        // If the starting node's flag is already nonzero, nothing is freed.
        if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
        {
            do
            {
                // Recursion follows the link at offset 8, while the loop follows the link at
                // offset 0. Stack depth therefore grows with the length of the offset-8 chains.
                DestroyTreeNodes(self, (mw*)(*(int*)((byte*)node + 8)));
                // The next node is read before the current node is deleted, because its memory
                // cannot be read after the delete.
                node = (mw*)(*(int*)node);
                uint buffer;
                // The value's buffer pointer sits at node offset 28 (16 + 8 + 4). cjz runs only
                // when it is nonzero, before the node itself is deleted.
                CountedBuffer* value = (CountedBuffer*)((byte*)_Rootnode + 16);
                buffer = (uint)(*(int*)((byte*)value + 8 + 4));
                if (buffer != 0u)
                {
                    cjz(buffer);
                }
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((byte*)node + 13) == 0);
        }
    }

    /// <summary>
    /// Walks 8-byte elements from _First up to, but excluding, _Last, and passes each element's
    /// second slot to cjz when it is nonzero. The element memory itself is not freed. _Al is not
    /// used.
    /// </summary>
    internal static void DestroyRange(lj* _First, lj* _Last, mo* _Al)
    {
        if (_First != _Last)
        {
            // The cursor starts at the second slot (offset 4) of the first element, and the loop
            // stops when cursor − 4 equals _Last. Example: _First 0x100 and _Last 0x118 visit
            // 0x104, 0x10C and 0x114, then stop at 0x11C. The distance from _First to _Last must
            // be a multiple of 8 for the stop test ever to match.
            lj* cursor = (lj*)((byte*)_First + 4);
            do
            {
                uint buffer = (uint)(*(int*)cursor);
                if (buffer != 0u)
                {
                    cjz(buffer);
                }
                cursor = (lj*)((byte*)cursor + 8);
            } while ((byte*)cursor - 4 != (byte*)_Last);
        }
    }

    /// <summary>
    /// Returns raw, uninitialised storage for _Count nodes of 32 bytes each. A count of 0 returns
    /// null without allocating. tag only selects the return type.
    /// </summary>
    internal static mw* AllocateNodeArray(uint _Count, mw* tag)
    {
        void* result = null;
        if (_Count != 0u)
        {
            // 134217727 × 32 = 4294967264 is the largest product that fits in a uint. A count of
            // 134217728 would wrap to 0, so larger counts call fpc and return null.
            if (134217727u < _Count)
            {
                fpc();
                return null;
            }
            // A null result from @new also calls fpc and returns null, so callers receive either
            // usable memory or null.
            result = @new(_Count * 32u);
            if (result == null)
            {
                fpc();
                return null;
            }
        }
        return (mw*)result;
    }

    /// <summary>
    /// Same move as AssignNodeList for a record whose first slot points to an EntityObj.
    /// </summary>
    internal static mp* AssignEntityObjList(mp* self, mp* _Right)
    {
        *(int*)self = 0;
        mp* counter = (mp*)((byte*)self + 4);
        *(int*)counter = 0;
        if (self != _Right)
        {
            _Ref_count_base** counterSlot = (_Ref_count_base**)counter;
            _Ref_count_base* previousCounter = (_Ref_count_base*)(*(int*)counterSlot);
            *(int*)counterSlot = *(int*)((byte*)_Right + 4);
            *(int*)((byte*)_Right + 4) = (int)previousCounter;
            SymerixOpenDWG.OpenDwgEyeshotImpl.EntityObj* previousPointer = (SymerixOpenDWG.OpenDwgEyeshotImpl.EntityObj*)(*(int*)self);
            *(int*)self = *(int*)_Right;
            *(int*)_Right = (int)previousPointer;
        }
        return self;
    }

    /// <summary>
    /// Copies both slots into self and zeroes _Right, without checking whether they alias. If they
    /// are the same object, it ends with both slots zero.
    /// </summary>
    internal static mn* MoveFromNode(mn* self, na* _Right)
    {
        *(int*)self = *(int*)_Right;
        *(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
        *(int*)_Right = 0;
        *(int*)((byte*)_Right + 4) = 0;
        return self;
    }

    /// <summary>
    /// Frees one node the same way the loop in DestroyTreeNodes does: the buffer at node offset 28
    /// first, then the node. The node's links are not read.
    /// </summary>
    internal static void FreeTreeNode(mf* self, mw* _Newnode)
    {
        CountedBuffer* value = (CountedBuffer*)((byte*)_Newnode + 16);
        uint buffer = (uint)(*(int*)((byte*)value + 8 + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        delete((void*)_Newnode);
    }

    /// <summary>
    /// Releases the second-slot buffer like FreeQueueBuffer, then zeroes both slots. A second call
    /// finds 0 and skips cjz.
    /// </summary>
    internal static void ResetQueueBuffer(mq* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// Same release-and-clear sequence as ResetQueueBuffer, so repeated calls are harmless once the
    /// slots are zero.
    /// </summary>
    internal static void ResetRBuffer(mr* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// Same release-and-clear sequence; after it runs, the struct reads as an empty pair.
    /// </summary>
    internal static void ResetMsBuffer(ms* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// Same release-and-clear sequence as the other Reset* methods.
    /// </summary>
    internal static void ResetMtBuffer(mt* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// Clears an EntityBlob record in the same way. It pairs with AssignEntityBlobList, which
    /// expects fully zeroed slots to signal emptiness.
    /// </summary>
    internal static void ResetEntityBlobBuffer(mu* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// Same release-and-clear sequence, for the record that MoveFromNode reads from.
    /// </summary>
    internal static void ResetNaBuffer(na* self)
    {
        uint buffer = (uint)(*(int*)((byte*)self + 4));
        if (buffer != 0u)
        {
            cjz(buffer);
        }
        *(int*)((byte*)self + 4) = 0;
        *(int*)self = 0;
    }

    /// <summary>
    /// This wrapper and those after it never read self; each forwards its remaining arguments in
    /// order to the matching ad* function.
    /// </summary>
    internal static short AnsiToAcadCodePage(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, uint AnsiCP)
    {
        return adAnsiCp2Acad(AnsiCP);
    }

    internal static uint AcadToAnsiCodePage(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, short AcadCP)
    {
        return adAcadCp2Ansi(AcadCP);
    }

    /// <summary>
    /// Closes through adCloseAd2 without any argument, so no handle or self reaches it.
    /// </summary>
    internal static void CloseAdLibrary(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self)
    {
        adCloseAd2();
    }

    /// <summary>
    /// Returns adCloseFile's short for handle unchanged.
    /// </summary>
    internal static short CloseFile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle)
    {
        return adCloseFile(handle);
    }

    /// <summary>
    /// All three arguments go to adLoadFile unchanged. The void* it returns has the same type as
    /// the handle that the other 32-bit wrappers accept.
    /// </summary>
    internal static void* LoadFile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* fn, sbyte preloadstrat, short addA2kObjs)
    {
        return adLoadFile(fn, preloadstrat, addA2kObjs);
    }

    internal static void SetEntityDefaults(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, adenhdstru* adenhd, adenunion* aden)
    {
        adSetEntityDefaults(handle, adenhd, aden);
    }

    internal static short SeekShapefile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, byte* thehandle, ShapefileTable* theshptb)
    {
        return adSeekShapefile(handle, thehandle, theshptb);
    }

    /// <summary>
    /// Takes the BlobControl pointer type that StartBlobReadBit32 returns and passes it to
    /// adEndBlobRead.
    /// </summary>
    internal static short EndBlobRead(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr)
    {
        return adEndBlobRead(bcptr);
    }

    /// <summary>
    /// Each 32-bit blob reader forwards bcptr and its output pointer, and returns the ad*
    /// function's short unchanged.
    /// </summary>
    internal static short ReadBlob3Double(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return adReadBlob3Double(bcptr, d);
    }

    internal static short ReadBlobDouble(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return adReadBlobDouble(bcptr, d);
    }

    /// <summary>
    /// Returns the BlobControl pointer from adStartBlobRead unchanged, without a null check.
    /// </summary>
    internal static BlobControl* StartBlobReadBit32(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, sbyte* blob)
    {
        return adStartBlobRead(blob);
    }

    internal static short ReadBlob2Double(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, double* d)
    {
        return adReadBlob2Double(bcptr, d);
    }

    internal static short ReadBlobShortValue(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, short* s)
    {
        return adReadBlobShort(bcptr, s);
    }

    internal static short ReadBlobLongValue(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, int* l)
    {
        return adReadBlobLong(bcptr, l);
    }

    /// <summary>
    /// Writes through tempstr, so it must point to writable memory owned by the caller.
    /// </summary>
    internal static void BinaryHandleToAscii(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, byte* enthandle, sbyte* tempstr)
    {
        adBinaryObjhandleToAscii(enthandle, tempstr);
    }

    /// <summary>
    /// num is a uint, while the result from adReadBlobBytesLong is an int, passed through without
    /// conversion checks.
    /// </summary>
    internal static int ReadBlobBytes(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, BlobControl* bcptr, void* buf, uint num)
    {
        return adReadBlobBytesLong(bcptr, buf, num);
    }

    /// <summary>
    /// Fills adhd through adReadHeaderBlock for the given file handle.
    /// </summary>
    internal static short ReadHeaderBlock(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, HeaderBlock* adhd)
    {
        return adReadHeaderBlock(handle, adhd);
    }

    /// <summary>
    /// The three linetype wrappers each pass handle unchanged to their ad* counterpart.
    /// </summary>
    internal static short GetLinetype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, LinetypeRecord* adltype)
    {
        return adGetLinetype(handle, adltype);
    }

    internal static int CountLinetypes(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle)
    {
        return adNumLinetypes(handle);
    }

    internal static short StartLinetypeGet(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle)
    {
        return adStartLinetypeGet(handle);
    }

    /// <summary>
    /// The four sbyte pointers are output parameters for adGetLayerState, and the byte pointer
    /// identifies the layer.
    /// </summary>
    internal static short GetLayerState(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, byte* layhandle, sbyte* on, sbyte* frozen, sbyte* vpfrozen, sbyte* locked)
    {
        return adGetLayerState(handle, layhandle, on, frozen, vpfrozen, locked);
    }

    internal static short GetLayer(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, adlaystru* adlay)
    {
        return adGetLayer(handle, adlay);
    }

    /// <summary>
    /// Returns adNumLayers' int for handle without adjustment.
    /// </summary>
    internal static int CountLayers(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle)
    {
        return adNumLayers(handle);
    }

    internal static short StartLayerGet(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle)
    {
        return adStartLayerGet(handle);
    }

    /// <summary>
    /// Passes numClasses alongside the classes pointer, so the count must match the array it
    /// describes.
    /// </summary>
    internal static void* CreateNewFile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, a.ei* stockobjhandle, adclassstru* classes, short numClasses, short version)
    {
        return adNewFile(stockobjhandle, classes, numClasses, version);
    }

    /// <summary>
    /// All eight arguments after self reach adSaveFile in the same order and unchanged.
    /// </summary>
    internal static short SaveFile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, void* name, sbyte filetype, short version, short dxfnegz, short dxfdecprec, short dxfwritezeroes, sbyte r12dxfvbls)
    {
        return adSaveFile(handle, name, filetype, version, dxfnegz, dxfdecprec, dxfwritezeroes, r12dxfvbls);
    }

    /// <summary>
    /// Returns adEntityList's sbyte pointer for the block given by whichblk.
    /// </summary>
    internal static sbyte* GetEntityList(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* self, void* handle, byte* whichblk)
    {
        return adEntityList(handle, whichblk);
    }
}
