/*
 * Holds managed views of mailbox personalities. MailboxProperty wraps a native property name.
 * Personality is a read-only record of a name, addresses and a signature. Personalities keys such
 * records by name in a dictionary kept beside a native mailbox pointer.
 */
namespace Talsalor.FenbeTro.MailboxManager
{
    using System;
    using Talsalor.FenbeTro.MailUtil;

    [Serializable]
    public struct MailboxProperty
    {
        unsafe internal sbyte* m_PropertyName;
        unsafe internal MailboxProperty( sbyte* Property )
        {
            m_PropertyName = Property;
        }
        unsafe public override string ToString()
        {
            // Copies the native null-terminated name into a new managed string on each call.
            return new string(m_PropertyName);
        }

    }

    /// <summary>
    /// Deriving from MarshalByRefObject makes instances pass across application-domain boundaries
    /// by reference, through a proxy.
    /// </summary>
    public class Personality : MarshalByRefObject
    {
        private string m_Name;
        private MailAddress m_EmailAddress;
        private MailAddress m_ReplyTo;
        private string m_Signature;
        private bool m_SignatureEnable;

        public Personality(string Name, MailAddress Address, MailAddress ReplyTo, string Signature, bool SignatureEnable)
        {
            m_Name = Name;
            m_EmailAddress = Address;
            m_ReplyTo = ReplyTo;
            m_Signature = Signature;
            m_SignatureEnable = SignatureEnable;
        }
        public string Name { get { return m_Name; } }
        public MailAddress Address { get { return m_EmailAddress; } }
        public MailAddress ReplyTo { get { return m_ReplyTo; } }
        public string Signature { get { return m_Signature; } }
        public bool SignatureEnable { get { return m_SignatureEnable; } }
    }

    public class Personalities
    {
        readonly System.Collections.Generic.Dictionary<string, Personality> m_Data;
        unsafe internal CMailbox* m_Mailbox;

        unsafe internal Personalities(CMailbox* Mailbox)
        {
            m_Data = new System.Collections.Generic.Dictionary<string, Personality>();
            m_Mailbox = Mailbox;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name; the key is the name given here and is not
        /// checked against the Personality's own Name.
        /// </summary>
        public void Add(string name, Personality personality)
        {
            m_Data.Add(name, personality);
        }

        /// <summary>
        /// Removing an absent name does nothing.
        /// </summary>
        public void Remove(string name)
        {
            m_Data.Remove(name);
        }


        public int Count { get { return m_Data.Count; } }

        /// <summary>
        /// Adapts the dictionary's out parameter to ref; on a miss, personality is set to null and
        /// false is returned.
        /// </summary>
        public bool TryGetValue(string name, ref Personality personality)
        {
            return m_Data.TryGetValue(name, out personality);
        }

        /// <summary>
        /// Returning the dictionary's enumerator lets foreach walk the name and Personality pairs.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Personality>.Enumerator GetEnumerator()
        {
            return m_Data.GetEnumerator();
        }
    }
}
