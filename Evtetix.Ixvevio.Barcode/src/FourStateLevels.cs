using System;

namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// This selects one or more Australian levels to read.
    /// </summary>
    [Flags]
    public enum FourStateAustralianLevels
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Read customized codes.
        /// </summary>
        Custom = 1,
        /// <summary>
        /// Read routing codes.
        /// </summary>
        Routing = 2,
        /// <summary>
        /// Read reply paid codes.
        /// </summary>
        ReplyPaid = 4,
        /// <summary>
        /// Read redirection codes.
        /// </summary>
        Redirection = 8,
        /// <summary>
        /// Read custom2 codes.
        /// </summary>
        Custom2 = 16,
        /// <summary>
        /// Read custom3 codes.
        /// </summary>
        Custom3 = 32,
        /// <summary>
        /// Read reserved codes.
        /// </summary>
        Reserved = 64,
        /// <summary>
        /// Read all codes.
        /// </summary>
        All = 32767
    }

    /// <summary>
    /// Specifies which bars are to be evaluated at least to decode the code.
    /// </summary>
    public enum FourStateLsb
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left = 0,
        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Right.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Top.
        /// </summary>
        Top = 3,
    }
    #endregion
}
