using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Represents any error that can occur while working with the CVGEVServer library.
	/// </summary>
#pragma warning disable 1591
	public class GevServerException : System.Runtime.InteropServices.ExternalException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GevServerException"/> class.
		/// </summary>
		public GevServerException()
			: base()
		{ }

        /// <summary>
        /// Initializes a new instance of the <see cref="GevServerException"/> class with a specified description.
        /// </summary>
        public GevServerException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GevServerException"/> class with a specified error message and error code.
        /// </summary>
        public GevServerException(string message, int errorCode)
            : base(message, errorCode)
        { }

        /// <summary>
        /// Used when no native return code is at hand; the error code defaults to zero.
        /// </summary>
        internal static GevServerException FromLastError()
        {
            return FromLastError(0);
        }

        internal static GevServerException FromLastError(int code)
        {
            // First call with a null buffer asks only for the required length, including the
            // terminator.
            IntPtr length = IntPtr.Zero;
            GevServer._GSGetLastErrorString(IntPtr.Zero, ref length);
            // A length of 0 or 1 means no message text, so an exception with the code alone is
            // returned.
            if (length.ToInt32() <= 1)
                return new GevServerException(null, code);

            // Second call fills a buffer sized from the first call; the length is passed again by
            // reference.
            var message = new System.Text.StringBuilder(length.ToInt32());
            GevServer._GSGetLastErrorString(message, ref length);

            return new GevServerException(message.ToString(), code);
        }
	}
#pragma warning restore 1591
}
