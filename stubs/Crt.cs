// Stand-in for the C runtime that the native layer links against: the native heap and _atexit_m.
// The heap is an arena mapped below 2 GiB (the native layouts keep pointers in 4-byte slots), so
// every native object's address fits an Int32.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    private const int ProtReadWrite = 3;
    private const int MapPrivateAnonymous = 0x22;
    private const int MapFixedNoReplace = 0x100000;
    private const uint ArenaSize = 256u << 20;
    private const uint BlockHeader = 8;

    private static readonly object s_heapLock = new object();
    private static byte* s_arenaNext;
    private static byte* s_arenaEnd;
    private static readonly Dictionary<uint, Stack<IntPtr>> s_freeBlocks = new Dictionary<uint, Stack<IntPtr>>();

    /// <summary>
    /// Maps a new arena at the first free low hint address. Called with the heap lock held.
    /// </summary>
    private static void MapArena()
    {
        for (long hint = 0x10000000; hint + ArenaSize <= 0x80000000L; hint += ArenaSize)
        {
            IntPtr p = mmap(new IntPtr(hint), new UIntPtr(ArenaSize), ProtReadWrite, MapPrivateAnonymous | MapFixedNoReplace, -1, IntPtr.Zero);
            if (p != new IntPtr(-1) && (long)p == hint)
            {
                s_arenaNext = (byte*)p;
                s_arenaEnd = (byte*)p + ArenaSize;
                return;
            }
        }
        throw new OutOfMemoryException("no native heap below 2 GiB");
    }

    internal static void* malloc(uint nBytes)
    {
        uint size = (Math.Max(nBytes, 1u) + 15u) & ~15u;
        lock (s_heapLock)
        {
            if (s_freeBlocks.TryGetValue(size, out Stack<IntPtr> blocks) && blocks.Count > 0)
            {
                return (void*)blocks.Pop();
            }
            if (s_arenaNext == null || s_arenaNext + size + BlockHeader > s_arenaEnd)
            {
                MapArena();
            }
            byte* block = s_arenaNext + BlockHeader;
            *(uint*)(block - BlockHeader) = size;
            s_arenaNext += size + BlockHeader;
            return block;
        }
    }

    internal static void freeH(void* p)
    {
        if (p == null)
        {
            return;
        }
        uint size = *(uint*)((byte*)p - BlockHeader);
        lock (s_heapLock)
        {
            if (!s_freeBlocks.TryGetValue(size, out Stack<IntPtr> blocks))
            {
                s_freeBlocks[size] = blocks = new Stack<IntPtr>();
            }
            blocks.Push((IntPtr)p);
        }
    }

    internal static void* calloc(uint nCount, uint nSize)
    {
        uint nBytes = nCount * nSize;
        byte* p = (byte*)malloc(nBytes);
        for (uint i = 0; i < nBytes; i++)
        {
            p[i] = 0;
        }
        return p;
    }

    /// <summary>
    /// Resizes to nCount * nSize bytes, keeping the old contents and zeroing the rest. The old
    /// block is freed only when a new one was made.
    /// </summary>
    internal static void* _recalloc(void* p, uint nCount, uint nSize)
    {
        void* pNew = calloc(nCount, nSize);
        if (p != null)
        {
            uint nOld = *(uint*)((byte*)p - BlockHeader);
            Buffer.MemoryCopy(p, pNew, nCount * nSize, Math.Min(nOld, nCount * nSize));
            free(p);
        }
        return pNew;
    }

    internal static void* mallocH(uint nBytes, sbyte* file, uint line) => malloc(nBytes);

    /// <summary>
    /// Registers a function run when the process exits.
    /// </summary>
    internal static int _atexit_m(delegate*<void> func)
    {
        IntPtr pfn = (IntPtr)func;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)pfn)();
        return 0;
    }
}
