namespace Evtetix.Ixvevio.Barcode
{
    /// <summary>
    /// This is a IXVEVIO.Barcode supported symbology.
    /// </summary>
    public enum Symbology
    {
        /// <summary>
        /// Not symbology.
        /// </summary>
        None = 0,
        /// <summary>
        /// Symbology Code 128.
        /// </summary>
        Code128 = 1,
        /// <summary>
        /// Also known as NW7.
        /// </summary>
        Codabar = 2, // aka NW7
        /// <summary>
        /// Symbology EAN 13.
        /// </summary>
        Ean13 = 3,
        /// <summary>
        /// Symbology EAN 8.
        /// </summary>
        Ean8 = 4,
        /// <summary>
        /// Symbology UPC A.
        /// </summary>
        UpcA = 5,
        /// <summary>
        /// Symbology UPC E.
        /// </summary>
        UpcE = 6,
        /// <summary>
        /// Symbology PDF417.
        /// </summary>
        Pdf417 = 7,
        /// <summary>
        /// Symbology DataMatrix
        /// </summary>
        DataMatrix = 8,
        /// <summary>
        /// Symbology Code 39.
        /// </summary>
        Code39 = 9,
        /// <summary>
        /// Symbology Code 93.
        /// </summary>
        Code93 = 10,
        /// <summary>
        /// Symbology Discrete 2 of 5.
        /// </summary>
        Discrete2of5 = 11, // aka Matrix 2 of 5
        /// <summary>
        /// Symbology Interleaved 2 of 5.
        /// </summary>
        Interleaved2of5 = 12,
        /// <summary>
        /// Symbology Code 32.
        /// </summary>
        Code32 = 13,
        /// <summary>
        /// Symbology Pharma Code.
        /// </summary>
        PharmaCode = 14,
        /// <summary>
        /// Symbology Pharma Code 2D.
        /// </summary>
        PharmaCode2D = 15,
        /// <summary>
        /// Symbology Sony Code.
        /// </summary>
        SonyCode = 16,
        /// <summary>
        /// Symbology Readers Symbol - RSS.
        /// </summary>
        RSS = 17,
        /// <summary>
        /// Symbology Four State - KIX.
        /// </summary>
        FourStateKix = 19,
        /// <summary>
        /// Symbology Postnet.
        /// </summary>
        Postnet = 21,
        /// <summary>
        /// Symbology Planet.
        /// </summary>
        Planet = 22,
        /// <summary>
        /// Symbology QR.
        /// </summary>
        QR = 23,
        /// <summary>
        /// Symbology Four State Royal Mail.
        /// </summary>
        FourStateRoyalMail = 24,
        /// <summary>
        /// Symbology Four State Australian
        /// </summary>
        FourStateAustralian = 25,
        /// <summary>
        /// Symbology Four State Usps.
        /// </summary>
        FourStateUsps = 26,
        /// <summary>
        /// Symbology Micro Pdf 417.
        /// </summary>
        MicroPdf417 = 29,
        /// <summary>
        /// Symbology MSI Plessey.
        /// </summary>
        MsiPlessey = 30,
        /// <summary>
        /// Symbology Code 11.
        /// </summary>
        Code11 = 31,
        /// <summary>
        /// Symbology Barcode-Grading.
        /// </summary>
        BarcodeGrading = 256,
        /// <summary>
        /// Symbology DataMatrix-Grading.
        /// </summary>
        DataMatrixGrading = 257,
        /// <summary>
        /// Symbology QR-Grading.
        /// </summary>
        QRGrading = 258
    }
}
