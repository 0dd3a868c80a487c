using System;
using System.Collections.Generic;
using CalendarMgr;

namespace Talsalor.FenbeTro.CalendarManager
{
	public partial class PublishedCalendarViewIdEnumerator : IEnumerator<PublishedCalendarViewId>
	{
		private unsafe CPublishedCalendarViewIdEnumerator* m_pPublishedCalendarViewIdEnumerator;
		private DateTime m_Version;
		private UInt32 m_StartErrorCode;
		private PublishedCalendarViewId m_Current;

		/// <summary>
		/// Advances to the next view id of the native enumeration.
		/// </summary>
		public virtual unsafe bool MoveNext()
		{
			CPublishedCalendarViewId* pId = Module1.NextPublishedViewId(m_pPublishedCalendarViewIdEnumerator);
			if (pId == null)
				return false;
			m_Current = new PublishedCalendarViewId(pId);
			return true;
		}

		/// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
		public virtual unsafe void Reset()
		{
			Module1.RestartPublishedViewIds(m_pPublishedCalendarViewIdEnumerator);
			m_Current = null;
		}

		/// <summary>Gets the current view id; null before the first MoveNext.</summary>
		public virtual PublishedCalendarViewId Current
		{
			get
			{
				return m_Current;
			}
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return new Object();
			}
		}

		internal unsafe PublishedCalendarViewIdEnumerator(CPublishedCalendarViewIdEnumerator* pOther)
		{
			// Version starts at a fixed UTC point; the start error code stays zero.
			m_Version = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// The native enumerator is stored as given; this wrapper does not copy it.
			m_pPublishedCalendarViewIdEnumerator = pOther;
		}

		internal unsafe CPublishedCalendarViewIdEnumerator* UnWrap()
		{
			return m_pPublishedCalendarViewIdEnumerator;
		}

		protected virtual unsafe void Dispose(bool p)
		{
			CPublishedCalendarViewIdEnumerator* pEnumerator = m_pPublishedCalendarViewIdEnumerator;
			if (pEnumerator != null)
			{
				Module1.DestroyPublishedViewIdEnumerator(pEnumerator);
				Module1.operatorDelete(pEnumerator);
			}
			m_pPublishedCalendarViewIdEnumerator = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
