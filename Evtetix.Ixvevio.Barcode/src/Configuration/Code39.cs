using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Provides configuration of a barcode reader to read the Code 39 barcode format
    /// </summary>
    public class Code39 : ReaderWithTransmitStartStopConfigurationBase
    {
        /// <summary>
        /// This field is filled directly as an out argument by the native getter.
        /// </summary>
        internal bool _fullAscii;

        /// <summary>
        ///   Constructor that initializes the configuration as specified by the IXVEVIO barcode configuration
        /// </summary>
        public Code39() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        ///   Allow special encodings for full Ascii encoding using additional characters
        /// </summary>
        public bool AllowFullAscii
        {
            get
            {
                return _fullAscii;
            }
            set
            {
                if (value == _fullAscii)
                {
                    return;
                }
                _fullAscii = value;
                SetDirty();
            }
        }

        /// <summary>
        /// The full-ASCII flag comes just before inverse. This order must match the native getter.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // skip exception handling -> pass it
            BarcodeLib.GetCode39
            (
                handle.NativeHandle,
                out var active,
                out _minDigits,
                out _maxDigits,
                out _checkQuietzone,
                out _evalCheckDigit,
                out _transmitCheckDigit,
                out _transmitStartStop,
                out _fullAscii,
                out _inverse
            );
            return active;
        }

        /// <summary>
        /// The argument order mirrors the getter, with the full-ASCII flag before inverse. A zero
        /// return code counts as success.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // skip exception handling -> pass it
            var ret = BarcodeLib.SetCode39
            (
                handle.NativeHandle,
                active,
                _minDigits,
                _maxDigits,
                CheckQuietzone,
                EvaluateCheckDigit,
                TransmitCheckDigit,
                TransmitStartStop,
                AllowFullAscii,
                Inverse
            );
            return ret == 0;
        }
    }
}
