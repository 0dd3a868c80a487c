/*
 * Walks the folders of a mail owner that changed on or after a chosen time, one name per MoveNext,
 * by driving a native enumeration object held in m_pEnumeration. The first MoveNext creates that
 * object from the owner's handle, the flags and Version. Reset, Dispose or the private Stop frees
 * it, so a null pointer means not started. Version is read only when the native object is created,
 * so it must be set before the first MoveNext or after a Reset.
 */
using Talsalor.FenbeTro.MailServerManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace Talsalor.FenbeTro.MailFolderManager;

public partial class MailFolderEnumerator : IEnumerator<string>
{
    private MailOwner m_MailOwner;

    private FolderEnumerationType m_Flags;

    /// <summary>
    /// Lower bound for folder changes. It defaults to 1601-01-01 UTC, which ToFileTimeUtc turns
    /// into a file time of 0.
    /// </summary>
    private DateTime m_Version;

    private unsafe CMailFolderEnumeration* m_pEnumeration;

    private string m_CurrentFolder;

    public unsafe MailFolderEnumerator(MailOwner mailOwner, FolderEnumerationType flags)
    {
        m_MailOwner = mailOwner;
        m_Flags = flags;
        var dateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        m_Version = dateTime;
        m_pEnumeration = null;
        m_CurrentFolder = null;
    }

    private unsafe void ReleaseNative()
    {
        // Frees with DestructMailFolderEnumeration and then operatorDelete, and nulls the field so
        // a second call does nothing. Reset, Stop and the managed Dispose path repeat this same
        // sequence.
        CMailFolderEnumeration* enumeration = m_pEnumeration;
        if (enumeration != null)
        {
            Module1.DestructMailFolderEnumeration(enumeration);
            Module1.operatorDelete(enumeration);
            m_pEnumeration = null;
        }
    }

    public DateTime Version
    {
        get
        {
            return m_Version;
        }
        set
        {
            // The floor is the FILETIME epoch. ToFileTimeUtc in MoveNext throws for earlier times,
            // so rejecting them here raises the error at the setter instead.
            var dateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (value < dateTime)
            {
                throw new ArgumentOutOfRangeException("Version", "Version must be on or after 1601-01-01 00:00:00 C.E. UTC");
            }

            m_Version = value;
        }
    }

    /// <summary>
    /// Starts the native enumeration on the first call; false once no more folders changed on or
    /// after Version are left.
    /// </summary>
    public unsafe virtual bool MoveNext()
    {
        if (m_pEnumeration == null)
        {
            long version = m_Version.ToFileTimeUtc();
            // The 64-bit file time is reinterpreted in place as the FILETIME struct the native
            // start call takes. A null result means the start failed, and the value from
            // Module1.GetLastError goes into the exception.
            m_pEnumeration = Module1.StartFolderEnumeration(m_MailOwner.UnWrap(), (uint)m_Flags, *(_FILETIME*)&version);
            if (m_pEnumeration == null)
            {
                throw new UnmanagedApiException("CMailFolderEnumeration::Start", Module1.GetLastError());
            }
        }

        ATL.ValueBox name = default;
        // A fresh ValueBox receives each name. m_CurrentFolder is passed by ref, which is the only
        // place Current's value can change after construction, and TakeName's result becomes
        // MoveNext's result.
        return Module1.TakeName(Module1.GetNextFolder(m_pEnumeration, &name), &name, "CMailFolderEnumeration::Next", ref m_CurrentFolder);
    }

    public unsafe virtual void Reset()
    {
        // Freeing the native object is enough to rewind: the next MoveNext sees a null pointer and
        // starts a new enumeration from the current Version, while Current keeps its last value.
        CMailFolderEnumeration* enumeration = m_pEnumeration;
        if (enumeration != null)
        {
            Module1.DestructMailFolderEnumeration(enumeration);
            Module1.operatorDelete(enumeration);
            m_pEnumeration = null;
        }
    }

    public virtual string Current
    {
        get
        {
            return m_CurrentFolder;
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return m_CurrentFolder;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool Stop()
    {
        CMailFolderEnumeration* enumeration = m_pEnumeration;
        if (enumeration != null)
        {
            Module1.DestructMailFolderEnumeration(enumeration);
            Module1.operatorDelete(enumeration);
            m_pEnumeration = null;
        }

        return true;
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (p)
        {
            CMailFolderEnumeration* enumeration = m_pEnumeration;
            if (enumeration != null)
            {
                Module1.DestructMailFolderEnumeration(enumeration);
                Module1.operatorDelete(enumeration);
                m_pEnumeration = null;
            }

            // Only the managed path drops the owner reference. With p false, ReleaseNative frees
            // just the native memory.
            m_MailOwner = null;
            return;
        }

        ReleaseNative();
    }

    public void Dispose()
    {
        Dispose(p: true);
        GC.SuppressFinalize(this);
    }
}

public enum FolderEnumerationType
{
}
