/*
 * Checks how MailAddress builds its text forms from Comment, Name and Domain, and how it quotes or
 * encodes the comment when needed and splits long encoded comments. It also checks how MailAddress
 * and MailHeader free their native memory when disposed twice. Each test sets the parts through
 * property setters and compares the string properties with fixed expected text.
 */
using System.Text;
using Talsalor.FenbeTro.MailUtil;
using Xunit;

public class AddressTests
{
    [Fact]
    public void AddressMadeByHandWithCommentAndDomain()
    {
        using (var address = new MailAddress { Comment = "John Doe", Name = "john", Domain = "example.com" })
        {
            // With all three parts set to plain ASCII, FullAddress and RawFullAddress agree,
            // Display is the comment alone, and RawAddress leaves the comment out.
            Assert.Equal("John Doe <john@example.com>", address.FullAddress);
            Assert.Equal("John Doe", address.Display);
            Assert.Equal("john@example.com", address.RawAddress);
            Assert.Equal("John Doe <john@example.com>", address.RawFullAddress);
            Assert.True(address.HasComment);
            Assert.True(address.HasDomain);
        }
    }

    [Fact]
    public void EmptyCommentAndDomainLeaveTheBareName()
    {
        using (var address = new MailAddress { Name = "john" })
        {
            Assert.False(address.HasComment);
            Assert.False(address.HasDomain);
            // With no comment and no domain, no angle brackets or @ are added, and Display falls
            // back to the name.
            Assert.Equal("john", address.FullAddress);
            Assert.Equal("john", address.Display);
            Assert.Equal("john", address.RawFullAddress);
        }
    }

    [Fact]
    public void CommentWithSpecialsIsQuoted()
    {
        using (var address = new MailAddress { Comment = "Doe, \"J\"", Name = "j", Domain = "example.org" })
        {
            // The comma forces the whole comment into double quotes, and each inner quote is
            // escaped with a backslash.
            Assert.Equal("\"Doe, \\\"J\\\"\" <j@example.org>", address.FullAddress);
        }
    }

    [Fact]
    public void NonAsciiCommentIsCarriedAsEncodedWordAndReadBackDecoded()
    {
        using (var address = new MailAddress { Comment = "Jürgen Müller", Name = "jürgen", Domain = "example.de" })
        using (var copy = new MailAddress { Comment = address.EncodedComment })
        using (var quoted = new MailAddress { Comment = "=?ISO-8859-1?Q?J=FCrgen_M=FCller?=" })
        {
            Assert.Equal("=?UTF-8?B?SsO8cmdlbiBNw7xsbGVy?=", address.EncodedComment);
            Assert.Equal("=?UTF-8?B?SsO8cmdlbiBNw7xsbGVy?= <jürgen@example.de>", address.RawFullAddress);
            // FullAddress shows the decoded comment while RawFullAddress carries the encoded word;
            // the non-ASCII name part stays as given in both.
            Assert.Equal("Jürgen Müller <jürgen@example.de>", address.FullAddress);
            Assert.Equal("Jürgen Müller", copy.Comment);
            Assert.Equal("Jürgen Müller", quoted.Comment);
        }
    }

    [Fact]
    public void LongCommentIsSplitIntoWordsOfAtMost75Characters()
    {
        // Sixty two-byte UTF-8 characters plus a surrogate pair are more than one encoded word can
        // hold, so the encoded comment must be split on spaces. Reading Comment back equal to the
        // input shows the pair survived the split.
        string comment = new string('ü', 60) + "😀";
        using (var address = new MailAddress { Comment = comment })
        {
            string[] words = address.EncodedComment.Split(' ');
            Assert.True(words.Length > 1);
            Assert.All(words, w => Assert.True(w.Length <= 75));
            Assert.Equal(comment, address.Comment);
        }
    }

    [Fact]
    public unsafe void DisposeFreesTheAddressOnce()
    {
        var address = new MailAddress { Name = "john" };
        // Dispose is called twice. The test then asks the native heap for two 36-byte blocks and
        // expects them at different addresses.
        address.Dispose();
        address.Dispose();
        Assert.NotEqual((long)Module1.malloc(36), (long)Module1.malloc(36));
    }

    [Fact]
    public unsafe void HeaderValueIsReadDecodedAndCarriedEncoded()
    {
        // The header name is passed as a NUL-terminated ASCII byte string, and the value as wide
        // characters pinned for the call.
        fixed (byte* name = Encoding.ASCII.GetBytes("Subject\0"))
        fixed (char* value = "Grüße")
        {
            var header = new MailHeader(Module1.NewMailHeader((sbyte*)name, value));
            Assert.Equal("Grüße", header.Value);
            // The ANSI form of the value is a UTF-8 Base64 encoded word, while Value returns the
            // decoded text.
            Assert.Equal("=?UTF-8?B?R3LDvMOfZQ==?=", new string(Module1.GetHeaderAnsiValue(header.UnWrap())));
            header.Dispose();
            header.Dispose();
        }
    }
}
