using System;
using Evtetix.Ixvevio.Barcode.Configuration.BaseClasses;
using Evtetix.Ixvevio.Barcode.Properties;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// <para lang="en">
    /// Represents a Evtetix Imaging barcode reader for DataMatrix.
    /// </para>
    /// </summary>
    /// <seealso cref="ReaderCapabilities.AddConfiguration(ReaderConfigurationBase,Boolean)"/>
    /// <seealso cref="ReaderCapabilities.ConfigurationCreationFlags"/>
    /// <seealso cref="ICanCreateConfigurations.CreateConfigurationFlags"/>
    /// <seealso cref="ToolConfiguration.Create(System.Drawing.Size)"/>
    /// <seealso cref="Reader.Create(Ixvevio.IToolConfiguration)"/>
    public class DataMatrix : Reader2DConfigurationBase
    {
        /// <summary>
        /// The public limits below bound the matching setters. For example, MinSize must be between
        /// 7 and MaxSize, and MaxSize at most 144.
        /// </summary>
        public const byte MinSizeLimit = 7;
        public const byte MaxSizeLimit = 144;
        public const byte MinDottedContrastLimit = 10;
        public const byte MaxDottedContrastLimit = 100;
        public const byte MinDottedModuleWidthLimit = 30;
        public const byte MaxDottedModuleWidthLimit = 150;
        public const byte MinDottedQuietZoneWidthLimit = 3;
        public const byte MaxDottedQuietZoneWidthLimit = 5;

        internal ushort _levels;
        internal ushort _formats;
        internal short _minSize;
        internal short _maxSize;
        internal bool _rectangular;
        internal bool _distorted;
        internal short _subType;
        internal short _bar1;
        internal short _bar2;
        internal short _bar3;
        internal short _bar4;
        internal short _bar5;
        internal short _bar6;
        internal short _bar7;
        internal short _bar8;
        internal short _threshold;
        internal bool _expanded;
        internal short _contrast;
        internal short _moduleWidth;
        internal short _quietzone;

        /// <summary>
        /// <para lang="en">
        /// Initializes a new instance of the <see cref="DataMatrix"/> class with default values.
        /// </para>
        /// </summary>
        public DataMatrix()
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
        public DataMatrixLevels Levels
        {
            get { return (DataMatrixLevels) _levels; }
            set
            {
                if (value == this.Levels) { return; }

                this._levels = (ushort) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the code format of the code.
        /// </para>
        /// <para lang="en">
        /// For multiple use specify the formats combined as a logical OR pattern.
        /// </para>
        /// </summary>
        public DataMatrixFormats Formats
        {
            get { return (DataMatrixFormats) _formats; }
            set
            {
                // Formats is a flag combination and is stored as a ushort without validation, so
                // any OR of values is passed to the engine as it is.
                if (value == this.Formats) { return; }

                this._formats = (ushort) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the minimum size of the code in (symbol) modules.
        /// </para>
        /// </summary>
        public int MinSize
        {
            get { return _minSize; }
            set
            {
                if (value == this._minSize) { return; }

                // The allowed range is 7 to the current MaxSize. To widen a range, raise MaxSize
                // before MinSize, or this check throws.
                if ((value < MinSizeLimit) || (value > this._maxSize)) {
                    throw new ArgumentOutOfRangeException("MinSize", String.Format(Messages.ValueOutOfRange, MinSizeLimit, "MinSize", this._maxSize));
                }
                this._minSize = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the maximum size of the code in (symbol) modules.
        /// </para>
        /// </summary>
        public int MaxSize
        {
            get { return _maxSize; }
            set
            {
                if (value == this._maxSize) { return; }

                // The allowed range is the current MinSize to 144, so lowering both limits means
                // setting MinSize first.
                if ((value < this._minSize) || (value > MaxSizeLimit)) {
                    throw new ArgumentOutOfRangeException("MaxSize", String.Format(Messages.ValueOutOfRange, this._minSize, "MaxSize", MaxSizeLimit));
                }
                this._maxSize = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether rectangular codes are allowed or not.
        /// </para>
        /// </summary>
        public bool AllowRectangular
        {
            get { return _rectangular; }
            set
            {
                if (value == this._rectangular) { return; }

                this._rectangular = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether distorted codes are allowed or not.
        /// </para>
        /// </summary>
        public bool AllowDistorted
        {
            get { return _distorted; }
            set
            {
                if (value == this._distorted) { return; }

                this._distorted = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the subtype of the code.
        /// </para>
        /// </summary>
        public DataMatrixSubType SubType
        {
            get { return (DataMatrixSubType) _subType; }
            set
            {
                if (value == this.SubType) { return; }

                this._subType = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 1 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar1
        {
            get { return (PharmaCode2DDisposition) this._bar1; }
            set
            {
                // The bar dispositions are not validated. Whatever the enum casts to is stored and
                // sent to the engine.
                if (value == this.PharmaCode2DBar1) { return; }

                this._bar1 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 2 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar2
        {
            get { return (PharmaCode2DDisposition) this._bar2; }
            set
            {
                if (value == this.PharmaCode2DBar2) { return; }

                this._bar2 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 3 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar3
        {
            get { return (PharmaCode2DDisposition) this._bar3; }
            set
            {
                if (value == this.PharmaCode2DBar3) { return; }

                this._bar3 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 4 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar4
        {
            get { return (PharmaCode2DDisposition) this._bar4; }
            set
            {
                if (value == this.PharmaCode2DBar4) { return; }

                this._bar4 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 5 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar5
        {
            get { return (PharmaCode2DDisposition) this._bar5; }
            set
            {
                if (value == this.PharmaCode2DBar5) { return; }

                this._bar5 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 6 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar6
        {
            get { return (PharmaCode2DDisposition) this._bar6; }
            set
            {
                if (value == this.PharmaCode2DBar6) { return; }

                this._bar6 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 7 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar7
        {
            get { return (PharmaCode2DDisposition) this._bar7; }
            set
            {
                if (value == this.PharmaCode2DBar7) { return; }

                this._bar7 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the disposition of bar 8 of PharmaCode.
        /// </para>
        /// </summary>
        public PharmaCode2DDisposition PharmaCode2DBar8
        {
            get { return (PharmaCode2DDisposition) this._bar8; }
            set
            {
                if (value == this.PharmaCode2DBar8) { return; }

                this._bar8 = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the gray value threshold to distinguish a bar from a space.
        /// </para>
        /// </summary>
        public int PharmaCode2DThreshold
        {
            get { return _threshold; }
            set
            {
                if (value == this._threshold) { return; }

                // The threshold is accepted from 0 to 100 inclusive.
                if ((value < 0) || (value > 100)) {
                    throw new ArgumentOutOfRangeException("PharmaCode2DThreshold", String.Format(Messages.ValueOutOfRange, 0, "PharmaCode2DThreshold", 100));
                }
                this._threshold = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets whether expanded mode is used for PharmaCode.
        /// </para>
        /// </summary>
        public bool PharmaCode2DExpanded
        {
            get { return _expanded; }
            set
            {
                if (value == this._expanded) { return; }
                this._expanded = value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the contrast for dot codes.
        /// </para>
        /// </summary>
        public int DottedContrast
        {
            get { return _contrast; }
            set
            {
                if (value == this._contrast) { return; }

                // The contrast is accepted from 10 to 100 inclusive.
                if ((value < MinDottedContrastLimit) || (value > MaxDottedContrastLimit)) {
                    throw new ArgumentOutOfRangeException("DottedContrast", String.Format(Messages.ValueOutOfRange, MinDottedContrastLimit, "DottedContrast", MaxDottedContrastLimit));
                }
                this._contrast = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or sets the module width for dot codes.
        /// </para>
        /// </summary>
        public int DottedModuleWidth
        {
            get { return _moduleWidth; }
            set
            {
                if (value == this._moduleWidth) { return; }

                // The module width is accepted from 30 to 150 inclusive.
                if ((value < MinDottedModuleWidthLimit) || (value > MaxDottedModuleWidthLimit)) {
                    throw new ArgumentOutOfRangeException("DottedModuleWidth", String.Format(Messages.ValueOutOfRange, MinDottedModuleWidthLimit, "DottedModuleWidth", MaxDottedModuleWidthLimit));
                }
                this._moduleWidth = (short) value;
                this.SetDirty();
            }
        }

        /// <summary>
        /// <para lang="en">
        /// Gets or set the quiet zone width for dot codes
        /// </para>
        /// </summary>
        public int DottedQuietzoneWidth
        {
            get { return _quietzone; }
            set
            {
                if (value == this._quietzone) { return; }

                // The quiet zone width is accepted only as 3, 4 or 5.
                if ((value < MinDottedQuietZoneWidthLimit) || (value > MaxDottedQuietZoneWidthLimit)) {
                    throw new ArgumentOutOfRangeException("DottedQuietzoneWidth", String.Format(Messages.ValueOutOfRange, MinDottedQuietZoneWidthLimit, "DottedQuietzoneWidth", MaxDottedQuietZoneWidthLimit));
                }
                this._quietzone = (short) value;
                this.SetDirty();
            }
        }

        internal override bool OnReadFromNativeConfig(SafeBarcodeReaderConfigHandle handle)
        {
            // The native getter has no active output. Every field, including the eight bar
            // dispositions, is filled by position.
            BarcodeLib.GetDataMatrixEx(handle.NativeHandle,
                out this._levels, out this._formats, out this._minSize, out this._maxSize, out this._rectangular,
                out this._mirrored, out this._inverse, out this._distorted, out this._subType,
                out this._bar1, out this._bar2, out this._bar3, out this._bar4,
                out this._bar5, out this._bar6, out this._bar7, out this._bar8,
                out this._threshold, out this._expanded, out this._contrast, out this._moduleWidth, out this._quietzone);
            // A level of 0 is treated as inactive, so activity is derived from _levels rather than
            // reported by the engine.
            return (this._levels != 0);
        }
        internal override bool OnWriteToNativeConfig(SafeBarcodeReaderConfigHandle handle, bool active)
        {
            // Deactivation is expressed by sending a level of zero; _levels keeps the stored
            // level for a later active write.
            // The argument order mirrors GetDataMatrixEx exactly. Shifting any of the 22 arguments
            // would misassign them with no compile error where the types match.
            var r = BarcodeLib.SetDataMatrixEx(handle.NativeHandle,
                active ? this._levels : (ushort) 0, this._formats, this._minSize, this._maxSize, this.AllowRectangular,
                this.Mirrored, this.Inverse, this.AllowDistorted, this._subType,
                this._bar1, this._bar2, this._bar3, this._bar4,
                this._bar5, this._bar6, this._bar7, this._bar8,
                this._threshold, this.PharmaCode2DExpanded, this._contrast, this._moduleWidth, this._quietzone);
            // A nonzero result from the engine is reported as failure.
            return (r == 0);
        }
    }
}
