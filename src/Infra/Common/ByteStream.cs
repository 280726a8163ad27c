using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// A cursor over a byte buffer; words are stored low byte first, as the controller keeps them.
    /// </summary>
    public class ByteStream
    {
        public ByteStream(int size) : this(new byte[size]) { }

        public ByteStream(byte[] model)
        {
            Model = model;
        }

        public byte[] Model { get; }

        public int Index { get; private set; }

        /// <summary>
        /// Writes data, cut or padded with fill up to len; len 0 means data.Length.
        /// </summary>
        public void Put(byte[] data, int len = 0, int fill = 0)
        {
            if (len == 0)
                len = data.Length;
            for (int i = 0; i < len; i++)
                Model[Index++] = i < data.Length ? data[i] : (byte)fill;
        }

        /// <summary>
        /// One byte per char, cut or padded with fill up to len; len 0 means s.Length.
        /// </summary>
        public void Put(string s, int len, char fill)
        {
            if (len == 0)
                len = s.Length;
            for (int i = 0; i < len; i++)
                Model[Index++] = (byte)(i < s.Length ? s[i] : fill);
        }

        public void Put(ushort value)
        {
            Model[Index++] = (byte)(value & 0xFF);
            Model[Index++] = (byte)(value >> 8);
        }

        public byte[] GetBytes(int count)
        {
            var data = new byte[count];
            Array.Copy(Model, Index, data, 0, count);
            Index += count;
            return data;
        }

        /// <summary>
        /// Reads len bytes as chars, cut at the first '\0'.
        /// </summary>
        public string GetString(int len)
        {
            var chars = new char[len];
            int count = 0;
            while (count < len && Model[Index + count] != 0)
            {
                chars[count] = (char)Model[Index + count];
                count++;
            }
            Index += len;
            return new string(chars, 0, count);
        }

        public ushort GetUInt16()
        {
            var value = (ushort)(Model[Index] + Model[Index + 1] * 256);
            Index += 2;
            return value;
        }

        public void Skip(int count)
        {
            Index += count;
        }
    }
}
