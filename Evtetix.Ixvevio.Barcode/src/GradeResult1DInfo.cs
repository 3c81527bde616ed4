namespace Evtetix.Ixvevio.Barcode
{
    #region ENUMERATIONS
    /// <summary>
    ///  Result codes for grading.
    /// </summary>
    public enum GradeResult1DInfo
    {
        // Positive: 
        //  Ok Result: At least AOI grading was possible
        /// <summary>
        /// Ok, no problems detected.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// No symbol identified, no result at all.
        /// </summary>
        NoResult = 1,
        /// <summary>
        /// Code position outside AOI.
        /// </summary>
        CodePositionOutsideAoi = 2,
        /// <summary>
        /// Code height too small.
        /// </summary>
        CodeHeightTooSmall = 3,
        /// <summary>
        /// Code not rectangular.
        /// </summary>
        CodeNotRectangular = 4,
        /// <summary>
        /// Symbol type not supported.
        /// </summary>
        GradingNotSupported = 5,
        /// <summary>
        /// Time exceeded; there is no grading result, eg. since decoding / finder pattern detection / AOI-Unit detection failed.
        /// </summary>
        Timeout = 6,

        //  Partial Result: AOI grading was possible but verification failed mainly due to check of environment
        /// <summary>
        /// Code type not supported.
        /// </summary>
        CodeTypeNotSupported = -1,
        /// <summary>
        /// Too many characters in 1D-(E)an13.
        /// </summary>
        TooManyCharacters = -2,
        /// <summary>
        /// Measuring orifice not supported.
        /// </summary>
        MeasuringOrificeNotSupported = -3,
        /// <summary>
        /// AOI too small.
        /// </summary>
        AoiTooSmall = -4,
        /// <summary>
        /// Decodability check failed.
        /// </summary>
        DecodabilityCheckFailed = -5,
        /// <summary>
        /// Pixel outside AOI.
        /// </summary>
        PixelOutsideAoi = -6,
        /// <summary>
        /// Boundary check failed.
        /// </summary>
        BoundaryCheckFailed = -7,
        /// <summary>
        /// Trimming to parallel failed.
        /// </summary>
        TrimmingToParallelFailed = -8,
        /// <summary>
        /// Error percentage limit of degree of maximum failed.
        /// </summary>
        ErrNoMaxFailed = -9,
        /// <summary>
        /// Minimum of global edge contrast failed.
        /// </summary>
        ECMinFailed = -10
    }
    #endregion
}
