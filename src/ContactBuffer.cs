/*
 * Gives managed code a fixed-size view of a native buffer record and of the node record nested in
 * it. Neither struct declares fields, so their contents are reached through pointers and byte
 * offsets.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using Talsalor.FenbeTro.MailUtil;
using Talsalor.FenbeTro.ContactManager;

#region Native structure layouts
/// <summary>
/// Size pins the struct to the native 28 bytes, so pointer arithmetic over ContactBuffer* steps in
/// native-sized units.
/// </summary>
[DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct ContactBuffer
{
    [SpecialName]
    public static unsafe void AssignFrom(ContactBuffer* p, ContactBuffer* s)
    {
    }

    /// <summary>
    /// A node: next at 0, previous at 4, the ContactMgr.CContactId at 8.
    /// </summary>
    [DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
    internal struct CNode
    {
    }
}
#endregion
