using Talsalor.FenbeTro.MailUtil;
using System;
using System.IO;
namespace Talsalor.FenbeTro.MailFolderManager;

public partial class MailMessage : IDisposable
{
    private unsafe CMailMessage* m_MailMessage;

    private MailFolder m_MailFolder;

    /// <summary>
    /// Reset and Close are identical. They drop the folder reference and then call euf on the
    /// native message.
    /// </summary>
    public unsafe void Reset()
    {
        m_MailFolder = null;
        Module1.euf(m_MailMessage);
    }

    public void Open(MailFolder mailFolder, string msMessageId)
    {
        Open(mailFolder, msMessageId, 0u);
    }

    public unsafe void Open(MailFolder mailFolder, uint uid, uint flags)
    {
        // Assigned before the native call, so the folder stays referenced even when Open throws.
        m_MailFolder = mailFolder;
        var flag = Module1.eva(m_MailMessage, mailFolder.UnWrap(), uid, flags);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailMessage::Open()", Module1.GetLastError());
        }
    }

    public void Open(MailFolder mailFolder, uint uid)
    {
        Open(mailFolder, uid, 0u);
    }

    public unsafe void Close()
    {
        m_MailFolder = null;
        Module1.euf(m_MailMessage);
    }

    public void Read(uint startOffset, uint bytesToRead, Stream stream)
    {
        // The default chunk size is 131072 bytes (128 KiB).
        Read(startOffset, bytesToRead, stream, 131072u);
    }

    public unsafe MessageStructure Structure
    {
        get
        {
            // A null result means failure. Each read of Structure builds a new MessageStructure.
            _tMessageStructure* ptr = Module1.euv(m_MailMessage);
            if (ptr == (_tMessageStructure*)0)
            {
                throw new UnmanagedApiException("CMailMessage::GetStructure()", Module1.GetLastError());
            }

            var messageStructure = new MessageStructure();
            messageStructure.Load(ptr);
            return messageStructure;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
