using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Four State USPS.
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class FourStateUsps : ReaderFourStateConfigurationBase
    {
        internal short _lsb;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="FourStateUsps"/> class with default values.
        /// </para>
        /// </summary>
        public FourStateUsps()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the LSB of the code.
        /// </para>
        /// </summary>
        public FourStateLsb LsbPosition
        {
            get { return (FourStateLsb) _lsb; }
            set
            {
                // The value is compared as an enum, so an undefined LsbPosition cast from an
                // integer is still stored without any check.
                if (value == this.LsbPosition) { return; }

                this._lsb = (short) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The LSB and the shared four-state fields are read by position straight from the
            // engine.
            BarcodeLib.GetFourStateUSPS(handle.NativeHandle, out var active, out this._lsb, out this._threshold,
                out this._inverse, out this._mirrored, out this._quietzone);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Inverse and Mirrored are passed through their properties, while threshold and quiet
            // zone are passed from the raw fields.
            int r = BarcodeLib.SetFourStateUSPS(handle.NativeHandle, active, this._lsb, this._threshold,
                this.Inverse, this.Mirrored, this._quietzone);
            return (r == 0);
        }
    }
}
