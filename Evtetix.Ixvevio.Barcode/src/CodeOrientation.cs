namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the code orientation mode
    /// </summary>
    public enum CodeOrientation
    {
        /// <summary>
        /// Only use fence orientation.
        /// </summary>
        Fence = 1,
        /// <summary>
        /// Only use ladder orientation.
        /// </summary>
        Ladder = 2,
        /// <summary>
        /// Use both fence or ladder orientation.
        /// </summary>
        FenceOrLadder = 3
    }
    #endregion
}
