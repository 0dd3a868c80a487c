/*
 * Wraps a native published calendar view id for managed code, holding its own calloc'd copy made
 * from the pointer it is given. ToString reads the native value as text, and UnWrap passes the raw
 * pointer on to other internal code. Dispose or the finalizer runs Cleanup and then free on that
 * copy, then nulls the field, so a second release finds null and does nothing.
 */
using System;
using static Module1;
using CalendarMgr;

namespace Talsalor.FenbeTro.CalendarManager
{
	public class PublishedCalendarViewId : MarshalByRefObject, IDisposable
	{
		private unsafe CPublishedCalendarViewId* m_pPublishedCalendarViewId;

		/// <summary>
		/// Wraps a copy of the native id, so the wrapper owns what it frees.
		/// </summary>
		internal unsafe PublishedCalendarViewId(CPublishedCalendarViewId* pOther)
		{
			m_pPublishedCalendarViewId = CopyPublishedCalendarViewId((CPublishedCalendarViewId*)calloc(1, (uint)sizeof(CPublishedCalendarViewId)), pOther);
		}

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
				m_pPublishedCalendarViewId = null;
			}
		}

		public override unsafe String ToString()
		{
			return new String(as_tchar((ATL.NativeTimeZoneId*)m_pPublishedCalendarViewId));
		}

		/// <summary>
		/// The returned pointer stays owned by this wrapper and stops being valid once it is
		/// disposed.
		/// </summary>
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
