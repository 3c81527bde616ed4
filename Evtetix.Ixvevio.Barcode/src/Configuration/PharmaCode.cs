using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Pharmacode.
    /// </para>
    /// </summary>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class PharmaCode : ReaderConfigurationBase
    {
        /// <summary>
        /// The public limits below bound the matching setters, so callers can validate input before
        /// assigning it.
        /// </summary>
        public const byte MinDigitsLimit = 2;
        public const byte MaxDigitsLimit = 16;
        public const byte MinScaleFactorLimit = 50;
        public const byte MaxScaleFactorLimit = 200;
        public const byte MinQuietzoneWidthLimit = 10;
        public const byte MaxQuietzoneWidthLimit = 200;
        public const short MinPixelReferenceLimit = 0;
        public const short MaxPixelReferenceLimit = 1000;

        internal short _dir;
        internal short _minDigits;
        internal short _maxDigits;
        internal short _scale;
        internal short _quietzone;
        internal short _pixelref;
        internal short _threshold;
        internal short _skew;
        internal short _tolerance;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="PharmaCode"/> class with default values.
        /// </para>
        /// </summary>
        public PharmaCode()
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
        /// Gets or sets the direction of the code.
        /// </para>
        /// </summary>
        public PharmaCodeRunDirection Direction
        {
            get { return (PharmaCodeRunDirection) _dir; }
            set
            {
                if (value == this.Direction) { return; }

                this._dir = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum number of digits to expect within the code.
        /// </para>
        /// </summary>
        public int MinDigits
        {
            get { return _minDigits; }
            set
            {
                if (value == this._minDigits) { return; }

                // The allowed range is 2 to the current MaxDigits. To widen a range, raise
                // MaxDigits before MinDigits.
                if ((value < MinDigitsLimit) || (value > this._maxDigits)) {
                    throw new ArgumentOutOfRangeException("MinDigits", String.Format(Messages.ValueOutOfRange, MinDigitsLimit, "MinDigits", this._maxDigits));
                }
                this._minDigits = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the maximum number of digits to expect within the code.
        /// </para>
        /// </summary>
        public int MaxDigits
        {
            get { return _maxDigits; }
            set
            {
                if (value == this._maxDigits) { return; }

                // The allowed range is the current MinDigits to 16, so lowering both limits means
                // setting MinDigits first.
                if ((value < this._minDigits) || (value > MaxDigitsLimit)) {
                    throw new ArgumentOutOfRangeException("MaxDigits", String.Format(Messages.ValueOutOfRange, this._minDigits, "MaxDigits", MaxDigitsLimit));
                }
                this._maxDigits = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the scale factor of the code.
        /// </para>
        /// </summary>
        public int ScaleFactor
        {
            get { return _scale; }
            set
            {
                if (value == this._scale) { return; }

                // Values are accepted from 50 to 200 inclusive. Anything outside that range throws
                // and leaves the field unchanged.
                if ((value < MinScaleFactorLimit) || (value > MaxScaleFactorLimit)) {
                    throw new ArgumentOutOfRangeException("ScaleFactor", String.Format(Messages.ValueOutOfRange, MinScaleFactorLimit, "ScaleFactor", MaxScaleFactorLimit));
                }
                this._scale = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum width of the left and right side quiet zones in module widths.
        /// </para>
        /// </summary>
        public int QuietzoneWidth
        {
            get { return _quietzone; }
            set
            {
                if (value == this._quietzone) { return; }

                if ((value < MinQuietzoneWidthLimit) || (value > MaxQuietzoneWidthLimit)) {
                    throw new ArgumentOutOfRangeException("QuietzoneWidth", String.Format(Messages.ValueOutOfRange, MinQuietzoneWidthLimit, "QuietzoneWidth", MaxQuietzoneWidthLimit));
                }
                this._quietzone = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the pixel reference.
        /// </para>
        /// </summary>
        public int PixelReference
        {
            get { return _pixelref; }
            set
            {
                if (value == this._pixelref) { return; }

                if ((value < MinPixelReferenceLimit) || (value > MaxPixelReferenceLimit)) {
                    throw new ArgumentOutOfRangeException("PixelReference", String.Format(Messages.ValueOutOfRange, MinPixelReferenceLimit, "PixelReference", MaxPixelReferenceLimit));
                }
                this._pixelref = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the gray value threshold to distinguish between black and white.
        /// </para>
        /// </summary>
        public int Threshold
        {
            get { return _threshold; }
            set
            {
                if (value == this._threshold) { return; }

                // Threshold is limited to 0 through 100 inclusive.
                if ((value < 0) || (value > 100)) {
                    throw new ArgumentOutOfRangeException("Threshold", String.Format(Messages.ValueOutOfRange, 0, "Threshold", 100));
                }
                this._threshold = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the skewness allowed for the code.
        /// </para>
        /// </summary>
        public PharmaCodeSkew Skew
        {
            get { return (PharmaCodeSkew) _skew; }
            set
            {
                // Skew is stored in a field, but the native read and write calls below do not
                // include it.
                if (value == this.Skew) { return; }

                this._skew = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the characteristic of the code widths expected.
        /// </para>
        /// </summary>
        public PharmaCodeTolerance Tolerance
        {
            get { return (PharmaCodeTolerance) _tolerance; }
            set
            {
                // Tolerance is stored in a field, but the native read and write calls below do not
                // include it.
                if (value == this.Tolerance) { return; }

                this._tolerance = (short) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // Only direction, the digit limits, scale, quiet zone, pixel reference, threshold and
            // inverse are exchanged with the engine.
            BarcodeLib.GetPharmacode(handle.NativeHandle, out var active, out this._dir, out this._minDigits,
                out this._maxDigits, out this._scale, out this._quietzone, out this._pixelref, out this._threshold, out this._inverse);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The native call receives the raw short fields. A nonzero result means failure.
            int r = BarcodeLib.SetPharmacode(handle.NativeHandle, active, this._dir, this._minDigits, this._maxDigits,
                this._scale, this._quietzone, this._pixelref, this._threshold, this.Inverse);
            return (r == 0);
        }
    }
}
