/*
 * Combines the integer, register and selector contracts and adds a signedness flag.
 */
namespace Ixvevio.GevServer {
	public interface IIntRegNode : IInteger, IRegisterNode, ISelectorNode {
		bool Signed { get; set; }
	}
}
