using Evtetix.Ixvevio.Barcode.Configuration;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    ///   Provides configuration of a barcode reader to read the MSI Plessey barcode format
    /// </summary>
    public class MsiPlessey : ReaderCommon1DConfigurationBase
    {
        /// <summary>
        /// The check digit mode is stored as the native short, so the native getter can write into
        /// it directly. The enum is only a view over it.
        /// </summary>
        private short _checkDigit;

        /// <summary>
        ///   Constructor that initializes the configuration as specified by the IXVEVIO barcode configuration
        /// </summary>
        public MsiPlessey() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        ///   Reader behavior regarding the check digit of this barcode type
        /// </summary>
        public MsiPlesseyCheckDigit CheckDigit
        {
            get
            {
                return (MsiPlesseyCheckDigit)_checkDigit;
            }
            set
            {
                // The stored value is compared through the enum cast, so an equal mode returns
                // early without marking the object dirty.
                if (value == CheckDigit)
                {
                    return;
                }
                _checkDigit = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// The native getter writes the check digit mode straight into the short field. The order
        /// of out arguments must match the native signature.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // skip exception handling -> pass it
            BarcodeLib.GetMSIPlessey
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
        /// The raw short is passed, not the enum. A zero return code counts as success.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // skip exception handling -> pass it
            var retVal = BarcodeLib.SetMSIPlessey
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
            return retVal == 0;
        }
    }
}
