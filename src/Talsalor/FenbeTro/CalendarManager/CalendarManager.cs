using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// Description of CCalendarMgr.
	/// </summary>
	public class CalendarManager : MarshalByRefObject, IDisposable
	{
		private unsafe CalendarMgr.CCalendarMgr* m_pCalendarMgr;
		private unsafe CMailbox * m_Mailbox;
		private TimeFilter m_timeFilter;
		private Filter m_genericFilter;
		private bool m_Opened;

		/// <summary>
		/// Creates the calendar manager of an open mailbox.
		/// </summary>
		public unsafe CalendarManager(MailboxManager.Mailbox mailbox)
		{
			m_Mailbox = mailbox.UnWrap();
			m_pCalendarMgr = Module1.CreateCalendarMgr(m_Mailbox);
		}

		#region IDisposable Members
		private void ReleaseResources()
		{
			FreeNative();
		}

		/// <summary>
		/// Calls Module1.DestructCalendarMgr, then Module1.operatorDelete, then nulls the field so
		/// that Dispose can run twice.
		/// </summary>
		private unsafe void FreeNative()
		{
			CalendarMgr.CCalendarMgr* pCalendarMgr = m_pCalendarMgr;
			if(pCalendarMgr != null)
			{
				Module1.DestructCalendarMgr(pCalendarMgr);
				Module1.operatorDelete(pCalendarMgr);
			}
			m_pCalendarMgr = null;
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
		
		/// <inheritdoc/>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		/// <summary>
		/// Gets an enumerator over the calendar ids of the mailbox.
		/// </summary>
		public unsafe CalendarIdEnumerator GetEnumerator()
		{
			// Each call gets a new native enumeration. The returned enumerator shares this
			// manager's mailbox pointer.
			CalendarMgr.CCalendarIdEnumerator *pEnumeration = Module1.StartCalendarIdEnumeration(m_pCalendarMgr);
			return new CalendarIdEnumerator(m_Mailbox, pEnumeration);
		}

		/// <summary>
		/// Loads a calendar event
		/// </summary>
		/// <param name="eventId">Identifier for the event to open.</param>
		/// <returns>An instance of the calendar event.</returns>
		public unsafe CalendarEvent OpenEvent(EventId eventId)
		{
			// A null eventId throws NullReferenceException before any native call. Each call
			// returns a new CalendarEvent.
			return new CalendarEvent(Module1.GetCalendarEvent(m_pCalendarMgr, eventId.UnWrap()));
		}
	}
}
