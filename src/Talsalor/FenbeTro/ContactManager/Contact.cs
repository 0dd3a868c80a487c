/*
 * Builds a contact on ContactRef that starts with a null native contact pointer. It re-declares
 * the email address and the two name properties with new, and each getter just returns the base
 * class value.
 */
using System.Runtime.CompilerServices;
using Talsalor.FenbeTro.MailUtil;

namespace Talsalor.FenbeTro.ContactManager
{
	public class Contact : ContactRef
	{
		#region Locals
		unsafe private CContact* m_pWritableContact;
		private bool m_Opened;
		#endregion

		#region Constructors
		public unsafe Contact() : base((CContact*)null)
		{
		}
		#endregion

		#region Methods
		private void CommitChanges()
		{
		}

		private void Discard()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Because this is declared with new, it hides the base member; code holding the object as
		/// a ContactRef reaches the base property instead.
		/// </summary>
		new public MailAddress EmailAddress
		{
			get
			{
				return base.EmailAddress;
			}
		}

		new public string FirstName
		{
			get
			{
				return base.FirstName;
			}
		}

		new public string LastName
		{
			get
			{
				return base.LastName;
			}
		}
		#endregion
    }
}
