/*
 * Declares a value node with a bool Value, integer On/Off values and a value source.
 */
namespace Ixvevio.GevServer {
	public interface IBooleanNode : IValueNode {
		long OnValue { get; set; }
		long OffValue { get; set; }
		Choice<IInteger, long> ValueConfig { get; set; }
		bool Value { get; set; }
	}
}
