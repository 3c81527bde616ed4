using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// Provides configuration of a barcode reader to read the UPC-A barcode format
    /// </summary>
    public class UpcA : ReaderEanUpcConfigurationBase
    {
        /// <summary>
        /// Constructor that initializes the configuration as specified by the IXVEVIO barcode configuration
        /// </summary>
        public UpcA() : base()
        {
            // The object starts from the library defaults and is marked dirty so that the first
            // write sends all values.
            ReadFromNativeConfig(_defaultProvider);
            SetDirty();
        }

        /// <summary>
        /// The native active flag is returned, and the out argument order must match the native
        /// getter.
        /// </summary>
        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            BarcodeLib.GetUPCA
            (
                handle.NativeHandle,
                out var active,
                out _checkQuietzone,
                out _appendix2,
                out _appendix5,
                out _inverse
            );
            return active;
        }

        /// <summary>
        /// The native return value is ignored, so this method always reports success and the base
        /// class never reloads after a write.
        /// </summary>
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            BarcodeLib.SetUPCA
            (
                handle.NativeHandle,
                active,
                CheckQuietzone,
                Appendix2Present,
                Appendix5Present,
                Inverse
            );
            return true;
        }
    }
}
