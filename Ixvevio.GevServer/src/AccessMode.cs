/*
 * Enumerates read-write, read-only and write-only access, with None as -1.
 */
namespace Ixvevio.GevServer {
	public enum AccessMode {
		None = -1,
		RW = 0,
		RO,
		WO,
	}
}
