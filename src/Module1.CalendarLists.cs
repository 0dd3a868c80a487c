/*
 * Helpers that let managed code walk, clear, serialize and tear down native calendar lists and
 * objects in place, reading their fields at raw byte offsets. The lists handled here share one
 * layout: head node at offset 4, tail at 8, element count at 12, a chain of freed nodes at 16 and
 * a chain of allocated node blocks at 20. Each node keeps its next link at offset 0, its previous
 * link at 4 and the element itself from offset 8. A position is just a node address: a caller
 * takes the head or tail position, then each GetNext or GetPrevious call returns the element and
 * moves the position along one link until it becomes null. The Serialize helpers copy flat element
 * arrays to or from a CArchive in size-capped chunks, and the Destroy and Dispose helpers run an
 * element's teardown and release its storage only when bit 0 of their flag is set.
 */
using iCalendar;
using System;
using System.Collections.Generic;
using ValueRecordList = NativeBlock;
using ParameterRecordList = NativeBlock;
using PointerNodeChain = NativeBlock;
using EventPropertyInfoList = NativeBlock;

internal partial class Module1
{
	/// <summary>
	/// Follows the event-id list from its head along each node's next link and wraps the element at
	/// node offset 8 in a managed EventId. The result keeps the native order, and an empty native
	/// list gives an empty managed list.
	/// </summary>
	internal static unsafe List<Talsalor.FenbeTro.CalendarManager.EventId> ToEventIdList(CalendarMgr.CEventIdList* List)
	{
		List<Talsalor.FenbeTro.CalendarManager.EventId> list = new List<Talsalor.FenbeTro.CalendarManager.EventId>();
		for (NodeList.CNode* node = (NodeList.CNode*)*(int*)((byte*)List + 4); node != null; node = (NodeList.CNode*)*(int*)node)
		{
			Talsalor.FenbeTro.CalendarManager.EventId item = new Talsalor.FenbeTro.CalendarManager.EventId((CalendarMgr.CEventId*)((byte*)node + 8));
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Empties the published-view list embedded at offset 8 of the calendar, then frees the
	/// calendar only when bit 0 of s is set. p is returned either way, so with s = 0 the caller
	/// still owns the memory.
	/// </summary>
	internal static unsafe void* DisposeCalendar(CalendarMgr.CCalendar* p, uint s)
	{
		RemoveAll((CalendarMgr.CPublishedCalendarViewList*)((byte*)p + 8));
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Returns the head node address as a position for GetNextEventId. A null result means the list
	/// is empty.
	/// </summary>
	internal static unsafe __POSITION* GetHeadPosition(NodeList* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 4);
	}
	/// <summary>
	/// *rPosition must be non-null on entry. The method returns the element 8 bytes into that node,
	/// then replaces the position with the node's next link, so after the tail it becomes null and
	/// the caller's loop ends.
	/// </summary>
	internal static unsafe CalendarMgr.CEventId* GetNextEventId(NodeList* p, __POSITION** rPosition)
	{
		NodeList.CNode* node = *(NodeList.CNode**)rPosition;
		CalendarMgr.CEventId* result = (CalendarMgr.CEventId*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	/// <summary>
	/// Tears down each event id in place before any list field is touched, because the walk needs
	/// the head and links that are zeroed afterwards. It then resets count, free chain, tail and
	/// head, so the list is empty and can be reused.
	/// </summary>
	internal static unsafe void ClearEventIds(NodeList* p)
	{
		for (NodeList.CNode* node = (NodeList.CNode*)*(int*)((byte*)p + 4); node != null; node = (NodeList.CNode*)*(int*)node)
		{
			CalendarMgr.CEventId* id = (CalendarMgr.CEventId*)((byte*)node + 8);
			DestructEventId(id);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		// The block chain pointer is read before it is cleared. Freeing it releases all node
		// memory at once, so any element pointer or position taken earlier is invalid after this
		// call.
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Moves nCount raw 24-byte event ids between pElements and the archive. When bit 0 of the
	/// archive word at offset 24 is clear the data is written, and when it is set the data is read.
	/// A null array is rejected only when nCount is nonzero, so null with nCount 0 does nothing.
	/// </summary>
	internal static unsafe void SerializeEventIds(CArchive* ar, CalendarMgr.CEventId* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CalendarMgr.CEventId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					// Each chunk is capped at 89478485 elements because 89478485 × 24 = 2147483640
					// bytes, which still fits in a signed 32-bit byte count. Example: nCount
					// 100000000 is written as 89478485 elements, then 10521515.
					if (remaining < 89478485u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 89478485u;
					}
					uint byteCount = chunk * 24u;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					// The next chunk starts byteCount bytes further on, because the pointer is
					// rebuilt from integer addresses instead of being stepped by elements.
					current = (CalendarMgr.CEventId*)((int)byteCount + (int)current);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CalendarMgr.CEventId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 89478485u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 89478485u;
					}
					uint byteCount = chunk * 24u;
					// If ReadArchive returns fewer bytes than requested, the method stops with an
					// archive exception (code 3) instead of leaving part of the array unfilled.
					// The write path has no matching check.
					if (ReadArchive(ar, current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, null);
					}
					remaining -= chunk;
					current = (CalendarMgr.CEventId*)((int)byteCount + (int)current);
				}
				while (remaining > 0u);
			}
		}
	}
	/// <summary>
	/// Runs the event-id teardown, then frees p only when bit 0 of s is set. Every Destroy and
	/// Dispose helper below that takes s follows the same rule and returns p.
	/// </summary>
	internal static unsafe void* DestroyEventId(CalendarMgr.CEventId* p, uint s)
	{
		DestructEventId(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DestroyCalendarManager(CalendarMgr.CCalendarMgr* p, uint s)
	{
		DestructCalendarMgr(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// The published view id is torn down through DestructorH by treating its start as an
	/// ATL.ValueHandle.
	/// </summary>
	internal static unsafe void* DestroyPublishedViewId(CalendarMgr.CPublishedCalendarViewId* p, uint s)
	{
		DestructorH((ATL.ValueHandle*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Resets the list the same way as ClearEventIds, except that each calendar id is torn down
	/// through DestructorH on its handle view.
	/// </summary>
	internal static unsafe void ClearCalendarIds(CalendarIdList* p)
	{
		for (CalendarIdList.CNode* node = (CalendarIdList.CNode*)*(int*)((byte*)p + 4); node != null; node = (CalendarIdList.CNode*)*(int*)node)
		{
			CalendarMgr.CCalendarId* element = (CalendarMgr.CCalendarId*)((byte*)node + 8);
			DestructorH((ATL.ValueHandle*)element);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Uses the same read and write rules as SerializeEventIds, but with 4-byte calendar ids.
	/// </summary>
	internal static unsafe void SerializeCalendarIds(CArchive* ar, CalendarMgr.CCalendarId* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CalendarMgr.CCalendarId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					// Caps chunks at 536870911 elements because 536870911 × 4 = 2147483644 bytes,
					// still under the signed 32-bit limit. Example: 10 ids make one pass of 40
					// bytes.
					if (remaining < 536870911u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 536870911u;
					}
					WriteArchive(ar, current, chunk * 4u);
					remaining -= chunk;
					current = (CalendarMgr.CCalendarId*)((int)(chunk * 4u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CalendarMgr.CCalendarId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 536870911u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 536870911u;
					}
					uint byteCount = chunk * 4u;
					if (ReadArchive(ar, current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, null);
					}
					remaining -= chunk;
					current = (CalendarMgr.CCalendarId*)((int)(chunk * 4u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
	}
	internal static unsafe void* DestroyCalendarId(CalendarMgr.CCalendarId* p, uint s)
	{
		DestructorH((ATL.ValueHandle*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Uses the same rules with 8-byte iCalendar event ids, a different element type from the
	/// 24-byte CalendarMgr ids above.
	/// </summary>
	internal static unsafe void SerializeICalEventIds(CArchive* ar, iCalendar.CEventId* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			iCalendar.CEventId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					// 268435455 × 8 = 2147483640 bytes, the largest chunk that keeps the byte
					// count a valid positive int. Example: 3 ids give one pass of 24 bytes.
					if (remaining < 268435455u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 268435455u;
					}
					WriteArchive(ar, current, chunk * 8u);
					remaining -= chunk;
					current = (iCalendar.CEventId*)((int)(chunk * 8u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			iCalendar.CEventId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 268435455u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 268435455u;
					}
					uint byteCount = chunk * 8u;
					if (ReadArchive(ar, current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, null);
					}
					remaining -= chunk;
					current = (iCalendar.CEventId*)((int)(chunk * 8u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
	}
	/// <summary>
	/// DestroyICalValue, DestroyICalDuration and DestroyICalTime differ only in the overload of
	/// destructor they pick for the pointer type.
	/// </summary>
	internal static unsafe void* DestroyICalValue(CValueType* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DestroyICalDuration(CDuration* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DestroyICalTime(CTime* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Hands ExitCleanup to _atexit_m so the runtime calls it at exit.
	/// </summary>
	internal static unsafe void RegisterExitCleanup()
	{
		_atexit_m((delegate*<void>)(&ExitCleanup));
	}
	/// <summary>
	/// Only the ValueBox that starts 4 bytes into the property info is torn down. The first 4 bytes
	/// need no teardown here.
	/// </summary>
	internal static unsafe void* DestroyEventPropertyInfo(CEventPropertyInfo* p, uint s)
	{
		DestructorH((ATL.ValueBox*)((byte*)p + 4));
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void ReleaseTracedObject(CMemTracedCObject* p)
	{
	}
	/// <summary>
	/// Returns the head node of the property-info list as a position. Null means the list is empty.
	/// </summary>
	internal static unsafe __POSITION* GetFirstPropertyInfoPosition(EventPropertyInfoList* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 4);
	}
	/// <summary>
	/// Returns the element at node offset 8 and moves *rPosition to the next node, which is null
	/// after the tail.
	/// </summary>
	internal static unsafe CEventPropertyInfo* GetNextPropertyInfo(EventPropertyInfoList* p, __POSITION** rPosition)
	{
		EventPropertyInfoList.CNode* node = *(EventPropertyInfoList.CNode**)rPosition;
		CEventPropertyInfo* result = (CEventPropertyInfo*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	/// <summary>
	/// Same reset as the other Clear helpers. For each property info, only its ValueBox at offset 4
	/// is torn down before the node memory is released.
	/// </summary>
	internal static unsafe void ClearPropertyInfos(EventPropertyInfoList* p)
	{
		for (EventPropertyInfoList.CNode* node = (EventPropertyInfoList.CNode*)*(int*)((byte*)p + 4); node != null; node = (EventPropertyInfoList.CNode*)*(int*)node)
		{
			CEventPropertyInfo* t = (CEventPropertyInfo*)((byte*)node + 8);
			DestructorH((ATL.ValueBox*)((byte*)t + 4));
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Property infos travel as raw 12-byte records. 178956970 × 12 = 2147483640 bytes keeps each
	/// chunk within a signed 32-bit count.
	/// </summary>
	internal static unsafe void SerializePropertyInfos(CArchive* ar, CEventPropertyInfo* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CEventPropertyInfo* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 178956970u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 178956970u;
					}
					uint byteCount = chunk * 12u;
					WriteArchive(ar, current, byteCount);
					remaining -= chunk;
					current = (CEventPropertyInfo*)((int)byteCount + (int)current);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CEventPropertyInfo* current = pElements;
			if (nCount > 0)
			{
				// The read loop mirrors the write loop. Example: nCount 2 reads 24 bytes in one
				// pass, and a short read throws.
				do
				{
					uint chunk;
					if (remaining < 178956970u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 178956970u;
					}
					uint byteCount = chunk * 12u;
					if (ReadArchive(ar, current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, null);
					}
					remaining -= chunk;
					current = (CEventPropertyInfo*)((int)byteCount + (int)current);
				}
				while (remaining > 0u);
			}
		}
	}
	internal static unsafe void FreeMemory(void* p)
	{
		operatorDelete(p);
	}
	/// <summary>
	/// A time-zone id is torn down through DestructorH by treating its start as an ATL.ValueHandle.
	/// </summary>
	internal static unsafe void* DestroyTimeZoneId(CTimeZoneId* p, uint s)
	{
		DestructorH((ATL.ValueHandle*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Clears the time-zone id list: each id's handle is torn down in place, then the list fields
	/// are reset and the block chain is freed.
	/// </summary>
	internal static unsafe void ClearTimeZoneIds(TimeZoneIdList* p)
	{
		for (TimeZoneIdList.CNode* node = (TimeZoneIdList.CNode*)*(int*)((byte*)p + 4); node != null; node = (TimeZoneIdList.CNode*)*(int*)node)
		{
			CTimeZoneId* element = (CTimeZoneId*)((byte*)node + 8);
			DestructorH((ATL.ValueHandle*)element);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Time-zone ids are 4-byte records, so the chunk cap is 536870911 elements, the same cap used
	/// for calendar ids.
	/// </summary>
	internal static unsafe void SerializeTimeZoneIds(CArchive* ar, CTimeZoneId* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((*(int*)((byte*)ar + 24) & 1) == 0)
		{
			uint remaining = (uint)nCount;
			CTimeZoneId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 536870911u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 536870911u;
					}
					WriteArchive(ar, current, chunk * 4u);
					remaining -= chunk;
					current = (CTimeZoneId*)((int)(chunk * 4u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CTimeZoneId* current = pElements;
			if (nCount > 0)
			{
				do
				{
					uint chunk;
					if (remaining < 536870911u)
					{
						chunk = remaining;
					}
					else
					{
						chunk = 536870911u;
					}
					uint byteCount = chunk * 4u;
					if (ReadArchive(ar, current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, null);
					}
					remaining -= chunk;
					current = (CTimeZoneId*)((int)(chunk * 4u) + (int)current);
				}
				while (remaining > 0u);
			}
		}
	}
	/// <summary>
	/// Registers ExitCleanupSecond with the same exit mechanism as RegisterExitCleanup.
	/// RegisterExitCleanupThird does the same for ExitCleanupThird.
	/// </summary>
	internal static unsafe void RegisterExitCleanupSecond()
	{
		_atexit_m((delegate*<void>)(&ExitCleanupSecond));
	}
	internal static unsafe void RegisterExitCleanupThird()
	{
		_atexit_m((delegate*<void>)(&ExitCleanupThird));
	}
	internal static unsafe void* DestroyRecurrence(CRecurrence* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Tears down the sorted list through its OrderedListBase part but never frees the object,
	/// unlike DisposePropertyInfoSortedList, which can also release it.
	/// </summary>
	internal static unsafe void DestroyPropertyInfoSortedList(PropertyInfoSortedList* p)
	{
		destructor((OrderedListBase*)p);
	}
	internal static unsafe void DestroyPropertyOrderedList(PropertyOrderedList* p)
	{
		destructor((OrderedListBase*)p);
	}
	/// <summary>
	/// Copies through the base operatorAssign, then forces the word at offset 28 of p to 0 whatever
	/// the copy left there. Returns p so assignments can be chained.
	/// </summary>
	internal static unsafe PropertyOrderedList* AssignPropertyOrderedList(PropertyOrderedList* p, PropertyOrderedList* s)
	{
		operatorAssign((OrderedListBase*)p, (OrderedListBase*)s);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	internal static unsafe void* DisposePropertyOrderedList(PropertyOrderedList* p, uint s)
	{
		destructor((OrderedListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Like the Destroy helpers without a flag, this only runs the base teardown and leaves the
	/// memory to the caller.
	/// </summary>
	internal static unsafe void DestroyValueList(ValueList* p)
	{
		destructor((ValueListBase*)p);
	}
	internal static unsafe void DestroyValueOrderedList(ValueOrderedList* p)
	{
		destructor((ValueListBase*)p);
	}
	/// <summary>
	/// Same assignment rule as the property list: base copy, then offset 28 reset to 0.
	/// </summary>
	internal static unsafe ValueOrderedList* AssignValueOrderedList(ValueOrderedList* p, ValueOrderedList* s)
	{
		operatorAssign((ValueListBase*)p, (ValueListBase*)s);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	internal static unsafe void* DisposeValueOrderedList(ValueOrderedList* p, uint s)
	{
		destructor((ValueListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void DestroyComponentList(ComponentList* p)
	{
		destructor((ComponentListBase*)p);
	}
	internal static unsafe void DestroyComponentOrderedList(ComponentOrderedList* p)
	{
		destructor((ComponentListBase*)p);
	}
	/// <summary>
	/// Component ordered lists follow the same assign rule through ComponentListBase.
	/// </summary>
	internal static unsafe ComponentOrderedList* AssignComponentOrderedList(ComponentOrderedList* p, ComponentOrderedList* s)
	{
		operatorAssign((ComponentListBase*)p, (ComponentListBase*)s);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	internal static unsafe void* DisposeComponentOrderedList(ComponentOrderedList* p, uint s)
	{
		destructor((ComponentListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void DestroyParameterList(ParameterList* p)
	{
		destructor((ParameterListBase*)p);
	}
	internal static unsafe void DestroyParameterOrderedList(ParameterOrderedList* p)
	{
		destructor((ParameterListBase*)p);
	}
	/// <summary>
	/// Parameter ordered lists follow the same assign rule through ParameterListBase.
	/// </summary>
	internal static unsafe ParameterOrderedList* AssignParameterOrderedList(ParameterOrderedList* p, ParameterOrderedList* s)
	{
		operatorAssign((ParameterListBase*)p, (ParameterListBase*)s);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	internal static unsafe void* DisposeParameterOrderedList(ParameterOrderedList* p, uint s)
	{
		destructor((ParameterListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Zeroes offset 28 first, then follows the chain to its end without touching any element, so
	/// no per-element teardown runs. After that it resets head, tail, count and free chain and
	/// frees the blocks, the same as ClearPropertyInfoList.
	/// </summary>
	internal static unsafe void ClearPropertyInfoSortedList(PropertyInfoSortedList* p)
	{
		*(int*)((byte*)p + 28) = 0;
		NativeBlock.CNode* node = (NativeBlock.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (NativeBlock.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Same steps as ClearPropertyInfoSortedList, applied to a ValueList.
	/// </summary>
	internal static unsafe void ClearValueList(ValueList* p)
	{
		*(int*)((byte*)p + 28) = 0;
		ValueRecordList.CNode* node = (ValueRecordList.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (ValueRecordList.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Same steps applied to a ComponentList, whose nodes go through the PointerNodeChain alias.
	/// </summary>
	internal static unsafe void ClearComponentList(ComponentList* p)
	{
		*(int*)((byte*)p + 28) = 0;
		PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (PointerNodeChain.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	/// <summary>
	/// Same steps applied to a ParameterList.
	/// </summary>
	internal static unsafe void ClearParameterList(ParameterList* p)
	{
		*(int*)((byte*)p + 28) = 0;
		ParameterRecordList.CNode* node = (ParameterRecordList.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (ParameterRecordList.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	internal static unsafe void* DisposePropertyInfoSortedList(PropertyInfoSortedList* p, uint s)
	{
		destructor((OrderedListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Works on the base pointer directly. When bit 0 of s is set, the object is freed through that
	/// base address.
	/// </summary>
	internal static unsafe void* DisposeOrderedListBase(OrderedListBase* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeValueList(ValueList* p, uint s)
	{
		destructor((ValueListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeValueListBase(ValueListBase* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeComponentList(ComponentList* p, uint s)
	{
		destructor((ComponentListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeComponentListBase(ComponentListBase* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeParameterList(ParameterList* p, uint s)
	{
		destructor((ParameterListBase*)p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	internal static unsafe void* DisposeParameterListBase(ParameterListBase* p, uint s)
	{
		destructor(p);
		if ((s & 1u) != 0u)
		{
			operatorDelete(p);
		}
		return p;
	}
	/// <summary>
	/// Reads the element count kept at offset 12. GetPropertyInfoItemCount returns the same value.
	/// </summary>
	internal static unsafe int GetPropertyInfoCount(NativeBlock* p)
	{
		return *(int*)((byte*)p + 12);
	}
	internal static unsafe int GetPropertyInfoItemCount(NativeBlock* p)
	{
		return *(int*)((byte*)p + 12);
	}
	/// <summary>
	/// Returns the answer as an int flag, 1 when the count is zero and 0 otherwise, not as a bool.
	/// </summary>
	internal static unsafe int IsPropertyInfoListEmpty(NativeBlock* p)
	{
		return ((*(int*)((byte*)p + 12) == 0) ? 1 : 0);
	}
	/// <summary>
	/// Points at the element inside the head node. The list must be non-empty: with a null head the
	/// result is only address 8, not an element.
	/// </summary>
	internal static unsafe ComparableUInt* GetFirstPropertyInfoPointer(NativeBlock* p)
	{
		return (ComparableUInt*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	internal static unsafe ComparableUInt* GetFirstPropertyInfoAddress(NativeBlock* p)
	{
		return (ComparableUInt*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	/// <summary>
	/// Points at the element inside the tail node (offset 8). It carries the same non-empty
	/// precondition as the head accessors.
	/// </summary>
	internal static unsafe ComparableUInt* GetLastPropertyInfoPointer(NativeBlock* p)
	{
		return (ComparableUInt*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	internal static unsafe ComparableUInt* GetLastPropertyInfoAddress(NativeBlock* p)
	{
		return (ComparableUInt*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	/// <summary>
	/// Resets the list without any per-element teardown, then releases every node block. Earlier
	/// positions are invalid afterwards.
	/// </summary>
	internal static unsafe void ClearPropertyInfoList(NativeBlock* p)
	{
		NativeBlock.CNode* node = (NativeBlock.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (NativeBlock.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	internal static unsafe __POSITION* GetHeadPropertyInfoPosition(NativeBlock* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 4);
	}
	/// <summary>
	/// The tail position is the starting point for backward walks with GetPreviousPropertyInfoItem.
	/// </summary>
	internal static unsafe __POSITION* GetTailPropertyInfoPosition(NativeBlock* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 8);
	}
	/// <summary>
	/// Forward step: returns the element of the current node and moves *rPosition to its next link.
	/// GetNextPropertyInfoValue behaves identically.
	/// </summary>
	internal static unsafe ComparableUInt* GetNextPropertyInfoItem(NativeBlock* p, __POSITION** rPosition)
	{
		NativeBlock.CNode* node = *(NativeBlock.CNode**)rPosition;
		ComparableUInt* result = (ComparableUInt*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	internal static unsafe ComparableUInt* GetNextPropertyInfoValue(NativeBlock* p, __POSITION** rPosition)
	{
		NativeBlock.CNode* node = *(NativeBlock.CNode**)rPosition;
		ComparableUInt* result = (ComparableUInt*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	/// <summary>
	/// Backward step: uses the previous link at node offset 4, so the position becomes null after
	/// the head has been returned.
	/// </summary>
	internal static unsafe ComparableUInt* GetPreviousPropertyInfoItem(NativeBlock* p, __POSITION** rPosition)
	{
		NativeBlock.CNode* node = *(NativeBlock.CNode**)rPosition;
		ComparableUInt* result = (ComparableUInt*)((byte*)node + 8);
		*(int*)rPosition = *(int*)((byte*)node + 4);
		return result;
	}
	internal static unsafe ComparableUInt* GetPreviousPropertyInfoValue(NativeBlock* p, __POSITION** rPosition)
	{
		NativeBlock.CNode* node = *(NativeBlock.CNode**)rPosition;
		ComparableUInt* result = (ComparableUInt*)((byte*)node + 8);
		*(int*)rPosition = *(int*)((byte*)node + 4);
		return result;
	}
	/// <summary>
	/// A position is a node address, so its element always sits 8 bytes in. The code does not check
	/// that the position belongs to p.
	/// </summary>
	internal static unsafe ComparableUInt* GetPropertyInfoAt(NativeBlock* p, __POSITION* position)
	{
		return (ComparableUInt*)((byte*)position + 8);
	}
	internal static unsafe ComparableUInt* GetPropertyInfoValueAt(NativeBlock* p, __POSITION* position)
	{
		return (ComparableUInt*)((byte*)position + 8);
	}
	/// <summary>
	/// Linear search that compares only the first 32 bits of each element with those of
	/// searchValue. When startAfter is null the search begins at the head; otherwise it begins at
	/// the node after startAfter. It returns null when nothing matches.
	/// </summary>
	internal static unsafe __POSITION* FindPropertyInfo(NativeBlock* p, ComparableUInt* searchValue, __POSITION* startAfter)
	{
		NativeBlock.CNode* node;
		if ((IntPtr)startAfter == IntPtr.Zero)
		{
			node = (NativeBlock.CNode*)*(int*)((byte*)p + 4);
		}
		else
		{
			node = (NativeBlock.CNode*)*(int*)startAfter;
		}
		for (; node != null; node = (NativeBlock.CNode*)*(int*)node)
		{
			ComparableUInt* element = (ComparableUInt*)((byte*)node + 8);
			// A null searchValue raises an invalid-argument exception through
			// AfxThrowInvalidArgException before any comparison.
			if (element == null || searchValue == null)
			{
				AfxThrowInvalidArgException();
				return (__POSITION*)node;
			}
			// Example: with elements 3, 7, 7, a search for 7 returns the second node. Passing that
			// node as startAfter returns the third node, and passing the third returns null.
			if (*(int*)element == *(int*)searchValue)
			{
				return (__POSITION*)node;
			}
		}
		return null;
	}
	/// <summary>
	/// Accepts only 0 &lt;= nIndex &lt; count and returns null for anything else, including any
	/// index on an empty list. Example: nIndex 2 starts at the head and follows two next links,
	/// giving the third node.
	/// </summary>
	internal static unsafe __POSITION* GetPropertyInfoPositionAt(NativeBlock* p, int nIndex)
	{
		if (nIndex < *(int*)((byte*)p + 12) && nIndex >= 0)
		{
			NativeBlock.CNode* node = (NativeBlock.CNode*)*(int*)((byte*)p + 4);
			if (nIndex != 0)
			{
				do
				{
					nIndex--;
					node = (NativeBlock.CNode*)*(int*)node;
				}
				while (nIndex != 0);
			}
			return (__POSITION*)node;
		}
		return null;
	}
	/// <summary>
	/// Pushes s onto the free chain at offset 16 by overwriting its first word, which is its next
	/// link, with the old free head. s must therefore already be unlinked from the live chain. The
	/// count is then decremented.
	/// </summary>
	internal static unsafe void FreePropertyInfoNode(NativeBlock* p, NativeBlock.CNode* s)
	{
		*(int*)s = *(int*)((byte*)p + 16);
		*(int*)((byte*)p + 16) = (int)s;
		int count = *(int*)((byte*)p + 12) - 1;
		*(int*)((byte*)p + 12) = count;
		// When the last element is gone, the whole list is reset and every block is freed. The
		// free chain just built, including s, is discarded with them.
		if (count == 0)
		{
			NativeBlock.CNode* node = (NativeBlock.CNode*)*(int*)((byte*)p + 4);
			if (node != null)
			{
				do
				{
					node = (NativeBlock.CNode*)*(int*)node;
				}
				while (node != null);
			}
			*(int*)((byte*)p + 12) = 0;
			*(int*)((byte*)p + 16) = 0;
			*(int*)((byte*)p + 8) = 0;
			*(int*)((byte*)p + 4) = 0;
			FreeDataChain((void*)*(int*)((byte*)p + 20));
			*(int*)((byte*)p + 20) = 0;
		}
	}
	/// <summary>
	/// The property sorted list follows the shared assign rule: base copy, then offset 28 set to 0,
	/// returning p.
	/// </summary>
	internal static unsafe PropertyInfoSortedList* AssignPropertyInfoSortedList(PropertyInfoSortedList* p, PropertyInfoSortedList* Other)
	{
		operatorAssign((OrderedListBase*)p, (OrderedListBase*)Other);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	/// <summary>
	/// The value-record helpers below repeat the property-info helpers on the same layout, with
	/// ComparableWord elements at node offset 8.
	/// </summary>
	internal static unsafe int GetValueRecordCount(ValueRecordList* p)
	{
		return *(int*)((byte*)p + 12);
	}
	internal static unsafe int GetValueRecordItemCount(ValueRecordList* p)
	{
		return *(int*)((byte*)p + 12);
	}
	internal static unsafe int IsValueRecordListEmpty(ValueRecordList* p)
	{
		return ((*(int*)((byte*)p + 12) == 0) ? 1 : 0);
	}
	/// <summary>
	/// Head element address; the list must be non-empty, as with the property-info accessors.
	/// </summary>
	internal static unsafe ComparableWord* GetFirstValueRecordPointer(ValueRecordList* p)
	{
		return (ComparableWord*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	internal static unsafe ComparableWord* GetFirstValueRecordAddress(ValueRecordList* p)
	{
		return (ComparableWord*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	internal static unsafe ComparableWord* GetLastValueRecordPointer(ValueRecordList* p)
	{
		return (ComparableWord*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	internal static unsafe ComparableWord* GetLastValueRecordAddress(ValueRecordList* p)
	{
		return (ComparableWord*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	/// <summary>
	/// Resets the value-record list and frees its blocks without tearing down individual elements.
	/// </summary>
	internal static unsafe void ClearValueRecordList(ValueRecordList* p)
	{
		ValueRecordList.CNode* node = (ValueRecordList.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (ValueRecordList.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
	internal static unsafe __POSITION* GetHeadValueRecordPosition(ValueRecordList* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 4);
	}
	internal static unsafe __POSITION* GetTailValueRecordPosition(ValueRecordList* p)
	{
		return (__POSITION*)*(int*)((byte*)p + 8);
	}
	internal static unsafe ComparableWord* GetNextValueRecordItem(ValueRecordList* p, __POSITION** rPosition)
	{
		ValueRecordList.CNode* node = *(ValueRecordList.CNode**)rPosition;
		ComparableWord* result = (ComparableWord*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	internal static unsafe ComparableWord* GetNextValueRecordValue(ValueRecordList* p, __POSITION** rPosition)
	{
		ValueRecordList.CNode* node = *(ValueRecordList.CNode**)rPosition;
		ComparableWord* result = (ComparableWord*)((byte*)node + 8);
		*(int*)rPosition = *(int*)node;
		return result;
	}
	/// <summary>
	/// Moves backward through the previous link at offset 4. The position becomes null after the
	/// head.
	/// </summary>
	internal static unsafe ComparableWord* GetPreviousValueRecordItem(ValueRecordList* p, __POSITION** rPosition)
	{
		ValueRecordList.CNode* node = *(ValueRecordList.CNode**)rPosition;
		ComparableWord* result = (ComparableWord*)((byte*)node + 8);
		*(int*)rPosition = *(int*)((byte*)node + 4);
		return result;
	}
	internal static unsafe ComparableWord* GetPreviousValueRecordValue(ValueRecordList* p, __POSITION** rPosition)
	{
		ValueRecordList.CNode* node = *(ValueRecordList.CNode**)rPosition;
		ComparableWord* result = (ComparableWord*)((byte*)node + 8);
		*(int*)rPosition = *(int*)((byte*)node + 4);
		return result;
	}
	internal static unsafe ComparableWord* GetValueRecordAt(ValueRecordList* p, __POSITION* position)
	{
		return (ComparableWord*)((byte*)position + 8);
	}
	internal static unsafe ComparableWord* GetValueRecordValueAt(ValueRecordList* p, __POSITION* position)
	{
		return (ComparableWord*)((byte*)position + 8);
	}
	/// <summary>
	/// Matches on the first 32 bits of each element. Pass the previous result as startAfter to find
	/// the next match; a null return means no further match.
	/// </summary>
	internal static unsafe __POSITION* FindValueRecord(ValueRecordList* p, ComparableWord* searchValue, __POSITION* startAfter)
	{
		ValueRecordList.CNode* node;
		if ((IntPtr)startAfter == IntPtr.Zero)
		{
			node = (ValueRecordList.CNode*)*(int*)((byte*)p + 4);
		}
		else
		{
			node = (ValueRecordList.CNode*)*(int*)startAfter;
		}
		for (; node != null; node = (ValueRecordList.CNode*)*(int*)node)
		{
			ComparableWord* element = (ComparableWord*)((byte*)node + 8);
			if (element == null || searchValue == null)
			{
				AfxThrowInvalidArgException();
				return (__POSITION*)node;
			}
			if (*(int*)element == *(int*)searchValue)
			{
				return (__POSITION*)node;
			}
		}
		return null;
	}
	/// <summary>
	/// An index outside [0, count) gives null. Otherwise the method follows nIndex next links from
	/// the head.
	/// </summary>
	internal static unsafe __POSITION* GetValueRecordPositionAt(ValueRecordList* p, int nIndex)
	{
		if (nIndex < *(int*)((byte*)p + 12) && nIndex >= 0)
		{
			ValueRecordList.CNode* node = (ValueRecordList.CNode*)*(int*)((byte*)p + 4);
			if (nIndex != 0)
			{
				do
				{
					nIndex--;
					node = (ValueRecordList.CNode*)*(int*)node;
				}
				while (nIndex != 0);
			}
			return (__POSITION*)node;
		}
		return null;
	}
	/// <summary>
	/// Returns node s to the free chain and decrements the count. s must be detached first, because
	/// its next link is overwritten. When the count reaches zero, the list is reset and all blocks
	/// are freed.
	/// </summary>
	internal static unsafe void FreeValueRecordNode(ValueRecordList* p, ValueRecordList.CNode* s)
	{
		*(int*)s = *(int*)((byte*)p + 16);
		*(int*)((byte*)p + 16) = (int)s;
		int count = *(int*)((byte*)p + 12) - 1;
		*(int*)((byte*)p + 12) = count;
		if (count == 0)
		{
			ValueRecordList.CNode* node = (ValueRecordList.CNode*)*(int*)((byte*)p + 4);
			if (node != null)
			{
				do
				{
					node = (ValueRecordList.CNode*)*(int*)node;
				}
				while (node != null);
			}
			*(int*)((byte*)p + 12) = 0;
			*(int*)((byte*)p + 16) = 0;
			*(int*)((byte*)p + 8) = 0;
			*(int*)((byte*)p + 4) = 0;
			FreeDataChain((void*)*(int*)((byte*)p + 20));
			*(int*)((byte*)p + 20) = 0;
		}
	}
	/// <summary>
	/// Same assign rule for ValueList: base copy through ValueListBase, offset 28 reset, p
	/// returned.
	/// </summary>
	internal static unsafe ValueList* AssignValueList(ValueList* p, ValueList* Other)
	{
		operatorAssign((ValueListBase*)p, (ValueListBase*)Other);
		*(int*)((byte*)p + 28) = 0;
		return p;
	}
	/// <summary>
	/// The recurrence-record helpers use the PointerNodeChain alias with PointerElement items at
	/// node offset 8. The count is read from offset 12 as for the other lists.
	/// </summary>
	internal static unsafe int GetRecurrenceRecordCount(PointerNodeChain* p)
	{
		return *(int*)((byte*)p + 12);
	}
	internal static unsafe int GetRecurrenceRecordItemCount(PointerNodeChain* p)
	{
		return *(int*)((byte*)p + 12);
	}
	internal static unsafe int IsRecurrenceRecordListEmpty(PointerNodeChain* p)
	{
		return ((*(int*)((byte*)p + 12) == 0) ? 1 : 0);
	}
	/// <summary>
	/// Returns the element in the head node. The list must be non-empty, since a null head gives
	/// address 8.
	/// </summary>
	internal static unsafe PointerElement* GetFirstRecurrenceRecordPointer(PointerNodeChain* p)
	{
		return (PointerElement*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	internal static unsafe PointerElement* GetFirstRecurrenceRecordAddress(PointerNodeChain* p)
	{
		return (PointerElement*)((byte*)*(int*)((byte*)p + 4) + 8);
	}
	internal static unsafe PointerElement* GetLastRecurrenceRecordPointer(PointerNodeChain* p)
	{
		return (PointerElement*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	internal static unsafe PointerElement* GetLastRecurrenceRecordAddress(PointerNodeChain* p)
	{
		return (PointerElement*)((byte*)*(int*)((byte*)p + 8) + 8);
	}
	/// <summary>
	/// Resets the recurrence-record list and releases its block chain. No element teardown runs, so
	/// any resources the PointerElement items refer to are left as they are.
	/// </summary>
	internal static unsafe void ClearRecurrenceRecordList(PointerNodeChain* p)
	{
		PointerNodeChain.CNode* node = (PointerNodeChain.CNode*)*(int*)((byte*)p + 4);
		if (node != null)
		{
			do
			{
				node = (PointerNodeChain.CNode*)*(int*)node;
			}
			while (node != null);
		}
		*(int*)((byte*)p + 12) = 0;
		*(int*)((byte*)p + 16) = 0;
		*(int*)((byte*)p + 8) = 0;
		*(int*)((byte*)p + 4) = 0;
		FreeDataChain((void*)*(int*)((byte*)p + 20));
		*(int*)((byte*)p + 20) = 0;
	}
}
