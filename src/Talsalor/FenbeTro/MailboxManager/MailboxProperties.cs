/*
 * Groups the mailbox property families into one serializable struct. Each family is declared as an
 * empty serializable class; some are shared with domains and some are mailbox-only. The struct's
 * fields are class references, so a default MailboxProperties has them all null until assigned.
 */
namespace Talsalor.FenbeTro.MailboxManager
{
    using System;
    using System.Runtime.Remoting.Lifetime;

    /// <summary>
    /// Mailbox properties that can be used with the GetProperty and SetProperty methods
    /// of the Mailbox class.
    /// </summary>
    [Serializable]
    public struct MailboxProperties
    {
        public DefaultProperties    Default;
        public StatisticsProperties Statistics;
        public QuotaProperties      Quota;
        public AntiVirusProperties  AntiVirus;
        public AntiSpamProperties   AntiSpam;
        public FilteringProperties  Filtering;
        public DirectoryProperties  Directory;
        public WirelessProperties   Wireless;
        public ExternalPopProperties ExternalPop;
        public PersonalityProperties Personality;
        public AutoReplyProperties  AutoReply;
        public PermissionsProperties Permissions;
        public Personalization      Personalization;

        /// <summary>
        /// Being static, one CalendarProperties instance is shared by every MailboxProperties
        /// value, and it is not among a value's serialized fields.
        /// </summary>
        public static CalendarProperties Calendar = new CalendarProperties();
    }
}

namespace Talsalor.FenbeTro
{
    using System;

    // The property families that mailboxes and domains share.
    [Serializable] public class DefaultProperties { }
    [Serializable] public class StatisticsProperties { }
    [Serializable] public class QuotaProperties { }
    [Serializable] public class AntiVirusProperties { }
    [Serializable] public class AntiSpamProperties { }
    [Serializable] public class FilteringProperties { }
    /// <summary>
    /// The same type serves both the mailbox Calendar field and the domain Calendaring field.
    /// </summary>
    [Serializable] public class CalendarProperties { }
}

namespace Talsalor.FenbeTro.MailboxManager
{
    using System;

    [Serializable] public class DirectoryProperties { }
    [Serializable] public class WirelessProperties { }
    [Serializable] public class ExternalPopProperties { }
    [Serializable] public class PersonalityProperties { }
    [Serializable] public class AutoReplyProperties { }
    [Serializable] public class PermissionsProperties { }
    /// <summary>
    /// Shares its name with the MailboxProperties field of this type, which C# allows.
    /// </summary>
    [Serializable] public class Personalization { }
}
