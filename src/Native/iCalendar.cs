using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// The iCalendar library's native objects, in their 32-bit layout. A date-time is a 4-byte slot
// holding its date (CDate, 12 bytes) and time (CTime, 8 bytes) in one heap block. A property starts
// with its content line: kind at 0, line at 4, group at 8, parameters at 12, value (wide) at 40.
// Lists are the MFC-style lists of Collections.cs.

namespace iCalendar
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCoreObject
    {
    }

    /// <summary>
    /// A date: yyyymmdd at 0, a sequence at 4, a period at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDate
    {
    }

    /// <summary>
    /// A time: hour at 0, minute at 2, second at 4, flags at 6 (1: UTC, 2: has a time).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTime
    {
    }

    /// <summary>
    /// A date-time: a slot holding its CPacked block (the date at 0, the time at 12).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDateTime
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        [MiscellaneousBits(64)]
        [DebugInfoInPDB]
        public unsafe struct CPacked
        {
        }
    }

    /// <summary>
    /// A date-time at 0 and its time zone at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CLocalTime
    {
    }

    public unsafe partial struct CDuration
    {
        public enum tDurationType
        {
        }
    }

    /// <summary>
    /// A period: its start at 0 and its end at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimePeriod
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CInteger
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CValueType
    {
    }

    /// <summary>
    /// A time zone id: a wide string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneId
    {
        public char* Id() { fixed (CTimeZoneId* p = &this) return Module1.GetWideChars((ATL.NativeTimeZoneId*)p); }
    }

    /// <summary>
    /// A time zone: its id at 0, its offset from UTC in seconds at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZone
    {
        public CTimeZoneId* GetId() { fixed (CTimeZone* p = &this) return (CTimeZoneId*)p; }
    }

    /// <summary>
    /// A list of time zones (CTimeZone* elements).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneList
    {
        public NodeList m_OList;

        public int GetCount() { fixed (CTimeZoneList* p = &this) return Module1.GetTimeZoneListCount(p); }
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CUtcOffsetList
    {
    }

    /// <summary>
    /// An event id: the uid at 0 and the recurrence id at 4, wide strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventId
    {
        public char* Uid() { fixed (CEventId* p = &this) return Module1.GetWideChars((ATL.NativeTimeZoneId*)p); }

        public char* RecurrenceId() { fixed (CEventId* p = &this) return Module1.GetWideChars((ATL.NativeTimeZoneId*)((byte*)p + 4)); }
    }

    /// <summary>
    /// An event: its id at 0, then one property list per event property kind (29 lists of 28 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 820)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEvent
    {
    }

    /// <summary>
    /// The kind at 0, the property name at 4, the conformance at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventPropertyInfo
    {
        private int m_Property;
        internal ATL.ValueBox m_Description;
        private int m_Conformance;

        public enum tConformance
        {
            RequiredOnce,
            OptionalOnce,
            OptionalMany
        }
    }

    /// <summary>
    /// The 29 event property infos, 12 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 348)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventProperties
    {
    }

    /// <summary>
    /// A property: its kind at 0, then its content line (line at 4, group at 8, parameters at 12,
    /// the value at 40).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CProperty
    {
        /// <summary>
        /// The event properties in the order of the event property table, then the others.
        /// </summary>
        public enum tProperty
        {
            Class, Comment, Contact, Created, Description, DtEnd, DtStamp, DtStart, Duration, ExDate,
            Geo, LastModified, Location, Organizer, Priority, RecurrenceId, Resources, RRule, RDate,
            Sequence, Status, Summary, Transp, Uid, Url, WssUid, WssVersion, WssVersionHistory,
            HtmlDescription, Other
        }
    }

    /// <summary>
    /// Language at 44, alternative text uri at 48, alternative text at 52.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTextProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCommentProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDescriptionProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CLocationProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CResourcesProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CSummaryProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct COrganizerProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneIdProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneNameProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CUidProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTransparencyProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDurationProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPolarDurationProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct COffsetFromProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct COffsetToProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneURLProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CFreeBusyProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CFreeBusyPropertyList
    {
    }

    /// <summary>
    /// The number at 44.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CNumericProperty
    {
    }

    /// <summary>
    /// The date-time at 44, its time zone id at 48.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDateOrDateTimeProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CStartTimeProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEndTimeProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CRecurrenceIdProperty
    {
    }

    /// <summary>
    /// The date-time at 44, its time zone id at 48.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDateTimeProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCreatedProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeStampProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CLastModifiedProperty
    {
    }

    /// <summary>
    /// The first date-time at 44, the time zone id at 48.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CExDateProperty
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 52)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CRDateProperty
    {
    }

    /// <summary>
    /// The recurrence rule at 44.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 348)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CRRuleProperty
    {
    }

    /// <summary>
    /// A recurrence rule: frequency at 0, interval at 4, count at 8, until at 12, week start at 16,
    /// then its lists: BYHOUR at 20, BYMINUTE at 52, BYSECOND at 84, BYDAY at 116, BYMONTHDAY at
    /// 144, BYYEARDAY at 176, BYWEEKNO at 208, BYMONTH at 240, BYSETPOS at 272.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 304)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CRecurrence
    {
        public uint GetInterval() { fixed (CRecurrence* p = &this) return Module1.GetInterval(p); }

        public uint GetCount() { fixed (CRecurrence* p = &this) return Module1.GetCount(p); }

        public PropertyOrderedList* GetByHour() { fixed (CRecurrence* p = &this) return Module1.GetByHour(p); }

        public ValueOrderedList* GetByMinute() { fixed (CRecurrence* p = &this) return Module1.GetByMinute(p); }

        public ComponentOrderedList* GetBySecond() { fixed (CRecurrence* p = &this) return Module1.GetBySecond(p); }

        public CByDayList* GetByDayList() { fixed (CRecurrence* p = &this) return Module1.GetByDayList(p); }

        public CIntegerList* GetByMonthDayList() { fixed (CRecurrence* p = &this) return Module1.GetByMonthDayList(p); }

        public CIntegerList* GetByYearDayList() { fixed (CRecurrence* p = &this) return Module1.GetByYearDayList(p); }

        public CIntegerList* GetByWeekNoList() { fixed (CRecurrence* p = &this) return Module1.GetByWeekNoList(p); }

        public ParameterOrderedList* GetByMonthList() { fixed (CRecurrence* p = &this) return Module1.GetByMonthList(p); }

        public CIntegerList* GetBySetPosList() { fixed (CRecurrence* p = &this) return Module1.GetBySetPosList(p); }

        public void CleanupParsedData() { fixed (CRecurrence* p = &this) Module1.CleanupParsedData(p); }

        /// <summary>
        /// Runs the destructor; the memory stays with its owner.
        /// </summary>
        public void free() { fixed (CRecurrence* p = &this) Module1.destructor(p); }

        /// <summary>
        /// A BYDAY entry: the week offset at 0 (0: every), the weekday at 4 (0: Sunday).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        [MiscellaneousBits(64)]
        [DebugInfoInPDB]
        public unsafe struct CByDay
        {
            public int m_Offset;
            public int m_Day;

            /// <summary>
            /// Runs the destructor; the memory stays with its list.
            /// </summary>
            public void free()
            {
            }
        }

        [StructLayout(LayoutKind.Sequential, Size = 28)]
        [NativeCppClass]
        [MiscellaneousBits(64)]
        [DebugInfoInPDB]
        public unsafe struct CByDayList
        {
            public NodeList m_OList;
        }
    }

    /// <summary>
    /// A node of a list of Int32 values: next at 0, previous at 4, the value at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct Int32_Node
    {
        private int m_pNext;
        private int m_pPrev;
        public int Data;

        public __POSITION* pNext
        {
            get => (__POSITION*)m_pNext;
            set => m_pNext = (int)value;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CIntegerList
    {
        public NodeList m_OList;
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct IntegerListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct IntegerListNode
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct DateListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct DateListNode
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CDateList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ByDayListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct TimePeriodListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimePeriodList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct TimeListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CLocalTimeList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct AlarmBlock
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct TodoBlock
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct FreeBusyBlock
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ComponentList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ComponentListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ParameterList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ParameterListBase
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPropertyList
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ComparableUInt
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ComparableWord
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct PointerElement
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct ValueElement
    {
    }

    /// <summary>
    /// A filter; the boolean and time filters share its layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CFilter
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CBooleanFilter
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeFilter
    {
    }
}

/// <summary>
/// A list of date-times (CDateTime elements).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct DateTimeList
{
}

namespace DirectoryUtils
{
    /// <summary>
    /// A content line: the line at 4, the group at 8, the parameters at 12, the value at 40.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CContentLine
    {
    }

    /// <summary>
    /// The parameters of a content line: a map from the parameter name to its values, in the
    /// layout of BlockRecord.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CParameters
    {
    }

    /// <summary>
    /// A node of a parameter's values: the next node at 0, the value (8-bit) at 4. The head node
    /// holds no value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CParameterValues
    {
        private int m_pNext;
        private ATL.ValueBox m_Value;

        public CParameterValues* Next
        {
            get => (CParameterValues*)m_pNext;
            set => m_pNext = (int)value;
        }

        public sbyte* Value
        {
            get
            {
                fixed (ATL.ValueBox* p = &m_Value)
                {
                    return Module1.GetAnsiChars((ATL.NativeChars*)p);
                }
            }
        }
    }
}
