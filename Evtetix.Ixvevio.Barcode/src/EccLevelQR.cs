namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// QR error correction level.
    /// </summary>
    public enum EccLevelQR
    {
        /// <summary>
        /// Not decodable.
        /// </summary>
        NotDecodable = 0,
        /// <summary>
        /// No error correction possible (mini QR codes).
        /// </summary>
        None,
        /// <summary>
        /// Low (7%).
        /// </summary>
        L,
        /// <summary>
        /// Medium (15%).
        /// </summary>
        M,
        /// <summary>
        /// Quartile (25%)
        /// </summary>
        Q,
        /// <summary>
        /// High (30%).
        /// </summary>
        H
    }
    #endregion
}
