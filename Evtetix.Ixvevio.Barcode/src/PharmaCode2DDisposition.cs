namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects if a code is placed on the disposition line of a Pharmacode2D.
    /// </summary>
    public enum PharmaCode2DDisposition
    {
        /// <summary>
        /// Don't care if the code is placed on the disposition line.
        /// </summary>
        DontCare = 0,
        /// <summary>
        /// Code is expected to be placed on the disposition line.
        /// </summary>
        Present = 1,
        /// <summary>
        /// Code is expected to be NOT placed on the disposition line.
        /// </summary>
        Miss = 2
    }
    #endregion
}
