/*
 * Declares an executable node with a done flag, a polling time, and command and value sources.
 */
namespace Ixvevio.GevServer {
	public interface ICommandNode : INode {
		bool IsDone { get; }
		void Execute();
		long PollingTime { get; set; }
		Choice<IInteger, long> CommandValueConfig { get; set; }
		Choice<IInteger, long> ValueConfig { get; set; }
	}
}
