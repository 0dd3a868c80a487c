/*
 * Wraps a native time zone. On each access, Id converts the native id to a string and wraps it in
 * a new TimeZoneId. Dispose or the finalizer calls DESTROY_OBJECTS, and UnWrap exposes the raw
 * pointer.
 */
using System;
using iCalendar;
using static Module1;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public partial class TimeZone : MarshalByRefObject, IDisposable
	{
		protected unsafe CTimeZone* m_pTimeZone;

		~TimeZone()
		{
			Dispose(false);
		}

		public unsafe TimeZoneId Id
		{
			get
			{
				return new TimeZoneId(new String(as_tchar((ATL.NativeTimeZoneId*)m_pTimeZone->GetId())));
			}
		}

		internal unsafe CTimeZone* UnWrap()
		{
			return m_pTimeZone;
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
