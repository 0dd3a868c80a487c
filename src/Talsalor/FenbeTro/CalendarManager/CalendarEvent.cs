/*
 * Wraps a native calendar event pointer in a remotable object: the constructor stores the pointer,
 * and UnWrap hands that same pointer back to code in this assembly.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
	using System;
	using System.Security.Principal;
	using Talsalor.FenbeTro;
	using Talsalor.FenbeTro.CalendarManager.iCalendar;
	#region class CalendarEvent
	public class CalendarEvent : MarshalByRefObject
	{
		internal unsafe CalendarEvent( CalendarMgr.CCalendarEvent* pCalendarEvent )
		{
			m_pCalendarEvent = pCalendarEvent;
		}
		
		internal unsafe CalendarMgr.CCalendarEvent* UnWrap( )
		{
			return m_pCalendarEvent;
		}
		unsafe CalendarMgr.CCalendarEvent* m_pCalendarEvent;
	}
	#endregion
}
