/*
 * Declares a node that exposes a collection of grouped nodes.
 */
namespace Ixvevio.GevServer {
	public interface ICategoryNode : INode {
		NodeCollection<INode> Nodes { get; }
	}
}
