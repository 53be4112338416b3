using System.Collections.Generic;
using System.Text;

namespace CS.Codes.Net
{
    /// <summary>
    /// Writes a request body: each string is its UTF-8 byte count as a big-endian short followed
    /// by the bytes. Clear starts a new body, ResultBytes returns it.
    /// </summary>
    public class BytesAdapter
    {
        static List<byte> buffer = new List<byte>();

        public static void Clear()
        {
            buffer.Clear();
        }

        public static void WriteString(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            buffer.Add((byte)(bytes.Length >> 8));
            buffer.Add((byte)bytes.Length);
            buffer.AddRange(bytes);
        }

        public static byte[] ResultBytes()
        {
            return buffer.ToArray();
        }
    }
}
