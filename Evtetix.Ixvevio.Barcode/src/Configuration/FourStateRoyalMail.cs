using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Four State Royal Mail (RM4SCC).
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class FourStateRoyalMail : ReaderFourStateConfigurationBase
    {
        internal short _minDigits;
        internal short _maxDigits;
        internal int _orientation;
        internal bool _evalCheckDigit;
        internal bool _transmitCheckDigit;
        internal bool _transmitStartStop;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="FourStateRoyalMail"/> class with default values.
        /// </para>
        /// </summary>
        public FourStateRoyalMail()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum number of characters to expect within the code.
        /// </para>
        /// </summary>
        public int MinDigits
        {
            get { return _minDigits; }
            set
            {
                if (value == this._minDigits) { return; }

                // The allowed range is 7 to the current MaxDigits. With defaults of 7 and 13, for
                // example, setting MinDigits to 14 throws until MaxDigits is raised first.
                if ((value < 7) || (value > this._maxDigits)) {
                    throw new ArgumentOutOfRangeException("MinDigits", String.Format(Messages.ValueOutOfRange, 7, "MinDigits", this._maxDigits));
                }

                this._minDigits = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the maximum number of characters to expect within the code.
        /// </para>
        /// </summary>
        public int MaxDigits
        {
            get { return _maxDigits; }
            set
            {
                if (value == this._maxDigits) { return; }

                // The allowed range is the current MinDigits to 13. Lowering both limits means
                // setting MinDigits first, or this check throws.
                if ((value < this._minDigits) || (value > 13)) {
                    throw new ArgumentOutOfRangeException("MaxDigits", String.Format(Messages.ValueOutOfRange, this._minDigits, "MaxDigits", 13));
                }

                this._maxDigits = (short) value;
                this.SetDirty();
            }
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
                if (value == this.Orientation) { return; }

                this._orientation = (int) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether check digit evaluation is performed or not.
        /// </para>
        /// </summary>
        public bool EvaluateCheckDigit
        {
            get { return _evalCheckDigit; }
            set
            {
                // Returning early on an unchanged value keeps the dirty flag clear, so no needless
                // native write happens.
                if (value == this._evalCheckDigit) { return; }
                this._evalCheckDigit = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether the check digit result is included in the decoded message or not.
        /// </para>
        /// </summary>
        public bool TransmitCheckDigit
        {
            get { return _transmitCheckDigit; }
            set
            {
                if (value == this._transmitCheckDigit) { return; }
                this._transmitCheckDigit = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether start and stop symbols (frame symbols) are included in the decoded message or not.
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
            // Twelve out parameters are filled by position. Reordering them would silently swap
            // orientation, threshold and the check-digit flags.
            BarcodeLib.GetFourStateRoyalMail(handle.NativeHandle, out var active, out this._minDigits, out this._maxDigits, out this._orientation,
                out this._threshold, out this._inverse, out this._mirrored, out this._quietzone, out this._evalCheckDigit, out this._transmitCheckDigit,
                out this._transmitStartStop);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The boolean flags are passed in the same positions the getter filled them from. A
            // nonzero result counts as failure.
            int r = BarcodeLib.SetFourStateRoyalMail(handle.NativeHandle, active, this._minDigits, this._maxDigits, this._orientation,
                this._threshold, this.Inverse, this.Mirrored, this._quietzone, this.EvaluateCheckDigit, this.TransmitCheckDigit, this.TransmitStartStop);
            return (r == 0);
        }
    }
}
