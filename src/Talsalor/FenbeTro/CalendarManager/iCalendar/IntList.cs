/*
 * Copies the signed values of a native linked list into a managed list in order from the head. The
 * parameterless constructor gives an empty list with no range checks.
 */
using System;
using System.Collections.Generic;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class IntList : List<Int32>
	{
		internal unsafe IntList(CIntegerList* pSignedIntegerList)
		{
			__POSITION* Temp = pSignedIntegerList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					Int32_Node* pNode = (Int32_Node*)Temp;
					Temp = pNode->pNext;
					this.Add(pNode->Data);
				}
				while (Temp != null);
			}
		}

		public IntList()
		{
		}
	}
}
