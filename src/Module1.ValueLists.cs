/*
 * Reads and walks native doubly linked lists through raw 32-bit header offsets: the head address
 * is at 4, the tail at 8, the element count at 12, the free-node list at 16 and the block chain at
 * 20. Each node keeps its next link at 0, its previous link at 4 and its element at 8. A position
 * is a node's address, and the next and previous walkers return the element under it and move the
 * caller's position along a link. Releasing a node pushes it onto the free list, and the last
 * release resets the header the same way RemoveAll does. Four-byte element wrappers supply the
 * equality tests the searches use, and the Serialize* methods copy element arrays to or from an
 * archive in chunks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ParameterRecordList = NativeBlock;
using PointerNodeChain = NativeBlock;

internal unsafe partial class Module1 {
    /// <summary>
    /// Header offsets. Each field is read and written as a 32-bit int, so any address stored here
    /// is 4 bytes wide.
    /// </summary>
    private const int ListHeadOffset = 4;
    private const int ListTailOffset = 8;
    private const int ListCountOffset = 12;
    /// <summary>
    /// Head of a stack of released nodes, linked through each node's next field at offset 0 (see
    /// ReleaseNode).
    /// </summary>
    private const int ListFreeListOffset = 16;
    /// <summary>
    /// Address of the block chain that RemoveAll and the last ReleaseNode pass to FreeDataChain
    /// before they zero this field.
    /// </summary>
    private const int ListBlocksOffset = 20;
    /// <summary>
    /// Element offset inside a node: past the 4-byte next link at 0 and the 4-byte previous link at
    /// 4.
    /// </summary>
    private const int NodeDataOffset = 8;
    /// <summary>
    /// Mode word inside the archive. When bit 0 is set, the Serialize* methods read into the array;
    /// when it is clear, they write from it.
    /// </summary>
    private const int ArchiveModeOffset = 24;
    /// <summary>
    /// Largest element count per archive call: 536870911 * 4 = 2147483644 bytes, the largest
    /// multiple of 4 below 2^31. So chunk * 4u never wraps in uint, and the byte count stays
    /// positive as an int.
    /// </summary>
    private const uint MaxChunkElements = 536870911u;

    /// <summary>
    /// The Serialize* read paths compare this result with the requested byte count and treat
    /// anything shorter as a failure.
    /// </summary>
    public static partial uint ReadArchive(CArchive* p0, void* p1, uint p2);
    
    /// <summary>
    /// Called with code 3 and a null second argument when a read returns fewer bytes than
    /// requested.
    /// </summary>
    public static partial void AfxThrowArchiveException(int p0, sbyte* p1);
    
    public static partial void WriteArchive(CArchive* p0, void* p1, uint p2);
    
    public static partial void FreeDataChain(CPlex* p0);
    
    public static partial void AfxThrowInvalidArgException();
    
    public static partial void CleanupTimeZoneRepository(CalendarMgr.CTimeZoneRepository* p0);
    
    /// <summary>
    /// Returns the header's head field as a position. It is 0 once RemoveAll or the last
    /// ReleaseNode has cleared the header, so a null result means the list is empty.
    /// </summary>
    internal static __POSITION* GetHead(PointerNodeChain* p) => (__POSITION*)*(int*)((byte*)p + ListHeadOffset);
    internal static __POSITION* GetTail(PointerNodeChain* p) => (__POSITION*)*(int*)((byte*)p + ListTailOffset);
    
    /// <summary>
    /// Returns the element of the node at *rPosition and moves *rPosition to that node's next link,
    /// so a loop starting from GetHead visits the nodes in order. *rPosition must not be null.
    /// Example: with nodes A then B, a position of A yields A's element and leaves the position at
    /// B.
    /// </summary>
    internal static iCalendar.PointerElement* GetNextElement(PointerNodeChain* p, __POSITION** rPosition) {
        
        PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)node;
        return (iCalendar.PointerElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// Same steps as GetNextElement; neither method reads the list argument.
    /// </summary>
    internal static iCalendar.PointerElement* GetNextElementAlt(PointerNodeChain* p, __POSITION** rPosition) {
        
        PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)node;
        return (iCalendar.PointerElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// Mirror of GetNextElement that follows the previous link at offset 4, for walking back from
    /// GetTail.
    /// </summary>
    internal static iCalendar.PointerElement* GetPrevElement(PointerNodeChain* p, __POSITION** rPosition) {
        
        PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)((byte*)node + 4);
        return (iCalendar.PointerElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// Same steps as GetPrevElement.
    /// </summary>
    internal static iCalendar.PointerElement* GetPrevElementAlt(PointerNodeChain* p, __POSITION** rPosition) {
        
        PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)((byte*)node + 4);
        return (iCalendar.PointerElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// A position is the node's own address, so the element is simply 8 bytes past it. Nothing
    /// checks that the position belongs to p or is non-null.
    /// </summary>
    internal static iCalendar.PointerElement* GetElementAt(PointerNodeChain* p, __POSITION* position) {
        
        return (iCalendar.PointerElement*)((byte*)position + NodeDataOffset);
    }
    
    internal static iCalendar.PointerElement* GetElementAtAlt(PointerNodeChain* p, __POSITION* position) {
        
        return (iCalendar.PointerElement*)((byte*)position + NodeDataOffset);
    }
    
    /// <summary>
    /// Linear search for the first node whose 32-bit element equals *searchValue, compared with
    /// IsEqualDword. A null startAfter starts at the head; otherwise the search starts at the node
    /// after startAfter, so passing the previous result finds the next match. Example: with
    /// elements 7, 3, 7, a search for 7 from null returns the first node, from that node returns
    /// the third, and from the third returns null.
    /// </summary>
    internal static __POSITION* FindNodeAfter(PointerNodeChain* p, iCalendar.PointerElement* searchValue, __POSITION* startAfter) {
        
        PointerNodeChain.CNode* node;
        
        if (startAfter == null) {
            node = (PointerNodeChain.CNode*)*(int*)((byte*)p + ListHeadOffset);
        }
        else {
            node = (PointerNodeChain.CNode*)*(int*)startAfter;
        }
        while (node != null) {
            iCalendar.PointerElement* element = (iCalendar.PointerElement*)((byte*)node + NodeDataOffset);
            // A null element or null search value is rejected through AfxThrowInvalidArgException.
            if ((element == null) || (searchValue == null)) {
                AfxThrowInvalidArgException();
                return (__POSITION*)node;
            }
            if (IsEqualDword(element, searchValue)) {
                return (__POSITION*)node;
            }
            // Advances along the next link at offset 0; a null link ends the loop, and the search
            // returns null.
            node = (PointerNodeChain.CNode*)*(int*)node;
        }
        return null;
    }
    
    /// <summary>
    /// Returns the node at zero-based nIndex by walking nIndex next links from the head, so the
    /// cost grows with the index. Example: with a count of 3, index 2 takes two steps to the third
    /// node, while 3 or -1 fail the bounds test and return null.
    /// </summary>
    internal static __POSITION* GetNodeByIndex(PointerNodeChain* p, int nIndex) {
        
        if ((nIndex < *(int*)((byte*)p + ListCountOffset)) && (nIndex >= 0)) {
            PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*(int*)((byte*)p + ListHeadOffset);
            while (nIndex != 0) {
                nIndex = nIndex - 1;
                node = (PointerNodeChain.CNode*)*(int*)node;
            }
            return (__POSITION*)node;
        }
        return null;
    }
    
    /// <summary>
    /// Puts node s on the free list by overwriting its next field with the old free-list head, then
    /// lowers the count by one. It does not touch head, tail or the neighbours' links, so the
    /// caller must already have unlinked s. When the count reaches 0, the header is zeroed, which
    /// also empties the free list s was just pushed onto, and the block chain goes to
    /// FreeDataChain.
    /// </summary>
    internal static void ReleaseNode(PointerNodeChain* p, PointerNodeChain.CNode* s) {
        
        *(int*)s = *(int*)((byte*)p + ListFreeListOffset);
        *(int*)((byte*)p + ListFreeListOffset) = (int)s;
        *(int*)((byte*)p + ListCountOffset) = *(int*)((byte*)p + ListCountOffset) - 1;
        if (*(int*)((byte*)p + ListCountOffset) == 0) {
            *(int*)((byte*)p + ListCountOffset) = 0;
            *(int*)((byte*)p + ListFreeListOffset) = 0;
            *(int*)((byte*)p + ListTailOffset) = 0;
            *(int*)((byte*)p + ListHeadOffset) = 0;
            // The block address is read here, before the next line zeroes it; swapping the two
            // lines would pass 0 instead.
            FreeDataChain((CPlex*)*(int*)((byte*)p + ListBlocksOffset));
            *(int*)((byte*)p + ListBlocksOffset) = 0;
        }
    }
    
    /// <summary>
    /// Copies through operatorAssign on the base list type, then sets the 32-bit field at offset 28
    /// of p to 0 whatever Other holds there. Returns p so assignments can be chained.
    /// </summary>
    internal static iCalendar.ComponentList* AssignPointerList(iCalendar.ComponentList* p, iCalendar.ComponentList* Other) {
        
        operatorAssign((iCalendar.ComponentListBase*)p, (iCalendar.ComponentListBase*)Other);
        
        *(int*)((byte*)p + 28) = 0;
        return p;
    }
    
    /// <summary>
    /// GetCount and GetSize read the same count field, so they always agree.
    /// </summary>
    internal static int GetCount(ParameterRecordList* p) => *(int*)((byte*)p + ListCountOffset);
    
    internal static int GetSize(ParameterRecordList* p) => *(int*)((byte*)p + ListCountOffset);
    
    /// <summary>
    /// Returns 1 for an empty list and 0 otherwise, as an int rather than a bool.
    /// </summary>
    internal static int IsEmpty(ParameterRecordList* p) => *(int*)((byte*)p + ListCountOffset) == 0 ? 1 : 0;
    
    /// <summary>
    /// Requires a non-empty list, because the head address is used without a null check.
    /// </summary>
    internal static iCalendar.ValueElement* GetHeadElement(ParameterRecordList* p) =>
            (iCalendar.ValueElement*)((byte*)*(int*)((byte*)p + ListHeadOffset) + NodeDataOffset);
    
    internal static iCalendar.ValueElement* GetHeadElementAlt(ParameterRecordList* p) =>
            (iCalendar.ValueElement*)((byte*)*(int*)((byte*)p + ListHeadOffset) + NodeDataOffset);
    
    /// <summary>
    /// Same precondition as GetHeadElement, applied to the tail address.
    /// </summary>
    internal static iCalendar.ValueElement* GetTailElement(ParameterRecordList* p) =>
            (iCalendar.ValueElement*)((byte*)*(int*)((byte*)p + ListTailOffset) + NodeDataOffset);
    
    internal static iCalendar.ValueElement* GetTailElementAlt(ParameterRecordList* p) =>
            (iCalendar.ValueElement*)((byte*)*(int*)((byte*)p + ListTailOffset) + NodeDataOffset);
    
    /// <summary>
    /// Empties the list without visiting any node: the header fields are zeroed and the block chain
    /// goes to FreeDataChain. Positions held before the call are no longer reachable from the
    /// header.
    /// </summary>
    internal static void RemoveAll(ParameterRecordList* p) {
        
        *(int*)((byte*)p + ListCountOffset) = 0;
        *(int*)((byte*)p + ListFreeListOffset) = 0;
        *(int*)((byte*)p + ListTailOffset) = 0;
        *(int*)((byte*)p + ListHeadOffset) = 0;
        // Reads the block address before the next line zeroes it.
        FreeDataChain((CPlex*)*(int*)((byte*)p + ListBlocksOffset));
        *(int*)((byte*)p + ListBlocksOffset) = 0;
    }
    
    /// <summary>
    /// Same null-when-empty rule as GetHead.
    /// </summary>
    internal static __POSITION* GetHeadNode(ParameterRecordList* p) => (__POSITION*)*(int*)((byte*)p + ListHeadOffset);
    
    internal static __POSITION* GetTailNode(ParameterRecordList* p) => (__POSITION*)*(int*)((byte*)p + ListTailOffset);
    
    /// <summary>
    /// Same walk as GetNextElement, typed for ValueElement entries; GetNextValueAlt repeats it.
    /// </summary>
    internal static iCalendar.ValueElement* GetNextValue(ParameterRecordList* p, __POSITION** rPosition) {
        
        ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)node;
        return (iCalendar.ValueElement*)((byte*)node + NodeDataOffset);
    }
    
    internal static iCalendar.ValueElement* GetNextValueAlt(ParameterRecordList* p, __POSITION** rPosition) {
        
        ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)node;
        return (iCalendar.ValueElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// Walks back through the previous link at offset 4; GetPrevValueAlt repeats it.
    /// </summary>
    internal static iCalendar.ValueElement* GetPrevValue(ParameterRecordList* p, __POSITION** rPosition) {
        
        ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)((byte*)node + 4);
        return (iCalendar.ValueElement*)((byte*)node + NodeDataOffset);
    }
    
    internal static iCalendar.ValueElement* GetPrevValueAlt(ParameterRecordList* p, __POSITION** rPosition) {
        
        ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*rPosition;
        *rPosition = (__POSITION*)*(int*)((byte*)node + 4);
        return (iCalendar.ValueElement*)((byte*)node + NodeDataOffset);
    }
    
    /// <summary>
    /// The element is 8 bytes past the node address, with no range or null check.
    /// </summary>
    internal static iCalendar.ValueElement* GetValueAt(ParameterRecordList* p, __POSITION* position) {
        
        return (iCalendar.ValueElement*)((byte*)position + NodeDataOffset);
    }
    
    internal static iCalendar.ValueElement* GetValueAtAlt(ParameterRecordList* p, __POSITION* position) {
        
        return (iCalendar.ValueElement*)((byte*)position + NodeDataOffset);
    }
    
    /// <summary>
    /// Same search as FindNodeAfter, but matches with IsEqualFlag. A null startAfter starts at the
    /// head; a non-null one starts at its successor.
    /// </summary>
    internal static __POSITION* FindValueAfter(ParameterRecordList* p, iCalendar.ValueElement* searchValue, __POSITION* startAfter) {
        
        ParameterRecordList.CNode* node;
        
        if (startAfter == null) {
            node = (ParameterRecordList.CNode*)*(int*)((byte*)p + ListHeadOffset);
        }
        else {
            node = (ParameterRecordList.CNode*)*(int*)startAfter;
        }
        while (node != null) {
            iCalendar.ValueElement* element = (iCalendar.ValueElement*)((byte*)node + NodeDataOffset);
            if ((element == null) || (searchValue == null)) {
                AfxThrowInvalidArgException();
                return (__POSITION*)node;
            }
            if (IsEqualFlag(element, searchValue)) {
                return (__POSITION*)node;
            }
            node = (ParameterRecordList.CNode*)*(int*)node;
        }
        return null;
    }
    
    /// <summary>
    /// Same bounds test and head walk as GetNodeByIndex: an index outside 0 to count - 1 returns
    /// null.
    /// </summary>
    internal static __POSITION* GetValueByIndex(ParameterRecordList* p, int nIndex) {
        
        if ((nIndex < *(int*)((byte*)p + ListCountOffset)) && (nIndex >= 0)) {
            ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*(int*)((byte*)p + ListHeadOffset);
            while (nIndex != 0) {
                nIndex = nIndex - 1;
                node = (ParameterRecordList.CNode*)*(int*)node;
            }
            return (__POSITION*)node;
        }
        return null;
    }
    
    /// <summary>
    /// Same free-list push and reset-at-zero as ReleaseNode; the caller must unlink s first.
    /// </summary>
    internal static void ReleaseValueNode(ParameterRecordList* p, ParameterRecordList.CNode* s) {
        
        *(int*)s = *(int*)((byte*)p + ListFreeListOffset);
        *(int*)((byte*)p + ListFreeListOffset) = (int)s;
        *(int*)((byte*)p + ListCountOffset) = *(int*)((byte*)p + ListCountOffset) - 1;
        if (*(int*)((byte*)p + ListCountOffset) == 0) {
            *(int*)((byte*)p + ListCountOffset) = 0;
            *(int*)((byte*)p + ListFreeListOffset) = 0;
            *(int*)((byte*)p + ListTailOffset) = 0;
            *(int*)((byte*)p + ListHeadOffset) = 0;
            FreeDataChain((CPlex*)*(int*)((byte*)p + ListBlocksOffset));
            *(int*)((byte*)p + ListBlocksOffset) = 0;
        }
    }
    
    /// <summary>
    /// Same steps as AssignPointerList for the parameter list type, clearing offset 28 of p
    /// afterwards.
    /// </summary>
    internal static iCalendar.ParameterList* AssignValueList(iCalendar.ParameterList* p, iCalendar.ParameterList* Other) {
        
        operatorAssign((iCalendar.ParameterListBase*)p, (iCalendar.ParameterListBase*)Other);
        
        *(int*)((byte*)p + 28) = 0;
        return p;
    }
    
    /// <summary>
    /// Each element wrapper holds one unsigned 32-bit value at offset 0. The setters return p so
    /// calls can be chained.
    /// </summary>
    internal static iCalendar.ComparableUInt* SetComparableZero(iCalendar.ComparableUInt* p) {
        
        *(uint*)p = 0u;
        return p;
    }
    
    internal static iCalendar.ComparableUInt* SetComparableValue(iCalendar.ComparableUInt* p, uint Value) {
        
        *(uint*)p = Value;
        return p;
    }
    
    internal static uint GetComparableValue(iCalendar.ComparableUInt* p) => *(uint*)p;
    
    /// <summary>
    /// Comparisons are unsigned, so 0xFFFFFFFF counts as greater than 1 here, though it would be -1
    /// as an int. MarshalAs U1 marshals the bool result as a single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLessComparable(iCalendar.ComparableUInt* p, iCalendar.ComparableUInt* Other) =>
            *(uint*)p < *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsGreaterComparable(iCalendar.ComparableUInt* p, iCalendar.ComparableUInt* Other) => *(uint*)p > *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEqualComparable(iCalendar.ComparableUInt* p, iCalendar.ComparableUInt* Other) => *(uint*)p == *(uint*)Other;
    
    internal static iCalendar.ComparableWord* SetWordZero(iCalendar.ComparableWord* p) {
        
        *(uint*)p = 0u;
        return p;
    }
    
    internal static iCalendar.ComparableWord* SetWordValue(iCalendar.ComparableWord* p, uint Value) {
        
        *(uint*)p = Value;
        return p;
    }
    
    internal static uint GetWordValue(iCalendar.ComparableWord* p) => *(uint*)p;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLessWord(iCalendar.ComparableWord* p, iCalendar.ComparableWord* Other) =>
            *(uint*)p < *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsGreaterWord(iCalendar.ComparableWord* p, iCalendar.ComparableWord* Other) =>
            *(uint*)p > *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEqualWord(iCalendar.ComparableWord* p, iCalendar.ComparableWord* Other) =>
            *(uint*)p == *(uint*)Other;
    
    internal static iCalendar.PointerElement* SetDwordZero(iCalendar.PointerElement* p) {
        
        *(uint*)p = 0u;
        return p;
    }
    
    internal static iCalendar.PointerElement* SetDwordValue(iCalendar.PointerElement* p, uint Value) {
        
        *(uint*)p = Value;
        return p;
    }
    
    internal static uint GetDwordValue(iCalendar.PointerElement* p) => *(uint*)p;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLessDword(iCalendar.PointerElement* p, iCalendar.PointerElement* Other) => *(uint*)p < *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsGreaterDword(iCalendar.PointerElement* p, iCalendar.PointerElement* Other) => *(uint*)p > *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEqualDword(iCalendar.PointerElement* p, iCalendar.PointerElement* Other) => *(uint*)p == *(uint*)Other;
    
    /// <summary>
    /// Unlike the zero setters of the other wrappers, this one stores 1.
    /// </summary>
    internal static iCalendar.ValueElement* SetFlagSet(iCalendar.ValueElement* p) {
        
        *(uint*)p = 1u;
        return p;
    }
    
    internal static iCalendar.ValueElement* SetFlagValue(iCalendar.ValueElement* p, uint Value) {
        
        *(uint*)p = Value;
        return p;
    }
    
    internal static uint GetFlagValue(iCalendar.ValueElement* p) => *(uint*)p;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLessFlag(iCalendar.ValueElement* p, iCalendar.ValueElement* Other) => *(uint*)p < *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsGreaterFlag(iCalendar.ValueElement* p, iCalendar.ValueElement* Other) => *(uint*)p > *(uint*)Other;
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsEqualFlag(iCalendar.ValueElement* p, iCalendar.ValueElement* Other) => *(uint*)p == *(uint*)Other;
    
    /// <summary>
    /// Returns 1 when both values are equal and 0 otherwise, so it reports equality, not ordering:
    /// 5 and 5 give 1, while 5 and 6 give 0. A null argument goes to AfxThrowInvalidArgException.
    /// </summary>
    internal static int CompareComparable(iCalendar.ComparableUInt* pElement1, iCalendar.ComparableUInt* pElement2) {
        
        if ((pElement1 == null) || (pElement2 == null)) {
            AfxThrowInvalidArgException();
        }
        return (*(uint*)pElement1 == *(uint*)pElement2) ? 1 : 0;
    }
    
    /// <summary>
    /// Copies nCount 4-byte elements between the array and the archive. It writes when bit 0 of the
    /// archive mode word is clear and reads when it is set. A zero count transfers nothing, and a
    /// null array is accepted only with a zero count. Large counts are split: 600000000 elements go
    /// as 536870911 and then 63129089.
    /// </summary>
    internal static void SerializeComparableElements(CArchive* ar, iCalendar.ComparableUInt* pElements, int nCount) {
        if (((nCount != 0) && (pElements == null))) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        if ((*(int*)((byte*)ar + ArchiveModeOffset) & 1) == 0) {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                WriteArchive(ar, cursor, chunk * 4u);
                remaining = remaining - chunk;
                cursor = cursor + chunk * 4u;
            }
        }
        else {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                uint byteCount = chunk * 4u;
                // A short read calls AfxThrowArchiveException with code 3 and stops, leaving the
                // elements read so far in place.
                if (ReadArchive(ar, cursor, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                remaining = remaining - chunk;
                cursor = cursor + byteCount;
            }
        }
    }
    
    /// <summary>
    /// Same equality result as CompareComparable: 1 for equal, 0 otherwise.
    /// </summary>
    internal static int CompareWord(iCalendar.ComparableWord* pElement1, iCalendar.ComparableWord* pElement2) {
        
        if ((pElement1 == null) || (pElement2 == null)) {
            AfxThrowInvalidArgException();
        }
        return (*(uint*)pElement1 == *(uint*)pElement2) ? 1 : 0;
    }
    
    /// <summary>
    /// Same chunked transfer as SerializeComparableElements, for ComparableWord arrays.
    /// </summary>
    internal static void SerializeWordElements(CArchive* ar, iCalendar.ComparableWord* pElements, int nCount) {
        if (((nCount != 0) && (pElements == null))) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        if ((*(int*)((byte*)ar + ArchiveModeOffset) & 1) == 0) {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                WriteArchive(ar, cursor, chunk * 4u);
                remaining = remaining - chunk;
                cursor = cursor + chunk * 4u;
            }
        }
        else {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                uint byteCount = chunk * 4u;
                if (ReadArchive(ar, cursor, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                remaining = remaining - chunk;
                cursor = cursor + byteCount;
            }
        }
    }
    
    /// <summary>
    /// Same equality result as CompareComparable, for PointerElement values.
    /// </summary>
    internal static int CompareDword(iCalendar.PointerElement* pElement1, iCalendar.PointerElement* pElement2) {
        
        if ((pElement1 == null) || (pElement2 == null)) {
            AfxThrowInvalidArgException();
        }
        return (*(uint*)pElement1 == *(uint*)pElement2) ? 1 : 0;
    }
    
    /// <summary>
    /// Same chunked transfer as SerializeComparableElements, for PointerElement arrays.
    /// </summary>
    internal static void SerializeDwordElements(CArchive* ar, iCalendar.PointerElement* pElements, int nCount) {
        if (((nCount != 0) && (pElements == null))) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        if ((*(int*)((byte*)ar + ArchiveModeOffset) & 1) == 0) {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                WriteArchive(ar, cursor, chunk * 4u);
                remaining = remaining - chunk;
                cursor = cursor + chunk * 4u;
            }
        }
        else {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                uint byteCount = chunk * 4u;
                if (ReadArchive(ar, cursor, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                remaining = remaining - chunk;
                cursor = cursor + byteCount;
            }
        }
    }
    
    /// <summary>
    /// Same equality result as CompareComparable, for ValueElement values.
    /// </summary>
    internal static int CompareFlag(iCalendar.ValueElement* pElement1, iCalendar.ValueElement* pElement2) {
        
        if ((pElement1 == null) || (pElement2 == null)) {
            AfxThrowInvalidArgException();
        }
        return (*(uint*)pElement1 == *(uint*)pElement2) ? 1 : 0;
    }
    
    /// <summary>
    /// Same chunked transfer as SerializeComparableElements, for ValueElement arrays.
    /// </summary>
    internal static void SerializeFlagElements(CArchive* ar, iCalendar.ValueElement* pElements, int nCount) {
        if (((nCount != 0) && (pElements == null))) {
            AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        byte* cursor = (byte*)pElements;
        if ((*(int*)((byte*)ar + ArchiveModeOffset) & 1) == 0) {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                WriteArchive(ar, cursor, chunk * 4u);
                remaining = remaining - chunk;
                cursor = cursor + chunk * 4u;
            }
        }
        else {
            while (remaining > 0u) {
                uint chunk = (remaining < MaxChunkElements) ? remaining : MaxChunkElements;
                uint byteCount = chunk * 4u;
                if (ReadArchive(ar, cursor, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, null);
                    return;
                }
                remaining = remaining - chunk;
                cursor = cursor + byteCount;
            }
        }
    }
    
    /// <summary>
    /// Passes ExitHandlerA's address to _atexit_m. The four Register* methods differ only in the
    /// handler they pass.
    /// </summary>
    internal static void RegisterExitHandlerA() {
        _atexit_m((delegate*<void>)(&ExitHandlerA));
    }
    
    internal static void RegisterExitHandlerB() {
        _atexit_m((delegate*<void>)(&ExitHandlerB));
    }
    
    /// <summary>
    /// Runs CleanupTimeZoneRepository on p, then passes p to operatorDelete only when bit 0 of s is
    /// set. With s = 1, p is cleaned up and deleted; with s = 0, it is only cleaned up, for storage
    /// owned elsewhere. p is returned either way and must not be dereferenced after a delete.
    /// </summary>
    internal static void* DestroyTimeZoneRepository(CalendarMgr.CTimeZoneRepository* p, uint s) {
        
        CleanupTimeZoneRepository(p);
        if ((s & 1u) != 0u) {
            operatorDelete(p);
        }
        return (void*)p;
    }
    
    internal static void RegisterExitHandlerC() {
        _atexit_m((delegate*<void>)(&ExitHandlerC));
    }
    
    internal static void RegisterExitHandlerD() {
        _atexit_m((delegate*<void>)(&ExitHandlerD));
    }
}
