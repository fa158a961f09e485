/*
 * Thin helpers over native memory for a DXF loader and saver. They map code pages, add table
 * records, read and grow typed arrays, tear down tree nodes, and route entities to the block that
 * owns them. Each array is three 32-bit words: begin, end, and the capacity limit that forces a
 * grow when end reaches it. A count is end minus begin divided by the element size. Reset helpers
 * keep the buffer and move end back to begin, while Free helpers release the buffer and zero all
 * three words.
 */
using System.Runtime.InteropServices;
using devDept.Eyeshot.Entities;
using SymerixOpenDWG.OpenDwgEyeshotImpl;

internal partial class Module1
{
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool APDXFAcadCp2Ansi(short AcadCp, uint* AnsiCp)
  {
    // Zero is the "no mapping" result: it is still written through AnsiCp, so the caller must
    // check the return value before using the output.
    uint mapped = AcadCpToAnsiCp(AcadCp);
    *AnsiCp = mapped;
    return mapped != 0U;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool APDXFAnsiCp2Acad(uint AnsiCp, short* AcadCp)
  {
    // Same contract as the reverse mapping: the output is always written, and a zero result makes
    // the call return false.
    short mapped = AnsiCpToAcadCp(AnsiCp);
    *AcadCp = mapped;
    return mapped != 0;
  }

  /// <summary>
  /// Registers ExitCallback through _atexit_m so it runs during exit processing, not at a point
  /// this code chooses.
  /// </summary>
  internal static unsafe void RegisterExitHandler() => _atexit_m((delegate*<void>) &ExitCallback);

  internal static void HandleShortCode(short A_0)
  {
  }

  /// <summary>
  /// The double vector lives 4 bytes into the handle, so this and the four Free helpers below pass
  /// that inner address rather than the wrapper itself.
  /// </summary>
  internal static unsafe void ReleaseDoubleBuffer(EntHdlT* b) => FreeDoubleVector((NativeStd.DoubleVector*) ((byte*) b + 4));

  internal static unsafe void FreeSplineCtrlPoints(PolyVertexT* b) => FreeSplineCtrlVector2((NativeStd.SplineCtrlVector*) ((byte*) b + 4));

  internal static unsafe void FreeSplineFitPoints(SplineFitPtT* b) => FreeSplineFitVector2((NativeStd.SplineFitVector*) ((byte*) b + 4));

  internal static unsafe void FreeLwPoints(PLVertexT* b) => FreeLwVector2((NativeStd.LwVector*) ((byte*) b + 4));

  internal static unsafe void FreeHatchDefLines(HatchPtSetT* b) => FreeHatchVector2((NativeStd.HatchVector*) ((byte*) b + 4));

  /// <summary>
  /// Forwards to ReadInsertCore with zero for both extra arguments; callers needing other values
  /// must call ReadInsertCore directly.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ReadInsertEntity(dxf.CDXFLoader* b, dxf.DXFLCEntityDesc* entityDesc, adinsertstru* insert) => ReadInsertCore(b, 0, entityDesc, insert, 0);

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool CheckEntityValid(dxf.CDXFLoader* b, ATL.ComPtr* A_0)
  {
    // A_0 is an output: it receives a copy of the COM pointer held 8 bytes into the loader, and
    // the result reports whether that copy is non-null.
    CopyComPtr(A_0, (ATL.ComPtr*) ((byte*) b + 8));
    return !IsComPtrNull((ATL.ComPtrBase*) A_0);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsSaveEnabled(dxf.CDXFSaver* b) => ((sbyte*) b)[28] != (sbyte) 0;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool SaveLinetype(dxf.CDXFSaver* b, LinetypeRecord* linetype)
  {
    // The object handle is generated into the record 2968 bytes in before AddLinetype runs, so the
    // stored record already carries its handle.
    GenerateObjectHandle(*(int*) ((byte*) b + 12), (byte*) linetype + 2968);
    return AddLinetype(*(int*) ((byte*) b + 12), linetype) != 0;
  }

  internal static unsafe void DisposeEntityState(NativeStd.EntityState* b) => ReleaseComPtr((ATL.ComPtr*) b);

  internal static unsafe void WriteShapeTable(dxf.CDXFSaver* b, ShapefileTable* shapeTable) => SetShapeFileDefaults(shapeTable);

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TryWriteShapeTableEntry(dxf.CDXFSaver* b, ShapefileTable* shapeTable)
  {
    // The handle slot sits 1072 bytes into the table record. It is filled before AddShapeFile so
    // that RegisterShapeFile can use the same handle afterwards.
    ShapefileTable* shapefileTablePtr = (ShapefileTable*) ((byte*) shapeTable + 1072);
    GenerateObjectHandle(*(int*) ((byte*) b + 12), (byte*) shapefileTablePtr);
    // A failed add returns early, so a shape file that was not added is never registered.
    if (AddShapeFile(*(int*) ((byte*) b + 12), shapeTable) == 0)
      return false;
    RegisterShapeFile(*(int*) ((byte*) b + 12), (byte*) shapefileTablePtr, shapeTable);
    return true;
  }

  internal static unsafe sbyte* CreateEntityBuffer(dxf.CDXFSaver* b, ATL.ComPtr* A_0)
  {
    // A null COM pointer yields null before anything is allocated, so callers see the same result
    // for "nothing to write" and "allocation failed".
    if (IsComPtrNull((ATL.ComPtrBase*) A_0))
      return (sbyte*) null;
    // The 4096-byte buffer is returned to the caller, who then owns it. The blob is filled in
    // three steps: StartBlob, WriteBlobData, then EndBlob.
    sbyte* xdata = AllocateXData(4096);
    if (xdata == null)
      return (sbyte*) null;
    BlobControl* pBlob = StartBlob(xdata);
    WriteBlobData(pBlob, GetComInterface((ATL.ComPtrBase*) A_0));
    EndBlob(pBlob);
    return xdata;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ConvertAnsiToAcadCp(dxf.CDXFSaver* b, uint AnsiCp, short* AcadCp) => Module1.APDXFAnsiCp2Acad(AnsiCp, AcadCp);

  internal static unsafe void ClearEntityList(NativeStd.EntityList* b) => FreeEntityList(b);

  internal static unsafe void ResetEntityList(NativeStd.EntityList* b)
  {
    // Destroys the elements and then sets end back to begin. The allocation and its capacity stay,
    // so later appends reuse the same memory.
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void ClearAttribList(NativeStd.AttribList* b) => FreeAttribList(b);

  internal static unsafe void ResetAttribList(NativeStd.AttribList* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void AppendPointer(NativeStd.PointerList* b, void** _Val)
  {
    // Snapshot of end before any growth. It is used both for the aliasing test and for the
    // full-capacity test against the word at offset 8.
    uint end = (uint) *(int*) ((byte*) b + 4);
    int inside;
    // Checks whether _Val points into this list's own storage, in the range from begin up to but
    // not including end.
    if (!((uint) _Val >= end) && !((uint) *(int*) b > (uint) _Val))
      inside = 1;
    else
      inside = 0;
    if (inside != 0)
    {
      // The element index is taken before GrowPointerList can reallocate. The source is then
      // rebuilt from the new begin, so a value read from the list's own storage is not read from
      // freed memory. Example: begin 0x1000 and _Val 0x100C give index 3.
      int index = (int) _Val - *(int*) b >> 2;
      // At full capacity the list grows by one element first. After that the word at offset 4 is a
      // valid slot to construct into.
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowPointerList(b, 1U);
      void** source = (void**) (index * 4 + *(int*) b);
      void** target = (void**) *(int*) ((byte*) b + 4);
      bool constructed = false;
      try
      {
        // Copies one 32-bit pointer value into the new end slot, then advances end by 4 bytes, one
        // element.
        if (target != null)
          *(int*) target = *(int*) source;
        constructed = true;
      }
      finally
      {
        if (!constructed)
          Module1.delete((void*) target, (void*) target);
      }
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 4;
    }
    else
    {
      // The value lies outside the storage, so it can be read directly from _Val after growing.
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowPointerList(b, 1U);
      void** target = (void**) *(int*) ((byte*) b + 4);
      bool constructed = false;
      try
      {
        if (target != null)
          *(int*) target = *(int*) _Val;
        constructed = true;
      }
      finally
      {
        if (!constructed)
          Module1.delete((void*) target, (void*) target);
      }
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 4;
    }
  }

  internal static unsafe void ClearPointerList(NativeStd.PointerList* b) => FreePointerList(b);

  internal static unsafe void InsertPointer(NativeStd.PointerList* b, void** _Val)
  {
    // Same append logic as AppendPointer: when _Val points inside the list it is re-derived by
    // index after growth, and the value always goes at the end.
    uint end = (uint) *(int*) ((byte*) b + 4);
    int inside;
    if (!((uint) _Val >= end) && !((uint) *(int*) b > (uint) _Val))
      inside = 1;
    else
      inside = 0;
    if (inside != 0)
    {
      int index = (int) _Val - *(int*) b >> 2;
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowPointerList(b, 1U);
      void** source = (void**) (index * 4 + *(int*) b);
      void** target = (void**) *(int*) ((byte*) b + 4);
      bool constructed = false;
      try
      {
        if (target != null)
          *(int*) target = *(int*) source;
        constructed = true;
      }
      finally
      {
        if (!constructed)
          Module1.delete((void*) target, (void*) target);
      }
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 4;
    }
    else
    {
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowPointerList(b, 1U);
      void** target = (void**) *(int*) ((byte*) b + 4);
      if (target != null)
        *(int*) target = *(int*) _Val;
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 4;
    }
  }

  /// <summary>
  /// Drops the last element by moving end back 4 bytes. Nothing checks for an empty list, so the
  /// caller must ensure at least one element.
  /// </summary>
  internal static unsafe void PopPointer(NativeStd.PointerList* b) => *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) - 4;

  internal static unsafe void ClearHandleList(NativeStd.HandleList* b) => FreeHandleList(b);

  internal static unsafe PointArray* CreatePointArray(PointArray* b, uint n)
  {
    *(sbyte*) b = (sbyte) 1;
    uint byteCount;
    // 536870911 is the largest count whose size in 8-byte points still fits in 32 bits. Larger
    // counts request uint.MaxValue bytes instead of a wrapped small size. Example: n = 3 gives 24
    // bytes.
    if (n <= 536870911U)
      byteCount = n << 3;
    else
      byteCount = uint.MaxValue;
    Gdiplus.PointF* points = (Gdiplus.PointF*) AllocateRaw(byteCount);
    Gdiplus.PointF* result;
    bool zeroed = false;
    try
    {
      if (points != null)
      {
        byte* cursor = (byte*) points;
        // Zero-fills n points, 8 bytes each (Y at +4, X at +0). When n is 0, remaining starts at
        // -1 and the loop body never runs.
        int remaining = (int) n - 1;
        if (remaining >= 0)
        {
          do
          {
            *(float*) (cursor + 4) = 0f;
            *(float*) cursor = 0f;
            cursor += 8;
            --remaining;
          }
          while (remaining >= 0);
        }
        result = points;
      }
      else
        result = (Gdiplus.PointF*) null;
      // The flag is set only after the fill completes, so the finally block frees the memory only
      // if an exception left it unset.
      zeroed = true;
    }
    finally
    {
      if (!zeroed)
        FreeRaw((void*) points);
    }
    *(int*) ((byte*) b + 4) = (int) result;
    return b;
  }

  internal static unsafe void DisposePointArray(PointArray* b)
  {
    // Frees only owned storage, but always clears the pointer, so a second dispose does not free
    // the block again.
    if (*(sbyte*) b != (sbyte) 0)
      FreeRaw((void*) *(int*) ((byte*) b + 4));
    *(int*) ((byte*) b + 4) = 0;
  }

  /// <summary>
  /// This wrapper holds a pointer to its list at offset 4 instead of embedding the list, so it is
  /// dereferenced first.
  /// </summary>
  internal static unsafe void ResetEntityArray(EntityArray* b) => ResetEntityList((NativeStd.EntityList*) *(int*) ((byte*) b + 4));

  internal static unsafe void AddVertexEntry(EntityArray* b, advertexstru* t) => PushVertex((NativeStd.EntityList*) *(int*) ((byte*) b + 4), t);

  internal static unsafe uint GetEntityCount(EntityArray* b)
  {
    NativeStd.EntityList* list = (NativeStd.EntityList*) *(int*) ((byte*) b + 4);
    // Elements are 88 bytes each. Example: begin 0x2000 and end 0x20B0 give 176 / 88 = 2 entries.
    return (uint) ((*(int*) ((byte*) list + 4) - *(int*) list) / 88 /* 0x58 */);
  }

  internal static unsafe void ResetDoubleBuffer(EntHdlT* b) => ResetDoubleVector((NativeStd.DoubleVector*) ((byte*) b + 4));

  internal static unsafe void AddDouble(EntHdlT* b, double* t) => PushBackDouble((NativeStd.DoubleVector*) ((byte*) b + 4), t);

  /// <summary>
  /// Count of 8-byte doubles. Example: begin 0x1000 and end 0x1018 give 24 &gt;&gt; 3 = 3.
  /// </summary>
  internal static unsafe uint GetDoubleCount(EntHdlT* b) => (uint) (*(int*) ((byte*) b + 4 + 4) - *(int*) ((byte*) b + 4) >> 3);

  /// <summary>
  /// Plain pointer arithmetic with no bounds check, so idx must be below GetDoubleCount. The Ref
  /// variant below computes exactly the same address.
  /// </summary>
  internal static unsafe double* GetDoubleAt(EntHdlT* b, uint idx) => (double*) ((int) (idx * 8U) + *(int*) ((byte*) b + 4));

  internal static unsafe double* GetDoubleRef(EntHdlT* b, uint idx) => (double*) ((int) (idx * 8U) + *(int*) ((byte*) b + 4));

  internal static unsafe void FreeDoubleStorage(NativeStd.DoubleVector* b) => FreeDoubleVector(b);

  internal static unsafe void ResetSplineCtrlPoints(PolyVertexT* b) => ResetSplineCtrlVector((NativeStd.SplineCtrlVector*) ((byte*) b + 4));

  internal static unsafe void AddSplineCtrlPoint(PolyVertexT* b, dxf.AD_SPLINE_CTLPT* t) => PushBackSplineCtrlPoint((NativeStd.SplineCtrlVector*) ((byte*) b + 4), t);

  /// <summary>
  /// Control points are 32 bytes each, hence the shift by 5. The accessors below scale idx by the
  /// same stride and also skip bounds checks.
  /// </summary>
  internal static unsafe uint GetSplineCtrlPointCount(PolyVertexT* b) => (uint) (*(int*) ((byte*) b + 4 + 4) - *(int*) ((byte*) b + 4) >> 5);

  internal static unsafe dxf.AD_SPLINE_CTLPT* GetSplineCtrlPointAt(PolyVertexT* b, uint idx) => (dxf.AD_SPLINE_CTLPT*) ((int) (idx * 32U /* 0x20 */) + *(int*) ((byte*) b + 4));

  internal static unsafe dxf.AD_SPLINE_CTLPT* GetSplineCtrlPointRef(PolyVertexT* b, uint idx) => (dxf.AD_SPLINE_CTLPT*) ((int) (idx * 32U /* 0x20 */) + *(int*) ((byte*) b + 4));

  internal static unsafe void FreeSplineCtrlVector(NativeStd.SplineCtrlVector* b) => FreeSplineCtrlVector2(b);

  internal static unsafe void ResetSplineFitPoints(SplineFitPtT* b) => ResetSplineFitVector((NativeStd.SplineFitVector*) ((byte*) b + 4));

  internal static unsafe void AddSplineFitPoint(SplineFitPtT* b, dxf.AD_SPLINE_FITPT* t) => PushBackSplineFitPoint((NativeStd.SplineFitVector*) ((byte*) b + 4), t);

  /// <summary>
  /// Fit points are 24 bytes each. That is not a power of two, so this count divides instead of
  /// shifting.
  /// </summary>
  internal static unsafe uint GetSplineFitPointCount(SplineFitPtT* b) => (uint) ((*(int*) ((byte*) b + 4 + 4) - *(int*) ((byte*) b + 4)) / 24);

  internal static unsafe dxf.AD_SPLINE_FITPT* GetSplineFitPointAt(SplineFitPtT* b, uint idx) => (dxf.AD_SPLINE_FITPT*) ((int) (idx * 24U) + *(int*) ((byte*) b + 4));

  internal static unsafe dxf.AD_SPLINE_FITPT* GetSplineFitPointRef(SplineFitPtT* b, uint idx) => (dxf.AD_SPLINE_FITPT*) ((int) (idx * 24U) + *(int*) ((byte*) b + 4));

  internal static unsafe void FreeSplineFitVector(NativeStd.SplineFitVector* b) => FreeSplineFitVector2(b);

  internal static unsafe void ResetLwPoints(PLVertexT* b) => ResetLwVector((NativeStd.LwVector*) ((byte*) b + 4));

  internal static unsafe void AddLwPoint(PLVertexT* b, dxf.AD_LWPOINT* t) => PushBackLwPoint((NativeStd.LwVector*) ((byte*) b + 4), t);

  /// <summary>
  /// Lightweight polyline points are 16 bytes each, hence the shift by 4.
  /// </summary>
  internal static unsafe uint GetLwPointCount(PLVertexT* b) => (uint) (*(int*) ((byte*) b + 4 + 4) - *(int*) ((byte*) b + 4) >> 4);

  internal static unsafe dxf.AD_LWPOINT* GetLwPointAt(PLVertexT* b, uint idx) => (dxf.AD_LWPOINT*) ((int) (idx * 16U /* 0x10 */) + *(int*) ((byte*) b + 4));

  internal static unsafe dxf.AD_LWPOINT* GetLwPointRef(PLVertexT* b, uint idx) => (dxf.AD_LWPOINT*) ((int) (idx * 16U /* 0x10 */) + *(int*) ((byte*) b + 4));

  internal static unsafe void FreeLwVector(NativeStd.LwVector* b) => FreeLwVector2(b);

  internal static unsafe void ResetHatchDefLines(HatchPtSetT* b) => ResetHatchVector((NativeStd.HatchVector*) ((byte*) b + 4));

  internal static unsafe void AddHatchDefLine(HatchPtSetT* b, dxf.AD_HATCH_DEFLINE* t) => PushBackHatchDefLine((NativeStd.HatchVector*) ((byte*) b + 4), t);

  /// <summary>
  /// Hatch definition lines are 40 bytes each. Example: a 120-byte span gives 3 lines.
  /// </summary>
  internal static unsafe uint GetHatchDefLineCount(HatchPtSetT* b) => (uint) ((*(int*) ((byte*) b + 4 + 4) - *(int*) ((byte*) b + 4)) / 40);

  internal static unsafe dxf.AD_HATCH_DEFLINE* GetHatchDefLineAt(HatchPtSetT* b, uint idx) => (dxf.AD_HATCH_DEFLINE*) ((int) (idx * 40U /* 0x28 */) + *(int*) ((byte*) b + 4));

  internal static unsafe dxf.AD_HATCH_DEFLINE* GetHatchDefLineRef(HatchPtSetT* b, uint idx) => (dxf.AD_HATCH_DEFLINE*) ((int) (idx * 40U /* 0x28 */) + *(int*) ((byte*) b + 4));

  internal static unsafe void FreeHatchVector(NativeStd.HatchVector* b) => FreeHatchVector2(b);

  /// <summary>
  /// Like the entity array, the attribute wrapper holds a pointer to its list at offset 4.
  /// </summary>
  internal static unsafe void ResetAttribRecords(attlistT* b) => ResetAttribList((NativeStd.AttribList*) *(int*) ((byte*) b + 4));

  internal static unsafe void AddAttribRecord(attlistT* b, adattribstru* t) => PushAttrib((NativeStd.AttribList*) *(int*) ((byte*) b + 4), t);

  internal static unsafe uint GetAttribRecordCount(attlistT* b)
  {
    NativeStd.AttribList* list = (NativeStd.AttribList*) *(int*) ((byte*) b + 4);
    // Attribute records are 2664 bytes each, so a one-record list spans 2664 bytes from begin to
    // end.
    return (uint) ((*(int*) ((byte*) list + 4) - *(int*) list) / 2664 /* 0xA68 */);
  }

  internal static unsafe void FreeBlockStorage(NativeStd.BlockStorage* b) => Module1.delete((void*) *(int*) b);

  internal static unsafe void FreeRecordStorage(NativeStd.RecordStorage* b) => Module1.delete((void*) *(int*) b);

  internal static unsafe void FreeEntityList(NativeStd.EntityList* b)
  {
    // A null begin means nothing was ever allocated or it was already freed, so repeated calls
    // return here.
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    // Elements are destroyed before their block is deleted. All three words are then zeroed so the
    // list reads as empty with no capacity.
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void FreeAttribList(NativeStd.AttribList* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void FreePointerList(NativeStd.PointerList* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void FreeHandleList(NativeStd.HandleList* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void PushBackDouble(NativeStd.DoubleVector* b, double* _Val)
  {
    // Same aliasing rule as AppendPointer, at double stride: an index into the vector is stored
    // before growth and turned back into an address afterwards.
    uint end = (uint) *(int*) ((byte*) b + 4);
    int inside;
    if (!((uint) _Val >= end) && !((uint) *(int*) b > (uint) _Val))
      inside = 1;
    else
      inside = 0;
    if (inside != 0)
    {
      // Example: begin 0x3000 and _Val 0x3010 give index 2, which is re-read from the new begin if
      // GrowDoubleVector moves the storage.
      int index = (int) _Val - *(int*) b >> 3;
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowDoubleVector(b, 1U);
      double* source = (double*) (index * 8 + *(int*) b);
      double* target = (double*) *(int*) ((byte*) b + 4);
      bool constructed = false;
      try
      {
        if (target != null)
          *target = *source;
        constructed = true;
      }
      finally
      {
        if (!constructed)
          Module1.delete((void*) target, (void*) target);
      }
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 8;
    }
    else
    {
      if ((int) end == *(int*) ((byte*) b + 8))
        GrowDoubleVector(b, 1U);
      double* target = (double*) *(int*) ((byte*) b + 4);
      if (target != null)
        *target = *_Val;
      *(int*) ((byte*) b + 4) = *(int*) ((byte*) b + 4) + 8;
    }
  }

  /// <summary>
  /// Reset keeps capacity; FreeDoubleVector below releases it.
  /// </summary>
  internal static unsafe void ResetDoubleVector(NativeStd.DoubleVector* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void FreeDoubleVector(NativeStd.DoubleVector* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void ResetSplineCtrlVector(NativeStd.SplineCtrlVector* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void FreeSplineCtrlVector2(NativeStd.SplineCtrlVector* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void ResetSplineFitVector(NativeStd.SplineFitVector* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void FreeSplineFitVector2(NativeStd.SplineFitVector* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void ResetLwVector(NativeStd.LwVector* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void FreeLwVector2(NativeStd.LwVector* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe void ResetHatchVector(NativeStd.HatchVector* b)
  {
    DestroyRange((NativeStd._Container_base0*) b);
    *(int*) ((byte*) b + 4) = *(int*) b;
  }

  internal static unsafe void FreeHatchVector2(NativeStd.HatchVector* b)
  {
    if (*(int*) b == 0)
      return;
    DestroyRange((NativeStd._Container_base0*) b);
    Module1.delete((void*) *(int*) b);
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) ((byte*) b + 8) = 0;
  }

  internal static unsafe NativeStd.TreeIterator* InitTreeIterator(NativeStd.TreeIterator* b, NativeStd.TreeNode* _Pnode, NativeStd.TreeNodeList* _Plist)
  {
    *(int*) b = (int) _Pnode;
    return b;
  }

  internal static unsafe NativeStd.MapIterator* InitTreeIteratorAlt(NativeStd.MapIterator* b, NativeStd.MapNode* _Pnode, NativeStd.MapNodeList* _Plist)
  {
    *(int*) b = (int) _Pnode;
    return b;
  }

  internal static unsafe void DestroyTreeNodes(NativeStd.TreeContainer* b, NativeStd.TreeNode* _Rootnode)
  {
    NativeStd.TreeNode* node = _Rootnode;
    // A nonzero byte at offset 13 marks a sentinel node, where the walk stops.
    if (*((sbyte*) _Rootnode + 13) != (sbyte) 0)
      return;
    do
    {
      // Recurses into the subtree linked at offset 8, then follows the link at offset 0 in the
      // loop. Only one side uses the call stack, and each node is deleted after both links have
      // been read.
      Module1.DestroyTreeNodes(b, (NativeStd.TreeNode*) *(int*) ((byte*) node + 8));
      node = (NativeStd.TreeNode*) *(int*) node;
      Module1.delete((void*) _Rootnode);
      _Rootnode = node;
    }
    while (*((sbyte*) node + 13) == (sbyte) 0);
  }

  internal static unsafe NativeStd.MapHolder* InitMapContainer(NativeStd.MapHolder* b, NativeStd.MapAllocator* allocator)
  {
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) b = (int) Module1.CreateMapHead(b);
    return b;
  }

  internal static unsafe void DestroyMapNodes(NativeStd.MapContainer* b, NativeStd.MapNode* _Rootnode)
  {
    NativeStd.MapNode* node = _Rootnode;
    if (*((sbyte*) _Rootnode + 13) != (sbyte) 0)
      return;
    do
    {
      Module1.DestroyMapNodes(b, (NativeStd.MapNode*) *(int*) ((byte*) node + 8));
      node = (NativeStd.MapNode*) *(int*) node;
      // Map nodes hold a COM pointer 16 bytes in. It is released before the node memory is
      // deleted, so each reference is dropped exactly once.
      NativeStd.EntityState* state = (NativeStd.EntityState*) ((byte*) _Rootnode + 16);
      ReleaseComPtr((ATL.ComPtr*) state);
      Module1.delete((void*) _Rootnode);
      _Rootnode = node;
    }
    while (*((sbyte*) node + 13) == (sbyte) 0);
  }

  internal static unsafe NativeStd.SetHolder* InitSetContainer(NativeStd.SetHolder* b, NativeStd.SetAllocator* allocator)
  {
    *(int*) b = 0;
    *(int*) ((byte*) b + 4) = 0;
    *(int*) b = (int) Module1.CreateSetHead(b);
    return b;
  }

  internal static unsafe NativeStd.TreeNode* AllocateTreeNodes(uint _Count, NativeStd.TreeNode* __unnamed001)
  {
    void* ptr = (void*) null;
    if (_Count != 0U)
    {
      // 153391689 is the largest count for which count * 28 fits in 32 bits. Larger counts leave
      // ptr null and end in ThrowLengthError. A count of 0 returns null without allocating.
      if (153391689U >= _Count)
        ptr = Module1.@new(_Count * 28U);
      if (ptr == null)
      {
        ThrowLengthError();
        return (NativeStd.TreeNode*) null;
      }
    }
    return (NativeStd.TreeNode*) ptr;
  }

  internal static unsafe NativeStd.MapNode* AllocateMapNodes(uint _Count, NativeStd.MapNode* __unnamed001)
  {
    void* ptr = (void*) null;
    if (_Count != 0U)
    {
      // The same guard for 24-byte nodes: 178956970 * 24 is just under 2^32.
      if (178956970U >= _Count)
        ptr = Module1.@new(_Count * 24U);
      if (ptr == null)
      {
        ThrowLengthError();
        return (NativeStd.MapNode*) null;
      }
    }
    return (NativeStd.MapNode*) ptr;
  }

  internal static unsafe void** CopyPointers(
    void** _First,
    void** _Last,
    void** _Dest,
    NativeStd.PointerAllocator* __unnamed003,
    void** __unnamed004,
    NativeStd._Scalar_ptr_iterator_tag __unnamed005)
  {
    // The byte length is rounded down to whole 4-byte elements. memmove tolerates overlapping
    // ranges, and the result points one past the last copied element.
    uint byteCount = (uint) (int) ((((byte*) _Last - (byte*) _First) >> 2) * 4);
    return (void**) ((byte*) memmove((void*) _Dest, (void*) _First, byteCount) + (int) byteCount);
  }

  internal static unsafe double* CopyDoubles(
    double* _First,
    double* _Last,
    double* _Dest,
    NativeStd.DoubleAllocator* __unnamed003,
    double* __unnamed004,
    NativeStd._Scalar_ptr_iterator_tag __unnamed005)
  {
    // Same as CopyPointers at 8-byte stride. Example: a 24-byte range copies 3 doubles and returns
    // _Dest + 3.
    uint byteCount = (uint) (int) ((((byte*) _Last - (byte*) _First) >> 3) * 8);
    return (double*) ((byte*) memmove((void*) _Dest, (void*) _First, byteCount) + (int) byteCount);
  }

  internal static unsafe void delete(void* A_0, void* A_1)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsHandleValid(dxf.ADOBJHANDLE* b)
  {
    int num;
    // A handle counts as set when any of its eight bytes is nonzero, and as unset only when all
    // eight are zero.
    if (((sbyte*) b)[7] == (sbyte) 0 && ((sbyte*) b)[6] == (sbyte) 0 && ((sbyte*) b)[5] == (sbyte) 0 && ((sbyte*) b)[4] == (sbyte) 0 && ((sbyte*) b)[3] == (sbyte) 0 && ((sbyte*) b)[2] == (sbyte) 0 && ((sbyte*) b)[1] == (sbyte) 0 && ((sbyte*) b)[0] == (sbyte) 0)
      num = 0;
    else
      num = 1;
    return num != 0;
  }

  internal static unsafe void DeleteGraphicsPath(Gdiplus.GraphicsPath* b) => Module1.GdipDeletePath(*(int*) b);

  internal static unsafe Gdiplus.Status AddPathLine(
    Gdiplus.GraphicsPath* b,
    Gdiplus.PointF* pt1,
    Gdiplus.PointF* pt2)
  {
    float x1 = pt1->X;
    float y1 = pt1->Y;
    float x2 = pt2->X;
    float y2 = pt2->Y;
    // The path handle at offset 0 is passed to GdipAddPathLine with the four coordinates unpacked
    // from the two points.
    Gdiplus.Status gdipStatus = Module1.GdipAddPathLine(*(int*) b, x1, y1, x2, y2);
    Gdiplus.Status result;
    // A failure status is also stored at offset 4 as the path's last status, so later checks can
    // see it; success leaves that field unchanged.
    if (gdipStatus != 0)
    {
      *(int*) ((byte*) b + 4) = (int) gdipStatus;
      result = gdipStatus;
    }
    else
      result = Gdiplus.Status.Ok;
    return result;
  }

  internal static int _AfxInitManaged() => 0;

  internal static unsafe void FreeRawBlock(void* p) => Module1.delete(p);

  internal static unsafe void RegisterCleanupHook() => _atexit_m((delegate*<void>) &CleanupCallback);

  internal static unsafe void FreeAllocatedBuffer(NativeStd.AllocatedBuffer* b)
  {
    // A zero value at offset 4 means no buffer, so nothing is freed.
    uint buffer = (uint) *(int*) ((byte*) b + 4);
    if (buffer == 0U)
      return;
    Module1.FreeBuffer(buffer);
  }

  internal static unsafe NativeStd.SharedPointer* MoveSharedPointer(NativeStd.SharedPointer* b, NativeStd.SharedPointer* _Right)
  {
    *(int*) b = 0;
    // The destination is emptied first and then swapped with _Right. _Right ends up holding the
    // zeros and b takes its pointer and count, so exactly one of the two refers to the object.
    int* refCount = (int*) ((byte*) b + 4);
    *refCount = 0;
    // For a self-move the swap is skipped, which leaves b emptied.
    if (b != _Right)
    {
      int previousCount = *refCount;
      *refCount = *(int*) ((byte*) _Right + 4);
      *(int*) ((byte*) _Right + 4) = previousCount;
      int previousPointer = *(int*) b;
      *(int*) b = *(int*) _Right;
      *(int*) _Right = previousPointer;
    }
    return b;
  }

  internal static unsafe void VisitLayer(IEntityVisitor* b, EntityLayer* layer)
  {
  }

  internal static unsafe void VisitBlockHeader(IEntityVisitor* b, EntityBlockHeader* blockHeader)
  {
  }

  internal static unsafe void VisitShapeFile(IEntityVisitor* b, EntityShapeFile* shapeFile)
  {
  }

  internal static unsafe void VisitDimStyle(IEntityVisitor* b, EntityDimStyle* dimStyle)
  {
  }

  internal static unsafe void VisitObj(IEntityVisitor* b, EntityObj* obj)
  {
  }

  internal static unsafe void VisitLineType(IEntityVisitor* b, EntityLineType* lineType)
  {
  }

  internal static unsafe void VisitBlob(IEntityVisitor* b, EntityBlob* blob)
  {
  }

  /// <summary>
  /// Returns the address of a flag byte at a fixed offset, 543 here, so callers can read or set it
  /// in place. The other flag getters follow the same pattern with their own offsets.
  /// </summary>
  internal static unsafe byte* GetLayerFlags(EntityLayer* b) => (byte*) b + 543L;

  internal static unsafe byte* GetObjFlags(EntityObj* b) => (byte*) b + 10L;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool AddToInnermostOwner(EntityObj* b, NativeStd.EntityHandle* pEntity)
  {
    // Each object keeps a stack of 8-byte entries 3304 bytes in; the last entry is the most
    // recently opened child.
    NativeStd.BlockEntityList* stack = (NativeStd.BlockEntityList*) ((byte*) b + 3304);
    if ((uint) (*(int*) ((byte*) stack + 4) - *(int*) stack >> 3) > 0U)
    {
      do
      {
        // Address of the last entry: count * 8 + begin - 8. Example: with 3 entries it is begin +
        // 16.
        NativeStd.EntityHandle* top = (NativeStd.EntityHandle*) ((*(int*) ((byte*) stack + 4) - *(int*) stack >> 3) * 8 + *(int*) stack - 8);
        // Descends while the child on top of the stack owns the entity and stops at the first that
        // does not. It also stops at a child whose own stack is empty.
        if (!Module1.OwnsEntity((EntityObj*) *(int*) top, pEntity))
          break;
        b = (EntityObj*) *(int*) top;
        stack = (NativeStd.BlockEntityList*) ((byte*) b + 3304);
      }
      while ((uint) (*(int*) ((byte*) stack + 4) - *(int*) stack >> 3) > 0U);
    }
    // The innermost object reached must itself own the entity. Only then is the entity inserted
    // into that object's list, and the result reports whether that happened.
    bool owns = Module1.OwnsEntity(b, pEntity);
    if (owns)
      Module1.InsertIntoMapList((NativeStd.BlockEntityList*) ((byte*) b + 3304), pEntity);
    return owns;
  }

  internal static unsafe Entity AddEntityToList(EntityObj* b, Entity entity)
  {
    // The target entity list is created on first use, so an object with no entities never
    // allocates one.
    EntityListRoot* root = (EntityListRoot*) ((byte*) b + 3316);
    if ((object) Module1.GetEntityListTarget(root) == null)
      Module1.SetEntityListTarget(root, new devDept.Eyeshot.EntityList());
    ((devDept.Eyeshot.EyeshotDisposableCollection<Entity>) Module1.ReadEntityListTarget(root)).Add(entity);
    return entity;
  }

  internal static unsafe byte* GetBlockHeaderFlags(EntityBlockHeader* b) => (byte*) b + 544L;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TryAddToInnermostOwner(EntityBlockHeader* b, NativeStd.EntityHandle* pEntity)
  {
    // Block headers keep their stack 1612 bytes in. Only the top entry is checked: if it owns the
    // entity, the nested descent continues from there; otherwise, or on an empty stack, the result
    // is false.
    NativeStd.BlockEntityList* stack = (NativeStd.BlockEntityList*) ((byte*) b + 1612);
    if ((uint) (*(int*) ((byte*) stack + 4) - *(int*) stack >> 3) > 0U)
    {
      NativeStd.EntityHandle* top = (NativeStd.EntityHandle*) ((*(int*) ((byte*) stack + 4) - *(int*) stack >> 3) * 8 + *(int*) stack - 8);
      if (Module1.OwnsEntity((EntityObj*) *(int*) top, pEntity))
        return Module1.AddToInnermostOwner((EntityObj*) *(int*) top, pEntity);
    }
    return false;
  }

  internal static unsafe byte* GetShapeFileFlags(EntityShapeFile* b) => (byte*) b + 1080L;

  internal static unsafe byte* GetLineTypeFlags(EntityLineType* b) => (byte*) b + 2976L;

  internal static unsafe byte* GetDimStyleFlags(EntityDimStyle* b) => (byte*) b + 1830L;

  internal static unsafe byte* GetBlobFlags(EntityBlob* b) => (byte*) b + 8L;
}
