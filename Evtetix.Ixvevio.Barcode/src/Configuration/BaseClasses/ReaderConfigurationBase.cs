using System.Linq;

namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// Base class for reader configuration.
    /// </summary>
    /// <remarks>
    /// Constructors of derived classes are expected to call the read from native config function.
    /// Read from native don't do this here as the derived constructor might want to write some
    /// config first.
    /// </remarks>
    public abstract class ReaderConfigurationBase : Base
    {
        #region MEMBERS

        /// <summary>
        /// The field is internal so derived proxies can pass it by reference to native getters,
        /// which do not go through SetDirty.
        /// </summary>
        internal bool _inverse;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets whether to read inverted codes.
        /// </summary>
        public bool Inverse
        {
            get { return _inverse; }
            set
            {
                // An unchanged value returns early, so the configuration is not marked dirty.
                if (value == _inverse) return;
                _inverse = value;
                SetDirty();
            }
        }

        #endregion
    }
}
