internal partial class Module1
{
    /// <summary>
    /// Passes handle, name and thehandle unchanged to adFindBlockheaderByName and returns its short
    /// result. The dwg pointer is never read here, and the same holds for every wrapper down to
    /// GetErrorText.
    /// </summary>
    internal static unsafe short FindBlockheaderByName(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, sbyte* name, byte* thehandle)
    {
        return adFindBlockheaderByName(handle, name, thehandle);
    }

    /// <summary>
    /// The native pointer is returned exactly as adHeaderPointer gives it. Nothing here checks it,
    /// so any null or validity check is up to the caller before it dereferences the HeaderBlock.
    /// </summary>
    internal static unsafe HeaderBlock* GetHeaderPointer(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adHeaderPointer(handle);
    }

    internal static unsafe short AddLinetype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, LinetypeRecord* ltp)
    {
        return adAddLinetype(handle, ltp);
    }

    internal static unsafe void GenerateObjhandle(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, byte* newhandle)
    {
        adGenerateObjhandle(handle, newhandle);
    }

    /// <summary>
    /// This class keeps no state between StartDimstyleGet and GetDimstyle. Any required call order
    /// between them lies entirely in the native functions.
    /// </summary>
    internal static unsafe short GetDimstyle(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, addimstylestru* addimst)
    {
        return adGetDimstyle(handle, addimst);
    }

    internal static unsafe short StartDimstyleGet(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adStartDimstyleGet(handle);
    }

    /// <summary>
    /// AddEntityToList, GetEntity and StartEntityGet all take an sbyte* list pointer, and each one
    /// forwards it untouched.
    /// </summary>
    internal static unsafe short AddEntityToList(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, sbyte* addlist, adenhdstru* adenhd, adenunion* aden)
    {
        return adAddEntityToList(handle, addlist, adenhd, aden);
    }

    internal static unsafe short SeekBlockheader(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, byte* thehandle, adblkhstru* adblkh)
    {
        return adSeekBlockheader(handle, thehandle, adblkh);
    }

    internal static unsafe short AddBlockheader(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, adblkhstru* blkh)
    {
        return adAddBlockheader(handle, blkh);
    }

    /// <summary>
    /// Unlike most wrappers, SetDefaultBlockheader and SetDefaultShapefile take no drawing handle.
    /// Only the record pointer reaches the native call.
    /// </summary>
    internal static unsafe void SetDefaultBlockheader(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, adblkhstru* blkh)
    {
        adSetDefaultBlockheader(blkh);
    }

    internal static unsafe void SetDefaultShapefile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, ShapefileTable* shptb)
    {
        adSetDefaultShapefile(shptb);
    }

    internal static unsafe short AddShapefile(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, ShapefileTable* shptb)
    {
        return adAddShapefile(handle, shptb);
    }

    internal static unsafe short EndBlobWrite(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr)
    {
        return adEndBlobWrite(bcptr);
    }

    internal static unsafe short WriteMtextBlock(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, sbyte* str)
    {
        return adWriteMtextBlock(bcptr, str);
    }

    /// <summary>
    /// The BlobControl* returned here has the same type as the bcptr parameter of the WriteBlob
    /// methods, WriteMtextBlock and EndBlobWrite. The blob parameter's type matches what
    /// CreateBlobEx returns.
    /// </summary>
    internal static unsafe BlobControl* StartBlobWrite(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, sbyte* blob)
    {
        return adStartBlobWrite(blob);
    }

    /// <summary>
    /// chunksize is a short and is forwarded without any range check. Zero or negative values reach
    /// adCreateBlobEx unchanged.
    /// </summary>
    internal static unsafe sbyte* CreateBlobEx(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, short chunksize)
    {
        return adCreateBlobEx(chunksize);
    }

    /// <summary>
    /// Values are passed by pointer, not by value, so the pointed-to memory must stay valid for the
    /// duration of the call.
    /// </summary>
    internal static unsafe short WriteBlobLong(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, int* l)
    {
        return adWriteBlobLong(bcptr, l);
    }

    internal static unsafe short WriteBlobShort(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, short* s)
    {
        return adWriteBlobShort(bcptr, s);
    }

    /// <summary>
    /// WriteBlobDouble, WriteBlob2Double and WriteBlob3Double all take a single double*. This
    /// wrapper does not check how many doubles that pointer reaches.
    /// </summary>
    internal static unsafe short WriteBlob2Double(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, double* d)
    {
        return adWriteBlob2Double(bcptr, d);
    }

    internal static unsafe short WriteBlob3Double(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, double* d)
    {
        return adWriteBlob3Double(bcptr, d);
    }

    internal static unsafe short WriteBlobDouble(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, double* d)
    {
        return adWriteBlobDouble(bcptr, d);
    }

    /// <summary>
    /// ClearError, GetError and GetErrorText take no handle and forward only the arguments shown.
    /// </summary>
    internal static unsafe short ClearError(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg)
    {
        return adErrorClear();
    }

    /// <summary>
    /// SetupDxfRead, SetupDwgRead, ConvertPlinesOnLoad and AcceptR14BetaFiles also pass no handle.
    /// Their native calls receive nothing that ties them to a particular void* handle.
    /// </summary>
    internal static unsafe void SetupDxfRead(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg)
    {
        adSetupDxfRead();
    }

    internal static unsafe void SetupDwgRead(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg)
    {
        adSetupDwgRead();
    }

    internal static unsafe void ConvertPlinesOnLoad(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, short convert)
    {
        adConvertPlinesOnLoad(convert);
    }

    internal static unsafe void AcceptR14BetaFiles(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg)
    {
        adAcceptR14BetaFiles();
    }

    /// <summary>
    /// initerror is handed over as a pointer next to the short return value. This wrapper does not
    /// read the value behind it.
    /// </summary>
    internal static unsafe short InitAd2(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, sbyte* initfilepath, short* initerror)
    {
        return adInitAd2(initfilepath, initerror);
    }

    internal static unsafe void SetDefaultLinetype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, LinetypeRecord* ltp)
    {
        adSetDefaultLinetype(ltp);
    }

    internal static unsafe short ReadBlobByte(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, sbyte* buf)
    {
        return adReadBlobByte(bcptr, buf);
    }

    /// <summary>
    /// The four sbyte flags go to adSetLayerState in the order on, frozen, vpfrozen, locked.
    /// Reordering these parameters would silently swap the layer states.
    /// </summary>
    internal static unsafe short SetLayerState(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, byte* layhandle, sbyte on, sbyte frozen, sbyte vpfrozen, sbyte locked)
    {
        return adSetLayerState(handle, layhandle, on, frozen, vpfrozen, locked);
    }

    internal static unsafe short AddLayer(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, adlaystru* lay)
    {
        return adAddLayer(handle, lay);
    }

    internal static unsafe void SetDefaultLayer(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, adlaystru* lay)
    {
        adSetDefaultLayer(handle, lay);
    }

    internal static unsafe short GetEntity(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, sbyte* list, adenhdstru* adenhd, adenunion* aden)
    {
        return adGetEntity(list, adenhd, aden);
    }

    /// <summary>
    /// This method and the seven Get…Enttype wrappers after it each return a ushort computed from
    /// the handle alone.
    /// </summary>
    internal static unsafe ushort GetLayoutObjtype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adLayoutObjtype(handle);
    }

    internal static unsafe ushort GetRtextEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adRtextEnttype(handle);
    }

    internal static unsafe ushort GetWipeoutEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adWipeoutEnttype(handle);
    }

    internal static unsafe ushort GetArcAlignedTextEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adArcAlignedTextEnttype(handle);
    }

    internal static unsafe ushort GetImageEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adImageEnttype(handle);
    }

    internal static unsafe ushort GetHatchEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adHatchEnttype(handle);
    }

    internal static unsafe ushort GetLwplineEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adLwplineEnttype(handle);
    }

    internal static unsafe ushort GetOle2frameEnttype(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle)
    {
        return adOle2frameEnttype(handle);
    }

    internal static unsafe short ReadMtextBlock(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, BlobControl* bcptr, sbyte* str)
    {
        return adReadMtextBlock(bcptr, str);
    }

    internal static unsafe short StartEntityGet(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, sbyte* list)
    {
        return adStartEntityGet(list);
    }

    /// <summary>
    /// The int result comes from adNumEntities, a name that differs from this wrapper's name.
    /// </summary>
    internal static unsafe int CountEntities(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* handle, byte* theblk)
    {
        return adNumEntities(handle, theblk);
    }

    /// <summary>
    /// Here the drawing handle is named dwghan, while the byte* parameter is called handle, unlike
    /// the naming in the other wrappers.
    /// </summary>
    internal static unsafe short GetBlockHandle(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, void* dwghan, byte* handle, short type)
    {
        return adGetBlockHandle(dwghan, handle, type);
    }

    internal static unsafe short GetError(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg)
    {
        return adError();
    }

    /// <summary>
    /// The short from GetError fits this aderror parameter. The returned sbyte* is passed back
    /// without being copied or converted to a managed string.
    /// </summary>
    internal static unsafe sbyte* GetErrorText(SymerixOpenDWG.OpenDwg32BitImpl.OpenDwg* dwg, short aderror)
    {
        return adErrorStr(aderror);
    }

    internal static unsafe void ReleaseNativeHandle(NativeStd.NativeHandleHolderNz* holder)
    {
        // This reads the 32-bit int stored 4 bytes past the start of holder and reinterprets its
        // bits as uint. For example, a stored -1 becomes 4294967295.
        uint nativeHandle = (uint)(*(int*)((byte*)holder + 4));
        // A zero value is skipped, so cjz is never called with 0.
        if (nativeHandle != 0u)
        {
            cjz(nativeHandle);
        }
    }

    /// <summary>
    /// The body is empty, so calling this has no effect on holder or on any native state.
    /// </summary>
    internal static unsafe void ReleaseEmptyHandle(NativeStd.NativeHandleHolderOa* holder)
    {
    }
}
