/*
 * Releases a barcode configuration pointer through BarcodeLib.DeleteConfiguration, then zeroes the
 * stored pointer and reports success.
 */
using System;
using Evtetix.Ixvevio.Barcode;

namespace Evtetix.Ixvevio.Runtime.InteropServices
{
	internal class SafeBarcodeReaderConfigHandle : SafeIxvevioObjectHandle
	{
		public SafeBarcodeReaderConfigHandle(IntPtr handle)
			: base(handle)
		{
		}

		protected override bool ReleaseHandle()
		{
			BarcodeLib.DeleteConfiguration(this.handle);
			this.handle = IntPtr.Zero;
			return true;
		}
	}
}
