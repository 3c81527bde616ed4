namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS
    /// <summary>
    /// Result codes for the decode process.
    /// </summary>
    /// <remarks>
    /// Not all codes are possible for a specific barcode type.
    /// </remarks>
    public enum DecodeResult
    {
        /// <summary>
        /// Success. The code could be decoded.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Nothing found in AOI. No Code was found in the area of interest.
        /// </summary>
        NothingFound,
        /// <summary>
        /// Symbology only. A symbology was found, but no code could be decoded.
        /// </summary>
        SymbologyOnly,
        /// <summary>
        /// Wrong code size. A code was found, but its size was not correct.
        /// </summary>
        WrongCodeSize,
        /// <summary>
        /// Wrong code format. A code was found, but its format was not correct (invalid characters)
        /// </summary>
        WrongCodeFormat,
        /// <summary>
        /// Error detection failed. A code was found, but the coding parity failed.
        /// </summary>
        ErrorDetectionFailed,
        /// <summary>
        /// Correction Failed
        /// </summary>
        ColorNotCorrect,
        /// <summary>
        /// QR code of a version the reader does not support.
        /// </summary>
        QrUnsupportedVersion,
        /// <summary>
        /// Quiet Zone Violation
        /// </summary>
        QuietzoneViolation = 32766,
        /// <summary>
        /// Other error.
        /// </summary>
        Error = 32767
    }
    #endregion
}
