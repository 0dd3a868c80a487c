/*
 * Wraps a native list of time zones so managed code can enumerate them as TimeZone objects. The
 * generic and non-generic GetEnumerator each return a new Enumerator over the same native list,
 * which walks its nodes from the head. Count asks the native list directly. Dispose or the
 * finalizer calls DESTROY_OBJECTS.
 */
using System;
using System.Collections.Generic;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public partial class TimeZoneList : MarshalByRefObject, IEnumerable<TimeZone>, IDisposable
	{
		protected unsafe CTimeZoneList* m_pTimeZoneList;

		internal unsafe TimeZoneList(CTimeZoneList* pTimeZoneList)
		{
			m_pTimeZoneList = pTimeZoneList;
		}

		~TimeZoneList()
		{
			Dispose(false);
		}

		public unsafe virtual IEnumerator<TimeZone> GetEnumerator()
		{
			return new Enumerator(m_pTimeZoneList);
		}

		public unsafe virtual System.Collections.IEnumerator GetEnumeratorNonGeneric()
		{
			return new Enumerator(m_pTimeZoneList);
		}

		/// <summary>
		/// Routes the explicit interface through the virtual method, so an override of that method
		/// also serves non-generic enumeration.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumeratorNonGeneric();
		}
		public unsafe int Count
		{
			get { return m_pTimeZoneList->GetCount(); }
		}

		internal unsafe CTimeZoneList* UnWrap()
		{
			return m_pTimeZoneList;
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
