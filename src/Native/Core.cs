using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ATL
{
    /// <summary>
    /// Read view of an 8-bit string: the same 4-byte slot as ValueBox.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct NativeChars
    {
    }

    /// <summary>
    /// Read view of a wide string: the same 4-byte slot as ValueHandle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct NativeTimeZoneId
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct CComBSTR
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct CComVariant
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct IAtlStringMgr
    {
    }
}

namespace ATL._ATL_SAFE_ALLOCA_IMPL
{
    /// <summary>
    /// Chain of heap blocks: the first slot is the newest node; a node's data starts at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct SafeAllocaBuffer
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        [MiscellaneousBits(64)]
        [DebugInfoInPDB]
        internal unsafe struct CAtlSafeAllocBufferNode
        {
            private int m_pNext;

            public CAtlSafeAllocBufferNode* pNext
            {
                get => (CAtlSafeAllocBufferNode*)m_pNext;
                set => m_pNext = (int)value;
            }
        }
    }
}

/// <summary>
/// An 8-bit (UTF-8) string with the layout of ATL.ValueBox.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CUtf8String
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct tagVARIANT
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CDummy
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CFileTimeSpan
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CMemoryDebugging
{
}

/// <summary>
/// A buffer pointer at 0 and a 128-byte inline buffer at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 132)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct ConvertBuffer
{
}

/// <summary>
/// A buffer pointer at 0 and a 128-byte inline buffer at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 132)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct StackBuffer
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct _FILETIME
{
    public uint dwLowDateTime;
    public uint dwHighDateTime;
}
