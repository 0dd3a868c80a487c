/*
 * Covers three areas. The first is BufferedDecoderStream driven by the Base64, quoted-printable
 * and dot-stuffing decoders, reading and writing. The second is the message and serialization of
 * UnmanagedApiException, and the third is the low-level native string and node-list helpers. The
 * read helper pulls data through a small internal buffer in five-byte chunks, so encoded units
 * straddle buffer and chunk edges. The write helper pushes the whole input at once and reads the
 * output after Flush.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Talsalor.FenbeTro;
using Talsalor.FenbeTro.MailUtil;
using Xunit;
using ParameterRecordList = NativeBlock;
using PointerNodeChain = NativeBlock;

namespace Talsalor.FenbeTro.Interop.Core.Tests
{
    public class DecoderTests
    {
        /// <summary>
        /// Reads in five-byte chunks through an internal buffer of bufferSize bytes (8 by default).
        /// A four-character Base64 group plus CRLF therefore crosses a buffer end during the read.
        /// </summary>
        private static string ReadThrough(IDecoder decoder, string encoded, int bufferSize = 8)
        {
            var inner = new MemoryStream(Encoding.ASCII.GetBytes(encoded));
            var stream = new BufferedDecoderStream(inner, decoder, bufferSize);
            var output = new MemoryStream();
            var chunk = new byte[5];
            int n;
            while ((n = stream.Read(chunk, 0, chunk.Length)) > 0)
            {
                output.Write(chunk, 0, n);
            }
            return Encoding.UTF8.GetString(output.ToArray());
        }

        private static string WriteThrough(IDecoder decoder, string encoded)
        {
            var output = new MemoryStream();
            var stream = new BufferedDecoderStream(output, decoder, 64);
            byte[] bytes = Encoding.ASCII.GetBytes(encoded);
            stream.Write(bytes, 0, bytes.Length);
            // The output is read only after Flush, so anything the stream still holds is included.
            stream.Flush();
            return Encoding.UTF8.GetString(output.ToArray());
        }

        [Fact]
        public void Base64ReadAcrossLineBreaksAndPadding()
        {
            Assert.Equal("Hello World", ReadThrough(new Base64Decoder(), "SGVs\r\nbG8g\r\nV29y\r\nbGQ=\r\n"));
            // A single padded group decodes to two bytes.
            Assert.Equal("Ma", ReadThrough(new Base64Decoder(), "TWE="));
        }

        [Fact]
        public void Base64Write()
        {
            Assert.Equal("Hello World", WriteThrough(new Base64Decoder(), "SGVsbG8g\r\nV29ybGQ="));
        }

        [Fact]
        public void QuotedPrintableSoftBreaksAndHex()
        {
            Assert.Equal("caf\u00e9 au lait", ReadThrough(new QuotedPrintableDecoder(), "caf=C3=A9 au=\r\n lait", 32));
            Assert.Equal("caf\u00e9 au lait", WriteThrough(new QuotedPrintableDecoder(true), "caf=C3=A9 au=\r\n lait"));
            // An '=' followed by trailing spaces before CRLF is a soft break with the spaces
            // dropped, so abc and def join.
            Assert.Equal("abcdef", ReadThrough(new QuotedPrintableDecoder(), "abc=  \r\ndef", 4));
        }

        [Fact]
        public void QuotedPrintableBadInput()
        {
            // The decoder built with true throws on the invalid hex pair, while the one built with
            // false passes '=ZZ' through as literal text when writing and when reading.
            Assert.Throws<ApplicationException>(() => WriteThrough(new QuotedPrintableDecoder(true), "a=ZZb"));
            Assert.Equal("a=ZZb", WriteThrough(new QuotedPrintableDecoder(false), "a=ZZb"));
            Assert.Equal("abc=ZZdef", ReadThrough(new QuotedPrintableDecoder(false), "abc=ZZdef", 4));
        }

        [Fact]
        public void DotStuffedLinesLoseOneDot()
        {
            // A leading '..' loses one dot, but a doubled dot in mid-line stays.
            Assert.Equal("a\r\n.b\r\nc..d\r\n", ReadThrough(new DotStuffDecoder(), "a\r\n..b\r\nc..d\r\n"));
            // With argument 1, lines up to the lone-dot line are unstuffed, the lone dot is kept,
            // and the '..d' after it comes through unchanged.
            Assert.Equal("a\r\n.b\r\n.c\r\n.\r\n..d", ReadThrough(new DotStuffDecoder(1), "a\r\n..b\r\n..c\r\n.\r\n..d"));
            // With the default decoder, a lone-dot line is kept and the text after it is passed
            // on.
            Assert.Equal("abcde\r\n.\r\nxyzwvu", ReadThrough(new DotStuffDecoder(), "abcde\r\n.\r\nxyzwvu"));
        }
    }

    public class UnmanagedApiExceptionTests
    {
        [Fact]
        public void CarriesCodeAndSystemText()
        {
            var e = new UnmanagedApiException("CMailServer::Open", 2u);
            Assert.Equal(2u, e.ErrorCode);
            // ToString joins the code, the operation name and the system message for that code.
            Assert.Equal("Unmanaged API error 2 in CMailServer::Open: The system cannot find the file specified.", e.ToString());
        }

        [Fact]
        public void SerializationRoundTrip()
        {
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            // ToString after the round trip still shows the error code and the operation name, so
            // both survive serialization.
            formatter.Serialize(stream, new UnmanagedApiException("CMailbox::Open", 5u));
            stream.Position = 0;
            var copy = (UnmanagedApiException)formatter.Deserialize(stream);
            Assert.Equal(5u, copy.ErrorCode);
            Assert.Equal("Unmanaged API error 5 in CMailbox::Open: Access is denied.", copy.ToString());
        }
    }

    public unsafe class NativeCoreTests
    {
        [Fact]
        public void StringsKeepNonAsciiText()
        {
            var box = (ATL.ValueBox*)Module1.malloc(4);
            var copy = (ATL.ValueBox*)Module1.malloc(4);
            fixed (byte* p = Encoding.UTF8.GetBytes("Gr\u00fc\u00dfe\0"))
            {
                Module1.ctor(box, (sbyte*)p);
            }
            // The copy is assigned before the source is released. Afterwards the source reads as
            // empty while the copy keeps the text.
            ATL.ValueBox.AssignValue(copy, box);
            ATL.ValueBox.ReleaseValue(box);
            Assert.True(Module1.IsEmpty((ATL.NativeChars*)box));
            Assert.Equal("", new string(Module1.GetAnsiChars((ATL.NativeChars*)box)));
            Assert.Equal("Gr\u00fc\u00dfe", new string(Module1.GetAnsiChars((ATL.NativeChars*)copy)));

            var wide = (ATL.ValueHandle*)Module1.malloc(4);
            var wideCopy = (ATL.ValueHandle*)Module1.malloc(4);
            Module1.ctor(wide);
            Module1.ctor(wideCopy);
            fixed (char* p = "\u65e5\u672c")
            {
                Module1.operatorAssign(wide, p);
            }
            // The same pattern for wide handles: both are constructed empty, the copy is assigned,
            // and then the source is released.
            Module1.operatorAssign(wideCopy, wide);
            ATL.ValueHandle.ReleaseHandle(wide);
            Assert.Equal("\u65e5\u672c", new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)wideCopy)));
            Assert.Equal("", new string(Module1.GetWideChars((ATL.NativeTimeZoneId*)wide)));
        }

        [Fact]
        public void ListAddWalkAndRemove()
        {
            // ParameterRecordList and PointerNodeChain both alias NativeBlock, so this zeroed
            // 28-byte block is passed to helpers typed either way. m_nBlockSize is set to 2 before
            // three nodes are added.
            var list = (PointerNodeChain*)Module1.calloc(1, 28);
            ((NodeList*)list)->m_nBlockSize = 2;
            for (uint i = 1; i <= 3; i++)
            {
                NodeList.CNode* node = Module1.AddTailNode((NodeList*)list, 12);
                *(uint*)((byte*)node + 8) = i * 10;
            }

            var values = new System.Collections.Generic.List<uint>();
            __POSITION* pos = Module1.GetHead(list);
            while (pos != null)
            {
                // GetNextElement returns the current element and moves pos on; after the tail, pos
                // becomes null and the loop ends.
                values.Add(*(uint*)Module1.GetNextElement(list, &pos));
            }
            Assert.Equal(new uint[] { 10, 20, 30 }, values);

            uint twenty = 20;
            // Searching after null starts at the head, and the match is the second node, index 1.
            __POSITION* found = Module1.FindNodeAfter(list, (iCalendar.PointerElement*)&twenty, null);
            Assert.Equal((IntPtr)Module1.GetNodeByIndex(list, 1), (IntPtr)found);
            // Index 3 is past the last of the three nodes and gives null.
            Assert.True(Module1.GetNodeByIndex(list, 3) == null);

            // RemoveAll leaves a count of zero and no head.
            Module1.RemoveAll((ParameterRecordList*)list);
            Assert.Equal(0, Module1.GetCount((ParameterRecordList*)list));
            Assert.True(Module1.GetHead(list) == null);
        }
    }
}
