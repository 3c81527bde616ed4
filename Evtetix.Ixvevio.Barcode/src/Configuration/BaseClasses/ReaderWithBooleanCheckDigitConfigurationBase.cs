namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// Base class for 1D reader configurations where the check digit can be checked or not.
    /// </summary>
    public abstract class ReaderWithBooleanCheckDigitConfigurationBase : ReaderCommon1DConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This is internal so the native proxy can fill it by reference.
        /// </summary>
        internal bool _evalCheckDigit;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets, whether to evaluate check digits or not.
        /// </summary>
        public bool EvaluateCheckDigit
        {
            get { return _evalCheckDigit; }
            set
            {
                // An equal value returns early, and only a change marks the configuration dirty.
                if (value == _evalCheckDigit) return;
                _evalCheckDigit = value;
                SetDirty();
            }
        }

        #endregion
    }
}
