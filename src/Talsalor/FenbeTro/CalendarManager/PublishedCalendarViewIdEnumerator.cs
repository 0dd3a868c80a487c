using System;
using System.Collections.Generic;
using PersistentUtils;
using CalendarMgr;

namespace Talsalor.FenbeTro.CalendarManager
{
	public partial class PublishedCalendarViewIdEnumerator : IEnumerator<PublishedCalendarViewId>
	{
		private unsafe CPublishedCalendarViewIdEnumerator* m_pPublishedCalendarViewIdEnumerator;
		private DateTime m_Version;
		private UInt32 m_StartErrorCode;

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

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
