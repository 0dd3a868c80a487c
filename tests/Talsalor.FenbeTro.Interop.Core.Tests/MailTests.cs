/*
 * Tests the mail-store interop wrappers against a temporary directory tree. The constructor builds
 * example.com/alice with Inbox (two .eml files) and Sent, and an empty bob mailbox. It points
 * MAIL_STORE at the tree, then opens the server, the alice owner and the Inbox folder in that
 * order, since each Open takes the object before it. Dispose releases them in reverse order and
 * deletes the tree. Results are checked through return values, UnmanagedApiException error codes
 * and the properties files written into the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Talsalor.FenbeTro;
using Talsalor.FenbeTro.MailboxManager;
using Talsalor.FenbeTro.MailCmn;
using Talsalor.FenbeTro.MailFolderManager;
using Talsalor.FenbeTro.MailServerManager;
using Talsalor.FenbeTro.MailUtil;
using Xunit;

public unsafe class MailTests : IDisposable
{
    /// <summary>
    /// Enumerators with Version set to Newer skip entries stamped Old (1.eml, Sent); Inbox keeps
    /// the write time from its files being created, so it stays newer.
    /// </summary>
    private static readonly DateTime Old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime Newer = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private readonly string m_Store;
    private readonly string m_Inbox;
    private readonly MailServer m_Server;
    private readonly MailOwner m_Owner;
    private readonly MailFolder m_Folder;

    public MailTests()
    {
        // xUnit builds a new instance per test, so each test gets its own randomly named store and
        // no state is shared.
        m_Store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string alice = Path.Combine(m_Store, "example.com", "alice");
        m_Inbox = Path.Combine(alice, "Inbox");
        Directory.CreateDirectory(m_Inbox);
        Directory.CreateDirectory(Path.Combine(alice, "Sent"));
        Directory.CreateDirectory(Path.Combine(m_Store, "example.com", "bob"));
        // The header "Subject: One\r\n\r\n" is 12+2+2 = 16 bytes and the body "Hello\r\n" is 7,
        // which gives the {16, 7, 1} structure checked later.
        File.WriteAllText(Path.Combine(m_Inbox, "1.eml"), "Subject: One\r\n\r\nHello\r\n");
        // Boundary "b" splits the body into two parts, so the structure test expects PartCount 2.
        File.WriteAllText(Path.Combine(m_Inbox, "2.eml"), "Subject: Two\r\nContent-Type: multipart/mixed; boundary=\"b\"\r\n\r\n--b\r\n\r\nA\r\n--b\r\n\r\nB\r\n--b--\r\n");
        File.SetLastWriteTimeUtc(Path.Combine(m_Inbox, "1.eml"), Old);
        Directory.SetLastWriteTimeUtc(Path.Combine(alice, "Sent"), Old);
        // Must be set before m_Server.Open; ServerOpenFailsWithoutStore changes it before opening
        // its own server.
        Environment.SetEnvironmentVariable("MAIL_STORE", m_Store);
        m_Server = new MailServer();
        m_Server.Open();
        m_Owner = new MailOwner();
        m_Owner.Open(m_Server, "alice", "example.com");
        m_Folder = OpenFolder("Inbox");
    }

    public void Dispose()
    {
        m_Folder.Dispose();
        m_Owner.Dispose();
        m_Server.Dispose();
        Directory.Delete(m_Store, true);
    }

    private MailFolder OpenFolder(string name)
    {
        var folder = new MailFolder();
        folder.Open(m_Owner, name);
        return folder;
    }

    private Mailbox OpenMailbox(string name)
    {
        var mailbox = new Mailbox();
        mailbox.Open(m_Server, name, "example.com");
        return mailbox;
    }

    private static List<string> All(IEnumerator<string> e)
    {
        var items = new List<string>();
        while (e.MoveNext())
        {
            items.Add(e.Current);
        }
        return items;
    }

    /// <summary>
    /// Fails the test unless exactly UnmanagedApiException is thrown, and returns its code so the
    /// test can compare numbers.
    /// </summary>
    private static uint ErrorOf(Action action) => Assert.Throws<UnmanagedApiException>(action).ErrorCode;

    /// <summary>
    /// Pins NUL-terminated ASCII bytes, so the pointer is valid only while action runs and must not
    /// be kept after it returns.
    /// </summary>
    private static void WithName(string name, Action<IntPtr> action)
    {
        fixed (byte* p = Encoding.ASCII.GetBytes(name + "\0"))
        {
            action((IntPtr)p);
        }
    }

    [Fact]
    public void ManagersInitAndTerm()
    {
        Managers.Init();
        Assert.True(Managers.Initialized);
        Managers.Term();
        Assert.False(Managers.Initialized);
    }

    [Fact]
    public void ServerSetsPropertiesAndNamesItsMaker()
    {
        // Nested calls keep both pointers pinned while the property is built; the store writes it
        // as Family.Name=value.
        WithName("Smtp", family => WithName("Port", name => m_Server.SetProperty(new MailServerProperty((sbyte*)family, (sbyte*)name), 25)));
        Assert.Contains("Smtp.Port=25", File.ReadAllLines(Path.Combine(m_Store, "server.properties")));
        // Increment adds to the stored value: 25 + 2 = 27.
        WithName("Smtp", family => WithName("Port", name => m_Server.IncrementProperty(new MailServerProperty((sbyte*)family, (sbyte*)name), 2)));
        Assert.Contains("Smtp.Port=27", File.ReadAllLines(Path.Combine(m_Store, "server.properties")));
        Assert.Equal("Talsalor", MailServer.CompanyName);
        Assert.Equal("FenbeTro", MailServer.ProductName);

        m_Server.Close();
        // A closed server rejects SetProperty with InvalidOperationException instead of an error
        // code.
        Assert.Throws<InvalidOperationException>(() => WithName("Smtp", family => m_Server.SetProperty(new MailServerProperty((sbyte*)family, (sbyte*)family), 1)));
    }

    [Fact]
    public void ServerOpenFailsWithoutStore()
    {
        Environment.SetEnvironmentVariable("MAIL_STORE", Path.Combine(m_Store, "missing"));
        using (var server = new MailServer())
        {
            Assert.Equal(3u, ErrorOf(() => server.Open()));
        }
    }

    [Fact]
    public void MailboxEnumeratorListsDomainMailboxes()
    {
        using (var mailboxes = new MailboxEnumerator(m_Server, "example.com"))
        {
            Assert.Equal(new[] { "alice", "bob" }, All(mailboxes));
            // After Reset the enumerator walks the same two mailboxes again.
            mailboxes.Reset();
            Assert.Equal(2, All(mailboxes).Count);
        }
        // An unknown domain fails on MoveNext rather than in the constructor.
        Assert.Equal(3u, ErrorOf(() => new MailboxEnumerator(m_Server, "example.org").MoveNext()));
    }

    [Fact]
    public void MailboxQuotaRefusesPastLimitUnlessUnconditional()
    {
        using (Mailbox mailbox = OpenMailbox("bob"))
        {
            // With a limit of 100: 80 fits; +30 would make 110 and is refused; the unconditional
            // call accepts it anyway (110); -50 leaves 60. Messages go 1, unchanged, 2, then 1.
            WithName("SizeLimit", name => mailbox.SetProperty(new MailboxProperty((sbyte*)name), 100));
            Assert.True(MailboxQuota.ChangeMailboxSize(mailbox, 80, 1, false));
            Assert.False(MailboxQuota.ChangeMailboxSize(mailbox, 30, 1, false));
            Assert.True(MailboxQuota.ChangeMailboxSize(mailbox, 30, 1, true));
            Assert.True(MailboxQuota.ChangeMailboxSize(mailbox, -50, -1, false));
            string[] properties = File.ReadAllLines(Path.Combine(m_Store, "example.com", "bob", "mailbox.properties"));
            Assert.Contains("Size=60", properties);
            Assert.Contains("Messages=1", properties);

            mailbox.Close();
            Assert.Throws<InvalidOperationException>(() => WithName("SizeLimit", name => mailbox.SetProperty(new MailboxProperty((sbyte*)name), 1)));
        }
        Assert.Equal(3u, ErrorOf(() => OpenMailbox("carol")));
    }

    [Fact]
    public void FolderEnumeratorListsFoldersChangedSinceVersion()
    {
        using (var folders = new MailFolderEnumerator(m_Owner, 0))
        {
            Assert.Equal(new[] { "Inbox", "Sent" }, All(folders));
        }
        // Sent was stamped Old, so only Inbox is newer than Newer.
        using (var folders = new MailFolderEnumerator(m_Owner, 0) { Version = Newer })
        {
            Assert.Equal(new[] { "Inbox" }, All(folders));
        }
        var owner = new MailOwner();
        Assert.Equal(3u, ErrorOf(() => owner.Open(m_Server, "carol", "example.com")));
        // Dispose after a failed Open, repeated, must not throw.
        owner.Dispose();
        owner.Dispose();
        Assert.NotEqual((long)Module1.malloc((uint)sizeof(CMailOwner)), (long)Module1.malloc((uint)sizeof(CMailOwner)));
    }

    [Fact]
    public void FolderLockIsExclusive()
    {
        using (MailFolder other = OpenFolder("Inbox"))
        {
            m_Folder.Lock();
            // While one handle holds the lock, a second handle on the same folder gets 32.
            Assert.Equal(32u, ErrorOf(() => other.Lock()));
            m_Folder.Unlock();
            other.Lock();
            other.Unlock();

            // With the third argument true, the enumerator holds the folder lock after MoveNext
            // until disposed, and other can lock again only after the using block.
            using (var messages = new MailMessageEnumerator(m_Folder, 0, true))
            {
                Assert.True(messages.MoveNext());
                Assert.Equal(32u, ErrorOf(() => other.Lock()));
            }
            other.Lock();
            other.Unlock();
        }
    }

    [Fact]
    public void RemovedMessagesGoOnExpunge()
    {
        var folder = new MailFolder();
        // An unopened folder throws InvalidOperationException instead of an error code.
        Assert.Throws<InvalidOperationException>(() => folder.RemoveMessage(1));
        folder.Dispose();

        // Removal only marks message 1: a second removal returns 2 and enumeration hides it, but
        // the file stays until Expunge.
        m_Folder.RemoveMessage(1);
        Assert.Equal(2u, ErrorOf(() => m_Folder.RemoveMessage(1)));
        using (var messages = new MailMessageEnumerator(m_Folder, 0))
        {
            Assert.Equal(new[] { "2" }, All(messages));
        }
        var expunged = new List<uint>();
        // The expunge call over 0 to 5 reports uid 1 as removed; Empty then deletes the remaining
        // files.
        m_Folder.Expunge(0, 5, expunged);
        Assert.Equal(new uint[] { 1 }, expunged);
        m_Folder.Empty();
        Assert.Empty(Directory.GetFiles(m_Inbox));
        Assert.Equal(3u, ErrorOf(() => OpenFolder("Drafts")));
    }

    [Fact]
    public void MessageEnumeratorListsMessagesChangedSinceVersion()
    {
        using (var messages = new MailMessageEnumerator(m_Folder, 0))
        {
            Assert.Equal(new[] { "1", "2" }, All(messages));
            // After enumeration, Version holds the Inbox directory's last write time.
            Assert.Equal(Directory.GetLastWriteTimeUtc(m_Inbox), messages.Version);
        }
        using (var messages = new MailMessageEnumerator(m_Folder, 0) { Version = Newer })
        {
            Assert.Equal(new[] { "2" }, All(messages));
        }
    }

    [Fact]
    public void MessageReadsRangeAndStructure()
    {
        using (var message = new MailMessage())
        {
            message.Open(m_Folder, 1);
            var stream = new MemoryStream();
            // Offset 16 skips the header; the requested 100 bytes run past the end, so only the 7
            // body bytes arrive.
            message.Read(16, 100, stream, 2);
            Assert.Equal("Hello\r\n", Encoding.ASCII.GetString(stream.ToArray()));
            MessageStructure structure = message.Structure;
            Assert.Equal(new uint[] { 16, 7, 1 }, new[] { structure.HeaderSize, structure.BodySize, structure.PartCount });

            // The same MailMessage can be reopened, here by string id; the missing id 3 gives 2.
            message.Open(m_Folder, "2");
            Assert.Equal(2u, message.Structure.PartCount);
            Assert.Equal(2u, ErrorOf(() => message.Open(m_Folder, 3)));
        }
    }

    [Fact]
    public void TurnOffClearsEventCaptureRules()
    {
        Assert.True(FunctionDebugging.SetEventCaptureRules("mail:*"));
        Assert.True(FunctionDebugging.TurnOff());
        // TurnOff leaves the rule key in server.properties with an empty value.
        Assert.Contains("EventCaptureRules=", File.ReadAllLines(Path.Combine(m_Store, "server.properties")));
    }
}
