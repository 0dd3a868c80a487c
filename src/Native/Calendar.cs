using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// The calendar manager's native objects, in their 32-bit layout. Lists are the MFC-style lists of
// Collections.cs: head at 4, tail at 8, count at 12, free nodes at 16, blocks at 20, block size at
// 24; a node has its next link at 0, previous at 4 and the element at 8.

/// <summary>
/// A list of calendar ids (CalendarMgr.CCalendarId elements).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CalendarIdList
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CNode
    {
        private int m_next;
        private int m_prev;
        public int m_value;

        public __POSITION* m_pNext
        {
            get => (__POSITION*)m_next;
            set => m_next = (int)value;
        }
    }
}

/// <summary>
/// A list of time zone ids (iCalendar.CTimeZoneId elements).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct TimeZoneIdList
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CNode
    {
    }
}

/// <summary>
/// A list of iCalendar event ids.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct EventList
{
}

/// <summary>
/// The personal calendar plugin's calendar.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CPersonalCalendar
{
}

namespace CalendarMgr
{
    /// <summary>
    /// A calendar id: a wide string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarId
    {
    }

    /// <summary>
    /// The calendar manager of a mailbox: the mailbox at 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarMgr
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarMgrDependancy
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarPlgId
    {
    }

    /// <summary>
    /// An enumeration of calendar ids: the ids at 0 (a CalendarIdList), the next position at 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarIdEnumerator
    {
    }

    /// <summary>
    /// A list of calendar ids, laid out as CalendarIdList.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarIdList
    {
        private int m_vtbl;
        private int m_head;
        private int m_tail;
        public int m_nCount;

        public __POSITION* m_pFirst
        {
            get => (__POSITION*)m_head;
            set => m_head = (int)value;
        }
    }

    /// <summary>
    /// A list of published view pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPublishedCalendarViewList
    {
    }

    /// <summary>
    /// A calendar: its published views at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendar
    {
        private int m_vtbl;
        private int m_pMgr;
        public CPublishedCalendarViewList m_pView;
    }

    [StructLayout(LayoutKind.Sequential, Size = 36)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CWebCalCalendar
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CCalendarEvent
    {
    }

    /// <summary>
    /// An event id: calendar id at 0, plugin id at 4, the iCalendar event id at 8, a flag at 16,
    /// the counter at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventId
    {
        private int m_CalendarId;
        public int m_plugin_id;
        public long m_EventUID;
        private int m_bFlag;
        public int m_nEventIdCounter;
    }

    /// <summary>
    /// A list of event ids, laid out as NodeList.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventIdList
    {
    }

    /// <summary>
    /// An enumeration of event ids: the ids at 0 (a CEventIdList), the next position at 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CEventIdEnumerator
    {
    }

    /// <summary>
    /// A published view id: a wide string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPublishedCalendarViewId
    {
        public void free()
        {
            fixed (CPublishedCalendarViewId* p = &this)
            {
                Module1.operatorDelete(p);
            }
        }
    }

    /// <summary>
    /// An enumeration of published view ids: the ids at 0 (a list), the next position at 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPublishedCalendarViewIdEnumerator
    {
    }

    /// <summary>
    /// A published view: its id at 0, its filter at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CPublishedCalendarView
    {
    }

    /// <summary>
    /// An enumeration of time zone ids: the ids at 0 (a TimeZoneIdList).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneIdEnumerator
    {
    }

    /// <summary>
    /// The time zone repository: the ids it knows at 0 (a TimeZoneIdList).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CTimeZoneRepository
    {
    }
}

namespace Talsalor.FenbeTro.CalendarManager
{
    /// <summary>
    /// The calendar plugin that produced a calendar.
    /// </summary>
    public enum PluginType
    {
        None,
        Personal,
        WebCal
    }
}
