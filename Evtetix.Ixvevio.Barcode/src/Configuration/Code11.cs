using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Provides configuration of a barcode reader to read the Code 11 barcode format
    /// </summary>
    public class Code11 : ReaderCommon1DConfigurationBase
    {
        /// <summary>
        /// The check digit mode is stored as the native short, so the native getter can write into
        /// it directly. The enum is only a view over it.
        /// </summary>
        private short _checkDigit;
        /// <summary>
        ///   Constructor that initializes the configuration as specified by the IXVEVIO barcode configuration
        /// </summary>
        public Code11() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        ///   Reader behavior regarding the check digit of this barcode type
        /// </summary>
        public Code11CheckDigit CheckDigit
        {
            get
            {
                return (Code11CheckDigit)_checkDigit;
            }
            set
            {
                // An equal mode returns early, so the object is not marked dirty.
                if (value == CheckDigit)
                {
                    return;
                }
                _checkDigit = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// The native getter fills the check digit mode as a short. The order of out arguments must
        /// match the native signature.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // skip exception handling -> pass it
            BarcodeLib.GetCode11
            (
                handle.NativeHandle,
                out var active,
                out _minDigits,
                out _maxDigits,
                out _checkQuietzone,
                out _checkDigit,
                out _transmitCheckDigit,
                out _inverse
            );
            return active;
        }

        /// <summary>
        /// The raw short check digit mode is passed. A zero return code counts as success.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            var ret = BarcodeLib.SetCode11
            (
                handle.NativeHandle,
                active,
                _minDigits,
                _maxDigits,
                CheckQuietzone,
                _checkDigit,
                TransmitCheckDigit,
                Inverse
            );
            return ret == 0;
        }
    }
}
