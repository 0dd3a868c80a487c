/*
 * Tests the iCalendar layer in several parts: how event ids split, range checks on recurrence
 * lists, parsing of RRULE values into Recurrence, and writing and reading properties with their
 * parameters. It also covers how Event setters store properties, the static EventProperty table,
 * native time zone lists, and the native date, date-time and period comparisons. Native values are
 * built as calloc-sized records through Module1 helpers, with dates given as year-month-day digits
 * such as 20240229. Several Event setters are given a property whose name differs from the setter,
 * and the assertions show the property is filed by its own name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iCalendar;
using Talsalor.FenbeTro.CalendarManager;
using Talsalor.FenbeTro.CalendarManager.iCalendar;
using Xunit;
using EventId = Talsalor.FenbeTro.CalendarManager.iCalendar.EventId;
using TimeZone = Talsalor.FenbeTro.CalendarManager.iCalendar.TimeZone;

namespace Talsalor.FenbeTro.Interop.Core.Tests
{
    public unsafe class ICalendarTests
    {
        /// <summary>
        /// Takes alternating name and value arguments and gives each name a one-element value list.
        /// </summary>
        private static Parameters Params(params string[] nameValues)
        {
            var parameters = new Parameters();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                parameters[nameValues[i]] = new ParameterValues { nameValues[i + 1] };
            }
            return parameters;
        }

        /// <summary>
        /// Makes a zeroed 12-byte date and assigns it from a yyyymmdd number.
        /// </summary>
        private static CDate* NewDate(uint date)
        {
            CDate* p = (CDate*)Module1.calloc(1, 12);
            Module1.AssignTo(p, date);
            return p;
        }

        /// <summary>
        /// Makes a four-byte date-time with the given date and hour; calloc leaves the other fields
        /// zero.
        /// </summary>
        private static CDateTime* NewDateTime(uint date, uint hour)
        {
            CDateTime* p = (CDateTime*)Module1.calloc(1, 4);
            Module1.set_Flags(Module1.GetDate(p), date);
            Module1.set_Hour(Module1.GetTime(p), hour);
            return p;
        }

        /// <summary>
        /// A period is two four-byte date-times on the same day: the start at offset 0 and the end
        /// at offset 4.
        /// </summary>
        private static CTimePeriod* NewPeriod(uint date, uint fromHour, uint toHour)
        {
            CTimePeriod* p = (CTimePeriod*)Module1.calloc(1, 8);
            Module1.operatorAssign((CDateTime*)p, NewDateTime(date, fromHour));
            Module1.operatorAssign((CDateTime*)((byte*)p + 4), NewDateTime(date, toHour));
            return p;
        }

        /// <summary>
        /// Gets the recurrence held in an RRULE property's native record.
        /// </summary>
        private static CRecurrence* Rule(Property rrule) => Module1.GetRRuleRecurrence((CRRuleProperty*)rrule.UnWrap());

        [Fact]
        public void EventIdSplitsOnTheVerticalTab()
        {
            // Text before the first vertical tab is the uid, and everything after it is the
            // recurrence id.
            var id = new EventId("abc\u000b20240101T100000Z");
            Assert.Equal("abc", id.Uid);
            Assert.Equal("20240101T100000Z", id.RecurrenceId);
            Assert.Equal("abc", id.MasterEventId.Uid);
            // MasterEventId keeps the uid and has an empty, not null, recurrence id.
            Assert.Equal("", id.MasterEventId.RecurrenceId);
            // Without a vertical tab, the recurrence id is null.
            Assert.Null(new EventId("abc").RecurrenceId);
            // Only the first tab splits, so later tabs stay inside the recurrence id.
            Assert.Equal("x\u000by", new EventId("a\u000bx\u000by").RecurrenceId);
        }

        [Fact]
        public void RangedListsCheckTheirBoundsInclusively()
        {
            // Bounds are inclusive at both ends: hours 0 to 23, seconds up to 60 and months 1 to
            // 12; minutes reject 60.
            var hours = new HourlyList();
            hours.AddInt(0);
            hours.AddInt(23);
            Assert.Throws<ArgumentOutOfRangeException>(() => hours.AddInt(24));
            Assert.Throws<ArgumentOutOfRangeException>(() => new MinutelyList().AddInt(60));
            var seconds = new SecondlyList();
            seconds.AddInt(60);
            Assert.Throws<ArgumentOutOfRangeException>(() => seconds.AddInt(61));
            var months = new MonthlyList();
            months.AddInt(12);
            Assert.Throws<ArgumentOutOfRangeException>(() => months.AddInt(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => months.AddInt(13));
            // Rejected values are not added, so only 0 and 23 remain.
            Assert.Equal(new uint[] { 0, 23 }, hours);
        }

        [Fact]
        public void RecurrenceReadsItsRuleAndListsInOrder()
        {
            using (var rrule = new Property(new PropertyName("RRULE"), new Parameters(),
                "FREQ=MONTHLY;INTERVAL=2;COUNT=10;BYHOUR=9,10,11;BYSECOND=0,60;BYMONTH=1,12;BYDAY=1MO,-1FR;BYMONTHDAY=-1,15;BYSETPOS=-1"))
            using (var recurrence = new Recurrence(Rule(rrule)))
            {
                // Lists with no BY part in the rule come back empty. The others keep the rule's
                // order, signed lists keep negative values, and BYSECOND keeps 60.
                Assert.Equal(2u, recurrence.Interval);
                Assert.Equal(10u, recurrence.Count);
                Assert.Equal(new uint[] { 9, 10, 11 }, recurrence.ByHour);
                Assert.Empty(recurrence.ByMinute);
                Assert.Equal(new uint[] { 0, 60 }, recurrence.BySecond);
                Assert.Equal(new uint[] { 1, 12 }, recurrence.ByMonth);
                Assert.Equal(new[] { -1, 15 }, recurrence.ByMonthDay);
                Assert.Empty(recurrence.ByYearDay);
                Assert.Empty(recurrence.ByWeekNo);
                Assert.Equal(new[] { -1 }, recurrence.BySetPos);
                // Each BYDAY entry exposes its numeric prefix as OffSet: 1 for 1MO and -1 for
                // -1FR.
                Assert.Equal(new[] { 1, -1 }, recurrence.ByDay.Select(d => d.OffSet));
                // Dispose inside the using block clears the native pointer before the using
                // statement disposes again.
                recurrence.Dispose();
                Assert.True(recurrence.UnWrap() == null);
            }
        }

        [Fact]
        public void ByDayWritesThroughToItsListNode()
        {
            using (var rrule = new Property(new PropertyName("RRULE"), new Parameters(), "FREQ=WEEKLY;BYDAY=2TU"))
            using (var recurrence = new Recurrence(Rule(rrule)))
            {
                ByDay day = recurrence.ByDay[0];
                // Setting OffSet on the item writes into the native list node, so a fresh read of
                // ByDay[0] sees 3.
                day.OffSet = 3;
                Assert.Equal(3, recurrence.ByDay[0].OffSet);
                // Without an INTERVAL part, the interval reads as 1.
                Assert.Equal(1u, recurrence.Interval);
                day.Dispose();
                Assert.True(day.UnWrap() == null);
            }
        }

        [Fact]
        public void TextPropertyKeepsItsParametersAndWritesItsLineEscaped()
        {
            // The parameter value containing a colon is quoted on output, and the ';' and ',' in
            // the text are escaped with backslashes.
            using (var summary = new TextProperty(new PropertyName("Summary"), Params("LANGUAGE", "en", "X-A", "b:c"), "Lunch; a, b"))
            {
                Parameters read = summary.Params;
                Assert.Equal(new[] { "en" }, read["LANGUAGE"]);
                Assert.Equal(new[] { "b:c" }, read["X-A"]);
                // The LANGUAGE value is also stored in the native record at offset 44.
                Assert.Equal("en", Module1.GetString((ATL.ValueHandle*)((byte*)summary.UnWrap() + 44)));
                string line = Module1.GetString(Module1.ContentLine((DirectoryUtils.CContentLine*)summary.UnWrap()));
                // The property name is upper-cased when the content line is written.
                Assert.StartsWith("SUMMARY;", line);
                Assert.Contains("X-A=\"b:c\"", line);
                Assert.EndsWith(":Lunch\\; a\\, b", line);
            }
            using (var plain = new Property(new PropertyName("X-NONE"), "v"))
            using (var description = new TextProperty(new PropertyName("DESCRIPTION"), "one\r\ntwo\rthree"))
            {
                // Constructors without a Parameters argument leave Params empty.
                Assert.Empty(plain.Params);
                Assert.Empty(description.Params);
                // Both CRLF and a lone CR become an escaped \n in the written line.
                Assert.EndsWith(":one\\ntwo\\nthree", Module1.GetString(Module1.ContentLine((DirectoryUtils.CContentLine*)description.UnWrap())));
            }
        }

        [Fact]
        public void DateTimePropertyTellsUtcLocalAndFloating()
        {
            // Passing true makes a UTC value. False with a TZID parameter gives local time, and
            // false with no parameters gives a floating time.
            using (var now = new DateTimeProperty(new PropertyName("DTSTAMP"), true))
            using (var local = new DateTimeProperty(new PropertyName("CREATED"), Params("TZID", "Europe/Paris"), false))
            using (var floating = new DateTimeProperty(new PropertyName("LAST-MODIFIED"), new Parameters(), false))
            {
                Assert.True(now.isUtc);
                Assert.False(now.isLocalTime);
                Assert.False(now.isFloating);
                Assert.True(local.isLocalTime);
                Assert.False(local.isUtc);
                Assert.True(floating.isFloating);
            }
        }

        [Fact]
        public void EventStoresItsPropertiesAndReadsThemBack()
        {
            var ev = new Event();
            Assert.Equal("", ev.EventUID.Uid);
            // The Class setter is given a UID property and the Url setter a RECURRENCE-ID. Both
            // are filed by name and feed EventUID.
            ev.Class = new TextProperty(new PropertyName("UID"), "event-1");
            ev.Url = new Property(new PropertyName("RECURRENCE-ID"), new Parameters(), "20240301T090000Z");
            Assert.Equal("event-1", ev.EventUID.Uid);
            Assert.Equal("20240301T090000Z", ev.EventUID.RecurrenceId);
            // A recurrence id alone does not make the event recurring.
            Assert.False(ev.IsRecurring());

            // A DTSTART with VALUE=DATE makes the event all-day, and replacing it with a date-time
            // value clears that.
            ev.Status = new DateOrDateTimeProperty(new PropertyName("DTSTART"), Params("VALUE", "DATE"));
            Assert.True(ev.AllDayEvent);
            ev.Status = new Property(new PropertyName("DTSTART"), new Parameters(), "20240301T090000");
            Assert.False(ev.AllDayEvent);

            // An RRULE set through Geo makes the event recurring. A name that is not an event
            // property throws UnmanagedApiException.
            ev.Geo = new Property(new PropertyName("RRULE"), new Parameters(), "FREQ=DAILY");
            Assert.True(ev.IsRecurring());
            Assert.Throws<UnmanagedApiException>(() => ev.Geo = new Property(new PropertyName("X-NOT-EVENT"), new Parameters(), ""));
        }

        [Fact]
        public void EmptyOrNullListUnsetsTheListProperty()
        {
            var ev = new Event();
            // An RDATE makes the event recurring, and assigning RDate either an empty list or null
            // removes it again.
            ev.Priority = new Property(new PropertyName("RDATE"), new Parameters(), "20240101");
            Assert.True(ev.IsRecurring());
            ev.RDate = new List<RDateProperty>();
            Assert.False(ev.IsRecurring());
            ev.Priority = new Property(new PropertyName("RDATE"), new Parameters(), "20240101");
            ev.RDate = null;
            Assert.False(ev.IsRecurring());
        }

        [Fact]
        public void EventPropertyWrapsACopyOfItsTableEntryAndFreesItOnce()
        {
            // Each read of a static EventProperty gives a separate native copy of its table entry,
            // as the differing pointer below shows.
            EventProperty lastMod = EventProperty.LastMod;
            CEventPropertyInfo* info = lastMod.UnWrap();
            Assert.Equal(CProperty.tProperty.LastModified, Module1.GetPropertyKind(info));
            Assert.Equal("LAST-MODIFIED", Module1.GetString(&info->m_Description));
            // LAST-MODIFIED may appear at most once, UID must appear exactly once, and COMMENT may
            // repeat.
            Assert.Equal(CEventPropertyInfo.tConformance.OptionalOnce, Module1.GetConformanceLevel(info));
            Assert.Equal(CEventPropertyInfo.tConformance.RequiredOnce, Module1.GetConformanceLevel(EventProperty.Uid.UnWrap()));
            Assert.Equal(CEventPropertyInfo.tConformance.OptionalMany, Module1.GetConformanceLevel(EventProperty.Comment.UnWrap()));
            Assert.Equal("X-WSS-ALTDESCRIPTION", Module1.GetString(&EventProperty.HtmlDescription.UnWrap()->m_Description));
            Assert.False(EventProperty.LastMod.UnWrap() == info);
            lastMod.Dispose();
            Assert.True(lastMod.UnWrap() == null);
            // A second Dispose after the pointer has been cleared is allowed.
            lastMod.Dispose();
        }

        [Fact]
        public void TimeZoneListEnumeratesANativeListInOrder()
        {
            // A zeroed 32-byte list. Each zone is an 8-byte record with its id string at offset 0.
            CTimeZoneList* list = (CTimeZoneList*)Module1.calloc(1, 32);
            foreach (string id in new[] { "UTC", "Europe/Paris", "America/New_York" })
            {
                CTimeZone* zone = (CTimeZone*)Module1.calloc(1, 8);
                Module1.SetString((ATL.ValueHandle*)zone, id);
                // The node's Data field holds the zone pointer as a uint.
                Module1.AddTailNode(&list->m_OList, 12)->Data = (uint)zone;
            }
            using (var zones = new TimeZoneList(list))
            {
                Assert.Equal(3, zones.Count);
                Assert.Equal(new[] { "UTC", "Europe/Paris", "America/New_York" }, zones.Select(z => z.Id.Id));
                // The list can be enumerated more than once, each time from the head.
                Assert.Equal("Europe/Paris", zones.Select(z => z.Id.Id).ElementAt(1));
            }
            using (var empty = new TimeZoneList((CTimeZoneList*)Module1.calloc(1, 32)))
            {
                // A zeroed list has a count of zero and enumerates nothing.
                Assert.Equal(0, empty.Count);
                Assert.Empty(empty);
                empty.Dispose();
                Assert.True(empty.UnWrap() == null);
            }
        }

        [Fact]
        public void TimeZoneIdRefReadsTheNativeId()
        {
            CTimeZoneId* id = (CTimeZoneId*)Module1.calloc(1, 4);
            Module1.SetString((ATL.ValueHandle*)id, "Asia/Tokyo");
            // TimeZoneIdRef reads the id string at offset 0 of the native record.
            Assert.Equal("Asia/Tokyo", new TimeZoneIdRef(id).Id);
        }

        [Fact]
        public void DatesCompareAcrossAMonthAndALeapDay()
        {
            CDate* jan31 = NewDate(20240131), feb1 = NewDate(20240201), feb29 = NewDate(20240229), mar1 = NewDate(20240301);
            // Comparisons use the full date across month ends, so January 31 is before February 1.
            Assert.True(Module1.operatorLess(jan31, feb1));
            Assert.True(Module1.operatorGreater(mar1, feb29));
            Assert.True(Module1.operatorLessEquals(feb29, NewDate(20240229)));
            Assert.False(Module1.operatorNotEquals(feb29, NewDate(20240229)));
            Assert.False(Module1.operatorGreaterEquals(jan31, feb1));
            // valid_time accepts February 29 in 2024 and rejects it in 2023, which is not a leap
            // year.
            Assert.True(Module1.valid_time(feb29));
            Assert.False(Module1.valid_time(NewDate(20230229)));
            Assert.False(Module1.isNull(feb29));
            // A zero date counts as null.
            Assert.True(Module1.isNull(NewDate(0)));
            // With 29 as the middle argument, February 29 falls between the bounds but January 31
            // does not.
            Assert.True(Module1.IsBetween(feb29, 29, mar1));
            Assert.False(Module1.IsBetween(jan31, 29, mar1));
            // Midnight on March 1 is later than 23:00 on February 29, so the date outweighs the
            // hour.
            Assert.True(Module1.operatorGreater(NewDateTime(20240301, 0), NewDateTime(20240229, 23)));
            Assert.True(Module1.operatorGreaterEquals(NewDateTime(20240229, 9), NewDateTime(20240229, 9)));
            Assert.True(Module1.operatorNotEquals(NewDateTime(20240229, 9), NewDateTime(20240229, 10)));
        }

        [Fact]
        public void DayOfWeekAcrossAMonthAndALeapYear()
        {
            // Day numbers start at 0 for Sunday: January 2, 2000 was a Sunday and gives 0, and
            // January 31, 2024 was a Wednesday and gives 3.
            Assert.Equal(3, Module1.get_DayOfWeek(NewDateTime(20240131, 0)));
            Assert.Equal(4, Module1.get_DayOfWeek(NewDateTime(20240201, 0)));
            Assert.Equal(4, Module1.get_DayOfWeek(NewDateTime(20240229, 0)));
            Assert.Equal(5, Module1.get_DayOfWeek(NewDateTime(20240301, 0)));
            // March 1 falls on a Wednesday in 2023 and a Friday in 2024; the leap day adds the
            // second day of shift.
            Assert.Equal(3, Module1.get_DayOfWeek(NewDateTime(20230301, 0)));
            Assert.Equal(0, Module1.get_DayOfWeek(NewDateTime(20000102, 0)));
        }

        [Fact]
        public void PeriodsOverlapOnlyWhenEachStartsBeforeTheOtherEnds()
        {
            // The reference period runs from 9 to 12 on February 29.
            CTimePeriod* morning = NewPeriod(20240229, 9, 12);
            Assert.True(Module1.OverlapsWith(morning, NewPeriod(20240229, 11, 13)));
            Assert.True(Module1.OverlapsWith(morning, NewPeriod(20240229, 10, 11)));
            // Touching ends do not overlap: a 12 to 13 period starts exactly when 9 to 12 ends.
            Assert.False(Module1.OverlapsWith(morning, NewPeriod(20240229, 12, 13)));
            // The same hours on a different day do not overlap.
            Assert.False(Module1.OverlapsWith(morning, NewPeriod(20240301, 9, 12)));
            // The morning period is less than one starting at 12 and not less than one starting at
            // 8.
            Assert.True(Module1.operatorLess(morning, NewPeriod(20240229, 12, 13)));
            Assert.False(Module1.operatorLess(morning, NewPeriod(20240229, 8, 10)));
        }
    }
}
