using System;

namespace Ixvevio.GevServer {
	/// <summary>
	/// Mirrors one native list of a node (children, selected, invalidators or addresses) keyed by
	/// name; every change goes to the native side first and the managed dictionary only follows on
	/// success.
	/// </summary>
	public class NodeDictionary<_NODE> : NodeDictionaryBase<_NODE> where _NODE:INode {
		//
		// SCP node handle, the NodeDictionary does not need to be closed
		//
		private WeakReference _node = null;
		//
		// list type of this NodeDictionary (Child, Invalitor, Selected, Address)
		//
		private NodeList _list = 0;

		/// <summary>
		/// Without a server the dictionary stays empty, since handles in the list can only be
		/// resolved through the server's node dictionary.
		/// </summary>
		internal NodeDictionary(INode node, NodeList list) {
			this.Node = node;
			this.ListType = list;
			if(node.Server != null)
				//
				// fill the internal Dictionary (PRIVATE)
				//
				this.FillListFromNode();
		}

		protected INode Node {
			get {
				// The owner is held weakly, so using this list after the node was collected throws
				// ObjectDisposedException.
				if(!_node.IsAlive) throw (new ObjectDisposedException(_node.ToString()));
				return (INode)_node.Target;
			}
			private set {
				_node = new WeakReference(value);
			}
		}

		protected IntPtr Handle { get { return Node.Handle; } }

		internal NodeList ListType {
			get { return _list; }
			private set { _list = value; }
		}

		/// <summary>
		/// Gets all the nodes in the Dictionary from the SCP and saves them in the internal (PRIVATE) System.Collections.Generic.
		/// Dictionary.
		/// </summary>
		internal void FillListFromNode() {
			// Cleared first so a refill never keeps entries that were removed natively.
			this.Nodes.Clear();
			//
			// node handle
			//
			IntPtr node = this.Handle;
			int status;
			if(Node.Server != null) {
				//
				// SCP node count in list
				//
				IntPtr count;
				status = NodeListPInvoke._GSNListCount(node, this.ListType, out count);
				if(status < 0) throw GevServerException.FromLastError(status);

				for(int idx = 0; idx < count.ToInt32(); idx++) {
					//
					// get the node name and organizational name in list
					//
					string nodeName, key;
					status = NodeListPInvoke._GSNListEx(node, this._list, new IntPtr(idx), out nodeName, out key);
					if(status < 0) throw GevServerException.FromLastError(status);
					// The node itself is looked up by its name, but the managed entry is stored under
					// the organizational name.
					this.Nodes.Add(key,this.Node.Server.Nodes.Get<_NODE>(nodeName));
				}
			}
		}

		public override void Add(string key, _NODE value) {
			if(Node.Server == null || value.Server == null) throw (new InvalidOperationException("No nodes can be added while the associated nodes are not added to a server."));
			//
			// SCP node handle
			//
			IntPtr node = Handle;

			int status = NodeListPInvoke._GSNAddNodeEx(node, this.ListType, key, value.Handle);
			if(status < 0) throw GevServerException.FromLastError(status);

			// If the managed add fails, for example on a duplicate key, the native add is undone
			// so both lists stay equal.
			try {
				Nodes.Add(key, value);
			} catch(Exception) {
				// remove node to keep SCP and the .Net NodeList in sync
				NodeListPInvoke._GSNRemoveNodeEx(node, this.ListType, key);
				throw;
			}
		}

		public override bool Remove(string key) {
			if(Node.Server == null) throw (new InvalidOperationException("No nodes can be removed while the associated nodes are not added to a server."));

			IntPtr node = Handle;

			int status = NodeListPInvoke._GSNRemoveNodeEx(node, this._list, key);
			if(status < 0) throw GevServerException.FromLastError(status);

			// Returns false when the native removal succeeded but the key was not held managed.
			return Nodes.Remove(key);
		}
	}
}
