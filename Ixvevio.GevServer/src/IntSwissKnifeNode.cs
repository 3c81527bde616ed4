using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Generic integer node in the tree structure. Value is calculated by mathematical and logical expressions.
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.ValueNode"/>
    /// <seealso cref="Ixvevio.GevServer.ISwissKnifeNode{TNodeType}"/>
    /// <seealso cref="Ixvevio.GevServer.IInteger"/>
    public class IntSwissKnifeNode : ValueNode, IInteger, ISwissKnifeNode<IInteger>
    {
        /// <summary>
        /// Formula and Variables are delegated to this core, which is created only after the type
        /// check succeeds.
        /// </summary>
        private SwissKnifeCore<IInteger> _intCore = null;

        #region DLLImports
        
        /// <summary>
        /// The name is marshalled as ANSI. A character with no ANSI mapping throws before the
        /// native call is made.
        /// </summary>
        [DllImport("CVGEVServer", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private static extern IntPtr CreateGSIntSwissKnifeNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

        #endregion

        /// <summary>
        /// Creates a new IntSwissKnifeNode from the given handle. Will throw an exception, if the type of the handle is not IntSwissKnifeNode.
        /// </summary>
        /// <param name="hNode"></param>
        internal IntSwissKnifeNode(IntPtr hNode)
            : base(hNode)
        {
            // Only correct NodeType allowed
            NodeType type;
            // The status of _GSNType is ignored. Only an IntSwissKnife handle passes the check,
            // which is stricter than in IntegerNode.
            _GSNType(hNode, out type);
            // Throws without disposing the base, unlike the IntReg constructor.
            if (type != NodeType.IntSwissKnife)
                throw new InvalidCastException("Handle is not an IntSwissKnife node.");

            // Created last, so an invalid handle never gets a core.
            _intCore = new SwissKnifeCore<IInteger>(this);
        }

        /// <summary>
        /// Creates a new SwissKnifeNode in the custom features set. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node after the "Cust_" prefix in Camera Explorer but without the "_Val" suffix. 
        /// This name will be the name in the internal tree structure, too. Use values or variables with correct names from GenICam.</param>
        public IntSwissKnifeNode(string nodeName)
            : this(CreateGSIntSwissKnifeNode(nodeName, Namespace.Custom)) { }

        /// <summary>
        /// Creates a new SwissKnifeNode in the specified name space. The node will have to be registered 
        /// to a <see cref="GevServer"/> in order to work properly.
        /// </summary>
        /// <param name="nodeName">The specific node name after the "Cam_" prefix and without the "_Val" suffix in Camera Explorer. 
        /// This name will be the name in the internal tree structure, too. Use values or variables with correct names from GenICam.</param>
        public IntSwissKnifeNode(string nodeName, Namespace nameSpace)
            : this(CreateGSIntSwissKnifeNode(nodeName, nameSpace)) { }

        #region Properties

        /// <summary>
        /// Gets the dictionary of all variables usable in the equation.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node or variable has been disposed. You cannot use it anymore.</exception>
        public NodeDictionary<IInteger> Variables
        {
            // There is no Disposed check here, so disposal is reported only if the core checks for
            // it.
            get { return _intCore.Variables; }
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
            internal set
            {
                base.Server = value;
                // The base server is set before the variables are filled from the native node, so
                // the lookups can resolve through the server.
                Variables.FillListFromNode();
            }
        }

        /// <summary>
        /// Gets or sets the formula used to calculate the resulting node’s value.
        /// The step by step workflow is explained in <seealso cref="ISwissKnifeNode{TNodeType}"/>
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="System.ArgumentNullException">If formula is <see langword="null"/>.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public string Formula
        {
            get
            {
                // Validation and disposal checks are delegated to the core.
                return _intCore.Formula;
            }
            set
            {
                _intCore.Formula = value;
            }
        }
        
        /// <summary>
        /// Gets the resulting value after evaulation of the formula.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="System.OverflowException">The value was out of range.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public new long Value
        {
            // This hides ValueNode.Value with new rather than overriding it. A reference typed as
            // ValueNode therefore does not reach this getter.
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                // Reads the formula's computed result through IntegerNode's native entry point.
                int ret = IntegerNode._GSNGetAsInteger(Handle, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
            set
            {
                // The value is computed from the formula, so every set throws, whatever the
                // argument.
                throw new NotSupportedException("Set operations are not supported on SwissKnife nodes.");
            }
        }

        #endregion Properties

        #region Methods

        #region Int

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

                // The range values here are read only; this node has no setter that checks against
                // them.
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

                // The enum is narrowed to int before the native call, as in the other integer
                // nodes.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.NumberRepresentation, (int)value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        #endregion Int

        #region Value

        /// <summary>
        /// Sets the value of the node from a string.
        /// </summary>
        /// <param name="value">Value as a string.</param>
        public override void FromString(String value)
        {
            // Throws for any string, including null, because a computed node cannot be assigned a
            // value.
            throw new NotSupportedException("Set operations are not supported on SwissKnife nodes.");
        }

        #endregion Value

        #endregion
    }
}
