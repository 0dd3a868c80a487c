/*
 * Holds a native property-list pointer, typed by a Property subclass. The parameterless
 * constructor leaves that pointer null.
 */
using iCalendar;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	public class PropertyList<PROPERTY_SUB_CLASS> where PROPERTY_SUB_CLASS : Property
	{
		private unsafe CPropertyList* m_pPropertyList;
		internal unsafe PropertyList(CPropertyList* p)
		{
			m_pPropertyList = p;
		}

		public PropertyList()
		{

		}

	}
}
