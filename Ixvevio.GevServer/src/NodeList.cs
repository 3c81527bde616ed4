/*
 * Names the node list kinds passed to native list calls: child, selected, invalidator, addresses.
 */
namespace Ixvevio.GevServer {
	internal enum NodeList {
		Child = 0,
		Selected,
		Invalidator,
		Addresses
	}
}
