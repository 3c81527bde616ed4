namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    ///   Barcode read result for Code 128 barcode types
    /// </summary>
    public class ReadResultCode128 : ReadResult1D
    {
        internal ReadResultCode128(Info nativeResult, string text) : base(nativeResult, text)
        {
        }

        private Code128SubType SubType
        {
            // The subtype is taken by casting the native Fnc1 value straight to the enum. No range
            // check is done.
            get { return (Code128SubType)_nativeResult.Fnc1; }
        }
    }
}
