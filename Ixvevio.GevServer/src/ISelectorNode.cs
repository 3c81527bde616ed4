/*
 * Declares a value node that exposes the collection of nodes it selects.
 */
namespace Ixvevio.GevServer {
	public interface ISelectorNode : IValueNode {
        NodeCollection<INode> SelectedNodes { get; }
	}
}
