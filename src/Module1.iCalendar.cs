/*
 * Maps the native iCalendar date, time, list, parameter, property and event structures onto raw
 * memory offsets, so the managed calendar classes can call them by their native names. A date is a
 * packed yyyymmdd word, and a date-time is a slot that gets a 20-byte block on first use, holding
 * the date at 0 and the time at 12; date-times compare through one sort key. NewProperty and
 * CopyProperty store a property's raw value, then ParseValue fills the fields of its kind, and
 * DeleteProperty picks the destructor by the same kind tests. An event holds one node list of
 * property pointers per kind, and SetEventProperty stores copies that the event then owns and
 * UnsetEventProperty frees. Each parameter name maps to a value chain whose first node is an empty
 * head.
 */
using System;
using System.Text;
using iCalendar;
using Talsalor.FenbeTro.CalendarManager;

internal unsafe partial class Module1
{
    // values: a date is yyyymmdd at 0, a sequence at 4, a period at 8; a time is hour, minute,
    // second and flags (1: UTC, 2: has a time); a date-time is a slot holding a date and a time.

    private static uint Year(uint date) => date / 10000;

    /// <summary>
    /// The month is the middle two digits: for the word 1230415, 1230415 / 100 is 12304 and 12304 %
    /// 100 is 4.
    /// </summary>
    private static uint Month(uint date) => date / 100 % 100;

    private static uint Day(uint date) => date % 100;

    /// <summary>
    /// The slot holds the block's address as an int, so a date-time that is never read never gets a
    /// block, and any accessor may allocate one.
    /// </summary>
    private static CDateTime.CPacked* Block(CDateTime* p)
    {
        // Zero in the slot means no block yet; the new 20-byte block is stored back so later calls
        // reuse it.
        if (*(int*)p == 0)
        {
            *(int*)p = (int)calloc(1, 20);
        }
        return (CDateTime.CPacked*)*(int*)p;
    }

    /// <summary>
    /// A key that orders date-times: the date word scaled past a day's seconds, plus the time of day.
    /// </summary>
    private static long SortKey(CDateTime* p)
    {
        // The date word sits at 0 in the block and the hour, minute and second at 12, 14 and 16;
        // the flags at 18 are left out, so UTC and non-UTC times with the same clock give the same
        // key.
        CDate* d = (CDate*)Block(p);
        ushort* t = (ushort*)((byte*)d + 12);
        // A day has at most 86399 seconds, so scaling the date word by 86400 keeps every later
        // date above every earlier one. For example, 1230415 at 10:20:30 gives 1230415 * 86400 +
        // 37230. The key only orders values, because neighbouring date words across a month end
        // differ by more than one day.
        return (long)*(uint*)d * 86400 + t[0] * 3600 + t[1] * 60 + t[2];
    }

    /// <summary>
    /// Durations compare by their first 32-bit word only.
    /// </summary>
    internal static bool operatorEqualsEquals(CDuration* __this, CDuration* Other) => *(int*)__this == *(int*)Other;

    internal static void assign(CDuration* __this, CDuration.tDurationType Value) => *(int*)__this = (int)Value;

    internal static void operatorAssign(CDuration* p, CDuration* s) => *(int*)p = *(int*)s;

    /// <summary>
    /// Durations, value types and times own no separately allocated memory here, so these
    /// destructors have nothing to release.
    /// </summary>
    internal static void destructor(CDuration* p)
    {
    }

    internal static void destructor(CValueType* p)
    {
    }

    internal static void destructor(CTime* p)
    {
    }

    /// <summary>
    /// Hour and minute are compared together as one 32-bit word and the second as 16 bits; the
    /// flags at 6 are not compared.
    /// </summary>
    internal static bool operatorEqualsEquals(CTime* __this, CTime* Other) =>
        *(uint*)__this == *(uint*)Other && *(ushort*)((byte*)__this + 4) == *(ushort*)((byte*)Other + 4);

    /// <summary>
    /// AssignTo and Convert both store the packed word as the date, through set_Flags.
    /// </summary>
    internal static void AssignTo(CDate* dt, uint date) => set_Flags(dt, date);

    internal static void Convert(CDate* OutDate, uint date) => set_Flags(OutDate, date);

    /// <summary>
    /// True when pDate falls on date or in the Day days after it.
    /// </summary>
    internal static bool IsBetween(int Day, uint date, CDate* pDate)
    {
        // An invalid word on either side gives false before System.DateTime is built, which would
        // otherwise throw on it.
        if (!ValidDate(date) || !ValidDate(*(uint*)pDate))
        {
            return false;
        }
        // Both dates become midnight values, so the difference is a whole number of days: for date
        // 1230415 and pDate 1230418 it is 3, true for Day 3 and false for Day 2. A pDate before
        // date gives a negative count and is never in range.
        double days = (ToDateTime(*(uint*)pDate) - ToDateTime(date)).TotalDays;
        return days >= 0 && days <= Day;
    }

    /// <summary>
    /// The checks short-circuit, so DaysInMonth is reached only with a month from 1 to 12 and a
    /// year of at least 1.
    /// </summary>
    private static bool ValidDate(uint date) =>
        Month(date) >= 1 && Month(date) <= 12 && Year(date) >= 1 && Day(date) >= 1 &&
        Day(date) <= System.DateTime.DaysInMonth((int)Year(date), (int)Month(date));

    /// <summary>
    /// Call only on a word that passed ValidDate.
    /// </summary>
    private static System.DateTime ToDateTime(uint date) => new System.DateTime((int)Year(date), (int)Month(date), (int)Day(date));

    internal static bool valid_time(CDate* p) => ValidDate(*(uint*)p);

    /// <summary>
    /// Compares the date word and the period at 8; the sequence at 4 is not part of equality.
    /// </summary>
    internal static bool operatorEqualsEquals(CDate* __this, CDate* Other) =>
        *(uint*)__this == *(uint*)Other && *(uint*)((byte*)__this + 8) == *(uint*)((byte*)Other + 8);

    /// <summary>
    /// Orders by the date word first and uses the period at 8 only to break a tie.
    /// </summary>
    internal static bool operatorLess(CDate* __this, CDate* Other) =>
        *(uint*)__this < *(uint*)Other ||
        (*(uint*)__this == *(uint*)Other && *(uint*)((byte*)__this + 8) < *(uint*)((byte*)Other + 8));

    /// <summary>
    /// The day of the week of a date, 0 for Sunday to 6 for Saturday.
    /// </summary>
    internal static ushort makeDayOfWeek(CDate* p)
    {
        uint date = *(uint*)p;
        int y = (int)Year(date), m = (int)Month(date), d = (int)Day(date);
        // January and February are counted in the previous year, so that year's leap day falls
        // before them.
        if (m < 3)
        {
            y--;
        }
        // A per-month offset is taken from the table by month minus one; a month outside 1 to 12
        // falls outside the table and throws.
        int t = "\0\u0003\u0002\u0005\0\u0003\u0005\u0001\u0004\u0006\u0002\u0004"[m - 1];
        // Adds the year, the leap-day corrections y / 4 - y / 100 + y / 400, the month offset and
        // the day, then reduces modulo 7.
        return (ushort)((y + y / 4 - y / 100 + y / 400 + t + d) % 7);
    }

    /// <summary>
    /// Writes the whole first word of the date, so callers pass a complete yyyymmdd value; the
    /// result is true on every path.
    /// </summary>
    internal static bool set_Flags(CDate* p, uint Value)
    {
        *(uint*)p = Value;
        return true;
    }

    /// <summary>
    /// The sequence keeps only its low 16 bits.
    /// </summary>
    internal static bool set_Sequence(CDate* p, uint Value)
    {
        *(ushort*)((byte*)p + 4) = (ushort)Value;
        return true;
    }

    internal static bool set_Period(CDate* p, uint Value)
    {
        *(uint*)((byte*)p + 8) = Value;
        return true;
    }

    internal static ushort get_Day(CDateTime.CPacked* p) => (ushort)Day(*(uint*)p);

    internal static ushort get_Month(CDateTime.CPacked* p) => (ushort)Month(*(uint*)p);

    internal static ushort get_Year(CDateTime.CPacked* p) => (ushort)Year(*(uint*)p);

    /// <summary>
    /// Keeps the year and month by dropping the last two digits: setting day 20 on 1230415 gives
    /// 1230400 + 20 = 1230420. A Value of 100 or more carries into the month.
    /// </summary>
    internal static bool set_Day(CDateTime.CPacked* p, uint Value) => set_Flags((CDate*)p, *(uint*)p / 100 * 100 + Value);

    /// <summary>
    /// Rebuilds the word from its parts: month 6 on 1230415 gives 1230000 + 600 + 15 = 1230615.
    /// </summary>
    internal static bool set_Month(CDateTime.CPacked* p, uint Value) =>
        set_Flags((CDate*)p, Year(*(uint*)p) * 10000 + Value * 100 + Day(*(uint*)p));

    /// <summary>
    /// Keeps the month and day through % 10000 and puts Value in front of them.
    /// </summary>
    internal static bool set_Year(CDateTime.CPacked* p, uint Value) => set_Flags((CDate*)p, Value * 10000 + *(uint*)p % 10000);

    /// <summary>
    /// A zero date word is the unset value.
    /// </summary>
    internal static bool isNull(CDateTime.CPacked* p) => *(uint*)p == 0;

    internal static bool set_UTC(CDateTime.CPacked* p, bool isUtc)
    {
        // The block's time starts at 12, so its flags are at 12 + 6 = 18; only bit 1 changes and
        // the has-time bit 2 is kept.
        ushort* flags = (ushort*)((byte*)p + 18);
        *flags = (ushort)(isUtc ? *flags | 1 : *flags & ~1);
        return true;
    }

    /// <summary>
    /// All three comparisons go through SortKey, so time zones and the UTC flag play no part, and
    /// comparing a date-time that has no block gives it one.
    /// </summary>
    internal static bool operatorEqualsEquals(CDateTime* __this, CDateTime* Other) => SortKey(__this) == SortKey(Other);

    internal static bool operatorLess(CDateTime* __this, CDateTime* Other) => SortKey(__this) < SortKey(Other);

    /// <summary>
    /// A strict less-than test is used below, so two periods where one ends exactly when the other
    /// starts do not overlap.
    /// </summary>
    internal static bool operatorLessEquals(CDateTime* __this, CDateTime* Other) => SortKey(__this) <= SortKey(Other);

    /// <summary>
    /// Two periods overlap when each starts before the other ends.
    /// </summary>
    internal static bool OverlapsWith(CTimePeriod* __this, CTimePeriod* Other) =>
        operatorLess((CDateTime*)__this, (CDateTime*)((byte*)Other + 4)) &&
        operatorLess((CDateTime*)Other, (CDateTime*)((byte*)__this + 4));

    /// <summary>
    /// The Ref and plain accessors return the same pointer into the block; the date is at 0 and the
    /// time at 12.
    /// </summary>
    internal static CDate* GetDateRef(CDateTime* p) => (CDate*)Block(p);

    internal static CDate* GetDate(CDateTime* p) => (CDate*)Block(p);

    internal static CTime* GetTimeRef(CDateTime* p) => (CTime*)((byte*)Block(p) + 12);

    internal static CTime* GetTime(CDateTime* p) => (CTime*)((byte*)Block(p) + 12);

    internal static ushort get_Day(CDate* p) => (ushort)Day(*(uint*)p);

    /// <summary>
    /// Time layout: hour at 0, minute at 2, second at 4 and flags at 6, with bit 1 for UTC.
    /// </summary>
    internal static ushort get_Hour(CTime* p) => *(ushort*)p;

    internal static ushort get_Minute(CTime* p) => *(ushort*)((byte*)p + 2);

    internal static ushort get_Second(CTime* p) => *(ushort*)((byte*)p + 4);

    internal static bool get_UTC(CTime* p) => (*(ushort*)((byte*)p + 6) & 1) != 0;

    internal static bool set_Hour(CTime* p, uint Value)
    {
        *(ushort*)p = (ushort)Value;
        return true;
    }

    internal static bool set_Minute(CTime* p, uint Value)
    {
        *(ushort*)((byte*)p + 2) = (ushort)Value;
        return true;
    }

    internal static bool set_Second(CTime* p, uint Value)
    {
        *(ushort*)((byte*)p + 4) = (ushort)Value;
        return true;
    }

    /// <summary>
    /// Copies the 20 bytes between two separate blocks, allocating either block if it is missing,
    /// so the two slots never share a block.
    /// </summary>
    internal static void operatorAssign(CDateTime* p, CDateTime* s) => *Block(p) = *Block(s);

    internal static void operatorAssign(CTimeZone* p, CTimeZone* s)
    {
        // A zone is an id handle at 0 followed by a 32-bit value at 4; both are copied.
        operatorAssign((ATL.ValueHandle*)p, (ATL.ValueHandle*)s);
        *(int*)((byte*)p + 4) = *(int*)((byte*)s + 4);
    }

    /// <summary>
    /// Zones are equal when the ids compare equal and the values at 4 match.
    /// </summary>
    internal static bool operatorEqualsEquals(CTimeZone* p, CTimeZone* Other) =>
        Compare((ATL.ValueHandle*)p, GetWideChars((ATL.NativeTimeZoneId*)Other)) == 0 && *(int*)((byte*)p + 4) == *(int*)((byte*)Other + 4);

    /// <summary>
    /// Equal date and time, whatever the time zone.
    /// </summary>
    internal static bool LocalTimeEqualsIgnoringZone(CLocalTime* p, CLocalTime* Other) => operatorEqualsEquals((CDateTime*)p, (CDateTime*)Other);

    internal static bool LocalTimeEqualsIgnoringZone(CLocalTime* p, CDateTime* Other) => operatorEqualsEquals((CDateTime*)p, Other);

    internal static bool LocalTimeEquals(CLocalTime* p, CLocalTime* Other) => LocalTimeEqualsIgnoringZone(p, Other) && operatorEqualsEquals(GetTimeZone(p), GetTimeZone(Other));

    /// <summary>
    /// A date-time without a zone equals a local time whose zone has no id.
    /// </summary>
    internal static bool LocalTimeEquals(CLocalTime* p, CDateTime* Other) => LocalTimeEqualsIgnoringZone(p, Other) && *(int*)((byte*)p + 4) == 0;

    /// <summary>
    /// Gives the zone id's wide characters.
    /// </summary>
    internal static char* as_tchar(ATL.NativeTimeZoneId* p) => GetWideChars(p);

    // lists (Collections.cs layout)

    private static void ConstructList(NodeList* p, NodeList* s, int size)
    {
        *p = default(NodeList);
        // The header is zeroed first so the list starts empty; the size passed to CopyNodes
        // differs by list type: 12 for dates, 4 for integers and 8 for by-day entries.
        CopyNodes(p, s, size);
    }

    internal static void destructor(DateListBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void ctor(DateListBase* p, DateListBase* s) => ConstructList((NodeList*)p, (NodeList*)s, 12);

    internal static void operatorAssign(DateListBase* p, DateListBase* s) => CopyNodes((NodeList*)p, (NodeList*)s, 12);

    internal static void destructor(IntegerListBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void ctor(IntegerListBase* p, IntegerListBase* s) => ConstructList((NodeList*)p, (NodeList*)s, 4);

    internal static void destructor(ByDayListBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void ctor(ByDayListBase* p, ByDayListBase* s) => ConstructList((NodeList*)p, (NodeList*)s, 8);

    /// <summary>
    /// Copies a list of periods: each start and end gets its own date-time block.
    /// </summary>
    internal static void ctor(TimePeriodListBase* p, TimePeriodListBase* s)
    {
        *(NodeList*)p = default(NodeList);
        // Each source node holds two date-time slots, start then end; the new node is zeroed by
        // the reset above and by its own allocation.
        for (NodeList.CNode* node = (NodeList.CNode*)((NodeList*)s)->pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            CDateTime* period = (CDateTime*)&AddTailNode((NodeList*)p, 16)->Data;
            operatorAssign(period, (CDateTime*)&node->Data);
            // operatorAssign gives each slot its own block, so freeing either list leaves the
            // other whole.
            operatorAssign(period + 1, (CDateTime*)&node->Data + 1);
        }
    }

    /// <summary>
    /// Copies a list of local times: each date-time gets its own block and each zone its own id.
    /// </summary>
    internal static void operatorAssign(TimeListBase* p, TimeListBase* s)
    {
        // The target is emptied first, so this replaces its contents instead of appending to them.
        ClearNodeListChain((NodeList*)p);
        for (NodeList.CNode* node = (NodeList.CNode*)((NodeList*)s)->pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            CopyLocalTime((CLocalTime*)&AddTailNode((NodeList*)p, 20)->Data, (CLocalTime*)&node->Data);
        }
    }

    internal static void RemoveAll(DateTimeList* p)
    {
        // Each node's data is the address of a separately allocated date-time, freed here before
        // the chain itself is cleared.
        for (NodeList.CNode* node = (NodeList.CNode*)((NodeList*)p)->pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            operatorDelete((void*)node->Data);
        }
        ClearNodeListChain((NodeList*)p);
    }

    /// <summary>
    /// Unlinks the node at position, frees its date-time block and returns the node to the free
    /// chain.
    /// </summary>
    internal static void RemoveAt(DateTimeList* p, __POSITION* position)
    {
        // The position is the node itself, so its data is read and freed while the node is still
        // linked.
        operatorDelete((void*)((NodeList.CNode*)position)->Data);
        RemoveNodeAt((NodeList*)p, position);
    }

    /// <summary>
    /// Destroys the list's time zones, then empties it.
    /// </summary>
    internal static void destructor(CTimeZoneList* p)
    {
        for (NodeList.CNode* node = (NodeList.CNode*)p->m_OList.pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            // Each node points at a zone whose id handle is released before the zone's memory is
            // freed.
            DestructorH((ATL.ValueHandle*)node->Data);
            operatorDelete((void*)node->Data);
        }
        ClearNodeListChain(&p->m_OList);
    }

    internal static void destructor(CUtcOffsetList* p) => ClearNodeListChain((NodeList*)p);

    internal static void destructor(CFreeBusyPropertyList* p) => ClearNodeListChain((NodeList*)p);

    // parameters: a map (BlockRecord layout) of 8-bit names to CParameterValues chains

    private static void ForEachParameter(DirectoryUtils.CParameters* p, Action<IntPtr, IntPtr> action)
    {
        // The map keeps its bucket table at 4 and the bucket count at 8; a null table is an empty
        // map and the loop is skipped.
        int* table = (int*)*(int*)((byte*)p + 4);
        for (int i = 0; table != null && i < *(int*)((byte*)p + 8); i++)
        {
            // Each entry starts with its key string, points at its value chain at 4 and at the
            // next entry in the bucket at 8.
            for (byte* s = (byte*)table[i]; s != null; s = (byte*)*(int*)(s + 8))
            {
                action((IntPtr)s, (IntPtr)(*(int*)(s + 4)));
            }
        }
    }

    private static void SetParameter(DirectoryUtils.CParameters* p, string name, System.Collections.Generic.IEnumerable<string> values)
    {
        // The head node gets no value, and readers start from head->Next; each 8-byte value node
        // has Next at 0 and its string at 4.
        DirectoryUtils.CParameterValues* head = (DirectoryUtils.CParameterValues*)calloc(1, 8), tail = head;
        foreach (string value in values)
        {
            tail->Next = (DirectoryUtils.CParameterValues*)calloc(1, 8);
            tail = tail->Next;
            SetString((ATL.ValueBox*)((byte*)tail + 4), value);
        }
        // Map keys are 8-bit, so the name is upper-cased and stored as zero-terminated UTF-8; the
        // byte array is pinned only for the call.
        fixed (byte* key = Encoding.UTF8.GetBytes(name.ToUpperInvariant() + "\0"))
        {
            SetMapValue((BlockRecord*)p, (sbyte*)key, head);
        }
    }

    /// <summary>
    /// Fills parameters with the native parameters: each name with its values, in order.
    /// </summary>
    internal static void ReadParameters(DirectoryUtils.CParameters* p, Parameters parameters)
    {
        // Each name gets a ParameterValues over its native chain, and an earlier entry under the
        // same name is overwritten by a later one.
        ForEachParameter(p, (key, values) =>
            parameters[GetString((ATL.ValueBox*)key)] = new ParameterValues((DirectoryUtils.CParameterValues*)values));
    }

    /// <summary>
    /// Matching is exact and case-sensitive, and SetParameter stores names upper-cased, so callers
    /// pass upper-case names. An absent name, or one whose chain has no values, gives null.
    /// </summary>
    private static string GetParameter(DirectoryUtils.CParameters* p, string name)
    {
        string found = null;
        ForEachParameter(p, (key, values) =>
        {
            // The chain begins with the empty head, so the first value is in the node after it.
            DirectoryUtils.CParameterValues* first = ((DirectoryUtils.CParameterValues*)values)->Next;
            if (GetString((ATL.ValueBox*)key) == name && first != null)
            {
                found = GetString((ATL.ValueBox*)((byte*)first + 4));
            }
        });
        return found;
    }

    private static void DestroyParameters(DirectoryUtils.CParameters* p)
    {
        ForEachParameter(p, (key, values) =>
        {
            // Every node is freed, the head included, with Next read before its node is freed.
            for (DirectoryUtils.CParameterValues* v = (DirectoryUtils.CParameterValues*)values, next; v != null; v = next)
            {
                next = v->Next;
                DestructorH((ATL.ValueBox*)((byte*)v + 4));
                operatorDelete(v);
            }
        });
        // Once every chain is gone, the map's entries are removed.
        RemoveAll((BlockRecord*)p);
    }

    // properties: kind at 0, content line (8-bit) at 4, group at 8, parameters at 12, value (wide)
    // at 40; text: language at 44, alternative text uri at 48, alternative text at 52; date:
    // date-time at 44, time zone id at 48; number at 44; recurrence rule at 44.

    private static readonly string[] s_EventPropertyNames =
    {
        "CLASS", "COMMENT", "CONTACT", "CREATED", "DESCRIPTION", "DTEND", "DTSTAMP", "DTSTART", "DURATION",
        "EXDATE", "GEO", "LAST-MODIFIED", "LOCATION", "ORGANIZER", "PRIORITY", "RECURRENCE-ID", "RESOURCES",
        "RRULE", "RDATE", "SEQUENCE", "STATUS", "SUMMARY", "TRANSP", "UID", "URL", "X-WSSUID", "X-WSSVERSION",
        "X-WSSVERSIONHISTORY", "X-WSS-ALTDESCRIPTION"
    };

    /// <summary>
    /// Built on first use by EventPropertyInfo, then shared by every caller.
    /// </summary>
    private static CEventProperties* s_EventProperties;

    /// <summary>
    /// The event property table: per event property its kind, name and conformance (RFC 5545).
    /// </summary>
    internal static CEventPropertyInfo* EventPropertyInfo(CProperty.tProperty kind)
    {
        // The table has 29 entries of 12 bytes each: the kind at 0, the name at 4 and the
        // conformance at 8. Entry i takes its name from s_EventPropertyNames[i].
        if (s_EventProperties == null)
        {
            CEventProperties* table = (CEventProperties*)calloc(29, 12);
            for (int i = 0; i < 29; i++)
            {
                byte* entry = (byte*)table + i * 12;
                *(int*)entry = i;
                // Indexes 6, 7 and 23 (DTSTAMP, DTSTART, UID) are required once. Indexes 1, 2, 9,
                // 16 and 18 (COMMENT, CONTACT, EXDATE, RESOURCES, RDATE) may appear many times.
                // Every other entry is optional once.
                SetString((ATL.ValueBox*)(entry + 4), s_EventPropertyNames[i]);
                *(CEventPropertyInfo.tConformance*)(entry + 8) =
                    i == 6 || i == 7 || i == 23 ? CEventPropertyInfo.tConformance.RequiredOnce :
                    i == 1 || i == 2 || i == 9 || i == 16 || i == 18 ? CEventPropertyInfo.tConformance.OptionalMany :
                    CEventPropertyInfo.tConformance.OptionalOnce;
            }
            s_EventProperties = table;
        }
        // The kind is used as the entry index, so it must be below 29.
        return (CEventPropertyInfo*)((byte*)s_EventProperties + (int)kind * 12);
    }

    /// <summary>
    /// Equal when kind, conformance and description text all match.
    /// </summary>
    internal static bool operatorEqualsEquals(CEventPropertyInfo* p, CEventPropertyInfo* Other) =>
        GetPropertyKind(p) == GetPropertyKind(Other) && GetConformanceLevel(p) == GetConformanceLevel(Other) &&
        CompareAnsiString(&p->m_Description, GetAnsiChars((ATL.NativeChars*)&Other->m_Description)) == 0;

    private static CProperty.tProperty Kind(CProperty* p) => *(CProperty.tProperty*)p;

    /// <summary>
    /// Text kinds keep a language at 44, an alternative text uri at 48 and an alternative text at
    /// 52.
    /// </summary>
    private static bool IsText(CProperty.tProperty kind) =>
        kind == CProperty.tProperty.Comment || kind == CProperty.tProperty.Contact || kind == CProperty.tProperty.Description ||
        kind == CProperty.tProperty.Location || kind == CProperty.tProperty.Organizer || kind == CProperty.tProperty.Resources ||
        kind == CProperty.tProperty.Summary || kind == CProperty.tProperty.WssVersionHistory ||
        kind == CProperty.tProperty.HtmlDescription;

    /// <summary>
    /// Date kinds keep a date-time slot at 44 and a time zone id at 48.
    /// </summary>
    private static bool IsDate(CProperty.tProperty kind) =>
        kind == CProperty.tProperty.Created || kind == CProperty.tProperty.DtEnd || kind == CProperty.tProperty.DtStamp ||
        kind == CProperty.tProperty.DtStart || kind == CProperty.tProperty.LastModified || kind == CProperty.tProperty.RecurrenceId ||
        kind == CProperty.tProperty.ExDate || kind == CProperty.tProperty.RDate;

    /// <summary>
    /// An RRULE needs room for the recurrence at 44, which runs to 348 bytes; every other kind fits
    /// in 56, up to the text field at 52.
    /// </summary>
    private static uint SizeOf(CProperty.tProperty kind) => kind == CProperty.tProperty.RRule ? 348u : 56u;

    /// <summary>
    /// A new native property named name, with its parameters and value: the content line is
    /// written in RFC 5545 form and the value is read into the fields of the property's kind.
    /// </summary>
    internal static CProperty* NewProperty(string name, Parameters parameters, string value)
    {
        name = name.ToUpperInvariant();
        // The position of the name in s_EventPropertyNames is taken as the kind, so that array's
        // order must match tProperty; any other name becomes Other.
        int kind = Array.IndexOf(s_EventPropertyNames, name);
        CProperty.tProperty k = kind < 0 ? CProperty.tProperty.Other : (CProperty.tProperty)kind;
        CProperty* p = (CProperty*)calloc(1, SizeOf(k));
        *(CProperty.tProperty*)p = k;
        StringBuilder line = new StringBuilder(name);
        foreach (var parameter in parameters)
        {
            SetParameter((DirectoryUtils.CParameters*)((byte*)p + 12), parameter.Key, parameter.Value);
            // Parameter names are upper-cased, and a value holding a colon, semicolon or comma is
            // quoted, so key altrep with value cid:x is written as ;ALTREP="cid:x".
            line.Append(';').Append(parameter.Key.ToUpperInvariant()).Append('=');
            for (int i = 0; i < parameter.Value.Count; i++)
            {
                string v = parameter.Value[i];
                line.Append(i == 0 ? "" : ",").Append(v.IndexOfAny(new[] { ':', ';', ',' }) < 0 ? v : "\"" + v + "\"");
            }
        }
        // Backslashes are escaped first so the escapes added after them are not doubled. CRLF and
        // a lone CR become LF before every LF becomes \n, so a,b then CRLF then c is written as
        // a\,b\nc. A null text value becomes empty, and values of other kinds are appended
        // unchanged.
        line.Append(':').Append(IsText(k) ? (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\\n") : value);
        SetString((ATL.ValueBox*)((byte*)p + 4), line.ToString());
        // The unescaped value is kept at 40, and ParseValue reads it from there.
        SetString((ATL.ValueHandle*)((byte*)p + 40), value);
        ParseValue(p);
        return p;
    }

    internal static CProperty* CopyProperty(CProperty* s)
    {
        // The copy gets its own allocation of the same size as its kind needs.
        CProperty* p = (CProperty*)calloc(1, SizeOf(Kind(s)));
        *(CProperty.tProperty*)p = Kind(s);
        ctor((ATL.ValueBox*)((byte*)p + 4), (ATL.ValueBox*)((byte*)s + 4));
        ctor((ATL.ValueBox*)((byte*)p + 8), (ATL.ValueBox*)((byte*)s + 8));
        // Each value chain is rebuilt through SetParameter from a wrapper over the source chain,
        // so the copy owns separate chains and upper-cased names.
        ForEachParameter((DirectoryUtils.CParameters*)((byte*)s + 12), (key, values) =>
            SetParameter((DirectoryUtils.CParameters*)((byte*)p + 12), GetString((ATL.ValueBox*)key), new ParameterValues((DirectoryUtils.CParameterValues*)values)));
        ctor((ATL.ValueHandle*)((byte*)p + 40), (ATL.ValueHandle*)((byte*)s + 40));
        // The kind fields are parsed again from the copied value and parameters, not copied.
        ParseValue(p);
        return p;
    }

    /// <summary>
    /// Reads the property's value into the fields of its kind.
    /// </summary>
    private static void ParseValue(CProperty* p)
    {
        DirectoryUtils.CParameters* parameters = (DirectoryUtils.CParameters*)((byte*)p + 12);
        string value = GetString((ATL.ValueHandle*)((byte*)p + 40));
        CProperty.tProperty kind = Kind(p);
        if (IsText(kind))
        {
            // A missing LANGUAGE or ALTREP parameter is stored as a null value.
            SetString((ATL.ValueHandle*)((byte*)p + 44), GetParameter(parameters, "LANGUAGE"));
            SetString((ATL.ValueHandle*)((byte*)p + 48), GetParameter(parameters, "ALTREP"));
        }
        else if (IsDate(kind))
        {
            // Only the first of a comma-separated list, as in EXDATE or RDATE, is read; VALUE=DATE
            // skips the time.
            ParseDateTime((CDateTime*)((byte*)p + 44), value.Split(',')[0], GetParameter(parameters, "VALUE") == "DATE");
            SetString((ATL.ValueHandle*)((byte*)p + 48), GetParameter(parameters, "TZID"));
        }
        else if (kind == CProperty.tProperty.Priority || kind == CProperty.tProperty.Sequence)
        {
            // A value that does not parse leaves 0, since TryParse writes 0 on failure.
            int.TryParse(value, out *(int*)((byte*)p + 44));
        }
        else if (kind == CProperty.tProperty.RRule)
        {
            ParseRecurrence((CRecurrence*)((byte*)p + 44), value);
        }
    }

    /// <summary>
    /// Reads an RFC 5545 DATE (yyyymmdd) or DATE-TIME (yyyymmddThhmmss, Z for UTC).
    /// </summary>
    private static void ParseDateTime(CDateTime* p, string value, bool dateOnly)
    {
        CDate* date = (CDate*)Block(p);
        ushort* time = (ushort*)((byte*)date + 12);
        uint d, h, m, s;
        // The first eight characters become the date word without a range check; shorter or
        // non-numeric input leaves the date as it was.
        if (value.Length >= 8 && uint.TryParse(value.Substring(0, 8), out d))
        {
            *(uint*)date = d;
        }
        // Expects T at 8 and two digits each at 9, 11 and 13: 12340506T070809Z gives date
        // 12340506, time 7:08:09 and flags 3.
        if (!dateOnly && value.Length >= 15 && value[8] == 'T' && uint.TryParse(value.Substring(9, 2), out h) &&
            uint.TryParse(value.Substring(11, 2), out m) && uint.TryParse(value.Substring(13, 2), out s))
        {
            time[0] = (ushort)h;
            time[1] = (ushort)m;
            time[2] = (ushort)s;
            // Flag 2 marks that a time is present and 1 marks UTC; a DATE value leaves the flags
            // unset, which IsDateValue reads as a date.
            time[3] = (ushort)(value.EndsWith("Z") ? 3 : 2);
        }
    }

    /// <summary>
    /// Reads an RFC 5545 RECUR value (FREQ=...;INTERVAL=...;COUNT=...;UNTIL=...;BYxxx=...).
    /// </summary>
    private static void ParseRecurrence(CRecurrence* p, string value)
    {
        // Layout: frequency at 0, interval at 4, count at 8, UNTIL slot at 12, week start at 16,
        // and the BYxxx lists from 20.
        byte* r = (byte*)p;
        *(uint*)(r + 4) = 1;
        *(int*)(r + 16) = 1;
        foreach (string part in value.Split(';'))
        {
            string[] pair = part.Split('=');
            // A part without exactly one equals sign is skipped.
            if (pair.Length != 2)
            {
                continue;
            }
            string name = pair[0].ToUpperInvariant();
            string[] items = pair[1].ToUpperInvariant().Split(',');
            // The index in this array is the list number that RecurrenceList takes; -1 is not a
            // list.
            int list = Array.IndexOf(new[] { "BYHOUR", "BYMINUTE", "BYSECOND", "BYDAY", "BYMONTHDAY", "BYYEARDAY", "BYWEEKNO", "BYMONTH", "BYSETPOS" }, name);
            if (name == "FREQ")
            {
                *(int*)r = Array.IndexOf(new[] { "SECONDLY", "MINUTELY", "HOURLY", "DAILY", "WEEKLY", "MONTHLY", "YEARLY" }, items[0]);
            }
            else if (name == "INTERVAL" || name == "COUNT")
            {
                // A bad number leaves 0 in the interval or count.
                uint.TryParse(items[0], out *(uint*)(r + (name == "COUNT" ? 8 : 4)));
            }
            else if (name == "UNTIL")
            {
                // UNTIL gets its own date-time block, which the recurrence destructor frees.
                ParseDateTime((CDateTime*)(r + 12), items[0], false);
            }
            else if (name == "WKST")
            {
                *(int*)(r + 16) = WeekDay(items[0]);
            }
            else if (list == 3)
            {
                foreach (string item in items)
                {
                    int offset;
                    // Each BYDAY item needs at least two characters: -1FR gives offset -1 and day
                    // 5, while a bare MO fails to parse an offset and gives 0 with day 1.
                    int.TryParse(item.Substring(0, item.Length - 2), out offset);
                    CRecurrence.CByDay* day = (CRecurrence.CByDay*)&AddTailNode(RecurrenceList(p, 3), 16)->Data;
                    day->m_Offset = offset;
                    day->m_Day = WeekDay(item.Substring(item.Length - 2));
                }
            }
            else if (list >= 0)
            {
                foreach (string item in items)
                {
                    int number;
                    int.TryParse(item, out number);
                    // Negative numbers are stored by their bit pattern in the node's data.
                    AddTailNode(RecurrenceList(p, list), 12)->Data = (uint)number;
                }
            }
        }
    }

    /// <summary>
    /// The rule's list number list (BYHOUR, BYMINUTE, BYSECOND, BYDAY, BYMONTHDAY, BYYEARDAY,
    /// BYWEEKNO, BYMONTH, BYSETPOS); BYDAY is a 28-byte list, the others 32.
    /// </summary>
    private static NodeList* RecurrenceList(CRecurrence* p, int list) => (NodeList*)((byte*)p + 20 + list * 32 - (list > 3 ? 4 : 0));

    /// <summary>
    /// The interval is 1 unless the rule gives one, and the count is 0 unless the rule gives one.
    /// </summary>
    internal static uint GetInterval(CRecurrence* p) => *(uint*)((byte*)p + 4);

    internal static uint GetCount(CRecurrence* p) => *(uint*)((byte*)p + 8);

    internal static PropertyOrderedList* GetByHour(CRecurrence* p) => (PropertyOrderedList*)RecurrenceList(p, 0);

    internal static ValueOrderedList* GetByMinute(CRecurrence* p) => (ValueOrderedList*)RecurrenceList(p, 1);

    internal static ComponentOrderedList* GetBySecond(CRecurrence* p) => (ComponentOrderedList*)RecurrenceList(p, 2);

    internal static CRecurrence.CByDayList* GetByDayList(CRecurrence* p) => (CRecurrence.CByDayList*)RecurrenceList(p, 3);

    internal static CIntegerList* GetByMonthDayList(CRecurrence* p) => (CIntegerList*)RecurrenceList(p, 4);

    internal static CIntegerList* GetByYearDayList(CRecurrence* p) => (CIntegerList*)RecurrenceList(p, 5);

    internal static CIntegerList* GetByWeekNoList(CRecurrence* p) => (CIntegerList*)RecurrenceList(p, 6);

    internal static ParameterOrderedList* GetByMonthList(CRecurrence* p) => (ParameterOrderedList*)RecurrenceList(p, 7);

    internal static CIntegerList* GetBySetPosList(CRecurrence* p) => (CIntegerList*)RecurrenceList(p, 8);

    /// <summary>
    /// SU is 0 through SA 6; an unknown code gives -1.
    /// </summary>
    private static int WeekDay(string day) => Array.IndexOf(new[] { "SU", "MO", "TU", "WE", "TH", "FR", "SA" }, day);

    /// <summary>
    /// Releases the rule's lists.
    /// </summary>
    internal static void CleanupParsedData(CRecurrence* p)
    {
        // All nine lists are cleared; the UNTIL block is left to the destructor.
        for (int list = 0; list < 9; list++)
        {
            ClearNodeListChain(RecurrenceList(p, list));
        }
    }

    internal static void destructor(CRecurrence* p)
    {
        CleanupParsedData(p);
        // The UNTIL block is freed and its slot zeroed, so the slot reads as having no block.
        operatorDelete((void*)*(int*)((byte*)p + 12));
        *(int*)((byte*)p + 12) = 0;
    }

    internal static void destructor(CProperty* p)
    {
        // Releases the content line, the group, the parameters and the raw value, which every kind
        // has.
        DestructorH((ATL.ValueBox*)((byte*)p + 4));
        DestructorH((ATL.ValueBox*)((byte*)p + 8));
        DestroyParameters((DirectoryUtils.CParameters*)((byte*)p + 12));
        DestructorH((ATL.ValueHandle*)((byte*)p + 40));
    }

    internal static void destructor(CTextProperty* p)
    {
        // The language, alternative uri and alternative text are released before the shared
        // fields.
        DestructorH((ATL.ValueHandle*)((byte*)p + 44));
        DestructorH((ATL.ValueHandle*)((byte*)p + 48));
        DestructorH((ATL.ValueHandle*)((byte*)p + 52));
        destructor((CProperty*)p);
    }

    internal static void destructor(CDateOrDateTimeProperty* p)
    {
        // The date-time block at 44 is freed and its slot zeroed, then the zone id at 48 is
        // released.
        operatorDelete((void*)*(int*)((byte*)p + 44));
        *(int*)((byte*)p + 44) = 0;
        DestructorH((ATL.ValueHandle*)((byte*)p + 48));
        destructor((CProperty*)p);
    }

    internal static void destructor(CCreatedProperty* p) => destructor((CDateOrDateTimeProperty*)p);

    internal static void destructor(CTimeStampProperty* p) => destructor((CDateOrDateTimeProperty*)p);

    internal static void destructor(CLastModifiedProperty* p) => destructor((CDateOrDateTimeProperty*)p);

    /// <summary>
    /// Destroys a property of any kind and frees it.
    /// </summary>
    internal static void DeleteProperty(CProperty* p)
    {
        // Chooses by the same kind tests ParseValue uses; number kinds and Other own nothing
        // beyond the shared fields.
        CProperty.tProperty kind = Kind(p);
        if (IsText(kind))
        {
            destructor((CTextProperty*)p);
        }
        else if (IsDate(kind))
        {
            destructor((CDateOrDateTimeProperty*)p);
        }
        else
        {
            if (kind == CProperty.tProperty.RRule)
            {
                destructor((CRecurrence*)((byte*)p + 44));
            }
            destructor(p);
        }
        // Frees the allocation that NewProperty or CopyProperty made.
        operatorDelete(p);
    }

    /// <summary>
    /// UTC comes from bit 1 of the time's flags; a slot with no block gets one here.
    /// </summary>
    internal static bool getDatePropertyIsUtc(CDateTimeProperty* p) => get_UTC(GetTimeRef((CDateTime*)((byte*)p + 44)));

    /// <summary>
    /// Local means a zone id is present and not empty.
    /// </summary>
    internal static bool getDatePropertyIsLocal(CDateTimeProperty* p) => *(int*)((byte*)p + 48) != 0 && *(char*)*(int*)((byte*)p + 48) != 0;

    /// <summary>
    /// Floating means neither UTC nor tied to a zone.
    /// </summary>
    internal static bool getDatePropertyIsFloating(CDateTimeProperty* p) => !getDatePropertyIsUtc(p) && !getDatePropertyIsLocal(p);

    /// <summary>
    /// DATE when the value has no time (VALUE=DATE), else DATE-TIME.
    /// </summary>
    internal static bool IsDateValue(CDateOrDateTimeProperty* p) => (*(ushort*)((byte*)GetTimeRef((CDateTime*)((byte*)p + 44)) + 6) & 2) == 0;

    // events: the event id at 0, then one list of properties (CProperty* elements) per event
    // property kind, 28 bytes each

    private static NodeList* EventProperties(CEvent* p, CProperty.tProperty kind) => (NodeList*)((byte*)p + 8 + (int)kind * 28);

    /// <summary>
    /// The event starts with an empty id and every property list empty.
    /// </summary>
    internal static CEvent* NewEvent() => (CEvent*)calloc(1, (uint)sizeof(CEvent));

    /// <summary>
    /// Adds a copy of property to the event, first removing the event's properties of that kind
    /// when replace is set. False (last error 87) for a property that is not an event property.
    /// </summary>
    internal static bool SetEventProperty(CEvent* p, CProperty* property, bool replace)
    {
        if (Kind(property) == CProperty.tProperty.Other)
        {
            // 87 is the Win32 invalid-parameter code.
            SetLastError(87);
            return false;
        }
        if (replace)
        {
            UnsetEventProperty(p, Kind(property));
        }
        // The node stores the copy's address, so the caller keeps its own property and the event
        // owns the copy.
        AddTailNode(EventProperties(p, Kind(property)), 12)->Data = (uint)CopyProperty(property);
        return true;
    }

    internal static void UnsetEventProperty(CEvent* p, CProperty.tProperty kind)
    {
        NodeList* list = EventProperties(p, kind);
        // Each stored copy is destroyed and freed before the list is cleared.
        for (NodeList.CNode* node = (NodeList.CNode*)list->pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            DeleteProperty((CProperty*)node->Data);
        }
        ClearNodeListChain(list);
    }

    internal static CProperty* GetEventProperty(CEvent* p, CProperty.tProperty kind)
    {
        // Returns only the first property of that kind, or null when there is none.
        NodeList.CNode* node = (NodeList.CNode*)EventProperties(p, kind)->pHead;
        return node == null ? null : (CProperty*)node->Data;
    }

    /// <summary>
    /// The event's id: its UID and RECURRENCE-ID values.
    /// </summary>
    internal static CEventId* GetEventId(CEvent* p)
    {
        CProperty* uid = GetEventProperty(p, CProperty.tProperty.Uid);
        CProperty* recurrenceId = GetEventProperty(p, CProperty.tProperty.RecurrenceId);
        // The id fields inside the event are rewritten on each call, so the returned pointer
        // points into the event; a missing property gives an empty string.
        SetString((ATL.ValueHandle*)p, uid == null ? "" : GetString((ATL.ValueHandle*)((byte*)uid + 40)));
        SetString((ATL.ValueHandle*)((byte*)p + 4), recurrenceId == null ? "" : GetString((ATL.ValueHandle*)((byte*)recurrenceId + 40)));
        return (CEventId*)p;
    }

    /// <summary>
    /// An event recurs when it has an RRULE or an RDATE.
    /// </summary>
    internal static bool IsRecurring(CEvent* p) =>
        GetEventProperty(p, CProperty.tProperty.RRule) != null || GetEventProperty(p, CProperty.tProperty.RDate) != null;

    internal static void operatorAssign(CEventId* p, CEventId* s)
    {
        // Copies the UID handle at 0 and the RECURRENCE-ID handle at 4.
        operatorAssign((ATL.ValueHandle*)p, (ATL.ValueHandle*)s);
        operatorAssign((ATL.ValueHandle*)((byte*)p + 4), (ATL.ValueHandle*)((byte*)s + 4));
    }

    /// <summary>
    /// Equal when both the UID and the RECURRENCE-ID compare equal.
    /// </summary>
    internal static bool operatorEqualsEquals(CEventId* __this, CEventId* Other) =>
        Compare((ATL.ValueHandle*)__this, Other->Uid()) == 0 && Compare((ATL.ValueHandle*)((byte*)__this + 4), Other->RecurrenceId()) == 0;
}
