using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	public partial class Calendar : MarshalByRefObject, IDisposable
	{
		protected unsafe CalendarMgr.CCalendar* m_pCalendar;
		
		internal unsafe Calendar(CalendarMgr.CCalendar* pCalendar)
		{
			m_pCalendar = pCalendar;
		}

		#region IDisposable Members
		private void ReleaseResources()
		{
			FreeNative();
		}

		/// <summary>
		/// The address of m_pView goes to Module1.RemoveAll as a CPublishedCalendarViewList*, and
		/// only then does the calendar struct go to Module1.operatorDelete. The field is then
		/// nulled so that Dispose can run twice.
		/// </summary>
		private unsafe void FreeNative()
		{
			CalendarMgr.CCalendar* pCalendar = m_pCalendar;
			if(pCalendar != null)
			{
				Module1.RemoveAll((CalendarMgr.CPublishedCalendarViewList*)&pCalendar->m_pView);
				Module1.operatorDelete(pCalendar);
			}
			m_pCalendar = null;
		}

		protected virtual void Dispose(bool p)
		{
			if(p)
			{
				ReleaseResources();
			}
			else
			{
				FreeNative();
			}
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
		
		/// <summary>
		/// Retrieves the id of the calendar plugin that produced this calendar object
		/// </summary>
		public virtual PluginType PluginId
		{
			get
			{
				// Always None in this class. The property is virtual so derived calendars can
				// report their own plugin.
				return PluginType.None;
			}
		}
		
		/// <summary>
		/// Determines the EventId of the last known recurrence of the specified EventId.
		/// </summary>
		/// <param name="EventId">The event id to check.</param>
		/// <returns>The eventId of the last known recurrence or a zero length event id.</returns>
		public iCalendar.EventId GetLastRecurrence(EventId EventId)
		{
			// Behaves the same as the two-argument overload with its flag set to false.
			return GetLastRecurrence(EventId, false);
		}

		/// <summary>
		/// Determines the EventId of the last known recurrence of the specified EventId.
		/// </summary>
		/// <param name="EventId">The event id to check.</param>
		/// <param name="flag">Passed to the calendar as given.</param>
		/// <returns>The eventId of the last known recurrence or a zero length event id.</returns>
		public unsafe iCalendar.EventId GetLastRecurrence(EventId EventId, bool flag)
		{
			CalendarMgr.CEventId* pLast = (CalendarMgr.CEventId*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CEventId));
			iCalendar.EventId last = new iCalendar.EventId();
			if (Module1.GetLastRecurrence(m_pCalendar, EventId.UnWrap(), pLast, flag))
				last = new iCalendar.EventId((global::iCalendar.CEventId*)&pLast->m_EventUID);
			Module1.DestroyEventId(pLast, 1);
			return last;
		}
	}
}
