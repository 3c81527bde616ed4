/*
 * Lists the ways an integer value can be represented, with None as -1.
 */
using System;

namespace Ixvevio.GevServer {
	public enum NumberRepresentation {
		None = -1,
		Linear = 0,
		Logarithmic,
		Boolean,
		PureNumber,
		HexNumber,
    }
}
