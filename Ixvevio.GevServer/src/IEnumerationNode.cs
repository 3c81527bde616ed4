/*
 * Declares a selector node holding entry nodes, a current value and its value source.
 */
namespace Ixvevio.GevServer {
	public interface IEnumerationNode : ISelectorNode {
		NodeCollection<IEnumEntryNode> Entries { get; }
		EnumValue Value { get; set; }
		Choice<IInteger, long> ValueConfig { get; set; }
	}
}
