/*
 * Decodes quoted-printable data that may arrive in chunks. Plain bytes are copied, and '=' with
 * two hex digits becomes one byte. '=' followed by optional spaces or tabs and then CR LF is a
 * soft line break that yields nothing. When a chunk ends inside a sequence, GetBytes stores its
 * bytes in m_UnusedBytes and sets m_State, and the next call finishes it through FillBuffer and
 * DecodeBuffer before decoding the rest. A malformed sequence throws in strict mode; otherwise it
 * passes through as '=' plus the two bytes that follow.
 */
namespace Talsalor.FenbeTro.MailUtil
{
    using System;

    public class QuotedPrintableDecoder : IDecoder
    {
        /// <summary>
        /// QUOTED holds an '=' and up to two bytes after it; TRANSPORTPADDING holds up to two bytes
        /// that follow '=' and any whitespace; NONE holds nothing.
        /// </summary>
        private enum DecodingState
        {
            NONE             = 0,
            TRANSPORTPADDING = 1,
            QUOTED           = 2
        }

        private static int      BUFFERSIZE = 3;

        /// <summary>
        /// In QUOTED, slot 0 is the '=' and slots 1 and 2 the bytes after it; in TRANSPORTPADDING,
        /// slots 0 and 1 hold the bytes after the whitespace. m_UnusedIndex counts the filled
        /// slots.
        /// </summary>
        private byte[]		m_UnusedBytes;
        private uint		m_UnusedIndex;
        private DecodingState	m_State;
        /// <summary>
        /// Strict mode rejects lowercase hex digits and throws on malformed '=' sequences instead
        /// of passing them through.
        /// </summary>
        private bool		m_StrictMode;

        /// <summary>
        /// Tops up m_UnusedBytes from new input for the pending state and returns how many input
        /// bytes it consumed, skipped whitespace included; with no pending state or no input it
        /// returns 0.
        /// </summary>
        private int FillBuffer(byte[] bytes, int index, int count)
        {
            // Fill the buffer with the contents of data passed in if the "decoding state" requires it..
            if (m_State != DecodingState.NONE && count > 0)
            {
                int currentIndex = index;

                switch (m_State)
                {
                    case DecodingState.TRANSPORTPADDING:
                    {
                        // See how much data we've got

                        uint usedBytes = m_UnusedIndex;

                        // With nothing held, spaces and tabs are skipped before storing. Input
                        // made only of whitespace is consumed, nothing is stored, and the state
                        // stays pending for the next call.
                        if (usedBytes == 0)
                        {
                            // Read all empty bytes first
                            while (count > 0)
                            {
                                byte theChar = bytes[index];
                                if (theChar != Consts.TAB && theChar != Consts.SPACE) break;
                                ++index;
                                --count;
                            }

                            if (count >= 2)
                            {
                                m_UnusedBytes[0]  = bytes[index];
                                // The pre-increment stores the second byte in slot 1 and leaves
                                // m_UnusedIndex at 1, so after the next line it is 2 and two bytes
                                // have been consumed.
                                m_UnusedBytes[++m_UnusedIndex]  = bytes[++index];

                                ++m_UnusedIndex;
                                ++index;
                            }
                            else if (count == 1)
                            {
                                m_UnusedBytes[0] = bytes[index];

                                ++m_UnusedIndex;
                                ++index;
                            }
                        }
                        else if (usedBytes == 1)
                        {
                            // With one byte held, one more completes the pair; with two held,
                            // nothing is consumed and DecodeBuffer must resolve them.
                            m_UnusedBytes[1] = bytes[index];;

                            ++m_UnusedIndex;
                            ++index;
                        }
			
                        break;
                    }
				
                    case DecodingState.QUOTED :
                    {
                        // Appends until three slots are filled; with three already held it
                        // consumes nothing.
                        if (m_UnusedIndex < 3)
                        {
                            while (count > 0)
                            {
                                m_UnusedBytes[m_UnusedIndex] = bytes[index];

                                ++m_UnusedIndex;
                                ++index;
                                --count;

                                if (m_UnusedIndex >= 3) break;
                            }
                        }

                        break;
                    }
                }

                return index - currentIndex;
            }

            return 0;
        }

        /// <summary>
        /// Resolves the held bytes for the pending state and writes any output at bytes[index]. It
        /// returns the output length: 0 while more input is needed, at most 3 otherwise.
        /// </summary>
        private int DecodeBuffer(byte[] bytes, int index)
        {
            switch (m_State)
            {
                case DecodingState.NONE : 
                    return 0;

                case DecodingState.QUOTED :
                {
                    if (m_UnusedIndex < 3)
                        return 0;

                    // Check to see if we've got a line-separator	
                    byte    firstByte      = m_UnusedBytes[1];
                    byte    secondByte     = m_UnusedBytes[2];

                    // '=' CR LF is a soft line break, dropped with no output.
                    if (firstByte == Consts.CR && secondByte == Consts.LF)
                    {
                        m_UnusedIndex = 0;
                        m_State = DecodingState.NONE;
                        return 0;
                    }

                    // Otherwise decode it.
                    int    firstValue     = HexToAscii(firstByte);
                    byte   byteValue      = m_UnusedBytes[2];
                    int    secondValue    = HexToAscii(byteValue);

                    if (firstValue >= 0 && secondValue >= 0)
                    {
                        // For a held '=3D' the values 3 and 13 give byte 61.
                        bytes[index] = (byte)((firstValue << 4) | secondValue);
                        m_UnusedIndex = 0;
                        m_State = DecodingState.NONE;
                        return 1;
                    }
					
                    // else it's invalid, so break to the next state and
                    // fall through.
                    if (firstByte != Consts.TAB && firstByte != Consts.SPACE)
                    {
                        // A failed pair is handed on to TRANSPORTPADDING. A non-whitespace first
                        // byte keeps both bytes. A whitespace first byte keeps only the second, if
                        // that one is not whitespace. Two whitespace bytes are dropped so
                        // FillBuffer can skip more.
                        m_UnusedBytes[0] = firstByte;
                        m_UnusedBytes[1] = m_UnusedBytes[2];
					
                        m_UnusedIndex = 2;
                    }
                    else if (byteValue != Consts.TAB && byteValue != Consts.SPACE)
                    {
                        m_UnusedIndex = 1;
                        m_UnusedBytes[0] = m_UnusedBytes[2];
                    }	
                    else
                    {
                        // Just throw away the bytes...
                        m_UnusedIndex = 0;
                    }

                    // Use "fall through" to the next case...
                    m_State = DecodingState.TRANSPORTPADDING;
                    // With one byte kept, TRANSPORTPADDING returns 0 and waits for a second, so
                    // '=', space, CR waits and drops the soft break once LF arrives.
                    goto case DecodingState.TRANSPORTPADDING;
                }
			
                case DecodingState.TRANSPORTPADDING :
                {
                    const byte S3 = (byte)(0x0d);
                    const byte S4 = (byte)(0x0a);

                    // Need at least 2 bytes
                    if (m_UnusedIndex < 2)
                        return 0;					

                    // Don't whinge about it, just decode it.
                    byte[] unusedBytes = m_UnusedBytes;

                    // Get the current
                    byte b1 = unusedBytes[0];
                    byte b2 = unusedBytes[1];

                    // After '=' and any whitespace, CR LF ends a soft line break and yields
                    // nothing.
                    if (b1 == S3 && b2 == S4)
                    {
                        // We don't do anything with them, they're useless, just clear the buffer
                        m_UnusedIndex = 0;
                        m_State = DecodingState.NONE;
                    }
                    else
                    {
                        // I know, normally we should throw an exception, but let's be nice..
                        if (m_StrictMode)
                            throw new ApplicationException(string.Format(
                                "Illegal characters 0x{0:X} and 0x{1:X} following transport-padding.", b1, unusedBytes[1]));
						
                        // Otherwise we'll forget the transport padding and treat as normal, with
                        // the '=' kept as it is when the sequence comes in one buffer...
                        bytes[index] = (byte)'=';
                        // In lenient mode a held 'G1' gives '=', 'G', '1', so bytes needs room for
                        // three from index; whitespace skipped after the '=' is not written back.
                        bytes[index + 1] = b1;
                        bytes[index + 2] = m_UnusedBytes[1];

                        m_UnusedIndex = 0;
                        m_State = DecodingState.NONE;
                        return 3;
                    }
                    break;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns a hex digit's value, 0 to 15, or -1 for anything else; lowercase counts only
        /// outside strict mode, so 'c' gives 12 leniently and -1 strictly.
        /// </summary>
        private int HexToAscii(byte ch)
        {
            if (ch >= (byte)'0' && ch <= (byte)'9')
                return ch - '0';

            if (ch >= (byte)'A' && ch <= (byte)'F')
                return ch - 'A' + 10;

            if (!m_StrictMode && (ch >= (byte)'a' && ch <= (byte)'f'))
                return ch - 'a' + 10;

            return -1;
        }

        public QuotedPrintableDecoder(bool strictMode)
        {
            m_UnusedBytes = new byte[3];
            m_UnusedIndex = 0;

            m_StrictMode = strictMode;
            m_State      = DecodingState.NONE;
        }

        /// <summary>
        /// Defaults to lenient mode.
        /// </summary>
        public QuotedPrintableDecoder()
        {
            m_UnusedBytes = new byte[3];
            m_UnusedIndex = 0;
            m_StrictMode = false;
            m_State = DecodingState.NONE;
        }

        //
        // Implementation of interface methods
        //
  
        //   
        // See IDecoder::GetByteCount
        //
        public virtual int GetByteCount(byte[] bytes, int index, int count)
        {
            throw new NotImplementedException("QuotedPrintableDecoder::GetByteCount not implemented.");
        }
			
        //
        // See IDecoder::GetBytes
        //
        public virtual int GetBytes(byte[] encodedBytes, ref int encodedIndex, ref int encodedCount, 
            byte[] decodedBytes, int decodedIndex)
        {		
            // encodedIndex and encodedCount are advanced through ref. Unless an exception is
            // thrown, the input is fully consumed on return, with any cut-off sequence kept in
            // m_UnusedBytes.
            int originalDecodedIndex = decodedIndex;

            // First fill the remainder of the buffer, until the held bytes are resolved...
            while (m_State != DecodingState.NONE && encodedCount > 0)
            {
                // A chunk ending in 'ab=4' emits 'ab' and holds '=4'; if the next chunk starts
                // with '1', it completes '=41' here and yields byte 65 before the rest is decoded.
                int bufferedCount = FillBuffer(encodedBytes, encodedIndex, encodedCount);

                encodedIndex += bufferedCount;
                encodedCount -= bufferedCount;
			
                // DecodeBuffer can move QUOTED to TRANSPORTPADDING without output, so the loop
                // keeps filling until the state returns to NONE or the input runs out.
                decodedIndex += DecodeBuffer(decodedBytes, decodedIndex);
            }

            // Decode the bytes we've got...
            if (encodedCount > 0)
            {	
                for ( ; encodedCount > 0; )
                {
                    // Each loop pass starts from plain-text state, as held bytes are resolved
                    // above; only the exits below leave a pending state.
                    m_State = DecodingState.NONE;

                    int usedByte = encodedIndex;
                    byte theByte = encodedBytes[usedByte];

                    if (theByte == '=')
                    {
                        // There are at least 2 characters until the end of the buffer, so we
                        // can attempt to decode it.

                        if (encodedCount >= 3)
                        {
                            encodedIndex = usedByte+1;
                            --encodedCount;
                            // Try and decode the bytes as this is what we expect...
                            int tempEncodedCount = encodedCount;

                            usedByte                      = encodedIndex;
                            byte     byteValue      = encodedBytes[usedByte];
                            int      firstValue     = HexToAscii(byteValue);
                            byteValue               = encodedBytes[usedByte + 1];
                            int      secondValue    = HexToAscii(byteValue);

                            // A failed hex pair makes this either a soft line break with trailing
                            // whitespace or a malformed sequence.
                            if (firstValue >= 0 && secondValue >= 0)
                            {
                                decodedBytes[decodedIndex] = (byte)((firstValue << 4) | secondValue);
                                decodedIndex += 1;
                                encodedIndex += 2;
                                encodedCount -= 2;
                                // Don't update state as we're still in NONE
                            }
                            else
                            {	
                                // Eat up as much spaces and tabs as we can....
                                for(; tempEncodedCount > 0; )
                                {
                                    // tempEncodedCount tracks the bytes left after the whitespace
                                    // skipped so far.
                                    usedByte = encodedIndex;
                                    if (encodedBytes[usedByte] != Consts.TAB && encodedBytes[usedByte] != Consts.SPACE) break;
                                    encodedIndex = usedByte + 1;
                                    --encodedCount;
                                    tempEncodedCount = encodedCount;
                                }

                                // With fewer than two bytes after the whitespace, the remaining
                                // byte, if any, is held, and TRANSPORTPADDING finishes the check
                                // on the next call.
                                if (tempEncodedCount < 2)
                                {
                                    // Store this partial value
                                    m_UnusedIndex = 0;

                                    // At the end of the line
                                    while (encodedCount > 0)
                                    {
                                        m_UnusedBytes[m_UnusedIndex] = encodedBytes[encodedIndex];

                                        ++m_UnusedIndex;
                                        ++encodedIndex;
                                        --encodedCount;
                                    }

                                    m_State = DecodingState.TRANSPORTPADDING;
						
                                    // Because of endcoding we need to exit here
                                    break;
                                }
                                else
                                {
                                    usedByte = encodedIndex;
                                    // Reading usedByte+1 stays in range because at least two bytes
                                    // remain here.
                                    if (encodedBytes[usedByte] == Consts.CR && encodedBytes[usedByte+1] == Consts.LF)
                                    {
                                        encodedIndex  = usedByte + 2;
                                        encodedCount -= 2;
                                        // Don't update state as we're still in NONE
                                    }
                                    else
                                    {
                                        // Lenient input '=ZQ' emits '=', 'Z', 'Q'; '= ZQ' emits
                                        // the same, because the skipped space is not written.
                                        if (m_StrictMode)
                                        {
                                            throw new ApplicationException(string.Format(
                                                "Illegal characters 0x{0:X} and 0x{1:X} following = at index {2}",
                                                encodedBytes[usedByte], encodedBytes[usedByte + 1], usedByte));
                                        }

                                        // Otherwise we'll forget the '=' sign and treat as normal...
                                        decodedBytes[decodedIndex] = (byte)'=';
                                        ++decodedIndex;
                                        decodedBytes[decodedIndex] = encodedBytes[encodedIndex];
                                        ++decodedIndex;
                                        ++encodedIndex;
                                        int    nextChar        = encodedIndex;
                                        decodedBytes[decodedIndex] = encodedBytes[nextChar];
                                        ++decodedIndex;
                                        ++encodedIndex;
                                        encodedCount -= 2;

                                        // Don't update state as we're still in NONE
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Store this partial value
                            m_UnusedIndex = 0;

                            // At the end of the line
                            while (encodedCount > 0)
                            {
                                m_UnusedBytes[m_UnusedIndex] = encodedBytes[encodedIndex];

                                ++m_UnusedIndex;
                                ++encodedIndex;
                                --encodedCount;
                            }

                            // QUOTED makes the next call top the held '=' up to three bytes before
                            // decoding anything else.
                            m_State = DecodingState.QUOTED;
						
                            // Because of endcoding we need to exit here
                            break;
                        }
                    }
                    else
                    {
                        // Just copy the character
                        decodedBytes[decodedIndex] = theByte;
					
                        ++decodedIndex;
                        ++encodedIndex;
                        --encodedCount;
                    }
                }
            }

            // Output can exceed this call's input by two bytes, when '=' and a byte held from the
            // previous call fall back to three literal bytes.
            return decodedIndex - originalDecodedIndex;
        }
			
        //
        // See IDecoder::Reset
        //
        public virtual void Reset()
        {
            // Discards held bytes and any pending sequence; the strict-mode setting is kept.
            m_UnusedIndex = 0;
            m_State       = DecodingState.NONE;
        }

        /// <summary>
        /// Can be changed between calls; it affects hex-digit parsing and error handling from the
        /// next byte decoded.
        /// </summary>
        public bool StrictMode
        {
            get { return m_StrictMode; }
            set { m_StrictMode = value; }
        }
    }
}
