namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS
    /// <summary>
    /// QR mask pattern.
    /// </summary>
    public enum QRMasking
    {
        /// <summary>
        /// No mask
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Format 000
        /// </summary>
        Mode000 = 1,
        /// <summary>
        /// Format: 001
        /// </summary>
        Mode001,
        /// <summary>
        /// Format: 010
        /// </summary>
        Mode010,
        /// <summary>
        /// Format Information: 011
        /// </summary>
        Mode011,
        /// <summary>
        /// Format Information: 100
        /// </summary>
        Mode100,
        /// <summary>
        /// Format Information: 101
        /// </summary>
        Mode101,
        /// <summary>
        /// Format Information: 110
        /// </summary>
        Mode110,
        /// <summary>
        /// Format Information: 111
        /// </summary>
        Mode111
    }

    /// <summary>
    /// Selects the QR code sub type.
    /// </summary>
    public enum QRSubType
    {
        /// <summary>
        /// Mini only.
        /// </summary>
        Mini = 0,
        /// <summary>
        /// Standard only.
        /// </summary>
        Standard = 1,
        /// <summary>
        /// Both Mini or Standard code.
        /// </summary>
        Both = 2
    }
    #endregion
}
