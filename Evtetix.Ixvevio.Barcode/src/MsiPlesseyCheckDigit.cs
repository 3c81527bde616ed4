namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the check digit behaviour of a MSI Plessey reader.
    /// </summary>
    public enum MsiPlesseyCheckDigit
    {
        /// <summary>
        /// Don't compute a check digit.
        /// </summary>
        None = 0,
        /// <summary>
        /// Compute a single check digit using modulus 10.
        /// </summary>
        Mod10 = 1,
        /// <summary>
        /// Compute a single check digit using modulus 11.
        /// </summary>
        Mod11 = 2,
        /// <summary>
        /// Compute two check digits using modulus 10.
        /// </summary>
        Mod1010 = 3,
        /// <summary>
        /// Compute two check digits using modulus 11 followed by modulus 10.
        /// </summary>
        Mod1011 = 4
    }
    #endregion
}
