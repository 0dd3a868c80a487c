using System;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	/// <summary>
	/// Base class for all iCalendar types.
	/// </summary>
	public partial class CoreObject : MarshalByRefObject, IDisposable
	{
		protected unsafe global::iCalendar.CCoreObject* m_pCoreObject;
		
		/// <summary>
		/// Stores the pointer as given. Both Dispose branches end in FreeNative for it.
		/// </summary>
		internal unsafe CoreObject(global::iCalendar.CCoreObject* pCoreObject)
		{
			m_pCoreObject = pCoreObject;
		}
		
		#region IDisposable Members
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

		/// <summary>
		/// Returns the raw pointer without clearing the field, so this wrapper still holds it.
		/// </summary>
		internal unsafe global::iCalendar.CCoreObject* UnWrap()
		{
			return m_pCoreObject;
		}
	}
}
