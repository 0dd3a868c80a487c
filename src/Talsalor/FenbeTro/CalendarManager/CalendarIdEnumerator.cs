using System;
using System.Collections.Generic;

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// Description of CalendarIdEnumerator.
	/// </summary>
	public partial class CalendarIdEnumerator : IEnumerator<CalendarId>
	{
		/// <summary>
		/// Null in every constructor shown here.
		/// </summary>
		private unsafe CalendarMgr.CCalendarMgr* m_pCalendarMgr;
		private unsafe CalendarMgr.CCalendarIdEnumerator *m_pEnumeration;
		private DateTime m_Version;
		private CalendarId m_Current;
		private uint m_UnmanagedStartError;
		private unsafe CMailbox* m_Mailbox;
		
		internal unsafe CalendarIdEnumerator(CMailbox* mailbox, CalendarMgr.CCalendarIdEnumerator *pEnumerator)
		{
			m_Mailbox = mailbox;
			m_pEnumeration = pEnumerator;
			// Version floor for a new enumerator.
			m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
		
		#region CONSTRUCTORS
		/// <summary>
		/// Creates an enumerator for the specified mailbox, starting at the given version.
		/// </summary>
		public unsafe CalendarIdEnumerator(MailboxManager.Mailbox mailbox, DateTime version)
		{
			// A null mailbox throws NullReferenceException here.
			m_Mailbox = mailbox.UnWrap();
			m_pCalendarMgr = null;
			m_pEnumeration = null;
			m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Earlier values are ignored: DateTime.MinValue keeps the floor, and any later value
			// replaces it. DateTime comparison uses ticks only, so a Local or Unspecified value is
			// compared as if it were UTC.
			if (version >= m_Version)
				m_Version = version;
		}
		
		/// <summary>
		/// Creates an enumerator for the specified mailbox.
		/// </summary>
		public unsafe CalendarIdEnumerator(MailboxManager.Mailbox mailbox)
		{
			m_Mailbox = mailbox.UnWrap();
			m_pCalendarMgr = null;
			m_pEnumeration = null;
			m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
		#endregion

		#region IEnumerator Members
		/// <summary>
		/// Advances to the next calendar id. The first call starts the native enumeration of the
		/// calendars changed since the version.
		/// </summary>
		public virtual unsafe bool MoveNext()
		{
			if (m_pEnumeration == null)
			{
				if (m_pCalendarMgr == null)
					m_pCalendarMgr = Module1.CreateCalendarMgr(m_Mailbox);
				long fileTime = m_Version.ToFileTimeUtc();
				_FILETIME version;
				version.dwLowDateTime = (uint)fileTime;
				version.dwHighDateTime = (uint)(fileTime >> 32);
				m_pEnumeration = Module1.StartCalendarIdEnumeration(m_pCalendarMgr, version);
				if (m_pEnumeration == null)
				{
					m_UnmanagedStartError = Module1.GetLastError();
					throw new UnmanagedApiException("CCalendarMgr::EnumerateCalendars", m_UnmanagedStartError);
				}
			}
			CalendarMgr.CCalendarId* pId = Module1.NextCalendarId(m_pEnumeration);
			if (pId == null)
				return false;
			m_Current = new CalendarId(pId);
			return true;
		}

		private unsafe void Stop()
		{
			CalendarMgr.CCalendarIdEnumerator* pEnumeration = m_pEnumeration;
			if (pEnumeration != null)
			{
				Module1.DestroyCalendarIdEnumerator(pEnumeration);
				Module1.operatorDelete(pEnumeration);
			}
			m_pEnumeration = null;
		}

		/// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
		public virtual void Reset()
		{
			// Reset only calls Stop. The version given to the constructor is kept.
			Stop();
		}
		
		/// <summary>Gets the current calendar id.</summary>
		public virtual CalendarId Current
		{
			get
			{
				// Holds the last id assigned, and null before any has been.
				return m_Current;
			}
		}
		
		/// <summary>Gets the current position of the enumeration, sould not be used.</summary>
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return m_Current;
			}
		}
		#endregion

		#region IDisposable Members
		private unsafe void FreeNative()
		{
			Stop();
			CalendarMgr.CCalendarMgr* pCalendarMgr = m_pCalendarMgr;
			if (pCalendarMgr != null)
			{
				Module1.DestroyCalendarManager(pCalendarMgr, 1);
			}
			m_pCalendarMgr = null;
		}

		private void ReleaseResources()
		{
			FreeNative();
		}

		/// <summary>
		/// Destroys the object and frees all associated memory
		/// </summary>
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
	}
}
