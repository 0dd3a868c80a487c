using System;
using System.Collections.Generic;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	/// <summary>
	/// Representation of an icalendar event
	/// </summary>
	public partial class Event : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Native event that EventUID and IsRecurring read and every setter writes. Dispose does
		/// not touch it.
		/// </summary>
		private unsafe global::iCalendar.CEvent* m_piCalendarEvent;
		
		#region Properties
		/// <summary>
		/// Gets the globally unique identifier for this calendar event.
		/// </summary>
		public unsafe EventId EventUID
		{
			// Builds a new EventId from Module1.GetEventId on each read, and each returned object
			// has its own Dispose.
			get
			{
				return new EventId(Module1.GetEventId(m_piCalendarEvent));
			}
		}
		/// <summary>
		/// Sets a value indicating the date/time this calendar entry was created.
		/// </summary>
		public TimeStampProperty DtStamp
		{
			// Single-valued setters all go through SetProperty(Property). Only DtStart has a
			// getter to read a value back.
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating the dat/time this calendar event takes place.
		/// </summary>
		public StartTimeProperty DtStart
		{
			get
			{
				return GetDtStart();
			}
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this event is an all day event.
		/// </summary>
		public bool AllDayEvent
		{
			get
			{
				return DtStart.valueType.Type.Equals(ValueType.EnumeratedType.Date);
			}
		}
		
		/// <summary>
		/// Sets the globally unique identifier for this calendar event.
		/// </summary>
		public UidProperty Uid
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets a value indicating the confidentiality of the entry.
		/// </summary>
		public Property Class
		{
			// Class, Geo, Organizer, Priority, Status and Url take the base Property type, so any
			// Property subclass is accepted.
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets the date/time that this event was created.
		/// </summary>
		public CreatedProperty Created
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets a more complete description of the 
		/// event than that provided by the "SUMMARY" property.
		/// </summary>
		public DescriptionProperty Description
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets an alternate html representation of the "DESCRIPTION" property.
		/// </summary>
		public TextProperty HtmlDescription
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the property that defines global position 
		/// for the activity specified by a calendar component.
		/// </summary>
		public Property Geo
		{
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets a datetime indicating the date/time this calendar entry was last modified.
		/// </summary>
		public LastModifiedProperty LastMod
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the intended venue for the activity defined by this calendar component
		/// </summary>
		public LocationProperty Location
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the organiser of the calendar event.
		/// </summary>
		public Property Organizer
		{
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets the priority of an event property.
		/// </summary>
		public Property Priority
		{
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets the revision sequence number of the calendar component within a sequence of revisions.
		/// </summary>
		public Property Seq
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the web synchronisation version history property.
		/// </summary>
		public TextProperty WssVersionHistory
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the overall status or confirmation for this calendar event.
		/// </summary>
		public Property Status
		{
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets the short description of the calendar event.
		/// </summary>
		public SummaryProperty Summary
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets a value indicating whether this calendar event will block 
		/// other calendar entries from being scheduled during the period of the event.
		/// </summary>
		public TransparencyProperty Transp
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the reference url that is to be used to point to a calendar resource.
		/// </summary>
		public Property Url
		{
			set
			{
				SetProperty(value);
			}
		}
		
		/// <summary>
		/// Sets an identifier for the original instance or instances of a recurring calendar event to be changed.
		/// </summary>
		public RecurrenceIdProperty RecurId
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets a rule property 
		/// for specifying a repeat pattern for the event.
		/// </summary>
		public RRuleProperty RRule
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the ending date/time for this activity.
		/// </summary>
		public EndTimeProperty DtEnd
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets the duration of the event.
		/// </summary>
		public DurationProperty Duration
		{
			set
			{
				SetProperty((Property) value);
			}
		}
		
		/// <summary>
		/// Sets a collection giving text comments to be associated with the event.
		/// </summary>
		public List<CommentProperty> Comment
		{
			set
			{
				// Null and empty lists are treated the same way: both remove COMMENT from the
				// event instead of storing an empty list.
				if ((value != null) && (value.Count != 0))
				{
					// value is the setter's own parameter, so passing it by ref can never change
					// the caller's variable.
					SetProperty(ref value);
				}
				else
				{
					unsafe
					{
						// The property to remove is named by an EventProperty built from its
						// EventInfo constant and passed as a raw pointer.
						EventProperty aUnsetProperty = new EventProperty(EventInfo.EVENT_PROPERTY_INFO_COMMENT);
						UnsetProperty(aUnsetProperty.UnWrap());
					}
				}
			}
		}
		
		/// <summary>
		/// Sets the collection of contacts associated with the event.
		/// </summary>
		public List<ContactProperty> Contact
		{
			set
			{
				// Same rule as Comment: a null or empty list clears CONTACT.
				if ((value != null) && (value.Count != 0))
				{
					SetProperty(ref value);
				}
				else
				{
					unsafe
					{
						EventProperty aUnsetProperty = new EventProperty(EventInfo.EVENT_PROPERTY_INFO_CONTACT);
						UnsetProperty(aUnsetProperty.UnWrap());
					}
				}
			}
		}
		
		/// <summary>
		/// Sets the collection of exception dates for a recurring calendar event
		/// </summary>
		public List<ExDateProperty> ExDate
		{
			set
			{
				// A null or empty list clears EXDATE, so no exception dates remain on the event.
				if ((value != null) && (value.Count!=0))
				{
					SetProperty(ref value);
				}
				else
				{
					unsafe
					{
						EventProperty aUnsetProperty = new EventProperty(EventInfo.EVENT_PROPERTY_INFO_EXDATE);
						UnsetProperty(aUnsetProperty.UnWrap());
					}
				}
			}
		}
		
		/// <summary>
		/// Sets a collection of resources associated with the calendar event.
		/// </summary>
		public List<ResourcesProperty> Resources
		{
			set
			{
				// A null or empty list clears RESOURCES.
				if ((value != null) && (value.Count != 0))
				{
					SetProperty(ref value);
				}
				else
				{
					unsafe
					{
						EventProperty aUnsetProperty = new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RESOURCES);
						UnsetProperty(aUnsetProperty.UnWrap());
					}
				}
			}
		}
		
		/// <summary>
		/// Sets the property that defines a set or 
		/// list of date/times for a recurring calendar event.
		/// </summary>
		public List<RDateProperty> RDate
		{
			set
			{
				// A null or empty list clears RDATE only. RRULE is set through its own setter and
				// is left as it is.
				if ((value != null) && (value.Count!=0))
				{
					SetProperty(ref value);
				}
				else
				{
					unsafe
					{
						EventProperty aUnsetProperty = new EventProperty(EventInfo.EVENT_PROPERTY_INFO_RDATE);
						UnsetProperty(aUnsetProperty.UnWrap());
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Indicated wheter this event is repetitive.
		/// </summary>
		/// <returns>true is the event is recurring, false otherwise.</returns>
		public unsafe bool IsRecurring()
		{
			// Not cached: each call asks Module1.IsRecurring about the native event as it stands at
			// that moment.
			return Module1.IsRecurring(m_piCalendarEvent);
		}
		
		#region IDisposable Members
		internal unsafe global::iCalendar.CEvent* UnWrap()
		{
			return m_piCalendarEvent;
		}
		
		/// <summary>
		/// No native work here. The event pointer is neither released nor cleared.
		/// </summary>
		protected virtual void Dispose(bool p)
		{
		}
		
		/// <summary>
		/// Performs application-defined tasks associated with freeing, 
		/// releasing, or resetting unmanaged resources.
		/// </summary>        
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
