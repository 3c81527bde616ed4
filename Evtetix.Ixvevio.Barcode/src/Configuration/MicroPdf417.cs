using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for microPDF417.
    /// </para>
    /// </summary>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class MicroPdf417 : Reader2DWithQuietzoneConfigurationBase
    {
        internal int _orientation;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="MicroPdf417"/> class with default values.
        /// </para>
        /// </summary>
        public MicroPdf417()
        {
            #region Default values

            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();

            #endregion
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the orientation of the code.
        /// </para>
        /// </summary>
        public CodeOrientation Orientation
        {
            get { return (CodeOrientation) this._orientation; }
            set
            {
                // The orientation enum is stored as an int without a range check and passed to the
                // engine as it is.
                if (value == this.Orientation) { return; }
                
                this._orientation = (int) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // Unlike PDF417, this getter reports the active flag directly, so _orientation does
            // not encode activity.
            BarcodeLib.GetMicroPDF417(handle.NativeHandle, out var active, out this._orientation,
                out this._mirrored, out this._inverse, out this._checkQuietzone);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The argument order must match GetMicroPDF417. A nonzero result means failure.
            int r = BarcodeLib.SetMicroPDF417(handle.NativeHandle, active, this._orientation,
                this.Mirrored, this.Inverse, this.CheckQuietzone);
            return (r == 0);
        }
    }
}
