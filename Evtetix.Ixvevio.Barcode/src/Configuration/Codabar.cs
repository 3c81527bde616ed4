using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Provides configuration of a barcode reader to read the Codabar barcode format
    /// </summary>
    public class Codabar : ReaderWithTransmitStartStopConfigurationBase
    {
        /// <summary>
        ///   Constructor that initializes the configuration as specified by the IXVEVIO barcode configuration
        /// </summary>
        public Codabar() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        /// The start/stop flag sits between the transmit-check-digit flag and inverse. This order
        /// must match the native getter.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // Default case -> no exceptions are handled here
            BarcodeLib.GetCodabar
            (
                handle.NativeHandle,
                out var active,
                out _minDigits,
                out _maxDigits,
                out _checkQuietzone,
                out _evalCheckDigit,
                out _transmitCheckDigit,
                out _transmitStartStop,
                out _inverse
            );
            return active;
        }

        /// <summary>
        /// The argument order mirrors the getter. A zero return code counts as success.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Default case -> no exceptions are handled here
            var ret = BarcodeLib.SetCodabar
            (
                handle.NativeHandle,
                active,
                _minDigits,
                _maxDigits,
                CheckQuietzone,
                EvaluateCheckDigit,
                TransmitCheckDigit,
                TransmitStartStop,
                Inverse
            );
            return ret == 0;
        }
    }
}
