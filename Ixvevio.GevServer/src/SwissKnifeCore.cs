/*
 * Backs swissknife nodes with a helper that weakly references the owning node, wraps its child
 * list as variables, and reads and writes the node's formula text through the native string info
 * calls. Each call resolves the handle through the weak reference, so it throws
 * ObjectDisposedException once the node is collected; a negative native status becomes a
 * GevServerException.
 */
using System;

namespace Ixvevio.GevServer {
	//
	// internal class for ISwissKnifeNode implementation
	//
	internal class SwissKnifeCore<_NODE> where _NODE:IValueNode {
		private WeakReference _node = null;
		private NodeDictionary<_NODE> _variables = null;

		internal SwissKnifeCore(INode node) {
			this.Node = node;
			// The variables dictionary is filled here only if the node already belongs to a
			// server.
			Variables = new NodeDictionary<_NODE>(node, NodeList.Child);
		}

		public NodeDictionary<_NODE> Variables {
			get { return _variables; }
			private set { _variables = value; }
		}

		public string Formula {
			get {
				string buffer;
				int status = Ixvevio.GevServer.Node._GSNGetInfoAsString(Handle, Ixvevio.GevServer.Node.NodeInfo.Formula, out buffer);
				if(status < 0) throw GevServerException.FromLastError(status);
				return buffer;
			}
			set {
				int status = Ixvevio.GevServer.Node._GSNSetInfoAsString(Handle, Ixvevio.GevServer.Node.NodeInfo.Formula, value);
				if(status < 0) throw GevServerException.FromLastError(status);
			}
		}

		protected INode Node {
			get {
				if(!_node.IsAlive) throw (new ObjectDisposedException(_node.ToString()));
				return (INode)_node.Target;
			}
			private set {
				_node = new WeakReference(value);
			}
		}
		protected IntPtr Handle { get { return Node.Handle; } }
	}
}
