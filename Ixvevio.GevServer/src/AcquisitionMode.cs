namespace Ixvevio.GevServer {
	/// <summary>
	/// Values start at -1 for None, so Manual is 1.
	/// </summary>
	public enum AcquisitionMode {
		/// <summary>
		/// invalid/unknown node info
		/// </summary>
		None = -1,
		/// <summary>
		/// updated at fixed time interval
		/// </summary>
		Automatic = 0,
		/// <summary>
		/// updated on each set/get access
		/// </summary>
		Manual	    
	}
}
