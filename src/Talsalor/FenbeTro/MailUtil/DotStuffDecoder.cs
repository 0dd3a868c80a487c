/*
 * Removes dot-stuffing line by line. A '.' that opens a line, after a CR and one more byte, is
 * dropped, unless a CR follows it directly, in which case it is kept. m_State carries the position
 * within a line ending across calls, so a CR, LF or dot split between buffers is still recognized.
 * m_NumberOfDots counts down on each kept lone dot, and once it is 0 every further byte is copied
 * unchanged.
 */
namespace Talsalor.FenbeTro.MailUtil
{
    using System;

    public class DotStuffDecoder : IDecoder
    {
        /// <summary>
        /// NONE is mid-line, CR follows a copied CR, CRLF follows the byte after that CR, and
        /// CRLFDOT follows a dropped leading '.'.
        /// </summary>
        private enum DecodingState
        {
            NONE    = 0,
            CR      = 1,
            CRLF    = 2,
            CRLFDOT = 3
        }

        private DecodingState m_State;
        private int           m_NumberOfDots;

        public DotStuffDecoder(int numberOfDots)
        {
            // Starting in NONE means a '.' at the very start of the input is not treated as
            // opening a line.
            m_State              = DecodingState.NONE;
            m_NumberOfDots       = numberOfDots;
        }

        /// <summary>
        /// Starting at -1, the count only moves further below zero as lone dots are seen, so it
        /// does not reach the 0 that turns filtering off.
        /// </summary>
        public DotStuffDecoder()
        {
            m_NumberOfDots = -1;
            m_State	       = DecodingState.NONE;
        }

        public virtual int GetByteCount(byte[] bytes, int index, int count)
        {
            throw new NotImplementedException("DotStuffDecoder::GetByteCount not implemented.");
        }

        /// <summary>
        /// Each input byte gives at most one output byte, plus possibly one '.' held from the
        /// previous call, so decodedBytes needs room for encodedCount + 1 bytes.
        /// </summary>
        public virtual int GetBytes(byte[] encodedBytes, ref int encodedIndex, ref int encodedCount, 
            byte[] decodedBytes, int decodedIndex)
        {
            int byteUsed;
            int originalDecodedIndex = decodedIndex;

            // Decode the bytes we've got...
            for ( ; encodedCount > 0; )
            {
                if (m_NumberOfDots == 0)
                {
                    // keep going till the end, just copy bytes as is...
                    Array.Copy(encodedBytes, encodedIndex, decodedBytes, decodedIndex, 
                        encodedCount);
                    decodedIndex += encodedCount;
                    encodedCount = 0;
                }
                else if (encodedCount > 0)
                {
                    const byte CR  = (byte)(0x0d);
                    const byte DOT = (byte)(0x2e);

                    // The byte after a CR is copied without checking that it is LF, and moves the
                    // state to start-of-line.
                    if (m_State == DecodingState.CR)
                    {
                        // No ".", so copy the start of the data
                        decodedBytes[decodedIndex] = encodedBytes[encodedIndex];
                        ++decodedIndex;
                        ++encodedIndex;
                        --encodedCount;
                        m_State = DecodingState.CRLF;
                    }

                    if (encodedCount > 0)
                    {
                        if (m_State == DecodingState.CRLF)
                        {
                            byteUsed = encodedIndex;
                            // After CR LF, the input '..x' gives '.x': the first dot is dropped
                            // here and the second is copied as an ordinary byte.
                            if (encodedBytes[byteUsed] == DOT)
                            {
                                encodedIndex = byteUsed+1;
                                --encodedCount;
                                m_State = DecodingState.CRLFDOT;
                            }
                            else
                            {
                                m_State = DecodingState.NONE;
                            }
                        }

                        if (encodedCount > 0)
                        {
                            if (m_State == DecodingState.CRLFDOT)
                            {
                                // A CR right after the dropped dot marks a lone '.' line, so the
                                // dot is written back and the count drops by one.
                                if (encodedBytes[encodedIndex] == CR)
                                {
                                    // Copy the dot
                                    decodedBytes[decodedIndex] = DOT;
                                    ++decodedIndex;
                                    --m_NumberOfDots;
                                    m_State = DecodingState.NONE;
                                }
                                else
                                {
                                    // A stuffed dot: it stays dropped
                                    m_State = DecodingState.NONE;
                                }
                            }

                            if (encodedCount > 0)
                            {
                                // Copies up to the next CR, which ends the pass in state CR, so
                                // the following byte, even in a later call, is treated as the line
                                // ending.
                                while (encodedCount > 0)
                                {
                                    byte theByte = encodedBytes[encodedIndex];
                                    if (theByte == CR) break;
                                    decodedBytes[decodedIndex] = theByte;
                                    ++decodedIndex;
                                    ++encodedIndex;
                                    --encodedCount;
                                }

                                if (encodedCount > 0 && encodedBytes[encodedIndex] == CR)
                                {
                                    decodedBytes[decodedIndex] = CR;
                                    ++decodedIndex;
                                    ++encodedIndex;
                                    --encodedCount;
                                    m_State = DecodingState.CR;
                                }
                            }
                        }
                    }
                }
            }

            return decodedIndex - originalDecodedIndex;
        }
        public virtual void Reset()
        {
            // Reset sets the count to 0 rather than to its constructor value, so afterwards every
            // byte is copied unchanged.
            m_NumberOfDots = 0;
            m_State        = DecodingState.NONE;
        }
    }
}
