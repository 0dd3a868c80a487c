/// <summary>
/// The mail classes' members under the names the managed classes call.
/// </summary>
internal unsafe partial class Module1
{
    internal static void CMailboxDestructor(CMailbox* p) => CMailboxReset(p);

    internal static bool OpenMailMessage(CMailMessage* p, CMailFolder* folder, uint uid, uint flags)
    {
        ATL.ValueBox id = default;
        SetString(&id, uid.ToString());
        bool result = OpenMailMessage(p, folder, GetAnsiChars((ATL.NativeChars*)&id), flags);
        DestructorH(&id);
        return result;
    }

    /// <summary>
    /// Takes the name a Next call put in the box into current; false once there are no more
    /// (error 259), any other failure raised.
    /// </summary>
    internal static bool TakeName(bool found, ATL.ValueBox* name, string source, ref string current)
    {
        if (!found)
        {
            uint error = GetLastError();
            if (error != ErrorNoMoreItems)
            {
                throw new Talsalor.FenbeTro.UnmanagedApiException(source, error);
            }
            return false;
        }
        current = GetString(name);
        DestructorH(name);
        return true;
    }
}
