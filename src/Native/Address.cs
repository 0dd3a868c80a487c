using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// An RFC 822 address: the header forms of comment, name and domain (8-bit) at 0, 4 and 8, the
/// address and the full address as 8-bit text at 12 and 16, then comment, name, domain and full
/// address as wide text at 20, 24, 28 and 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CRfc822Address
{
}

/// <summary>
/// An entry of an address list: the address at 0, the next entry at 36.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct _Rfc822Address
{
}

/// <summary>
/// The first entry of the list; 0 when the list is empty.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CRfc822AddressList
{
}

/// <summary>
/// A header: the value as carried (8-bit) at 4, the value as wide text at 8, the name at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMailHeader
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CAddressHeader
{
}

/// <summary>
/// The value without its parameters at 16, the parameters it does not know (a list of wide
/// strings) at 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CParameterizedHeader
{
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CUnrecognizedParameters
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 80)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContentDispositionHeader
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CDateHeader
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CBaseSubjectHeader
{
}

/// <summary>
/// The body part at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CMessageMaker
{
    /// <summary>
    /// The first of its headers: a chain of 8-byte links, the next link at 0, the header at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CBodyPart
    {
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CEnvelopeMaker
{
}
