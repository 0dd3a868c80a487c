using System;
using static iCalendar.NativeMethods;
using CalendarMgr;

namespace Talsalor.FenbeTro.CalendarManager
{
	public class PublishedCalendarViewId : MarshalByRefObject, IDisposable
	{
		private unsafe CPublishedCalendarViewId* m_pPublishedCalendarViewId;

		~PublishedCalendarViewId()
		{
			Dispose(false);
		}

		private unsafe void DESTROY_OBJECTS()
		{
			CPublishedCalendarViewId* p;
			CPublishedCalendarViewId* pT = m_pPublishedCalendarViewId;
			if (pT != null)
			{
				((ATL.ValueHandle*)pT)->Cleanup();
				p = pT;
				p->free();
			}
		}

		public override unsafe String ToString()
		{
			// The native view id is read through the time zone id layout to get its text.
			return new String(as_tchar((ATL.NativeTimeZoneId*)m_pPublishedCalendarViewId));
		}

		internal unsafe CPublishedCalendarViewId* UnWrap()
		{
			return m_pPublishedCalendarViewId;
		}

		/***************** OVERIDABLES ***************/
		protected virtual void Dispose(bool Disposing)
		{
			if (!Disposing)
			{
				DESTROY_OBJECTS();
				return;
			}
			DESTROY_OBJECTS();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
