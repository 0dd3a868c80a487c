using System.Runtime.InteropServices;

// The calendar manager's own native functions: ids, lists, enumerations, copies, destructors.
internal unsafe partial class Module1
{
    /// <summary>
    /// Destroys an event id: the calendar id at 0, the plugin id at 4, the iCalendar event id at 8.
    /// </summary>
    internal static void DestructEventId(CalendarMgr.CEventId* p)
    {
        DestructorH((ATL.ValueHandle*)p);
        DestructorH((ATL.ValueHandle*)((nint)p + 4));
        DestructorH((ATL.ValueHandle*)((nint)p + 8));
        DestructorH((ATL.ValueHandle*)((nint)p + 12));
    }

    /// <summary>
    /// Empties a list of published views, destroying each view.
    /// </summary>
    internal static void RemoveAll(CalendarMgr.CPublishedCalendarViewList* p)
    {
        for (int node = *(int*)((byte*)p + 4); node != 0; node = *(int*)node)
        {
            CalendarMgr.CPublishedCalendarView* pView = (CalendarMgr.CPublishedCalendarView*)*(int*)(node + 8);
            if (pView != null)
            {
                DestructorH((ATL.ValueHandle*)pView);
                operatorDelete(pView);
            }
        }
        ClearNodeListChain((NodeList*)p);
    }

    /// <summary>
    /// Copy-constructs a calendar id.
    /// </summary>
    internal static CalendarMgr.CCalendarId* operatorAssign(CalendarMgr.CCalendarId* p, CalendarMgr.CCalendarId* s)
    {
        operatorAssign((ATL.ValueHandle*)p, (ATL.ValueHandle*)s);
        return p;
    }

    internal static void ctor(CalendarMgr.CCalendarPlgId* p, uint id)
    {
        *(int*)p = (int)id;
    }

    internal static char* getAsciiCalendarId(ATL.NativeTimeZoneId* p) => GetWideChars(p);

    /// <summary>
    /// Creates the calendar manager of a mailbox.
    /// </summary>
    internal static CalendarMgr.CCalendarMgr* CreateCalendarMgr(CMailbox* pMailbox)
    {
        CalendarMgr.CCalendarMgr* p = (CalendarMgr.CCalendarMgr*)calloc(1, (uint)sizeof(CalendarMgr.CCalendarMgr));
        *(int*)p = (int)pMailbox;
        return p;
    }

    /// <summary>
    /// Destroys a calendar manager; the mailbox at 0 belongs to its caller.
    /// </summary>
    internal static void DestructCalendarMgr(CalendarMgr.CCalendarMgr* p)
    {
        *(int*)p = 0;
    }

    internal static CalendarMgr.CCalendarIdEnumerator* StartCalendarIdEnumeration(CalendarMgr.CCalendarMgr* p) => StartCalendarIdEnumeration(p, default(_FILETIME));

    /// <summary>
    /// Starts an enumeration of the calendars of the manager's mailbox changed since the version;
    /// null with the last error set when the mailbox can't list them.
    /// </summary>
    internal static CalendarMgr.CCalendarIdEnumerator* StartCalendarIdEnumeration(CalendarMgr.CCalendarMgr* p, _FILETIME version)
    {
        CalendarMgr.CCalendarIdEnumerator* e = (CalendarMgr.CCalendarIdEnumerator*)calloc(1, (uint)sizeof(CalendarMgr.CCalendarIdEnumerator));
        if (!EnumerateMailboxCalendars((CMailbox*)*(int*)p, version, (CalendarIdList*)e))
        {
            operatorDelete(e);
            return null;
        }
        *(int*)((byte*)e + 28) = *(int*)((byte*)e + 4);
        return e;
    }

    /// <summary>
    /// Adds a copy of the id at the tail of a list of calendar ids.
    /// </summary>
    internal static void AddCalendarId(CalendarIdList* p, char* id)
    {
        NodeList.CNode* node = AddTailNode((NodeList*)p, (uint)sizeof(CalendarIdList.CNode));
        operatorAssign((ATL.ValueHandle*)((byte*)node + 8), id);
    }

    /// <summary>
    /// The next calendar id of the enumeration, or null past the last one.
    /// </summary>
    internal static CalendarMgr.CCalendarId* NextCalendarId(CalendarMgr.CCalendarIdEnumerator* p)
    {
        __POSITION* position = (__POSITION*)*(int*)((byte*)p + 28);
        if (position == null)
        {
            return null;
        }
        CalendarMgr.CCalendarId* id = GetNextCalendar((CalendarIdList*)p, &position);
        *(int*)((byte*)p + 28) = (int)position;
        return id;
    }

    internal static void DestroyCalendarIdEnumerator(CalendarMgr.CCalendarIdEnumerator* p) => ClearCalendarIds((CalendarIdList*)p);

    /// <summary>
    /// Opens the calendar that holds the event and loads the event from it.
    /// </summary>
    internal static CalendarMgr.CCalendarEvent* GetCalendarEvent(CalendarMgr.CCalendarMgr* p, CalendarMgr.CEventId* pEventId)
    {
        CalendarMgr.CCalendar* pCalendar = (CalendarMgr.CCalendar*)calloc(1, (uint)sizeof(CalendarMgr.CCalendar));
        *(int*)((byte*)pCalendar + 4) = (int)p;
        CalendarMgr.CCalendarEvent* pEvent = GetCalendarEvent(pCalendar, pEventId);
        DisposeCalendar(pCalendar, 1);
        return pEvent;
    }

    internal static bool GetLastRecurrence(CalendarMgr.CCalendar* p, CalendarMgr.CEventId* pEventId, CalendarMgr.CEventId* pLast, bool flag)
    {
        SetLastError(50u);
        return false;
    }

    /// <summary>
    /// A copy of the view's filter, owned by the caller.
    /// </summary>
    internal static iCalendar.CFilter* GetFilter(CalendarMgr.CPublishedCalendarView* p)
    {
        iCalendar.CFilter* pFilter = (iCalendar.CFilter*)calloc(1, (uint)sizeof(iCalendar.CFilter));
        return AssignFilter(pFilter, (iCalendar.CFilter*)((byte*)p + 4));
    }

    internal static void DestroyEventIdEnumerator(CalendarMgr.CEventIdEnumerator* p) => ClearEventIds((NodeList*)p);

    /// <summary>
    /// The next view id of the enumeration, or null past the last one: its ids are wide strings
    /// laid out as a calendar id enumeration's.
    /// </summary>
    internal static CalendarMgr.CPublishedCalendarViewId* NextPublishedViewId(CalendarMgr.CPublishedCalendarViewIdEnumerator* p) =>
        (CalendarMgr.CPublishedCalendarViewId*)NextCalendarId((CalendarMgr.CCalendarIdEnumerator*)p);

    internal static void RestartPublishedViewIds(CalendarMgr.CPublishedCalendarViewIdEnumerator* p) => *(int*)((byte*)p + 28) = *(int*)((byte*)p + 4);

    internal static void DestroyPublishedViewIdEnumerator(CalendarMgr.CPublishedCalendarViewIdEnumerator* p) => ClearCalendarIds((CalendarIdList*)p);

    /// <summary>
    /// Enumerates the time zone ids the repository knows, loading them on first use.
    /// </summary>
    internal static CalendarMgr.CTimeZoneIdEnumerator* StartTimeZoneIdEnumeration(CalendarMgr.CTimeZoneRepository* p)
    {
        if (GetTimeZoneCount((TimeZoneIdList*)p) == 0)
        {
            LoadTimeZoneIds(p);
        }
        CalendarMgr.CTimeZoneIdEnumerator* e = (CalendarMgr.CTimeZoneIdEnumerator*)calloc(1, (uint)sizeof(CalendarMgr.CTimeZoneIdEnumerator));
        for (int node = *(int*)((byte*)p + 4); node != 0; node = *(int*)node)
        {
            AddTimeZoneId((TimeZoneIdList*)e, GetWideChars((ATL.NativeTimeZoneId*)(node + 8)));
        }
        return e;
    }

    internal static void AddTimeZoneId(TimeZoneIdList* p, char* id) => AddCalendarId((CalendarIdList*)p, id);

    internal static void DestructTimeZoneIdEnumerator(CalendarMgr.CTimeZoneIdEnumerator* p) => ClearTimeZoneIds((TimeZoneIdList*)p);

    /// <summary>
    /// A time filter's range is finite when it has an end: the date-time slot at 0 holds one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFinite(iCalendar.CTimeFilter* p) => *(int*)p != 0;
}
