/*
 * Provides the low-level helpers the rest of Module1 uses for archive serialization, node-list
 * resets, buffer management, checked arithmetic, error-to-exception mapping, COM string and
 * variant copying, and raw field access on mail, header and debugging objects. Most helpers work
 * on memory directly by adding fixed byte offsets to addresses cast to Int32, so they treat
 * pointers as 4 bytes and depend on the exact field layout of each type. The buffer helpers share
 * one convention: the first word of a buffer object holds the current data pointer, and an inline
 * area starting 4 bytes further in serves requests of up to 128 bytes before the heap is used.
 * Most failures become exceptions through ThrowIfFailed, AfxThrowInvalidArgException or
 * AfxThrowArchiveException, while the *Checked helpers return a status code instead.
 */
using System;
using ATL;
using ATL._ATL_SAFE_ALLOCA_IMPL;
using NodeList2 = NodeList;
using PooledNodeList = NodeList;

internal partial class Module1
{
    #region Helper functions

    /// <summary>
    /// Writes or reads nCount pointer-sized entries as raw 4-byte values. The direction comes from
    /// bit 0 of the archive's flag word at int index 6: clear means storing, as in IsStoring. Only
    /// the pointer values pass through the archive, not the objects they point to.
    /// </summary>
    internal static unsafe void SerializeTimeZonePointers(CArchive* ar, iCalendar.CTimeZone** pElements, int nCount)
    {
        // A null array is rejected only when there is something to transfer. A count of zero with
        // a null pointer passes, and both loops then do nothing.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if ((*((int*)ar + 6) & 1) == 0)
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                // Chunks are capped so the byte count never exceeds 536870911 * 4 = 2147483644,
                // which still fits the Int32 cast used to advance pElements.
                UInt32 nWriteSize = nRemaining < 536870911u ? nRemaining : 536870911u;
                ArchiveWrite(ar, pElements, nWriteSize * 4);
                nRemaining -= nWriteSize;
                pElements = (iCalendar.CTimeZone**)((Int32)(nWriteSize * 4) + (Int32)pElements);
            }
        }
        else
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nReadSize = nRemaining < 536870911u ? nRemaining : 536870911u;
                UInt32 nReaded = nReadSize * 4;
                // A read that returns fewer bytes than requested stops the transfer and raises
                // archive exception cause 3, so no later chunk is read.
                if (ArchiveRead(ar, pElements, nReaded) != nReaded)
                {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                nRemaining -= nReadSize;
                pElements = (iCalendar.CTimeZone**)((Int32)nReaded + (Int32)pElements);
            }
        }
    }

    /// <summary>
    /// Null-checks both arguments, then turns the LocalTimeEquals result into 1 or 0 for callers
    /// that expect an integer flag.
    /// </summary>
    internal static unsafe int LocalTimesEqual(iCalendar.CLocalTime* pElement1, iCalendar.CLocalTime* pElement2)
    {
        if (pElement1 == null || pElement2 == null)
        {
            AfxThrowInvalidArgException();
        }

        if (LocalTimeEquals(pElement1, pElement2))
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Uses the same chunked transfer as SerializeTimeZonePointers, but copies each element as 12
    /// raw bytes.
    /// </summary>
    internal static unsafe void SerializeLocalTimes(CArchive* ar, iCalendar.CLocalTime* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if ((*((int*)ar + 6) & 1) == 0)
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                // A cap of 178956970 elements gives at most 178956970 * 12 = 2147483640 bytes per
                // chunk, which stays inside Int32 range for the pointer advance.
                UInt32 nWriteSize = nRemaining < 178956970u ? nRemaining : 178956970u;
                UInt32 nBytes = 12 * nWriteSize;
                ArchiveWrite(ar, pElements, nBytes);
                nRemaining -= nWriteSize;
                pElements = (iCalendar.CLocalTime*)((Int32)nBytes + (Int32)pElements);
            }
        }
        else
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nReadSize = nRemaining < 178956970u ? nRemaining : 178956970u;
                UInt32 nReaded = nReadSize * 12;
                if (ArchiveRead(ar, pElements, nReaded) != nReaded)
                {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                nRemaining -= nReadSize;
                pElements = (iCalendar.CLocalTime*)((Int32)nReaded + (Int32)pElements);
            }
        }
    }

    /// <summary>
    /// Resets the list to empty by clearing the count, head, tail and free list and releasing the
    /// node blocks through FreePlexChain.
    /// </summary>
    internal static unsafe void ClearNodeList(PooledNodeList* p)
    {
        PooledNodeList.CNode* node = p->m_pNodeHead;
        while (node != null)
        {
            PooledNodeList.CNode* node_next = node->pNext;

            node = node_next;
        }
        p->m_nCount = 0u;
        p->m_pNodeHead = null;
        p->m_pNodeTail = null;

        // The free list is dropped with the blocks, and m_pBlocks is nulled after FreePlexChain so
        // a later clear never hands it the same chain again.
        p->m_pNodeFree = null;
        FreePlexChain(p->m_pBlocks);
        p->m_pBlocks = null;
    }

    /// <summary>
    /// Pushes pNode onto the free list and decrements the count. When the count reaches zero, the
    /// whole list is reset as in ClearNodeList, so the node just pushed is discarded along with the
    /// blocks. For example, releasing the only node leaves the count at 0, head, tail and free list
    /// null, and no blocks.
    /// </summary>
    internal static unsafe void ReleaseNode(PooledNodeList* p, PooledNodeList.CNode* pNode)
    {
        pNode->pNext = p->m_pNodeFree;
        p->m_pNodeFree = pNode;
        p->m_nCount--;

        if (p->m_nCount == 0)
        {
            PooledNodeList.CNode* node = p->m_pNodeHead;
            while (node != null)
            {
                PooledNodeList.CNode* node_next = node->pNext;

                node = node_next;
            }
            p->m_nCount = 0u;
            p->m_pNodeHead = null;
            p->m_pNodeTail = null;

            p->m_pNodeFree = null;
            FreePlexChain(p->m_pBlocks);
            p->m_pBlocks = null;
        }
    }

    /// <summary>
    /// Uses the same chunked 4-byte-per-entry transfer as SerializeTimeZonePointers, here on an
    /// array of published calendar view pointers.
    /// </summary>
    internal static unsafe void SerializePublishedCalendarViews(CArchive* ar, CalendarMgr.CPublishedCalendarView** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if ((*((int*)ar + 6) & 1) == 0)
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nWriteSize = nRemaining < 536870911u ? nRemaining : 536870911u;
                ArchiveWrite(ar, pElements, nWriteSize * 4);
                nRemaining -= nWriteSize;
                pElements = (CalendarMgr.CPublishedCalendarView**)((Int32)(nWriteSize * 4) + (Int32)pElements);
            }
        }
        else
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nReadSize = nRemaining < 536870911u ? nRemaining : 536870911u;
                UInt32 nReaded = nReadSize * 4;
                if (ArchiveRead(ar, pElements, nReaded) != nReaded)
                {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                nRemaining -= nReadSize;
                pElements = (CalendarMgr.CPublishedCalendarView**)((Int32)nReaded + (Int32)pElements);
            }
        }
    }

    /// <summary>
    /// True only when CompareAnsiString returns 0.
    /// </summary>
    internal static unsafe bool AreAnsiStringsEqual(ValueBox* str1, SByte* psz2)
    {
        return CompareAnsiString(str1, psz2) == 0;
    }

    /// <summary>
    /// Compares the first wide string with the characters of the second, obtained through
    /// GetWideChars. A compare result of 0 means equal.
    /// </summary>
    internal static unsafe bool AreWideStringsEqual(ValueHandle* str1, ValueHandle* str2)
    {
        return CompareWideString(str1, GetWideChars((NativeTimeZoneId*)str2)) == 0;
    }

    internal static unsafe void DumpObject(CObject* p, CDumpContext* dc) {
    }

    internal static unsafe void AssertObjectValid(CObject* p) {
    }

    /// <summary>
    /// Reads exactly nCount bytes or raises archive exception cause 3, so a partial read never
    /// reaches the caller.
    /// </summary>
    internal static unsafe void ReadBytesExact(CArchive* p, void* lpBuf, UInt32 nCount) {
        if (ArchiveRead(p, lpBuf, nCount) != nCount) {
            AfxThrowArchiveException(3, null);
        }
    }

    internal static unsafe void delete(void* p, void* s) {
    }

    /// <summary>
    /// Inverts bit 0 of the flag word at int index 6. A word of 0 gives 1 (storing) and a word of 1
    /// gives 0 (loading).
    /// </summary>
    internal static unsafe Int32 IsStoring(CArchive* p) {
        return ~*((Int32*)p + 6) & 1;
    }

    internal static unsafe void SerializeObject(CObject* p, CArchive* ar) {
    }

    /// <summary>
    /// Allocates nothing and returns the given address unchanged.
    /// </summary>
    internal static unsafe void* ConstructAt(UInt32 __unnamed000, void* _Where) {
        return _Where;
    }

    /// <summary>
    /// A block's data area starts 4 bytes past its start address, after the header word.
    /// </summary>
    internal static unsafe void* GetPlexData(CPlex* p) {
        return (void*)((UInt32)p + 4u);
    }

    internal static unsafe void ReleaseObject(CObject* p) {
    }

    internal static unsafe CObject* AsObject(CObject* p) {
        return p;
    }

    /// <summary>
    /// FreeRaw, delete and FreeBuffer all forward to FreeMemory.
    /// </summary>
    internal static unsafe void FreeRaw(void* p) {
        FreeMemory(p);
    }

    internal static unsafe void delete(void* p) {
        FreeMemory(p);
    }

    internal static unsafe void FreeBuffer(void* p) {
        FreeMemory(p);
    }

    /// <summary>
    /// Returns 0 and 80 unchanged. Code 12 raises a memory exception, 22 and 34 raise an
    /// invalid-argument exception, and any other code also raises invalid-argument, with 0 as the
    /// nominal return.
    /// </summary>
    internal static int AfxCrtErrorCheck(Int32 error)
    {
        switch (error)
        {
            case 0:
            case 80:
                return error;
            case 12:
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                return error;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                return error;
            default:
                AfxThrowInvalidArgException();
                return 0;
        }
    }

    /// <summary>
    /// Multiplies in 64 bits and accepts the product only if it lies in [-2147483648, 2147483647].
    /// Adding 2147483648 maps that range onto [0, 4294967295], so one unsigned compare suffices.
    /// Example: 65536 * 32768 = 2147483648 becomes 4294967296 after the shift, so it fails and
    /// *piResult is not written.
    /// </summary>
    internal static unsafe int MultiplyInt32Checked(Int32* piResult, Int32 iLeft, Int32 iRight)
    {
        Int64 lResult = (Int64)iLeft * (Int64)iRight;
        if ((UInt64)(lResult + 2147483648L) <= 4294967295UL)
        {
            // no overflow
            *piResult = (Int32)lResult;
            return 0;
        }
        // overflow
        return -2147024809;
        // E_INVALIDARG
    }

    /// <summary>
    /// Multiplies in 64 bits and rejects any product above 4294967295 without writing *piResult.
    /// Example: 65536 * 65536 = 4294967296 fails.
    /// </summary>
    internal static unsafe int MultiplyUInt32Checked(UInt32* piResult, UInt32 iLeft, UInt32 iRight)
    {
        UInt64 lResult = (UInt64)iLeft * (UInt64)iRight;
        if (lResult > 4294967295u)
        {
            // overflow
            return -2147024809;
            // E_INVALIDARG
        }
        // no overflow
        *piResult = (UInt32)lResult;
        return 0;
    }

    /// <summary>
    /// The memory comes from malloc, so it goes back through FreeBytes or free.
    /// </summary>
    internal static unsafe void* AllocateBytes(UInt32 nBytes)
    {
        return malloc(nBytes);
    }

    internal static unsafe void FreeBytes(void* p)
    {
        free(p);
    }

    /// <summary>
    /// Swaps the pointer as a 32-bit integer, which relies on pointers being 4 bytes wide, as the
    /// rest of these helpers do.
    /// </summary>
    internal static unsafe void* InterlockedExchangePointer(void** pp, void* pNew)
    {
        return InterlockedExchange((Int32*)pp, pNew);
    }

    /// <summary>
    /// The status that the allocation helpers here pass when an allocation fails becomes a memory
    /// exception, and every other value becomes an OLE exception carrying hr. hr is not tested for
    /// success, so callers decide beforehand that it is a failure.
    /// </summary>
    internal static void ThrowIfFailed(Int32 hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Turns the last Win32 error into an HRESULT-style value before raising. A positive code keeps
    /// its low 16 bits with 0x80070000 ORed in, so error 5 becomes 0x80070005. Zero, or a value
    /// already negative as Int32, passes through unchanged.
    /// </summary>
    internal static void ThrowLastWin32Error()
    {
        UInt32 nError = GetLastError();
        ThrowIfFailed((Int32)nError > 0 ? (Int32)((nError & 0xFFFF) | 0x80070000) : (Int32)nError);
    }

    /// <summary>
    /// Copies with wcscpy_s and sorts its return code as AfxCrtErrorCheck does: 0 and 80 return
    /// normally, 12 raises a memory exception, and any other code raises invalid-argument.
    /// </summary>
    internal static unsafe void CopyWideStringSafe(Char* _S1, UInt32 _S1max, Char* _S2)
    {
        switch (wcscpy_s(_S1, _S1max, _S2))
        {
            case 0:
            case 80:
                return;
            case 12:
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                return;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                AfxThrowInvalidArgException();
                return;
            default:
                AfxThrowInvalidArgException();
                return;
        }
    }

    /// <summary>
    /// Treats the first 32-bit word of each CComBSTR as its string pointer. A zero source gives a
    /// null result. Otherwise a new copy is allocated and stored in p's first word, and a null
    /// allocation for a non-null source raises through ThrowIfFailed.
    /// </summary>
    internal static unsafe CComBSTR* AssignBstr(CComBSTR* p, CComBSTR* src)
    {
        Char* s;
        UInt32 sLen = (UInt32)(*((Int32*)src));
        if (sLen == 0)
        {
            s = null;
        }
        else
        {
            s = SysAllocStringByteLen((Char*)*((Int32*)src), SysStringByteLen(sLen));
        }
        *(int*)p = (int)s;
        if (*(Int32*)src != 0 && s == null)
        {
            ThrowIfFailed(-2147024882);
        }
        return p;
    }

    /// <summary>
    /// Returns a newly allocated copy of the stored string, or null when the stored pointer is
    /// zero. The caller owns the returned allocation.
    /// </summary>
    internal static unsafe Char* CopyBstr(CComBSTR* p)
    {
        UInt32 nLen = (UInt32)(*(Int32*)p);
        if (nLen == 0)
        {
            return null;
        }
        return SysAllocStringByteLen((Char*)*((Int32*)p), SysStringByteLen(nLen));
    }

    internal static unsafe bool IsBstrEmpty(CComBSTR* p)
    {
        return (*((Int32*)p) == 0);
    }

    /// <summary>
    /// The type tag in the first 16 bits is zeroed first because VariantCopy clears the destination
    /// before copying, and that clearing must not act on whatever p held. On failure, p gets type
    /// tag 10 with hr in the word at byte 8 before the error is raised.
    /// </summary>
    internal static unsafe CComVariant* AssignVariant(CComVariant* p, CComVariant* varSrc)
    {
        *(Int16*)p = 0;
        Int32 hr = VariantCopy((tagVARIANT*)p, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            *(Int16*)p = 10;
            *((Int32*)p + 2) = hr;
            ThrowIfFailed(hr);
        }
        return p;
    }

    /// <summary>
    /// Returns the VariantCopy status instead of raising, leaving error handling to the caller.
    /// </summary>
    internal static unsafe Int32 CopyVariant(CComVariant* p, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)p, pSrc);

    }

    /// <summary>
    /// Unlike AssignVariant, this does not reset the destination's type tag, so VariantCopy clears
    /// p's existing content before copying.
    /// </summary>
    internal static unsafe void AssignRawVariant(CComVariant* p, tagVARIANT* pSrc)
    {
        Int32 hr = VariantCopy((tagVARIANT*)p, pSrc);
        if (hr < 0)
        {
            *(Int16*)p = 10;
            *((Int32*)p + 2) = hr;

            ThrowIfFailed(hr);
        }
    }

    /// <summary>
    /// Bit 0 of s_versionCheckFlags records that the platform test ran. It is set before GetVersion
    /// is called and cleared in finally if the test did not complete, so a later call retries. A
    /// set high bit from GetVersion selects pfnWin9x, otherwise pfnNT, and the choice is stored
    /// atomically in *ppThunk.
    /// </summary>
    internal static unsafe void SetPlatformThunk(void** ppThunk, void* pfnWin9x, void* pfnNT)
    {
        if ((s_versionCheckFlags & 1) == 0)
        {
            s_versionCheckFlags |= 1;
            bool init = false;
            try
            {
                s_isWin9x = (GetVersion() >> 31) != 0;
                init = true;
            }
            finally
            {
                if (!init)
                {
                    s_versionCheckFlags &= 4294967294u;
                }
            }
        }
        void* pfn = s_isWin9x ? pfnWin9x : pfnNT;
        InterlockedExchange((Int32*)ppThunk, pfn);
    }

    /// <summary>
    /// Copies the 64-bit span value and returns p.
    /// </summary>
    internal static unsafe CFileTimeSpan* AssignTimeSpan(CFileTimeSpan* p, CFileTimeSpan* span)
    {
        *(Int64*)p = *(Int64*)span;

        return p;
    }

    internal static Int32 _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// Only initializes the ANSI string field at byte 20 of p; nothing is copied from arSrc.
    /// </summary>
    internal static unsafe CArchive* AssignArchive(CArchive* p, CArchive* arSrc)
    {
        InitAnsiString((ValueBox*)((Int32)p + 20));
        return p;
    }

    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* p, CDumpContext* dcSrc)
    {
        return p;
    }

    internal static unsafe CMemoryDebugging* AssignMemoryDebugging(CMemoryDebugging* p, CMemoryDebugging* s)
    {
        return p;
    }

    internal static unsafe CDummy* AssignDummy(CDummy* p, CDummy* s)
    {
        return p;
    }

    /// <summary>
    /// Clears the list head word, so no heap nodes are recorded yet.
    /// </summary>
    internal static unsafe SafeAllocaBuffer* InitSafeAllocaBuffer(SafeAllocaBuffer* p)
    {
        *(Int32*)p = 0;

        return p;
    }

    /// <summary>
    /// Each allocation carries an 8-byte node header, and the request plus 8 is checked for UInt32
    /// overflow first. The new node is linked in front of the list whose head is p's first word,
    /// and the caller gets the address just past the header. Example: a 100-byte request mallocs
    /// 108 bytes and returns node + 8.
    /// </summary>
    internal static unsafe void* AllocateSafeBuffer(SafeAllocaBuffer* p, UInt32 nRequestedSize)
    {
        UInt32 nAllocSize = 0;
        if (UInt32.MaxValue - nRequestedSize >= 8)
        {
            nAllocSize = nRequestedSize + 8;
        }
        else
        {
            ThrowIfFailed(-2147024809);
        }

        SafeAllocaBuffer.CAtlSafeAllocBufferNode* pNewNode;
        pNewNode = (SafeAllocaBuffer.CAtlSafeAllocBufferNode*)malloc(nAllocSize);
        // Unlike AllocateHeapBuffer, a failed malloc is reported by returning null rather than
        // raising.
        if (pNewNode == null)
        {
            return null;
        }

        pNewNode->pNext = (SafeAllocaBuffer.CAtlSafeAllocBufferNode*)*(int*)p;
        *(int*)p = (int)pNewNode;

        return (void*)((Int32)pNewNode + 8);
    }

    /// <summary>
    /// Clears the data pointer word; neither inline nor heap storage is selected until an allocate
    /// call.
    /// </summary>
    internal static unsafe StackBuffer* InitStackBuffer(StackBuffer* p)
    {
        *(Int32*)p = 0;

        return p;
    }

    /// <summary>
    /// Frees only when the data pointer is not the inline area at p + 4, which means
    /// AllocateHeapBuffer supplied it.
    /// </summary>
    internal static unsafe void FreeStackBuffer(StackBuffer* p)
    {
        if ((SByte*)*(int*)p != (SByte*)p + 4)
        {
            ReleaseBuffer(p);
        }
    }

    internal static unsafe SByte* GetStackBufferData(StackBuffer* p)
    {
        return (SByte*)*(int*)p;
    }

    /// <summary>
    /// Requests above 128 bytes go to the heap and smaller ones use the inline area at p + 4. For
    /// example, 200 gives a malloc'd block and 64 gives p + 4. The return value is the pointer just
    /// stored in p's first word.
    /// </summary>
    internal static unsafe SByte* AllocateStackBuffer(StackBuffer* p, UInt32 nElements)
    {
        UInt32 nBytes = 0;
        UInt64 nAllocSize = nElements;
        if (nAllocSize <= 4294967295u)
        {
            nBytes = (UInt32)nAllocSize;
        }
        else
        {
            ThrowIfFailed(-2147024809);
        }
        if (nBytes > 128)
        {
            AllocateHeapBuffer(p, nBytes);
        }
        else
        {
            *(Int32*)p = ((Int32)p + 4);
        }

        return (SByte*)*(int*)p;
    }

    /// <summary>
    /// Heap storage is freed only when the data pointer differs from the inline area at p + 4.
    /// Inline storage is part of p itself.
    /// </summary>
    internal static unsafe void FreeConvertBuffer(ConvertBuffer* p)
    {
        SByte* pszTmp = (SByte*)*(int*)p;
        if (pszTmp != (SByte*)p + 4)
        {
            free(pszTmp);
        }
    }

    internal static unsafe SByte* GetConvertBufferData(ConvertBuffer* p)
    {
        return (SByte*)*(int*)p;
    }

    /// <summary>
    /// Makes the same inline-or-heap choice as AllocateStackBuffer, with a 128-byte threshold, but
    /// takes a byte count directly.
    /// </summary>
    internal static unsafe SByte* AllocateBuffer(StackBuffer* p, UInt32 nBytes)
    {
        if (nBytes > 128)
        {
            AllocateHeapBuffer(p, nBytes);
        }
        else
        {
            *(Int32*)p = (Int32)p + 4;
        }

        return (SByte*)*(int*)p;
    }

    /// <summary>
    /// Frees without checking, so it must only receive a heap pointer. FreeStackBuffer does the
    /// inline check before calling it.
    /// </summary>
    internal static unsafe void ReleaseBuffer(StackBuffer* p)
    {
        free((SByte*)*(int*)p);
    }

    /// <summary>
    /// Converts a null-terminated wide string into p's buffer using the given code page. A null
    /// input leaves a null data pointer.
    /// </summary>
    internal static unsafe void ConvertWideToMultiByte(ConvertBuffer* p, Char* psz, UInt32 nConvertCodePage)
    {
        if (psz == null)
        {
            *(Int32*)p = 0;
        }
        else
        {
            // compute the length of the buffer needed
            Int32 nCharacters = lstrlenW(psz) + 1;
            // Allows 4 bytes per character, terminator included, as a first guess. "abc" gives 4
            // characters and 16 bytes, which fits the 128-byte inline area.
            Int32 nBytes = nCharacters * 4;
            ResizeBuffer((SByte**)p, nBytes, (SByte*)p + 4, 128);

            // convert to ANSI
            if (0 == WideCharToMultiByte(nConvertCodePage, 0, psz, nCharacters, (SByte*)*(int*)p, nBytes, null, null))
            {
                // Any other failure, or a failed second attempt, falls through to raise the last
                // Win32 error.
                if (GetLastError() == 122)
                {
                    // need more than nBytes bytes
                    nBytes = WideCharToMultiByte(nConvertCodePage, 0, psz, nCharacters, null, 0, null, null);
                    // The size query returns the byte count the conversion needs, so the retry
                    // gets a buffer of exactly that size.
                    ResizeBuffer((SByte**)p, nBytes, (SByte*)p + 4, 128);
                    if (0 != WideCharToMultiByte(nConvertCodePage, 0, psz, nCharacters, (SByte*)*(int*)p, nBytes, null, null)) {
                        return;
                    }
                }
                ThrowLastWin32Error();
            }
        }
    }

    /// <summary>
    /// Skips the 8-byte node header written by AllocateSafeBuffer to reach the caller's data.
    /// </summary>
    internal static unsafe void* GetSafeBufferData(SafeAllocaBuffer.CAtlSafeAllocBufferNode* p)
    {
        return (void*)((Int32)p + 8);
    }

    /// <summary>
    /// Raises through ThrowIfFailed when malloc fails. Otherwise the new block becomes p's data
    /// pointer.
    /// </summary>
    internal static unsafe void AllocateHeapBuffer(StackBuffer* p, UInt32 nBytes)
    {
        SByte* lpNew = (SByte*)malloc(nBytes);
        if (lpNew == null)
        {
            ThrowIfFailed(-2147024882);
        }
        *(int*)p = (int)lpNew;
    }

    /// <summary>
    /// Checks for wraparound before adding: if the room above tLeft is smaller than tRight, the sum
    /// would wrap. Example: 0xFFFFFFF0 + 0x20 has only 0xF of room, so it fails without writing
    /// *ptResult.
    /// </summary>
    internal static unsafe Int32 AddUInt32Checked(UInt32* ptResult, UInt32 tLeft, UInt32 tRight)
    {
        if (UInt32.MaxValue - tLeft < tRight)
        {
            // overflow
            return -2147024809;
            // E_INVALIDARG
        }
        // no overflow
        *(Int32*)ptResult = (Int32)(tLeft + tRight);
        return 0;
    }

    /// <summary>
    /// Uses the same overflow test as AddUInt32Checked but raises on overflow instead of returning
    /// a status.
    /// </summary>
    internal static UInt32 AddUInt32OrThrow(UInt32 tLeft, UInt32 tRight)
    {
        UInt32 lResult = 0;
        if (UInt32.MaxValue - tLeft >= tRight)
        {
            // no overflow
            lResult = tLeft + tRight;
        }
        else
        {
            // overflow
            ThrowIfFailed(-2147024809);
            // E_INVALIDARG
        }
        return lResult;
    }

    /// <summary>
    /// Returns the 32-bit product or raises. For example, 70000 * 70000 = 4900000000 exceeds
    /// 4294967295 and raises.
    /// </summary>
    internal static UInt32 MultiplyUInt32OrThrow(UInt32 tLeft, UInt32 tRight)
    {
        UInt64 lResult = (UInt64)tLeft * (UInt64)tRight;
        UInt32 lResulto;
        if (lResult <= 4294967295u)
        {
            // no overflow
            lResulto = (UInt32)lResult;
        }
        else
        {
            // overflow
            ThrowIfFailed(-2147024809);
            // E_INVALIDARG
            lResulto = 0;
        }
        return lResulto;
    }

    /// <summary>
    /// Frees pBuff only when it is a heap block, not the caller's fixed buffer.
    /// </summary>
    internal static unsafe void FreeIfNotFixed(SByte* pBuff, SByte* pszFixedBuffer, Int32 nFixedBufferLength)
    {
        if (pBuff != pszFixedBuffer)
        {
            free(pBuff);
        }
    }

    /// <summary>
    /// Keeps *ppBuff pointing either at the caller's fixed buffer or at a heap block of at least
    /// nLength bytes. With a heap block in use, a larger need grows it through _recalloc and a
    /// smaller one frees it and returns to the fixed buffer. With the fixed buffer in use, a larger
    /// need calloc's a new block, and otherwise nothing changes.
    /// </summary>
    internal static unsafe void ResizeBuffer(SByte** ppBuff, Int32 nLength, SByte* pszFixedBuffer, Int32 nFixedBufferLength)
    {
        // A null pointer argument or a negative length is reported through ThrowIfFailed with the
        // invalid-argument status.
        if (ppBuff == null) {
            ThrowIfFailed(-2147024809);
        }
        if (nLength < 0) {
            ThrowIfFailed(-2147024809);
        }
        if (pszFixedBuffer == null) {
            ThrowIfFailed(-2147024809);
        }

        SByte* pCurrent = (SByte*)*(int*)ppBuff;
        if (pCurrent != pszFixedBuffer) {
            if (nLength > nFixedBufferLength) {
                // point the output buffer to a newly-allocated buffer of at least nLength
                void* pNew = _recalloc(pCurrent, (UInt32)nLength, 1u);
                if (pNew == null) {
                    ThrowIfFailed(-2147024882);
                }
                *(int*)ppBuff = (int)((SByte*)pNew);
            } else {
                free(pCurrent);
                *(int*)ppBuff = (int)pszFixedBuffer;
            }
        } else if (nLength > nFixedBufferLength) {
            *(int*)ppBuff = (int)((SByte*)calloc((UInt32)nLength, 1u));
        } else {
            *(int*)ppBuff = (int)pszFixedBuffer;
        }

        // Catches a failed calloc from the fixed-buffer branch, which is not checked where the
        // call is made.
        if ((SByte*)*(int*)ppBuff == null) {
            ThrowIfFailed(-2147024882);
        }
    }

    /// <summary>
    /// Forwards every argument unchanged to FormatMessageA.
    /// </summary>
    internal static unsafe UInt32 FormatMessage( UInt32 dwFlags, void* lpSource, UInt32 dwMessageId, UInt32 dwLanguageId, SByte* lpBuffer, UInt32 nSize, SByte** Arguments)
    {
        return FormatMessageA(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    /// <summary>
    /// Runs the destructor, then frees the storage only when bit 0 of s is set. p is returned in
    /// both cases.
    /// </summary>
    internal static unsafe void* DestroyMailServer(CMailServer* p, UInt32 s)
    {
        DestructMailServer(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }
        return p;
    }

    internal static unsafe void CleanupMailOwner(CMailOwner* p)
    {
        ReleaseMailOwner(p);
    }

    /// <summary>
    /// The implementation pointer is the first word of a CMailOwner.
    /// </summary>
    internal static unsafe CMailOwnerImpl* GetMailOwnerImpl(CMailOwner* p)
    {
        return (CMailOwnerImpl*)*(int*)p;
    }

    internal static unsafe void CleanupMailFolder(CMailFolder* p)
    {
        ReleaseMailFolder(p);
    }

    /// <summary>
    /// The implementation pointer is the word at byte 4, the same word CopyMailFolder copies.
    /// </summary>
    internal static unsafe CMailFolderImpl* GetMailFolderImpl(CMailFolder* p)
    {
        return (CMailFolderImpl*)*(int*)((Int32)p + 4);
    }

    /// <summary>
    /// True when the implementation word at byte 4 is non-null.
    /// </summary>
    internal static unsafe bool HasMailFolderImpl(CMailFolder* p)
    {
        return (CMailFolderImpl*)*(int*)((Int32)p + 4) != null;
    }

    /// <summary>
    /// Copies the implementation word at byte 4 and the byte at 8, leaving p's first word as it
    /// was.
    /// </summary>
    internal static unsafe CMailFolder* CopyMailFolder(CMailFolder* p, CMailFolder* s)
    {
        *((Int32*)p + 1) = *((Int32*)s + 1);
        *((Byte*)p + 8) = *((Byte*)s + 8);

        return p;
    }

    internal static unsafe void CleanupFolderDependency(CMFldrMgrDependancy* p)
    {
        DestroyAnsiString((ValueBox*)((Int32)p + 8));
    }

    /// <summary>
    /// Copies the byte at 4 and assigns the ANSI string at byte 8, the same string
    /// CleanupFolderDependency destroys.
    /// </summary>
    internal static unsafe CMFldrMgrDependancy* CopyFolderDependency(CMFldrMgrDependancy* p, CMFldrMgrDependancy* s)
    {
        *((Byte*)p + 4) = *((Byte*)s + 4);
        AssignAnsiString((ValueBox*)((Int32)p + 8), (ValueBox*)((Int32)s + 8));

        return p;
    }

    internal static unsafe void CleanupMailMessage(CMailMessage* p)
    {
        ReleaseMailMessage(p);
    }

    /// <summary>
    /// Reads the implementation word at byte 4, one of the fields CopyMailMessage copies.
    /// </summary>
    internal static unsafe CMailMessageImpl* GetMailMessageImpl(CMailMessage* p)
    {
        return (CMailMessageImpl*)*(int*)((Int32)p + 4);
    }

    /// <summary>
    /// Copies the words at bytes 4 and 8 and the byte at 12, leaving p's first word unchanged.
    /// </summary>
    internal static unsafe CMailMessage* CopyMailMessage(CMailMessage* p, CMailMessage* s)
    {
        *((Int32*)p + 1) = *((Int32*)s + 1);
        *((Int32*)p + 2) = *((Int32*)s + 2);
        *((Byte*)p + 12) = *((Byte*)s + 12);

        return p;
    }

    /// <summary>
    /// Returns the word at byte 4 of the list as the starting position for walking it.
    /// </summary>
    internal static unsafe __POSITION* GetListHead(NodeList2* p)
    {
        return (__POSITION*)*(int*)((Int32)p + 4);
    }

    /// <summary>
    /// Moves *rPosition to the next node and returns the address of the payload 8 bytes into the
    /// node it was on. The list itself is not changed, and the last node leaves *rPosition null.
    /// </summary>
    internal static unsafe UInt32* RemoveListHead(NodeList2* p, __POSITION** rPosition)
    {
        NodeList2.CNode* node = *(NodeList2.CNode**)rPosition;
        *(NodeList2.CNode**)rPosition = node->pNext;

        return (UInt32*)((Int32)node + 8);
    }

    /// <summary>
    /// Performs the same reset as ClearNodeList for this list type.
    /// </summary>
    internal static unsafe void ClearNodeListChain(NodeList2* p)
    {
        NodeList2.CNode* node = p->m_pNodeHead;
        while (node != null)
        {
            NodeList2.CNode* node_next = node->pNext;

            node = node_next;
        }
        p->m_nCount = 0;
        p->m_pNodeHead = null;
        p->m_pNodeTail = null;
        p->m_pNodeFree = null;
        FreePlexChain(p->m_pBlocks);
        p->m_pBlocks = null;
    }

    /// <summary>
    /// Uses the same chunked transfer as SerializeTimeZonePointers, here for 4-byte unsigned
    /// values.
    /// </summary>
    internal static unsafe void SerializeUInt32Array(CArchive* ar, UInt32* pElements, Int32 nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if ((*((Int32*)ar + 6) & 1) == 0)
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nWriteSize = nRemaining < 536870911u ? nRemaining : 536870911u;
                ArchiveWrite(ar, pElements, nWriteSize * 4);
                nRemaining -= nWriteSize;
                pElements = (UInt32*)((Int32)(nWriteSize * 4) + (Int32)pElements);
            }
        }
        else
        {
            UInt32 nRemaining = (UInt32)nCount;
            while (nRemaining > 0)
            {
                UInt32 nReadSize = nRemaining < 536870911u ? nRemaining : 536870911u;

                UInt32 nReaded = nReadSize * 4;

                if (ArchiveRead(ar, pElements, nReaded) != nReaded)
                {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                nRemaining -= nReadSize;
                pElements = (UInt32*)((Int32)nReaded + (Int32)pElements);
            }
        }
    }

    /// <summary>
    /// Follows the same destroy-then-optionally-free pattern as DestroyMailServer.
    /// </summary>
    internal static unsafe void* DestroyMailFolderEnumeration(CMailFolderEnumeration* p, UInt32 s)
    {
        DestructMailFolderEnumeration(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }

        return p;
    }

    internal static unsafe void* DestroyMailOwner(CMailOwner* p, UInt32 s)
    {
        DestructMailOwner(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }

        return p;
    }

    /// <summary>
    /// The ANSI value lives at byte 4 and the wide value at byte 8, the same fields CopyMailHeader
    /// assigns.
    /// </summary>
    internal static unsafe SByte* GetHeaderAnsiValue(CMailHeader* p)
    {
        return GetAnsiChars((NativeChars*)((Int32)p + 4));
    }

    internal static unsafe Char* GetHeaderWideValue(CMailHeader* p)
    {
        return GetWideChars((NativeTimeZoneId*)((Int32)p + 8));
    }

    /// <summary>
    /// Assigns the three string fields at bytes 4, 8 and 12 one at a time, using the ANSI or wide
    /// assignment that matches each field.
    /// </summary>
    internal static unsafe CMailHeader* CopyMailHeader(CMailHeader* p, CMailHeader* s)
    {
        AssignAnsiString((ValueBox*)((Int32)p + 4), (ValueBox*)((Int32)s + 4));
        AssignWideString((ValueHandle*)((Int32)p + 8), (ValueHandle*)((Int32)s + 8));
        AssignAnsiString((ValueBox*)((Int32)p + 12), (ValueBox*)((Int32)s + 12));

        return p;
    }

    internal static unsafe CRfc822AddressList* GetRfc822AddressList(CAddressHeader* p)
    {
        // Returns the address of the embedded list at byte 16, so changes through it affect the
        // header itself.
        return (CRfc822AddressList*)((Int32)p + 16);
    }

    internal static unsafe void* DestroyAddressHeader(CAddressHeader* p, UInt32 s)
    {
        DestructAddressHeader(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }
        return p;
    }

    /// <summary>
    /// Uses the same three-field layout and assignment order as CopyMailHeader.
    /// </summary>
    internal static unsafe CBaseSubjectHeader* CopyBaseSubjectHeader(CBaseSubjectHeader* p, CBaseSubjectHeader* s)
    {
        AssignAnsiString((ValueBox*)((Int32)p + 4), (ValueBox*)((Int32)s + 4));
        AssignWideString((ValueHandle*)((Int32)p + 8), (ValueHandle*)((Int32)s + 8));
        AssignAnsiString((ValueBox*)((Int32)p + 12), (ValueBox*)((Int32)s + 12));

        return p;
    }

    internal static unsafe _FILETIME* GetDateValue(CDateHeader* p)
    {
        // Returns the address of the embedded _FILETIME at byte 16, so writes through it change
        // the header.
        return (_FILETIME*)((Int32)p + 16);
    }

    internal static unsafe bool IsPlatformSupported()
    {
        // Passes 0 to QueryPlatformSupport and returns its result directly.
        return QueryPlatformSupport(0);
    }

    internal static unsafe ValueBox* GetFunctionNameBuffer(CFunctionDebugging* p)
    {
        // The name buffer is at byte 16 and the path buffer below is at byte 12.
        return (ValueBox*)((Int32)p + 16);
    }

    internal static unsafe ValueBox* GetFunctionPathBuffer(CFunctionDebugging* p)
    {
        return (ValueBox*)((Int32)p + 12);
    }

    internal static unsafe Int32 HasFlagTwo(CFunctionDebugging* p)
    {
        // Returns the masked bit rather than a bool, so a set flag gives 2 and a clear one gives
        // 0. HasFlagFour and HasFlagThirtyTwo return 4 or 32 the same way from the flag word at
        // int index 6.
        return *((Int32*)p + 6) & 2;
    }

    internal static unsafe Int32 HasFlagFour(CFunctionDebugging* p)
    {
        return *((Int32*)p + 6) & 4;
    }

    internal static unsafe Int32 HasFlagThirtyTwo(CFunctionDebugging* p)
    {
        return *((Int32*)p + 6) & 32;
    }

    internal static unsafe CFunctionDebugging.CActiveMailName* AssignActiveMailName(CFunctionDebugging.CActiveMailName* p, CFunctionDebugging.CActiveMailName* s)
    {
        return p;
    }

    /// <summary>
    /// Follows the same destroy-then-optionally-free pattern as DestroyMailServer, as does
    /// DestroyRfc822Address.
    /// </summary>
    internal static unsafe void* DestroyFunctionDebugging(CFunctionDebugging* p, UInt32 s)
    {
        DestructFunctionDebugging(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }

        return p;
    }

    internal static unsafe void* DestroyRfc822Address(CRfc822Address* p, UInt32 s)
    {
        DestructRfc822Address(p);
        if ((s & 1) != 0)
        {
            FreeMemory(p);
        }
        return p;
    }

    internal static unsafe CParameterizedHeader.CUnrecognizedParameters* GetUnrecognizedParameters(CParameterizedHeader* p)
    {
        // Returns the address of the embedded parameter collection at byte 20, not a copy.
        return (CParameterizedHeader.CUnrecognizedParameters*)((Int32)p + 20);
    }
    #endregion
}
