/*
 * A list of month numbers, copied from a native list or created empty; AddInt accepts only 1 to
 * 12.
 */
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class MonthlyList : RangedIntList
	{
		internal unsafe MonthlyList(ParameterOrderedList* pMonthlyList) :
									base(pMonthlyList)
		{ }

		public MonthlyList() :
									base(1, 12)
		{ }
	}
}
