using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// The MFC-style collections of the native layer, in their 32-bit layout: a list has its vtable
// slot at 0, head at 4, tail at 8, count at 12, free-node chain at 16, block chain at 20 and block
// size at 24; a node has its next link at 0, previous at 4 and the element at 8.

/// <summary>
/// A list position: the address of a node.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct __POSITION
{
}

/// <summary>
/// A block of the node pool: the next block at 0, the data from 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CPlex
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CObject
{
}

/// <summary>
/// An archive over a buffer on the native heap: the buffer at 0, its length at 4, the read or
/// write position at 8, its capacity at 12, the file name at 20, the mode word at 24 (bit 0 set:
/// loading).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CArchive
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CDumpContext
{
}

/// <summary>
/// The plain list (NodeList2 and PooledNodeList elsewhere); ordered lists hold one as m_OList.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct NodeList
{
    private int m_vtbl;
    private int m_head;
    private int m_tail;
    public uint m_nCount;
    private int m_free;
    private int m_blocks;
    public int m_nBlockSize;

    public NodeList.CNode* m_pNodeHead
    {
        get => (NodeList.CNode*)m_head;
        set => m_head = (int)value;
    }

    public NodeList.CNode* m_pNodeTail
    {
        get => (NodeList.CNode*)m_tail;
        set => m_tail = (int)value;
    }

    public NodeList.CNode* m_pNodeFree
    {
        get => (NodeList.CNode*)m_free;
        set => m_free = (int)value;
    }

    public CPlex* m_pBlocks
    {
        get => (CPlex*)m_blocks;
        set => m_blocks = (int)value;
    }

    public __POSITION* pHead
    {
        get => (__POSITION*)m_head;
        set => m_head = (int)value;
    }

    /// <summary>
    /// A node: next at 0, previous at 4, the element at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CNode
    {
        private int m_pNext;
        private int m_pPrev;
        public uint Data;

        public CNode* pNext
        {
            get => (CNode*)m_pNext;
            set => m_pNext = (int)value;
        }
    }
}

/// <summary>
/// A list of 4-byte elements, walked by its nodes (ValueRecordList, ParameterRecordList,
/// PointerNodeChain and EventPropertyInfoList elsewhere).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct NativeBlock
{
    /// <summary>
    /// A node: next at 0, previous at 4, the element at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CNode
    {
        private int m_pNext;
        private int m_pPrev;
        public uint Data;

        public __POSITION* pNext
        {
            get => (__POSITION*)m_pNext;
            set => m_pNext = (int)value;
        }
    }
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct PropertyOrderedList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ValueOrderedList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ComponentOrderedList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ParameterOrderedList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct PropertyInfoSortedList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ValueList
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct OrderedListBase
{
    public NodeList m_OList;
}

/// <summary>
/// A list (m_OList) with a cached position at 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ValueListBase
{
    public NodeList m_OList;
}

/// <summary>
/// A map of wide strings: the hash table at 4, its size at 8, the count at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct ValueMap
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CopyableBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CMemTracedCObject
{
}

/// <summary>
/// A node of a list of time zones: next at 0, previous at 4, the time zone's address at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct Node
{
    private int m_pNext;
    private int m_pPrev;
    private int m_pData;

    public __POSITION* pNext
    {
        get => (__POSITION*)m_pNext;
        set => m_pNext = (int)value;
    }

    public iCalendar.CTimeZone* pData
    {
        get => (iCalendar.CTimeZone*)m_pData;
        set => m_pData = (int)value;
    }
}

/// <summary>
/// The list of an event's to-dos.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct TodoBase
{
}

/// <summary>
/// The list of an event's free/busy periods.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct FreeBusyBase
{
}
