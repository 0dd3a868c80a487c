/*
 * A list of minute values, copied from a native list or created empty; AddInt accepts only 0 to
 * 59.
 */
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class MinutelyList : RangedIntList
	{
		internal unsafe MinutelyList(ValueOrderedList* pMinutelyList)
			: base(pMinutelyList)
		{ }

		public MinutelyList()
			: base(0, 59)
		{ }
	}
}
