using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Enumeration symbolic value and its corresponding integer value.
    /// </summary>
    /// <remarks >
    /// An instance of this type is used as part of an <see cref="EnumerationNode"/>'s
    /// <see cref="EnumerationNode.Entries">Entries</see> collection.
    /// <para>
    /// Note that while both the value and its symbolic name are accessible,
    /// the <see cref="EnumValue"/> type is a simple structure, implying no connection,
    /// and that no synchronization whatsoever is maintained between the two.
    /// </para>
    /// Generally speaking, to interface with the value of an enumeration node,
    /// the <see cref="EnumerationNode.Value"/> property should be used. If direct
    /// access to the entry values is required, the <see cref="EnumEntryNode"/> type is available.
    /// </remarks>
    public class EnumEntryNode : Node, IEnumEntryNode
    {
        /// <summary>
        /// The native library takes an ANSI string; a name holding a character with no ANSI mapping
        /// throws instead of being silently replaced.
        /// </summary>
        [DllImport("CVGEVServer", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        private static extern IntPtr CreateGSEnumEntryNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumEntryNode"/> class with the specified unsafe handle.
        /// </summary>
        internal EnumEntryNode(IntPtr hNode)
            : base(hNode)
        {
            // The handle may come from native lookups, so its node type is checked before this
            // wrapper treats it as an entry.
            NodeType type;
            _GSNType(hNode, out type);
            // A mismatched handle throws here, so every EnumEntryNode instance is known to wrap an
            // EnumEntry node.
            if (type != NodeType.EnumEntry)
                throw new InvalidCastException("Handle is not an EnumEntry node.");
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EnumEntryNode"/> class with specified <paramref name="nodeName"/>.
        /// </summary>
        /// <param name="nodeName">Unique name to identify the new node within its namespace.</param>
        public EnumEntryNode(string nodeName)
            : this(CreateGSEnumEntryNode(nodeName, Namespace.Custom))
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="EnumEntryNode"/> class with specified <paramref name="nodeName"/>.
        /// </summary>
        /// <param name="nodeName">unique name to identify the new node within its namespace.</param>
        /// <param name="nameSpace">The namespace of this node.</param>
        public EnumEntryNode(string nodeName, Namespace nameSpace)
            : this(CreateGSEnumEntryNode(nodeName, nameSpace))
        { }

        /// <summary>
        /// Gets or sets the symbolic name for this node.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// An attempt was made to use this object after being disposed.
        /// </exception>
        /// <exception cref="GevServerException">
        /// An error occurred while accessing the node's symbolic value.
        /// </exception>
        public string Symbolic
        {
            get
            {
                // The handle is not usable after disposal, so the check comes before any native
                // call.
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                string result;
                // For an entry node, NodeInfo.Value read as a string yields the symbolic name,
                // while Value reads the same info as an integer.
                int r = _GSNGetInfoAsString(Handle, NodeInfo.Value, out result);
                // A negative return code signals a native failure; the code is carried into the
                // exception along with the last error text.
                if (r < 0)
                    throw GevServerException.FromLastError(r);
                return result;
            }
            set
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                // Sets the symbolic name through the same NodeInfo.Value slot that Value uses for
                // the integer.
                int r = _GSNSetInfoAsString(Handle, NodeInfo.Value, value);
                if (r < 0)
                    throw GevServerException.FromLastError(r);
            }
        }

        /// <summary>
        /// Gets or sets the integer value for this node.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// An attempt was made to use this object after being disposed.
        /// </exception>
        /// <exception cref="GevServerException">
        /// An error occurred while accessing the node's integer value.
        /// </exception>
        public long Value
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                long result;
                // Reads the integer side of the same NodeInfo.Value slot; the two sides are not
                // kept in step by this wrapper.
                int r = _GSNGetInfoAsInteger(Handle, NodeInfo.Value, out result);
                if (r < 0)
                    throw GevServerException.FromLastError(r);
                return result;
            }
            set
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                // A negative result from the native setter is turned into a GevServerException.
                int r = _GSNSetInfoAsInteger(Handle, NodeInfo.Value, value);
                if (r < 0)
                    throw GevServerException.FromLastError(r);
            }
        }
    }
}
