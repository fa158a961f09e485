/*
 * Wraps C runtime stream, handle and heap calls, and implements a cached read-only file reader on
 * a raw 288-byte native record addressed by byte offsets. The odiow functions forward to stdio
 * streams. odior_fopen must run first: it allocates the record and one odioblocksize block per
 * slot, then seeks to 0. odior_fseek loads a block through odior_filbuf whenever its target lies
 * outside the active buffer. odior_filbuf picks a slot already holding the block, else a free one,
 * else the least recently used one, stamping it from the shared static counter odiolru;
 * odior_fclose frees the blocks and the record.
 */
using System;

internal unsafe partial class Module1
{
    // Layout of the buffered reader record (32-bit native layout, 288 bytes).
    private const int ReaderPhysicalPos = 0;     // current position of the OS file handle
    private const int ReaderBufferFilePos = 4;   // file position of the active buffer
    private const int ReaderHandle = 8;          // OS file handle
    private const int ReaderBytesLeft = 12;      // bytes left to read in the active buffer
    private const int ReaderBufferBytes = 16;    // valid bytes in the active buffer
    private const int ReaderCursor = 20;         // read pointer into the active buffer
    private const int ReaderBufferBase = 24;     // start of the active buffer
    private const int ReaderEof = 28;            // end-of-file flag
    private const int ReaderActiveSlot = 30;     // index of the active buffer slot

    // Buffer slots follow the header, one every SlotStride bytes.
    private const int SlotStride = 16;
    private const int SlotData = 32;             // block data pointer
    private const int SlotFilePos = 36;          // file position held by the slot, -1 when free
    private const int SlotBytes = 40;            // valid bytes in the slot
    private const int SlotLru = 44;              // last-use counter

    /// <summary>
    /// Gives a 32-bit view of the header at a byte offset; every header access goes through these
    /// helpers so reads and writes match the native layout.
    /// </summary>
    private static int* ReaderIntField(void* reader, int offset)
    {
        return (int*)((byte*)reader + offset);
    }

    private static short* ReaderShortField(void* reader, int offset)
    {
        return (short*)((byte*)reader + offset);
    }

    /// <summary>
    /// Slot fields sit at record + slot * 16 + offset, so SlotData of slot 2 is at byte 2 * 16 + 32
    /// = 64.
    /// </summary>
    private static int* SlotIntField(void* reader, short slot, int offset)
    {
        return (int*)((byte*)reader + slot * SlotStride + offset);
    }

    private static short* SlotShortField(void* reader, short slot, int offset)
    {
        return (short*)((byte*)reader + slot * SlotStride + offset);
    }

    internal static double od_atof(sbyte* @string)
    {
        return atof(@string);
    }

    internal static int odiow_fclose(void* f)
    {
        return fclose((_iobuf*)f);
    }

    internal static void* odiow_fopen(void* path, sbyte* accessmodes)
    {
        _iobuf* file = fopen((sbyte*)path, accessmodes);
        if (file == null)
        {
            return null;
        }
        // A null buffer pointer with size 8192 asks the runtime to allocate the stream buffer
        // itself.
        setvbuf(file, null, 0, 8192u);
        return file;
    }

    internal static int odiow_fputs(sbyte* str, void* f)
    {
        return fputs(str, (_iobuf*)f);
    }

    internal static int odiow_fread(void* buf, uint size, uint num, void* f)
    {
        return (int)fread(buf, size, num, (_iobuf*)f);
    }

    internal static int odiow_fseek(void* f, int offset, int whence)
    {
        return fseek((_iobuf*)f, offset, whence);
    }

    internal static int odiow_ftell(void* f)
    {
        return ftell((_iobuf*)f);
    }

    internal static int odiow_fwrite(void* buf, int size, int count, void* f)
    {
        return (int)fwrite(buf, (uint)size, (uint)count, (_iobuf*)f);
    }

    internal static int odior_ftell(void* f)
    {
        // Logical position is the buffer's file position plus the cursor's distance from the
        // buffer start; a buffer at 4096 with the cursor 10 bytes in gives 4106.
        return *ReaderIntField(f, ReaderCursor) - *ReaderIntField(f, ReaderBufferBase) + *ReaderIntField(f, ReaderBufferFilePos);
    }

    internal static short odior_feof(void* f)
    {
        // Set only by a fill that yields no bytes; odior_fseek clears it before moving.
        return *ReaderShortField(f, ReaderEof);
    }

    internal static int odior_fseek(void* f, int offset, int whence)
    {
        // A relative seek is made absolute with the same sum as odior_ftell; any other whence
        // value is taken as an absolute offset.
        if (whence == 1)
        {
            offset = *ReaderIntField(f, ReaderCursor) - *ReaderIntField(f, ReaderBufferBase) + *ReaderIntField(f, ReaderBufferFilePos) + offset;
        }
        *ReaderShortField(f, ReaderEof) = 0;
        int bufferPos = *ReaderIntField(f, ReaderBufferFilePos);
        // Refills only when the target lies outside [bufferPos, bufferPos + valid bytes); a buffer
        // with 0 valid bytes always refills.
        if (offset < bufferPos || offset >= *(ushort*)ReaderShortField(f, ReaderBufferBytes) + bufferPos)
        {
            *ReaderIntField(f, ReaderBufferFilePos) = odiopositionmask & offset;
            // The buffer position was set to the offset masked by odiopositionmask, so
            // odior_filbuf finds or reads the block at that masked position.
            odior_filbuf((ODIO_FILESTRU*)f);
        }
        // Distance from block start to target; with a buffer at 8192 holding 1000 bytes, seeking
        // to 8200 gives 8 here and 992 bytes left.
        ushort inBuffer = (ushort)(offset - *ReaderIntField(f, ReaderBufferFilePos));
        *ReaderIntField(f, ReaderCursor) = inBuffer + *ReaderIntField(f, ReaderBufferBase);
        *ReaderIntField(f, ReaderBytesLeft) = *(ushort*)ReaderShortField(f, ReaderBufferBytes) - inBuffer;
        // Returns 0 in every case; a seek that loads an empty block shows only through odior_feof.
        return 0;
    }

    internal static void* odior_fopen(void* path)
    {
        // 288 bytes hold the 32-byte header plus the slots at 16 bytes each.
        ODIO_FILESTRU* reader = (ODIO_FILESTRU*)malloc(288u);
        if (reader == null)
        {
            return null;
        }

        // 32768: open in binary mode for reading
        int handle = open((sbyte*)path, 32768);
        *ReaderIntField(reader, ReaderHandle) = handle;
        // Open failed; no blocks exist yet, so only the record is freed.
        if (handle == -1)
        {
            free(reader);
            return null;
        }

        *ReaderIntField(reader, ReaderBytesLeft) = 0;
        *ReaderShortField(reader, ReaderBufferBytes) = 0;
        *ReaderShortField(reader, ReaderEof) = 0;
        *ReaderIntField(reader, ReaderBufferFilePos) = 0;
        *ReaderIntField(reader, ReaderBufferBase) = 0;
        *ReaderIntField(reader, ReaderCursor) = 0;
        *ReaderShortField(reader, ReaderActiveSlot) = -1;
        *ReaderIntField(reader, ReaderPhysicalPos) = 0;

        // Every data pointer is zeroed first so that odior_fclose, called when a later allocation
        // fails, frees only the blocks already allocated.
        for (short slot = 0; slot < odioreadbufs; slot++)
        {
            *SlotIntField(reader, slot, SlotData) = 0;
        }

        // Each slot starts free: file position -1, last-use -1, no bytes.
        for (short slot = 0; slot < odioreadbufs; slot++)
        {
            void* block = malloc((uint)odioblocksize);
            *SlotIntField(reader, slot, SlotData) = (int)block;
            // The failed allocation stored 0, which odior_fclose skips.
            if (block == null)
            {
                odior_fclose(reader);
                return null;
            }
            *SlotShortField(reader, slot, SlotBytes) = 0;
            *SlotIntField(reader, slot, SlotLru) = -1;
            *SlotIntField(reader, slot, SlotFilePos) = -1;
        }

        // Loads the first block; if it yields no bytes, as for an empty file, end-of-file is set
        // and the open is undone.
        odior_fseek(reader, 0, 0);
        if (*ReaderShortField(reader, ReaderEof) != 0)
        {
            odior_fclose(reader);
            return null;
        }
        return reader;
    }

    internal static int odior_fclose(void* f)
    {
        for (short slot = 0; slot < odioreadbufs; slot++)
        {
            // Block pointers are kept as 32-bit ints, so they are cast back before freeing.
            uint data = (uint)(*SlotIntField(f, slot, SlotData));
            if (data != 0u)
            {
                free((void*)data);
            }
            *SlotIntField(f, slot, SlotLru) = -1;
            *SlotShortField(f, slot, SlotBytes) = 0;
            *SlotIntField(f, slot, SlotFilePos) = -1;
        }
        // The handle is closed before the record is freed, and f must not be used after this call.
        short result = (short)close(*ReaderIntField(f, ReaderHandle));
        free(f);
        return result;
    }

    internal static int odior_flength(void* f)
    {
        // Length comes from the OS handle, independent of the cached blocks.
        return _filelength(*ReaderIntField(f, ReaderHandle));
    }

    /// <summary>
    /// Makes the block at ReaderBufferFilePos active, resetting cursor, bytes left, valid bytes and
    /// end-of-file, or returns early with ReaderActiveSlot -1 when no slot is chosen.
    /// </summary>
    internal static void odior_filbuf(ODIO_FILESTRU* f)
    {
        *ReaderShortField(f, ReaderActiveSlot) = -1;
        short slot;

        // Reuse a slot that already holds the wanted file position.
        int wanted = *ReaderIntField(f, ReaderBufferFilePos);
        for (slot = 0; slot < odioreadbufs; slot++)
        {
            // A cache hit activates the slot without I/O and stamps it with the next odiolru
            // value.
            if (*SlotIntField(f, slot, SlotFilePos) == wanted)
            {
                *ReaderIntField(f, ReaderBufferBase) = *SlotIntField(f, slot, SlotData);
                *ReaderIntField(f, ReaderBufferFilePos) = *SlotIntField(f, slot, SlotFilePos);
                ushort slotBytes = (ushort)(*SlotShortField(f, slot, SlotBytes));
                *(ushort*)ReaderShortField(f, ReaderBufferBytes) = slotBytes;
                *ReaderIntField(f, ReaderBytesLeft) = slotBytes;
                *ReaderShortField(f, ReaderEof) = (short)(slotBytes == 0 ? 1 : 0);
                *ReaderIntField(f, ReaderCursor) = *ReaderIntField(f, ReaderBufferBase);
                *SlotIntField(f, slot, SlotLru) = odiolru;
                odiolru = odiolru + 1;
                *ReaderShortField(f, ReaderActiveSlot) = slot;
                return;
            }
        }

        // Otherwise take a free slot.
        short chosen = -1;
        // The first free slot in index order is taken.
        for (slot = 0; slot < odioreadbufs; slot++)
        {
            if (*SlotIntField(f, slot, SlotFilePos) == -1)
            {
                chosen = slot;
                break;
            }
        }

        // Otherwise take the least recently used slot.
        if (chosen < 0)
        {
            int oldest = int.MaxValue;
            for (slot = 0; slot < odioreadbufs; slot++)
            {
                int* lru = SlotIntField(f, slot, SlotLru);
                // Unused negative stamps become 0 so they count as oldest; on ties the strict
                // comparison keeps the lowest slot index.
                if (*lru < 0)
                {
                    *lru = 0;
                }
                if (*lru < oldest)
                {
                    oldest = *lru;
                    chosen = slot;
                }
            }
            // Happens only with no slots; the active buffer fields are left unchanged.
            if (chosen < 0)
            {
                return;
            }
        }

        int handle;
        short bytesRead;
        bool retry = false;
        while (true)
        {
            int position = *ReaderIntField(f, ReaderBufferFilePos);
            handle = *ReaderIntField(f, ReaderHandle);
            // lseek is skipped when the handle already sits at the block, as after sequential
            // fills: a 4096-byte read at 0 leaves the handle at 4096.
            if (*ReaderIntField(f, ReaderPhysicalPos) != position || retry)
            {
                lseek(handle, position, 0);
            }
            // The byte count is truncated to short; -1 marks a read error.
            bytesRead = (short)read(handle, (void*)(*SlotIntField(f, chosen, SlotData)), (uint)odioblocksize);
            *SlotShortField(f, chosen, SlotBytes) = bytesRead;
            if (bytesRead != -1)
            {
                break;
            }
            if (retry)
            {
                // A second failure in a row ends the file here: no bytes, so end-of-file is set below.
                bytesRead = 0;
                *SlotShortField(f, chosen, SlotBytes) = 0;
                break;
            }
            // A failed read is retried once, and the retry always seeks first.
            retry = true;
        }

        // The handle now sits at block position plus bytes read, recorded so the next fill can
        // skip lseek.
        int bufferPos = *ReaderIntField(f, ReaderBufferFilePos);
        *ReaderIntField(f, ReaderPhysicalPos) = bytesRead + bufferPos;
        *SlotIntField(f, chosen, SlotFilePos) = bufferPos;
        *SlotIntField(f, chosen, SlotLru) = odiolru;
        odiolru = odiolru + 1;
        // Fewer bytes than a block occur at file end; zero bytes sets end-of-file.
        int validBytes = *SlotShortField(f, chosen, SlotBytes);
        *ReaderIntField(f, ReaderBytesLeft) = validBytes;
        *ReaderShortField(f, ReaderBufferBytes) = (short)validBytes;
        *ReaderIntField(f, ReaderBufferBase) = *SlotIntField(f, chosen, SlotData);
        *ReaderShortField(f, ReaderEof) = (short)(*ReaderIntField(f, ReaderBytesLeft) == 0 ? 1 : 0);
        *ReaderIntField(f, ReaderCursor) = *ReaderIntField(f, ReaderBufferBase);
        *ReaderShortField(f, ReaderActiveSlot) = chosen;
    }

    internal static int odior_access(void* path, int mode)
    {
        return access((sbyte*)path, mode);
    }

    internal static void* odmem_malloc(int size)
    {
        return malloc((uint)size);
    }

    internal static void odmem_free(void* loc)
    {
        free(loc);
    }

    /// <summary>
    /// Initialization and termination do nothing beyond reporting 1.
    /// </summary>
    internal static short odvm_init()
    {
        return 1;
    }

    internal static short odvm_term()
    {
        return 1;
    }

    /// <summary>
    /// Frees the pointer and reports 1 in every case.
    /// </summary>
    internal static short odvm_free(sbyte* ptr)
    {
        free(ptr);
        return 1;
    }

    internal static sbyte* odvm_malloc(uint num_bytes)
    {
        return (sbyte*)malloc(num_bytes);
    }
}
