using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// A generic interger node in the tree structure.  The length of the bitfield is defined in a node
    /// somewhere else in the node map.
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.RegisterNode"/>
    /// <seealso cref="Ixvevio.GevServer.IIntRegNode"/>
    public class IntRegNode : RegisterNode, IIntRegNode
    {
        #region Ctor

        /// <summary>
        /// Creates a new IntRegNode from the given handle. Will throw an exception, if the type of the handle is not IntRegNode.
        /// </summary>
        /// <param name="hNode"></param>
        internal IntRegNode(IntPtr hNode)
            :base(hNode)
        {
            // Only correct NodeType allowed
            NodeType type;
            // Uses Handle rather than the parameter because the base constructor has already
            // stored it. The _GSNType status is ignored.
            _GSNType(Handle, out type);
            if (type != NodeType.IntReg)
            {
                // Disposes the base first so that the register lists and the handle are released
                // before throwing. No caller ever receives the half-built object.
                Dispose();
                throw new InvalidCastException("Handle is not a IntReg node.");
            }
            // Lists
            SelectedNodes = new NodeCollection<INode>(this, NodeList.Selected);
        }

        #endregion

        /// <summary>
        /// Sets the value of the node from a string.
        /// </summary>
        /// <param name="value">Value as a string.</param>
        public override void FromString(String value)
        {
            // Int64.Parse accepts decimal text only, so hex or binary text fails even when
            // Representation says otherwise.
            Value = Int64.Parse(value);
        }

        /// <summary>
        /// Always produces decimal output, whatever Representation is set to.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        #region Properties

        /// <summary>
        /// Gets a collection of the selected nodes.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public NodeCollection<INode> SelectedNodes { get; private set; }

        /// <summary>
        /// Assigns a server to the node. The root node has got a reference to a server. All other nodes get the information through the tree structure.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The server of the node cannot be modified.</exception>
        public override GevServer Server
        {
            get
            {
                return base.Server;
            }
            internal set
            {
                base.Server = value;
                // The base server is set first (it refills the inherited register lists), then this
                // list is filled.
                SelectedNodes.FillListFromNode();
            }
        }

        /// <summary>
        /// Gets the minimum value of the range. This property must not be valid value for this node because of direct influence from other nodes in the node map.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public Int64 MinValue
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.Min, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
        }

        /// <summary>
        /// Gets the maximum value of the range. This property must not be valid value for this node because of direct influence from other nodes in the node map.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>        
        public Int64 MaxValue
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.Max, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
        }

        /// <summary>
        /// Gets the increment between valid values. If increment is equal to 1, all values in the range defined by Min and Max are valid values.
        /// This property must not be valid value for this node because of direct influence from other nodes in the node map.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>        
        public Int64 Increment
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.Increment, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the value of the feature. For GenICam complient cammeras, the values are validated.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="System.OverflowException">The value was out of range.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>               
        public Int64 Value
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                // Reuses IntegerNode's entry point. The native side decides how Length and Signed
                // affect the value it returns.
                int ret = IntegerNode._GSNGetAsInteger(Handle, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The same range rule as IntegerNode.Value. Both bounds are fetched from the
                // native side on each set.
                if (value < MinValue)
                    throw new OverflowException(value.ToString() + " is less than MinValue: " + MinValue.ToString());
                if (value > MaxValue)
                    throw new OverflowException(value.ToString() + " is greater than MaxValue: " + MaxValue.ToString());

                // Out-of-range values are rejected before this point, so a native failure here
                // means some other rule was broken.
                int ret = IntegerNode._GSNSetAsInteger(Handle, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Gets or sets the number representation used by the Value property.
        /// Value may be decimal (base 10), hexadecimal (base 16), octal (base 8) or binary (base 2).
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public NumberRepresentation Representation
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.NumberRepresentation, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);
                
                return (NumberRepresentation)result;
            }
            set 
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.NumberRepresentation, (int)value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Gets or sets the sign of the value.
        /// The value may be signed or unsigned.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public bool Signed
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.Sign, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);
                
                // Any nonzero code reads as signed.
                return (result == 0)? false : true;
            }
            set 
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The flag is written back as 1 or 0, matching the getter's rule that any nonzero
                // code means signed.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.Sign, value ? 1 : 0);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }
        #endregion Properties
    }

    /// <summary>
    /// A 32-Bit integer node in the tree structure. 
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.IntRegNode"/>
    public class Int32RegNode : IntRegNode
    {
        #region Ctor

        /// <summary>
        /// Creates a new Int32RegNode from the given handle. Will throw an exception, if the type of the handle is not Int32RegNode.
        /// </summary>
        /// <param name="hNode"></param>
        internal Int32RegNode(IntPtr hNode)
            :base(hNode)
        {
            // Check node length
            if (Length != 4)
            {
                // The base constructor has already passed the IntReg type check, so only the byte
                // length tells the 32-bit and 64-bit variants apart.
                Dispose();
                // Throws after disposing, so the caller never receives a node whose length is not
                // 4.
                throw new InvalidCastException("Handle is not a Int32Reg node.");
            }
        }

        #endregion

        #region DLLImports

        /// <summary>
        /// The address is passed through as given. The public constructors pass -1 when no address
        /// is supplied.
        /// </summary>
        [DllImport("CVGEVServer", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private static extern IntPtr CreateGSInt32Node([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace, Int64 address);
        #endregion
        
        /// <summary>
        /// Creates a new int32 register node in the custom features set. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        public Int32RegNode(string nodeName)
            : this(nodeName, Namespace.Custom) {}

        /// <summary>
        /// Creates a new int32 register node in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        /// <param name="nameSpace">The Namespace from whither the nodeName is derived.</param>
        public Int32RegNode(string nodeName, Namespace nameSpace)
            : this(nodeName, nameSpace, -1) { }

        /// <summary>
        /// Creates a new int32 register node in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        /// <param name="nameSpace">The Namespace from whither the nodeName is derived.</param>
        /// <param name="address">The address from whence to read the signed int</param>
        public Int32RegNode(string nodeName, Namespace nameSpace, long address)
            : this(CreateGSInt32Node(nodeName, nameSpace, address)) { }
    }

    /// <summary>
    /// A 64-Bit integer node in the tree structure. 
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.IntRegNode"/>
    public class Int64RegNode : IntRegNode
    {
        #region Ctor

        /// <summary>
        /// Creates a new Int64RegNode from the given handle. Will throw an exception, if the type of the handle is not Int64RegNode.
        /// </summary>
        /// <param name="hNode"></param>
        internal Int64RegNode(IntPtr hNode)
            :base(hNode)
        {
            // Check node length
            if (Length != 8)
            {
                // The same rule as Int32RegNode, but the required length is 8 bytes.
                Dispose();
                // Throws after disposing, so the caller never receives a node whose length is not
                // 8.
                throw new InvalidCastException("Handle is not a Int64Reg node.");
            }
        }

        #endregion

        #region DLLImports

        /// <summary>
        /// The address is passed through as given. The public constructors pass -1 when no address
        /// is supplied.
        /// </summary>
        [DllImport("CVGEVServer", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private static extern IntPtr CreateGSInt64Node([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace, Int64 address);
        #endregion
        
        /// <summary>
        /// Creates a new int64 register node in the custom features set. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        public Int64RegNode(string nodeName)
            : this(nodeName, Namespace.Custom) { }

        /// <summary>
        /// Creates a new int64 register node in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        /// <param name="nameSpace">The Namespace from whither the nodeName is derived.</param>
        public Int64RegNode(string nodeName, Namespace nameSpace)
            : this(nodeName, nameSpace, -1) { }

        /// <summary>
        /// Creates a new int64 register node in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use names according to GenICam.</param>
        /// <param name="nameSpace">The Namespace from whither the nodeName is derived.</param>
        /// <param name="address">The address from whence to read the signed int</param>
        public Int64RegNode(string nodeName, Namespace nameSpace, long address)
            : this(CreateGSInt64Node(nodeName, nameSpace, address)) { }
    }
}
