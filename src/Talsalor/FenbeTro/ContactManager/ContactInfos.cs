/*
 * Wraps native contact records in managed classes: properties, telephone numbers, postal
 * addresses, email and instant-messaging addresses. Each pointer constructor copies a 32-bit type
 * mask from offset 4 and text fields from offset 8 onward into managed strings. After that, the
 * object holds its own copies. The parameterless constructors leave the mask at zero and set empty
 * strings or a new MailAddress. Each mask is a bit set described by that class's TypeEnum, and
 * IsPreferred tests that enum's Pref bit. ContactPluginId just keeps an id string and hands it
 * back from ToString.
 */
using System;
using System.Runtime.CompilerServices;
using Talsalor.FenbeTro.MailUtil;
using System.Reflection;
using System.Runtime.InteropServices;
using ATL;
using CContactProperty = iCalendar.CContactProperty;

namespace Talsalor.FenbeTro.ContactManager
{
	public struct ContactProperty
	{
		/// <summary>
		/// Only the pointer is stored; nothing here copies or frees the native property, so the
		/// struct is usable only while that record lives.
		/// </summary>
		internal unsafe CContactProperty* m_Property;

		internal unsafe ContactProperty(CContactProperty* ContactProperty)
		{
			this.m_Property = ContactProperty;
		}
	}

	public class ContactTel
	{
		/// <summary>
		/// Flags for m_Type: each kind is one bit, Any sets all twenty bits and None is zero; kinds
		/// combine, e.g. Home|Voice|Pref = 1+8+4 = 13.
		/// </summary>
		public enum TypeEnum
		{
			Any = 0xfffff,
			Telex = 0x40000,
			Radio = 0x20000,
			Callback = 0x10000,
			Switchboard = 0x8000,
			TDD = 0x4000,
			Video = 0x2000,
			PCS = 0x1000,
			Modem = 0x800,
			BBS = 0x400,
			ISDN = 0x200,
			Car = 0x100,
			Pager = 0x80,
			Cell = 0x40,
			Msg = 0x20,
			Fax = 0x10,
			Voice = 8,
			Pref = 4,
			Work = 2,
			Home = 1,
			None = 0
		}

		#region Data
		protected UInt32	m_Type;
		protected string	m_Number;
		#endregion

		public unsafe ContactTel(CContactTel* telephone)
		{
			// Reads the mask at offset 4 and the number at offset 8 as 8-bit characters; offset 0
			// is not read.
			m_Type   = *((UInt32*)((Byte*)telephone + 4));
			m_Number = new string(Module1.GetAnsiChars((NativeChars*)((byte*)telephone + 8)));
		}

		public ContactTel()
		{
			// Type stays zero (None), so IsPreferred returns false until Type is set.
			m_Number = string.Empty;
		}

		#region Methods
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPreferred()
		{
			// Keeps only the Pref bit: a type of 14 (Work|Voice|Pref) masks to 4 and returns true,
			// while 10 (Work|Voice) masks to 0 and returns false.
			return (0x4 == (m_Type & 4U));
		}
		#endregion

		#region Properties
		public UInt32 Type
		{
			set
			{
				m_Type = value;
			}
			get
			{
				return m_Type;
			}
		}

		public string Number
		{
			set
			{
				m_Number = value;
			}
			get
			{
				return m_Number;
			}
		}
		#endregion
	}

    public class ContactAddr
    {
        /// <summary>
        /// Pref is 0x40 here but 4 in ContactTel, so a mask is only meaningful with the class it
        /// came from; Any sets more bits than the named flags use.
        /// </summary>
        public enum TypeEnum
        {
            Any = 0xffff,
            Pref = 0x40,
            Work = 0x20,
            Home = 0x10,
            Parcel = 0x8,
            Postal = 4,
            Intl = 2,
            Dom = 1,
            None = 0
        }

        #region Data
        protected UInt32	m_Type;
        protected string	m_PoBox;
        protected string	m_ExtendedAddress;
        protected string	m_Street;
        protected string	m_Locality;
        protected string	m_Region;
        protected string	m_PostalCode;
        protected string	m_CountryName;
        #endregion
        
        /// <summary>
        /// The seven text fields sit in 4-byte steps from offset 8 to 32, where the native record's
        /// accessors put them: street, city, region, postcode, country, then its two further lines,
        /// the post-office box and the extended address.
        /// </summary>
        public unsafe ContactAddr(CContactAddr* address)
        {
            m_Type				= *((UInt32*)((Byte*)address + 4));
            // Fields are read out of offset order, but each from its own slot, and all as wide
            // characters, unlike the 8-bit telephone number.
            m_PoBox				= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 28)));
            m_ExtendedAddress	= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 32)));
            m_Street			= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 8)));
            m_Locality			= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 12)));
            m_Region			= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 16)));
            m_PostalCode		= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 20)));
            m_CountryName		= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)address + 24)));
        }

        public ContactAddr()
        {
            m_PoBox				= string.Empty;
            m_ExtendedAddress	= string.Empty;
            m_Street			= string.Empty;
            m_Locality			= string.Empty;
            m_Region			= string.Empty;
            m_PostalCode		= string.Empty;
            m_CountryName		= string.Empty;
        }

        #region Methods
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPreferred()
        {
            // Home|Pref is 0x50; masking with 0x40 leaves 0x40, so the result is true.
            return (0x40 == (m_Type & 0x40U));
        }
        #endregion

        #region Properties
        public UInt32 Type
        {
            set
            {
                m_Type = value;
            }
            get
            {
                return m_Type;
            }
        }

        public string PoBox
        {
            set
            {
                m_PoBox = value;
            }
            get
            {
                return m_PoBox;
            }
        }

        public string ExtendedAddress
        {
            set
            {
                m_ExtendedAddress = value;
            }
            get
            {
                return m_ExtendedAddress;
            }
        }

        public string Street
        {
            set
            {
                m_Street = value;
            }
            get
            {
                return m_Street;
            }
        }

        public string Locality
        {
            set
            {
                m_Locality = value;
            }
            get
            {
                return m_Locality;
            }
        }

        public string Region
        {
            set
            {
                m_Region = value;
            }
            get
            {
                return m_Region;
            }
        }
        
        public string PostalCode
        {
            set
            {
                m_PostalCode = value;
            }
            get
            {
                return m_PostalCode;
            }
        }

        public string Country
        {
            set
            {
                m_CountryName = value;
            }
            get
            {
                return m_CountryName;
            }
        }
        #endregion
    }

	public class ContactEmail
	{
		/// <summary>
		/// Internet and X400 take the two low bits and Pref is 4, the same value ContactTel uses.
		/// </summary>
		public enum TypeEnum
		{
			Any = 0xf,
			Pref = 4,
			X400 = 2,
			Internet = 1,
			None = 0
		}

		#region Data
		protected UInt32		m_Type;
		protected MailAddress	m_Address;
		#endregion

		public unsafe ContactEmail(CContactEmail* address)
		{
			m_Type			= *((UInt32*)((Byte*)address + 4));
			m_Address		= new MailAddress();
            // The address is spread over three 8-bit strings at offsets 8, 12 and 16, which fill
            // Comment, Name and Domain of a new MailAddress.
            string t        = new string(Module1.GetAnsiChars((NativeChars*)((byte*)address + 8)));
           m_Address.Comment  = t;
           string s         = new string(Module1.GetAnsiChars((NativeChars*)((byte*)address + 12)));
           m_Address.Name   = s;
           string p         = new string(Module1.GetAnsiChars((NativeChars*)((byte*)address + 16)));
           m_Address.Domain = p;
		}

		public ContactEmail()
		{
			// Creating the MailAddress here means Address is non-null until a caller replaces it;
			// m_Type stays zero.
			m_Address		= new MailAddress();
		}

		#region Methods
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPreferred()
		{
			// Internet|Pref (5) masks to 4, so the result is true.
			return (0x4 == (m_Type & 4U));
		}
		#endregion

		#region Properties
		public UInt32 Type
		{
			set
			{
				m_Type = value;
			}
			get
			{
				return m_Type;
			}
		}

		public MailAddress Address
		{
			set
			{
				m_Address = value;
			}
			get
			{
				return m_Address;
			}
		}
		#endregion
	}

	public class ContactIM
	{
		public enum TypeEnum
		{
			Any = 0xff,
			Pref = 32,
			Mobile = 16,
			Work = 8,
			Home = 4,
			Business = 2,
			Personal = 1,
			None = 0
		}

		#region Data
		protected UInt32	m_Type;
		protected string	m_Address;
		#endregion
		
		public unsafe ContactIM(CContactIM* iMAddress)
		{
			// Same layout as the other records: the mask at offset 4 and the address at offset 8,
			// read as wide characters.
			m_Type		= *(UInt32*)((byte*)iMAddress + 4);
			m_Address	= new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)iMAddress + 8)));
		}

		public ContactIM()
		{
			m_Address  = string.Empty;
		}

		#region Methods	
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsPreferred()
		{
			// Pref is 0x20: Home|Pref (36) masks to 32 and returns true.
			return (0x20 == (m_Type & 32U));
		}
		#endregion

		#region Properties
		public UInt32 Type
		{
			set
			{
				m_Type = value;
			}
			get
			{
				return m_Type;
			}
		}

		public string Address
		{
			set
			{
				m_Address = value;
			}
			get
			{
				return m_Address;
			}
		}
		#endregion
	}

	public class ContactPluginId
	{
		#region Locals
		private string m_Id;
		#endregion
		
		/// <summary>
		/// The id is stored as given, so a null id makes ToString return null.
		/// </summary>
		public ContactPluginId(string id)
		{
			m_Id = id;
		}
		
		public override string ToString()
		{
			return m_Id;
		}
	}
}
