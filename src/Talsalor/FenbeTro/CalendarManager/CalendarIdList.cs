using System;
using System.Collections.Generic;
using Talsalor.FenbeTro.CalendarManager.iCalendar;

namespace Talsalor.FenbeTro.CalendarManager
{
	/// <summary>
	/// A list of calandar IDs.
	/// </summary>
	public partial class CalendarIdList : MarshalByRefObject, IEnumerable<CalendarId>, IDisposable
	{
		/// <summary>
		/// Native list that Count reads and Enumerator walks. Both Dispose branches end in
		/// FreeNative.
		/// </summary>
		protected unsafe CalendarMgr.CCalendarIdList* m_pCalendarIdList;

		internal unsafe CalendarIdList(CalendarMgr.CCalendarIdList* pCalendarIdList)
		{
			m_pCalendarIdList = pCalendarIdList;
		}

		#region IDisposable Members
		private unsafe void FreeNative()
		{
			CalendarMgr.CCalendarIdList* pCalendarIdList = m_pCalendarIdList;
			if (pCalendarIdList != null)
			{
				Module1.ClearCalendarIds((global::CalendarIdList*)pCalendarIdList);
				Module1.operatorDelete(pCalendarIdList);
			}
			m_pCalendarIdList = null;
		}

		private void ReleaseResources()
		{
			FreeNative();
		}

		/// <summary>
		/// The disposing and finalizer paths do the same work, so the result is the same whether or
		/// not Dispose was called.
		/// </summary>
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

		#region IEnumerable Members

		/// <summary>
		/// Gets an enumerator for this collection.
		/// </summary>        
		/// <returns>An enumerator for this collection.</returns>        
		public virtual unsafe IEnumerator<CalendarId> GetEnumerator()
		{
			// Each call returns its own cursor over the same native list, so several enumerations
			// can run side by side. None of them frees the list.
			return new Enumerator(m_pCalendarIdList);
		}

		/// <summary>
		/// Gets a non-generic enumerator for this collection.
		/// </summary>        
		/// <returns>An enumerator for this collection.</returns>        
		public virtual unsafe System.Collections.IEnumerator GetEnumeratorNonGeneric()
		{
			return new Enumerator(m_pCalendarIdList);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumeratorNonGeneric();
		}

		/// <summary>
		/// Enumerator for <see cref="CalendarIdList"/>.
		/// </summary>
		public class Enumerator : MarshalByRefObject, IEnumerator<CalendarId>
		{
			protected unsafe CalendarMgr.CCalendarIdList* m_CalendarIdList;
			protected unsafe __POSITION* m_P;
			/// <summary>
			/// m_P is null both before the first node and after the last one, and this flag is what
			/// tells the two states apart.
			/// </summary>
			protected bool m_AtEnd;
			protected CalendarId m_Current;

			/// <summary>
			/// Constructor for the <see cref="Enumerator"/>.
			/// </summary>
			/// <param name="CalendarIdList">The <see cref="CalendarIdList"/> for the enumerator.</param>
			public unsafe Enumerator(CalendarMgr.CCalendarIdList* CalendarIdList)
			{
				m_CalendarIdList = CalendarIdList;
				m_P = null;
				m_AtEnd = false;
				m_Current = null;
			}

			#region IEnumerator Members

			#region IDisposable Members
			/// <summary>
			/// Nothing to release, because the enumerator only borrows the list pointer.
			/// </summary>
			protected virtual void Dispose(bool p)
			{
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
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <returns>
			/// true if the enumerator was successfully advanced to the next element; 
			/// false if the enumerator has passed the end of the collection.
			///</returns>	
			public virtual unsafe bool MoveNext()
			{
				if(m_AtEnd)
					return false;
				else
				{
					// A null position with m_AtEnd still false means the walk has not started yet.
					if(m_P == null)
						m_P = m_CalendarIdList->m_pFirst;
					__POSITION* aPosCopy;
					global::CalendarIdList.CNode* pNode = (global::CalendarIdList.CNode*)(aPosCopy = m_P);
					// For an empty list m_pFirst is null, so the very first call returns false.
					if(aPosCopy == null)
					{
						m_AtEnd = true;
						return false;
					}
					// The link is read before Current is built. With 3 nodes the first three calls
					// return true, the third also sets m_AtEnd, and the fourth returns false
					// without reading native memory.
					__POSITION* posNext = pNode->m_pNext;
					m_Current = new CalendarId((CalendarMgr.CCalendarId*)&pNode->m_value);
					m_P = posNext;
					if(posNext == null)
						m_AtEnd = true;
					return true;
				}
			}

			/// <summary>
			/// State of the enumeration.
			/// </summary>
			public virtual CalendarId Current
			{
				get
				{
					// Null before the first MoveNext and after Reset. Once the end is reached it
					// still holds the last element.
					return m_Current;
				}
			}
			object System.Collections.IEnumerator.Current
			{
				get
				{
					return m_Current;
				}
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			public virtual unsafe void Reset()
			{
				// Clearing m_P sends the next MoveNext back to m_pFirst.
				m_AtEnd = false;
				m_P = null;
				m_Current = null;
			}
			#endregion
		}
		#endregion

		/// <summary>
		/// Gets the number of elements contained in the <see cref="CalendarIdList"/>
		/// </summary>
		public unsafe int Count
		{
			get
			{
				return m_pCalendarIdList->m_nCount;
			}
		}

		/// <summary>
		/// Raw pointer for use inside the assembly. This wrapper still runs FreeNative on it when
		/// disposed.
		/// </summary>
		internal unsafe CalendarMgr.CCalendarIdList* UnWrap()
		{
			return m_pCalendarIdList;
		}
	}
}
