/*
 * A list of hour values, copied from a native list or created empty; AddInt accepts only 0 to 23.
 */
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class HourlyList : RangedIntList
	{
		internal unsafe HourlyList(PropertyOrderedList* pHourlyList)
			: base(pHourlyList)
		{ }

		public HourlyList()
			: base(0, 23)
		{ }
	}
}
