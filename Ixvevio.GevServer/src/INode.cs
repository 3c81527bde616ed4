/*
 * Declares the base node contract: a disposable object tied to a server and a native handle,
 * carrying a name, namespace, descriptive texts, visibility, imposed access, an alias, and integer
 * nodes for implemented, available and locked states.
 */
using System;

namespace Ixvevio.GevServer {
	public interface INode : IDisposable {
		GevServer Server { get; }

		IntPtr Handle { get; }

		string Name { get; }

		Namespace Namespace { get; }

		string DisplayName { get; set; }

		string ToolTip { get; set; }

		string Description { get; set; }
		
		/// <summary>
		/// Visibility of this node for the user
		/// </summary>
		Visibility Visibility { get; set; }

		AccessMode ImposedAccessMode { get; set; }

		INode AliasNode { get; set; }
		
		IInteger IsImplementedNode { get; set; }

		IInteger IsAvailableNode { get; set; }

		IInteger IsLockedNode { get; set; }
	}
}
