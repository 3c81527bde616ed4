/*
 * Declares an integer value node with read-only bounds and increment, a settable value and a
 * representation.
 */
namespace Ixvevio.GevServer {
	public interface IInteger : IValueNode {
        long MinValue { get; }
        long MaxValue { get; }
		long Increment { get; }
		long Value { get; set; }
		NumberRepresentation Representation { get; set; }
	}
}
