using System;
using Evtetix.Ixvevio.Barcode.Properties;

namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// This is the common base class for all 1D readers.
    /// </summary>
    public abstract class ReaderCommon1DConfigurationBase : ReaderWithQuietzonConfigurationBase
    {
        #region MEMBERS

        internal bool _transmitCheckDigit;
        /// <summary>
        /// These are shorts to match the native digit arguments. Values are narrowed only after the
        /// range check, so the cast cannot overflow.
        /// </summary>
        internal short _minDigits;
        internal short _maxDigits;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets, whether to transmit the check digits or not.
        /// </summary>
        public bool TransmitCheckDigit
        {
            get { return _transmitCheckDigit; }
            set
            {
                if (value == _transmitCheckDigit) return;
                _transmitCheckDigit = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the minimum number of digits to read.
        /// </summary>
        public int MinDigits
        {
            get { return _minDigits; }
            set
            {
                if (value == _minDigits) return;
                // The bounds are the absolute minimum, 1 by default, and the current maximum. To
                // allow shorter codes together with a lower max, set the minimum first.
                if (value < AbsoluteMinDigits || value > _maxDigits)
                    throw new ArgumentOutOfRangeException(nameof(MinDigits),
                        string.Format(Messages.ValueOutOfRange, AbsoluteMinDigits, nameof(MinDigits), _maxDigits));
                    
                _minDigits = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of digits to read.
        /// </summary>
        public int MaxDigits
        {
            get { return _maxDigits; }
            set
            {
                if (value == _maxDigits) return;
                // The bounds are the current minimum and the absolute maximum, 50 by default. For
                // example, with min 10 a max of 8 throws.
                if (value < _minDigits || value > AbsoluteMaxDigits)
                    throw new ArgumentOutOfRangeException(nameof(MaxDigits),
                        string.Format(Messages.ValueOutOfRange, _minDigits, nameof(MaxDigits), AbsoluteMaxDigits));                    
                _maxDigits = (short)value;
                SetDirty();
            }
        }

        #endregion

        #region PROTECTED

        /// <summary>
        /// Derived readers can override these limits; the setters read them every time they are
        /// called.
        /// </summary>
        protected virtual int AbsoluteMinDigits => 1;
        protected virtual int AbsoluteMaxDigits => 50;

        #endregion
    }
}
