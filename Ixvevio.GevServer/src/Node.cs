/*
 * Wraps a handle to a native feature node and exposes its attributes as .NET properties. Each
 * accessor first checks that the object is not disposed. It then calls a native entry point with a
 * NodeInfo selector and turns a negative result into a GevServerException. FromHandle asks the
 * native side for the node type and builds the matching subclass. Attributes that point to other
 * nodes (alias, implemented, available, locked) need the node to belong to a server, which is held
 * only weakly, so the partner node can be looked up by name. The native handle is released under a
 * lock by Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ixvevio.GevServer
{
    /// <summary> Implementation of <see cref="INode"/> for unspecialized nodes. </summary>
    public abstract class Node: INode, IDisposable
    {
        #region Native methods
        #region Constants
        /// <summary>
        /// Library name shared by every DllImport in this class; all native calls below resolve
        /// against it.
        /// </summary>
        internal const string DLL = "CVGEVServer";
        #endregion

        #region Node Operations
        [DllImport(DLL, EntryPoint = "GSNType")]
        internal static extern int _GSNType(IntPtr node, out NodeType type);
        [DllImport(DLL, EntryPoint = "GSNGetInfoAsInteger")]
        internal static extern int _GSNGetInfoAsInteger(IntPtr node, NodeInfo cmd, out long info);
        [DllImport(DLL, EntryPoint = "GSNSetInfoAsInteger")]
        internal static extern int _GSNSetInfoAsInteger(IntPtr node, NodeInfo cmd, long info);
        [DllImport(DLL, EntryPoint = "GSNGetInfoAsString")]
        private static extern int _GSNGetInfoAsString(IntPtr node, NodeInfo cmd, IntPtr buffer, ref IntPtr size);
        /// <summary>
        /// Reads a string attribute in two native calls. The first call passes no buffer and gets
        /// the required size back through size. A StringBuilder of that capacity is then filled by
        /// the second call. If either call returns a negative code, or the reported size is 0, info
        /// becomes the empty string. The code of the last call made is returned, so callers can
        /// still throw on it.
        /// </summary>
        internal static int _GSNGetInfoAsString(IntPtr node, NodeInfo cmd, out string info)
        {
            IntPtr size = IntPtr.Zero;
            int result = _GSNGetInfoAsString(node, cmd, IntPtr.Zero, ref size);
            StringBuilder buffer;
            // A failed size query or a zero size skips the second call entirely, so no buffer is
            // allocated.
            if (result < 0 || size.ToInt32() == 0)
            {
                info = string.Empty;
            }
            else
            {
                buffer = new StringBuilder(size.ToInt32());
                result = _GSNGetInfoAsString(node, cmd, buffer, ref size);
                info = result >= 0 ? buffer.ToString() : string.Empty;
            }
            return result;
        }

        /// <summary>
        /// ANSI marshalling; with ThrowOnUnmappableChar, a character the ANSI code page cannot
        /// represent raises an exception instead of being silently replaced.
        /// </summary>
        [DllImport(DLL, EntryPoint = "GSNGetInfoAsString", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        private static extern int _GSNGetInfoAsString(IntPtr node, NodeInfo cmd, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref IntPtr size);
        [DllImport(DLL, EntryPoint = "GSNGetInfoAsNode")]
        private static extern int _GSNGetInfoAsNode(IntPtr node, NodeInfo cmd, out IntPtr valueNode);
        /// <summary>
        /// Resolves a node-valued attribute to the wrapper known to this node's server. It throws
        /// InvalidOperationException when this node is not registered. A zero handle from the
        /// native side means no partner is set, and the default of _Node is returned (null for
        /// reference types). Otherwise the raw handle is wrapped only long enough to read its name.
        /// The result comes from Server.Nodes.Get by that name, not from the temporary wrapper.
        /// </summary>
        internal _Node _GetInfoAsNode<_Node>(NodeInfo cmd) where _Node : INode
        {
            if (Server == null)
                throw new InvalidOperationException("This operation can only be performed on registered feature nodes");
            IntPtr hNode;
            int result = _GSNGetInfoAsNode(Handle, cmd, out hNode);
            if (result < 0)
                throw GevServerException.FromLastError(result);
            if (hNode == IntPtr.Zero)
                return default(_Node);
            // The using block releases the temporary handle even if the lookup throws.
            using (Node node = new DefaultNode(hNode))
                return Server.Nodes.Get<_Node>(node.Name);
        }
        [DllImport(DLL, EntryPoint = "GSNSetInfoAsNode")]
        private static extern int _GSNSetInfoAsNode(IntPtr node, NodeInfo cmd, IntPtr valueNode);
        /// <summary>
        /// Links this node to another node through the given attribute. Both this node and a
        /// non-null valueNode must be registered with a server. Passing null sends a zero handle,
        /// which the property remarks below describe as clearing the link.
        /// </summary>
        internal void _SetInfoAsNode<_Node>(NodeInfo cmd, _Node valueNode) where _Node : INode
        {
            if (Server == null || (valueNode != null && valueNode.Server == null))
                throw new InvalidOperationException("This operation can only be performed on registered feature nodes");
            int result = _GSNSetInfoAsNode(Handle, cmd, valueNode != null ? valueNode.Handle : IntPtr.Zero);
            if (result < 0)
                throw GevServerException.FromLastError(result);
        }
        [DllImport(DLL, EntryPoint = "GSNSetInfoAsString", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        internal static extern int _GSNSetInfoAsString(IntPtr node, NodeInfo cmd, [MarshalAs(UnmanagedType.LPStr)] string info);
        #endregion

        #region Types
        /// <summary>
        /// Numeric values must match the native type codes. Invalid is -1, and the rest count up
        /// implicitly from Unknown = 0, so inserting or reordering members would shift every later
        /// code.
        /// </summary>
        internal enum NodeType
        {
            Invalid = -1,
            Unknown,
            Category,
            IntReg,
            StringReg,
            Integer,
            Boolean,
            Command,
            Enumeration,
            EnumEntry,
            IntSwissKnife,
        }
        /// <summary>
        /// Attribute selector passed to the native Get/Set calls. It is numbered implicitly from
        /// Name = 0, so member order must match the native numbering exactly.
        /// </summary>
        internal enum NodeInfo
        {
            Name,
            DisplayName,
            AccessMode,
            Max,
            Min,
            Increment,
            NumEnumEntries,
            Streamable,
            CachingMode,
            Tooltip,
            Description,
            Visibility,
            PollingTime,
            EventID,
            Namespace,
            RegisterLength,
            RegisterAddress,
            NumberRepresentation,
            Value,
            OnValue,
            OffValue,
            Formula,
            ImposedAccessMode,
            IsImplemented,
            IsAvailable,
            IsLocked,
            Alias,
            Sign
        }
        #endregion
        #endregion

        /// <summary>
        /// Concrete fallback, needed because Node is abstract. It serves node types with no
        /// dedicated class and the short-lived lookup wrapper in _GetInfoAsNode.
        /// </summary>
        internal class DefaultNode: Node
        {
            internal DefaultNode(IntPtr hNode) : base(hNode) { }
        }

        #region Members
        /// <summary>
        /// Native handle; IntPtr.Zero means disposed, and Disposed reads exactly this.
        /// </summary>
        private IntPtr _hNode;
        /// <summary>
        /// The owning server is held weakly so a node never keeps its server alive. The initial
        /// null target means the node is not registered.
        /// </summary>
        private WeakReference _server = new WeakReference(null);
        #endregion

        #region Construction / Cleanup
        /// <summary> Instantiate a <b>Node</b> object. </summary>
        protected Node(IntPtr hNode)
        {
            Handle = hNode;
        }

        /// <summary> Finalizer. </summary>
        ~Node()
        {
            // Runs only if Dispose was never called, passing false because other managed objects
            // may already be finalized.
            Dispose(false);
        }

        /// <summary> Dispose the object. </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit release, the finalizer is suppressed so the GC does not run
            // Dispose(false) again.
            GC.SuppressFinalize(this);
        }

        /// <summary> Tells whether the object is already disposed. </summary>
        public bool Disposed { get { return _hNode == IntPtr.Zero; } }

        /// <summary> Releases the native node handle. </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The lock means two threads disposing the same node at once cannot both pass the
            // Disposed check and release the handle twice.
            lock (this)
            {
                if (!Disposed)
                {
                    // The field is zeroed explicitly after the release call, whatever that call
                    // does with the reference. This guarantees Disposed turns true and later
                    // accessors throw ObjectDisposedException.
                    GevServer._ReleaseObject(ref _hNode);
                    _hNode = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Factory that maps a raw handle to the subclass for its native type. A zero handle or the
        /// Invalid type throws ArgumentException.
        /// </summary>
        internal static INode FromHandle(IntPtr hNode)
        {
            if (hNode == IntPtr.Zero)
                throw new ArgumentException("Native node handle is zero.");
            NodeType type;
            _GSNType(hNode, out type);
            switch (type)
            {
                case NodeType.Invalid:
                    throw new ArgumentException("Native node handle is not a valid node.");
                case NodeType.Category:
                    return new CategoryNode(hNode);
                case NodeType.Integer:
                    return new IntegerNode(hNode);
                case NodeType.IntReg:
                    long length;
                    // RegisterLength is in bytes. For example, a length of 4 yields Int32RegNode
                    // and 8 yields Int64RegNode. Any other length, such as 2, falls back to the
                    // generic IntRegNode.
                    _GSNGetInfoAsInteger(hNode, NodeInfo.RegisterLength, out length);
                    switch (length)
                    {
                        case sizeof(Int32): return new Int32RegNode(hNode);
                        case sizeof(Int64): return new Int64RegNode(hNode);
                        default: return new IntRegNode(hNode);
                    }
                case NodeType.StringReg:
                    return new StringRegNode(hNode);
                case NodeType.Boolean:
                    return new BooleanNode(hNode);
                case NodeType.Command:
                    return new CommandNode(hNode);
                case NodeType.Enumeration:
                    return new EnumerationNode(hNode);
                case NodeType.EnumEntry:
                    return new EnumEntryNode(hNode);
                case NodeType.IntSwissKnife:
                    return new IntSwissKnifeNode(hNode);
                // Unknown, and any type code not listed above, gets a DefaultNode with only the
                // base-class features.
                default:
                    return new DefaultNode(hNode);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter is private and assigned only by the constructor; disposal changes the value
        /// by writing the backing field directly.
        /// </summary>
        public IntPtr Handle
        {
            get { return _hNode; }
            private set { _hNode = value; }
        }

        /// <summary>
        /// Virtual, so subclasses may resolve their server differently.
        /// </summary>
        public virtual GevServer Server
        {
            // Yields null both when the node was never registered and when the server has already
            // been garbage-collected.
            get { return _server.IsAlive && _server.Target != null ? _server.Target as GevServer : null; }
            // Each assignment replaces the weak reference rather than retargeting it. Assigning
            // null makes the node unregistered again.
            internal set { _server = new WeakReference(value); }
        }

        /// <summary>Name of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public string Name
        {
            get
            {
                // Every accessor in this class begins with the same disposal check, so no native
                // call is ever made with a zero handle.
                if (Disposed) throw new ObjectDisposedException("Node");
                string name;
                // Uses the two-call string read above; an empty name comes back as string.Empty,
                // not null.
                int result = _GSNGetInfoAsString(Handle, NodeInfo.Name, out name);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                return name;
            }
        }
        /// <summary>Namespace of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public Namespace Namespace
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                long nameSpace;
                int result = _GSNGetInfoAsInteger(Handle, NodeInfo.Namespace, out nameSpace);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                // The raw native integer is cast without a range check, so an unexpected code
                // yields an undefined Namespace value rather than an error.
                return (Namespace)nameSpace;
            }
        }
        /// <summary>DisplayName of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public string DisplayName
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                string displayName;
                int result = _GSNGetInfoAsString(Handle, NodeInfo.DisplayName, out displayName);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                return displayName;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // The string is marshalled as ANSI; characters outside the code page throw during
                // marshalling, before the native side sees the call.
                int result = _GSNSetInfoAsString(Handle, NodeInfo.DisplayName, value);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
            }
        }
        /// <summary>Tooltip of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public string ToolTip
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                string tooltip;
                int result = _GSNGetInfoAsString(Handle, NodeInfo.Tooltip, out tooltip);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                return tooltip;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                int result = _GSNSetInfoAsString(Handle, NodeInfo.Tooltip, value);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
            }
        }
        /// <summary>Description of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public string Description
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                string desc;
                int result = _GSNGetInfoAsString(Handle, NodeInfo.Description, out desc);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                return desc;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                int result = _GSNSetInfoAsString(Handle, NodeInfo.Description, value);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
            }
        }
        /// <summary>Visibility of the node.</summary>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public Visibility Visibility
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                long visibility;
                int result = _GSNGetInfoAsInteger(Handle, NodeInfo.Visibility, out visibility);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                // The raw native integer is cast straight to Visibility, with no range check.
                return (Visibility)visibility;
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // The enum's numeric value is passed as the native visibility code, widened from
                // int to long.
                int result = _GSNSetInfoAsInteger(Handle, NodeInfo.Visibility, (int)value);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
            }
        }

        /// <summary>Forced access mode to the node.</summary>
        /// <remarks><see cref="AccessMode.None"/> reverts to default access mode.</remarks>
        /// <exception cref="GevServerException">A GigE server specific error occurred. <see cref="GevServerException.ErrorCode"/></exception>
        public AccessMode ImposedAccessMode
        {
            get
            {
                if(Disposed) throw new ObjectDisposedException("Node");                
                long accessMode;
                int result = _GSNGetInfoAsInteger(Handle, NodeInfo.ImposedAccessMode, out accessMode);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
                // Native codes map as -1 to None, 2 to RO, 3 to WO and 4 to RW. Any other code,
                // such as 0 or 1, throws InvalidCastException instead of returning a guess.
                switch (accessMode)
                {
                    case -1: return AccessMode.None;
                    case 2: return AccessMode.RO;
                    case 3: return AccessMode.WO;
                    case 4: return AccessMode.RW;
                }
                throw new InvalidCastException("Invalid access mode");
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // The reverse mapping of the getter. An AccessMode outside these four, which
                // includes any undefined enum value, throws ArgumentException before the native
                // call is made.
                long accessMode = 0;
                switch (value)
                {
                    case AccessMode.RW:
                        accessMode = 4;
                        break;
                    case AccessMode.WO:
                        accessMode = 3;
                        break;
                    case AccessMode.RO:
                        accessMode = 2;
                        break;
                    case AccessMode.None:
                        // -1 is the code that reverts the node to its default access mode.
                        accessMode = -1;
                        break;
                    default:
                        throw new ArgumentException("Invalid AccessMode");
                }
                int result = _GSNSetInfoAsInteger(Handle, NodeInfo.ImposedAccessMode, accessMode);
                if (result < 0)
                    throw GevServerException.FromLastError(result);
            }
        }

        /// <summary>Returns the alias node. If node is not alias, <b>null</b> is returned.</summary>
        /// <remarks><b>null</b> sets the node to non-alias.</remarks>
        public INode AliasNode
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Throws InvalidOperationException when this node is not registered with a server;
                // otherwise returns the alias as the server's wrapper, or null when none is set.
                return _GetInfoAsNode<INode>(NodeInfo.Alias);
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Setting null clears the alias; a non-null value must itself be registered.
                _SetInfoAsNode(NodeInfo.Alias, value);
            }
        }

        /// <summary>Returns the node whose implemented state is indicated by this node or <b>null</b> if node is always implemented.</summary>
        /// <remarks><b>null</b> toggles the node back to always implemented.</remarks>
        public IInteger IsImplementedNode
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // The indicating node is resolved through the server's node list as an IInteger,
                // so registration is required here as well.
                return _GetInfoAsNode<IInteger>(NodeInfo.IsImplemented);
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Null removes the indicating node, so the node counts as always implemented
                // again.
                _SetInfoAsNode(NodeInfo.IsImplemented, value);
            }
        }

        /// <summary>Returns the node whose availability is indicated by this node or <b>null</b> if node is always available.</summary>
        /// <remarks><b>null</b> toggles the node back to always available.</remarks>
        public IInteger IsAvailableNode
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Same lookup as IsImplementedNode, but for the attribute that controls
                // availability.
                return _GetInfoAsNode<IInteger>(NodeInfo.IsAvailable);
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                _SetInfoAsNode(NodeInfo.IsAvailable, value);
            }
        }

        /// <summary>Returns the node whose lock state is indicated by this node or <b>null</b> if node is always unlocked.</summary>
        /// <remarks><b>null</b> toggles the node back to always unlocked.</remarks>
        public IInteger IsLockedNode
        {
            get
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Same lookup again, for the attribute that controls the lock state.
                return _GetInfoAsNode<IInteger>(NodeInfo.IsLocked);
            }
            set
            {
                if (Disposed) throw new ObjectDisposedException("Node");
                // Null clears the lock link, so the node counts as always unlocked.
                _SetInfoAsNode(NodeInfo.IsLocked, value);
            }
        }

        #endregion
    }
}
