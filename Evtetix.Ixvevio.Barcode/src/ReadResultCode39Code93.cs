using Evtetix.Ixvevio.Barcode;
using Evtetix.Ixvevio.Barcode.Configuration;

namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    ///   Barcode read result for Code 39 and Code 93 barcode types
    /// </summary>
    public class ReadResultCode39Code93 : ReadResult1D
    {
        internal ReadResultCode39Code93(Info nativeResult, string text) : base(nativeResult, text)
        {
        }

        private bool FullAscii
        {
            // Any non-zero native flag counts as true.
            get { return 0 != _nativeResult.FullAscii; }
        }
    }
}
