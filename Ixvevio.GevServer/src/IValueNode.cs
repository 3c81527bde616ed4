/*
 * Declares a node that parses values from strings and raises read and written events.
 */
using System;

namespace Ixvevio.GevServer {
	public interface IValueNode : INode {
		void FromString(string value);

		bool Streamable { get ; set; }

		event EventHandler Read;

		event EventHandler Written;
	}
}
