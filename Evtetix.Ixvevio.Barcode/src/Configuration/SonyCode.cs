using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for SonyCode.
    /// </para>
    /// </summary>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class SonyCode : ReaderWithTransmitStartStopConfigurationBase
    {
        internal bool _interpret;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="SonyCode"/> class with default values.
        /// </para>
        /// </summary>
        public SonyCode()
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
        /// Gets or sets whether the code is interpreted or not.
        /// </para>
        /// </summary>
        public bool InterpretCode
        {
            get { return _interpret; }
            set
            {
                // Returning early on an unchanged value keeps the dirty flag clear, so no needless
                // native write happens.
                if (value == this._interpret) { return; }
                this._interpret = value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The digit limits and the check-digit and start/stop flags live in the base class.
            // They are filled here by position without the base setters' checks.
            BarcodeLib.GetSonyCode(handle.NativeHandle, out var active, out this._minDigits, out this._maxDigits,
                out this._checkQuietzone, out this._evalCheckDigit, out this._transmitCheckDigit, out this._transmitStartStop,
                out this._interpret, out this._inverse);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The limits are sent from the raw fields and the flags through their properties. The
            // order must match GetSonyCode.
            int r = BarcodeLib.SetSonyCode(handle.NativeHandle, active, this._minDigits, this._maxDigits, this.CheckQuietzone,
                this.EvaluateCheckDigit, this.TransmitCheckDigit, this.TransmitStartStop, this.InterpretCode, this.Inverse);
            return (r == 0);
        }
    }
}
