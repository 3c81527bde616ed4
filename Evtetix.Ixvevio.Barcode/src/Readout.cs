namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the read out direction for a code reader.
    /// </summary>
    public enum Readout
    {
        /// <summary>
        /// Read omnidirectionally.
        /// </summary>
        Omnidirectional = 0,
        /// <summary>
        /// Only read horizontally.
        /// </summary>
        Fence = 1,
        /// <summary>
        /// Only read vertically.
        /// </summary>
        Ladder = 2,
        /// <summary>
        /// Read horizontally or vertically.
        /// </summary>
        FenceOrLadder = 3,
        /// <summary>
        /// Use the special small code reader.
        /// </summary>
        SmallCodes = 4
    }
    #endregion
}
