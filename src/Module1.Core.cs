using System;
using System.Text;

/// <summary>
/// The native strings: ATL.ValueBox (and its views NativeChars and CUtf8String) holds a pointer to
/// a zero-terminated UTF-8 buffer on the native heap, ATL.ValueHandle (and NativeTimeZoneId) one
/// to a zero-terminated UTF-16 buffer. A zero slot is the empty string.
/// </summary>
internal unsafe partial class Module1
{
    private static sbyte* s_emptyAnsi;
    private static char* s_emptyWide;

    private static sbyte* EmptyAnsi => s_emptyAnsi != null ? s_emptyAnsi : (s_emptyAnsi = (sbyte*)calloc(1, 1));

    private static char* EmptyWide => s_emptyWide != null ? s_emptyWide : (s_emptyWide = (char*)calloc(1, 2));

    private static sbyte* NewAnsi(sbyte* psz)
    {
        if (psz == null || *psz == 0)
        {
            return null;
        }
        uint n = 0;
        while (psz[n] != 0)
        {
            n++;
        }
        sbyte* p = (sbyte*)malloc(n + 1);
        Buffer.MemoryCopy(psz, p, n + 1, n + 1);
        return p;
    }

    private static char* NewWide(char* psz)
    {
        if (psz == null || *psz == '\0')
        {
            return null;
        }
        uint n = (uint)lstrlenW(psz);
        char* p = (char*)malloc((n + 1) * 2);
        Buffer.MemoryCopy(psz, p, (n + 1) * 2, (n + 1) * 2);
        return p;
    }

    // 8-bit strings

    internal static ATL.ValueBox* ctor(ATL.ValueBox* __this)
    {
        *(int*)__this = 0;
        return __this;
    }

    internal static ATL.ValueBox* ctor(ATL.ValueBox* __this, sbyte* String)
    {
        *(int*)__this = (int)NewAnsi(String);
        return __this;
    }

    internal static ATL.ValueBox* ctor(ATL.ValueBox* __this, ATL.ValueBox* String)
    {
        return ctor(__this, (sbyte*)*(int*)String);
    }

    internal static void InitAnsiString(ATL.ValueBox* p) => ctor(p);

    internal static ATL.ValueBox* operatorAssign(ATL.ValueBox* __this, sbyte* s)
    {
        sbyte* pOld = (sbyte*)*(int*)__this;
        *(int*)__this = (int)NewAnsi(s);
        free(pOld);
        return __this;
    }

    internal static ATL.ValueBox* operatorAssign(ATL.ValueBox* __this, ATL.ValueBox* s) => operatorAssign(__this, (sbyte*)*(int*)s);

    internal static void AssignAnsiString(ATL.ValueBox* p, ATL.ValueBox* s) => operatorAssign(p, s);

    internal static void DestructorH(ATL.ValueBox* __this)
    {
        free((void*)*(int*)__this);
        *(int*)__this = 0;
    }

    internal static void DestroyAnsiString(ATL.ValueBox* p) => DestructorH(p);

    internal static sbyte* GetAnsiChars(ATL.NativeChars* p) => *(int*)p != 0 ? (sbyte*)*(int*)p : EmptyAnsi;

    internal static bool IsEmpty(ATL.NativeChars* p) => *(int*)p == 0;

    internal static int CompareAnsiString(ATL.ValueBox* p, sbyte* psz)
    {
        byte* a = (byte*)GetAnsiChars((ATL.NativeChars*)p);
        byte* b = psz != null ? (byte*)psz : (byte*)EmptyAnsi;
        while (*a != 0 && *a == *b)
        {
            a++;
            b++;
        }
        return *a - *b;
    }

    // wide strings

    internal static ATL.ValueHandle* ctor(ATL.ValueHandle* __this)
    {
        *(int*)__this = 0;
        return __this;
    }

    internal static ATL.ValueHandle* ctor(ATL.ValueHandle* __this, char* String)
    {
        *(int*)__this = (int)NewWide(String);
        return __this;
    }

    internal static ATL.ValueHandle* ctor(ATL.ValueHandle* __this, ATL.ValueHandle* String) => ctor(__this, (char*)*(int*)String);

    internal static ATL.ValueHandle* operatorAssign(ATL.ValueHandle* __this, char* s)
    {
        char* pOld = (char*)*(int*)__this;
        *(int*)__this = (int)NewWide(s);
        free(pOld);
        return __this;
    }

    internal static ATL.ValueHandle* operatorAssign(ATL.ValueHandle* __this, ATL.ValueHandle* s) => operatorAssign(__this, (char*)*(int*)s);

    internal static void AssignWideString(ATL.ValueHandle* p, ATL.ValueHandle* s) => operatorAssign(p, s);

    internal static void DestructorH(ATL.ValueHandle* __this)
    {
        free((void*)*(int*)__this);
        *(int*)__this = 0;
    }

    internal static char* GetWideChars(ATL.NativeTimeZoneId* p) => *(int*)p != 0 ? (char*)*(int*)p : EmptyWide;

    internal static char* GetString(ATL.NativeTimeZoneId* p) => GetWideChars(p);

    internal static int CompareWideString(ATL.ValueHandle* p, char* psz)
    {
        return string.CompareOrdinal(new string(GetWideChars((ATL.NativeTimeZoneId*)p)), psz != null ? new string(psz) : "");
    }

    internal static int Compare(ATL.ValueHandle* p, char* psz) => CompareWideString(p, psz);

    // managed text in and out

    internal static void SetString(ATL.ValueBox* p, string s)
    {
        byte[] bytes = Encoding.UTF8.GetBytes((s ?? "") + "\0");
        fixed (byte* psz = bytes)
        {
            operatorAssign(p, (sbyte*)psz);
        }
    }

    internal static void SetString(ATL.ValueHandle* p, string s)
    {
        fixed (char* psz = s ?? "")
        {
            operatorAssign(p, psz);
        }
    }

    internal static string GetString(ATL.ValueBox* p) => GetString(GetAnsiChars((ATL.NativeChars*)p));

    internal static string GetString(sbyte* psz)
    {
        int n = 0;
        while (psz[n] != 0)
        {
            n++;
        }
        return new string(psz, 0, n, Encoding.UTF8);
    }

    internal static string GetString(ATL.ValueHandle* p) => new string(GetWideChars((ATL.NativeTimeZoneId*)p));

    // collections

    /// <summary>
    /// Makes p a copy of s, element by element (size bytes each), in order.
    /// </summary>
    internal static void CopyNodes(NodeList* p, NodeList* s, int size)
    {
        if (p == s)
        {
            return;
        }
        ClearNodeListChain(p);
        for (NodeList.CNode* node = (NodeList.CNode*)s->pHead; node != null; node = (NodeList.CNode*)node->pNext)
        {
            Buffer.MemoryCopy(&node->Data, &AddTailNode(p, (uint)(8 + size))->Data, size, size);
        }
    }

    internal static void destructor(OrderedListBase* p) => ClearNodeListChain(&p->m_OList);

    internal static void operatorAssign(OrderedListBase* p, OrderedListBase* s) => CopyNodes(&p->m_OList, &s->m_OList, 4);

    internal static void destructor(ValueListBase* p) => ClearNodeListChain(&p->m_OList);

    internal static void operatorAssign(ValueListBase* p, ValueListBase* s) => CopyNodes(&p->m_OList, &s->m_OList, 4);

    internal static void destructor(iCalendar.ComponentListBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void operatorAssign(iCalendar.ComponentListBase* p, iCalendar.ComponentListBase* s) => CopyNodes((NodeList*)p, (NodeList*)s, 4);

    internal static void destructor(iCalendar.ParameterListBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void operatorAssign(iCalendar.ParameterListBase* p, iCalendar.ParameterListBase* s) => CopyNodes((NodeList*)p, (NodeList*)s, 4);

    /// <summary>
    /// The hash of a map key: h * 33 + c over its bytes.
    /// </summary>
    internal static uint HashAnsi(sbyte* key)
    {
        uint hash = 0;
        for (byte* c = (byte*)key; *c != 0; c++)
        {
            hash = hash * 33 + *c;
        }
        return hash;
    }

    private static uint HashWide(char* key)
    {
        uint hash = 0;
        for (char* c = key; *c != '\0'; c++)
        {
            hash = hash * 33 + *c;
        }
        return hash;
    }

    /// <summary>
    /// Adds an entry for hash to a string map (hash table at 4, its size at 8, count at 12, free
    /// entries at 16, blocks at 20, block size at 24; an entry holds its key at 0, value at 4,
    /// next at 8 and hash at 12) and returns it, its key and value empty.
    /// </summary>
    private static int* AddMapEntry(byte* map, uint hash)
    {
        int* table = (int*)*(int*)(map + 4);
        if (table == null)
        {
            uint nSize = *(uint*)(map + 8) != 0 ? *(uint*)(map + 8) : 17u;
            table = (int*)calloc(nSize, 4);
            *(int*)(map + 4) = (int)table;
            *(uint*)(map + 8) = nSize;
        }
        if (*(int*)(map + 16) == 0)
        {
            int nBlock = Math.Max(*(int*)(map + 24), 1);
            int* block = (int*)calloc(1, (uint)(4 + nBlock * 16));
            *block = *(int*)(map + 20);
            *(int*)(map + 20) = (int)block;
            for (int i = 0; i < nBlock; i++)
            {
                int* free = (int*)((byte*)block + 4 + i * 16);
                free[2] = *(int*)(map + 16);
                *(int*)(map + 16) = (int)free;
            }
        }
        int* entry = (int*)*(int*)(map + 16);
        *(int*)(map + 16) = entry[2];
        int* bucket = table + hash % *(uint*)(map + 8);
        entry[0] = 0;
        entry[1] = 0;
        entry[2] = *bucket;
        entry[3] = (int)hash;
        *bucket = (int)entry;
        *(int*)(map + 12) += 1;
        return entry;
    }

    /// <summary>
    /// The value slot of key in an 8-bit string map, added when missing.
    /// </summary>
    internal static void* GetOrAddValue(BlockRecord* p, sbyte* key)
    {
        uint hash = HashAnsi(key);
        int* table = (int*)*(int*)((byte*)p + 4);
        if (table != null)
        {
            for (int* entry = (int*)table[hash % *(uint*)((byte*)p + 8)]; entry != null; entry = (int*)entry[2])
            {
                if ((uint)entry[3] == hash && CompareAnsiString((ATL.ValueBox*)entry, key) == 0)
                {
                    return entry + 1;
                }
            }
        }
        int* added = AddMapEntry((byte*)p, hash);
        ctor((ATL.ValueBox*)added, key);
        return added + 1;
    }

    /// <summary>
    /// The value of key in a wide string map, added empty when missing.
    /// </summary>
    internal static ATL.ValueHandle* GetOrAddValue(ValueMap* p, char* key)
    {
        uint hash = HashWide(key);
        int* table = (int*)*(int*)((byte*)p + 4);
        if (table != null)
        {
            for (int* entry = (int*)table[hash % *(uint*)((byte*)p + 8)]; entry != null; entry = (int*)entry[2])
            {
                if ((uint)entry[3] == hash && CompareWideString((ATL.ValueHandle*)entry, key) == 0)
                {
                    return (ATL.ValueHandle*)(entry + 1);
                }
            }
        }
        int* added = AddMapEntry((byte*)p, hash);
        ctor((ATL.ValueHandle*)added, key);
        return (ATL.ValueHandle*)(added + 1);
    }

    /// <summary>
    /// Empties an 8-bit string map: every key is released, the table and blocks freed.
    /// </summary>
    internal static void RemoveAll(BlockRecord* p)
    {
        int* table = (int*)*(int*)((byte*)p + 4);
        if (table != null)
        {
            for (uint i = 0; i < *(uint*)((byte*)p + 8); i++)
            {
                for (int* entry = (int*)table[i]; entry != null; entry = (int*)entry[2])
                {
                    DestructorH((ATL.ValueBox*)entry);
                }
            }
            free(table);
        }
        *(int*)((byte*)p + 4) = 0;
        *(int*)((byte*)p + 12) = 0;
        *(int*)((byte*)p + 16) = 0;
        FreeDataChain((CPlex*)*(int*)((byte*)p + 20));
        *(int*)((byte*)p + 20) = 0;
    }

    /// <summary>
    /// Exit handlers that RegisterExitCleanup* would schedule for the layer's static objects; this
    /// library keeps no such objects, so there is nothing left to release at exit.
    /// </summary>
    private static void ExitCleanup() { }

    private static void ExitCleanupSecond() { }

    private static void ExitCleanupThird() { }

    private static void ExitHandlerA() { }

    private static void ExitHandlerB() { }

    private static void ExitHandlerC() { }

    private static void ExitHandlerD() { }

    /// <summary>
    /// The managed-construction mark is bookkeeping of the C++/CLI runtime, which this library
    /// does not keep, so there is no mark to clear.
    /// </summary>
    internal static void reset_mctor(void* pClass)
    {
    }

    /// <summary>
    /// Unlinks the node at position and returns it to the list's free chain.
    /// </summary>
    internal static void RemoveNodeAt(NodeList* list, __POSITION* position)
    {
        NodeList.CNode* node = (NodeList.CNode*)position;
        NodeList.CNode* next = (NodeList.CNode*)*(int*)node;
        NodeList.CNode* prev = (NodeList.CNode*)*((int*)node + 1);
        if (prev == null) list->m_pNodeHead = next; else *(int*)prev = (int)next;
        if (next == null) list->m_pNodeTail = prev; else *((int*)next + 1) = (int)prev;
        *(int*)node = (int)list->m_pNodeFree;
        list->m_pNodeFree = node;
        list->m_nCount--;
    }

    internal static void RemoveAll(TodoBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void RemoveAt(TodoBase* p, __POSITION* position) => RemoveNodeAt((NodeList*)p, position);

    internal static void RemoveAll(FreeBusyBase* p) => ClearNodeListChain((NodeList*)p);

    internal static void RemoveAt(FreeBusyBase* p, __POSITION* position) => RemoveNodeAt((NodeList*)p, position);
}
