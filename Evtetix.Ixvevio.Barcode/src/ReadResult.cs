namespace Evtetix.Ixvevio.Barcode
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function.
    /// </summary>
    public partial class ReadResult
    {
        /// <summary>
        /// Holds the native result for all subclasses; ReadResultQR changes its DecodingResult
        /// during construction.
        /// </summary>
        internal Info _nativeResult;

        /// <summary>
        /// Reader.Execute finds this constructor by reflection as non-public with parameters (Info,
        /// string), so every result type must keep that signature.
        /// When text is supplied it is used as is. When it is null, the raw bytes are fetched from
        /// the native result and converted as ASCII.
        /// </summary>
        internal ReadResult( Info nativeResult, string text )
        {
            _nativeResult = nativeResult;
            if (text is object)
            {
                _decodedString = text;
            }
            else
            {
                // The buffer holds exactly ByteCount bytes.
                byte[] data = new byte[_nativeResult.ByteCount];
                BarcodeLib.GetContentBuffer(_nativeResult, data);
                _decodedString = NativeText.FromAsciiBytes(data);
            }
            // The symbol count is the character count of the decoded string, whichever path
            // produced it.
            _numSymbols = _decodedString.Length;
            Text = _decodedString;
        }

        /// <summary>
        /// Used for ReadResult.None, with empty text and a default Info.
        /// </summary>
        internal ReadResult()
        {
            Text = string.Empty;
            _nativeResult = default( Info );
        }

        /// <summary>
        /// Gets the decoded string.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// An approximation of the number of characters read in the matched barcode.
        /// </summary>
        public int CharactersRead
        {
            get { return _nativeResult.CharRead; }
        }

        /// <summary>
        /// Gets the decoding time as <see cref="TimeSpan"/>.
        /// </summary>
        public TimeSpan DecodingTime
        {
            // The native decoding time is in milliseconds.
            get { return TimeSpan.FromMilliseconds( _nativeResult.DecodingTime ); }
        }

        /// <summary>
        /// Returns the number of identified, possibly incomplete words in the barcode.
        /// </summary>
        public int NumWords
        {
            get { return _nativeResult.NumDigits; }
        }

        /// <summary>
        /// Gets the barcode type.
        /// </summary>
        public Symbology Type
        {
            get { return (Symbology)_nativeResult.Type; }
        }

        /// <summary>
        /// Gets the location where the barcode was found in the image (x/y). If only two pairs are specified then this is a line code and
        /// corresponds to the upper left and lower right corners of the box containing the code. If four pairs are specified this is
        /// a two-dimensional code and the points correspond to the corners of the found barcode in clockwise order.
        /// </summary>
        /// <remarks>
        /// If only two pairs are specified then the returned array has two, otherwise four elements.
        /// </remarks>
        public Point2Dd[] Location
        {
            get
            {
                // Two points are returned whenever X3, Y3, X4 and Y4 are all zero; any non-zero
                // value among them gives four.
                if ( _nativeResult.X3 == 0 && _nativeResult.Y3 == 0 && _nativeResult.X4 == 0 && _nativeResult.Y4 == 0 )
                    return new Point2Dd[] { new Point2Dd( _nativeResult.X1, _nativeResult.Y1 ), new Point2Dd( _nativeResult.X2, _nativeResult.Y2 ) };
                else
                    return new Point2Dd[]
                    {
                        new Point2Dd( _nativeResult.X1, _nativeResult.Y1 ),
                        new Point2Dd( _nativeResult.X2, _nativeResult.Y2 ),
                        new Point2Dd( _nativeResult.X3, _nativeResult.Y3 ),
                        new Point2Dd( _nativeResult.X4, _nativeResult.Y4 )
                    };
            }
        }

        /// <summary>
        /// Returns the code resolution.
        /// </summary>
        public double Resolution
        {
            // The native resolution is in tenths, so 25 becomes 2.5.
            get { return _nativeResult.Resolution / 10.0; }
        }

        /// <summary>
        /// Gets the decoding result reported by the reader.
        /// </summary>
        public DecodeResult Result
        {
            get { return (DecodeResult)_nativeResult.DecodingResult; }
        }

        // Provide a mapping from a Symbology instance to a type assumed to represent the
        // decoding information of that Symbology.
        // Note: Symbology.None is not part of this mapping.
        internal static readonly Dictionary<Symbology, Type> ConfigurationMapping = new Dictionary<Symbology, Type>
        {
            {Symbology.Codabar, typeof(ReadResult1D)},
            {Symbology.Code11, typeof(ReadResult1D)},
            {Symbology.Code32, typeof(ReadResult)},
            {Symbology.Discrete2of5, typeof(ReadResult1D)},
            {Symbology.Ean8, typeof(ReadResult1D)},
            {Symbology.Ean13, typeof(ReadResult1D)},
            {Symbology.FourStateAustralian, typeof(ReadResult)},
            {Symbology.FourStateKix, typeof(ReadResult)},
            {Symbology.FourStateRoyalMail, typeof(ReadResult)},
            {Symbology.FourStateUsps, typeof(ReadResult)},
            {Symbology.Interleaved2of5, typeof(ReadResult1D)},
            {Symbology.MicroPdf417, typeof(ReadResult)},
            {Symbology.MsiPlessey, typeof(ReadResult1D)},
            {Symbology.PharmaCode, typeof(ReadResult)},
            {Symbology.Planet, typeof(ReadResult)},
            {Symbology.Postnet, typeof(ReadResult)},
            {Symbology.RSS, typeof(ReadResult1D)},
            {Symbology.UpcA, typeof(ReadResult1D)},
            {Symbology.UpcE, typeof(ReadResultUpcE)},
            {Symbology.Pdf417, typeof(ReadResultPdf417)},
            {Symbology.DataMatrix, typeof(ReadResultDataMatrix)},
            {Symbology.PharmaCode2D, typeof(ReadResultDataMatrix)},
            {Symbology.QR, typeof(ReadResultQR)},
            {Symbology.SonyCode, typeof(ReadResultSonyCode)},
            {Symbology.Code128, typeof(ReadResultCode128)},
            {Symbology.Code39, typeof(ReadResultCode39Code93)},
            {Symbology.Code93, typeof(ReadResultCode39Code93)},
        };

        /// <summary>
        /// Returns a cleared <see cref="ReadResult"/> object.
        /// </summary>
        public static readonly ReadResult None = new ReadResult();
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResult1D : ReadResult
    {
        /// <summary>
        /// The (Info, string) signature is required by the reflection in Reader.Execute.
        /// </summary>
        internal ReadResult1D( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Holds results of barcode grading performed during the decoding process.
        /// </summary>
        public GradeResult1D GradeResult { get; internal set; }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResultUpcE : ReadResult1D
    {
        /// <summary>
        /// The (Info, string) signature is required by the reflection in Reader.Execute.
        /// </summary>
        internal ReadResultUpcE( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Gets the number representing the UPC-E number system.
        /// </summary>
        public int NumberSystem
        {
            get { return _nativeResult.NumberSystem; }
        }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public abstract class ReadResult2D : ReadResult
    {
        /// <summary>
        /// The class is abstract, and its constructor is internal, so only this assembly can derive
        /// from it.
        /// </summary>
        internal ReadResult2D( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Gets the number of data columns in the 2D code.
        /// </summary>
        public int NumColumns
        {
            get { return _nativeResult.NumColumns; }
        }

        /// <summary>
        /// Gets the number of data rows in the 2D code.
        /// </summary>
        public int NumRows
        {
            get { return _nativeResult.NumRows; }
        }

        /// <summary>
        /// Returns the error correction capability used.
        /// </summary>
        public int UsedEcc
        {
            get { return _nativeResult.UsedEcc; }
        }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResultPdf417 : ReadResult2D
    {
        internal ReadResultPdf417( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Gets the error correction levels of PDF417.
        /// </summary>
        public int EccLevel
        {
            get { return _nativeResult.EccLevel; }
        }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResultDataMatrix : ReadResult2D
    {
        /// <summary>
        /// Built both by reflection in Reader.Execute and directly by Reader.TeachDottedDataMatrix.
        /// </summary>
        internal ReadResultDataMatrix( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Holds results of barcode grading performed during the decoding process.
        /// </summary>
        public GradeResultDataMatrix GradeResult { get; internal set; }

        /// <summary>
        /// Gets the error correction level of data matrix.
        /// </summary>
        public int EccLevel
        {
            get { return _nativeResult.EccLevel; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 1 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar1
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar1; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 2 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar2
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar2; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 3 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar3
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar3; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 4 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar4
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar4; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 5 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar5
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar5; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 6 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar6
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar6; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 7 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar7
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar7; }
        }

        /// <summary>
        /// Detection status of data matrix bar number 8 (1...8).
        /// </summary>
        public PharmaCode2DDisposition Bar8
        {
            get { return (PharmaCode2DDisposition)_nativeResult.Bar8; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 1.
        /// </summary>
        public int Bar1Contrast
        {
            get { return _nativeResult.Contrast1; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 2.
        /// </summary>
        public int Bar2Contrast
        {
            get { return _nativeResult.Contrast2; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 3.
        /// </summary>
        public int Bar3Contrast
        {
            get { return _nativeResult.Contrast3; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 4.
        /// </summary>
        public int Bar4Contrast
        {
            get { return _nativeResult.Contrast4; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 5.
        /// </summary>
        public int Bar5Contrast
        {
            get { return _nativeResult.Contrast5; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 6.
        /// </summary>
        public int Bar6Contrast
        {
            get { return _nativeResult.Contrast6; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 7.
        /// </summary>
        public int Bar7Contrast
        {
            get { return _nativeResult.Contrast7; }
        }

        /// <summary>
        /// Returns the contrast of data matrix bar number 8.
        /// </summary>
        public int Bar8Contrast
        {
            get { return _nativeResult.Contrast8; }
        }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResultQR : ReadResult2D
    {
        internal ReadResultQR( Info nativeResult, string text )
            : base( nativeResult, text )
        {
            // QrUnsupportedVersion is replaced by 32766 in this object's DecodingResult, so Result
            // reports 32766 cast to DecodeResult instead.
            if( _nativeResult.DecodingResult == (ushort)DecodeResult.QrUnsupportedVersion )
                _nativeResult.DecodingResult = 32766;
        }

        /// <summary>
        /// Returns the contrast of the scanned code.
        /// </summary>
        public int Contrast
        {
            get { return _nativeResult.Contrast; }
        }

        /// <summary>
        /// Identifies the QR ECC level.
        /// </summary>
        public EccLevelQR EccLevel
        {
            get { return (EccLevelQR)_nativeResult.EccLevel; }
        }

        /// <summary>
        /// Format of MiniQR; 0 for a standard QR code.
        /// </summary>
        public int FormatMiniQR
        {
            get
            {
                // Format values up to 40 are standard QR, and values above 40 are MiniQR offset by
                // 40. Format 42 gives FormatMiniQR 2 and FormatStandardQR 0; Format 7 gives 0 and
                // 7.
                if ( _nativeResult.Format <= 40 )
                    return 0;
                else
                    return _nativeResult.Format - 40;
            }
        }

        /// <summary>
        /// Identifies the standard QR-code format identifier.
        /// </summary>
        public int FormatStandardQR
        {
            get
            {
                // Mirror of FormatMiniQR: for a non-zero Format, exactly one of the two properties
                // is non-zero.
                if ( _nativeResult.Format > 40 )
                    return 0;
                else
                    return _nativeResult.Format;
            }
        }

        /// <summary>
        /// Identifies the masking mode used for the code.
        /// </summary>
        public QRMasking Masking
        {
            // The QR mask is taken from the NumberSystem field of Info.
            get { return (QRMasking)_nativeResult.NumberSystem; }
        }

        /// <summary>
        /// Holds results of barcode grading performed during the decoding process.
        /// </summary>
        public GradeResultQR GradeResult { get; internal set; }
    }

    /// <summary>
    /// Holds all the information returned by the barcode reader after execution of the barcode reading function
    /// tied to a specific <see cref="Symbology"/>.
    /// </summary>
    public class ReadResultSonyCode : ReadResult1D
    {
        internal ReadResultSonyCode( Info nativeResult, string text )
            : base( nativeResult, text )
        {
        }

        /// <summary>
        /// Gets the contrast of the scanned code.
        /// </summary>
        public int Contrast
        {
            get { return _nativeResult.Contrast; }
        }

        /// <summary>
        /// Gets the radius of SonyCode.
        /// </summary>
        public double RadiusCode
        {
            get
            {
                // A FullAscii of zero marks the radius as absent, giving NaN rather than 0.
                if ( _nativeResult.FullAscii == 0 )
                    return double.NaN;

                // Fnc1 holds the radius in tenths, so 125 becomes 12.5.
                return _nativeResult.Fnc1 / 10.0;
            }
        }

        /// <summary>
        /// Gets the Product ID of the SonyCode number.
        /// </summary>
        public int ProductId
        {
            // The product ID is taken from the Fnc2 field of Info.
            get { return _nativeResult.Fnc2; }
        }
    }
}
