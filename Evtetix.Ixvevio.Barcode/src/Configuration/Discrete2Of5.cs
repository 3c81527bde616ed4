using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// Used to configure the discrete 2-of-5 barcode reading.
    /// </summary>
    public class Discrete2Of5 : ReaderWithBooleanCheckDigitConfigurationBase
    {
        /// <summary>
        /// Creates this object and sets its values to the current default configuration
        /// </summary>
        public Discrete2Of5() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        /// The out argument order must match the native signature. The native active flag is
        /// returned rather than the call's return code.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // skip exception handling -> pass it
            BarcodeLib.Get2of5Discrete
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
            // skip exception handling -> pass it
            var ret = BarcodeLib.Set2of5Discrete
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
