using System;

namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// This selects one or more PDF417 security levels to read.
    /// </summary>
    [Flags]
    public enum Pdf417Levels
    {
        /// <summary>
        /// Read security level zero.
        /// </summary>
        Level0 = 1,
        /// <summary>
        /// Read security level one.
        /// </summary>
        Level1 = 2,
        /// <summary>
        /// Read security level two.
        /// </summary>
        Level2 = 4,
        /// <summary>
        /// Read security level three.
        /// </summary>
        Level3 = 8,
        /// <summary>
        /// Read security level four.
        /// </summary>
        Level4 = 16,
        /// <summary>
        /// Read security level five.
        /// </summary>
        Level5 = 32,
        /// <summary>
        /// Read security level six.
        /// </summary>
        Level6 = 64,
        /// <summary>
        /// Read security level seven.
        /// </summary>
        Level7 = 128,
        /// <summary>
        /// Read security level eight.
        /// </summary>
        Level8 = 256,
        /// <summary>
        /// Read all levels.
        /// </summary>
        All = 32767
    }
    #endregion
}
