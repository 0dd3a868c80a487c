/*
 * DomainProperty keeps the native property-name pointer exactly as given. DomainProperties gathers
 * one field per property family, and each family is an empty serializable class.
 */
namespace Talsalor.FenbeTro.DomainManager
{
    using System;
    using System.Runtime.Remoting.Lifetime;

    [Serializable]
    public struct DomainProperty
    {
        unsafe internal sbyte* m_PropertyName;
        unsafe internal DomainProperty( sbyte* Property )
        {
            m_PropertyName = Property;
        }

    }

    /// <summary>
    /// Domain properties that can be used with the GetProperty and SetProperty methods
    /// of the Domain class.
    /// </summary>
    [Serializable]
    public struct DomainProperties
    {
        /// <summary>
        /// These fields hold class references, so a default DomainProperties has every one of them
        /// null.
        /// </summary>
        public DefaultProperties    Default;
        public StatisticsProperties Statistics;
        public QuotaProperties      Quota;
        public AntiVirusProperties  AntiVirus;
        public AntiSpamProperties   AntiSpam;
        public BannerProperties     Banner;
        public FilteringProperties  Filtering;
        public NTMailboxProperties  NTMailbox;
        public DBMailboxProperties  DBMailbox;

        /// <summary>
        /// Being static, one CalendarProperties instance is shared by every DomainProperties value,
        /// and it is not among a value's serialized fields.
        /// </summary>
        public static CalendarProperties Calendaring = new CalendarProperties();
    }
}

namespace Talsalor.FenbeTro.DomainManager
{
    using System;

    [Serializable] public class BannerProperties { }
    [Serializable] public class NTMailboxProperties { }
    [Serializable] public class DBMailboxProperties { }
}
