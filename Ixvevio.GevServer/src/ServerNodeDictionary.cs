/*
 * Mirrors the nodes of a native server in a dictionary keyed by node name. The constructor copies
 * each existing node by counting them, reading each name by index, fetching its handle by name and
 * wrapping it through Node.FromHandle. Get fetches and caches a node lazily when its name is
 * absent. Add and Remove call the native server first and change the managed map and the node's
 * Server link only after a non-negative status. The server is held weakly, so access after it is
 * collected raises ObjectDisposedException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ixvevio.GevServer {
	public class ServerNodeDictionary : NodeDictionaryBase<INode> {
		//
		// reference to the managed Server
		//
		private WeakReference _server = null;

		/// <summary>
		/// The server must be non-null, and the dictionary is filled immediately, so any native
		/// failure during enumeration surfaces as a GevServerException from the constructor.
		/// </summary>
		internal ServerNodeDictionary(GevServer server) {
			if(server == null) throw (new ArgumentNullException("server"));
			this.Server = server;
			this.FillDictionary();
		}

		private void FillDictionary() {
			IntPtr count;
			IntPtr server = this.Server.Handle;
			int status = _GSNodeCount(server, out count);
			if(status < 0) throw GevServerException.FromLastError(status);
			for(int idx = 0; idx < count.ToInt32(); idx++) {
				//
				// get name of node at index 'idx'
				//
				string nodeName;
				// Names are read by index, from 0 up to the count fetched above; the handle is
				// then fetched by that name rather than by index.
				status = _GSNodeList(server, new IntPtr(idx), out nodeName);
				if(status < 0) throw GevServerException.FromLastError(status);
				//
				// get SCP node handle
				//
				IntPtr node;
				status = _GSGetNode(server, nodeName, out node);
				if(status < 0) throw GevServerException.FromLastError(status);
				//
				// create a .Net object of the type of the node
				//
				INode scpNode = Node.FromHandle(node);
				//
				// add the node to the list
				//
				Nodes.Add(nodeName, scpNode);
			}
		}

		/// <summary>
		/// Releases unmanaged and optionally managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// The Disposed check makes repeated calls do nothing. Wrapped nodes are detached and
			// disposed only when disposing is true; with false, only the base cleanup runs.
			if(!Disposed) {
				if(disposing) {
					// Each value is cast to Node, so every entry must be a Node instance; null
					// entries are skipped, and each node's Server link is cleared before it is
					// disposed.
					foreach(Node node in Nodes.Values) {
						if(node != null) {
							node.Server = null;
							node.Dispose();
						}
					}
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Uses two native calls: the first passes a null buffer to learn the required size, and
		/// the second fills a StringBuilder of that capacity. A negative status returns an empty
		/// name together with that status, so callers still see the error. A zero size with a
		/// non-negative status returns an empty name with that success status.
		/// </summary>
		private static int _GSNodeList(IntPtr server, IntPtr index, out string name) {
			IntPtr size = IntPtr.Zero;
			int status = _GSNodeList(server, index, IntPtr.Zero, ref size);
			if(status < 0 || size.ToInt32() == 0) {
				name = string.Empty;
				return status;
			}
			StringBuilder bname = new StringBuilder(size.ToInt32());
			status = _GSNodeList(server, index, bname, ref size);
			if(status >= 0)
				name = bname.ToString();
			else
				name = string.Empty;
			return status;
		}

		/// <summary>
		/// A null node is rejected before its Name is read, and the node is then keyed by its own
		/// Name.
		/// </summary>
		public void Add(INode value) {
			if(value == null) throw (new ArgumentNullException("value"));
			Add(value.Name, value);
		}

		/// <summary>
		/// An unknown key is looked up on the native server and, on success, wrapped and cached. If
		/// the native lookup fails, its status is discarded and the code falls through to the Nodes
		/// indexer with the missing key. A key already mapped to null returns null.
		/// </summary>
		public override INode Get(string key) {
			IntPtr node;
			if(!ContainsKey(key)) {
				int status = _GSGetNode(Server.Handle, key, out node);
				if(status >= 0) {
					//
					// get SCP node handle and make it to a .Net object of an accoding type
					//
					INode newNode = Node.FromHandle(node);
					Nodes.Add(key, newNode);
					return newNode;
				}
			} 
			return Nodes[key];
		}

		public override void Add(string key, INode value) {
			if(key == null) throw (new ArgumentNullException("key"));
			if(value == null) throw (new ArgumentNullException("value"));
			// The key must equal the node's Name because Remove drops the entry by node.Name,
			// which has to hit the same key.
			if(key != value.Name) throw (new ArgumentException("The key and node name are different.", "key"));
			// A key already mapped to null is accepted and overwritten by the indexer assignment
			// below; only a non-null entry is refused.
			if(Nodes.ContainsKey(key)) {
				if(Nodes[key] != null)
					throw new InvalidOperationException("A node with the same name exists in the server.");
			}
			//
			// add node to server
			//
			int status = _GSAddNode(Server.Handle, value.Handle);
			if(status < 0) throw GevServerException.FromLastError(status);

			((Node)value).Server = Server;
			Nodes[key] = value;
		}

		public override bool Remove(string key) {
			// Remove goes through Get, so a name that is not yet cached is first fetched from the
			// native server. A failing native removal throws before either the node's Server link
			// or the managed entry changes.
			Node node = (Node)Get(key);
			
			int status = _GSRemoveNode(Server.Handle, node.Handle);
			if(status < 0) throw GevServerException.FromLastError(status);

			node.Server = null;

			return Nodes.Remove(node.Name);
		}

		/// <summary>
		/// ThrowOnUnmappableChar makes characters that cannot be mapped to ANSI throw instead of
		/// being silently replaced.
		/// </summary>
		[DllImport("CVGEVServer", EntryPoint = "GSGetNode", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
		private static extern int _GSGetNode(IntPtr server, [MarshalAs(UnmanagedType.LPStr)] string nodeName, out IntPtr hNode);

		[DllImport("CVGEVServer", EntryPoint = "GSAddNode")]
		private static extern int _GSAddNode(IntPtr server, IntPtr node);

		[DllImport("CVGEVServer", EntryPoint = "GSRemoveNode")]
		private static extern int _GSRemoveNode(IntPtr server, IntPtr node);

		[DllImport("CVGEVServer", EntryPoint = "GSNodeCount")]
		private static extern int _GSNodeCount(IntPtr server, out IntPtr nodeCount);

		/// <summary>
		/// Two overloads of GSNodeList: the IntPtr buffer form is called with zero to query the
		/// size, and the StringBuilder form receives the ANSI name.
		/// </summary>
		[DllImport("CVGEVServer", EntryPoint = "GSNodeList")]
		private static extern int _GSNodeList(IntPtr server, IntPtr index, IntPtr buffer, ref IntPtr size);
		[DllImport("CVGEVServer", EntryPoint = "GSNodeList", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
		private static extern int _GSNodeList(IntPtr server, IntPtr index, [MarshalAs(UnmanagedType.LPStr)]StringBuilder buffer, ref IntPtr size);

		/// <summary>
		/// The WeakReference keeps this dictionary from holding its server alive; once the server
		/// is collected, every member touching Server throws ObjectDisposedException.
		/// </summary>
		private GevServer Server {
			get {
				if(!_server.IsAlive) throw (new ObjectDisposedException("Server"));
				return _server.Target as GevServer;
			}
			set {
				_server = new WeakReference(value);
			}
		}
	}
}
