using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for PDF-417.
    /// </para>
    /// </summary>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class Pdf417 : Reader2DConfigurationBase
    {
        /// <summary>
        /// These limits are private, unlike the DataMatrix and PharmaCode limits, so callers cannot
        /// read them.
        /// </summary>
        private const byte MinRowsLimit = 3;
        private const byte MaxRowsLimit = 90;
        private const byte MinColumnsLimit = 1;
        private const byte MaxColumnsLimit = 30;

        internal ushort _levels;
        internal short _minRows;
        internal short _maxRows;
        internal short _minColumns;
        internal short _maxColumns;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="Pdf417"/> class with default values.
        /// </para>
        /// </summary>
        public Pdf417()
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
        /// Gets or sets the reconstruction level of the code.
        /// </para>
        /// </summary>
        public Pdf417Levels Levels
        {
            get { return (Pdf417Levels) _levels; }
            set
            {
                if (value == this.Levels) { return; }

                this._levels = (ushort) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum number of rows allowed for the code.
        /// </para>
        /// </summary>
        public int MinRows
        {
            get { return _minRows; }
            set
            {
                if (value == this._minRows) { return; }

                // The allowed range is 3 to the current MaxRows. To widen a range, raise MaxRows
                // before MinRows.
                if ((value < MinRowsLimit) || (value > this._maxRows)) {
                    throw new ArgumentOutOfRangeException("MinRows", String.Format(Messages.ValueOutOfRange, MinRowsLimit, "MinRows", this._maxRows));
                }
                this._minRows = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the maximum number of rows allowed for the code.
        /// </para>
        /// </summary>
        public int MaxRows
        {
            get { return _maxRows; }
            set
            {
                if (value == this._maxRows) { return; }

                // The allowed range is the current MinRows to 90, so lowering both limits means
                // setting MinRows first.
                if ((value < this._minRows) || (value > MaxRowsLimit)) {
                    throw new ArgumentOutOfRangeException("MaxRows", String.Format(Messages.ValueOutOfRange, this._minRows, "MaxRows", MaxRowsLimit));
                }
                this._maxRows = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum number of columns allowed for the code.
        /// </para>
        /// </summary>
        public int MinColumns
        {
            get { return _minColumns; }
            set
            {
                if (value == this._minColumns) { return; }

                // The allowed range is 1 to the current MaxColumns. Widen the range with
                // MaxColumns first.
                if ((value < MinColumnsLimit) || (value > this._maxColumns)) {
                    throw new ArgumentOutOfRangeException("MinColumns", String.Format(Messages.ValueOutOfRange, MinColumnsLimit, "MinColumns", this._maxColumns));
                }
                this._minColumns = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the maximum number of columns allowed for the code.
        /// </para>
        /// </summary>
        public int MaxColumns
        {
            get { return _maxColumns; }
            set
            {
                if (value == this._maxColumns) { return; }

                // The allowed range is the current MinColumns to 30, so lowering both limits means
                // setting MinColumns first.
                if ((value < this._minColumns) || (value > MaxColumnsLimit)) {
                    throw new ArgumentOutOfRangeException("MaxColumns", String.Format(Messages.ValueOutOfRange, this._minColumns, "MaxColumns", MaxColumnsLimit));
                }
                this._maxColumns = (short) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The rows and columns are read without the setter checks. Mirrored and inverse come
            // last in the native order.
            BarcodeLib.GetPDF417(handle.NativeHandle, out this._levels, out this._minRows, out this._maxRows,
                out this._minColumns, out this._maxColumns, out this._mirrored, out this._inverse);

            // this, because there is no 'active' getter in the API, but the '_levels' is 0 if not active
            return (this._levels != 0);
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Deactivation sends a level of zero; _levels keeps the user's level for a later
            // active write.
            // The argument order must match GetPDF417. A nonzero result means failure.
            var r = BarcodeLib.SetPDF417(handle.NativeHandle, active ? this._levels : (ushort) 0, this._minRows, this._maxRows,
                this._minColumns, this._maxColumns, this.Mirrored, this.Inverse);
            return (r == 0);
        }
    }
}
