using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// The contact records, in their 32-bit layout. An entry has its vtable slot at 0, its type flags
// at 4 and its text from 8. Lists are the MFC-style lists of Collections.cs: head at 4, tail at 8,
// count at 12, free nodes at 16, blocks at 20, block size at 24; a node has its next link at 0,
// previous at 4 and the element at 8.

/// <summary>
/// A contact: its properties at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 124)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContact
{
}

/// <summary>
/// A contact's properties: first and last name (wide) at 0 and 4, then the e-mail, telephone,
/// address and instant-messaging lists at 8, 36, 64 and 92.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 120)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactProperties
{
}

/// <summary>
/// A telephone number: the type at 4, the number (8-bit) at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactTel
{
}

/// <summary>
/// A postal address: the type at 4, then wide strings: street, city, region, postcode and country
/// at 8 to 24, two further lines at 28 and 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactAddr
{
}

/// <summary>
/// An e-mail address: the type at 4, the CRfc822Address at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactEmail
{
}

/// <summary>
/// An instant-messaging address: the type at 4, the address (wide) at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactIM
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct CContactMgr
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct TelList
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct AddressList
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct EmailList
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public unsafe struct ImList
{
}

namespace ContactMgr
{
    /// <summary>
    /// A list of contact ids, in the layout of ContactBuffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct CContactIdList
    {
    }
}

namespace iCalendar
{
    /// <summary>
    /// The CONTACT property: a text property.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    public unsafe struct CContactProperty
    {
    }
}
