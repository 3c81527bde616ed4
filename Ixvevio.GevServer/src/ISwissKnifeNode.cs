namespace Ixvevio.GevServer {
	/// <summary>
	/// Variables are the node's Child list, used by Formula.
	/// </summary>
	public interface ISwissKnifeNode<_NODE> : IValueNode where _NODE : IValueNode {
		NodeDictionary<_NODE> Variables { get; }

		/// <summary>
		/// define how to calculate the value of this node and what is the value of the variables 
		/// </summary>
		string Formula { get; set; }
	}
}
