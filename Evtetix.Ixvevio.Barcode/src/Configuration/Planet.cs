using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for PLANET.
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class Planet : ReaderPlanetPostnetConfigurationBase
    {
        internal ushort _levels;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="Planet"/> class with default values.
        /// </para>
        /// </summary>
        public Planet()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the reconstruction level of the code.
        /// </para>
        /// </summary>
        public PlanetLevels Levels
        {
            get { return (PlanetLevels) _levels; }
            set
            {
                // The enum value is stored as a ushort without a range check. Any value that casts
                // is accepted and passed to the engine as it is.
                if (value == this.Levels) { return; }

                this._levels = (ushort) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // Orientation, threshold and the check-digit fields live in the shared base class but
            // are filled here by position.
            BarcodeLib.GetPlanet(handle.NativeHandle, out var active, out this._levels, out this._orientation,
                out this._threshold, out this._inverse, out this._mirrored, out this._evalCheckDigit, out this._transmitCheckDigit, out this._quietzone);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The parameter order must match GetPlanet's order so that a read followed by a write
            // round-trips unchanged.
            int r = BarcodeLib.SetPlanet(handle.NativeHandle, active, this._levels, this._orientation,
                this._threshold, this.Inverse, this.Mirrored, this.EvaluateCheckDigit, this.TransmitCheckDigit, this._quietzone);
            return (r == 0);
        }
    }
}
