using System;

namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// This selects one or more Planet levels to read.
    /// </summary>
    [Flags]
    public enum PlanetLevels
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Read codes with six bars.
        /// </summary>
        Bars62 = 1,
        /// <summary>
        /// Read codes with seven bars.
        /// </summary>
        Bars72 = 2,
        /// <summary>
        /// Read codes will all supported sizes.
        /// </summary>
        All = 32767
    }

    /// <summary>
    /// This selects one or more POSTNET levels to read.
    /// </summary>
    [Flags]
    public enum PostnetLevels
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Read codes with 2 data (+ 2 CD) bars.
        /// </summary>
        Bars32 = 1,
        /// <summary>
        /// Read codes of the 37 size.
        /// </summary>
        Bars37 = 2,
        /// <summary>
        /// Read codes of the 47 size.
        /// </summary>
        Bars47 = 4,
        /// <summary>
        /// Read codes with 5 data (+ 2 CD) bars
        /// </summary>
        Bars52 = 8,
        /// <summary>
        /// Read codes with 6 data (+ 1 CD) bars.
        /// </summary>
        Bars62 = 16,
        /// <summary>
        /// Read codes will all supported sizes.
        /// </summary>
        All = 32767
    }
    #endregion
}
