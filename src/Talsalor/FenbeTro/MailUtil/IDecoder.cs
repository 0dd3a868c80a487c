namespace Talsalor.FenbeTro.MailUtil
{
    using System;

    /// <summary>
    /// A decoder that BufferedDecoderStream runs over a stream's bytes.
    /// </summary>
    public interface IDecoder
    {
        int GetByteCount(byte[] bytes, int index, int count);

        /// <summary>
        /// Decodes from encodedBytes, advancing encodedIndex and encodedCount by what it consumed,
        /// into decodedBytes at decodedIndex; returns the number of decoded bytes.
        /// </summary>
        int GetBytes(byte[] encodedBytes, ref int encodedIndex, ref int encodedCount, byte[] decodedBytes, int decodedIndex);

        void Reset();
    }

    internal static class Consts
    {
        public const byte TAB = 9;
        public const byte LF = 10;
        public const byte CR = 13;
        public const byte SPACE = 32;
    }

    /// <summary>
    /// A native file time (100 ns ticks since 1601, UTC) as a DateTime.
    /// </summary>
    internal class CDateTime
    {
        private DateTime m_Value;

        internal CDateTime(_FILETIME fileTime)
        {
            m_Value = DateTime.FromFileTimeUtc(((long)fileTime.dwHighDateTime << 32) | fileTime.dwLowDateTime);
        }

        public DateTime Value
        {
            get { return m_Value; }
        }
    }
}
