namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// The base for readers that can check the quietzone.
    /// </summary>
    public abstract class ReaderWithQuietzonConfigurationBase : ReaderConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This is a separate field from the one in the 2D quiet-zone base, because 1D and 2D
        /// readers sit on different branches of the hierarchy.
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
