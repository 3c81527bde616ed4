using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Enumeration node.
    /// </summary>
    /// <remarks>
    /// Holds a selection of options as <see cref="EnumValue"/> instances that can be selected through
    /// their associated symbolic name, or the integer value associated with the option.
    /// </remarks>
    public class EnumerationNode : ValueNode, IEnumerationNode
    {
        /// <summary>
        /// Names with characters that have no ANSI mapping throw rather than being passed on
        /// altered.
        /// </summary>
        [DllImport("CVGEVServer", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        private static extern IntPtr CreateGSEnumerationNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationNode"/> class with the specified unsafe handle.
        /// </summary>
        internal EnumerationNode(IntPtr hNode)
            : base(hNode)
        {
            // Rejects handles of any other node type before the collections are built on top of
            // this node.
            NodeType type;
            _GSNType(hNode, out type);
            if (type != NodeType.Enumeration)
                throw new InvalidCastException("Handle is not an Enumeration node.");
            // Both collections are created empty here and only filled once a server is assigned.
            Entries = new NodeCollection<IEnumEntryNode>(this, NodeList.Child);
			SelectedNodes = new NodeCollection<INode>(this, NodeList.Selected);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EnumerationNode"/> class with specified <paramref name="nodeName"/>.
        /// </summary>
        /// <param name="nodeName">Unique name to identify the new node within its namespace.</param>
        public EnumerationNode(string nodeName)
            : this(CreateGSEnumerationNode(nodeName, Namespace.Custom))
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="EnumerationNode"/> class with specified <paramref name="nodeName"/>.
        /// </summary>
        /// <param name="nodeName">unique name to identify the new node within its namespace.</param>
        /// <param name="nameSpace">The namespace of this node.</param>
        public EnumerationNode(string nodeName, Namespace nameSpace)
            : this(CreateGSEnumerationNode(nodeName, nameSpace))
        { }

        /// <summary>
        /// Releases all unmanaged objects associated with the derived class, if requested.
        /// </summary>
        /// <param name="disposing">A value indicating whether associated managed objects should be disposed as well.</param>
        protected override void Dispose(bool disposing)
        {
            // The collections are released only on an explicit dispose and only once; finalization
            // skips managed cleanup.
            if (!Disposed && disposing)
            {
                Entries.Dispose();
                SelectedNodes.Dispose();
            }
            // Always called so the base class can release the native handle, even when already
            // disposed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the value of the derived class with the provided string representation.
        /// </summary>
        /// <param name="value">String representation of the value to be set.</param>
        /// <remarks>
        /// <para>
        /// Just as with all string based interface of this API, the default string format
        /// (transmitted as an UTF-8 string) is the 'C' locale. This means that no culture
        /// specific formatting applies and numeric values are always locale independent.
        /// </para>
        /// </remarks>
        public override void FromString(string value)
        {
            // The string is converted to an EnumValue, so the Value setter selects the entry by
            // its symbolic name.
            Value = (EnumValue)value;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Just as with all string based interface of this API, the default string format
        /// (transmitted as an UTF-8 string) is the 'C' locale. This means that no culture
        /// specific formatting applies and numeric values are always locale independent.
        /// </para>
        /// <para>
        /// Note that not all negative integer values are supported for a strings representation.
        /// In such a case (when <see cref="EnumValue.Symbolic"/> is <see langword="null"/>,
        /// implicitly converting the <see cref="EnumValue"/> result
        /// to its corresponding string value (which is <see langword="null"/> as well),
        /// would result in an empty returned string.
        /// </para>
        /// </remarks>
        public override string ToString()
        {
            // If the current value has no symbolic name, the conversion yields no string.
            return (string)Value;
        }

        /// <summary>
        /// Gets the collection of <see cref="EnumEntryNode"/> instances associated with this node.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// An attempt was made to use this object after being disposed.
        /// </exception>
        /// <remarks>
        /// Any collection retains references to the nodes contained within it, thus creating a strong
        /// reference from the enumeration node to each <see cref="EnumEntryNode"/> (as such, entry nodes
        /// will not be garbage collected even if only the enumeration node is reachable).
        /// However, each node will also have a strong back-reference to its parent
        /// (the enumeration node) if it is not orphaned.
        /// If this enumeration node is not to be used any longer, its garbage collection might be of
        /// interest. Whether or not it can (or should) be garbage collected all depends on the
        /// underlying reference management. However, as a guideline, it is recommended to
        /// call the <c>Dispose</c> method of each <see cref="EnumEntryNode"/> instance
        /// before the enumeration node instance is disposed of.
        /// </remarks>
        public NodeCollection<IEnumEntryNode> Entries
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");
                return this._entries;
            }
            private set
            {
                this._entries = value;
            }
        }

        /// <summary>
        /// Gets or sets the server that this node is part of.
        /// </summary>
        /// <remarks>
        /// Nodes are technically maintained as flat lists, all accessible at server level.
        /// Only when explicitly set, a node has a denning association to a specific device.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// An attempt was made to change the server this node is associated with.
        /// Nodes can only be associated with a server once, after which the reference cannot be changed.
        /// </exception>
        public override GevServer Server
        {
            get
            {
                // Reads go straight to the base class; only the setter adds behaviour.
                return base.Server;
            }
            internal set
            {
                // The server must be set first, since filling the collections below relies on the
                // node being attached to it.
                base.Server = value;
                // Entries and selected nodes are loaded only now, so before a server is set both
                // collections stay empty.
                Entries.FillListFromNode();
				SelectedNodes.FillListFromNode();
            }
        }

        /// <summary>
        /// Gets or sets the current value of the node.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// An attempt was made to use this object after being disposed.
        /// </exception>
        public EnumValue Value
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                string symbOut;
                // The symbolic name and the integer are read in two separate native calls, so the
                // pair is not read atomically.
                int r = StringRegNode._GSNGetAsString(Handle, out symbOut);
                if (r < 0)
                    throw GevServerException.FromLastError(r);

                long numOut;
                r = IntegerNode._GSNGetAsInteger(Handle, out numOut);
                if (r < 0)
                    throw GevServerException.FromLastError(r);

                return new EnumValue(symbOut, numOut);
            }
            set
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                int r;
                // The symbolic name wins when both are set; the integer is then ignored, not
                // checked against it.
                if (value.Symbolic != null)
                {
                    r = StringRegNode._GSNSetAsString(Handle, value.Symbolic);
                    if (r < 0)
                        throw GevServerException.FromLastError(r);
                }
                else if (value.Value != null)
                {
                    // Used only when no symbolic name is given; value.Value is nullable, hence the
                    // second .Value.
                    r = IntegerNode._GSNSetAsInteger(Handle, value.Value.Value);
                    if (r < 0)
                        throw GevServerException.FromLastError(r);
                }
                else
                    throw new ArgumentException("At least one of the symbolic or numerical values must be set.");
            }
        }

        /// <summary>
        /// Gets or sets the value configuration, either as a referenced integer node or as a constant.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// An attempt was made to use this object after being disposed.
        /// </exception>
        public Choice<IInteger, long> ValueConfig
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                // A referenced integer node takes precedence over a constant value.
                var valueNode = _GetInfoAsNode<IInteger>(NodeInfo.Value);
                if (valueNode != null)
                    return new Choice<IInteger, long>(valueNode);

                // Without a referenced node, the current integer of the node is returned as the
                // constant.
                return Value.Value.Value;
            }
            set
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                // An unset choice has neither a node nor a constant, so there is nothing to store.
                if (!value.IsSet)
                    throw new NullReferenceException("No configuration set.");

                if (value.IsFirst)
                {
                    // The node is passed on as ValueNode; an IInteger that is not a ValueNode
                    // becomes null here.
                    _SetInfoAsNode<ValueNode>(NodeInfo.Value, value.First as ValueNode);
                }
                else
                {
                    // The explicit cast extracts the constant held by the second choice.
                    int r = _GSNSetInfoAsInteger(Handle, NodeInfo.Value, (long)value);
                    if (r < 0)
                        throw GevServerException.FromLastError(r);
                }
            }
        }

		/// <summary>
		/// Gets the collection of selected <see cref="INode"/> instances.
		/// </summary>
		public NodeCollection<INode> SelectedNodes
		{
			get
			{
				if (Disposed)
					throw new ObjectDisposedException("Node");
				return this._selectedNodes;
			}
			private set
			{
				this._selectedNodes = value;
			}
		}

        /// <summary>
        /// Backing fields are set only from the constructor through the private setters.
        /// </summary>
        private NodeCollection<IEnumEntryNode> _entries;
		private NodeCollection<INode> _selectedNodes;
    }
}
