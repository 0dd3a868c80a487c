/*
 * Wraps unmanaged mailbox objects and mailbox enumeration for managed callers. Mailbox owns a
 * CMailbox pointer. It opens that pointer against a server using UTF-8 null-terminated names, sets
 * unsigned properties once open, and frees the unmanaged object on dispose or finalization.
 * MailboxEnumerator starts an unmanaged enumeration for a domain on the first MoveNext and exposes
 * one name per call through Current. It closes the handle on Reset, Dispose or finalization.
 * Unmanaged failures are raised as UnmanagedApiException, carrying the API name and the last error
 * code.
 */
namespace Talsalor.FenbeTro.MailboxManager
{
    using Microsoft.VisualC;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class Mailbox : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Set to null after cleanup, so a repeated cleanup does nothing.
        /// </summary>
        private unsafe CMailbox* m_Mailbox;
        private Personalities m_Personalities;

        /// <summary>
        /// The wrapped pointer is freed on cleanup exactly like one this class allocated itself.
        /// </summary>
        internal unsafe Mailbox(CMailbox* pMailbox)
        {
            this.m_Mailbox = pMailbox;
        }

        public unsafe Mailbox()
        {
            // Allocates one zero-filled CMailbox; Open must succeed before SetProperty passes its
            // open check.
            this.m_Mailbox = (CMailbox*)Module1.calloc(1, (uint)sizeof(CMailbox));
        }

        public unsafe void Open(MailServerManager.MailServer server, string mailboxName, string domainName)
        {
            bool opened;
            // Each name gets an appended terminator before UTF-8 encoding and stays pinned only
            // for the call; for example, "info" becomes five bytes.
            fixed (byte* mailbox = System.Text.Encoding.UTF8.GetBytes(mailboxName + "\0"), domain = System.Text.Encoding.UTF8.GetBytes(domainName + "\0"))
            {
                opened = Module1.CMailboxOpen(this.m_Mailbox, server.UnWrap(), (sbyte*)mailbox, (sbyte*)domain);
            }
            if (!opened)
            {
                throw new UnmanagedApiException("CMailbox::Open", Module1.GetLastError());
            }
        }

        ~Mailbox()
        {
           Dispose(false);
        }

        private void CleanUpManagedResources()
        {
            this.CleanUpUnmanagedResources();
        }

        private unsafe void CleanUpUnmanagedResources()
        {
            // Runs the destructor before releasing the memory, then clears the field.
            CMailbox* pMailbox = this.m_Mailbox;
            if (pMailbox != null)
            {
                Module1.CMailboxDestructor(pMailbox);
                Module1.operatorDelete(pMailbox);
                this.m_Mailbox = null;
            }
        }

        public unsafe void Reset()
        {
            Module1.CMailboxReset(this.m_Mailbox);
        }

        public void Close()
        {
            // Close only resets the unmanaged object; its memory stays allocated until Dispose or
            // finalization.
            this.Reset();
        }

        public MailboxProperties Properties
        {
            get
            {
                MailboxProperties properties;
                properties = default(MailboxProperties);
                return properties;
            }
        }

        public unsafe void SetProperty(MailboxProperty propertyName, uint value)
        {
            if (!this.Opened)
            {
                throw new InvalidOperationException("Mailbox not open");
            }
            if (!Module1.CMailboxSetUInt(this.m_Mailbox, propertyName.m_PropertyName, value))
            {
                throw new UnmanagedApiException("CMailbox::SetProperty", Module1.GetLastError());
            }
        }

        internal unsafe IntPtr GetHandle()
        {
            return (IntPtr)((void*)Module1.CMailboxGetMsg(this.m_Mailbox));
        }

        internal unsafe CMailbox* UnWrap()
        {
            return this.m_Mailbox;
        }

        private unsafe bool Opened
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The mailbox counts as open when its message handle is non-zero, the same value
                // GetHandle returns.
                return (((IntPtr)((void*)Module1.CMailboxGetMsg(this.m_Mailbox))) != IntPtr.Zero);
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in CleanUpUnmanagedResources, because managed cleanup only
            // forwards to it.
            if (disposing)
            {
                this.CleanUpManagedResources();
            }
            else
            {
                this.CleanUpUnmanagedResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace Talsalor.FenbeTro.MailServerManager
{
    using Microsoft.VisualC;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public partial class MailboxEnumerator : IEnumerator<string>, IEnumerator, IDisposable
    {
        private unsafe CMailServer* m_MailServer;
        private string m_DomainName;
        private bool m_EnumerationStarted;
        /// <summary>
        /// Valid only while m_EnumerationStarted is true; Stop clears both together.
        /// </summary>
        private unsafe _tMailboxEnum* m_hEnum;
        private string m_CurrentMailbox;

        public unsafe MailboxEnumerator(MailServer mailserver, string domainName)
        {
            this.m_MailServer = mailserver.UnWrap();
            this.m_DomainName = domainName;
            this.m_EnumerationStarted = false;
        }

        internal unsafe MailboxEnumerator(CMailServer* mailServer, sbyte* pDomainName)
        {
            this.m_MailServer = mailServer;
             // new string copies the characters, so the unmanaged buffer need not outlive this
             // enumerator.
             this.m_DomainName = new string(pDomainName);
            this.m_EnumerationStarted = false;
        }

        ~MailboxEnumerator()
        {
            this.Stop();
        }

        public virtual void Reset()
        {
            // Clearing the started flag makes the next MoveNext open a fresh enumeration from the
            // first mailbox.
            this.Stop();
        }

        /// <summary>
        /// Starts the native enumeration on the first call; false once the domain has no more
        /// mailboxes.
        /// </summary>
        public virtual unsafe bool MoveNext()
        {
            if (!this.m_EnumerationStarted)
            {
                fixed (byte* domain = System.Text.Encoding.UTF8.GetBytes(this.m_DomainName + "\0"))
                {
                    this.m_hEnum = Module1.StartMailboxEnumeration(this.m_MailServer, (sbyte*)domain);
                }
                if (this.m_hEnum == null)
                {
                    throw new UnmanagedApiException("MlbxMgr::StartMailboxEnumeration", Module1.GetLastError());
                }
                this.m_EnumerationStarted = true;
            }
            ATL.ValueBox name = default(ATL.ValueBox);
            // TakeName receives GetNextMailbox's result and the filled value box and may store a
            // name in m_CurrentMailbox by ref; its return value becomes MoveNext's result.
            return Module1.TakeName(Module1.GetNextMailbox(this.m_hEnum, &name), &name, "MlbxMgr::GetNextMailbox", ref this.m_CurrentMailbox);
        }

        public virtual string Current
        {
            get
            {
                // Null before any name is stored; Stop does not clear it, so after Reset it still
                // holds the last name.
                return this.m_CurrentMailbox;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.m_CurrentMailbox;
            }
        }

        private unsafe void Stop()
        {
            if (this.m_EnumerationStarted)
            {
                // A zero result counts as failure; the exception is thrown before the handle and
                // flag are cleared, so they stay set.
                if (Module1.CloseMailboxEnumeration(this.m_hEnum) == 0)
                {
                    throw new UnmanagedApiException("MlbxMgr::StopMailboxEnumeration", Module1.GetLastError());
                }
                this.m_hEnum = null;
                this.m_EnumerationStarted = false;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Both branches only call Stop, which does nothing once the enumeration is closed.
                this.Stop();
            }
            else
            {
                this.Stop();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization stops the finalizer from calling Stop again after Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
