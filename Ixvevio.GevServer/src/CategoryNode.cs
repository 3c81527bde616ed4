using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Folder node; its child list is loaded from native state when the node is attached to a
	/// server.
	/// </summary>
	public class CategoryNode : Node, ICategoryNode
	{
		private NodeCollection<INode> _childNodes;

		[DllImport("CVGEVServer", EntryPoint = "CreateGSCategoryNode", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
		private static extern IntPtr _CreateGSCategoryNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

		internal CategoryNode(IntPtr hNode) : base(hNode)
		{
			NodeType type;
			_GSNType(hNode, out type);
			if (type != NodeType.Category) throw new InvalidCastException("Handle is not a Category node.");
			// Child list is created empty here and filled when Server is assigned.
			Nodes = new NodeCollection<INode>(this, NodeList.Child);
		}


		/// <summary>
		/// Creates a new category node with specified name.
		/// By default it is created in the <see cref="Namespace.Custom"/> namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		public CategoryNode(string nodeName) : this(nodeName, Namespace.Custom) { }
		/// <summary>
		/// Creates a new category node with specified name in the specified namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="nameSpace"><see cref="Ixvevio.GevServer.Namespace">Namespace</see> to create the node in</param>
		public CategoryNode(string nodeName, Namespace nameSpace) : this(_CreateGSCategoryNode(nodeName, nameSpace)) { }

		protected override void Dispose(bool disposing)
		{
			// Children are disposed only on explicit disposal; during finalization they may
			// already be finalized.
			if (!Disposed && disposing)
			{
				Nodes.Dispose();
			}
			base.Dispose(disposing);
		}

		public override string ToString()
		{
			return Name;
		}

		public NodeCollection<INode> Nodes
		{
			get { return _childNodes; }
			private set { _childNodes = value; }
		}


		public override GevServer Server
		{
			get
			{
				return base.Server;
			}
			internal set
			{
				base.Server = value;
				// Must follow the base assignment so the children resolve against the new server.
				Nodes.FillListFromNode();
			}
		}
	}
}
