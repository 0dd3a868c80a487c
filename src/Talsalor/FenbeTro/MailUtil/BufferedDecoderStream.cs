/*
 * Wraps a stream so that data passing through it in either direction is run through an IDecoder.
 * Read pulls encoded bytes from the wrapped stream into m_EncodedBuffer, decodes them into
 * m_DecodedBuffer and copies the result out. Write copies the caller's encoded bytes into
 * m_EncodedBuffer, decodes them and writes the decoded bytes to the wrapped stream. Both
 * directions use the same buffers and cursors. Positioning, length and single-byte calls throw
 * NotSupportedException.
 */
namespace Talsalor.FenbeTro.MailUtil
{
    using System;
    using System.IO;

    //
    // Public class definition
    //
    public class BufferedDecoderStream : Stream
    {
        //
        // Constructor
        //
        public BufferedDecoderStream(Stream stream, IDecoder decoder, int bufferSize)
        {
            // If an allocation throws, for example for a negative bufferSize, the stream is
            // disposed before the exception is rethrown.
            try
            {
                m_Stream = stream;
                m_Decoder = decoder;   
                // The decoded buffer has room for two bytes more than the encoded one: a decoder
                // may produce, besides what it consumes, up to two bytes held from its last call.
                m_DecodedBuffer = new byte[bufferSize + 2]; 
                m_DecodedBufferPosition = 0; 
                m_DecodedBufferAvailable = 0;
                m_EncodedBuffer = new byte[bufferSize]; 
                m_EncodedBufferPosition = 0; 
                m_EncodedBufferAvailable = 0;
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }

        //
        // Public	Stream methods and properties
        //
        public override bool CanRead 
        {
            get { return true; }
        }

        public override bool CanSeek 
        {
            get { return false; }
        }

        public override bool CanWrite 
        {
            get { return true; }
        }

        public override bool CanTimeout
        {
            get { return false; }
        }

        public override long Position 
        {
            get { throw new NotSupportedException("Position is not a supported property."); }
            set { throw new NotSupportedException("Position is not a supported property."); }
        }
 
        public override long Length 
        {
            get { throw new NotSupportedException("Length is not a supported property."); }
        }
 
        public override void SetLength(long value) 
        {
            throw new NotSupportedException("SetLength() is not a supported method.");
        }
 
        public override long Seek(long offset, SeekOrigin origin) 
        {
            throw new NotSupportedException("Seek() is not a supported method.");
        }

        /// <summary>
        /// Only writes decoded bytes still held to the wrapped stream; it does not call Flush on
        /// the wrapped stream itself.
        /// </summary>
        public override void Flush()
        { 
            if (m_DecodedBufferAvailable > 0)
            {
                m_Stream.Write(m_DecodedBuffer, m_DecodedBufferPosition, m_DecodedBufferAvailable);
                m_DecodedBufferPosition = 0;
                m_DecodedBufferAvailable = 0;
            }
        }
 
        public override int Read(byte[] buffer, int offset, int count) 
        {
            int start = offset;
		
            // Each pass first serves decoded bytes already held. It then refills the encoded
            // buffer only when that buffer is empty, and decodes into the start of the decoded
            // buffer.
            while (count > 0)
            {
                int charsAvailable = m_DecodedBufferAvailable;

                if (charsAvailable >= count)
                {
                    // We have enough chars already, so read the data now.

                    Array.Copy(m_DecodedBuffer, m_DecodedBufferPosition, buffer, offset, count);
                    m_DecodedBufferPosition += count;
                    m_DecodedBufferAvailable -= count;

                    // With 4 bytes copied on an earlier pass and 6 still wanted, offset - start is
                    // 4 and this returns 10.
                    return (offset - start) + count;
                }

                // Otherswise read what we can first if we have some
                if (charsAvailable > 0)
                {
                    Array.Copy(m_DecodedBuffer, m_DecodedBufferPosition, buffer, 
                        offset, charsAvailable);
                    // count and offset advance by the bytes just copied, after which the decoded
                    // buffer counts as empty.
                    count -= m_DecodedBufferAvailable;
                    offset += m_DecodedBufferAvailable;
                    m_DecodedBufferPosition = 0;
                    m_DecodedBufferAvailable = 0;
                }

                if (m_EncodedBufferAvailable <= 0)
                {
                    // See if we have something we can decode
                    m_EncodedBufferPosition = 0; 
                    // A return of 0 from the wrapped stream marks its end, and the loop stops with
                    // whatever was copied so far.
                    m_EncodedBufferAvailable = m_Stream.Read(m_EncodedBuffer, 0, m_EncodedBuffer.Length);

                    // Leave the loop if the decoder cannot decode anymore
                    if (m_EncodedBufferAvailable == 0)
                        break;
                }

                // Try to decode data and check how much we get back
                m_DecodedBufferPosition = 0; 
                // The decoder advances m_EncodedBufferPosition and shrinks
                // m_EncodedBufferAvailable through ref, so encoded bytes it leaves are decoded on
                // a later pass before any new read.
                int decodedBytes = m_Decoder.GetBytes(m_EncodedBuffer, ref m_EncodedBufferPosition, 
                    ref m_EncodedBufferAvailable, m_DecodedBuffer, 0);
                // A pass that decodes nothing ends the call only if bytes were already copied.
                // Otherwise the loop reads more input rather than return 0, which callers take as
                // end of stream.
                m_DecodedBufferAvailable = decodedBytes;

                // Ensure we terminate cleanly if we don't decode bytes
                if (decodedBytes == 0 && (offset - start) > 0)
                    break;
            }

            // Fewer than count bytes come back when the wrapped stream ends, or when a decode pass
            // yields nothing after some bytes were copied.
            return offset - start;
        }
 
        public override void Write(byte[] buffer, int offset, int count) 
        {
		
            // Input is handled in chunks of at most the encoded buffer's length; with a 1024-byte
            // buffer, 2500 bytes go through as 1024, 1024 and 452.
            while (count > 0)
            {
                // First write the existing buffered data
                int charsAvailable = m_DecodedBufferAvailable;
                if (charsAvailable > 0)
                {
                    m_Stream.Write(m_DecodedBuffer, m_DecodedBufferPosition, charsAvailable);
                    m_DecodedBufferPosition = 0;
                    m_DecodedBufferAvailable = 0;
                }

                if (m_EncodedBufferAvailable <= 0)
                {
                    m_EncodedBufferPosition  = 0;
                    byte[] encodedBuffer     = m_EncodedBuffer;
                    int    availableCapacity = encodedBuffer.Length;
                    if (availableCapacity >= count)
                    {
                        // There's enough space for everything
                        Array.Copy(buffer, offset, encodedBuffer, 0, count);
                        offset                  += (count);
                        m_EncodedBufferAvailable     += count;
                        count                   = 0;
                    }
                    else
                    {
                        // We can only use some of the buffers we're given.
                        Array.Copy(buffer, offset, encodedBuffer, 0, availableCapacity);
                        int used                 = m_EncodedBuffer.Length;
                        offset                  += used;
                        count                   -= used;
                        m_EncodedBufferAvailable     += used;
                    }
                }
					
                // Decode as much as we can from the buffer

                m_DecodedBufferAvailable     = m_Decoder.GetBytes(m_EncodedBuffer, 
                    ref m_EncodedBufferPosition, 
                    ref m_EncodedBufferAvailable,
                    m_DecodedBuffer, 
                    m_DecodedBufferPosition);

                // reset position indicators
                m_EncodedBufferPosition = 0;
                // Base64Decoder, DotStuffDecoder and QuotedPrintableDecoder each consume a whole
                // chunk and keep any partial sequence in their own state, so the encoded buffer is
                // marked empty for the next chunk.
                m_EncodedBufferAvailable     = 0;
            }

            // Make sure the last section of data is written here
            int remainingAvailable = m_DecodedBufferAvailable;
            // Writes the last chunk's output, since the loop writes a pass's output only at the
            // start of the following pass.
            if (remainingAvailable > 0)
            {
                m_Stream.Write(m_DecodedBuffer, m_DecodedBufferPosition, remainingAvailable);
                m_DecodedBufferPosition = 0;
                m_DecodedBufferAvailable = 0;
            }
        }
 
        public override int ReadByte() 
        {
            throw new NotSupportedException("ReadByte() is not a supported method.");
        }

        public override void WriteByte(byte value) 
        {
            throw new NotSupportedException("WriteByte() is not a supported method.");
        }

        //
        // Private member data
        //
        private Stream		m_Stream;
        private IDecoder		m_Decoder;
		
        /// <summary>
        /// Decoded output with a read cursor and a count of bytes still pending, shared by Read,
        /// Write and Flush.
        /// </summary>
        private byte[]		m_DecodedBuffer;
        private int			m_DecodedBufferPosition;
        private int			m_DecodedBufferAvailable;
		
        /// <summary>
        /// Encoded input with a cursor and a count that the decoder updates through ref.
        /// </summary>
        private byte[]		m_EncodedBuffer;
        private int			m_EncodedBufferPosition;
        private int			m_EncodedBufferAvailable;
    }
}
