/*
 * Declares a node pairing a symbolic string with an integer value.
 */
namespace Ixvevio.GevServer {
	public interface IEnumEntryNode : INode {
		string Symbolic { get; set; }
		long Value { get; set; }
	}
}
