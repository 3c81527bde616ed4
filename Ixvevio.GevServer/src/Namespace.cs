namespace Ixvevio.GevServer {
	/// <summary>
	/// Standard is 0, Custom 1, Private 2.
	/// </summary>
	public enum Namespace {
		/// <summary>
		/// defined by the standard
		/// </summary>
		Standard = 0, 
		
		/// <summary>
		/// custom addition
		/// </summary>
		Custom,
		
		/// <summary>
		/// private / undefined
		/// </summary>
		Private, 
	}
}
