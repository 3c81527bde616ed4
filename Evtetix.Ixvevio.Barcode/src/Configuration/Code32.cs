using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Code32.
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class Code32 : ReaderWithQuietzonConfigurationBase
    {
        internal bool _transmitCheckDigit;
        internal bool _transmitStartStop;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="Code32"/> class with default values.
        /// </para>
        /// </summary>
        public Code32()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether the check digit is included in the decoded message or not.
        /// </para>
        /// </summary>
        public bool TransmitCheckDigit
        {
            get { return _transmitCheckDigit; }
            set
            {
                // Returning early on an unchanged value keeps the dirty flag clear, so no needless
                // native write happens.
                if (value == this._transmitCheckDigit) { return; }
                this._transmitCheckDigit = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether a Start/Stop symbol is to be transmitted or not.
        /// </para>
        /// </summary>
        public bool TransmitStartStop
        {
            get { return _transmitStartStop; }
            set
            {
                if (value == this._transmitStartStop) { return; }
                this._transmitStartStop = value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // Code32 has no threshold or orientation fields. Only the quiet-zone check, the two
            // transmit flags and inverse are exchanged with the engine.
            BarcodeLib.GetCode32(handle.NativeHandle, out var active, out this._checkQuietzone,
                out this._transmitCheckDigit, out this._transmitStartStop, out this._inverse);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // CheckQuietzone and Inverse come from the base class. The argument order must match
            // GetCode32.
            int r = BarcodeLib.SetCode32(handle.NativeHandle, active, this.CheckQuietzone, this.TransmitCheckDigit,
                this.TransmitStartStop, this.Inverse);
            // Any nonzero result from the engine is reported as failure.
            return (r == 0);
        }
    }
}
