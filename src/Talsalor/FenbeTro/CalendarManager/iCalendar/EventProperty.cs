using System;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	/// <summary>
	/// Enumeration of iCalendar properties available.
	/// </summary>
	public partial class EventProperty : IDisposable
	{
		/// <summary>
		/// Null once disposed. FreeNative and Dispose both check for null first, so a second call
		/// does nothing.
		/// </summary>
		private unsafe global::iCalendar.CEventPropertyInfo* m_pEventProperty;

		#region Properties
		/// <summary>
		/// Access <code>CLASS</code> iCalendar property info.
		/// </summary>
		public static EventProperty Class
		{
			// Every static accessor builds a new EventProperty on each read. Two reads never share
			// an instance, and each one needs its own Dispose.
			get
			{
				// The EventInfo constant selects which iCalendar property this wrapper describes.
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_CLASS);
			}
		}
		/// <summary>
		/// Access <code>COMMENT</code> iCalendar property info.
		/// </summary>
		public static EventProperty Comment
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_COMMENT);
			}
		}
		/// <summary>
		/// Access <code>CONTACT</code> iCalendar property info.
		/// </summary>
		public static EventProperty Contact
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_CONTACT);
			}
		}
		/// <summary>
		/// Access <code>CREATED</code> iCalendar property info.
		/// </summary>
		public static EventProperty Created
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_CREATED);
			}
		}
		/// <summary>
		/// Access DESCRIPTION iCalendar property info.
		/// </summary>
		public static EventProperty Description
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_DESCRIPTION);
			}
		}
		/// <summary>
		/// Access <code>DTEND</code> iCalendar property info.
		/// </summary>
		public static EventProperty DtEnd
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_DTEND);
			} 
		}
		/// <summary>
		/// Access <code>DTSTAMP</code> iCalendar property info.
		/// </summary>
		public static EventProperty DtStamp
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_DTSTAMP);
			}
		}
		/// <summary>
		/// Access <code>DTSTART</code> iCalendar property info.
		/// </summary>
		public static EventProperty DtStart
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_DTSTART);
			}
		}
		/// <summary>
		/// Access <code>DURATION</code> iCalendar property info.
		/// </summary>
		public static EventProperty Duration
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_DURATION);
			}
		}
		/// <summary>
		/// Access <code>EXDATE</code> iCalendar property info.
		/// </summary>
		public static EventProperty ExDate
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_EXDATE);
			}
		}
		/// <summary>
		/// Access <code>GEO</code> iCalendar property info.
		/// </summary>
		public static EventProperty Geo
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_GEO);
			}
		}
		/// <summary>
		/// Access <code>LASTMOD</code> iCalendar property info.
		/// </summary>
		public static EventProperty LastMod
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_LASTMOD);
			}
		}
		/// <summary>
		/// Access <code>LOCATION</code> iCalendar property info.
		/// </summary>
		public static EventProperty Location
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_LOCATION);
			}
		}
		/// <summary>
		/// Access <code>ORGANISER</code> iCalendar property info.
		/// </summary>
		public static EventProperty Organiser
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_ORGANISER);
			}
		}
		/// <summary>
		/// Access <code>PRIORITY</code> iCalendar property info.
		/// </summary>
		public static EventProperty Priority
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_PRIORITY);
			}
		}
		/// <summary>
		/// Access <code>RECURRENCE-ID</code> iCalendar property info.
		/// </summary>
		public static EventProperty RecurrenceId
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RECURRENCEID);
			}
		}
		/// <summary>
		/// Access <code>RESOURCES</code> iCalendar property info.
		/// </summary>
		public static EventProperty Resources
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RESOURCES);
			}
		}
		/// <summary>
		/// Access <code>RRULE</code> iCalendar property info.
		/// </summary>
		public static EventProperty RRule
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RRULE);
			}
		}
		/// <summary>
		/// Access <code>RDATE</code> iCalendar property info.
		/// </summary>
		public static EventProperty RDate
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RDATE);
			}
		}
		/// <summary>
		/// Access <code>SEQ</code> iCalendar property info.
		/// </summary>
		public static EventProperty Seq
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_SEQ);
			}
		}
		/// <summary>
		/// Access <code>STATUS</code> iCalendar property info.
		/// </summary>
		public static EventProperty Status
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_STATUS);
			}
		}
		/// <summary>
		/// Access <code>SUMMARY</code> iCalendar property info.
		/// </summary>
		public static EventProperty Summary
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_SUMMARY);
			}
		}
		/// <summary>
		/// Access <code>TRANSP</code> iCalendar property info.
		/// </summary>
		public static EventProperty Transp
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_TRANSP);
			}
		}
		/// <summary>
		/// Access <code>UID</code> iCalendar property info.
		/// </summary>
		public static EventProperty Uid
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_UID);
			}
		}
		/// <summary>
		/// Access <code>URL</code> iCalendar property info.
		/// </summary>
		public static EventProperty Url
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_URL);
			}
		}
		/// <summary>
		/// Access custom WebSyncServer 'X-WSSUID' iCalendar property info.
		/// </summary>
		public static EventProperty WssUid
		{
			// WssUid, WssVersion, WssVersionHistory and HtmlDescription map to X- extension
			// properties rather than standard iCalendar names.
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_WSSUID);
			}
		}
		/// <summary>
		/// Access custom WebSyncServer 'X-WSSVERSION' iCalendar property info.
		/// </summary>
		public static EventProperty WssVersion
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_WSSVERSION);
			}
		}
		/// <summary>
		/// Access custom WebSyncServer 'X-WSSVERSIONHISTORY' iCalendar property info.
		/// </summary>
		public static EventProperty WssVersionHistory
		{
			get
			{
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_WSSVERSIONHISTORY);
			}
		}
		/// <summary>
		/// Access custom FenbeTro 'X-WSS-ALTDESCRIPTION' iCalendar property info.
		/// </summary>
		public static EventProperty HtmlDescription
		{
			get
			{
				// Event.HtmlDescription stores this property as a TextProperty.
				return new EventProperty(EventInfo.EVENT_PROPERTY_INFO_HTMLDESCRIPTION);
			}
		}
		#endregion

		/// <summary>
		/// Finalizer path: the m_Description member goes to Module1.DestructorH first, then the
		/// whole struct goes to Module1.operatorDelete.
		/// </summary>
		private unsafe void FreeNative()
		{
			global::iCalendar.CEventPropertyInfo* pEventProperty = m_pEventProperty;
			if(pEventProperty != null)
			{
				Module1.DestructorH((ATL.ValueBox*)&(pEventProperty->m_Description));
				Module1.operatorDelete(pEventProperty);
			}
			m_pEventProperty = null;
		}

		/// <summary>
		/// Returns null after Dispose. Event's unset path passes this value straight to native
		/// code.
		/// </summary>
		internal unsafe global::iCalendar.CEventPropertyInfo* UnWrap()
		{
			return m_pEventProperty;
		}

		#region IDisposable Members
		/// <summary>
		/// The disposing path calls Module1.ClearEventPropertyInfo where the finalizer path calls
		/// Module1.DestructorH on m_Description. Both then hand the struct to
		/// Module1.operatorDelete.
		/// </summary>
		protected virtual unsafe void Dispose(bool p)
		{
			if(p)
			{
				global::iCalendar.CEventPropertyInfo* pEventProperty = m_pEventProperty;
				if(pEventProperty != null)
				{
					Module1.ClearEventPropertyInfo(pEventProperty);
					Module1.operatorDelete(pEventProperty);
				}
				// Cleared on both paths, so a later Dispose, FreeNative or UnWrap sees null.
				m_pEventProperty = null;
			}
			else
				FreeNative();
		}
		#endregion

		/// <summary>
		/// Performs application-defined tasks associated with freeing, 
		/// releasing, or resetting unmanaged resources.
		/// </summary>        
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
