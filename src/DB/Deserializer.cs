/*
 * Reads values back out of a byte array in the layout that Serializer writes, moving the Index
 * cursor forward past every value it consumes. Integers are four bytes, most significant byte
 * first. A string is a four-byte length followed by that many UTF-8 bytes. Callers must extract
 * fields in exactly the order they were added, because nothing in the data marks where one field
 * ends and the next begins.
 */
using System.Text;
using System;

namespace RenreTix.DB
{
    public class Deserializer
    {
        public byte[] Data;
        public int Index;
        public int Count;

        public Deserializer(byte[] data, int index, int count)
        {
            this.Data = data;
            this.Index = index;
            this.Count = count;
        }

        public Deserializer(byte[] data)
            : this(data, 0, data.Length)
        {
        }

        // --------
        // Reading
        // --------

        #region Extract

        public void Extract(ref string v)
        {
            byte[] s_data;
            ExtractBytes(out s_data);
            v = Encoding.UTF8.GetString(s_data);
        }

        public void Extract(ref int v)
        {
            // Rebuilds the value from four big-endian bytes, so 00 00 01 02 gives 258. The index
            // is advanced once per byte, and an IndexOutOfRangeException is thrown if fewer than
            // four bytes remain in Data.
            v = (((int)this.Data[this.Index++]) << 24)
              | (((int)this.Data[this.Index++]) << 16)
              | (((int)this.Data[this.Index++]) << 8)
              | (((int)this.Data[this.Index++]));
        }
        #endregion

        public void ExtractBytes(out byte[] v)
        {
            int count = (int)((this.Data[this.Index++] << 24)
                            | (this.Data[this.Index++] << 16)
                            | (this.Data[this.Index++] << 8)
                            | (this.Data[this.Index++]));

            // A zero length, or a negative one (top byte 0x80 or above), consumes only the four
            // prefix bytes and returns the shared EmptyBytes array, so an empty string round-trips
            // as "".
            if (count > 0)
            {
                v = new byte[count];
                Array.Copy(this.Data, this.Index, v, 0, count);
                this.Index += count;
            }
            else
            {
                v = Util.EmptyBytes;
            }
        }
    }
}
