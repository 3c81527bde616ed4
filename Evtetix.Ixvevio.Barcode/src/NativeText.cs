using System.Text;

namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    /// Turns the text the engine hands back as ASCII into strings.
    /// </summary>
    internal static class NativeText
    {
        public static string FromAsciiBytes(byte[] data)
        {
            return Encoding.ASCII.GetString(data);
        }

        /// <summary>
        /// The first <paramref name="count"/> characters of <paramref name="buffer"/>, or all of it
        /// when it holds fewer.
        /// </summary>
        public static string FromAsciiBytes(StringBuilder buffer, int count)
        {
            return buffer.ToString(0, System.Math.Min(count, buffer.Length));
        }
    }
}
