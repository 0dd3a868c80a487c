using System;
using System.Runtime.InteropServices;

namespace Talsalor.FenbeTro.MailServerManager
{
	public class MailServer : System.MarshalByRefObject, IDisposable
	{
		#region Internal variables

		private unsafe CMailServer*	m_MailServer;

		private bool m_Opened = false;

		private static uint GetLastError() => Module1.GetLastError();

		#endregion

		#region Internal methods

		/// <summary>
		/// Frees its handle to CMailServer*
		/// </summary>
		private void ReleaseCMailServerPointer()
		{
			ReleaseCMailServerPtr();
		}

		/// <summary>
		/// Frees its handle to CMailServer*
		/// </summary>
		private unsafe void ReleaseCMailServerPtr()
		{
			if (m_MailServer != null)
			{
				// The native server is closed before its object is deleted, and the pointer must
				// not be used after the delete.
				CMailServer.CMailServerClose( m_MailServer );
				CMailServer.CMailServerDelete(m_MailServer);
				// Clearing the pointer makes any later release, such as a repeated Dispose, do
				// nothing.
				m_MailServer = null;
			}
		}
		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Creates the underlying mail server, not yet open
		/// </summary>
		public unsafe MailServer()
		{
			m_MailServer = (CMailServer*)Module1.calloc(1, (uint)sizeof(CMailServer));
		}

		/// <summary>
		/// Resets the underlying mail server and marks it as not open
		/// </summary>
		public unsafe void  Reset()
		{
			CMailServer.CMailServerReset(m_MailServer);
			// Clearing the flag lets Open be called again, and SetProperty and IncrementProperty
			// throw until it is.
			m_Opened = false;
		}

		~MailServer()
		{
			// Both Dispose paths run the same release of the native object.
			Dispose(false);
		}


		/// <summary>
		/// Core resource release functionality
		/// </summary>
		protected virtual void Dispose ( [MarshalAs(UnmanagedType.U1)] bool disposing )
		{
            if (disposing)
            {
                ReleaseCMailServerPointer();
            }
            else
            {
                ReleaseCMailServerPtr();
            }
        }

		/// <summary>
		/// Public Dispose method
		/// </summary>
		public void Dispose()
		{
			// Dispose of managed & unmanaged resources
			Dispose(true);

			// Ensure finalizer won't be called afterwards:
			GC.SuppressFinalize(this);
		}

		#endregion


		#region Public Operators

		/// <summary>
		/// Opens a Mail Server
		/// </summary>
		public unsafe void Open()
		{
			if (m_Opened)
			{
				throw new System.InvalidOperationException("Mail Server is already open");
			}

			bool apiResult = CMailServer.CMailServerOpen(m_MailServer, 0);
			if (!apiResult)
			{
				// The error code is read straight after the failed call, before another native
				// call can replace it.
				throw new UnmanagedApiException("CMailServer::Open", GetLastError());
			}

			// The flag is set only after a successful open, so a failed Open leaves the object
			// closed and Open can be tried again.
			m_Opened = true;
		}

		/// <summary>
		/// Closes a mail server
		/// </summary>
		public void Close()
		{
			// Close only resets the server. The native object stays allocated until Dispose or the
			// finalizer releases it.
			Reset();
		}

		#endregion

		#region Public Properties

		public MailServerProperties Properties
		{
			get
			{
				// Each read returns a new instance.
				MailServerProperties  Properties = new MailServerProperties();

				return Properties;
			}
		}

		/// <summary>
		/// Gets the company name from the API
		/// </summary>
		public static unsafe string CompanyName
		{
			get
			{
				// The string constructor copies characters up to the first null terminator.
				return new string(CMailServer.CMailServer_get_CompanyName());
			}
		}

		/// <summary>
		/// Gets the product name from the API
		/// </summary>
		public static unsafe string ProductName
		{
			get
			{
				return new string(CMailServer.CMailServer_get_ProductName());
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Set a Mail Server property
		/// </summary>
		public unsafe void SetProperty( MailServerProperty serverProperty, uint value)
		{
			if (!m_Opened)
			{
				throw new System.InvalidOperationException("Mail Server not open");
			}

            bool apiResult = CMailServer.CMailServerPut_PropertyValue(m_MailServer, serverProperty.m_FamilyName, serverProperty.m_PropertyName, value);
			if (!apiResult)
			{
				throw new UnmanagedApiException("CMailServer::SetProperty", GetLastError());
			}
		}

		/// <summary>
		/// Increment a Mail Server property
		/// </summary>
		public unsafe void IncrementProperty(MailServerProperty serverProperty, uint value)
		{
			if (!m_Opened)
			{
				throw new System.InvalidOperationException("Mail Server not open");
			}

            bool apiResult = CMailServer.CMailServerIncrement_PropertyValue(m_MailServer, serverProperty.m_FamilyName, serverProperty.m_PropertyName, value);
			if (!apiResult)
			{
				throw new UnmanagedApiException("CMailServer::IncrementProperty", GetLastError());
			}
		}

		#endregion

		#region Internal Functions

		/// <summary>
		/// Function to retrieve the handle of the underlying mail server object
		/// </summary>
		internal unsafe IntPtr GetHandle()
		{
			return new IntPtr(CMailServer.CMailServer_Handle(m_MailServer));
		}

		internal unsafe CMailServer* UnWrap()
		{
			return m_MailServer;
		}

		#endregion

	}
}

namespace Talsalor.FenbeTro.MailServerManager
{
	[Serializable]
	public class MailServerProperties { }
}
