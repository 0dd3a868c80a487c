namespace Talsalor.FenbeTro.ContactManager
{
	/// <summary>
	/// A copy of a native contact id: its text, its value and whether it names the default contact.
	/// </summary>
	public class ContactId
	{
		#region Locals
		internal readonly string m_Id;
		internal readonly uint m_Value;
		internal readonly bool m_IsDefault;
		#endregion

		internal unsafe ContactId(ContactMgr.CContactId* id)
		{
			m_Id = new string(Module1.GetAnsiChars((ATL.NativeChars*)Module1.GetContactIdString(id)));
			m_Value = Module1.GetContactIdValue(id);
			m_IsDefault = Module1.IsDefaultContact(id);
		}
	}
}
