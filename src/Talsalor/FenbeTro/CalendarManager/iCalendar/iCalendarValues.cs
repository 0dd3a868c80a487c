/*
 * Wraps native iCalendar objects (events, properties and time zones) in managed classes that hold
 * raw pointers and reach the native layer through Module1. Property wrappers are built from a
 * property name, parameters and a main value text. An event receives a property's native pointer
 * through UnWrap. Wrappers that own their native object free it in a teardown method and then null
 * the pointer. A TimeZone only borrows its pointer from the list that holds it. A failing native
 * setter on an event is raised as UnmanagedApiException, which carries the native last error.
 */
using System;
using System.Collections.Generic;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	/// <summary>
	/// The name of an iCalendar property, such as SUMMARY or DTSTART.
	/// </summary>
	public class PropertyName
	{
		/// <summary>
		/// Internal so that the Property constructors can pass the raw name text straight to the
		/// native factory.
		/// </summary>
		internal string m_Name;

		public PropertyName(string name)
		{
			m_Name = name;
		}
	}

	public class Date
	{
	}

	public class Time
	{
	}

	public class DateTime
	{
	}

	public class Duration
	{
	}

	public class TimeZoneId
	{
		/// <summary>
		/// Set once by the constructor and only read through Id afterwards.
		/// </summary>
		private string m_Id;

		public TimeZoneId(string id)
		{
			m_Id = id;
		}

		public string Id
		{
			get { return m_Id; }
		}
	}

	/// <summary>
	/// The value type of a property value (RFC 5545).
	/// </summary>
	public class ValueType
	{
		/// <summary>
		/// Holds only the two kinds that a DATE-or-DATE-TIME value can take.
		/// </summary>
		public enum EnumeratedType
		{
			Date,
			DateTime
		}

		private EnumeratedType m_Type;

		/// <summary>
		/// Internal, so that only this assembly creates one, as DateOrDateTimeProperty.valueType
		/// does from the native value.
		/// </summary>
		internal ValueType(EnumeratedType type)
		{
			m_Type = type;
		}

		public EnumeratedType Type
		{
			get { return m_Type; }
		}
	}

	/// <summary>
	/// The event properties, each naming its entry of the native event property table.
	/// </summary>
	internal static class EventInfo
	{
		/// <summary>
		/// Each constant equals the CProperty.tProperty member of the same name. It can therefore
		/// be passed wherever a property kind is expected, as the EventProperty constructor takes
		/// one.
		/// </summary>
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_CLASS = CProperty.tProperty.Class;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_COMMENT = CProperty.tProperty.Comment;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_CONTACT = CProperty.tProperty.Contact;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_CREATED = CProperty.tProperty.Created;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_DESCRIPTION = CProperty.tProperty.Description;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_DTEND = CProperty.tProperty.DtEnd;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_DTSTAMP = CProperty.tProperty.DtStamp;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_DTSTART = CProperty.tProperty.DtStart;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_DURATION = CProperty.tProperty.Duration;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_EXDATE = CProperty.tProperty.ExDate;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_GEO = CProperty.tProperty.Geo;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_LASTMOD = CProperty.tProperty.LastModified;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_LOCATION = CProperty.tProperty.Location;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_ORGANISER = CProperty.tProperty.Organizer;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_PRIORITY = CProperty.tProperty.Priority;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_RECURRENCEID = CProperty.tProperty.RecurrenceId;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_RESOURCES = CProperty.tProperty.Resources;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_RRULE = CProperty.tProperty.RRule;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_RDATE = CProperty.tProperty.RDate;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_SEQ = CProperty.tProperty.Sequence;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_STATUS = CProperty.tProperty.Status;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_SUMMARY = CProperty.tProperty.Summary;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_TRANSP = CProperty.tProperty.Transp;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_UID = CProperty.tProperty.Uid;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_URL = CProperty.tProperty.Url;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_WSSUID = CProperty.tProperty.WssUid;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_WSSVERSION = CProperty.tProperty.WssVersion;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_WSSVERSIONHISTORY = CProperty.tProperty.WssVersionHistory;
		internal const CProperty.tProperty EVENT_PROPERTY_INFO_HTMLDESCRIPTION = CProperty.tProperty.HtmlDescription;
	}

	public partial class EventProperty
	{
		/// <summary>
		/// Wraps a copy of the kind's entry of the event property table.
		/// </summary>
		internal unsafe EventProperty(CProperty.tProperty kind)
		{
			// calloc zeroes the 12 bytes before CopyEventPropertyInfo fills them from this kind's
			// table entry, and the wrapper keeps the returned pointer rather than the table entry.
			m_pEventProperty = Module1.CopyEventPropertyInfo((CEventPropertyInfo*)Module1.calloc(1, 12), Module1.EventPropertyInfo(kind));
		}
	}

	public partial class Event
	{
		/// <summary>
		/// A new, empty event.
		/// </summary>
		public unsafe Event()
		{
			m_piCalendarEvent = Module1.NewEvent();
		}

		private unsafe void SetProperty(Property value)
		{
			// Passes true, the same flag the list overload gives only to its first item. A false
			// return becomes an exception naming the native method and carrying its last error.
			if (!Module1.SetEventProperty(m_piCalendarEvent, value.UnWrap(), true))
			{
				throw new UnmanagedApiException("CEvent::SetProperty", Module1.GetLastError());
			}
		}

		private unsafe void SetProperty<PROPERTY_SUB_CLASS>(ref List<PROPERTY_SUB_CLASS> value) where PROPERTY_SUB_CLASS : Property
		{
			// The flag is true only when i is 0, so the first item is set the way the single
			// overload sets one and every later item is set with false. An empty list sets nothing
			// and does not throw. A failure at item i throws after items 0 through i-1 are already
			// on the event.
			for (int i = 0; i < value.Count; i++)
			{
				if (!Module1.SetEventProperty(m_piCalendarEvent, value[i].UnWrap(), i == 0))
				{
					throw new UnmanagedApiException("CEvent::SetProperty", Module1.GetLastError());
				}
			}
		}

		private unsafe void UnsetProperty(CEventPropertyInfo* pEventPropertyInfo)
		{
			// The native unset takes a property kind, so the kind is read out of the info first.
			Module1.UnsetEventProperty(m_piCalendarEvent, Module1.GetPropertyKind(pEventPropertyInfo));
		}

		/// <summary>
		/// A copy of the event's DTSTART, or null.
		/// </summary>
		private unsafe StartTimeProperty GetDtStart()
		{
			// A null result means the event has no DTSTART, and the method then returns null.
			CProperty* p = Module1.GetEventProperty(m_piCalendarEvent, CProperty.tProperty.DtStart);
			// Wraps the result of CopyProperty rather than p, so the returned wrapper never holds
			// the event's own pointer.
			return p == null ? null : new StartTimeProperty((CStartTimeProperty*)Module1.CopyProperty(p));
		}
	}

	public partial class Property
	{
		/// <summary>
		/// Creates the native property from the name text, parameters and main value, then hands
		/// the pointer to the pointer-taking constructor.
		/// </summary>
		public unsafe Property(PropertyName name, Parameters parameters, String mainValue)
			: this(Module1.NewProperty(name.m_Name, parameters, mainValue))
		{
		}

		private unsafe void DESTROY_OBJECTS()
		{
			CProperty* p = m_pProperty;
			if (p != null) Module1.DeleteProperty(p);
			// Nulling the pointer makes a second call do nothing, because the null check then
			// skips DeleteProperty.
			m_pProperty = null;
		}
	}

	public partial class TextProperty
	{
		internal unsafe TextProperty(CTextProperty* pTextProperty)
			: base((CProperty*)pTextProperty)
		{
			// Both fields now point to the same native object; the base class keeps it typed as
			// CProperty*.
			m_pTextProperty = pTextProperty;
		}

		public unsafe TextProperty(PropertyName name, Parameters parameters, string mainValue)
			: this((CTextProperty*)Module1.NewProperty(name.m_Name, parameters, mainValue))
		{
		}
	}

	public partial class DateTimeProperty
	{
		internal unsafe DateTimeProperty(CDateTimeProperty* pDateTimeProperty)
			: base((CProperty*)pDateTimeProperty)
		{
			// Keeps the typed pointer next to the base class's CProperty* to the same object.
			m_pDateTimeProperty = pDateTimeProperty;
		}

		/// <summary>
		/// With now, the value is the current time in UTC; else it is empty.
		/// </summary>
		public unsafe DateTimeProperty(PropertyName name, Parameters parameters, bool now)
			: this((CDateTimeProperty*)Module1.NewProperty(name.m_Name, parameters, now ? System.DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'") : ""))
		{
		}
	}

	public partial class DateOrDateTimeProperty
	{
		internal unsafe DateOrDateTimeProperty(CDateOrDateTimeProperty* pDateOrDateTimeProperty)
			: base((CProperty*)pDateOrDateTimeProperty)
		{
			// Keeps the typed pointer next to the base class's CProperty*, which IsDateValue reads
			// through valueType.
			m_pDateOrDateTimeProperty = pDateOrDateTimeProperty;
		}

		/// <summary>
		/// Passes an empty main value, so the property starts without a date.
		/// </summary>
		public unsafe DateOrDateTimeProperty(PropertyName name, Parameters parameters)
			: this((CDateOrDateTimeProperty*)Module1.NewProperty(name.m_Name, parameters, ""))
		{
		}

		public unsafe ValueType valueType
		{
			get
			{
				// IsDateValue alone picks Date or DateTime, and every read builds a new ValueType.
				return new ValueType(Module1.IsDateValue(m_pDateOrDateTimeProperty) ? ValueType.EnumeratedType.Date : ValueType.EnumeratedType.DateTime);
			}
		}
	}

	public partial class CoreObject
	{
		private unsafe void FreeNative()
		{
			// After operatorDelete frees the object, the pointer is nulled so that repeated calls
			// free it only once.
			if (m_pCoreObject != null) Module1.operatorDelete(m_pCoreObject);
			m_pCoreObject = null;
		}
	}

	public partial class TimeZone
	{
		/// <summary>
		/// Wraps a time zone of a list; the list keeps it.
		/// </summary>
		internal unsafe TimeZone(CTimeZone* pTimeZone)
		{
			// Keeps the raw pointer without copying, so the wrapper stays usable only while its
			// list holds the zone.
			m_pTimeZone = pTimeZone;
		}

		private unsafe void DESTROY_OBJECTS()
		{
			// Only forgets the pointer and never frees it, because the zone belongs to a list
			// whose own teardown deletes it.
			m_pTimeZone = null;
		}
	}

	public partial class TimeZoneList
	{
		private unsafe void DESTROY_OBJECTS()
		{
			CTimeZoneList* p = m_pTimeZoneList;
			// TimeZone wrappers taken from this list still hold raw pointers into it after this
			// call.
			if (p != null) Module1.DeleteTimeZoneList(p, 1);
			m_pTimeZoneList = null;
		}
	}
}
