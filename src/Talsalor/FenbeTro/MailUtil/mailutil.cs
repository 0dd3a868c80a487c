/*
 * Wraps two native mail objects. MailAddress fronts an address whose comment, name and domain
 * parts sit at byte offsets 0, 4 and 8. The Encoded and Has properties read those parts raw
 * through GetAnsiChars, the plain getters go through the Get*Text helpers, and the setters pass
 * the same offset to SetAddressPart. MailHeader exposes a header's value. Both own their native
 * pointer, free it in Dispose and null it, so a repeated Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
namespace Talsalor.FenbeTro.MailUtil;

/// <summary>
/// Owns the native address given to the constructor. Dispose frees it with DestructRfc822Address
/// and then operatorDelete, so nothing else may free that pointer.
/// </summary>
public class MailAddress : IDisposable
{
    private unsafe CRfc822Address* m_Address;

    internal unsafe MailAddress(CRfc822Address* pAddress)
    {
        m_Address = pAddress;
    }

    public unsafe MailAddress()
    {
        // The 36-byte block from malloc is initialised by Module1.ctor, whose result becomes the
        // owned pointer.
        m_Address = Module1.ctor((CRfc822Address*)Module1.malloc(36));
    }

    public unsafe bool HasComment
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            var text = new string(Module1.GetAnsiChars((NativeChars*)m_Address));
            // Any non-empty raw comment counts, so HasComment is true before the comment text is
            // decoded.
            return text != string.Empty;
        }
    }

    public unsafe bool HasDomain
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            var text = new string(Module1.GetAnsiChars((NativeChars*)((byte*)m_Address + 8)));
            return text != string.Empty;
        }
    }

    public unsafe string Display
    {
        get
        {
            var text = new string(Module1.GetAnsiChars((NativeChars*)m_Address));
            if (text != string.Empty)
            {
                // The comment wins when present: an address with a raw comment shows the comment
                // text, and otherwise shows the full address text.
                return new string(Module1.GetCommentText(m_Address));
            }
            else
            {
                return new string(Module1.GetFullAddressText(m_Address));
            }
        }
    }

    public unsafe string FullAddress
    {
        get
        {
            return new string(Module1.GetFullAddressText(m_Address));
        }
    }

    public unsafe string Name
    {
        get
        {
            return new string(Module1.GetNameText(m_Address));
        }
        set
        {
            // fixed pins the string and yields a pointer to its NUL-terminated UTF-16 characters.
            // 4 selects the name part, the same offset EncodedName reads.
            fixed (char* text = value)
            {
                Module1.SetAddressPart(m_Address, 4, text);
            }
        }
    }

    public unsafe string Domain
    {
        get
        {
            return new string(Module1.GetDomainText(m_Address));
        }
        set
        {
            fixed (char* text = value)
            {
                // 8 selects the domain part, the offset HasDomain and EncodedDomain read.
                Module1.SetAddressPart(m_Address, 8, text);
            }
        }
    }

    public unsafe string Comment
    {
        get
        {
            return new string(Module1.GetCommentText(m_Address));
        }
        set
        {
            fixed (char* text = value)
            {
                // 0 selects the comment part, the offset HasComment, Display and EncodedComment
                // read.
                Module1.SetAddressPart(m_Address, 0, text);
            }
        }
    }

    public unsafe string RawFullAddress
    {
        get
        {
            return new string(Module1.GetRawFullAddressText(m_Address));
        }
    }

    public unsafe string RawAddress
    {
        get
        {
            return new string(Module1.GetRawAddressText(m_Address));
        }
    }

    public unsafe string EncodedName
    {
        get
        {
            return new string(Module1.GetAnsiChars((NativeChars*)((byte*)m_Address + 4)));
        }
    }

    public unsafe string EncodedDomain
    {
        get
        {
            return new string(Module1.GetAnsiChars((NativeChars*)((byte*)m_Address + 8)));
        }
    }

    public unsafe string EncodedComment
    {
        get
        {
            return new string(Module1.GetAnsiChars((NativeChars*)m_Address));
        }
    }

    internal unsafe CRfc822Address* UnWrap()
    {
        return m_Address;
    }

    /// <summary>
    /// The managed path frees inline exactly as ReleaseNative does, so either path runs
    /// DestructRfc822Address before operatorDelete.
    /// </summary>
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (p)
        {
            CRfc822Address* pAddress = m_Address;
            if (pAddress != null)
            {
                Module1.DestructRfc822Address(pAddress);
                Module1.operatorDelete(pAddress);
                m_Address = null;
            }
            return;
        }
        ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
        CRfc822Address* pAddress = m_Address;
        if (pAddress != null)
        {
            Module1.DestructRfc822Address(pAddress);
            Module1.operatorDelete(pAddress);
            m_Address = null;
        }
    }

    public void Dispose()
    {
        Dispose(p: true);
        GC.SuppressFinalize(this);
    }
}
public partial class MailHeader : IDisposable
{
    /// <summary>
    /// Protected, so derived classes reach the native header directly. Once passed to the
    /// constructor, the pointer is owned and destroyed by this object.
    /// </summary>
    protected unsafe CMailHeader* m_pMailHeader;

    internal unsafe MailHeader(CMailHeader* pMailHeader)
    {
        m_pMailHeader = pMailHeader;
    }

    public unsafe string Value
    {
        get
        {
            // Reads the string stored 8 bytes into the native header through GetWideChars, and
            // returns a new managed copy on every read.
            return new string(Module1.GetWideChars((NativeTimeZoneId*)((byte*)m_pMailHeader + 8)));
        }
    }

    internal unsafe CMailHeader* UnWrap()
    {
        return m_pMailHeader;
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
    {
        if (m_pMailHeader != null)
        {
            // The header is destroyed with a single call taking 1, whatever p is. The pointer is
            // then nulled so a second Dispose skips it.
            Module1.DestroyMailHeader(m_pMailHeader, 1);
            m_pMailHeader = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
