namespace Ixvevio.GevServer {
	/// <summary>
	/// Register node caching mode
	/// </summary>
	public enum CachingMode {
		/// <summary>
		/// automatic update caching mode on 'get'
		/// </summary>
		NoCache = 0,
		/// <summary>
		/// uodate caching mode on 'set' or 'get'
		/// </summary>
		WriteThrough,		
		/// <summary>
		/// update caching mode on 'get' after several 'set' caching mode
		/// </summary>
		WriteAround
	}
}
