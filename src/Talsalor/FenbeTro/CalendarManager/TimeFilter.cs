/*
 * Wraps a native time filter as a Filter subclass. The constructor casts the pointer to the base
 * filter type for the base class, and IsFinite and UnWrap cast m_pFilter back to the time filter
 * type. Disposal clears the three managed fields before disposing the base.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security.Principal;

	using Talsalor.FenbeTro;
	using Talsalor.FenbeTro.CalendarManager.iCalendar;
    #region Time Filter
    public class TimeFilter : Filter
	{
		internal unsafe TimeFilter( global::iCalendar.CTimeFilter* pTimeFilter ) : base( (global::iCalendar.CFilter*)pTimeFilter )
		{
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsFinite( )
		{
			global::iCalendar.CTimeFilter* p = (global::iCalendar.CTimeFilter*)m_pFilter;
			// Only a null m_pFilter is caught here; the pointer cast above does no check of the
			// native type.
			if (p == null)
			{
				throw (new System.InvalidCastException("m_pFilter is not of type ::iCalendar::CTimeFilter*"));
			}
			return(bool)(Module1.IsFinite( p ));
		}
		internal unsafe global::iCalendar.CTimeFilter* UnWrap( )
		{
			return (global::iCalendar.CTimeFilter*)m_pFilter;
		}
		void nulls( )
		{
			m_From = null;
			m_Duration = null;
			m_LocalTimeZone = null;
		}
		/// <summary>
		/// The base is disposed in both branches with the same flag; only a disposing call clears
		/// the managed fields first.
		/// </summary>
		protected override void Dispose( [MarshalAs(UnmanagedType.U1)] bool p )
		{
			if( p == true )
			{
				nulls( );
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
		 Talsalor.FenbeTro.CalendarManager.iCalendar.DateTime m_From;
		 Talsalor.FenbeTro.CalendarManager.iCalendar.Duration m_Duration;
		 Talsalor.FenbeTro.CalendarManager.iCalendar.TimeZone m_LocalTimeZone;
	}
	#endregion
}
