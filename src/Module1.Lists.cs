/*
 * Helpers that work on raw structure pointers through fixed byte offsets, with addresses stored
 * and read as 32-bit ints. Most of them serve a family of doubly linked lists (SlotRecord,
 * SegmentRecord, ChunkRecord, CellRecord, DateTimeList) that share one layout: head at offset 4,
 * tail at 8, count at 12, a free-node list at 16 and a CPlex block chain at 20, with each node
 * holding its next link at 0, its previous link at 4 and its element at 8. Callers take a position
 * from a head or tail accessor and step it with the next and previous accessors. Unlinked nodes go
 * back to the pool, and the whole record is reset once the count reaches zero. Other helpers read
 * RFC 822 address fields, run a hashed BlockRecord map with its own entry pool, reset or release
 * iCalendar blocks that cache a position at offset 28, and pass dependency setup on to the mailbox
 * manager.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsHostEmpty(
		CRfc822Address* p)
	{
		// Returns the negation of IsEmpty on the host field at offset 8, the same field
		// GetHostText reads, so the result is true when that field has content.
		return !IsEmpty((ATL.NativeChars*)((nint)p + 8));
	}

	internal unsafe static sbyte* GetMailboxText(
		CRfc822Address* p)
	{
		// The address record holds the raw text at offset 0, the mailbox at 4 and the host at 8,
		// so these three accessors differ only in the offset they pass to GetAnsiChars.
		return GetAnsiChars((ATL.NativeChars*)((nint)p + 4));
	}

	internal unsafe static sbyte* GetHostText(
		CRfc822Address* p)
	{
		return GetAnsiChars((ATL.NativeChars*)((nint)p + 8));
	}

	internal unsafe static sbyte* GetRawText(
		CRfc822Address* p)
	{
		return GetAnsiChars((ATL.NativeChars*)p);
	}

	internal unsafe static CRfc822Address* CopyAddress(
		CRfc822Address* p,
		CRfc822Address* src)
	{
		// Copies field by field through operatorAssign rather than as one block, so each field's
		// own assignment runs: five ValueBox fields at offsets 0 to 16, then four ValueHandle
		// fields at 20 to 32. Returns p so assignments can chain.
		operatorAssign((ATL.ValueBox*)p, (ATL.ValueBox*)src);
		operatorAssign((ATL.ValueBox*)((nint)p + 4), (ATL.ValueBox*)((nint)src + 4));
		operatorAssign((ATL.ValueBox*)((nint)p + 8), (ATL.ValueBox*)((nint)src + 8));
		operatorAssign((ATL.ValueBox*)((nint)p + 12), (ATL.ValueBox*)((nint)src + 12));
		operatorAssign((ATL.ValueBox*)((nint)p + 16), (ATL.ValueBox*)((nint)src + 16));
		operatorAssign((ATL.ValueHandle*)((nint)p + 20), (ATL.ValueHandle*)((nint)src + 20));
		operatorAssign((ATL.ValueHandle*)((nint)p + 24), (ATL.ValueHandle*)((nint)src + 24));
		operatorAssign((ATL.ValueHandle*)((nint)p + 28), (ATL.ValueHandle*)((nint)src + 28));
		operatorAssign((ATL.ValueHandle*)((nint)p + 32), (ATL.ValueHandle*)((nint)src + 32));
		return p;
	}

	internal unsafe static _Rfc822Address* GetFirstAddress(
		CRfc822AddressList* p)
	{
		// The list record's first word is the head entry pointer, read as a 32-bit int and cast
		// back. It is null for an empty list, which is exactly what IsAddressListEmpty tests.
		return (_Rfc822Address*)*(int*)p;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsAddressListEmpty(
		CRfc822AddressList* p)
	{
		return *(int*)p == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsCalendarValid(
		CalendarMgr.CCalendar* p)
	{
		return true;
	}

	internal unsafe static CalendarMgr.CCalendarEvent* FindCalendarEvent(
		CalendarMgr.CCalendar* p,
		uint dwEventId)
	{
		SetLastError(50u);
		return null;
	}

	internal unsafe static CalendarMgr.CCalendarEvent* CreateCalendarEvent(
		CalendarMgr.CCalendar* p,
		iCalendar.CEvent* pTemplate,
		iCalendar.CEventId* pEventId)
	{
		SetLastError(50u);
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RemoveCalendarEvent(
		CalendarMgr.CCalendar* p,
		CalendarMgr.CEventId* s)
	{
		SetLastError(50u);
		return false;
	}

	internal unsafe static CalendarMgr.CCalendarEvent* GetCalendarEvent(
		CalendarMgr.CCalendar* p,
		CalendarMgr.CEventId* s)
	{
		SetLastError(50u);
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SaveCalendar(
		CalendarMgr.CCalendar* p)
	{
		SetLastError(50u);
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SynchronizeCalendar(
		CalendarMgr.CCalendar* p,
		_FILETIME KnownVersion,
		_FILETIME* pNewVersion,
		CalendarMgr.CEventIdList* pDeleted,
		CalendarMgr.CEventIdList* pModified,
		CalendarMgr.CEventIdList* pAdded)
	{
		SetLastError(50u);
		return false;
	}

	internal unsafe static void ResetPublishedViews(
		CalendarMgr.CCalendar* p)
	{
		// Empties the published view list held at offset 8 inside the calendar; no other part of
		// the calendar is changed.
		RemoveAll((CalendarMgr.CPublishedCalendarViewList*)((nint)p + 8));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitDependency(
		CalendarMgr.CCalendarMgrDependancy* p,
		CMailServer* s)
	{
		// Both arguments are unused; the result is whatever InitMailboxManager reports, just as
		// TermDependency returns what TermMailboxManager reports.
		return InitMailboxManager();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TermDependency(
		CalendarMgr.CCalendarMgrDependancy* p)
	{
		return TermMailboxManager();
	}

	/// <summary>
	/// Only the single byte at offset 4 is copied from src; every other field of p keeps its value.
	/// p is returned so assignments chain.
	/// </summary>
	internal unsafe static CalendarMgr.CCalendarMgrDependancy* CopyDependencyFlag(
		CalendarMgr.CCalendarMgrDependancy* p,
		CalendarMgr.CCalendarMgrDependancy* src)
	{
		*(byte*)((nint)p + 4) = *(byte*)((nint)src + 4);
		return p;
	}

	internal unsafe static void OnMailServerChanged(
		MailServerHandle* p,
		CMailServer* Param)
	{
	}

	/// <summary>
	/// Clears the cached position at 28, then the count, free list, tail and head, and frees the
	/// CPlex chain at 20. Elements are not destroyed one by one, and every node lived in the freed
	/// blocks, so no position taken before the reset is valid afterwards.
	/// </summary>
	internal unsafe static void ResetEventBlock(
		iCalendar.DateListNode* p)
	{
		*(int*)((nint)p + 28) = 0;
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		// The chain pointer is read before it is cleared, and clearing it afterwards keeps a
		// second reset from freeing the same blocks again.
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static void ResetAlarmBlock(
		iCalendar.AlarmBlock* p)
	{
		*(int*)((nint)p + 28) = 0;
		// The cached position is zeroed before RemoveAll, because RemoveAll returns every node to
		// the pool and a cache left set would name a freed node.
		RemoveAll((DateTimeList*)p);
	}

	internal unsafe static void RemoveAlarmAt(
		iCalendar.AlarmBlock* p,
		__POSITION* position)
	{
		// When the cached position at offset 28 names the node being removed, it is cleared first,
		// because RemoveAt hands that node back to the pool. A cache pointing at any other node is
		// kept.
		if ((__POSITION*)*(uint*)((nint)p + 28) == position) {
			*(int*)((nint)p + 28) = 0;
		}
		RemoveAt((DateTimeList*)p, position);
	}

	internal unsafe static void ResetTodoBlock(
		iCalendar.TodoBlock* p)
	{
		*(int*)((nint)p + 28) = 0;
		RemoveAll((TodoBase*)p);
	}

	internal unsafe static void RemoveTodoAt(
		iCalendar.TodoBlock* p,
		__POSITION* position)
	{
		// Same rule as alarms: clear the cached position at offset 28 when it names the node being
		// removed, before RemoveAt unlinks it.
		if ((__POSITION*)*(uint*)((nint)p + 28) == position) {
			*(int*)((nint)p + 28) = 0;
		}
		RemoveAt((TodoBase*)p, position);
	}

	/// <summary>
	/// Same steps as ResetEventBlock on the IntegerListNode layout: the cache at 28, the list
	/// fields, then the CPlex chain at 20.
	/// </summary>
	internal unsafe static void ResetJournalBlock(
		iCalendar.IntegerListNode* p)
	{
		*(int*)((nint)p + 28) = 0;
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static void ResetFreeBusyBlock(
		iCalendar.FreeBusyBlock* p)
	{
		*(int*)((nint)p + 28) = 0;
		RemoveAll((FreeBusyBase*)p);
	}

	internal unsafe static void RemoveFreeBusyAt(
		iCalendar.FreeBusyBlock* p,
		__POSITION* position)
	{
		if ((__POSITION*)*(uint*)((nint)p + 28) == position) {
			*(int*)((nint)p + 28) = 0;
		}
		RemoveAt((FreeBusyBase*)p, position);
	}

	internal unsafe static void* ReleaseEventBlock(
		iCalendar.DateListNode* p,
		uint flags)
	{
		// Runs the destructor in place, then bit 0 of flags decides whether the storage is also
		// freed with operatorDelete. With flags 1 the memory is released; with 0 only the contents
		// are torn down and the caller keeps the storage. p is returned either way, so after a
		// freeing call the returned value must not be dereferenced.
		destructor((iCalendar.DateListBase*)p);
		if ((flags & 1u) != 0u) {
			operatorDelete(p);
		}
		return (void*)p;
	}

	internal unsafe static void* ReleaseBaseBlock(
		iCalendar.DateListBase* p,
		uint flags)
	{
		destructor(p);
		if ((flags & 1u) != 0u) {
			operatorDelete(p);
		}
		return (void*)p;
	}

	internal unsafe static void* ReleaseJournalBlock(
		iCalendar.IntegerListNode* p,
		uint flags)
	{
		// Same flags rule as ReleaseEventBlock: the destructor always runs, and operatorDelete
		// runs only when bit 0 is set.
		destructor((iCalendar.IntegerListBase*)p);
		if ((flags & 1u) != 0u) {
			operatorDelete(p);
		}
		return (void*)p;
	}

	internal unsafe static void* ReleaseJournalBase(
		iCalendar.IntegerListBase* p,
		uint flags)
	{
		destructor(p);
		if ((flags & 1u) != 0u) {
			operatorDelete(p);
		}
		return (void*)p;
	}

	internal unsafe static void* ReleaseTimezoneBlock(
		iCalendar.ByDayListBase* p,
		uint flags)
	{
		// Same pattern again for the by-day list base: destroy in place, then free only when bit 0
		// of flags is set.
		destructor(p);
		if ((flags & 1u) != 0u) {
			operatorDelete(p);
		}
		return (void*)p;
	}

	internal unsafe static int GetItemCount(
		SlotRecord* p)
	{
		// In this list layout the count of linked nodes is the int at offset 12; GetElementCount
		// reads the same field.
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetElementCount(
		SlotRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsItemListEmpty(
		SlotRecord* p)
	{
		// Returns 1 for an empty list and 0 otherwise, as an int rather than a bool.
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	internal unsafe static ATL.ValueHandle* GetFirstElementSlot(
		SlotRecord* p)
	{
		// The head node address plus 8 is the element inside the head node. The list must not be
		// empty: with a head of 0 the sum is address 8, which is not an element.
		return (ATL.ValueHandle*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static ATL.ValueHandle* GetFirstElementSlotRef(
		SlotRecord* p)
	{
		return (ATL.ValueHandle*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static ATL.ValueHandle* GetLastElementSlot(
		SlotRecord* p)
	{
		// Same as the head accessor but goes through the tail at offset 8; the Ref twin is
		// identical.
		return (ATL.ValueHandle*)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static ATL.ValueHandle* GetLastElementSlotRef(
		SlotRecord* p)
	{
		return (ATL.ValueHandle*)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static void ClearObjectList(
		SlotRecord* p)
	{
		// Unlike the other clear routines, this one first walks the chain from the head and runs
		// DestructorH on each ValueHandle element at node offset 8. Only then are the count, free
		// list, tail and head zeroed and the CPlex chain at 20 freed.
		SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)((nint)p + 4);
		while (s != null) {
			DestructorH((ATL.ValueHandle*)((nint)s + 8));
			// The next link at offset 0 is read after DestructorH, which works only on the element
			// at offset 8, so the walk does not depend on the released element.
			s = (SlotRecord.CNode*)*(int*)s;
		}
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static __POSITION* GetHeadPosition(
		SlotRecord* p)
	{
		// The head node itself serves as the position. Null marks an empty list, so a loop over
		// GetNextObject stops at once.
		return (__POSITION*)*(int*)((nint)p + 4);
	}

	internal unsafe static __POSITION* GetTailPosition(
		SlotRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 8);
	}

	internal unsafe static ATL.ValueHandle* GetNextObject(
		SlotRecord* p,
		__POSITION** rPosition)
	{
		// Reads the node named by *rPosition, moves the caller's position to that node's next link
		// at offset 0, and returns its element. *rPosition must not be null. At the tail the next
		// link is null, so pos = GetHeadPosition followed by while (pos) GetNextObject(&pos)
		// visits every node once and then stops.
		SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (ATL.ValueHandle*)((nint)s + 8);
	}

	internal unsafe static ATL.ValueHandle* GetNextObjectRef(
		SlotRecord* p,
		__POSITION** rPosition)
	{
		SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (ATL.ValueHandle*)((nint)s + 8);
	}

	internal unsafe static ATL.ValueHandle* GetPrevObject(
		SlotRecord* p,
		__POSITION** rPosition)
	{
		// Mirror of GetNextObject: the position moves to the previous link at offset 4, so
		// iterating from GetTailPosition walks backward until the head's null previous link.
		SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (ATL.ValueHandle*)((nint)s + 8);
	}

	internal unsafe static ATL.ValueHandle* GetPrevObjectRef(
		SlotRecord* p,
		__POSITION** rPosition)
	{
		SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (ATL.ValueHandle*)((nint)s + 8);
	}

	internal unsafe static ATL.ValueHandle* GetObjectAt(
		SlotRecord* p,
		__POSITION* position)
	{
		// A position is a node address, so the element is at position plus 8, with no check that
		// the node belongs to p.
		return (ATL.ValueHandle*)((nint)position + 8);
	}

	internal unsafe static ATL.ValueHandle* GetObjectAtRef(
		SlotRecord* p,
		__POSITION* position)
	{
		return (ATL.ValueHandle*)((nint)position + 8);
	}

	internal unsafe static void SetObjectAt(
		SlotRecord* p,
		__POSITION* pos,
		ATL.ValueHandle* newElement)
	{
		// Assigns through operatorAssign, so the handle already in the node is replaced by
		// ValueHandle assignment rather than overwritten byte by byte.
		operatorAssign((ATL.ValueHandle*)((nint)pos + 8), newElement);
	}

	internal unsafe static __POSITION* FindObject(
		SlotRecord* p,
		ATL.ValueHandle* searchValue,
		__POSITION* startAfter)
	{
		SlotRecord.CNode* s;
		// A null startAfter starts the search at the head. Otherwise it starts at the node after
		// startAfter, so passing in the last match continues the search without finding that match
		// again.
		if (startAfter == null) {
			s = (SlotRecord.CNode*)*(int*)((nint)p + 4);
		} else {
			s = (SlotRecord.CNode*)*(int*)startAfter;
		}
		while (s != null) {
			ATL.ValueHandle* t = (ATL.ValueHandle*)((nint)s + 8);
			if (t == null || searchValue == null) {
				AfxThrowInvalidArgException();
				return (__POSITION*)s;
			}
			// A match is CompareWideString returning 0 against the converted search value.
			if (CompareWideString(t, GetWideChars((ATL.NativeTimeZoneId*)searchValue)) == 0) {
				return (__POSITION*)s;
			}
			s = (SlotRecord.CNode*)*(int*)s;
		}
		return null;
	}

	internal unsafe static __POSITION* FindObjectIndex(
		SlotRecord* p,
		int nIndex)
	{
		// Valid indices run from 0 to count minus 1; anything else returns null. The walk follows
		// next links nIndex times, so with a count of 5, index 2 steps twice and returns the third
		// node, while index 5 or -1 returns null. Cost grows with the index.
		if (nIndex < *(int*)((nint)p + 12) && nIndex >= 0) {
			SlotRecord.CNode* s = (SlotRecord.CNode*)*(int*)((nint)p + 4);
			while (nIndex != 0) {
				nIndex = nIndex - 1;
				s = (SlotRecord.CNode*)*(int*)s;
			}
			return (__POSITION*)s;
		}
		return null;
	}

	/// <summary>
	/// Releases the element with DestructorH, then pushes the node onto the free list at offset 16
	/// and decrements the count at offset 12. The node must already be unlinked from the head and
	/// tail chain.
	/// </summary>
	internal unsafe static void ReturnNodeToPool(
		SlotRecord* p,
		SlotRecord.CNode* s)
	{
		DestructorH((ATL.ValueHandle*)((nint)s + 8));
		*(int*)s = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		// When the last node comes back, ClearObjectList resets the whole record and frees the
		// CPlex chain. That also frees the node just pushed, and the free list is zeroed along
		// with it.
		if (*(int*)((nint)p + 12) == 0) {
			ClearObjectList(p);
		}
	}

	internal unsafe static int GetMapCount(
		BlockRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetMapEntryCount(
		BlockRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsMapEmpty(
		BlockRecord* p)
	{
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	/// <summary>
	/// Stores the pointer, as a 32-bit value, into the slot that GetOrAddValue returns for key. A
	/// pointer already in that slot is overwritten and not released here.
	/// </summary>
	internal unsafe static void SetMapValue(
		BlockRecord* p,
		sbyte* key,
		DirectoryUtils.CParameterValues* newValue)
	{
		*(int*)GetOrAddValue(p, key) = (int)newValue;
	}

	internal unsafe static int RemoveMapKey(
		BlockRecord* p,
		sbyte* key)
	{
		// A null table pointer at offset 4 means no buckets exist, so no key can be present and 0
		// is returned before any hashing.
		if (*(int*)((nint)p + 4) == 0) {
			return 0;
		}
		uint hash = HashAnsi(key);
		// The bucket address is the table base plus (hash modulo table size) times 4. With size 17
		// and hash 37, the bucket is 3 and the slot is 12 bytes past the base. slot always holds
		// the address of the link that points at s: first the bucket entry, then a previous
		// entry's next field at offset 8. So unlinking s is a single store wherever it sits.
		int* slot = (int*)((int)(hash % (uint)*(int*)((nint)p + 8) * 4u) + *(int*)((nint)p + 4));
		BlockRecord.CAssoc* s = (BlockRecord.CAssoc*)*slot;
		while (s != null) {
			// The stored hash at offset 12 is compared first, so the key comparison in
			// CompareAnsiString runs only for entries whose hash is equal.
			if (*(int*)((nint)s + 12) == (int)hash && CompareAnsiString((ATL.ValueBox*)s, key) == 0) {
				*slot = *(int*)((nint)s + 8);
				// s is unlinked before DestructorH releases the key box at offset 0. Its next
				// field is then reused to chain it onto the free list at offset 16.
				DestructorH((ATL.ValueBox*)s);
				*(int*)((nint)s + 8) = *(int*)((nint)p + 16);
				*(int*)((nint)p + 16) = (int)s;
				*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
				// The last removal hands the whole map to RemoveAll. Any entry pointer held from
				// before the call must not be used after this.
				if (*(int*)((nint)p + 12) == 0) {
					RemoveAll(p);
				}
				return 1;
			}
			// slot becomes this entry's next field, so a later match can be unlinked through it.
			slot = (int*)((nint)s + 8);
			s = (BlockRecord.CAssoc*)*slot;
		}
		return 0;
	}

	internal unsafe static __POSITION* GetMapStartPosition(
		BlockRecord* p)
	{
		// Returns null for an empty map and otherwise ~0, with all bits set. That value is a start
		// marker, not an entry address, so it must never be dereferenced as an entry.
		int s = 0;
		if (*(int*)((nint)p + 12) != 0) {
			s = ~s;
		}
		return (__POSITION*)s;
	}

	internal unsafe static uint GetHashTableSize(
		BlockRecord* p)
	{
		return (uint)*(int*)((nint)p + 8);
	}

	internal unsafe static void ReturnEntryToPool(
		BlockRecord* p,
		BlockRecord.CAssoc* s)
	{
		// Same pooling as RemoveMapKey: release the contents, push the entry onto the free list at
		// offset 16, and decrement the count. An empty map then goes to RemoveAll.
		DestructorH((ATL.ValueBox*)s);
		*(int*)((nint)s + 8) = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		if (*(int*)((nint)p + 12) == 0) {
			RemoveAll(p);
		}
	}

	internal unsafe static int GetContentLineCount(
		SegmentRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetContentLineTotal(
		SegmentRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsContentLineListEmpty(
		SegmentRecord* p)
	{
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	internal unsafe static DirectoryUtils.CContentLine** GetFirstContentLineSlot(
		SegmentRecord* p)
	{
		// The element at node offset 8 is itself a CContentLine pointer, so this returns the
		// address of that pointer inside the head node. The list must not be empty.
		return (DirectoryUtils.CContentLine**)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetFirstContentLineSlotRef(
		SegmentRecord* p)
	{
		return (DirectoryUtils.CContentLine**)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetLastContentLineSlot(
		SegmentRecord* p)
	{
		return (DirectoryUtils.CContentLine**)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetLastContentLineSlotRef(
		SegmentRecord* p)
	{
		return (DirectoryUtils.CContentLine**)(*(int*)((nint)p + 8) + 8);
	}

	/// <summary>
	/// Resets the record and frees the CPlex chain without touching the elements. The CContentLine
	/// objects the nodes pointed to are not released here.
	/// </summary>
	internal unsafe static void ClearContentLines(
		SegmentRecord* p)
	{
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static __POSITION* GetContentLineHead(
		SegmentRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 4);
	}

	internal unsafe static __POSITION* GetContentLineTail(
		SegmentRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetNextContentLine(
		SegmentRecord* p,
		__POSITION** rPosition)
	{
		SegmentRecord.CNode* s = (SegmentRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (DirectoryUtils.CContentLine**)((nint)s + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetNextContentLineRef(
		SegmentRecord* p,
		__POSITION** rPosition)
	{
		SegmentRecord.CNode* s = (SegmentRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (DirectoryUtils.CContentLine**)((nint)s + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetPrevContentLine(
		SegmentRecord* p,
		__POSITION** rPosition)
	{
		SegmentRecord.CNode* s = (SegmentRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (DirectoryUtils.CContentLine**)((nint)s + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetPrevContentLineRef(
		SegmentRecord* p,
		__POSITION** rPosition)
	{
		SegmentRecord.CNode* s = (SegmentRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (DirectoryUtils.CContentLine**)((nint)s + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetContentLineAt(
		SegmentRecord* p,
		__POSITION* position)
	{
		return (DirectoryUtils.CContentLine**)((nint)position + 8);
	}

	internal unsafe static DirectoryUtils.CContentLine** GetContentLineAtRef(
		SegmentRecord* p,
		__POSITION* position)
	{
		return (DirectoryUtils.CContentLine**)((nint)position + 8);
	}

	/// <summary>
	/// Only the pointer value is stored in the node's element slot. The CContentLine previously
	/// there is not released, and the new one is not copied.
	/// </summary>
	internal unsafe static void SetContentLineAt(
		SegmentRecord* p,
		__POSITION* pos,
		DirectoryUtils.CContentLine** newElement)
	{
		*(int*)((nint)pos + 8) = *(int*)newElement;
	}

	internal unsafe static __POSITION* FindContentLine(
		SegmentRecord* p,
		DirectoryUtils.CContentLine** searchValue,
		__POSITION* startAfter)
	{
		SegmentRecord.CNode* s;
		if (startAfter == null) {
			s = (SegmentRecord.CNode*)*(int*)((nint)p + 4);
		} else {
			s = (SegmentRecord.CNode*)*(int*)startAfter;
		}
		while (s != null) {
			DirectoryUtils.CContentLine** t = (DirectoryUtils.CContentLine**)((nint)s + 8);
			if (t == null || searchValue == null) {
				AfxThrowInvalidArgException();
				return (__POSITION*)s;
			}
			// Content lines match by pointer identity, so two distinct objects with equal contents
			// do not match.
			if (*(int*)t == *(int*)searchValue) {
				return (__POSITION*)s;
			}
			s = (SegmentRecord.CNode*)*(int*)s;
		}
		return null;
	}

	internal unsafe static __POSITION* FindContentLineIndex(
		SegmentRecord* p,
		int nIndex)
	{
		// Same bounds rule as FindObjectIndex: only indices from 0 to count minus 1 yield a node.
		if (nIndex < *(int*)((nint)p + 12) && nIndex >= 0) {
			SegmentRecord.CNode* s = (SegmentRecord.CNode*)*(int*)((nint)p + 4);
			while (nIndex != 0) {
				nIndex = nIndex - 1;
				s = (SegmentRecord.CNode*)*(int*)s;
			}
			return (__POSITION*)s;
		}
		return null;
	}

	internal unsafe static void ReturnContentLineNode(
		SegmentRecord* p,
		SegmentRecord.CNode* s)
	{
		*(int*)s = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		// Unlike ReturnNodeToPool, this does not destroy the element, which is a plain pointer.
		// When the count reaches zero the record is reset inline with the same steps as
		// ClearContentLines, and freeing the CPlex chain frees every pooled node with it.
		if (*(int*)((nint)p + 12) == 0) {
			*(int*)((nint)p + 12) = 0;
			*(int*)((nint)p + 16) = 0;
			*(int*)((nint)p + 8) = 0;
			*(int*)((nint)p + 4) = 0;
			FreeDataChain((CPlex*)*(int*)((nint)p + 20));
			*(int*)((nint)p + 20) = 0;
		}
	}

	internal unsafe static int GetPropertyCount(
		ChunkRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetPropertyTotal(
		ChunkRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsPropertyListEmpty(
		ChunkRecord* p)
	{
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	internal unsafe static iCalendar.CProperty** GetFirstPropertySlot(
		ChunkRecord* p)
	{
		return (iCalendar.CProperty**)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CProperty** GetFirstPropertySlotRef(
		ChunkRecord* p)
	{
		return (iCalendar.CProperty**)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CProperty** GetLastPropertySlot(
		ChunkRecord* p)
	{
		return (iCalendar.CProperty**)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static iCalendar.CProperty** GetLastPropertySlotRef(
		ChunkRecord* p)
	{
		return (iCalendar.CProperty**)(*(int*)((nint)p + 8) + 8);
	}

	/// <summary>
	/// The elements are pointers here too, so resetting the list leaves the CProperty objects
	/// themselves in place.
	/// </summary>
	internal unsafe static void ClearPropertyList(
		ChunkRecord* p)
	{
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static __POSITION* GetPropertyHead(
		ChunkRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 4);
	}

	internal unsafe static __POSITION* GetPropertyTail(
		ChunkRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 8);
	}

	internal unsafe static iCalendar.CProperty** GetNextProperty(
		ChunkRecord* p,
		__POSITION** rPosition)
	{
		ChunkRecord.CNode* s = (ChunkRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (iCalendar.CProperty**)((nint)s + 8);
	}

	internal unsafe static iCalendar.CProperty** GetNextPropertyRef(
		ChunkRecord* p,
		__POSITION** rPosition)
	{
		ChunkRecord.CNode* s = (ChunkRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (iCalendar.CProperty**)((nint)s + 8);
	}

	internal unsafe static iCalendar.CProperty** GetPrevProperty(
		ChunkRecord* p,
		__POSITION** rPosition)
	{
		ChunkRecord.CNode* s = (ChunkRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (iCalendar.CProperty**)((nint)s + 8);
	}

	internal unsafe static iCalendar.CProperty** GetPrevPropertyRef(
		ChunkRecord* p,
		__POSITION** rPosition)
	{
		ChunkRecord.CNode* s = (ChunkRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (iCalendar.CProperty**)((nint)s + 8);
	}

	internal unsafe static iCalendar.CProperty** GetPropertyAt(
		ChunkRecord* p,
		__POSITION* position)
	{
		return (iCalendar.CProperty**)((nint)position + 8);
	}

	internal unsafe static iCalendar.CProperty** GetPropertyAtRef(
		ChunkRecord* p,
		__POSITION* position)
	{
		return (iCalendar.CProperty**)((nint)position + 8);
	}

	/// <summary>
	/// Stores only the pointer value, so ownership of the CProperty does not move with it.
	/// </summary>
	internal unsafe static void SetPropertyAt(
		ChunkRecord* p,
		__POSITION* pos,
		iCalendar.CProperty** newElement)
	{
		*(int*)((nint)pos + 8) = *(int*)newElement;
	}

	internal unsafe static __POSITION* FindProperty(
		ChunkRecord* p,
		iCalendar.CProperty** searchValue,
		__POSITION* startAfter)
	{
		ChunkRecord.CNode* s;
		if (startAfter == null) {
			s = (ChunkRecord.CNode*)*(int*)((nint)p + 4);
		} else {
			s = (ChunkRecord.CNode*)*(int*)startAfter;
		}
		while (s != null) {
			iCalendar.CProperty** t = (iCalendar.CProperty**)((nint)s + 8);
			if (t == null || searchValue == null) {
				AfxThrowInvalidArgException();
				return (__POSITION*)s;
			}
			// Matches by pointer value, as content lines do.
			if (*(int*)t == *(int*)searchValue) {
				return (__POSITION*)s;
			}
			s = (ChunkRecord.CNode*)*(int*)s;
		}
		return null;
	}

	internal unsafe static __POSITION* FindPropertyIndex(
		ChunkRecord* p,
		int nIndex)
	{
		// Index 0 returns the head without stepping, and the last valid index is count minus 1.
		if (nIndex < *(int*)((nint)p + 12) && nIndex >= 0) {
			ChunkRecord.CNode* s = (ChunkRecord.CNode*)*(int*)((nint)p + 4);
			while (nIndex != 0) {
				nIndex = nIndex - 1;
				s = (ChunkRecord.CNode*)*(int*)s;
			}
			return (__POSITION*)s;
		}
		return null;
	}

	/// <summary>
	/// The node's next link at offset 0 is reused as the free-list link, so the node must already
	/// be unlinked from the live chain. A list left empty is then fully reset and its CPlex blocks
	/// freed.
	/// </summary>
	internal unsafe static void ReturnPropertyNode(
		ChunkRecord* p,
		ChunkRecord.CNode* s)
	{
		*(int*)s = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		if (*(int*)((nint)p + 12) == 0) {
			*(int*)((nint)p + 12) = 0;
			*(int*)((nint)p + 16) = 0;
			*(int*)((nint)p + 8) = 0;
			*(int*)((nint)p + 4) = 0;
			FreeDataChain((CPlex*)*(int*)((nint)p + 20));
			*(int*)((nint)p + 20) = 0;
		}
	}

	internal unsafe static int GetDateCount(
		CellRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetDateTotal(
		CellRecord* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsDateListEmpty(
		CellRecord* p)
	{
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	internal unsafe static iCalendar.CDate* GetFirstDateSlot(
		CellRecord* p)
	{
		// Here the element at node offset 8 is a CDate value stored in the node, not a pointer, so
		// the returned address points straight at that date.
		return (iCalendar.CDate*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CDate* GetFirstDateSlotRef(
		CellRecord* p)
	{
		return (iCalendar.CDate*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CDate* GetLastDateSlot(
		CellRecord* p)
	{
		return (iCalendar.CDate*)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static iCalendar.CDate* GetLastDateSlotRef(
		CellRecord* p)
	{
		return (iCalendar.CDate*)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static void ClearDateList(
		CellRecord* p)
	{
		*(int*)((nint)p + 12) = 0;
		*(int*)((nint)p + 16) = 0;
		*(int*)((nint)p + 8) = 0;
		*(int*)((nint)p + 4) = 0;
		FreeDataChain((CPlex*)*(int*)((nint)p + 20));
		*(int*)((nint)p + 20) = 0;
	}

	internal unsafe static __POSITION* GetDateHead(
		CellRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 4);
	}

	internal unsafe static __POSITION* GetDateTail(
		CellRecord* p)
	{
		return (__POSITION*)*(int*)((nint)p + 8);
	}

	internal unsafe static iCalendar.CDate* GetNextDate(
		CellRecord* p,
		__POSITION** rPosition)
	{
		CellRecord.CNode* s = (CellRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (iCalendar.CDate*)((nint)s + 8);
	}

	internal unsafe static iCalendar.CDate* GetNextDateRef(
		CellRecord* p,
		__POSITION** rPosition)
	{
		CellRecord.CNode* s = (CellRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)s;
		return (iCalendar.CDate*)((nint)s + 8);
	}

	internal unsafe static iCalendar.CDate* GetPrevDate(
		CellRecord* p,
		__POSITION** rPosition)
	{
		CellRecord.CNode* s = (CellRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (iCalendar.CDate*)((nint)s + 8);
	}

	internal unsafe static iCalendar.CDate* GetPrevDateRef(
		CellRecord* p,
		__POSITION** rPosition)
	{
		CellRecord.CNode* s = (CellRecord.CNode*)*(int*)rPosition;
		*(int*)rPosition = *(int*)((nint)s + 4);
		return (iCalendar.CDate*)((nint)s + 8);
	}

	internal unsafe static iCalendar.CDate* GetDateAt(
		CellRecord* p,
		__POSITION* position)
	{
		return (iCalendar.CDate*)((nint)position + 8);
	}

	internal unsafe static iCalendar.CDate* GetDateAtRef(
		CellRecord* p,
		__POSITION* position)
	{
		return (iCalendar.CDate*)((nint)position + 8);
	}

	internal unsafe static __POSITION* FindDate(
		CellRecord* p,
		iCalendar.CDate* searchValue,
		__POSITION* startAfter)
	{
		CellRecord.CNode* s;
		if (startAfter == null) {
			s = (CellRecord.CNode*)*(int*)((nint)p + 4);
		} else {
			s = (CellRecord.CNode*)*(int*)startAfter;
		}
		while (s != null) {
			iCalendar.CDate* t = (iCalendar.CDate*)((nint)s + 8);
			if (t == null || searchValue == null) {
				AfxThrowInvalidArgException();
				return (__POSITION*)s;
			}
			// Dates compare through operatorEqualsEquals, not by address, so equal dates held in
			// different nodes match.
			if (operatorEqualsEquals(t, searchValue)) {
				return (__POSITION*)s;
			}
			s = (CellRecord.CNode*)*(int*)s;
		}
		return null;
	}

	internal unsafe static __POSITION* FindDateIndex(
		CellRecord* p,
		int nIndex)
	{
		if (nIndex < *(int*)((nint)p + 12) && nIndex >= 0) {
			CellRecord.CNode* s = (CellRecord.CNode*)*(int*)((nint)p + 4);
			while (nIndex != 0) {
				nIndex = nIndex - 1;
				s = (CellRecord.CNode*)*(int*)s;
			}
			return (__POSITION*)s;
		}
		return null;
	}

	/// <summary>
	/// The CDate value in the node is not destroyed before the node goes back to the pool. The
	/// reset at zero count works like ClearDateList.
	/// </summary>
	internal unsafe static void ReturnDateNode(
		CellRecord* p,
		CellRecord.CNode* s)
	{
		*(int*)s = *(int*)((nint)p + 16);
		*(int*)((nint)p + 16) = (int)s;
		*(int*)((nint)p + 12) = *(int*)((nint)p + 12) - 1;
		if (*(int*)((nint)p + 12) == 0) {
			*(int*)((nint)p + 12) = 0;
			*(int*)((nint)p + 16) = 0;
			*(int*)((nint)p + 8) = 0;
			*(int*)((nint)p + 4) = 0;
			FreeDataChain((CPlex*)*(int*)((nint)p + 20));
			*(int*)((nint)p + 20) = 0;
		}
	}

	internal unsafe static iCalendar.DateListNode* AssignEventBlock(
		iCalendar.DateListNode* p,
		iCalendar.DateListNode* Other)
	{
		// After the copy in operatorAssign, the cached position at offset 28 is reset. A position
		// cached in Other's nodes would not belong to p.
		operatorAssign((iCalendar.DateListBase*)p, (iCalendar.DateListBase*)Other);
		*(int*)((nint)p + 28) = 0;
		return p;
	}

	internal unsafe static int GetDateTimeCount(
		DateTimeList* p)
	{
		// DateTimeList uses the same offsets as the other lists, with the count at 12.
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int GetDateTimeTotal(
		DateTimeList* p)
	{
		return *(int*)((nint)p + 12);
	}

	internal unsafe static int IsDateTimeListEmpty(
		DateTimeList* p)
	{
		return *(int*)((nint)p + 12) == 0 ? 1 : 0;
	}

	internal unsafe static iCalendar.CDateTime* GetFirstDateTimeSlot(
		DateTimeList* p)
	{
		// CDateTime values are stored inline at node offset 8. The list must not be empty, since a
		// null head gives address 8.
		return (iCalendar.CDateTime*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CDateTime* GetFirstDateTimeSlotRef(
		DateTimeList* p)
	{
		return (iCalendar.CDateTime*)(*(int*)((nint)p + 4) + 8);
	}

	internal unsafe static iCalendar.CDateTime* GetLastDateTimeSlot(
		DateTimeList* p)
	{
		// Tail counterpart of the head accessor. With a single element, head and tail are the same
		// node, so the first and last slots are equal.
		return (iCalendar.CDateTime*)(*(int*)((nint)p + 8) + 8);
	}

	internal unsafe static iCalendar.CDateTime* GetLastDateTimeSlotRef(
		DateTimeList* p)
	{
		return (iCalendar.CDateTime*)(*(int*)((nint)p + 8) + 8);
	}
}
