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
    /// Native teardown is two calls on the same pointer, evo first and then etc. Both dispose paths
    /// end here.
    /// </summary>
    private unsafe void ReleaseNative()
    {
        CMailOwner* ptr = m_MailOwner;
        if (ptr != (CMailOwner*)0)
        {
            CMailOwner* mailOwner = ptr;
            Module1.evo(mailOwner);
            Module1.etc(mailOwner);
        }
    }

    public unsafe void Reset()
    {
        Module1.eun(m_MailOwner);
    }

    public void Open(Talsalor.FenbeTro.MailServerManager.MailServer server, string mailName, string domain)
    {
        Open(server, mailName, domain, 0u);
    }

    public void Close()
    {
        Reset();
    }

    /// <summary>
    /// m_MailOwner must not be null. The first 32-bit field of the native owner is widened and
    /// returned as the handle.
    /// </summary>
    internal unsafe nint GetHandle()
    {
        return (nint)(*(int*)m_MailOwner);
    }

    internal unsafe CMailOwner* UnWrap()
    {
        return m_MailOwner;
    }

    /// <summary>
    /// Both branches release the same way, because DisposeManaged only calls ReleaseNative.
    /// </summary>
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

    private bool m_Opened;

    public unsafe void Reset()
    {
        Module1.eum(m_MailFolder);
        m_Opened = false;
    }

    public unsafe void Close()
    {
        Module1.eum(m_MailFolder);
        m_Opened = false;
    }

    /// <summary>
    /// A default DateTime is passed by reference, and whatever the overload writes back is
    /// discarded.
    /// </summary>
    public void Lock()
    {
        var date = new DateTime();
        Lock(ref date);
    }

    public void Unlock()
    {
        var date = new DateTime();
        Unlock(ref date);
    }

    public unsafe void RemoveMessage(uint uid)
    {
        if (!m_Opened)
        {
            throw new InvalidOperationException("MailFolder must be opened before removing message");
        }

        // False means failure. GetLastError is read right after, before any other native call can
        // change it.
        var flag = Module1.etx(m_MailFolder, uid);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailFolder::RemoveMessage", Module1.GetLastError());
        }
    }

    public void Expunge()
    {
        // The range 0 to uint.MaxValue spans every uid value, and no list is passed.
        Expunge(0u, uint.MaxValue, (List<uint>)null);
    }

    public unsafe void Empty()
    {
        Module1.euc(m_MailFolder, 0);
        // eub runs before the result is checked, so the euc/eub pair is closed even when ets
        // fails.
        var flag = Module1.ets(m_MailFolder);
        Module1.eub(m_MailFolder, 0);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailFolder::Empty", Module1.GetLastError());
        }
    }

    internal unsafe CMailFolder* UnWrap()
    {
        return m_MailFolder;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
