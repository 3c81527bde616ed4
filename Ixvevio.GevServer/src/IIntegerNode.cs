namespace Ixvevio.GevServer {
	/// <summary>
	/// a integer value that does not directly rely on a register, it might be calculated with a swissknife.</summary>
	public interface IIntegerNode : IInteger, ISelectorNode {

		/// <summary>
		/// interface to a IInteger node, it might be implemented in terms of a register or a user defined node.
		/// It might be changed by the media, the new value can be returned with 'NodeChanged'
		/// </summary>
		Choice<IInteger, long> MaxConfig { get; set; }

        /// <summary>
        /// Either a linked IInteger node or a constant long, like MaxConfig.
        /// </summary>
        Choice<IInteger, long> MinConfig { get; set; }
        /// <summary>
        /// Step size from a linked node or a constant.
        /// </summary>
        Choice<IInteger, long> IncrementConfig { get; set; }

		/// <summary>
		/// interface to a IInteger node, it might be implemented in terms of a register or a user defined node.
		/// </summary>
		Choice<IInteger, long> ValueConfig { get; set; }
	}
}
