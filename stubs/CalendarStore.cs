// Stand-in for the mail server's calendar service: which calendars a mailbox has, and the time zone
// ids the time zone repository knows. A mailbox's calendars are the files "<calendar id>.ics" in
// its folder of the mail store; a calendar's version is its file's last write time. The time zone
// ids are the machine's (TimeZoneInfo).
using System;
using System.IO;
using System.Linq;

internal unsafe partial class Module1
{
    /// <summary>
    /// Adds the ids of the mailbox's calendars changed since the version to the list.
    /// </summary>
    internal static bool EnumerateMailboxCalendars(CMailbox* pMailbox, _FILETIME version, CalendarIdList* pIds)
    {
        _tMailbox* h = CMailboxGetMsg(pMailbox);
        if (h == null)
        {
            return Fail(ErrorInvalidHandleState);
        }
        DateTime since = DateTime.FromFileTimeUtc(((long)version.dwHighDateTime << 32) | version.dwLowDateTime);
        foreach (string file in Directory.GetFiles(GetString(&h->m_Path), "*.ics").OrderBy(f => f, StringComparer.Ordinal))
        {
            if (File.GetLastWriteTimeUtc(file) >= since)
            {
                fixed (char* id = Path.GetFileNameWithoutExtension(file))
                {
                    AddCalendarId(pIds, id);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Loads the ids of the machine's time zones into the repository.
    /// </summary>
    internal static void LoadTimeZoneIds(CalendarMgr.CTimeZoneRepository* p)
    {
        foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
        {
            fixed (char* id = zone.Id)
            {
                AddTimeZoneId((TimeZoneIdList*)p, id);
            }
        }
    }

    public static partial void CleanupTimeZoneRepository(CalendarMgr.CTimeZoneRepository* p0) => ClearTimeZoneIds((TimeZoneIdList*)p0);
}
