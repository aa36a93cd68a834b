/*
 * Appends integers and length-prefixed byte strings to a growable buffer in big-endian order, the
 * layout that Deserializer reads. m_length counts the bytes written so far. Each write first calls
 * Reserve, so the buffer is always large enough before any byte is stored. ToArray returns a copy
 * trimmed to the written length, and the serializer can keep being appended to afterwards.
 */
using System;
using System.Text;

namespace RenreTix.DB
{
    #region Serializer

    public class Serializer
    {
        private byte[] m_buffer;
        private int m_length;

        public Serializer()
        {
            this.m_length = 0;
            this.m_buffer = new byte[64];
        }

        public byte[] ToArray()
        {
            byte[] buffer = new byte[this.Length];
            Array.Copy(m_buffer, buffer, m_length);
            return buffer;
        }

        // --------
        // Writing
        // --------

        #region Add

        public void Add(string v)
        {
            this.AddBytes(Encoding.UTF8.GetBytes(v));
        }

        public void Add(int v)
        {
            // Writes the most significant byte first, so 258 becomes 00 00 01 02.
            this.Reserve(4);
            unchecked
            {
                this.m_buffer[m_length++] = (byte)(v >> 24);
                this.m_buffer[m_length++] = (byte)(v >> 16);
                this.m_buffer[m_length++] = (byte)(v >> 8);
                this.m_buffer[m_length++] = (byte)(v);
            }
        }
        #endregion

        public void AddBytes(byte[] v)
        {
            int rLength = v.Length;
            // Reserves space for the four-byte length prefix plus the payload in a single step. A
            // null array throws a NullReferenceException at v.Length before anything is written.
            this.Reserve(4 + rLength);
            unchecked
            {
                this.m_buffer[m_length++] = (byte)(rLength >> 24);
                this.m_buffer[m_length++] = (byte)(rLength >> 16);
                this.m_buffer[m_length++] = (byte)(rLength >> 8);
                this.m_buffer[m_length++] = (byte)(rLength);
                v.CopyTo(this.m_buffer, this.m_length);
                this.m_length += rLength;
            }
        }

        public int Length
        {
            get
            {
                return this.m_length;
            }
        }

        // --------
        // Utility
        // --------

        // Try to reserve "bytes" more bytes
        protected void Reserve(int b)
        {
            if (this.m_buffer.Length < this.m_length + b)
            {
                byte[] oldBuffer = this.m_buffer;
                // The buffer grows to four times its old size, or to the exact size needed if that
                // is larger. For example, a 64-byte buffer holding 60 bytes that needs 10 more
                // becomes 256 bytes. Only the m_length bytes already written are copied into the
                // new buffer.
                this.m_buffer = new byte[Math.Max(oldBuffer.Length << 2, this.m_length + b)];
                Array.Copy(oldBuffer, this.m_buffer, this.m_length);
            }
        }
    }

    #endregion
}
