/*
 * Lists the messages of an open folder that changed on or after Version, optionally holding the
 * folder's lock while it runs. The first MoveNext, or the first read of Version, calls Start.
 * Start takes the lock if it was asked for, starts the native enumeration and writes the folder's
 * version back into Version; later ids come through the folder itself. Stop, reached from Reset
 * and Dispose, ends the enumeration and releases only a lock this object took. An enumerator
 * finalized while still started throws rather than cleaning up.
 */
using Talsalor.FenbeTro.MailServerManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace Talsalor.FenbeTro.MailFolderManager;

public partial class MailMessageEnumerator : IEnumerator<string>
{
    private MailFolder m_MailFolder;

    private MessageEnumerationType m_Flags;

    /// <summary>
    /// Set from lockFolder. m_LockObtained records whether Start actually took the lock, so Stop
    /// unlocks only a lock this enumerator holds.
    /// </summary>
    private bool m_LockRequested;

    private bool m_LockObtained;

    private DateTime m_Version;

    /// <summary>
    /// True between a successful Start and the next Stop. It gates Start in MoveNext and in the
    /// Version getter, and it triggers the throw in VerifyStopped.
    /// </summary>
    private bool m_EnumerationStarted;

    private string m_CurrentMessage;

    public MailMessageEnumerator(MailFolder folder, MessageEnumerationType flags)
    {
        m_MailFolder = folder;
        m_Flags = flags;
        m_LockRequested = false;
        m_LockObtained = false;
        var dateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        m_Version = dateTime;
        m_EnumerationStarted = false;
    }

    public MailMessageEnumerator(MailFolder folder, MessageEnumerationType flags, [MarshalAs(UnmanagedType.U1)] bool lockFolder)
    {
        m_MailFolder = folder;
        m_Flags = flags;
        m_LockRequested = lockFolder;
        m_LockObtained = false;
        var dateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        m_Version = dateTime;
        m_EnumerationStarted = false;
    }

    private void VerifyStopped()
    {
        if (m_EnumerationStarted)
        {
            throw new UnmanagedApiException("MailMessageEnumerator::~MailMessageEnumerator", 170u);
        }
    }

    public DateTime Version
    {
        get
        {
            // Reading Version starts the enumeration and may lock the folder, so the value
            // returned is the one the native start wrote back, not the one that was set.
            if (!m_EnumerationStarted && !Start())
            {
                throw new UnmanagedApiException("MailMessageEnumerator::Start", Module1.GetLastError());
            }

            return m_Version;
        }
        set
        {
            var dateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (value < dateTime)
            {
                throw new ArgumentOutOfRangeException("Version", "Version must be on or after 1601-01-01 00:00:00 C.E. UTC");
            }

            m_Version = value;
        }
    }

    /// <summary>
    /// Locks the folder when asked and starts the native enumeration of the messages changed on
    /// or after Version; Version then holds the folder's version. False with the last error set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool Start()
    {
        if (m_LockRequested)
        {
            if (!Module1.LockMailFolder(m_MailFolder.UnWrap(), 0))
            {
                return false;
            }

            m_LockObtained = true;
        }

        // The native start gets a pointer to this local and may overwrite it; with the default
        // Version of 1601-01-01 UTC it starts as 0.
        long version = m_Version.ToFileTimeUtc();
        if (!Module1.StartMessageEnumeration(m_MailFolder.UnWrap(), (uint)m_Flags, (_FILETIME*)&version))
        {
            return false;
        }

        m_Version = DateTime.FromFileTimeUtc(version);
        m_EnumerationStarted = true;
        return true;
    }

    public virtual unsafe bool MoveNext()
    {
        if (!m_EnumerationStarted && !Start())
        {
            throw new UnmanagedApiException("MailMessageEnumerator::Start", Module1.GetLastError());
        }

        ATL.ValueBox id = default;
        // The next id is fetched through the folder handle, so apart from m_EnumerationStarted
        // this object holds no native state for the running enumeration.
        return Module1.TakeName(Module1.GetNextMessage(m_MailFolder.UnWrap(), &id), &id, "MailMessageEnumerator::MoveNext", ref m_CurrentMessage);
    }

    public virtual void Reset()
    {
        // After Stop, the next MoveNext calls Start again, relocking if requested and rewriting
        // Version.
        Stop();
    }

    public virtual string Current
    {
        get
        {
            return m_CurrentMessage;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return m_CurrentMessage;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool Stop()
    {
        if (m_EnumerationStarted)
        {
            // StopMessageEnumeration runs on the folder before any lock is released. The lock is
            // released only if this enumerator obtained it, and the flag is cleared so it is never
            // released twice.
            Module1.StopMessageEnumeration(m_MailFolder.UnWrap());
            if (m_LockObtained)
            {
                Module1.UnlockMailFolder(m_MailFolder.UnWrap(), 0);
                m_LockObtained = false;
            }

            m_EnumerationStarted = false;
        }

        return true;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (p)
        {
            Stop();
            if (m_EnumerationStarted)
            {
                throw new UnmanagedApiException("MailMessageEnumerator::~MailMessageEnumerator", 170u);
            }

            return;
        }

        // The finalizer path does not stop a running enumeration; it only throws through
        // VerifyStopped when one was left started.
        VerifyStopped();
    }

    public void Dispose()
    {
        Dispose(p: true);
        GC.SuppressFinalize(this);
    }
}

public enum MessageEnumerationType
{
}
