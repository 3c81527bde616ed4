using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// A basic interger node in the tree structure.
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.ValueNode"/>
    /// <seealso cref="Ixvevio.GevServer.IIntegerNode"/>
    public class IntegerNode : ValueNode, IIntegerNode
    {
        /// <summary>
        /// Backing field for SelectedNodes. It is assigned once in the handle constructor and
        /// disposed in Dispose.
        /// </summary>
        private NodeCollection<INode> _selectedNodes;

        #region Pinvokes

        /// <summary>
        /// Shared by IntRegNode and IntSwissKnifeNode, which read and write their values through
        /// these same entry points. Renaming them or making them private breaks those classes.
        /// </summary>
        [DllImport("CVGEVServer", EntryPoint = "GSNGetAsInteger")]
        internal static extern int _GSNGetAsInteger(IntPtr node, out long value);

        [DllImport("CVGEVServer", EntryPoint = "GSNSetAsInteger")]
        internal static extern int _GSNSetAsInteger(IntPtr node, long value);

        #endregion

        #region DLLImports

        /// <summary>
        /// The name is marshalled as an ANSI string. ThrowOnUnmappableChar makes a character with
        /// no ANSI mapping raise an exception rather than be replaced silently.
        /// </summary>
        [DllImport("CVGEVServer", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private static extern IntPtr CreateGSIntegerNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);
        #endregion
        
        /// <summary>
        /// Creates a new IntegerNode from the given handle. Will throw an exception, if the type of the handle is not IntegerNode.
        /// </summary>
        /// <param name="hNode"></param>
        internal IntegerNode(IntPtr hNode)
            :base(hNode)
        {
            // Check if handle references node of correct type
            NodeType type;
            // The status returned by _GSNType is ignored, so a failing call leaves type with
            // whatever value the out parameter produced.
            _GSNType(hNode, out type);
            // IntSwissKnife handles are accepted as well as Integer handles, so an IntegerNode can
            // wrap a formula node. Unlike the IntReg constructor, this path throws without
            // disposing the base first.
            if (type != NodeType.Integer && type != NodeType.IntSwissKnife)
                throw new InvalidCastException("Handle is not an Integer node.");

            // Lists
            SelectedNodes = new NodeCollection<INode>(this, NodeList.Selected);
        }

        /// <summary>
        /// Creates a new integer node in the custom features set. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use values or variables with correct names from GenICam.</param>
        public IntegerNode(string nodeName)
            : this(CreateGSIntegerNode(nodeName, Namespace.Custom)) { }

        /// <summary>
        /// Creates a new integer node in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node name after the &lt;NameSpace&gt;_ and without the _&lt;NameSpace&gt; suffix in Camera Explorer. 
        /// This name will be the name in the internal tree structure, too. Use values or variables with correct names from GenICam.</param> 
        public IntegerNode(string nodeName, Namespace nameSpace)
            : this(CreateGSIntegerNode(nodeName, nameSpace)) { }

        /// <summary>
        /// Disposes the node if not already done manually.
        /// </summary>
        /// <param name="disposing">True if called by Dispose, false if called by the destructor. You should only access unmanaged code outside of the packet, if this parameter is true.</param>
        protected override void Dispose(bool disposing)
        {
            // The Disposed check keeps a second Dispose call from disposing the collection again.
            // The disposing flag keeps the finalizer path away from managed objects.
            if (!Disposed && disposing)
            {
                SelectedNodes.Dispose();
            }

            // Runs after the collection is released, so the handle is still valid while
            // SelectedNodes tears down.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the value of the node from a string.
        /// </summary>
        /// <param name="value">Value as a string.</param>
        public override void FromString(String value)
        {
            // Int64.Parse throws FormatException or OverflowException before any native call is
            // made. The parsed value then goes through the range checks in the Value setter.
            Value = Int64.Parse(value);
        }

        /// <summary>
        /// Formats the current native value in decimal, whatever Representation is set to.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        #region Properties

        /// <summary>
        /// Gets the minimum value of the range. This property must not be valid value for this node because of direct influence from other nodes in the node map.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public long MinValue
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                // A negative status means failure. Zero and positive codes are treated as success
                // throughout this class.
                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.Min, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
        }

        /// <summary>
        /// Gets the maximum value of the range. This property must not be valid value for this node because of direct influence from other nodes in the node map.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public long MaxValue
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
        public long Increment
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
        /// Gets or sets the value of the feature. For GenICam compliant cameras, the values are validated.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="System.OverflowException">The value was out of range.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public virtual long Value
        {
            get 
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetAsInteger(Handle, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
            // Min and Max are read from the native side on every set, so the bounds always reflect
            // the current node map. Increment is not checked here.
            set
            {
                if (Disposed)
                    throw new ObjectDisposedException("Node");

                // Each bound is read once for the comparison and again for the message. For
                // example, with Min 0, setting -5 throws "-5 is less than MinValue: 0".
                if (value < MinValue)
                    throw new OverflowException(value.ToString() + " is less than MinValue: " + MinValue.ToString());
                if (value > MaxValue)
                    throw new OverflowException(value.ToString() + " is greater than MaxValue: " + MaxValue.ToString());
                
                // The native call can still reject a value that lies inside [Min, Max]. That
                // rejection surfaces as a GevServerException.
                int ret = _GSNSetAsInteger(Handle, value);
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
                
                // The raw integer is cast without a check, so an unknown code becomes an undefined
                // enum value instead of throwing.
                return (NumberRepresentation)result;
            }
            set 
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The enum is narrowed to int before it is widened to the native argument type.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.NumberRepresentation, (int)value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Gets a collection of the selected nodes.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public NodeCollection<INode> SelectedNodes
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                return _selectedNodes;
            }
            private set
            {
                _selectedNodes = value;
            }
        }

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
            // The base setter runs first so that the node has a server before the selected list is
            // filled from the native node.
            internal set
            {
                base.Server = value;
                SelectedNodes.FillListFromNode();
            }
        }

        #endregion Properties

        #region Configuration

        /// <summary>
        /// Maximum value of the increment.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The configuration value cannot be <see langword="null"/>.</exception>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public Choice<IInteger, long> MaxConfig
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // If a linked node supplies the maximum, that node is returned. Otherwise the
                // getter falls back to the current numeric MaxValue.
                IInteger n = _GetInfoAsNode<IInteger>(NodeInfo.Max);
                if (n != null)
                    return new Choice<IInteger, long>(n);

                return MaxValue;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // An unset Choice is rejected with NullReferenceException, even though the
                // documentation lists ArgumentNullException.
                if (!value.IsSet)
                    throw new NullReferenceException("No configuration set.");

                if (value.IsFirst)
                {
                    // A node that is not a ValueNode becomes null through the as-cast, and that
                    // null is handed to _SetInfoAsNode.
                    _SetInfoAsNode<ValueNode>(NodeInfo.Max, value.First as ValueNode);
                    return;
                }

                // The Choice is passed directly as the integer argument. This relies on a
                // conversion from Choice to the native parameter type.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.Max, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Minimum value of the increment.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The configuration value cannot be <see langword="null"/>.</exception>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public Choice<IInteger, long> MinConfig
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The same node-or-constant rule as MaxConfig, applied to the minimum.
                IInteger n = _GetInfoAsNode<IInteger>(NodeInfo.Min);
                if (n != null)
                    return new Choice<IInteger, long>(n);

                return MinValue;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                if (!value.IsSet)
                    throw new NullReferenceException("No configuration set.");

                if (value.IsFirst)
                {
                    _SetInfoAsNode<ValueNode>(NodeInfo.Min, value.First as ValueNode);
                    return;
                }

                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.Min, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Increment configured by <see cref="Ixvevio.GevServer.Choice{int64,int64}"/>
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The configuration value cannot be <see langword="null"/>.</exception>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public Choice<IInteger, long> IncrementConfig
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The same node-or-constant rule as MaxConfig, applied to the increment.
                IInteger n = _GetInfoAsNode<IInteger>(NodeInfo.Increment);
                if (n != null)
                    return new Choice<IInteger, long>(n);

                return Increment;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                if (!value.IsSet)
                    throw new NullReferenceException("No configuration set.");

                if (value.IsFirst)
                {
                    _SetInfoAsNode<ValueNode>(NodeInfo.Increment, value.First as ValueNode);
                    return;
                }

                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.Increment, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Value configured by <see cref="Ixvevio.GevServer.Choice{int64,int64}"/>
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The configuration value cannot be <see langword="null"/>.</exception>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public Choice<IInteger, long> ValueConfig
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // If no linked value node is set, the getter returns the current Value, which is
                // itself a native read.
                IInteger n = _GetInfoAsNode<IInteger>(NodeInfo.Value);
                if (n != null)
                    return new Choice<IInteger, long>(n);

                return Value;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                if (!value.IsSet)
                    throw new NullReferenceException("No configuration set.");

                if (value.IsFirst)
                {
                    _SetInfoAsNode<ValueNode>(NodeInfo.Value, value.First as ValueNode);
                    return;
                }

                // This writes the configured value info directly and does not go through the Min
                // and Max checks in the Value setter.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.Value, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        #endregion
    }
}
