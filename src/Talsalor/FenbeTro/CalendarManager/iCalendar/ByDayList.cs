/*
 * Builds a list of ByDay wrappers by walking a native linked list of by-day nodes from its head.
 */
using System.Collections.Generic;
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class ByDayList : List<ByDay>
	{
		internal unsafe ByDayList(CRecurrence.CByDayList* ByDayList)
		{
			__POSITION* Temp = ByDayList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					__POSITION* pos = Temp;
					// Each node begins with its next pointer, and its by-day data starts eight
					// bytes into the node.
					Temp = (__POSITION*)*(int*)pos;
					ByDay byDay = new ByDay((CRecurrence.CByDay*)(((byte*)pos) + 8));
					this.Add(byDay);
				}
				while (Temp != null);
			}
		}

		public ByDayList()
		{ }
	}
}
