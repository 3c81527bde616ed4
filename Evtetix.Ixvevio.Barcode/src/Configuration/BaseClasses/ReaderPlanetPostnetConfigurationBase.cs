using System;
using Evtetix.Ixvevio.Barcode.Properties;

namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// The base class for PLANET/POSTNET configurations.
    /// </summary>
    public abstract class ReaderPlanetPostnetConfigurationBase : ReaderConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This class declares its own mirrored, check-digit and quiet-zone fields because it
        /// derives directly from the reader base, not from the 1D or 2D branches.
        /// </summary>
        internal int _orientation;
        internal short _quietzone;
        internal short _threshold;
        internal bool _mirrored;
        internal bool _evalCheckDigit;
        internal bool _transmitCheckDigit;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the allowed readout orientation.
        /// </summary>
        public CodeOrientation Orientation
        {
            get { return (CodeOrientation)_orientation; }
            set
            {
                // The orientation value is not validated, so any int cast to the enum is stored as
                // it is.
                if (value == Orientation) return;
                _orientation = (int)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the required quietzone width.
        /// </summary>
        public int QuietzoneWidth
        {
            get { return _quietzone; }
            set
            {
                if (value == _quietzone) return;
                // The width must be in 2..10 inclusive; the early return above lets an
                // out-of-range value already held be set again without throwing.
                if (value < 2 || value > 10)
                    throw new ArgumentOutOfRangeException(nameof(QuietzoneWidth), 
                        string.Format(Messages.ValueOutOfRange, 2, nameof(QuietzoneWidth), 10));
                _quietzone = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        public int Threshold
        {
            get { return _threshold; }
            set
            {
                if (value == _threshold) return;
                // The threshold must be in 0..100 inclusive. The range check runs before the
                // narrowing to short.
                if (value < 0 || value > 100)
                    throw new ArgumentOutOfRangeException(nameof(Threshold), 
                        string.Format(Messages.ValueOutOfRange, 0, nameof(Threshold), 100));
                _threshold = (short)value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to read mirrored codes.
        /// </summary>
        public bool Mirrored
        {
            get { return _mirrored; }
            set
            {
                // An equal value returns early, and only a change marks the configuration dirty.
                if (value == _mirrored) return;
                _mirrored = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets, whether to evaluate check digits or not.
        /// </summary>
        public bool EvaluateCheckDigit
        {
            get { return _evalCheckDigit; }
            set
            {
                // Evaluating and transmitting the check digit are separate flags, and neither
                // setter checks the other.
                if (value == _evalCheckDigit) return;
                _evalCheckDigit = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets, whether to transmit the check digits or not.
        /// </summary>
        public bool TransmitCheckDigit
        {
            get { return _transmitCheckDigit; }
            set
            {
                // An equal value returns early, and only a change marks the configuration dirty.
                if (value == _transmitCheckDigit) return;
                _transmitCheckDigit = value;
                SetDirty();
            }
        }

        #endregion
    }
}
