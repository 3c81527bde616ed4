namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the subtype of a Code 128 reader.
    /// </summary>
    public enum Code128SubType
    {
        /// <summary>
        /// Read only EAN 128 codes.
        /// </summary>
        Ean128 = 0,
        /// <summary>
        /// Read only Code128 codes.
        /// </summary>
        Code128 = 1
    }
    #endregion
}
