using System;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// An error reported by the runtime as an IXVEVIO result code (negative: high bit set).
    /// </summary>
    public class IxvevioException : Exception
    {
        public IxvevioException(int result)
            : base(string.Format("IXVEVIO error 0x{0:X8}", result))
        {
            HResult = result;
        }

        /// <summary>
        /// The exception for the result code <paramref name="result"/>.
        /// </summary>
        public static Exception FromIxvevioResult(int result)
        {
            return new IxvevioException(result);
        }
    }
}
