using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Support for reading the Interleaved 2-of-5 barcode type.
    /// </summary>
    public class Interleaved2Of5 : ReaderWithBooleanCheckDigitConfigurationBase
    {
        /// <summary>
        /// Creates this object and sets its values to the current default configuration
        /// </summary>
        public Interleaved2Of5() : base()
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
            // Default case -> no exceptions are handled here
            BarcodeLib.Get2of5Interleaved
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
            // Default case -> no exceptions are handled here
            var ret = BarcodeLib.Set2of5Interleaved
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

        /// <summary>
        /// Raises the lower bound that the base class applies to the digit count for this symbology
        /// to 2.
        /// </summary>
        protected override int AbsoluteMinDigits => 2;
    }
}
