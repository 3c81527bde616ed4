namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the check digit behaviour of a Code 11 reader.
    /// </summary>
    public enum Code11CheckDigit
    {
        /// <summary>
        /// Don't compute a check digit.
        /// </summary>
        None = 0,
        /// <summary>
        /// Compute a single check digit.
        /// </summary>
        One = 1,
        /// <summary>
        /// Compute two check digits.
        /// </summary>
        Two = 2
    }
    #endregion
}
