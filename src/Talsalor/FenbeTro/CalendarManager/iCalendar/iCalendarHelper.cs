using System;
using System.Collections.Generic;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
    /// <summary>
    /// Represents a list of Time values that can be manipulated and accessed independently. The <see cref="TimeList"/> is a zero-based, strongly typed collection, with dynamically resizing capacity.
    /// </summary>
    /// <status>reviewed</status>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class TimeList : System.Collections.Generic.List<Time>
    {
        /// <summary>
        /// Initializes a new <see cref="TimeList"/>.
        /// </summary>
        public TimeList() : base ()
        {
        }
    }

    /// <summary>
    /// Represents a list of Date values that can be manipulated and accessed independently. The <see cref="DateList"/> is a zero-based, strongly typed collection, with dynamically resizing capacity.
    /// </summary>
    /// <status>reviewed</status>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DateList : System.Collections.Generic.List<Date>
    {
        /// <summary>
        /// Initializes a new <see cref="DateList"/>.
        /// </summary>
        public DateList() : base ()
        {
        }
    }

    /// <summary>
    /// Represents a list of DateTime values that can be manipulated and accessed independently. The <see cref="DateTimeList"/> is a zero-based, strongly typed collection, with dynamically resizing capacity.
    /// </summary>
    /// <status>reviewed</status>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class DateTimeList : System.Collections.Generic.List<DateTime>
    {
        /// <summary>
        /// Initializes a new <see cref="DateTimeList"/>.
        /// </summary>
        public DateTimeList() : base ()
        {
        }
    }

    /// <summary>
    /// Represents a calendar item's unique identifier. An event ID has 2 components: 
    /// UID and RECURRENCE-ID.
    /// </summary>
    /// <remarks>
    /// The following two properties together form a unique identifier for a calendar component in a collection of calendar components.
    /// UID. It is useful to serve as unique identifiers for events and to-dos.  It is recommended that
   /// this identifier be disclosed in a manner that facilitates
   /// interoperability, though not at the expense of privacy or security.
   /// RECURRENCE-ID.  It is useful to reference a particular instance of
   /// a recurring event, a recurring to-do, or a recurring journal.  Should
   /// not use any interactive user interface style, or the identifier can
   /// be linked to.
    /// </remarks>
    /// <status>reviewed</status>
    public class EventId
    {
        #region Constructors

        internal unsafe EventId (global::iCalendar.CEventId* eventId)
        {
            // Both strings are copied out of the native object when this runs, so this instance
            // does not depend on the pointer afterwards.
            m_Uid = new string(eventId->Uid());
            m_RecurrenceId = new string(eventId->RecurrenceId());
        }

        /// <summary>
        /// Initializes a new <see cref="EventId"/> with the specified UID and Recurrence identifier.
        /// </summary>
        /// <param name="uid">The unique id of this event.</param>
        /// <param name="recurrenceId">The recurring id of this event.</param>
        public EventId (string uid, string recurrenceId)
        {
            // Values are stored as given, so either component may be null.
            m_Uid = uid;
            m_RecurrenceId = recurrenceId;
        }

        /// <summary>
        /// Initializes a new <see cref="EventId"/> with the specified string.
        /// </summary>
        /// <param name="id">The event identifier to parse.</param>
        public EventId(string id)
        {
            // The separator is the vertical tab character (0x0b); only the first one splits, so
            // any later one stays inside the recurrence ID.
            int endIndex = id.IndexOf((char) 0x0b);
            // With no separator the whole string is the UID and the recurrence ID stays null, not
            // empty as in the parameterless constructor.
            if (endIndex <= -1)
            {
                m_Uid = id;
            }
            else
            {
                // A string length is never negative, so this branch always runs once a separator
                // is found.
                if (id.Length >= 0)
                {
                    // Example: "abc" + 0x0b + "20240101" gives UID "abc" and recurrence ID
                    // "20240101"; a trailing separator gives an empty recurrence ID.
                    m_Uid = id.Substring(0, endIndex);
                    // Skip the separator itself so it is not copied into the recurrence ID.
                    endIndex += 1;
                    m_RecurrenceId = id.Substring(endIndex, id.Length - endIndex);
                }
            }
        }

        /// <summary>
        /// Initializes a new <see cref="EventId"/>.
        /// </summary>
        public EventId()
        {
            m_Uid = string.Empty;
            m_RecurrenceId = string.Empty;
        }

        #endregion

        #region Private Members

        private string m_Uid;
        private string m_RecurrenceId;

        #endregion

        #region EventId Properties

        /// <summary>
        /// Gets The unique id of the event.
        /// </summary>
        public string Uid
        {
            get { return m_Uid; }
        }

        /// <summary>
        /// Gets The recurrence id of the event.
        /// </summary>
        public string RecurrenceId
        {
            get { return m_RecurrenceId; }
        }

        /// <summary>
        /// Gets the master event id for this event.
        /// </summary>
        /// <remarks> A master event can contain multiple recurring events.</remarks>
        public EventId MasterEventId
        {
            // The master ID keeps the UID and drops the recurrence ID, which becomes empty; a new
            // instance is built on every read.
            get { return new EventId (m_Uid, string.Empty); }
        }
        #endregion

    }

    /// <summary>
    /// Represents the TimeZone properties that are used in both the VTIMEZONE calendar component and the DATE-TIME calendar property. Applicable to the calendar properties of type DATE-TIME.
    /// </summary>
    /// <status>reviewed</status>
    public class TimeZoneIdRef : MarshalByRefObject
    {
        /// <summary>
        /// Initializes a new <see cref="TimeZoneIdRef"/>.
        /// </summary>
        /// <param name="timeZoneId">The calendar timezone ID to use.</param>
        public unsafe TimeZoneIdRef(global::iCalendar.CTimeZoneId* timeZoneId)
        {
            // Only the pointer is kept, so the native time zone object must outlive this wrapper
            // and every remote reference to it.
            m_TimeZoneId = timeZoneId;
        }

        /// <summary>
        /// Gets the time zone ID.
        /// </summary>
        public unsafe string Id
        {
            get
            {
                // Reads through the stored pointer on every call and builds a new string each
                // time; a null pointer cannot be read here.
                return new string(m_TimeZoneId->Id());
            }
        }

        /// <summary>
        /// Hands back the same native pointer for use inside this assembly; no copy is made and
        /// ownership does not move.
        /// </summary>
        internal unsafe global::iCalendar.CTimeZoneId* UnWrap()
        {
            return m_TimeZoneId;
        }

        protected unsafe global::iCalendar.CTimeZoneId* m_TimeZoneId = null;
    }
}
