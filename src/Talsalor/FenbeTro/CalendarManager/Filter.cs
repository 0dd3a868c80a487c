/*
 * Wraps a native CFilter pointer so managed code can pass it to native calls through UnWrap and
 * free it with Dispose. Both disposal paths end in FreeNative, which deletes the struct and nulls
 * the field, so a second Dispose does nothing and UnWrap then returns null.
 */
using System;

namespace Talsalor.FenbeTro.CalendarManager
{
	//*************************
	//* FILTER RELATED OBJECTS 
	//*************************
	
	public partial class Filter : MarshalByRefObject, IDisposable
	{
		protected unsafe global::iCalendar.CFilter* m_pFilter;
		
		internal unsafe Filter(global::iCalendar.CFilter* pFilter)
		{
			m_pFilter = pFilter;
		}
		
		/// <summary>
		/// Leaves the pointer null, so disposing this instance deletes nothing.
		/// </summary>
		protected unsafe Filter()
		{
			m_pFilter = null;
		}

		#region IDisposable Members
		private unsafe void FreeNative()
		{
			global::iCalendar.CFilter* pFilter = m_pFilter;
			if (pFilter != null)
			{
				Module1.operatorDelete(pFilter);
			}
			m_pFilter = null;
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

		internal unsafe global::iCalendar.CFilter* UnWrap()
		{
			return m_pFilter;
		}
	}
}
