using Talsalor.FenbeTro.MailUtil;

namespace Talsalor.FenbeTro.ContactManager
{
	/// <summary>
	/// A contact read from its native record: the properties sit at 4 of the record, the first and
	/// last name first, then the e-mail list. Without a record every property is empty.
	/// </summary>
	public class ContactRef
	{
		#region Locals
		unsafe private CContact* m_pContact;
		#endregion

		#region Constructors
		internal unsafe ContactRef(CContact* pContact)
		{
			m_pContact = pContact;
		}
		#endregion

		#region Properties
		/// <summary>
		/// A copy of the preferred e-mail address, or of the first one when none is preferred.
		/// </summary>
		public unsafe MailAddress EmailAddress
		{
			get
			{
				EmailList* list = (EmailList*)((byte*)m_pContact + 12);
				if (m_pContact == null || Module1.IsEmailListEmpty(list) != 0)
				{
					return new MailAddress();
				}
				CContactEmail* email = Module1.GetFirstEmail(list);
				__POSITION* pos = Module1.GetEmailHeadPosition(list);
				while (pos != null)
				{
					CContactEmail* next = Module1.GetNextEmail(list, &pos);
					if (Module1.IsPrimaryEmail(next))
					{
						email = next;
						break;
					}
				}
				CRfc822Address* address = Module1.ctor((CRfc822Address*)Module1.malloc(36));
				Module1.CopyAddress(address, Module1.GetEmailAddress(email));
				return new MailAddress(address);
			}
		}

		public unsafe string FirstName
		{
			get
			{
				return m_pContact == null ? string.Empty : new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)((byte*)m_pContact + 4)));
			}
		}

		public unsafe string LastName
		{
			get
			{
				return m_pContact == null ? string.Empty : new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)((byte*)m_pContact + 8)));
			}
		}
		#endregion
	}
}
