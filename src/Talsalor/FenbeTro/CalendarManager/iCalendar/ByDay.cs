/*
 * Exposes a native recurrence by-day entry to managed code, reading and writing its offset
 * directly in native memory. The pointer is taken without copying, and Dispose or the finalizer
 * frees it and then nulls the field, so later releases skip it.
 */
using System;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public class ByDay : MarshalByRefObject, IDisposable
	{
		private unsafe CRecurrence.CByDay* m_piCalendarByDay;

		internal unsafe ByDay(CRecurrence.CByDay* pByDay)
		{
			m_piCalendarByDay = pByDay;
		}

		~ByDay()
		{
			Dispose(false);
		}

		/// <summary>
		/// Setting this value changes the native entry in place.
		/// </summary>
		public unsafe Int32 OffSet
		{
			get { return m_piCalendarByDay->m_Offset; }
			set { m_piCalendarByDay->m_Offset = value; }
		}

		private unsafe void DESTROY_OBJECTS()
		{
			CRecurrence.CByDay* p = m_piCalendarByDay;
			if (p != null) p->free();
			m_piCalendarByDay = null;
		}

		internal unsafe CRecurrence.CByDay* UnWrap()
		{
			return m_piCalendarByDay;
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
