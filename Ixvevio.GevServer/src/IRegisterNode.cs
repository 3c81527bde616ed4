namespace Ixvevio.GevServer {
	/// <summary>
	/// Represents an arbitrary register with a name (::name, /featurename)
	/// </summary>
	public interface IRegisterNode : IValueNode {
		/// <summary>
		/// Address and Length are read-only; the address may also come from AddressNodes.
		/// </summary>
		long Address { get; } 
		long Length { get;}
		/// <summary>
		/// define access rights and register behaviour.
		/// </summary>
		AccessMode AccessMode { get; set; }
		CachingMode CachingMode { get; set;}
		long PollingTime { get; set; }
		/// <summary>
		/// Backed by the Invalidator list type.
		/// </summary>
		NodeCollection<INode> InvalidatorNodes { get; }
		NodeCollection<IInteger> AddressNodes { get; }
	}
}
