using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// Enumerator that is used when listing all the events in a calendar
	/// </summary>
	public partial class EventIdEnumerator : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Native enumerator passed in by the constructor. Both Dispose branches end in FreeNative.
		/// </summary>
		private unsafe CalendarMgr.CEventIdEnumerator *m_pEventIdEnumerator;
		private DateTime m_Version;
		private uint m_StartErrorCode;
		private unsafe void Stop()
		{
			CalendarMgr.CEventIdEnumerator* pEventIdEnumerator = m_pEventIdEnumerator;
			if (pEventIdEnumerator != null)
			{
				Module1.DestroyEventIdEnumerator(pEventIdEnumerator);
				Module1.operatorDelete(pEventIdEnumerator);
			}
			m_pEventIdEnumerator = null;
		}

		#region IDisposable Members
		private void FreeNative()
		{
			Stop();
		}

		private void ReleaseResources()
		{
			FreeNative();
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

		#region IEnumerator Members
		/// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
		public void Reset()
		{
			// Reset only calls Stop, and m_Version keeps its value.
			Stop();
		}
		/// <summary>Gets the current version number.</summary>
		public DateTime Version
		{
			get
			{
				return m_Version;
			}
		}
		#endregion

		internal unsafe EventIdEnumerator(CalendarMgr.CEventIdEnumerator *pEventIdEnumerator)
		{
			m_pEventIdEnumerator = pEventIdEnumerator;
			// Starts at the same version floor as CalendarIdEnumerator.
			m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
	}
}
