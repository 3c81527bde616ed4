using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Four State Australian Post (4SA).
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class FourStateAustralian : ReaderFourStateConfigurationBase
    {
        internal int _orientation;
        internal ushort _levels;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="FourStateAustralian"/> class with default values.
        /// </para>
        /// </summary>
        public FourStateAustralian()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push these engine defaults to
            // the native config, even if no property is ever set.
            this.SetDirty();
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the orientation of the code.
        /// </para>
        /// </summary>
        public CodeOrientation Orientation
        {
            get { return (CodeOrientation) _orientation; }
            set
            {
                // Setting the value it already holds returns early, so the config is not marked
                // dirty and no native write is triggered.
                if (value == this.Orientation) { return; }

                this._orientation = (int) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the reconstruction level of the code.
        /// </para>
        /// </summary>
        public FourStateAustralianLevels Levels
        {
            get { return (FourStateAustralianLevels) _levels; }
            set
            {
                if (value == this.Levels) { return; }

                this._levels = (ushort) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The fields are filled straight from the engine without the setter checks, so values
            // read back are never range-checked here.
            BarcodeLib.GetFourStateAustralian(handle.NativeHandle, out var active, out this._levels, out this._orientation, out this._threshold,
                out this._inverse, out this._mirrored, out this._quietzone);
            // The engine's own active flag is returned, not a value derived from the fields.
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Any nonzero result from the engine counts as failure; the fields keep the values
            // that were sent either way.
            int r = BarcodeLib.SetFourStateAustralian(handle.NativeHandle, active, this._levels, this._orientation, this._threshold,
                this.Inverse, this.Mirrored, this._quietzone);
            return (r == 0);
        }
    }
}
