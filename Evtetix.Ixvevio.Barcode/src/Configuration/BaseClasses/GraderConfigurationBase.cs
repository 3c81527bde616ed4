using System;
using Evtetix.Ixvevio.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// This is the base for grader classes.
    /// </summary>
    public abstract class GraderConfigurationBase : Base
    {
        #region MEMBERS

        internal bool _modulation;
        internal bool _symbolContrast;
        /// <summary>
        /// This is a value type compared with Equals. The setter reads the current value, so it
        /// must be initialized before its first use.
        /// </summary>
        private ValueRange<Byte> _rref;

        #endregion

        #region CONSTRUCTION

        protected GraderConfigurationBase()
        {
            // The default range covers the full byte span. Assigning through the property also
            // marks the configuration dirty during construction.
            this.ReflectanceReference = new ValueRange<Byte>(0, 255);
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether modulation should be graded.
        /// </summary>
        public bool GradeModulation
        {
            get { return _modulation; }
            set
            {
                if (value == _modulation) return;
                _modulation = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to compute symbol contrast.
        /// </summary>
        public bool GradeSymbolContrast
        {
            get { return _symbolContrast; }
            set
            {
                if (value == _symbolContrast) return;
                _symbolContrast = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets the reflectance reference.
        /// </summary>
        public ValueRange<Byte> ReflectanceReference
        {
            get { return _rref; }
            set
            {
                // Equal ranges return early, and only a different range marks the configuration
                // dirty.
                if (_rref.Equals(value)) return;
                _rref = value;
                SetDirty();
            }
        }
        #endregion

    }
}
