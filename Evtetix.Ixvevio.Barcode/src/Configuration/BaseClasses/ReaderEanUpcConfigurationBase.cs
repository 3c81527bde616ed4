namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// Base class for all EAN/UPC reader configurations.
    /// </summary>
    public abstract class ReaderEanUpcConfigurationBase : ReaderWithQuietzonConfigurationBase
    {
        #region MEMBERS

        /// <summary>
        /// Each appendix flag is independent; they are internal for native read and write proxies.
        /// </summary>
        internal bool _appendix2;
        internal bool _appendix5;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether to read codes with appendix 2.
        /// </summary>
        public bool Appendix2Present
        {
            get { return _appendix2; }
            set
            {
                // An equal value returns early, and only a change marks the configuration dirty.
                if (value == _appendix2) return;
                _appendix2 = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Gets or sets whether to read codes with appendix 5.
        /// </summary>
        public bool Appendix5Present
        {
            get { return _appendix5; }
            set
            {
                // This uses the same early-return and SetDirty rule as the appendix-2 flag.
                if (value == _appendix5) return;
                _appendix5 = value;
                SetDirty();
            }
        }

        #endregion
    }
}
