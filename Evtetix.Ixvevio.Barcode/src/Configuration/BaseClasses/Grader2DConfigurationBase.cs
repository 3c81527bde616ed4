namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// This is the base for 2D grader classes.
    /// </summary>
    public abstract class Grader2DConfigurationBase : GraderConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// Each flag enables one 2D grading measure. They are internal so the native proxies of
        /// derived graders can fill them directly.
        /// </summary>
        internal bool _fixedPatternDamage;
        internal bool _reflectanceMargin;
        internal bool _axialNonUniformity;
        internal bool _gridNonUniformity;
        internal bool _unusedErrorCorrection;
        internal bool _angleOfDistortion;

        #endregion
        
        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether to grade fixed pattern damage.
        /// </summary>
        public bool GradeFixedPatternDamage
        {
            get { return _fixedPatternDamage; }
            set
            {
                // This follows the same pattern as every flag below: an equal value returns early,
                // and a change marks the configuration dirty so it is written out again.
                if (value == _fixedPatternDamage) return;
                _fixedPatternDamage = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to grade reflectance margin.
        /// </summary>
        public bool GradeReflectanceMargin
        {
            get { return _reflectanceMargin; }
            set
            {
                if (value == _reflectanceMargin) return;
                _reflectanceMargin = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to grade axial non-uniformity.
        /// </summary>
        public bool GradeAxialNonUniformity
        {
            get { return _axialNonUniformity; }
            set
            {
                // A change is only recorded in managed state here; it reaches the native config
                // when the dirty configuration is written.
                if (value == _axialNonUniformity) return;
                _axialNonUniformity = value;
                SetDirty();
            }
        }

        /// <summary> 
        /// Gets or sets whether to grade grid non-uniformity.
        /// </summary>
        public bool GradeGridNonUniformity
        {
            get { return _gridNonUniformity; }
            set
            {
                if (value == _gridNonUniformity) return;
                _gridNonUniformity = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to grade unused error correction.
        /// </summary>
        public bool GradeUnusedErrorCorrection
        {
            get { return _unusedErrorCorrection; }
            set
            {
                // Setting the same value does not mark the configuration dirty.
                if (value == _unusedErrorCorrection) return;
                _unusedErrorCorrection = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to grade angle of distortion.
        /// </summary>
        public bool GradeAngleOfDistortion
        {
            get { return _angleOfDistortion; }
            set
            {
                // The angle flag follows the same early-return and SetDirty rule as the other
                // grading flags.
                if (value == _angleOfDistortion) return;
                _angleOfDistortion = value;
                SetDirty();
            }
        }

        #endregion
    }
}
