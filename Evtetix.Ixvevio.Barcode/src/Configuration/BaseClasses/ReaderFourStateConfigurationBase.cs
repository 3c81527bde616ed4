using System;
using Evtetix.Ixvevio.Barcode.Properties;

namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// Base class for all four state code reader configurations.
    /// </summary>
    public abstract class ReaderFourStateConfigurationBase : ReaderConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// These fields are shorts to match the native arguments. Their ranges are enforced only by
        /// the setters, not when the native config is read.
        /// </summary>
        internal short _quietzone;
        internal short _threshold;
        internal bool _mirrored;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the required quietzone width.
        /// </summary>
        public int QuietzoneWidth
        {
            get { return _quietzone; }
            set
            {
                if (value == _quietzone) return;
                // The allowed width is 2 to 10 inclusive. Other values throw before the field
                // changes.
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
                // The allowed threshold is 0 to 100 inclusive.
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

        #endregion
    }
}
