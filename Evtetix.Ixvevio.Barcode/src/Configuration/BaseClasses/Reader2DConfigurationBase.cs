namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// The configuration base class for 2D readers.
    /// </summary>
    public abstract class Reader2DConfigurationBase : ReaderConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// This is internal so 2D native proxies can fill it by reference.
        /// </summary>
        internal bool _mirrored;

        #endregion

        #region PROPERTIES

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
