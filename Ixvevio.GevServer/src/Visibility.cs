namespace Ixvevio.GevServer {
	/// <summary>
	/// Invisible is -1, below Beginner.
	/// </summary>
	public enum Visibility {
		Beginner = 0,
		Expert = 1,
		Guru = 2,
		Invisible = -1
	}
}
