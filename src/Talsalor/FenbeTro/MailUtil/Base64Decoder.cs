/*
 * Decodes base64 text incrementally, so input can arrive in chunks that split a four-character
 * group. GetBytes alternates FillBuffer and DecodeBuffer. FillBuffer gathers decodable characters
 * and '=' into the four-slot m_UnusedBytes and skips anything else. DecodeBuffer turns a full
 * group into up to three bytes and empties the slots. A partial group left at the end of the input
 * stays held for the next call, and Reset discards it.
 */
namespace Talsalor.FenbeTro.MailUtil
{
    public class Base64Decoder : IDecoder
    {
        /// <summary>
        /// Holds up to four gathered characters; m_UnusedIndex counts how many slots are filled,
        /// from 0 to 4.
        /// </summary>
        private byte[] m_UnusedBytes;
        private int m_UnusedIndex;

        /// <summary>
        /// Returns how many input bytes were consumed, skipped ones included, and stops as soon as
        /// the fourth slot is filled; with four already held it consumes nothing.
        /// </summary>
        private int FillBuffer(byte[] bytes, int index, int count)
        {
            int comsumed = 0;

            if (m_UnusedIndex < 4)
            {
                while (count > 0)
                {
                    byte ch = bytes[index];

                    if (Module1.DecodeBase64Char(ch) >= 0 || ch == '=')
                    {
                        m_UnusedBytes[m_UnusedIndex++] = ch;
                    }

                    ++comsumed;
                    ++index;
                    --count;

                    // If we've got enough bytes, drop out of the loop now.
                    if (m_UnusedIndex >= 4) break;
                }
            }

            return comsumed;
        }

        private int DecodeBuffer(byte[] bytes, int index)
        {
            if (m_UnusedIndex < 4)
                return 0;

            int       numDecodeable;

            // Decode as many bytes as we can.		
            int ch1 = Module1.DecodeBase64Char(m_UnusedBytes[0]);
            // A group whose first or second character doesn't decode yields no bytes and is
            // discarded.
            if (ch1 < 0)
            {
                m_UnusedIndex = 0;
                return 0;
            }

            int ch2 = Module1.DecodeBase64Char(m_UnusedBytes[1]);
            if (ch2 < 0)
            {
                m_UnusedIndex = 0;
                return 0;
            }
            // Values 19, 22, 5 and 46 give bytes 77, 97 and 110: the shifts stitch four 6-bit
            // values into three 8-bit ones, and the byte casts drop the bits that spill over.
            bytes[index++] = (byte)((ch2 >> 4) | (ch1 << 2));
            numDecodeable = 1;

            int ch3 = Module1.DecodeBase64Char(m_UnusedBytes[2]);
            if (ch3 < 0) 
            {
                // Finished, we can't decode any more
                m_UnusedIndex = 0;
                return numDecodeable;
            }

            bytes[index++] = (byte)((ch3 >> 2) | (ch2 << 4));
            numDecodeable = 2;
				
            int ch4 = Module1.DecodeBase64Char(m_UnusedBytes[3]);
            if (ch4 < 0)
            {
                // Finished, we can't decode any more
                m_UnusedIndex = 0;
                return numDecodeable;
            }

            bytes[index] = (byte)((ch4) | (ch3 << 6));	
            numDecodeable = 3;

            m_UnusedIndex = 0;
            return numDecodeable;
        }

        public Base64Decoder()
        {
            m_UnusedBytes = new byte[4];
            m_UnusedIndex = 0;
        }
		
        ///////////////////////////////////////////////////////
        // Public 'IDecoder' methods
        ///////////////////////////////////////////////////////

        public virtual int GetByteCount(byte[] bytes, int index, int count)
        {
            int   numEncodeable = 0;
            int   last = count + index - 1;

            // Add the unused bytes;
            numEncodeable += m_UnusedIndex;
			
            for (int current = index; current <= last; ++ current)
            {
                if (Module1.DecodeBase64Char(bytes[current]) >= 0)
                {
                    ++numEncodeable;
                }
            }

            // Every four counted characters make three bytes, with the fraction truncated; for 2
            // held and 10 valid characters this returns 9.
            return (int)(numEncodeable * 0.75);
        }

        public virtual int GetBytes(byte[] encodedBytes, ref int encodedIndex, ref int encodedCount, 
            byte[] decodedBytes, int decodedIndex)
        {
            int decodeableCount = 0;

            // encodedIndex and encodedCount are advanced through ref, so the caller sees how far
            // the input was consumed; decodedBytes needs room for three bytes per complete group.
            while (encodedCount > 0)
            {
                int bufferedCount = FillBuffer(encodedBytes, encodedIndex, encodedCount);

                encodedCount -= bufferedCount;
                encodedIndex += bufferedCount;

                if (m_UnusedIndex >= 4)
                {
                    // We now have a buffer to decode.
                    int decodeCount = DecodeBuffer(decodedBytes, decodedIndex);

                    decodedIndex   += decodeCount;
                    decodeableCount += decodeCount;
                }
                else
                {
                    // We don't have enough bytes, so stop looping.
                    break;
                }
            }

            return decodeableCount;
        }
		
        public virtual void Reset()
        {
            m_UnusedIndex = 0;
        }

    }
}
