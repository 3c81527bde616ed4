using Ixvevio.GevServer;
using System;
using System.Collections.Generic;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Basic readonly wrapper class for node collections.
	/// </summary>
	public class NodeCollection<_NODE> : IList<_NODE>, IDisposable where _NODE : INode
	{
		/// <summary>
		/// The associated GenICam node.
		/// </summary>
		private WeakReference _node;

		/// <summary>
		/// Gets the associated GenICam node.
		/// </summary>
		protected INode Node
		{
			// Throws ObjectDisposedException once the owning node has been collected, so every
			// member that reaches the owner fails this way instead of with a null reference.
			get
			{
                if (!_node.IsAlive) throw new ObjectDisposedException(_node.ToString());

				return (INode)_node.Target;
			}
		}

		protected IntPtr Handle
		{
			get
			{
				return Node.Handle;
			}
		}

		/// <summary>
		/// The internal node list.
		/// </summary>
		private List<_NODE> _nodes = new List<_NODE>();

		/// <summary>
		/// List of nodes that are owned by this list.
		/// </summary>
		private List<INode> _ownedNodes = new List<INode>();

		private NodeList _list;

		internal NodeList ListType
		{
			get { return _list; }
			private set { _list = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeCollection{_NODE}"/> class.
		/// </summary>
		/// <param name="node">The associated GenICam node.</param>
        internal NodeCollection(INode node, NodeList list)
		{
			// Held weakly so this list does not keep its owning node alive.
			_node = new WeakReference(node);
			ListType = list;

			//If server is available, fill the list. Otherwise wait till FillNodes() has been called.
			if (node.Server != null)
				FillListFromNode();
		}

		/// <summary>
		/// Fills the list with all available references.
		/// </summary>
		internal void FillListFromNode()
		{
			// Clearing first means a refill replaces the contents instead of appending; without a
			// server the list simply stays empty.
			_nodes.Clear();

            if (Node.Server == null)
				return;

			//get native handle of node
			IntPtr hNode = Node.Handle;

			//get size of list
			IntPtr count;
			int retVal = NodeListPInvoke._GSNListCount(hNode, ListType, out count);
			if (retVal < 0)
				throw GevServerException.FromLastError(retVal);

			//for all elements in the list
			for (int i = 0; i < count.ToInt32(); i++)
			{
				//get the name of the indexed node
			    string nodeName;
				retVal = NodeListPInvoke._GSNList(hNode, _list, new IntPtr(i), out nodeName);
				if (retVal < 0)
					throw GevServerException.FromLastError(retVal);

                _NODE node = default(_NODE);

                //does a wrapper exist
                INode foundNode;
                Node.Server.Nodes.TryGetValue(nodeName, out foundNode);

                //get the node handle
                IntPtr hFoundNode = IntPtr.Zero;
                NodeListPInvoke._GSNGetNode(hNode, _list, nodeName, ref hFoundNode);

                
                // Reuse the wrapper already registered on the server when it wraps the same native
                // node, or when no native handle came back. The fresh handle is then released
                // through a temporary wrapper, so one wrapper per native node stays in use.
                if (foundNode != null && (foundNode.Handle == hFoundNode || hFoundNode == IntPtr.Zero))//the node references have to be egal or managed node is a virtual node
                {
                    //yes. we can reuse the node from the dictionary
                    node = (_NODE)foundNode;

                    //dispose the handle
                    Ixvevio.GevServer.Node.FromHandle(hFoundNode).Dispose();
				}
                else
                {
                    //otherwise we need a new wrapper
                    node = (_NODE)Ixvevio.GevServer.Node.FromHandle(hFoundNode);
                    // A new wrapper without a server gets the owner's server and is recorded as
                    // owned, so Dispose(true) releases it; wrappers that already had a server are
                    // left to their owner.
                    if (node.Server == null)
                    {
                        ((Node)(INode)node).Server = Node.Server;
                        _ownedNodes.Add(node);
                    }
				}

                //and add to the list
                _nodes.Add(node);
			}
        }

        #region IDisposable members
        /// <summary>
        /// The finalizer passes false, because owned nodes are managed objects that may already be
        /// finalized; they are only disposed on an explicit Dispose.
        /// </summary>
        ~NodeCollection()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed = false;
        public bool Disposed
        {
            get { return _disposed; }
            private set { _disposed = value; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    //dispose for all owned nodes
                    foreach (INode node in _ownedNodes)
                        node.Dispose();

                    _ownedNodes.Clear();
                }

                Disposed = true;
            }
        }
        #endregion

        #region IList implementation

        public int IndexOf(_NODE item)
		{
			return _nodes.IndexOf(item);
		}

		public void Insert(int index, _NODE item)
		{
			throw new NotSupportedException("The method or operation is not supported.");
		}

		public void RemoveAt(int index)
		{
			Remove(_nodes[index]);
		}

		public _NODE this[int index]
		{
			get
			{
				return _nodes[index];
			}
			set
			{
				// Only the managed entry is replaced here; the native list is not touched.
				_nodes[index] = value;
			}
		}

		public void Add(_NODE item)
		{
            //set server of enum entry node
            if (item is IEnumEntryNode)
                ((Node)(INode)item).Server = Node.Server;

			// The native add runs before the managed list changes, so a native failure leaves the
			// managed list untouched.
			if (Node.Server == null || item.Server == null)
                throw new InvalidOperationException("No nodes can be added while the associated nodes are not added to a server.");

			//add node
			int retVal = NodeListPInvoke._GSNAddNode(Handle, ListType, item.Handle);
			if (retVal < 0)
				throw GevServerException.FromLastError(retVal);

			// If the managed bookkeeping throws, the native add is undone so both lists keep the
			// same members.
			try
			{
                if (Node is EnumerationNode && item is EnumEntryNode)
                    ((Node)(INode)item).Server = Node.Server;

                _nodes.Add(item);
			}
			catch (Exception)
			{
				//remove the node from the list again
				NodeListPInvoke._GSNRemoveNode(Handle, ListType, item.Handle);
				throw;
			}
		}

		public void Clear()
		{
			// Walking backwards keeps the remaining indices valid while each entry is removed
			// natively through Remove.
			for (int i = Count - 1; i >= 0; i--)
				RemoveAt(i);
		}

		public bool Contains(_NODE item)
		{
			return _nodes.Contains(item);
		}

		public void CopyTo(_NODE[] array, int arrayIndex)
		{
			throw new NotSupportedException("The method or operation is not supported.");
		}

		public int Count
		{
			get { return _nodes.Count; }
		}

		public bool IsReadOnly
		{
            // IsAlive is tested first so the Node getter cannot throw; the list is read-only
            // without an owner, without a server, or while acquisition runs.
            get { return !_node.IsAlive || Node.Server == null || Node.Server.AcquisitionEnabled; }
		}

		public bool Remove(_NODE item)
		{
			if (Node.Server == null || item.Server == null)
				throw new InvalidOperationException("No nodes can be removed while the associated nodes are not added to a server.");

			// The native removal happens first. The result reports only whether the item was in
			// the managed list.
			int retVal = NodeListPInvoke._GSNRemoveNode(Handle, ListType, item.Handle);
			if (retVal < 0)
				throw GevServerException.FromLastError(retVal);

			return _nodes.Remove(item);
        }
        #endregion

        #region IEnumerable<_NODE> Members

        public IEnumerator<_NODE> GetEnumerator()
        {
            return _nodes.GetEnumerator();
		}
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        #endregion
    }
}
