namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// The configuration base class for 2D readers that can check the quietzone.
    /// </summary>
    public abstract class Reader2DWithQuietzoneConfigurationBase : Reader2DConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This hides nothing in the 1D branch; 2D readers get their own field, which the QR native
        /// proxy fills.
        /// </summary>
        internal bool _checkQuietzone;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether to check the quietzone.
        /// </summary>
        public bool CheckQuietzone
        {
            get { return _checkQuietzone; }
            set
            {
                // An equal value returns early, and only a change marks the configuration dirty.
                if (value == _checkQuietzone) return;
                _checkQuietzone = value;
                SetDirty();
            }
        }

        #endregion
    }
}
