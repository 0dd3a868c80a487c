/*
 * Reads one message of an open folder, found by id string or by uid, from a zero-filled native
 * block the wrapper owns. Read copies the message out in chunks through a native buffer into a
 * managed array and then into the caller's stream. Structure copies the header size, body size and
 * part count into a managed snapshot. Close and Reset clean up the native message but keep the
 * block; Dispose also frees it.
 */
using Talsalor.FenbeTro.MailUtil;
using System;
using System.IO;
namespace Talsalor.FenbeTro.MailFolderManager;

public partial class MailMessage : IDisposable
{
    private unsafe CMailMessage* m_MailMessage;

    /// <summary>
    /// Set by each Open and cleared by Reset, Close and Dispose. It keeps the folder object
    /// reachable while this message is open on its handle.
    /// </summary>
    private MailFolder m_MailFolder;

    public unsafe MailMessage()
    {
        m_MailMessage = (CMailMessage*)Module1.calloc(1, (uint)sizeof(CMailMessage));
    }

    /// <summary>
    /// Reset and Close are identical. They drop the folder reference and then call
    /// CleanupMailMessage on the native message.
    /// </summary>
    public unsafe void Reset()
    {
        m_MailFolder = null;
        Module1.CleanupMailMessage(m_MailMessage);
    }

    public void Open(MailFolder mailFolder, string msMessageId)
    {
        Open(mailFolder, msMessageId, 0u);
    }

    public unsafe void Open(MailFolder mailFolder, string msMessageId, uint flags)
    {
        // The folder is recorded before the native open, so it stays set even when the open
        // throws.
        m_MailFolder = mailFolder;
        bool flag;
        fixed (byte* id = System.Text.Encoding.UTF8.GetBytes(msMessageId + "\0"))
        {
            flag = Module1.OpenMailMessage(m_MailMessage, mailFolder.UnWrap(), (sbyte*)id, flags);
        }

        if (!flag)
        {
            throw new UnmanagedApiException("CMailMessage::Open()", Module1.GetLastError());
        }
    }

    public unsafe void Open(MailFolder mailFolder, uint uid, uint flags)
    {
        m_MailFolder = mailFolder;
        var flag = Module1.OpenMailMessage(m_MailMessage, mailFolder.UnWrap(), uid, flags);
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
        Module1.CleanupMailMessage(m_MailMessage);
    }

    public void Read(uint startOffset, uint bytesToRead, Stream stream)
    {
        // 131072 bytes is the default chunk size.
        Read(startOffset, bytesToRead, stream, 131072u);
    }

    /// <summary>
    /// Writes the bytes from startOffset on, up to bytesToRead or the message's end, to the
    /// stream, reading chunkSize bytes at a time.
    /// </summary>
    public unsafe void Read(uint startOffset, uint bytesToRead, Stream stream, uint chunkSize)
    {
        byte* buffer = (byte*)Module1.malloc(chunkSize);
        var data = new byte[chunkSize];
        uint read = 0;
        var flag = true;
        // Each pass asks for at most min(chunkSize, bytesToRead) bytes, and the loop stops on a
        // zero-byte read, on failure, or when the count runs out. Example: bytesToRead 300000 with
        // chunkSize 131072 reads 131072, 131072, then 37856. If bytesToRead starts at 0, the
        // native call is never made and flag stays true.
        while (bytesToRead != 0 && (flag = Module1.ReadMailMessage(m_MailMessage, startOffset, buffer, Math.Min(chunkSize, bytesToRead), &read)) && read != 0)
        {
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)buffer, data, 0, (int)read);
            stream.Write(data, 0, (int)read);
            startOffset += read;
            bytesToRead -= read;
        }

        // The buffer is freed before the failure check, so a failed read still releases it.
        Module1.free(buffer);
        if (!flag)
        {
            throw new UnmanagedApiException("CMailMessage::Read()", Module1.GetLastError());
        }
    }

    public unsafe MessageStructure Structure
    {
        get
        {
            _tMessageStructure* pStructure = Module1.GetMessageStructure(m_MailMessage);
            if (pStructure == null)
            {
                throw new UnmanagedApiException("CMailMessage::GetStructure()", Module1.GetLastError());
            }

            var messageStructure = new MessageStructure();
            // Load copies the three values, so the returned snapshot does not depend on the native
            // structure afterwards; each read of Structure builds a new one.
            messageStructure.Load(pStructure);
            return messageStructure;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual unsafe void Dispose(bool p)
    {
        CMailMessage* mailMessage = m_MailMessage;
        if (mailMessage != null)
        {
            Module1.CleanupMailMessage(mailMessage);
            Module1.operatorDelete(mailMessage);
            m_MailMessage = null;
        }

        m_MailFolder = null;
    }
}

/// <summary>
/// A message's header size, body size and count of parts, as the server gives them.
/// </summary>
public class MessageStructure
{
    public uint HeaderSize { get; private set; }

    public uint BodySize { get; private set; }

    public uint PartCount { get; private set; }

    internal unsafe void Load(_tMessageStructure* p)
    {
        HeaderSize = p->m_HeaderSize;
        BodySize = p->m_BodySize;
        PartCount = p->m_PartCount;
    }
}
