namespace Ixvevio.GevServer {
	/// <summary>
	/// a string value node
	/// </summary>
	public interface IStringNode : IValueNode {
		/// <summary>
		/// string node value
		/// </summary>
		string Value { get; set; }
	}
}
