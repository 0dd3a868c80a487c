using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// A mail server: the store root of the open server at 0 (empty while closed).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailServer
{
    internal ATL.ValueBox m_Root;

    internal static bool CMailServerOpen(CMailServer* p, int flags) => Module1.OpenMailServer(p, flags);

    internal static void CMailServerClose(CMailServer* p) => Module1.DestructMailServer(p);

    internal static void CMailServerReset(CMailServer* p) => Module1.DestructMailServer(p);

    internal static void CMailServerDelete(CMailServer* p) => Module1.DestroyMailServer(p, 1);

    internal static bool CMailServerPut_PropertyValue(CMailServer* p, sbyte* family, sbyte* name, uint value) => Module1.PutMailServerProperty(p, family, name, value);

    internal static bool CMailServerIncrement_PropertyValue(CMailServer* p, sbyte* family, sbyte* name, uint value) => Module1.IncrementMailServerProperty(p, family, name, value);

    internal static void* CMailServer_Handle(CMailServer* p) => (void*)*(int*)p;

    internal static sbyte* CMailServer_get_CompanyName() => Module1.GetMailServerCompanyName();

    internal static sbyte* CMailServer_get_ProductName() => Module1.GetMailServerProductName();
}

/// <summary>
/// A domain: its folder in the store at 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CDomain
{
}

/// <summary>
/// The mail server manager's hold on a server: the started flag at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct MailServerHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CDomainMgrDependancy
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMlbxMgrDependancy
{
}

/// <summary>
/// The started flag at 4, a folder name at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMFldrMgrDependancy
{
}

/// <summary>
/// A mailbox: its open handle at 0 (null while closed).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailbox
{
}

/// <summary>
/// An open mailbox: its folder in the store.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct _tMailbox
{
    internal ATL.ValueBox m_Path;
}

/// <summary>
/// A walk over a domain's mailboxes: the domain's folder and the index of the next mailbox.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct _tMailboxEnum
{
    internal ATL.ValueBox m_Path;
    internal int m_nIndex;
}

/// <summary>
/// A mail owner: its open state at 0 (null while closed).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailOwner
{
}

/// <summary>
/// An open mail owner: its mailbox folder in the store.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailOwnerImpl
{
    internal ATL.ValueBox m_Path;
}

/// <summary>
/// A mail folder: its open state at 4 (null while closed); copies carry the byte at 8 with it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailFolder
{
}

/// <summary>
/// An open mail folder: its folder in the store, the count of locks held, and the message
/// enumeration (the version floor and the index of the next message).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailFolderImpl
{
    internal ATL.ValueBox m_Path;
    internal int m_nLocks;
    internal _FILETIME m_EnumVersion;
    internal int m_nEnumIndex;
}

/// <summary>
/// A walk over a mail owner's folders: the mailbox folder, the version floor and the index of
/// the next folder.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailFolderEnumeration
{
    internal ATL.ValueBox m_Path;
    internal int m_nIndex;
    internal _FILETIME m_Version;
}

/// <summary>
/// A mail message: its open state at 4 (null while closed); copies carry 8 to 12 with it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailMessage
{
}

/// <summary>
/// An open mail message: its file in the store and its structure.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailMessageImpl
{
    internal ATL.ValueBox m_Path;
    internal _tMessageStructure m_Structure;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct _tMessageStructure
{
    internal uint m_HeaderSize;
    internal uint m_BodySize;
    internal uint m_PartCount;
}

/// <summary>
/// The function path at 12, the function name at 16, the capture flags at 24.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CFunctionDebugging
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CActiveMailName
    {
    }
}

/// <summary>
/// Three values at 0, 4 and 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CLogRecord
{
}
