// Makes a small mail store in a temporary folder (a domain, two mailboxes, an Inbox with two
// messages), lists the domain's mailboxes and alice's messages, and prints the Base64 body of one.
using System;
using System.IO;
using System.Text;
using Talsalor.FenbeTro;
using Talsalor.FenbeTro.MailFolderManager;
using Talsalor.FenbeTro.MailServerManager;
using Talsalor.FenbeTro.MailUtil;

/// <summary>
/// Sets MAIL_STORE before Managers.Init, then opens objects in a chain: the server first, the owner
/// on the server, the folder on the owner, and the message on the folder. Each enumerator is
/// disposed before the next step, the using blocks close everything in reverse, and Managers.Term
/// runs only after the server is disposed.
/// </summary>
class Program
{
    static void Main()
    {
        string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string inbox = Path.Combine(store, "example.com", "alice", "Inbox");
        Directory.CreateDirectory(inbox);
        Directory.CreateDirectory(Path.Combine(store, "example.com", "bob"));
        File.WriteAllText(Path.Combine(inbox, "1.eml"), "Subject: Hello\r\n\r\nHi Alice!\r\n");
        // The body is the Base64 form of a UTF-8 sentence, so decoding it below should print the
        // sentence back.
        File.WriteAllText(Path.Combine(inbox, "2.eml"), "Subject: Notes\r\nContent-Transfer-Encoding: base64\r\n\r\n"
            + Convert.ToBase64String(Encoding.UTF8.GetBytes("Lunch at noon, in the garden.")) + "\r\n");
        Environment.SetEnvironmentVariable("MAIL_STORE", store);
        Managers.Init();

        using (var server = new MailServer())
        {
            server.Open();
            using (var mailboxes = new MailboxEnumerator(server, "example.com"))
            {
                while (mailboxes.MoveNext())
                {
                    Console.WriteLine("mailbox: " + mailboxes.Current);
                }
            }

            using (var owner = new MailOwner())
            using (var folder = new MailFolder())
            using (var message = new MailMessage())
            {
                owner.Open(server, "alice", "example.com");
                folder.Open(owner, "Inbox");
                using (var messages = new MailMessageEnumerator(folder, 0))
                {
                    while (messages.MoveNext())
                    {
                        Console.WriteLine("message: " + messages.Current);
                    }
                }

                message.Open(folder, "2");
                MessageStructure structure = message.Structure;
                var text = new MemoryStream();
                var decoder = new BufferedDecoderStream(text, new Base64Decoder(), 4096);
                // Reading starts at HeaderSize, so only the body passes through the Base64 decoder
                // into text.
                message.Read(structure.HeaderSize, structure.BodySize, decoder);
                // Flush pushes any output the decoder still holds into text, so the body is
                // complete before ToArray reads it.
                decoder.Flush();
                Console.WriteLine("body: " + Encoding.UTF8.GetString(text.ToArray()));
            }
        }
        Managers.Term();
        Directory.Delete(store, true);
    }
}
