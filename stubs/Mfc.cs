// Stand-in for the MFC/ATL library exports that the native layer calls: the AfxThrow* functions
// (raised as managed exceptions), CArchive reads and writes over a buffer on the native heap, the
// CPlex block chains behind the lists, and the ATL string manager.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static ATL.IAtlStringMgr* s_stringManager;

    public static partial void AfxThrowInvalidArgException() => throw new ArgumentException("Invalid argument.");

    /// <summary>
    /// Cause 3 is the end of the archive's data.
    /// </summary>
    public static partial void AfxThrowArchiveException(int p0, sbyte* p1)
    {
        throw p0 == 3 ? new EndOfStreamException("Archive read past its end.") : new IOException("Archive error " + p0 + ".");
    }

    internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();

    internal static void AfxThrowOleException(int hr) => throw new COMException("OLE error.", hr);

    internal static ATL.IAtlStringMgr* AfxGetStringManager()
    {
        if (s_stringManager == null)
        {
            s_stringManager = (ATL.IAtlStringMgr*)calloc(1, (uint)sizeof(ATL.IAtlStringMgr));
        }
        return s_stringManager;
    }

    /// <summary>
    /// Reads up to p2 bytes at the archive's position; returns how many it read.
    /// </summary>
    public static partial uint ReadArchive(CArchive* p0, void* p1, uint p2)
    {
        int* ar = (int*)p0;
        uint n = Math.Min(p2, (uint)(ar[1] - ar[2]));
        Buffer.MemoryCopy((byte*)ar[0] + ar[2], p1, p2, n);
        ar[2] += (int)n;
        return n;
    }

    /// <summary>
    /// Writes p2 bytes at the archive's position, growing its buffer as needed.
    /// </summary>
    public static partial void WriteArchive(CArchive* p0, void* p1, uint p2)
    {
        int* ar = (int*)p0;
        uint nEnd = (uint)ar[2] + p2;
        if (nEnd > (uint)ar[3])
        {
            uint nCapacity = Math.Max(nEnd, (uint)ar[3] * 2);
            ar[0] = (int)_recalloc((void*)ar[0], nCapacity, 1);
            ar[3] = (int)nCapacity;
        }
        Buffer.MemoryCopy(p1, (byte*)ar[0] + ar[2], p2, p2);
        ar[2] = (int)nEnd;
        ar[1] = Math.Max(ar[1], ar[2]);
    }

    internal static uint ArchiveRead(CArchive* p, void* lpBuf, uint nMax) => ReadArchive(p, lpBuf, nMax);

    internal static void ArchiveWrite(CArchive* p, void* lpBuf, uint nMax) => WriteArchive(p, lpBuf, nMax);

    /// <summary>
    /// Frees a chain of blocks linked through their first slot.
    /// </summary>
    public static partial void FreeDataChain(CPlex* p0)
    {
        while (p0 != null)
        {
            CPlex* pNext = (CPlex*)*(int*)p0;
            free(p0);
            p0 = pNext;
        }
    }

    internal static void FreePlexChain(CPlex* p) => FreeDataChain(p);

    internal static void FreeDataChain(void* p) => FreeDataChain((CPlex*)p);

    /// <summary>
    /// Links a new zeroed node of nNodeSize bytes at the list's tail and returns it. Nodes come
    /// from the list's free chain, refilled a block of m_nBlockSize (at least 1) nodes at a time.
    /// </summary>
    internal static NodeList.CNode* AddTailNode(NodeList* pList, uint nNodeSize)
    {
        if (pList->m_pNodeFree == null)
        {
            uint nBlockSize = (uint)Math.Max(pList->m_nBlockSize, 1);
            CPlex* pBlock = (CPlex*)calloc(1, 4 + nBlockSize * nNodeSize);
            *(int*)pBlock = (int)pList->m_pBlocks;
            pList->m_pBlocks = pBlock;
            byte* pNode = (byte*)pBlock + 4 + (nBlockSize - 1) * nNodeSize;
            for (uint i = 0; i < nBlockSize; i++, pNode -= nNodeSize)
            {
                *(int*)pNode = (int)pList->m_pNodeFree;
                pList->m_pNodeFree = (NodeList.CNode*)pNode;
            }
        }
        NodeList.CNode* pNew = pList->m_pNodeFree;
        pList->m_pNodeFree = (NodeList.CNode*)pNew->pNext;
        for (uint i = 0; i < nNodeSize; i++)
        {
            ((byte*)pNew)[i] = 0;
        }
        *((int*)pNew + 1) = (int)pList->m_pNodeTail;
        if (pList->m_pNodeTail != null)
        {
            *(int*)pList->m_pNodeTail = (int)pNew;
        }
        else
        {
            pList->m_pNodeHead = pNew;
        }
        pList->m_pNodeTail = pNew;
        pList->m_nCount++;
        return pNew;
    }
}
