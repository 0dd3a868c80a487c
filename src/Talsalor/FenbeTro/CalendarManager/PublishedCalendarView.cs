using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// Represents an event view
	/// </summary>
	public class PublishedCalendarView : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Dispose leaves this pointer as it is.
		/// </summary>
		private unsafe CalendarMgr.CPublishedCalendarView *m_pPublishedCalendarView;
		#region IDisposable Members
		/// <summary>
		/// Performs application-defined tasks associated with freeing, 
		/// releasing, or resetting unmanaged resources.
		/// </summary>        
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool p)
		{
		}
		#endregion
		
		/// <summary>
		/// Gets the current filter.
		/// </summary>
		public virtual unsafe Filter CurrentFilter
		{
			get
			{
				// Each read wraps the pointer from Module1.GetFilter in a new Filter, and each such
				// Filter has its own Dispose.
				return new Filter(Module1.GetFilter(m_pPublishedCalendarView));
			}
		}
		
		/// <summary>
		/// Stores the pointer without copying the native view.
		/// </summary>
		internal unsafe PublishedCalendarView(CalendarMgr.CPublishedCalendarView *Other)
		{
			m_pPublishedCalendarView = Other;
		}
		
		internal virtual unsafe CalendarMgr.CPublishedCalendarView* UnWrap()
		{
			return m_pPublishedCalendarView;
		}
	}
}
