using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for Four State KIX Code.
    /// </para>
    /// </summary>
    /// <seealso cref="ICanCreateConfigurations.CreateConfiguration()"/>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class FourStateKix : ReaderFourStateConfigurationBase
    {
        internal short _minDigits;
        internal short _maxDigits;
        internal short _lsb;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="FourStateKix"/> class with default values.
        /// </para>
        /// </summary>
        public FourStateKix()
        {
            // default values
            this.ReadFromNativeConfig(Base._defaultProvider);
            // Marking the fresh instance dirty makes the first write push the engine defaults to
            // the native config.
            this.SetDirty();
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

                // The lower bound 6 is fixed, but the upper bound is the current maximum. To widen
                // a range, raise MaxDigits before MinDigits, or this check throws.
                if ((value < 6) || (value > this._maxDigits)) {
                    throw new ArgumentOutOfRangeException("MinDigits", String.Format(Messages.ValueOutOfRange, 6, "MinDigits", this._maxDigits));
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

                // The upper bound is 18, and the lower bound follows the current MinDigits.
                if ((value < this._minDigits) || (value > 18)) {
                    throw new ArgumentOutOfRangeException("MaxDigits", String.Format(Messages.ValueOutOfRange, this._minDigits, "MaxDigits", 18));
                }

                this._maxDigits = (short) value;
                this.SetDirty();
            }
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
                if (value == this.LsbPosition) { return; }

                this._lsb = (short) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The digit fields come from the engine without the setter checks, so MinDigits may
            // end up greater than MaxDigits if the engine reports it that way.
            BarcodeLib.GetFourStateKix(handle.NativeHandle, out var active, out this._minDigits,
                out this._maxDigits, out this._lsb, out this._threshold, out this._inverse,
                out this._mirrored, out this._quietzone);
            return active;
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // The fields are passed in the order the native call expects. A nonzero result means
            // the engine refused the configuration.
            int r = BarcodeLib.SetFourStateKix(handle.NativeHandle, active, this._minDigits, this._maxDigits, this._lsb,
                this._threshold, this.Inverse, this.Mirrored, this._quietzone);
            return (r == 0);
        }
    }
}
