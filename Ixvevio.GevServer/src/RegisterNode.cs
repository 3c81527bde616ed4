using System;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Base class for all register nodes.
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.ValueNode"/>
    /// <seealso cref="Ixvevio.GevServer.IRegisterNode"/>
    public abstract class RegisterNode : ValueNode, IRegisterNode
    {
        /// <summary>
        /// Both lists are created in the constructor. The setters are private, so a list can only
        /// be replaced from within this class.
        /// </summary>
        private NodeCollection<INode> _invalidatorNodes;
        private NodeCollection<IInteger> _addressNodes;

        /// <summary>
        /// Creates a new IRegisterNode. Will throw an exception if the handle is not one of the register types.
        /// </summary>
        /// <param name="hNode"></param>
        protected RegisterNode(IntPtr hNode)
            : base(hNode)
        {
            // Lists
            InvalidatorNodes = new NodeCollection<INode>(this, NodeList.Invalidator);
            // The lists are built after the base constructor has stored the handle, because each
            // collection is bound to this node.
            AddressNodes = new NodeCollection<IInteger>(this, NodeList.Addresses);
        }

        /// <summary>
        /// Assigns a server to the node; the register lists are then filled from the native node.
        /// </summary>
        public override GevServer Server
        {
            get { return base.Server; }
            internal set
            {
                base.Server = value;
                InvalidatorNodes.FillListFromNode();
                AddressNodes.FillListFromNode();
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets access mode of the node (RO, WO, RW).
        /// This property can be locked depending on the value of other features (default value of LockFeatures is true).
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        /// <exception cref="System.InvalidCastException">The register node was not one of 'RO', 'WO' or 'RW'.</exception>
        public AccessMode AccessMode
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.AccessMode, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                // Native access codes 2, 3 and 4 map to RO, WO and RW. Any other code, including
                // NA or NI states, throws InvalidCastException.
                switch (result)
                {
                    case 2: // IAI_RO
                        return AccessMode.RO;
                    case 3: // IAI_WO
                        return AccessMode.WO;
                    case 4: // IAI_RW
                        return AccessMode.RW;
                    default:
                        break;
                }

                throw new InvalidCastException("Invalid access mode");
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // Every valid enum path overwrites this 0, so 0 is never sent to the native side.
                long access = 0;

                switch (value)
                {
                    case AccessMode.RW:
                        access = 4; // IAI_RW
                        break;
                    case AccessMode.WO:
                        access = 3; // IAI_WO
                        break;
                    case AccessMode.RO:
                        access = 2; // IAI_RO
                        break;
                    default:
                        throw new ArgumentException("Invalid AccessMode");
                    
                }

                // This must stay the exact inverse of the getter's mapping, or a value read back
                // will not round-trip.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.AccessMode, access);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Gets or sets caching mode of the node (WriteThrough, WriteAround, NoCache).
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public CachingMode CachingMode
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.CachingMode, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                // The cast is unchecked, so codes that the enum does not define pass through as
                // they are.
                return (CachingMode)result;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.CachingMode, (int)value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }
        }

        /// <summary>
        /// Gets the register address.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public Int64 Address
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");
                
                // Read-only here. The address is fixed when the node is created, for example by
                // CreateGSInt32Node.
                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.RegisterAddress, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }            
        }

        /// <summary>
        /// Gets the length of the register in bytes.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public Int64 Length
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");
                
                // Derived classes check this length in their constructors: 4 for Int32RegNode and
                // 8 for Int64RegNode.
                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.RegisterLength, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets polling time associated to feature that require regular polling.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        /// <exception cref="GevServerException">An internal error was reported from the Server.</exception>
        public Int64 PollingTime
        {
            get
            {
                long result;

                if (Disposed) throw new ObjectDisposedException("Node");

                int ret = _GSNGetInfoAsInteger(Handle, NodeInfo.PollingTime, out result);
                if (ret < 0) throw GevServerException.FromLastError(ret);

                return result;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                // The value is passed through unvalidated, so any limit on polling time comes from
                // the native side.
                int ret = _GSNSetInfoAsInteger(Handle, NodeInfo.PollingTime, value);
                if (ret < 0) throw GevServerException.FromLastError(ret);
            }

        }


        /// <summary>
        /// Gets a collection of the nodes that is inavlidates if its value is changed.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public NodeCollection<INode> InvalidatorNodes
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                return _invalidatorNodes;
            }
            private set
            {
                _invalidatorNodes = value;
            }
        }

        /// <summary>
        /// Gets a collection of the address nodes.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The node has been disposed. You cannot use it anymore.</exception>
        public NodeCollection<IInteger> AddressNodes
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");

                return _addressNodes;
            }
            private set
            {
                _addressNodes = value;
            }
        }
        #endregion Properties
    }
}
