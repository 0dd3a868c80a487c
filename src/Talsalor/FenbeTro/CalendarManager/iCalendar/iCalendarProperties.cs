/*
 * Wraps native iCalendar date-or-date-time properties of the start, end and recurrence-id kinds,
 * plus holders for event properties. Each subclass keeps its own typed native pointer beside the
 * base's. It hides UnWrap with a version that returns that typed pointer. Its Dispose does no
 * cleanup of its own and passes the same flag on to its base.
 */
namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.InteropServices;

	#region DateOrDateTime Property
	public partial class DateOrDateTimeProperty : Property
	{
		/// <summary>
		/// Leaves the native pointer null, so a wrapper built this way returns null from UnWrap
		/// until the field is set.
		/// </summary>
		internal unsafe DateOrDateTimeProperty( )
		{
			m_pDateOrDateTimeProperty = null;
		}
		/// <summary>
		/// Supplies a newly made Parameters object, so callers need give only the name.
		/// </summary>
		public DateOrDateTimeProperty( PropertyName name ) : this( name, new Parameters() )
		{
		}
		/// <summary>
		/// Virtual, but the subclasses hide it with new, so the pointer a call returns depends on
		/// the static type of the reference it is made through.
		/// </summary>
		internal virtual unsafe global::iCalendar.CDateOrDateTimeProperty* UnWrap( )
		{
			return m_pDateOrDateTimeProperty;
		}
		protected override void Dispose( [MarshalAs(UnmanagedType.U1)] bool p )
		{
			if( p == true )
			{
				try
				{
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				try
				{
				}
				finally
				{
					base.Dispose( false );
				}
			}
		}
		unsafe global::iCalendar.CDateOrDateTimeProperty* m_pDateOrDateTimeProperty;
	}
	#endregion

	#region End Time Property
	public sealed class EndTimeProperty : DateOrDateTimeProperty
	{
		/// <summary>
		/// The typed pointer stays null, and the implicit base constructor call leaves the base's
		/// pointer null too.
		/// </summary>
		internal unsafe EndTimeProperty( )
		{
			m_pEndTimeProperty = null;
		}
		internal new unsafe global::iCalendar.CEndTimeProperty* UnWrap( )
		{
			return m_pEndTimeProperty;
		}
		protected sealed override void Dispose( [MarshalAs(UnmanagedType.U1)] bool p )
		{
			if( p == true )
			{
				try
				{
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				try
				{
				}
				finally
				{
					base.Dispose( false );
				}
			}
		}
		unsafe global::iCalendar.CEndTimeProperty* m_pEndTimeProperty;
	}
	#endregion

	#region Start Time Property
	public sealed class StartTimeProperty : DateOrDateTimeProperty
	{
		internal unsafe StartTimeProperty( )
		{
			m_pStartTimeProperty = null;
		}
		/// <summary>
		/// Passes the pointer, cast to the base type, to the base constructor and keeps the typed
		/// pointer here for this class's UnWrap.
		/// </summary>
		internal unsafe StartTimeProperty( global::iCalendar.CStartTimeProperty* pStartTimeProperty ) : base( (global::iCalendar.CDateOrDateTimeProperty*)pStartTimeProperty )
		{
			m_pStartTimeProperty = pStartTimeProperty;
		}
		internal new unsafe global::iCalendar.CStartTimeProperty* UnWrap( )
		{
			return m_pStartTimeProperty;
		}
		protected sealed override void Dispose( [MarshalAs(UnmanagedType.U1)] bool p )
		{
			if( p == true )
			{
				try
				{
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				try
				{
				}
				finally
				{
					base.Dispose( false );
				}
			}
		}
		unsafe global::iCalendar.CStartTimeProperty* m_pStartTimeProperty;
	}
	#endregion
	
	#region Recurrence ID Property
	public sealed class RecurrenceIdProperty : DateOrDateTimeProperty
	{
		internal unsafe RecurrenceIdProperty( )
		{
			m_pRecurrenceIdProperty = null;
		}
		internal new unsafe global::iCalendar.CRecurrenceIdProperty* UnWrap( )
		{
			return m_pRecurrenceIdProperty;
		}
		protected sealed override void Dispose( [MarshalAs(UnmanagedType.U1)] bool p )
		{
			if( p == true )
			{
				try
				{
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				try
				{
				}
				finally
				{
					base.Dispose( false );
				}
			}
		}
		unsafe global::iCalendar.CRecurrenceIdProperty* m_pRecurrenceIdProperty;
	}
	#endregion
	
	#region EventProperties	
	/// <summary>
	/// The constructor does nothing, so m_pEventProperties keeps its default null.
	/// </summary>
	public class EventProperties : MarshalByRefObject
	{
		public EventProperties( )
		{
		}
		unsafe global::iCalendar.CEventProperties* m_pEventProperties;
	}
		
	/// <summary>
	/// DefaultMember names Item, the indexer that List&lt;T&gt; already provides, for languages
	/// that read this attribute.
	/// </summary>
	[DefaultMember("Item")]
	public class EventPropertyList : List<EventProperty>
	{
		public EventPropertyList( )
		{
		}
	}
	#endregion
}
