/*
 * A list of second values, copied from a native list or created empty; AddInt accepts 0 through 60
 * inclusive.
 */
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class SecondlyList : RangedIntList
	{
		internal unsafe SecondlyList(ComponentOrderedList* pSecondlyList) :
										base(pSecondlyList)
		{ }

		public SecondlyList() :
									base(0, 60)
		{ }
	}
}
