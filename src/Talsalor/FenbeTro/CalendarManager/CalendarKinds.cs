/*
 * Defines two Calendar subclasses that differ only in the PluginType they report. Each passes its
 * native calendar pointer unchanged to the Calendar base constructor.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
	using System.Globalization;
	using System.Security.Principal;

	using Talsalor.FenbeTro;
	using Talsalor.FenbeTro.CalendarManager.iCalendar;
    #region WebCal Calendar
    public class WebCalCalendar : Calendar
	{
		/// <summary>
		/// Always returns WebCal without reading the native calendar, so the kind is fixed by which
		/// wrapper was built.
		/// </summary>
		public override PluginType PluginId
		{
			get
			{
				return PluginType.WebCal;
			}
		}
		internal unsafe WebCalCalendar( CalendarMgr.CCalendar* pCalendar )
		:
		base( pCalendar )
		{
		}
	}
	#endregion

	#region Personal Calendar
	public class PersonalCalendar : Calendar
	{
		public override PluginType PluginId
		{
			get
			{
				return PluginType.Personal;
			}
		}
		internal unsafe PersonalCalendar( CalendarMgr.CCalendar* pCalendar )
		:
		base( pCalendar )
		{
		}
	}
	#endregion
}
