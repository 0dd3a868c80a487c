using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public partial class TimeZoneList
	{
		/// <summary>
		/// Walks the native linked list one node at a time, wrapping each node's data in a new
		/// TimeZone.
		/// </summary>
		public class Enumerator : MarshalByRefObject, IEnumerator<TimeZone>
		{
			protected unsafe CTimeZoneList* m_TimeZoneList;
			protected unsafe __POSITION* m_P;
			protected bool m_AtEnd;
			protected TimeZone m_Current;

			/*********************** CONSTRUCT, DESTROY ***********************/
			public unsafe Enumerator(CTimeZoneList* TimeZoneList)
			{
				m_TimeZoneList = TimeZoneList;
				m_P = null;
				m_AtEnd = false;
				m_Current = null;
			}

			~Enumerator()
			{
				Dispose(false);
			}

			#region IEnumerator<TimeZone> Members

			[return: MarshalAs(UnmanagedType.U1)]
			public virtual unsafe bool MoveNext()
			{
				// Once the end has been seen, further calls return false until Reset.
				if (m_AtEnd) return false;

				// We can do this here rather than the constructor because
				// a FIRST() call just returns the head which is NULL
				// in an empty list.  This way we only do this if the list
				// is not empty
				if (m_P == null)
					m_P = m_TimeZoneList->m_OList.pHead;

				// Is this the end of the list
				__POSITION* Temp = m_P;
				if (Temp == null)
				{
					m_AtEnd = true;
					return false;
				}

				// Get the current object
				Node* pn = (Node*)Temp;
				__POSITION* C = pn->pNext;
				m_Current = new TimeZone(pn->pData);

				// Go to the next one
				m_P = C;


				// Are we done
				if (C == null)
					m_AtEnd = true;

				// The last node still returns true; m_AtEnd makes the following call return false.
				return true;
			}

			public virtual TimeZone Current
			{
				get { return m_Current; }
			}

			#endregion

			#region IEnumerator Members

			object System.Collections.IEnumerator.Current
			{
				get { return m_Current; }
			}

			/// <summary>
			/// Clearing m_P makes the next MoveNext start again from the list head.
			/// </summary>
			public virtual unsafe void Reset()
			{
				m_AtEnd = false;
				m_P = null;
				m_Current = null;
			}

			#endregion

			/***************** OVERIDABLES ***************/
			protected virtual void Dispose(bool Disposing)
			{
			}

			#region IDisposable Members

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			#endregion
		}
	}
}
