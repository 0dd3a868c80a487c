/*
 * Exercises the calendar wrappers against a temporary mail store and against native records built
 * directly with calloc. The constructor creates a store where one user has two empty calendar
 * files and another has none, points MAIL_STORE at it, then opens a server and alice's mailbox.
 * Dispose closes the mailbox and server and deletes the directory. The other tests wrap
 * hand-filled native structures in EventId, Calendar, list and enumerator objects. They check what
 * the wrappers read back, how Reset restarts them and how Dispose clears their native pointer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talsalor.FenbeTro;
using Talsalor.FenbeTro.CalendarManager;
using TimeZoneId = Talsalor.FenbeTro.CalendarManager.iCalendar.TimeZoneId;
using Talsalor.FenbeTro.MailboxManager;
using Talsalor.FenbeTro.MailServerManager;
using Xunit;

public unsafe class CalendarTests : IDisposable
{
    private readonly string m_Store;
    private readonly MailServer m_Server;
    private readonly Mailbox m_Mailbox;

    public CalendarTests()
    {
        // xUnit builds a new instance for each test, so every test gets its own random store
        // directory.
        m_Store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string alice = Path.Combine(m_Store, "example.com", "alice");
        Directory.CreateDirectory(alice);
        Directory.CreateDirectory(Path.Combine(m_Store, "example.com", "bob"));
        File.WriteAllText(Path.Combine(alice, "Home.ics"), "");
        File.WriteAllText(Path.Combine(alice, "Work.ics"), "");
        // Home.ics gets a timestamp in 2000 while Work.ics keeps the current time, so a version
        // cutoff between the two separates the calendars.
        File.SetLastWriteTimeUtc(Path.Combine(alice, "Home.ics"), new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        // The variable is set before the server is opened, since this is the only way these tests
        // hand the store path over.
        Environment.SetEnvironmentVariable("MAIL_STORE", m_Store);
        m_Server = new MailServer();
        m_Server.Open();
        m_Mailbox = OpenMailbox("alice");
    }

    public void Dispose()
    {
        // The mailbox is disposed before the server it was opened on, and the directory is deleted
        // only after both.
        m_Mailbox.Dispose();
        m_Server.Dispose();
        Directory.Delete(m_Store, true);
    }

    private Mailbox OpenMailbox(string name)
    {
        var mailbox = new Mailbox();
        mailbox.Open(m_Server, name, "example.com");
        return mailbox;
    }

    /// <summary>
    /// Counts the remaining items of any enumerator and asserts that none is null. It does not
    /// reset, so a second call on the same enumerator counts only what is left.
    /// </summary>
    private static int Count(System.Collections.IEnumerator e)
    {
        int n = 0;
        while (e.MoveNext())
        {
            Assert.NotNull(e.Current);
            n++;
        }
        return n;
    }

    /// <summary>
    /// Fills a native event id, wraps it in EventId and then destroys the native original. Later
    /// tests read fields from the result, so EventId must keep its own copy.
    /// </summary>
    private static EventId WrapEventId(string calendar, string plugin, string uid, int counter)
    {
        var p = (CalendarMgr.CEventId*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CEventId));
        // The calendar, plugin and uid strings sit at byte offsets 0, 4 and 8, four bytes apart.
        Module1.SetString((ATL.ValueHandle*)p, calendar);
        Module1.SetString((ATL.ValueHandle*)((byte*)p + 4), plugin);
        Module1.SetString((ATL.ValueHandle*)((byte*)p + 8), uid);
        p->m_nEventIdCounter = counter;
        var eventId = new EventId(p);
        Module1.DestroyEventId(p, 1);
        return eventId;
    }

    [Fact]
    public void ManagerEnumeratesTheMailboxCalendarsAndRestartsOnReset()
    {
        using (var manager = new CalendarManager(m_Mailbox))
        using (CalendarIdEnumerator calendars = manager.GetEnumerator())
        {
            var ids = new List<string>();
            while (calendars.MoveNext())
            {
                ids.Add(calendars.Current.ToString());
            }
            // The two .ics files show up as Home then Work, by their base names.
            Assert.Equal(new[] { "Home", "Work" }, ids);
            // After Reset, the enumerator walks again from the start and yields both ids.
            calendars.Reset();
            Assert.Equal(2, Count(calendars));
        }
    }

    [Fact]
    public void EnumeratorListsOnlyCalendarsChangedSinceItsVersion()
    {
        // With a 2010 cutoff, only Work.ics, written at test time, counts as changed; Home.ics is
        // dated 2000.
        using (var calendars = new CalendarIdEnumerator(m_Mailbox, new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc)))
        {
            Assert.Equal(1, Count(calendars));
        }
    }

    [Fact]
    public void MailboxWithNoCalendarsEnumeratesNothing()
    {
        using (Mailbox bob = OpenMailbox("bob"))
        using (var manager = new CalendarManager(bob))
        using (CalendarIdEnumerator calendars = manager.GetEnumerator())
        {
            Assert.False(calendars.MoveNext());
            // With nothing enumerated, Current is null instead of throwing.
            Assert.Null(calendars.Current);
        }
    }

    [Fact]
    public void OpenEventIsUnsupportedByTheCalendar()
    {
        using (var manager = new CalendarManager(m_Mailbox))
        using (EventId eventId = WrapEventId("Home", "Personal", "uid-1", 1))
        {
            // The last error is cleared first, so the 50 read afterwards comes from OpenEvent.
            Module1.SetLastError(0);
            CalendarEvent calendarEvent = manager.OpenEvent(eventId);
            // OpenEvent returns a wrapper around a null pointer instead of throwing.
            Assert.True(calendarEvent.UnWrap() == null);
            Assert.Equal(50u, Module1.GetLastError());
        }
    }

    [Fact]
    public void CalendarIdListCountsAndWalksItsNativeIds()
    {
        // The zero-filled allocation serves as the empty list that AddCalendarId appends to.
        var p = (CalendarMgr.CCalendarIdList*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CCalendarIdList));
        foreach (string id in new[] { "Home", "Work", "Team" })
        {
            fixed (char* psz = id)
            {
                Module1.AddCalendarId((CalendarIdList*)p, psz);
            }
        }
        using (var list = new Talsalor.FenbeTro.CalendarManager.CalendarIdList(p))
        {
            Assert.Equal(3, list.Count);
            var e = list.GetEnumerator();
            Assert.Equal(3, Count(e));
            // Once the walk has ended, MoveNext stays false until Reset.
            Assert.False(e.MoveNext());
            e.Reset();
            Assert.Equal(3, Count(e));
        }
    }

    [Fact]
    public void CalendarsReportTheirPluginAndNoLastRecurrence()
    {
        // calendar is disposed inside the using block and again when the block ends, so a second
        // Dispose is exercised as well.
        var native = (CalendarMgr.CCalendar*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CCalendar));
        using (var calendar = new Calendar(native))
        using (var personal = new PersonalCalendar((CalendarMgr.CCalendar*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CCalendar))))
        using (var webCal = new WebCalCalendar((CalendarMgr.CCalendar*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CCalendar))))
        using (EventId eventId = WrapEventId("Home", "Personal", "uid-1", 1))
        {
            // A plain Calendar reports None, and the two subclasses report their own plugin type
            // even over a zeroed native record.
            Assert.Equal(PluginType.None, calendar.PluginId);
            Assert.Equal(PluginType.Personal, personal.PluginId);
            Assert.Equal(PluginType.WebCal, webCal.PluginId);
            Module1.SetLastError(0);
            // GetLastRecurrence yields an id with an empty Uid and sets last error 50 instead of
            // throwing.
            Talsalor.FenbeTro.CalendarManager.iCalendar.EventId last = personal.GetLastRecurrence(eventId);
            Assert.Equal("", last.Uid);
            Assert.Equal(50u, Module1.GetLastError());
            calendar.Dispose();
        }
    }

    [Fact]
    public void EventIdReadsItsNativeFields()
    {
        using (EventId eventId = WrapEventId("Home", "Personal", "uid-1", 7))
        {
            Assert.NotNull(eventId.calendarId);
            Assert.Equal("Personal", eventId.pluginId);
            Assert.Equal("uid-1", eventId.uid.Uid);
            // ToNumber returns the counter given to WrapEventId, here 7.
            Assert.Equal(7, eventId.ToNumber());
            eventId.Dispose();
            // Dispose inside the using block clears the pointer, and the using statement then
            // disposes an already cleared wrapper.
            Assert.True(eventId.UnWrap() == null);
        }
        var native = (CalendarMgr.CEventIdEnumerator*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CEventIdEnumerator));
        using (var events = new EventIdEnumerator(native))
        {
            // A zeroed native enumerator reports 1 January 1601 UTC, the zero point of Windows
            // file times, as its Version, and Reset leaves it unchanged.
            Assert.Equal(new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc), events.Version);
            events.Reset();
            Assert.Equal(new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc), events.Version);
        }
    }

    [Fact]
    public void PublishedViewsGiveTheirFilterAndIds()
    {
        var view = (CalendarMgr.CPublishedCalendarView*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CPublishedCalendarView));
        // The view's first field holds its id string.
        Module1.SetString((ATL.ValueHandle*)view, "Public");
        using (var published = new PublishedCalendarView(view))
        using (Filter filter = published.CurrentFilter)
        {
            // CurrentFilter hands back a filter with a non-null native pointer, and disposing the
            // filter nulls that pointer.
            Assert.True(filter.UnWrap() != null);
            filter.Dispose();
            Assert.True(filter.UnWrap() == null);
        }

        var ids = (CalendarMgr.CPublishedCalendarViewIdEnumerator*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CPublishedCalendarViewIdEnumerator));
        foreach (string id in new[] { "Public", "Team" })
        {
            // Each node is 12 bytes, and the id string is written at offset 8, after the node's
            // first eight bytes.
            NodeList.CNode* node = Module1.AddTailNode((NodeList*)ids, 12);
            Module1.SetString((ATL.ValueHandle*)((byte*)node + 8), id);
        }
        using (var e = new PublishedCalendarViewIdEnumerator(ids))
        {
            e.Reset();
            Assert.True(e.MoveNext());
            using (PublishedCalendarViewId first = e.Current)
            {
                Assert.Equal("Public", first.ToString());
                // Disposing the current id inside its using block means it is disposed twice.
                first.Dispose();
            }
            // After that double Dispose, two fresh blocks of an id's size are expected at
            // different addresses.
            Assert.NotEqual((long)Module1.malloc((uint)sizeof(CalendarMgr.CPublishedCalendarViewId)), (long)Module1.malloc((uint)sizeof(CalendarMgr.CPublishedCalendarViewId)));
            Assert.True(e.MoveNext());
            Assert.Equal("Team", e.Current.ToString());
            Assert.False(e.MoveNext());
            // Reset returns to the head, so the first id read is Public again.
            e.Reset();
            Assert.True(e.MoveNext());
            Assert.Equal("Public", e.Current.ToString());
        }
    }

    [Fact]
    public void TimeFilterIsFiniteOnlyWithAnEnd()
    {
        var native = (iCalendar.CTimeFilter*)Module1.calloc(1, (uint)sizeof(iCalendar.CTimeFilter));
        var filter = new TimeFilter(native);
        // A zeroed filter reports that it is not finite.
        Assert.False(filter.IsFinite());
        *(int*)native = (int)Module1.calloc(1, 20);
        Assert.True(filter.IsFinite());

        var none = new TimeFilter(null);
        // A wrapper over a null pointer throws InvalidCastException from IsFinite.
        Assert.Throws<InvalidCastException>(() => none.IsFinite());
    }

    [Fact]
    public void TimeZoneRepositoryEnumeratesTheMachineTimeZones()
    {
        using (var repository = new TimeZoneRepository())
        {
            var ids = new List<string>();
            foreach (TimeZoneId id in repository)
            {
                ids.Add(id.Id);
            }
            // The repository lists the machine's time zones in the same order as
            // TimeZoneInfo.GetSystemTimeZones.
            Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Select(zone => zone.Id), ids);
            using (TimeZoneIdEnumerator zones = repository.GetEnumerator())
            {
                // Version is the 1601 file-time zero point, read through an explicit cast to
                // DateTime.
                Assert.Equal(new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc), (DateTime)zones.Version);
                Assert.True(zones.MoveNext());
                zones.Reset();
                // Reset leaves Current null until the next MoveNext, which lands on the first zone
                // again.
                Assert.Null(zones.Current);
                Assert.True(zones.MoveNext());
                Assert.Equal(ids[0], zones.Current.Id);
            }
            // Disposing inside the using block clears the native pointer, and the using statement
            // then disposes it again.
            repository.Dispose();
            Assert.True(repository.UnWrap() == null);
        }
    }
}
