/*
 * Wraps a native string register node: the internal constructor adopts an existing handle after
 * checking its native type, and the public constructors create a new native node from name,
 * length, namespace and address. Reading the value uses two native calls, one to learn the buffer
 * size and one to fill an ANSI buffer. Writing checks the string length against the register
 * Length before passing the string to the native setter. Negative native return codes become
 * GevServerException.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Represents a GenICam string register node of a device.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
	public class StringRegNode : RegisterNode, IStringNode
	{
		/// <summary>
		/// Size-query overload: passing IntPtr.Zero as buffer lets the native side report the
		/// required size through size.
		/// </summary>
		[DllImport("CVGEVServer", EntryPoint = "GSNGetAsString")]
		private static extern int _GSNGetAsString(IntPtr node, IntPtr buffer, ref IntPtr size);

		[DllImport("CVGEVServer", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, EntryPoint = "GSNGetAsString")]
		private static extern int _GSNGetAsString(IntPtr node, [MarshalAs (UnmanagedType.LPStr)] StringBuilder buffer, ref IntPtr size);

		[DllImport("CVGEVServer", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, EntryPoint = "GSNSetAsString")]
		internal extern static int _GSNSetAsString(IntPtr node, [MarshalAs (UnmanagedType.LPStr)] string value);

		internal StringRegNode(IntPtr hNode)
			: base(hNode)
		{
			//check type
			Node.NodeType type;
			Node._GSNType(Handle, out type);

			// On a type mismatch the handle is released through Dispose before throwing, so the
			// rejected wrapper does not keep it.
			if (type != NodeType.StringReg)
			{
				Dispose();
				throw new InvalidCastException("Handle is not a IntReg node.");
			}
		}

        [DllImport("CVGEVServer", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, EntryPoint = "CreateGSStringNode")]
        private static extern IntPtr _CreateGSStringNode([MarshalAs(UnmanagedType.LPStr)]string nodeName, Namespace nameSpace, Int64 address, Int64 length);
       
        /// <summary>
        /// Defaults to the Custom namespace and, through the next overload, to address -1 passed to
        /// native creation.
        /// </summary>
        public StringRegNode(string nodeName, Int64 length): this(nodeName, length, Ixvevio.GevServer.Namespace.Custom)
        {
        }

        public StringRegNode(string nodeName, Int64 length, Namespace nameSpace): this(nodeName, length, nameSpace, -1)
        {
        }

        public StringRegNode(string nodeName, Int64 length, Namespace nameSpace, Int64 address)
            : base(_CreateGSStringNode(nodeName, nameSpace, address, length))
		{
		}

		internal static int _GSNGetAsString(IntPtr node, out string value)
		{
			//get buffer size
			IntPtr size = IntPtr.Zero;
			// The first call has no buffer and only fills size.
			int retVal = _GSNGetAsString(node, IntPtr.Zero, ref size);

			// An error or a zero size returns an empty string together with the unchanged code;
			// for example size 0 gives "" and the caller decides whether retVal is an error.
			if (retVal < 0 || size.ToInt32() == 0)
			{
				value = string.Empty;
				return retVal;
			}

			//get actual content
			StringBuilder buffer = new StringBuilder(size.ToInt32());
			// The buffer capacity comes from the size reported by the first call.
			retVal = _GSNGetAsString(node, buffer, ref size);
			if (retVal >= 0)
				value = buffer.ToString();
			else
				value = string.Empty;

			//provide value
			return retVal;
		}

		#region IFromString Members

		public override void FromString(string value)
		{
			// FromString and ToString both go through Value, so they call into native code and can
			// throw like Value does.
			Value = value;
		}

		public override string ToString()
		{
			return Value;
		}

		#endregion

		#region IStringNode Members

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get
			{
				string value;

				// The disposal check comes before Handle is used for the native call.
				if (Disposed)
					throw new ObjectDisposedException("Node");

				//get actual content
				int retVal = _GSNGetAsString(Handle, out value);
				if (retVal < 0)
					throw GevServerException.FromLastError(retVal);

				return value;
			}
			set
			{
				if (Disposed)
					throw new ObjectDisposedException("Node");

                // Length is compared in characters; with a register Length of 8, a 9-character
                // string throws here before any native call.
                if (value.Length > Length)
                    throw new ArgumentOutOfRangeException("The given string length (" + value.Length.ToString() + ") exceeds the register length (" + Length.ToString() + ")");

				int retVal = _GSNSetAsString(Handle, value);
				if (retVal < 0)
					throw GevServerException.FromLastError(retVal);
			}
		}

		#endregion
	}
}
