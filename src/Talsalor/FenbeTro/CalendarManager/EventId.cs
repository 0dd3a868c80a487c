using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	
	/// <summary>
	/// Identifier for <code>CalendarEvent</code>
	/// </summary>
	public class EventId : MarshalByRefObject, IDisposable
	{
		private unsafe CalendarMgr.CEventId *m_pEventId;

		/// <summary>
		/// Wraps a copy of the native id, so the wrapper owns what it frees.
		/// </summary>
		internal unsafe EventId(CalendarMgr.CEventId* pEventId)
		{
			m_pEventId = Module1.CopyEventId((CalendarMgr.CEventId*)Module1.calloc(1, (uint)sizeof(CalendarMgr.CEventId)), pEventId);
		}

		#region IDisposable Members
		private void ReleaseResources()
		{
			FreeNative();
		}

		/// <summary>
		/// Calls Module1.DestructEventId, then Module1.operatorDelete, then nulls the field so that
		/// a repeated Dispose skips both calls.
		/// </summary>
		private unsafe void FreeNative()
		{
			CalendarMgr.CEventId* pEventId = m_pEventId;
			if(pEventId != null)
			{
				Module1.DestructEventId(pEventId);
				Module1.operatorDelete(pEventId);
			}
			m_pEventId = null;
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
		/// Gets value indicating which calendar store contains the event
		/// </summary>
		public unsafe CalendarId calendarId
		{
			get
			{
				// Builds a new CalendarId and a new string on every read.
				return new CalendarId(new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)m_pEventId)));
			}
		}
		/// <summary>
		/// Gets the unique identifier of the event within its calendar.
		/// </summary>
		public unsafe Talsalor.FenbeTro.CalendarManager.iCalendar.EventId uid
		{
			get
			{
				// Passes the address of the embedded m_EventUID field, not a separate allocation.
				return new Talsalor.FenbeTro.CalendarManager.iCalendar.EventId((global::iCalendar.CEventId*)&m_pEventId->m_EventUID);
			}
		}
		
		/// <summary>
		/// Gets value indicating which plugin created the data.
		/// </summary>
		public unsafe string pluginId
		{
			get
			{
				// Reads m_plugin_id by address and returns a new managed string on each call.
				return new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)&m_pEventId->m_plugin_id));
			}
		}
		
		/// <summary>
		/// Converts an id to a number.
		/// </summary>
		/// <returns>Integer number identifying the event.</returns>
		public unsafe int ToNumber()
		{
			// Returns the native counter unchanged.
			return m_pEventId->m_nEventIdCounter;
		}

		internal unsafe CalendarMgr.CEventId* UnWrap()
		{
			return m_pEventId;
		}
	}
}
