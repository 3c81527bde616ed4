using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Barcode configuration for the Code 128 type
    /// </summary>
    public class Code128 : ReaderWithBooleanCheckDigitConfigurationBase
    {
        /// <summary>
        ///   Constructor that initializes the configuration as specified by the IXVEVIO Barcode configuration
        /// </summary>
        public Code128() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        /// The out argument order must match the native signature. The native active flag is
        /// returned.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // default case of handling -> skip
            BarcodeLib.GetCode128
            (
                handle.NativeHandle,
                out var active,
                out _minDigits,
                out _maxDigits,
                out _checkQuietzone,
                out _evalCheckDigit,
                out _transmitCheckDigit,
                out _inverse
            );
            return active;
        }

        /// <summary>
        /// The digit limits are passed from the backing fields. A zero return code counts as
        /// success.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // skip default case of handling -> pass it
            var ret = BarcodeLib.SetCode128
            (
                handle.NativeHandle,
                active,
                _minDigits,
                _maxDigits,
                CheckQuietzone,
                EvaluateCheckDigit,
                TransmitCheckDigit,
                Inverse
            );
            return ret == 0;
        }
    }
}
