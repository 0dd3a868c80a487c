/*
 * Wraps two native objects, a mail owner and a folder opened under it, each in a zero-filled
 * calloc block that the wrapper owns until Dispose. Open converts names to NUL-terminated UTF-8,
 * calls the native open, and turns a false result into an UnmanagedApiException carrying the last
 * error. Reset and Close only clean up the native state and keep the block. Dispose also frees the
 * block and nulls the pointer, so a second Dispose does nothing. A folder is opened with
 * MailOwner.UnWrap, and enumerators and messages reach the folder through MailFolder.UnWrap.
 */
using Talsalor.FenbeTro.MailServerManager;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace Talsalor.FenbeTro.MailFolderManager;

public partial class MailOwner : MarshalByRefObject, IDisposable
{
    private unsafe CMailOwner* m_MailOwner;

    private void DisposeManaged()
    {
        ReleaseNative();
    }

    /// <summary>
    /// Native teardown is two calls on the same pointer, DestructMailOwner first and then
    /// operatorDelete. Both dispose paths end here.
    /// </summary>
    private unsafe void ReleaseNative()
    {
        CMailOwner* mailOwner = m_MailOwner;
        if (mailOwner != null)
        {
            Module1.DestructMailOwner(mailOwner);
            Module1.operatorDelete(mailOwner);
        }
        m_MailOwner = null;
    }

    public unsafe void Reset()
    {
        Module1.CleanupMailOwner(m_MailOwner);
    }

    public unsafe MailOwner()
    {
        // calloc zero-fills the block, so the native owner has every byte 0 until Open fills it.
        m_MailOwner = (CMailOwner*)Module1.calloc(1, (uint)sizeof(CMailOwner));
    }

    public void Open(Talsalor.FenbeTro.MailServerManager.MailServer server, string mailName, string domain)
    {
        Open(server, mailName, domain, 0u);
    }

    public unsafe void Open(Talsalor.FenbeTro.MailServerManager.MailServer server, string mailName, string domain, uint flags)
    {
        bool flag;
        // Appending "\0" before encoding gives the native side a terminated string, and fixed pins
        // both arrays only for the duration of the call.
        fixed (byte* name = System.Text.Encoding.UTF8.GetBytes(mailName + "\0"), domainName = System.Text.Encoding.UTF8.GetBytes(domain + "\0"))
        {
            flag = Module1.OpenMailOwner(m_MailOwner, server.UnWrap(), (sbyte*)name, (sbyte*)domainName, flags);
        }

        if (!flag)
        {
            throw new UnmanagedApiException("CMailOwner::Open()", Module1.GetLastError());
        }
    }

    public void Close()
    {
        Reset();
    }

    internal unsafe nint GetHandle()
    {
        // Reads the first 4 bytes of the native owner as an int and widens it to nint.
        return (nint)(*(int*)m_MailOwner);
    }

    internal unsafe CMailOwner* UnWrap()
    {
        return m_MailOwner;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (p)
        {
            DisposeManaged();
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
public partial class MailFolder : IDisposable
{
    private unsafe CMailFolder* m_MailFolder;

    /// <summary>
    /// Set only after a successful Open and cleared by Reset, Close and Dispose; RemoveMessage is
    /// the only method that checks it.
    /// </summary>
    private bool m_Opened;

    public unsafe MailFolder()
    {
        m_MailFolder = (CMailFolder*)Module1.calloc(1, (uint)sizeof(CMailFolder));
    }

    public unsafe void Open(MailOwner owner, string folderName)
    {
        bool flag;
        fixed (byte* name = System.Text.Encoding.UTF8.GetBytes(folderName + "\0"))
        {
            flag = Module1.OpenMailFolder(m_MailFolder, owner.UnWrap(), (sbyte*)name);
        }

        if (!flag)
        {
            throw new UnmanagedApiException("CMailFolder::Open()", Module1.GetLastError());
        }

        m_Opened = true;
    }

    public unsafe void Reset()
    {
        Module1.CleanupMailFolder(m_MailFolder);
        m_Opened = false;
    }

    public unsafe void Close()
    {
        Module1.CleanupMailFolder(m_MailFolder);
        m_Opened = false;
    }

    public void Lock()
    {
        var date = new DateTime();
        // These overloads discard the version that Lock(ref) and Unlock(ref) report.
        Lock(ref date);
    }

    public void Unlock()
    {
        var date = new DateTime();
        Unlock(ref date);
    }

    /// <summary>
    /// Locks the folder and gives its version.
    /// </summary>
    public unsafe void Lock(ref DateTime version)
    {
        if (!Module1.LockMailFolder(m_MailFolder, 0))
        {
            throw new UnmanagedApiException("CMailFolder::Lock", Module1.GetLastError());
        }

        // The version is read once the lock is held; its 8 bytes are reinterpreted as one long and
        // converted as a UTC file time.
        _FILETIME folderVersion = Module1.GetMailFolderVersion(m_MailFolder);
        version = DateTime.FromFileTimeUtc(*(long*)&folderVersion);
    }

    /// <summary>
    /// Unlocks the folder and gives its version.
    /// </summary>
    public unsafe void Unlock(ref DateTime version)
    {
        if (!Module1.UnlockMailFolder(m_MailFolder, 0))
        {
            throw new UnmanagedApiException("CMailFolder::Unlock", Module1.GetLastError());
        }

        _FILETIME folderVersion = Module1.GetMailFolderVersion(m_MailFolder);
        version = DateTime.FromFileTimeUtc(*(long*)&folderVersion);
    }

    public unsafe void RemoveMessage(uint uid)
    {
        if (!m_Opened)
        {
            throw new InvalidOperationException("MailFolder must be opened before removing message");
        }

        var flag = Module1.RemoveMailFolderMessage(m_MailFolder, uid);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailFolder::RemoveMessage", Module1.GetLastError());
        }
    }

    public void Expunge()
    {
        // The range 0 to uint.MaxValue covers every uid, and a null list means the uids are not
        // collected.
        Expunge(0u, uint.MaxValue, (List<uint>)null);
    }

    /// <summary>
    /// Deletes the removed messages whose uid lies in the range, and adds their uids to the list
    /// when one is given.
    /// </summary>
    public unsafe void Expunge(uint firstUid, uint lastUid, List<uint> expunged)
    {
        uint count;
        // The native call returns an array of count uids, or null on failure. The uids are copied
        // out and the array is then released with free, even when no list was given.
        uint* uids = Module1.ExpungeMailFolder(m_MailFolder, firstUid, lastUid, &count);
        if (uids == null)
        {
            throw new UnmanagedApiException("CMailFolder::Expunge", Module1.GetLastError());
        }

        for (uint i = 0; i < count; i++)
        {
            expunged?.Add(uids[i]);
        }

        Module1.free(uids);
    }

    public unsafe void Empty()
    {
        Module1.LockMailFolder(m_MailFolder, 0);
        // UnlockMailFolder runs before the result is checked, so the
        // LockMailFolder/UnlockMailFolder pair is closed even when EmptyMailFolder fails.
        var flag = Module1.EmptyMailFolder(m_MailFolder);
        Module1.UnlockMailFolder(m_MailFolder, 0);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailFolder::Empty", Module1.GetLastError());
        }
    }

    internal unsafe CMailFolder* UnWrap()
    {
        return m_MailFolder;
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        // Cleans up and frees the native folder whatever p is. The pointer is nulled so a repeated
        // Dispose skips it.
        CMailFolder* mailFolder = m_MailFolder;
        if (mailFolder != null)
        {
            Module1.CleanupMailFolder(mailFolder);
            Module1.operatorDelete(mailFolder);
            m_MailFolder = null;
        }

        m_Opened = false;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
