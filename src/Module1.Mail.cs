/// <summary>
/// The mail classes' members under the names the managed classes call.
/// </summary>
internal unsafe partial class Module1
{
    internal static void CMailboxDestructor(CMailbox* p) => CMailboxReset(p);

    internal static void evo(CMailOwner* p) => DestructMailOwner(p);

    internal static void eun(CMailOwner* p) => CleanupMailOwner(p);

    internal static void eup(CMailFolderEnumeration* p) => DestructMailFolderEnumeration(p);

    internal static void eum(CMailFolder* p) => CleanupMailFolder(p);

    internal static void euf(CMailMessage* p) => CleanupMailMessage(p);

    internal static bool eva(CMailMessage* p, CMailFolder* folder, uint uid, uint flags)
    {
        ATL.ValueBox id = default;
        SetString(&id, uid.ToString());
        bool result = OpenMailMessage(p, folder, ern((ATL.NativeChars*)&id), flags);
        etf(&id);
        return result;
    }

    internal static void evz(CFunctionDebugging* p) => DestructFunctionDebugging(p);

    /// <summary>
    /// Takes the name a Next call put in the box into current; false once there are no more
    /// (error 259), any other failure raised.
    /// </summary>
    internal static bool TakeName(bool found, ATL.ValueBox* name, string source, ref string current)
    {
        if (!found)
        {
            uint error = GetLastError();
            if (error != 259)
            {
                throw new Talsalor.FenbeTro.UnmanagedApiException(source, error);
            }
            return false;
        }
        current = GetString(name);
        etf(name);
        return true;
    }
}
