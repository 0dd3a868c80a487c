/*
 * Wraps a native recurrence rule and reads its parts on demand. Interval and Count come straight
 * from native getters. Each BY property builds a new managed list on every read by copying from
 * the native list, so adding or removing items in a returned list does not change the rule.
 * Dispose or the finalizer runs CleanupParsedData and then free on the pointer, then nulls the
 * field, so a later call does nothing.
 */
using System;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public class Recurrence : MarshalByRefObject, IDisposable
	{
		private unsafe CRecurrence* m_piCalendarRecurrence;

		internal unsafe Recurrence(CRecurrence* pRecurrence)
		{
			m_piCalendarRecurrence = pRecurrence;
		}

		~Recurrence()
		{
			Dispose(false);
		}

		public unsafe uint Interval
		{
			get { return m_piCalendarRecurrence->GetInterval(); }
		}

		public unsafe uint Count
		{
			get { return m_piCalendarRecurrence->GetCount(); }
		}

		public unsafe HourlyList ByHour
		{
			get { return new HourlyList(m_piCalendarRecurrence->GetByHour()); }
		}

		public unsafe MinutelyList ByMinute
		{
			get { return new MinutelyList(m_piCalendarRecurrence->GetByMinute()); }
		}

		/// <summary>
		/// Seconds are limited to 0 through 60 when added through SecondlyList.AddInt.
		/// </summary>
		public unsafe SecondlyList BySecond
		{
			get { return new SecondlyList(m_piCalendarRecurrence->GetBySecond()); }
		}

		/// <summary>
		/// Unlike the integer lists, the items here point into the native nodes, so setting an
		/// item's OffSet writes into the rule itself.
		/// </summary>
		public unsafe ByDayList ByDay
		{
			get { return new ByDayList(m_piCalendarRecurrence->GetByDayList()); }
		}

		/// <summary>
		/// Month day, year day, week number and set position come back as signed IntLists with no
		/// range check.
		/// </summary>
		public unsafe IntList ByMonthDay
		{
			get { return new IntList(m_piCalendarRecurrence->GetByMonthDayList()); }
		}

		public unsafe IntList ByYearDay
		{
			get { return new IntList(m_piCalendarRecurrence->GetByYearDayList()); }
		}

		public unsafe IntList ByWeekNo
		{
			get { return new IntList(m_piCalendarRecurrence->GetByWeekNoList()); }
		}

		public unsafe MonthlyList ByMonth
		{
			get { return new MonthlyList(m_piCalendarRecurrence->GetByMonthList()); }
		}

		public unsafe IntList BySetPos
		{
			get { return new IntList(m_piCalendarRecurrence->GetBySetPosList()); }
		}

		private unsafe void DESTROY_OBJECTS()
		{
			CRecurrence* p;
			CRecurrence* pT = m_piCalendarRecurrence;
			if (pT != null)
			{
				// The parsed data is cleaned up before free releases the object itself.
				pT->CleanupParsedData();
				p = pT;
				p->free();
			}
			m_piCalendarRecurrence = null;
		}

		internal unsafe CRecurrence* UnWrap()
		{
			return m_piCalendarRecurrence;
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
