// Stand-in for the mail server's native API: a small mail store on disk. The root folder is the
// environment variable MAIL_STORE; it holds server.properties, a folder per domain, in it a folder
// per mailbox (with mailbox.properties), in that a folder per mail folder, and in that a file
// "<uid>.eml" per message ("<uid>.removed" once removed, until expunged). Properties are
// "name=value" lines. A folder is locked by the file "<folder>.lock" beside it. Errors are the
// Win32 codes, set as the last error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

internal unsafe partial class Module1
{
    private const uint ErrorFileNotFound = 2;
    private const uint ErrorPathNotFound = 3;
    private const uint ErrorSharingViolation = 32;
    private const uint ErrorNotLocked = 158;
    private const uint ErrorNoMoreItems = 259;
    private const uint ErrorInvalidHandleState = 1609;
    private const uint ErrorNotEnoughQuota = 0x718;

    private static uint s_startedManagers;
    private static ATL.ValueBox* s_companyName;
    private static ATL.ValueBox* s_productName;

    private static bool Fail(uint error)
    {
        SetLastError(error);
        return false;
    }

    private static Dictionary<string, string> ReadProperties(string file)
    {
        var properties = new Dictionary<string, string>();
        if (File.Exists(file))
        {
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    properties[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
        }
        return properties;
    }

    private static void WriteProperties(string file, Dictionary<string, string> properties)
    {
        File.WriteAllLines(file, properties.Select(p => p.Key + "=" + p.Value));
    }

    private static void WriteProperty(string file, string name, string value)
    {
        Dictionary<string, string> properties = ReadProperties(file);
        properties[name] = value;
        WriteProperties(file, properties);
    }

    /// <summary>
    /// Puts a new handle of the size, its path at 0, into the 4-byte slot in place of the one there.
    /// </summary>
    private static bool PutHandle(void* slot, uint size, string path)
    {
        DropHandle(slot);
        ATL.ValueBox* h = (ATL.ValueBox*)calloc(1, size);
        SetString(h, path);
        *(int*)slot = (int)h;
        return true;
    }

    /// <summary>
    /// Frees the handle in the 4-byte slot, if any, and empties the slot.
    /// </summary>
    private static void DropHandle(void* slot)
    {
        ATL.ValueBox* h = (ATL.ValueBox*)*(int*)slot;
        if (h != null)
        {
            DestructorH(h);
            free(h);
            *(int*)slot = 0;
        }
    }

    private static long Number(Dictionary<string, string> properties, string name)
    {
        return properties.TryGetValue(name, out string value) ? long.Parse(value) : 0;
    }

    /// <summary>
    /// The names of the entries changed on or after the version: uids in number order, then the
    /// other names in ordinal order.
    /// </summary>
    private static string[] Entries(string[] paths, _FILETIME* pVersion, Func<string, DateTime> changed, Func<string, string> name)
    {
        long since = *(long*)pVersion;
        return paths.Where(path => changed(path).ToFileTimeUtc() >= since).Select(name)
            .OrderBy(n => uint.TryParse(n, out uint uid) ? uid : uint.MaxValue).ThenBy(n => n, StringComparer.Ordinal).ToArray();
    }

    // managers

    private static bool StartManager(uint bit)
    {
        s_startedManagers |= bit;
        return true;
    }

    private static bool StopManager(uint bit)
    {
        s_startedManagers &= ~bit;
        return true;
    }

    internal static bool InitMailServerManager() => StartManager(1);

    internal static bool TermMailServerManager() => StopManager(1);

    internal static bool InitDomainManager() => StartManager(2);

    internal static bool TermDomainManager() => StopManager(2);

    internal static bool InitMailboxManager() => StartManager(4);

    internal static bool TermMailboxManager() => StopManager(4);

    internal static bool InitMailFolderManager() => StartManager(8);

    internal static bool TermMailFolderManager() => StopManager(8);

    // server

    internal static bool OpenMailServer(CMailServer* p, int flags)
    {
        string root = Environment.GetEnvironmentVariable("MAIL_STORE");
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
        {
            return Fail(ErrorPathNotFound);
        }
        SetString(&p->m_Root, root);
        return true;
    }

    internal static void DestructMailServer(CMailServer* p) => DestructorH(&p->m_Root);

    internal static bool PutMailServerProperty(CMailServer* p, sbyte* family, sbyte* name, uint value)
    {
        if (IsEmpty((ATL.NativeChars*)&p->m_Root))
        {
            return Fail(ErrorInvalidHandleState);
        }
        WriteProperty(Path.Combine(GetString(&p->m_Root), "server.properties"), GetString(family) + "." + GetString(name), value.ToString());
        return true;
    }

    internal static bool IncrementMailServerProperty(CMailServer* p, sbyte* family, sbyte* name, uint value)
    {
        if (IsEmpty((ATL.NativeChars*)&p->m_Root))
        {
            return Fail(ErrorInvalidHandleState);
        }
        string file = Path.Combine(GetString(&p->m_Root), "server.properties"), key = GetString(family) + "." + GetString(name);
        WriteProperty(file, key, ((uint)Number(ReadProperties(file), key) + value).ToString());
        return true;
    }

    private static sbyte* AssemblyText(ref ATL.ValueBox* box, string text)
    {
        if (box == null)
        {
            box = (ATL.ValueBox*)calloc(1, 4);
            SetString(box, text);
        }
        return GetAnsiChars((ATL.NativeChars*)box);
    }

    internal static sbyte* GetMailServerCompanyName() => AssemblyText(ref s_companyName, typeof(Module1).Assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company);

    internal static sbyte* GetMailServerProductName() => AssemblyText(ref s_productName, typeof(Module1).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product);

    /// <summary>
    /// The folder of a domain, or of a mailbox in it; null with the last error set when the
    /// server is not open or the folder does not exist.
    /// </summary>
    private static string StorePath(CMailServer* server, sbyte* domain, sbyte* mailbox)
    {
        if (IsEmpty((ATL.NativeChars*)&server->m_Root))
        {
            Fail(ErrorInvalidHandleState);
            return null;
        }
        string path = Path.Combine(GetString(&server->m_Root), GetString(domain));
        if (mailbox != null)
        {
            path = Path.Combine(path, GetString(mailbox));
        }
        if (!Directory.Exists(path))
        {
            Fail(ErrorPathNotFound);
            return null;
        }
        return path;
    }

    internal static void DestructDomain(CDomain* p) => DestructorH((ATL.ValueBox*)p);

    // mailboxes

    internal static _tMailboxEnum* StartMailboxEnumeration(CMailServer* server, sbyte* domainName)
    {
        string path = StorePath(server, domainName, null);
        if (path == null)
        {
            return null;
        }
        _tMailboxEnum* e = (_tMailboxEnum*)calloc(1, (uint)sizeof(_tMailboxEnum));
        SetString(&e->m_Path, path);
        return e;
    }

    internal static bool GetNextMailbox(_tMailboxEnum* e, ATL.ValueBox* pName)
    {
        _FILETIME all = default;
        string[] names = Entries(Directory.GetDirectories(GetString(&e->m_Path)), &all, Directory.GetLastWriteTimeUtc, Path.GetFileName);
        if (e->m_nIndex >= names.Length)
        {
            return Fail(ErrorNoMoreItems);
        }
        SetString(pName, names[e->m_nIndex++]);
        return true;
    }

    internal static int CloseMailboxEnumeration(_tMailboxEnum* e)
    {
        DestructorH(&e->m_Path);
        free(e);
        return 1;
    }

    internal static bool CMailboxOpen(CMailbox* p, CMailServer* server, sbyte* mailboxName, sbyte* domainName)
    {
        string path = StorePath(server, domainName, mailboxName);
        return path != null && PutHandle(p, (uint)sizeof(_tMailbox), path);
    }

    internal static _tMailbox* CMailboxGetMsg(CMailbox* p) => (_tMailbox*)*(int*)p;

    internal static void CMailboxReset(CMailbox* p) => DropHandle(p);

    internal static bool CMailboxSetUInt(CMailbox* p, sbyte* name, uint value)
    {
        _tMailbox* h = CMailboxGetMsg(p);
        if (h == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        WriteProperty(Path.Combine(GetString(&h->m_Path), "mailbox.properties"), GetString(name), value.ToString());
        return true;
    }

    /// <summary>
    /// Adds to the mailbox's Size and Messages; growing past its SizeLimit (0: none) is refused
    /// with 0x718 unless unconditional. Answers 1 on success.
    /// </summary>
    internal static int ChangeMailboxSizeByHandle(_tMailbox* h, int deltaSize, int deltaMessages, int unconditional)
    {
        if (h == null)
        {
            SetLastError(ErrorInvalidHandleState);
            return 0;
        }
        string file = Path.Combine(GetString(&h->m_Path), "mailbox.properties");
        Dictionary<string, string> properties = ReadProperties(file);
        long size = Number(properties, "Size") + deltaSize;
        long limit = Number(properties, "SizeLimit");
        if (unconditional == 0 && deltaSize > 0 && limit != 0 && size > limit)
        {
            SetLastError(ErrorNotEnoughQuota);
            return 0;
        }
        properties["Size"] = size.ToString();
        properties["Messages"] = (Number(properties, "Messages") + deltaMessages).ToString();
        WriteProperties(file, properties);
        return 1;
    }

    // mail owners and their folders

    internal static bool OpenMailOwner(CMailOwner* p, CMailServer* server, sbyte* mailName, sbyte* domain, uint flags)
    {
        string path = StorePath(server, domain, mailName);
        return path != null && PutHandle(p, (uint)sizeof(CMailOwnerImpl), path);
    }

    internal static void ReleaseMailOwner(CMailOwner* p) => DropHandle(p);

    internal static void DestructMailOwner(CMailOwner* p) => ReleaseMailOwner(p);

    internal static CMailFolderEnumeration* StartFolderEnumeration(CMailOwner* owner, uint flags, _FILETIME version)
    {
        CMailOwnerImpl* impl = GetMailOwnerImpl(owner);
        if (impl == null)
        {
            SetLastError(ErrorInvalidHandleState);
            return null;
        }
        CMailFolderEnumeration* e = (CMailFolderEnumeration*)calloc(1, (uint)sizeof(CMailFolderEnumeration));
        SetString(&e->m_Path, GetString(&impl->m_Path));
        e->m_Version = version;
        return e;
    }

    internal static bool GetNextFolder(CMailFolderEnumeration* e, ATL.ValueBox* pName)
    {
        string[] names = Entries(Directory.GetDirectories(GetString(&e->m_Path)), &e->m_Version, Directory.GetLastWriteTimeUtc, Path.GetFileName);
        if (e->m_nIndex >= names.Length)
        {
            return Fail(ErrorNoMoreItems);
        }
        SetString(pName, names[e->m_nIndex++]);
        return true;
    }

    internal static void DestructMailFolderEnumeration(CMailFolderEnumeration* p) => DestructorH(&p->m_Path);

    // folders

    internal static bool OpenMailFolder(CMailFolder* p, CMailOwner* owner, sbyte* folderName)
    {
        CMailOwnerImpl* ownerImpl = GetMailOwnerImpl(owner);
        if (ownerImpl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        string path = Path.Combine(GetString(&ownerImpl->m_Path), GetString(folderName));
        if (!Directory.Exists(path))
        {
            return Fail(ErrorPathNotFound);
        }
        ReleaseMailFolder(p);
        return PutHandle((byte*)p + 4, (uint)sizeof(CMailFolderImpl), path);
    }

    internal static void ReleaseMailFolder(CMailFolder* p)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl != null && impl->m_nLocks > 0)
        {
            File.Delete(GetString(&impl->m_Path) + ".lock");
        }
        DropHandle((byte*)p + 4);
    }

    /// <summary>
    /// Locks the folder; a folder locked through another object gives 32.
    /// </summary>
    internal static bool LockMailFolder(CMailFolder* p, int flags)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        if (impl->m_nLocks == 0)
        {
            try
            {
                File.Open(GetString(&impl->m_Path) + ".lock", FileMode.CreateNew).Dispose();
            }
            catch (IOException)
            {
                return Fail(ErrorSharingViolation);
            }
        }
        impl->m_nLocks++;
        return true;
    }

    internal static bool UnlockMailFolder(CMailFolder* p, int flags)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        if (impl->m_nLocks == 0)
        {
            return Fail(ErrorNotLocked);
        }
        if (--impl->m_nLocks == 0)
        {
            File.Delete(GetString(&impl->m_Path) + ".lock");
        }
        return true;
    }

    /// <summary>
    /// The folder's version: the time its messages last came or went.
    /// </summary>
    internal static _FILETIME GetMailFolderVersion(CMailFolder* p)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        long version = impl != null ? Directory.GetLastWriteTimeUtc(GetString(&impl->m_Path)).ToFileTimeUtc() : 0;
        return *(_FILETIME*)&version;
    }

    internal static bool RemoveMailFolderMessage(CMailFolder* p, uint uid)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        string file = Path.Combine(GetString(&impl->m_Path), uid + ".eml");
        if (!File.Exists(file))
        {
            return Fail(ErrorFileNotFound);
        }
        File.Move(file, Path.ChangeExtension(file, ".removed"));
        return true;
    }

    /// <summary>
    /// Deletes the removed messages whose uid lies in the range; answers their uids (count in
    /// pCount, the array freed by the caller), or null with the last error set.
    /// </summary>
    internal static uint* ExpungeMailFolder(CMailFolder* p, uint firstUid, uint lastUid, uint* pCount)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            SetLastError(ErrorInvalidHandleState);
            return null;
        }
        var uids = new List<uint>();
        foreach (string file in Directory.GetFiles(GetString(&impl->m_Path), "*.removed"))
        {
            if (uint.TryParse(Path.GetFileNameWithoutExtension(file), out uint uid) && uid >= firstUid && uid <= lastUid)
            {
                File.Delete(file);
                uids.Add(uid);
            }
        }
        uint* result = (uint*)calloc((uint)uids.Count + 1, 4);
        for (int i = 0; i < uids.Count; i++)
        {
            result[i] = uids[i];
        }
        *pCount = (uint)uids.Count;
        return result;
    }

    internal static bool EmptyMailFolder(CMailFolder* p)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        string path = GetString(&impl->m_Path);
        foreach (string file in Directory.GetFiles(path, "*.eml").Concat(Directory.GetFiles(path, "*.removed")))
        {
            File.Delete(file);
        }
        return true;
    }

    /// <summary>
    /// Starts listing the messages changed on or after the version; answers the folder's version.
    /// </summary>
    internal static bool StartMessageEnumeration(CMailFolder* p, uint flags, _FILETIME* pVersion)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        impl->m_EnumVersion = *pVersion;
        impl->m_nEnumIndex = 0;
        *pVersion = GetMailFolderVersion(p);
        return true;
    }

    internal static bool GetNextMessage(CMailFolder* p, ATL.ValueBox* pId)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        string[] ids = Entries(Directory.GetFiles(GetString(&impl->m_Path), "*.eml"), &impl->m_EnumVersion, File.GetLastWriteTimeUtc, Path.GetFileNameWithoutExtension);
        if (impl->m_nEnumIndex >= ids.Length)
        {
            return Fail(ErrorNoMoreItems);
        }
        SetString(pId, ids[impl->m_nEnumIndex++]);
        return true;
    }

    internal static void StopMessageEnumeration(CMailFolder* p)
    {
        CMailFolderImpl* impl = GetMailFolderImpl(p);
        if (impl != null)
        {
            impl->m_nEnumIndex = 0;
        }
    }

    // messages

    internal static bool OpenMailMessage(CMailMessage* p, CMailFolder* folder, sbyte* id, uint flags)
    {
        CMailFolderImpl* folderImpl = GetMailFolderImpl(folder);
        if (folderImpl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        string file = Path.Combine(GetString(&folderImpl->m_Path), GetString(id) + ".eml");
        if (!File.Exists(file))
        {
            return Fail(ErrorFileNotFound);
        }
        return PutHandle((byte*)p + 4, (uint)sizeof(CMailMessageImpl), file);
    }

    internal static void ReleaseMailMessage(CMailMessage* p) => DropHandle((byte*)p + 4);

    internal static bool ReadMailMessage(CMailMessage* p, uint offset, byte* buffer, uint count, uint* pRead)
    {
        CMailMessageImpl* impl = GetMailMessageImpl(p);
        if (impl == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        using (FileStream file = File.OpenRead(GetString(&impl->m_Path)))
        {
            byte[] data = new byte[count];
            file.Position = offset;
            int n = file.Read(data, 0, (int)count);
            Marshal.Copy(data, 0, (IntPtr)buffer, n);
            *pRead = (uint)n;
        }
        return true;
    }

    /// <summary>
    /// The message's header size (up to and with the blank line), body size and count of MIME
    /// parts (1 unless the header names a boundary).
    /// </summary>
    internal static _tMessageStructure* GetMessageStructure(CMailMessage* p)
    {
        CMailMessageImpl* impl = GetMailMessageImpl(p);
        if (impl == null)
        {
            SetLastError(ErrorInvalidHandleState);
            return null;
        }
        string text = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(GetString(&impl->m_Path)));
        int crlf = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        int lf = text.IndexOf("\n\n", StringComparison.Ordinal);
        int header = crlf >= 0 && (lf < 0 || crlf < lf) ? crlf + 4 : lf >= 0 ? lf + 2 : text.Length;
        Match boundary = Regex.Match(text.Substring(0, header), "boundary=\"?([^\";\r\n]+)", RegexOptions.IgnoreCase);
        impl->m_Structure.m_HeaderSize = (uint)header;
        impl->m_Structure.m_BodySize = (uint)(text.Length - header);
        impl->m_Structure.m_PartCount = boundary.Success
            ? (uint)text.Substring(header).Split('\n').Count(line => line.TrimEnd('\r') == "--" + boundary.Groups[1].Value)
            : 1;
        return &impl->m_Structure;
    }

    // event capture

    /// <summary>
    /// Keeps the server's event capture rules in server.properties; empty turns capture off.
    /// </summary>
    internal static bool SetEventCaptureRules(sbyte* rules)
    {
        string root = Environment.GetEnvironmentVariable("MAIL_STORE");
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
        {
            return Fail(ErrorPathNotFound);
        }
        WriteProperty(Path.Combine(root, "server.properties"), "EventCaptureRules", GetString(rules));
        return true;
    }

    internal static void DestructFunctionDebugging(CFunctionDebugging* p)
    {
        DestructorH(GetFunctionPathBuffer(p));
        DestructorH(GetFunctionNameBuffer(p));
    }

    internal static void SetLogRecord(CLogRecord* p, int a, int b, int c)
    {
        *(int*)p = a;
        *(int*)((byte*)p + 4) = b;
        *(int*)((byte*)p + 8) = c;
    }
}
