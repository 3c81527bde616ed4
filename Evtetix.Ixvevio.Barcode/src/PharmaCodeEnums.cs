namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS

    /// <summary>
    /// Selects the direction of the PharmaCode in regard to the orientation of the code.
    /// </summary>
    public enum PharmaCodeRunDirection
    {
        /// <summary>
        /// Codeword 1 is placed left of codeword 2.
        /// </summary>
        Right = 0,
        /// <summary>
        /// Codeword 1 is placed below codeword 2.
        /// </summary>
        Up = 1,
        /// <summary>
        /// Codeword 1 is placed right of codeword 2.
        /// </summary>
        Left = 2,
        /// <summary>
        /// Codeword 1 is placed above codeword 2.
        /// </summary>
        Down = 3
    }

    /// <summary>
    /// Selects how much horizontal or vertical skew is still acceptable.
    /// </summary>
    public enum PharmaCodeSkew
    {
        /// <summary>
        /// Two codewords are read with a strong skew to the right or no codeword at all.
        /// </summary>
        StrongRight = -2,
        /// <summary>
        /// Two codewords are read with a moderate skew to the right or with a strong skew 
        /// or no codeword at all.
        /// </summary>
        ModerateRight = -1,
        /// <summary>
        /// Only two codewords are read successfully without any skew (0°).
        /// </summary>
        None = 0,
        /// <summary>
        /// Two codewords are read with a moderate skew to the left or with a strong skew
        /// or no codeword at all.
        /// </summary>
        ModerateLeft = 1,
        /// <summary>
        /// Two codewords are read with a strong skew to the left or no codeword at all.
        /// </summary>
        StrongLeft = 2
    }

    /// <summary>
    /// Selects the strictness of the reader in respect to the distance between two codewords.
    /// </summary>
    public enum PharmaCodeTolerance
    {
        /// <summary>
        /// Standard. The read distance between two codewords is the codeword height, also
        /// depending on the skew.
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Extended. It accepts and corrects deviants in the distance between two codewords 
        /// with a simultaneous skew of these codewords.
        /// </summary>
        Extended = 1
    }
    #endregion
}
