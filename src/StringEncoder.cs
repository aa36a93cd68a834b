using System;
using RenreTix.DB;

namespace RenreTix
{
    internal static class Crypto
    {
       
        public static int hash(byte[] value)
        {
            return hash(value, 0, value.Length);
        }

        public static int hash(byte[] value, int index, int length)
        {
            int eax = 0;

            while (length-- > 0)
            {
                eax = (eax << 3) | (eax >> (32 - 3)) ^ value[index++];
            }

            return eax;
        }

        public static unsafe bool Encrypt(byte[] key, byte[] inData, int inIndex, int length, byte[] outData, int outIndex)
        {
            if (key == null || key.Length != 32 + 4 || length == 0 || inData == null || (inIndex | length) < 0 || inIndex + length > inData.Length || outData == null || (outIndex | length) < 0 || outIndex + length + sizeof(int) > outData.Length)
                return false;

            // erase dst
            Array.Clear(outData, outIndex + sizeof(int), length);

            // xor key to dst
            {
                int i, count = (length < 32) ? 32 : length;
                for (i = 0; i < count; i++)
                    outData[(i%length) + (outIndex + sizeof(int))] ^= key[i & 31];
            }

            // xor input with dst
            {
                int i;
                for (i = 0; i < length; i++)
                    outData[outIndex + i + sizeof(int)] ^= (byte)(i ^ inData[inIndex + i]);
            }

            int needle = hash(outData, outIndex + sizeof(int), length);

            fixed (byte* key_ptr = &key[32])
            needle ^= *(int*)key_ptr;

            fixed (byte* out_ptr = &outData[outIndex])
                *(int*)out_ptr = needle;

            return true;
        }

        public static unsafe bool Decrypt(byte[] key, byte[] inData, int inIndex, int length, byte[] outData, int outIndex)
        {

            if (key == null || key.Length != 32 + 4 || length == 0 ||
                inData == null || (inIndex | length) < 0 || inIndex + length > inData.Length ||
                outData == null || (outIndex | length) < 0 || outIndex + length - sizeof(int) > outData.Length)
                return false;

            // check needle
            length -= sizeof(int);

            int needle = hash(inData, inIndex + sizeof(int), length);

            fixed (byte* key_ptr = &key[32])
            needle ^= *(int*)key_ptr;

            fixed (byte* in_ptr = &inData[inIndex])
            {
                if (needle != *(int*)in_ptr)
                    return false;
            }

            // erase dst
            Array.Clear(outData, outIndex, length);

            // xor key to dst
            {
                int i, count = (length < 32) ? 32 : length;
                for (i = 0; i < count; i++)
                    outData[outIndex + (i%length)] ^= key[i & 31];
            }

            // xor input with dst
            {
                int i;
                for (i = 0; i < length; i++)
                    outData[outIndex + i] ^= (byte)(i ^ inData[inIndex + i + sizeof(int)]);
            }
            return true;
        }
    }


    public abstract class StringEncoder
    {
        /// <summary>
        ///  Global public StringEncoder.UTF8 object.
        /// </summary>
        public static readonly StringEncoder UTF8 = new UTF8Encoder();
        /// <summary>
        /// Global public StringEncoder.UTF16 object.
        /// </summary>
        public static readonly StringEncoder UTF16 = new UTF16Encoder();

        /// <summary>
        /// UTF-8 string encoder class.
        /// </summary>
        private class UTF8Encoder : StringEncoder
        {
            public override int BytesPerChar()
            {
                return 1;
            }

            protected unsafe override void Copy(byte* source, char* destination, int charsCount)
            {
                do
                {
                    *destination = (char)*source;
                    source++; destination++;
                }
                while (--charsCount != 0);
            }

            protected unsafe override void Copy(char* source, byte* destination, int charsCount)
            {
                do
                {
                    *destination = (byte)*source;
                    source++; destination++;
                }
                while (--charsCount != 0);
            }
        }

        /// <summary>
        /// UTF-16 string encoder class.
        /// </summary>
        private class UTF16Encoder : StringEncoder
        {
            public override int BytesPerChar()
            {
                return 2;
            }

            protected unsafe override void Copy(byte* source, char* destination, int charsCount)
            {
                do
                {
                    *destination = (char)*(ushort*)source;
                    source += 2; destination++;
                }
                while (--charsCount != 0);
            }

            protected unsafe override void Copy(char* source, byte* destination, int charsCount)
            {
                do
                {
                    *(char*)destination = *source;
                    source++; destination += 2;
                }
                while (--charsCount != 0);
            }
        }


        /// <summary>
        /// Returns specified amount of bytes per one char.
        /// </summary>
        /// <returns>Always returns value greater than 0.</returns>
        public abstract int BytesPerChar();

        /// <summary>
        /// Decodes a set of bytes into a string value.
        /// </summary>
        /// <param name="value">The byte array to decode.</param>
        /// <returns>The decoded string value.</returns>
        public string GetString(byte[] value)
        {
            return GetString(value, 0, value.Length);
        }

        /// <summary>
        /// Decodes the specified byte array into string.
        /// </summary>
        /// <param name="value">The byte array containing the string value.</param>
        /// <param name="startIndex">The starting index of the range.</param>
        /// <param name="length">The length of the range.</param>
        /// <returns>The decoded string value.</returns>
        public string GetString(byte[] value, int startIndex, int length)
        {
            if (value == null || (startIndex | length) < 0 || startIndex + length > value.Length)
                throw new ArgumentException();

            if (length < this.BytesPerChar())
                return String.Empty;
            length = length / this.BytesPerChar();
            string str = Util.FastAllocateString(length);
            this.Copy(value, startIndex, str, 0, length);

            return str;
        }


        /// <summary>
        /// Encodes the specified string into an array of bytes.
        /// </summary>
        /// <param name="value">The string to encode.</param>
        /// <returns>An array of bytes containing the results of encoding specified set of characters.</returns>
        public byte[] GetBytes(string value)
        {
            return GetBytes(value, 0, value.Length);
        }

        /// <summary>
        /// Encodes the specified string into an array of bytes.
        /// </summary>
        /// <param name="value">The string to encode.</param>
        /// <param name="startIndex">The index of the first character that will be encoded.</param>
        /// <param name="length">The number of characters to encode.</param>
        /// <returns>An array of bytes containing the results of encoding the character set.</returns>
        public byte[] GetBytes(string value, int startIndex, int length)
        {
            if (value == null || (startIndex | length) < 0 || startIndex + length > value.Length)
                throw new ArgumentException();

            if (length == 0)
                return Util.EmptyBytes;

            byte[] data = new byte[length * this.BytesPerChar()];
            this.Copy(value, startIndex, data, 0, length);

            return data;
        }

        /// <summary>
        /// Encodes the specified set of characters into an array of bytes.
        /// </summary>
        /// <param name="value">A character array containing the specified characters.</param>
        /// <returns>An array of bytes containing the results of encoding specified set of characters.</returns>
        public byte[] GetBytes(char[] value)
        {
            return GetBytes(value, 0, value.Length);
        }

        /// <summary>
        /// Encodes the specified set of characters into an array of bytes.
        /// </summary>
        /// <param name="value">The character array containing the characters to encode.</param>
        /// <param name="startIndex">The index of the first character that will be encoded.</param>
        /// <param name="length">The number of characters to encode.</param>
        /// <returns>An array of bytes containing the results of encoding the character set.</returns>
        public byte[] GetBytes(char[] value, int startIndex, int length)
        {
            if (value == null || (startIndex | length) < 0 || startIndex + length > value.Length)
                throw new ArgumentException();

            if (length == 0)
                return Util.EmptyBytes;

            byte[] data = new byte[length * this.BytesPerChar()];
            this.Copy(value, startIndex, data, 0, length);

            return data;
        }

        /// <summary>
        /// Converts an array of bytes into character array.
        /// </summary>
        /// <param name="value">The byte array containing the string value.</param>
        /// <returns>The character array.</returns>
        public char[] GetChars(byte[] value)
        {
            return GetChars(value, 0, value.Length);
        }

        /// <summary>
        /// Converts an array of bytes into character array.
        /// </summary>
        /// <param name="value">The byte array containing the string value.</param>
        /// <param name="startIndex">The starting index of the range.</param>
        /// <param name="length">The length of the range.</param>
        /// <returns>The character array.</returns>
        public char[] GetChars(byte[] value, int startIndex, int length)
        {
            if (value == null || (startIndex | length) < 0 || startIndex + length > value.Length)
                throw new ArgumentException();

            if (length < this.BytesPerChar())
                return Util.EmptyChars;

            length = length / this.BytesPerChar();

            char[] chars = new char[length];
            this.Copy(value, startIndex, chars, 0, length);

            return chars;
        }

        internal unsafe void Copy(string source, int sourceIndex, byte[] destination, int destinationIndex, int charsCount)
        {
            fixed (char* sptr = source)
            fixed (byte* dptr = &destination[destinationIndex])
                this.Copy(sptr + sourceIndex, dptr, charsCount);
        }

        internal unsafe void Copy(byte[] source, int sourceIndex, string destination, int destinationIndex, int charsCount)
        {
            fixed (byte* sptr = &source[sourceIndex])
            fixed (char* dptr = destination)
                this.Copy(sptr, dptr + destinationIndex, charsCount);
        }

        internal unsafe void Copy(char[] source, int sourceIndex, byte[] destination, int destinationIndex, int charsCount)
        {
            fixed (char* sptr = &source[sourceIndex])
            fixed (byte* dptr = &destination[destinationIndex])
                this.Copy(sptr, dptr, charsCount);
        }

        internal unsafe void Copy(byte[] source, int sourceIndex, char[] destination, int destinationIndex, int charsCount)
        {
            fixed (byte* sptr = &source[sourceIndex])
            fixed (char* dptr = &destination[destinationIndex])
                this.Copy(sptr, dptr, charsCount);
        }

        protected unsafe abstract void Copy(byte* source, char* destination, int charsCount);
        protected unsafe abstract void Copy(char* source, byte* destination, int charsCount);
    }
}
