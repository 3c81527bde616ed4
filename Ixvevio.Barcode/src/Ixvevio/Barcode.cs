using System;
using System.Text;
using System.Runtime.InteropServices;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    /// <summary>
    /// Functions for reading barcodes from an image or framegrabber.
    /// </summary>
    public static class Barcode
    {
        #region Constants
        /// <summary>
        /// The maximum length of a one dimensional code.
        /// </summary>
        public const int CVC_BC_MAX_LINE_LENGTH = 16384;

        /// <summary>
        /// The maximum length of String to be retrieved by the function 
        /// Barcode.DecodeBarcode
        /// </summary>
        public const int CVC_BC_MAX_NUM_CODECHAR = 7090;

        /// <summary>
        /// Maximum number of configurations that can be used simultaneously.
        /// </summary>
        public const int CVC_BC_MAX_CONFIGS = 200;

        /// <summary>
        /// Minimum number of digits a barcode can contain.
        /// </summary>
        public const int CVC_BC_MIN_NUM_DIGITS = 1;

        /// <summary>
        /// Maximum number of digits a barcode can contain.
        /// </summary>
        public const int CVC_BC_MAX_NUM_DIGITS = 50;

        /// <summary>
        ///  minimum number of rows contained in a PDF417-symbol
        /// </summary>
        public const int CVC_BC_PDF417_MIN_ROWS = 3;

        /// <summary>
        /// maximum number of rows contained in a PDF417-symbol
        /// </summary>
        public const int CVC_BC_PDF417_MAX_ROWS = 90;

        /// <summary>
        /// minimum number of columns contained in a PDF417-symbol
        /// </summary>
        public const int CVC_BC_PDF417_MIN_COLUMNS = 1;

        /// <summary>
        /// maximum number of columns contained in a PDF417-symbol
        /// </summary>
        public const int CVC_BC_PDF417_MAX_COLUMNS = 30;

        /// <summary>
        /// minimum size of a Datamatrix
        /// </summary>
        public const int CVC_BC_DM_MIN_SIZE = 7;

        /// <summary>
        /// maximum size of a Datamatrix
        /// </summary>
        public const int CVC_BC_DM_MAX_SIZE = 144;

        /// <summary>
        /// minimum numbers of pharmacode digit 
        /// </summary>
        public const int CVC_BC_PHARMACODE_MIN_NUM_DIGITS = 2;

        /// <summary>
        /// maximum numbers of pharmacode digits 
        /// </summary>
        public const int CVC_BC_PHARMACODE_MAX_NUM_DIGITS = 16;

        /// <summary>
        /// minimum scale factor
        /// </summary>
        public const int CVC_BC_PHARMACODE_SCALE_FACTOR_MIN = 50;

        /// <summary>
        /// maximum scale factor
        /// </summary>
        public const int CVC_BC_PHARMACODE_SCALE_FACTOR_MAX = 200;

        /// <summary>
        /// minimum pixel reference
        /// </summary>
        public const int CVC_BC_PHARMACODE_PIXEL_REFERENCE_MIN = 0;

        /// <summary>
        /// maximum pixel reference
        /// </summary>
        public const int CVC_BC_PHARMACODE_PIXEL_REFERENCE_MAX = 1000;

        /// <summary>
        /// minimum quiet zone
        /// </summary>
        public const int CVC_BC_PHARMACODE_QUIET_ZONE_MIN = 10;

        /// <summary>
        /// maximum quiet zone
        /// </summary>
        public const int CVC_BC_PHARMACODE_QUIET_ZONE_MAX = 200;

        /// <summary>
        /// standard pharmacode tolerance
        /// </summary>
        public const int CVC_BC_PHARMACODE_TOLERANCE_STANDARD = 0;

        // Pharmacode tolerance
        /// <summary>
        /// extended pharmacode tolerance
        /// </summary>
        public const int CVC_BC_PHARMACODE_TOLERANCE_EXTENDED = 1;

        /// <summary>
        /// skewed to the right hard
        /// </summary>
        public const int CVC_BC_PHARMACODE_SKEW_RIGHT_STRONG = -2;

        /// <summary>
        /// skewed to the right moderate
        /// </summary>
        public const int CVC_BC_PHARMACODE_SKEW_RIGHT_MODERATE = -1;

        /// <summary>
        /// no skew
        /// </summary>
        public const int CVC_BC_PHARMACODE_SKEW_NONE = 0;

        /// <summary>
        /// skewed to the left moderate
        /// </summary>
        public const int CVC_BC_PHARMACODE_SKEW_LEFT_MODERATE = 1;

        /// <summary>
        /// skewed to the left hard
        /// </summary>
        public const int CVC_BC_PHARMACODE_SKEW_LEFT_STRONG = 2;

        /// <summary>
        /// No 2D symbol found
        /// </summary>
        public const int CVC_BC_THRESHOLD_MIN = 0;

        /// <summary>
        /// minimum threshold for a 2D symbol found
        /// </summary>
        public const int CVC_BC_THRESHOLD_MAX = 100;

        /// <summary>
        /// Minimum value of dotted code contrast.
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_CONTRAST_MIN = 10;

        /// <summary>
        /// Maximum value of dotted code contrast.
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_CONTRAST_MAX = 100;

        /// <summary>
        /// Minimum value of Dot matrix true position grid cell width in pixels 'modulwidth'
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_MODULWIDTH_MIN = 30;

        /// <summary>
        /// /// Maximum value of Dot matrix true position grid cell width in pixels 'modulwidth'
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_MODULWIDTH_MAX = 150;

        /// <summary>
        /// Minimum value of 'quietzone'
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_QUIETZONE_MIN = 3;

        /// <summary>
        /// Maximum value of 'quietzone'
        /// </summary>
        public const int CVC_BC_DOTTED_DATAMATRIX_QUIETZONE_MAX = 5;

        // Royal Mail 4-state Barcode
        /// <summary>
        /// minimum number of words of the royal mail code.
        /// </summary>
        public const int CVC_BC_MIN_NUM_WORDS = 4;

        // Royal Mail 4-state Barcode
        /// <summary>
        /// maximum number of words of the royal mail code.
        /// </summary>
        public const int CVC_BC_MAX_NUM_WORDS = 32;
        #endregion

        #region enum Type
        /// <summary>
        /// Barcode type
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// No barcode found
            /// </summary>
            NOREAD       =  0,
            /// <summary>
            /// These numbers are the values the native reader stores in Info.type, an Int16.
            /// Convert with (Barcode.Type)info.type, and keep each number unchanged, because a
            /// renumbered member would name a different symbology.
            /// </summary>
            CODE128      =  1,
            CODABAR      =  2,
            EAN13        =  3,
            EAN8         =  4,
            UPCA         =  5,
            UPCE         =  6,
            PDF417       =  7,
            DATAMATRIX   =  8,
            CODE39       =  9,
            CODE93       = 10,
            /// <summary>
            /// Discrete Barcode with 2 of 5 readable digits
            /// see SetCode32ex() for more info
            /// </summary>
            DISCRETE2OF5 = 11, 
            /// <summary>
            /// Interleaved Barcode with 2 of 5 readable digits
            /// see SetCode32ex() for more info
            /// </summary>
            INTERLEAVED2OF5 = 12,
            CODE32 = 13,
            PHARMACODE = 14,
            X2D_PHARMACODE = 15,
            SONY_CODE = 16,
            // Please notice! You find the state of the RSS-Reading at the members RSSType and Rsscomposite!
            /// <summary>
            /// The GS1 Databar RSS
            /// </summary>
            RSS = 17,
            /// <summary>
            /// The RESERVED members fill the numbers 18, 20, 27, 28 and 32, so every value from 0
            /// to 32 has a name when Info.type is cast to Type.
            /// </summary>
            RESERVED2    = 18,
            FOURSTATEKIX = 19,
            RESERVED4    = 20,
            POSTNET      = 21,
            PLANET       = 22,
            /// <summary>
            /// The Symbol QR-Code
            /// </summary>
            QR                 = 23,
            FOURSTATEROYALMAIL = 24,
            FOURSTATEAUSTRALIAN= 25,
            FOURSTATEUSPS      = 26,
            RESERVED5          = 27, 
            RESERVED6          = 28,
            MICROPDF417        = 29,
            MSIPLESSEY         = 30,
            CODE11             = 31,
            RESERVED7          = 32
        };
        #endregion

        #region enum DecodeCode
        /// <summary>
        /// Return value of barcode decoders
        /// </summary>
        public enum DecodeCode : short
        {
            /// <summary>
            /// The String and Char[] overloads of DecodeBarcode only ever produce Success or
            /// NothingFound among the non-negative members. The numbers 2 to 7 can only come from
            /// the obsolete overload, which casts the native return as is.
            /// </summary>
            Success = 0,
            NothingFound = 1,
            /// <summary>
            /// Symbology could be determined but reading failed
            /// </summary>
            SymbologyOnly = 2,
            WrongCodeSize = 3,
            WrongCodeFormat = 4,
            ErrorDetectionFailed = 5,
            /// <summary>
            /// Colors of Elements are not correct (inverse / noinverse-Problem).
            /// </summary>
            ColorNotCorrect = 6,
            /// <summary>
            /// It was not possible to determine the quiet zone
            /// </summary>
            QuietZoneFailure = 6,
            /// <summary>
            /// Break by Error (invalid image, invalid code reading direction, invalid search rect, invalid configuration, no license)
            /// </summary>
            BreakByError = 7
        };
        #endregion

        #region enum Direction
        /// <summary>
        /// Reading direction of code reader
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// every direction
            /// </summary>
            OMNI = 0,
            /// <summary>
            /// bars must be vertical (0° / 180°)
            /// </summary>
            FENCE = 1,
            /// <summary>
            /// bars must be horizontal (-90° / +90°)
            /// </summary>
            LADDER = 2,
            /// <summary>
            /// top and bottom
            /// </summary>
            BOTH = 3,
            /// <summary>
            /// Direction is cast to Int32 for every native call and read back from Int32 in the Get
            /// methods. A value outside 0..4 therefore survives a round trip, but without a name.
            /// </summary>
            SMALL_CODES = 4
        };
        #endregion

        #region enum DMTypes
        /// <summary>
        /// Datamatrix type
        /// </summary>
        [Flags]
            public enum DMTypes : ushort
        {
            /// <summary>
            /// Disable reading datamatrix
            /// </summary>
            Disable = 0x0000,
            /// <summary>
            /// Ecc 0
            /// </summary>
            Ecc0 = 0x0001,
            /// <summary>
            /// Ecc 50
            /// </summary>
            Ecc50 = 0x0002,
            /// <summary>
            /// Ecc 80
            /// </summary>
            Ecc80 = 0x0004,
            /// <summary>
            /// Ecc 100
            /// </summary>
            Ecc100 = 0x0008,
            /// <summary>
            /// Ecc 140
            /// </summary>
            Ecc140 = 0x0010,
            /// <summary>
            /// Ecc0 to ecc200 are bits 0 to 5, and Disable (0) is the empty set. AllLevels (0x7FFF)
            /// sets bits 0 to 14, so it also includes bits with no named level. Example: Ecc140 |
            /// ecc200 = 0x0030.
            /// </summary>
            ecc200 = 0x0020,
            /// <summary>
            /// All levels
            /// </summary>
            AllLevels = 0x7FFF
        };
        #endregion

        #region enum DMFormats
        /// <summary>
        /// Base11 to Binary are bits 0 to 5 and combine freely; AllFormats (0x7FFF) sets all 15 low
        /// bits. The value is narrowed to UInt16, its own underlying type, so no bits are lost.
        /// </summary>
        [Flags]
            public enum DMFormats : ushort
        {
            Base11 = 0x0001,
            Base27 = 0x0002,
            Base37 = 0x0004,
            Base41 = 0x0008,
            Ascii = 0x0010,
            Binary = 0x0020,
            AllFormats = 0x7FFF
        };
        #endregion

        #region enum DMEx
        /// <summary>
        /// Kind of 2d-Barcodes
        /// </summary>
        public enum DMEx : short
        {
            /// <summary>
            /// DMEx is not [Flags]. Each of 0, 1 and 2 names one kind, while OR-ing TwoDPharmacode
            /// and DottedDatamatrix gives 3, which has no name. It is sent to SetDataMatrixEx as
            /// short.
            /// </summary>
            Datamatrix = 0, // Datamatrix
            TwoDPharmacode = 1,
            DottedDatamatrix = 2
        };
        #endregion

        #region enum PDF417
        /// <summary>
        /// Level0 to Level8 are bits 0 to 8, and Disable (0) is the empty set. AllLevels (0x7fff)
        /// also sets the unnamed bits 9 to 14. Example: Level2 | Level5 = 0x0024.
        /// </summary>
        [Flags]
            public enum PDF417 : ushort
        {
            Disable = 0x0000,
            Level0 = 0x0001,
            Level1 = 0x0002,
            Level2 = 0x0004,
            Level3 = 0x0008,
            Level4 = 0x0010,
            Level5 = 0x0020,
            Level6 = 0x0040,
            Level7 = 0x0080,
            Level8 = 0x0100,
            AllLevels = 0x7fff
        };
        #endregion

        #region enum RoyalMailLevel
        /// <summary>
        /// RoyalMailLevel is not [Flags], although its values are single bits. RoyalMail |
        /// MailSingapore gives 3, which has no member and prints as "3".
        /// </summary>
        public enum RoyalMailLevel : short
        {
            NoLevels = 0x0000,
            ///<summary>
            /// Royal mail level.
            /// </summary>
            RoyalMail = 0x0001,
            /// <summary>
            /// Royal mail level
            /// </summary>
            MailSingapore = 0x0002
        };
        #endregion

        #region enum RssType
        /// <summary>
        /// RSS14 to RSSExpandedStacked are bits 0 to 6. SetRSS takes types as Int16, so cast first,
        /// for example (Int16)(RssType.RSS14 | RssType.RSSLimited) = 0x0011. RSSAllTypes (0x7fff)
        /// is 32767, the largest value an Int16 holds.
        /// </summary>
        [Flags]
            public enum RssType : ushort
        {
            RSS14 = 0x0001,
            RSS14Truncated = 0x0002,
            RSS14Stacked = 0x0004,
            RSS14StackedOmnidirectional = 0x0008,
            RSSLimited = 0x0010,
            RSSExpanded = 0x0020,
            RSSExpandedStacked = 0x0040,
            RSSAllTypes = 0x7fff,
        };
        #endregion

        #region enum RssComposite
        /// <summary>
        /// None is a selectable bit (0x0001), distinct from FlagsOff (0x0000), which is the empty
        /// set. None | CCA gives 0x0003. SetRSS takes composite as Int16, so the value must be
        /// cast.
        /// </summary>
        [Flags]
            public enum RssComposite : ushort
        {
            /// <summary>
            /// No Composite Databar
            /// </summary>
            None = 0x0001,
            /// <summary>
            /// CCA Composite Databar
            /// </summary>
            CCA = 0x0002,
            /// <summary>
            /// CCB Composite Databar
            /// </summary>
            CCB = 0x0004,
            /// <summary>
            /// All Composite Flags are off.
            /// </summary>
            FlagsOff = 0x0000,
            /// <summary>
            /// All Composite Flags are on.
            /// </summary>
            FlagsOn = 0x7fff,
        };
        #endregion

        #region enum Code11Checkdigit
        /// <summary>
        /// These values are sent to the native call as Int16 by SetCode11 and read back from Int16
        /// by GetCode11. They are plain choices, not bits.
        /// </summary>
        public enum Code11Checkdigit : short
        {
            CheckdigitNo = 0,
            Checkdigit1 = 1,
            Checkdigit2 = 2,
        };
        #endregion

        #region enum Codes2d
        /// <summary>
        /// Codes2d is a plain choice with values 0 to 2, not a set of flags.
        /// </summary>
        public enum Codes2d : ushort
        {
            DontCare = 0,
            Present = 1,
            Miss = 2
        }
        #endregion

        #region enum Pharmacode
        /// <summary>
        /// runDirection in SetPharmacode and SetPharmacodeEx is a plain Int16, so these members
        /// have to be cast to Int16 before being passed there. The Get methods return the raw
        /// number.
        /// </summary>
        public enum Pharmacode
        {
            RunDirectionRight = 0x0,
            RunDirectionUp = 0x1,
            RunDirectionLeft = 0x2,
            RunDirectionDown = 0x3
        };
        #endregion

        #region enum PostNet
        /// <summary>
        /// PN_32Bars to PN_62Bars are bits 0 to 4, narrowed to ushort by SetPostnet. Example:
        /// PN_37Bars | PN_62Bars = 0x0012.
        /// </summary>
        [Flags]
            public enum PostNet : ushort
        {
            NoLevels = 0x0000,
            PN_32Bars = 0x0001,
            PN_37Bars = 0x0002,
            PN_47Bars = 0x0004,
            PN_52Bars = 0x0008,
            PN_62Bars = 0x0010,
            AllLevels = 0x7fff
        };
        #endregion

        #region enum Planet
        /// <summary>
        /// PL_62Bars and PL_72Bars are bits 0 and 1, so both together give 0x0003; AllLevels also
        /// sets bits 2 to 14.
        /// </summary>
        [Flags]
            public enum Planet : ushort
        {
            NoLevels = 0x0000,
            PL_62Bars = 0x0001,
            PL_72Bars = 0x0002,
            AllLevels = 0x7fff
        };
        #endregion

        #region enum ErrorCode
        /// <summary>
        /// ErrorCode is short because it is cast directly from native short results. 0 is NoError,
        /// general failures run from -1 to -11, and image and configuration failures from -101 to
        /// -105. Casting any other number yields an unnamed value.
        /// </summary>
        public enum ErrorCode : short
        {
            /// <summary>
            /// No Error
            /// </summary>
            NoError                 =    0,
            NoMemory                =   -1,
            /// <summary>
            /// 
            /// parameter was not inside the range of allowed values<br />
            /// This error indicates a program bug in function arguments!<br />
            /// </summary>
            ParameterError          =   -2,
            /// <summary>
            /// 
            /// parameter was not inside the range of allowed values<br />
            /// This warning indicates a program bug!<br />
            /// The invalid parameters were replaced by default values.<br />
            /// </summary>
            ParameterWarning        =   -3,
            NoDongle                =   -4,
            InvalidLicenceNumber    =   -5,
            WrongLicenceNumber      =   -6,
            FileNotFound            =   -7,
            FileNotWriteable        =   -8,
            NotInitialzed           =   -9,
            TimelimitReached        =  -10,
            DataFormatErROR         =  -11,
            NoImage                 = -101,
            Not8bit                 = -102,
            InvalidPlane            = -103,
            InvalidRect             = -104,
            /// <summary>
            /// NoFreeConfiguration (-105) is what CreateConfiguration(bool, out
            /// SharedBarcodeConfig) returns when the native call yields -105 as the handle.
            /// </summary>
            NoFreeConfiguration     = -105
        };
        #endregion

        #region enum MSIPlesseyCheckdigit
        /// <summary>
        /// MSIPlesseyCheckdigit is not [Flags], and its values are sequential. CheckdigitMod10 |
        /// CheckdigitMod11 equals 3, which is CheckdigitMod1010, so members are chosen one at a
        /// time, never OR-ed.
        /// </summary>
        public enum MSIPlesseyCheckdigit : short
        {
            CheckdigitNo = 0,
            CheckdigitMod10 = 1,
            CheckdigitMod11 = 2,
            CheckdigitMod1010 = 3,
            CheckdigitMod1011 = 4
        }
        #endregion

        #region enum GradingResult1D
        /// <summary>
        /// 0 is OK, 1 to 6 are statuses and -1 to -10 are failures. The short underlying type fixes
        /// the 2-byte size of grade_result_1d inside QualityInfo.
        /// </summary>
        public enum GradingResult1D : short
        {
            OK = 0,
            NoResult = 1,
            CodePositionOutsideAOI = 2,
            CodePositionLine = 3,
            CodeNotRectangle = 4,
            GradingNotSupported = 5,
            Timelimit = 6,
            CodeTypeNotSupported = -1,
            TooMuchChars = -2,
            MeasuringOrificeNotSupported = -3,
            AoiTooSmall = -4,
            DecodabilityFailed = -5,
            PixelOutsideAoi = -6,
            BoundaryFailed = -7,
            TrimmingToParallelFailed = -8,
            ErnMaxFailed = -9,
            EcMinFailed = -10
        }
        #endregion

        #region enum FormatControlCode
        /// <summary>
        /// FormatControlCode is used as a set of bits 0 to 6 but is not marked [Flags]. A
        /// combination such as StandardCustomerBarcode | RoutingBarcode (0x0003) prints as "3". It
        /// is sent as UInt16 by SetFourStateAustralian.
        /// </summary>
        public enum FormatControlCode : ushort
        {
            NoLevels                = 0x0000,   // No levels 
            StandardCustomerBarcode = 0x0001,   // Standard customer barcode
            RoutingBarcode          = 0x0002,   // Routign barcode 
            ReplyPaidBarcode        = 0x0004,   // Reply paid barcode 
            RedirectionBarcode      = 0x0008,   // Redirection barcode 
            CustomerBarcode2        = 0x0010,   // Customer barcode 2 
            CustomerBarcode3        = 0x0020,   // Customer barcode 3 
            CurrentlyReserved       = 0x0040,   // Barcode for currently reserved cases 
            AllLevels               = 0x7fff    // All levels 
        }
        #endregion 

        #region enum FourStateLSB
        /// <summary>
        /// FourStateLSB is sent as Int16 by SetFourStateKix and SetFourStateUSPS, and read back
        /// from Int16 by their Get methods.
        /// </summary>
        public enum FourStateLSB : short
        {
            LsbLeft     = 0,
            LsbBottom   = 1,
            LsbRight    = 2,
            LsbTop      = 3
        }
        #endregion

        #region class CONFIG
        /// <summary>
        /// CONFIG only wraps a native configuration handle. Nothing in this class frees it, and
        /// every copy made through the constructors or the conversions refers to the same native
        /// configuration. Release it with DeleteConfiguration.
        /// </summary>
        public class CONFIG
        {
            /// <summary>
            /// The handle is fixed at construction; no member of this class changes it afterwards.
            /// </summary>
            internal IntPtr _handle;

            /// <summary>
            /// A 32-bit handle is widened to pointer size. In a 64-bit process the value is kept as
            /// is, and negative values stay negative.
            /// </summary>
            public CONFIG(Int32 handle)
            {
                _handle = new IntPtr(handle); 
            }

            /// <summary>
            /// new IntPtr(Int64) throws OverflowException in a 32-bit process when the value does
            /// not fit in 32 bits.
            /// </summary>
            public CONFIG(Int64 handle)
            {
                _handle = new IntPtr(handle);
            }

            /// <summary>
            /// The IntPtr is stored as given; IntPtr.Zero produces a CONFIG holding a zero handle,
            /// not a null reference.
            /// </summary>
            public CONFIG(IntPtr handle)
            {
                _handle = handle;
            }

            /// <summary>
            /// This copies only the handle number; no new native configuration is created. A null
            /// argument throws NullReferenceException.
            /// </summary>
            public CONFIG(Barcode.CONFIG handle)
            {
                _handle = handle.ToIntPtr();
            }

            /// <summary>
            /// The implicit conversions let a raw number be used wherever a CONFIG is expected. For
            /// example, 0 becomes a CONFIG holding a zero handle, not null.
            /// </summary>
            public static implicit operator Barcode.CONFIG(Int32 handle)
            {
                return(new Barcode.CONFIG(handle));
            }

            public static implicit operator Barcode.CONFIG(Int64 handle)
            {
                return(new Barcode.CONFIG(handle));
            }

            public static implicit operator Barcode.CONFIG(IntPtr handle)
            {
                return(new Barcode.CONFIG(handle));
            }

            /// <summary>
            /// A null CONFIG converts to 0 instead of throwing, so null used where a number is
            /// expected becomes a zero handle.
            /// </summary>
            public static implicit operator Int32(Barcode.CONFIG obj)
            {
                if (obj == null)
                    return 0;

                // IntPtr.ToInt32 throws OverflowException in a 64-bit process when the handle does
                // not fit in 32 bits. The Int64 and IntPtr conversions have no such limit.
                return obj._handle.ToInt32();
            }

            /// <summary>
            /// Same null rule as the Int32 conversion: null gives 0L.
            /// </summary>
            public static implicit operator Int64(Barcode.CONFIG obj)
            {
                if (obj == null)
                    return 0;

                return obj._handle.ToInt64();
            }

            /// <summary>
            /// A null CONFIG gives IntPtr.Zero, so SaveConfiguration's explicit (IntPtr)config
            /// never throws on null.
            /// </summary>
            public static implicit operator IntPtr(Barcode.CONFIG obj)
            {
                if (obj == null)
                    return IntPtr.Zero;

                return obj._handle;
            }

            #region Methods
            /// <summary>
            /// Unlike the conversion operators, these instance methods throw NullReferenceException
            /// on a null reference instead of returning zero.
            /// </summary>
            public Int32 ToInt32()
            {
                return _handle.ToInt32();
            }

            /// <summary>
            /// ToInt64 never overflows, whatever the process bitness.
            /// </summary>
            public Int64 ToInt64()
            {
                return _handle.ToInt64();
            }

            public IntPtr ToIntPtr()
            {
                return _handle;
            }

            /// <summary>
            /// IntPtr.ToString prints the handle number in decimal; it says nothing about the
            /// configuration's settings.
            /// </summary>
            public override string ToString()
            {
                return _handle.ToString();
            }
            #endregion
        } // class CONFIG
        #endregion

        #region struct Rect
        /// <summary>
        /// Rect is passed by ref to the native decoder, so Left, Top, Right and Bottom must stay
        /// Int32 and in this order. The constructor takes the values in the same order as the
        /// fields.
        /// </summary>
        public struct Rect
        {
            public Int32 Left;
            public Int32 Top;
            public Int32 Right;
            public Int32 Bottom;

            public Rect(Int32 left, Int32 top, Int32 right, Int32 bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
        } // struct Rect
        #endregion

        #region struct QualityInfo
        /// <summary>
        /// QualityInfo is embedded by value inside Info and is marshaled as part of it. It opens
        /// with a 2-byte enum followed by Doubles. Under default sequential layout, grade_overall
        /// is aligned to offset 8, leaving 6 bytes of padding after grade_result_1d.
        /// </summary>
        public struct QualityInfo
        {
#pragma warning disable 0649
            /// <summary>
            /// grade_result_1d is a GradingResult1D, whose underlying type is short, so it occupies
            /// 2 bytes. Changing that enum's underlying type would change the layout of QualityInfo
            /// and of Info. Warning 0649 is silenced because these fields are only ever assigned by
            /// marshaling.
            /// </summary>
            public GradingResult1D grade_result_1d;
            public Double grade_overall;
            public Double grade_reflectance_min;
            public Double grade_symbol_contrast;
            public Double grade_edge_contrast;
            public Double grade_modulation;
            public Double grade_defects;
            public Double grade_decodability;
            public Double grade_decode;
            public Double value_decode;
            public Double value_reflectance_min;
            public Double value_reflectance_max;
            public Double value_gt;
            public Double value_symbol_contrast;
            public Double value_edge_contrast_min;
            public Double value_modulation;
            public Double value_defects;
            public Double value_decodability;
            public Double value_pcs;
            /// <summary>
            /// scan_lines_used is the only Int32 and ends the structure. With 18 Doubles, the
            /// offsets run 8 + 18 × 8 = 152. The Int32 ends at 156, and the size is rounded up to
            /// 160 because of the 8-byte alignment of the Doubles.
            /// </summary>
            public Int32 scan_lines_used;
#pragma warning restore 0649
        } // struct QualityInfo
        #endregion

        #region struct Info
        /// <summary>
        /// Detailed information about a (1D/2D) code an the reading process.<br />
        /// This structure contains some important hints how 'good' a code was read and 
        /// which parameters were used to read it. It also contains information abaout the 
        /// spatial position of the symbol inside the image AOI.
        /// </summary>
        public struct Info
        {
#pragma warning disable 0649
            /// <summary>
            /// Type of the symbology which was read. Possible values see <see cref="Barcode.Type"/>.
            /// </summary>
            public Int16 type;

            /// <summary>
            /// Actual number of characters which were readn from the symbology. May be negative in 
            /// case of a mult-part-symbology.
            /// </summary>
            public Int16 char_read;

            /// <summary>
            /// Number of characters which were not read because of truncation. This will be 0 when the
            /// buffer has a length of Ixvevio.CVC_BC_MAX_NUM_CODECHAR.
            /// </summary>
            public Int16 char_truncated;
            /// <summary>
            /// Info is passed by ref to the native decoder together with its Marshal.SizeOf size.
            /// Its field order and field types are therefore the byte layout the native side fills.
            /// Each Int16 here takes two bytes at a fixed offset and must not be reordered, removed
            /// or widened.
            /// </summary>
            public Int16 ecc_level;
            public Int16 format;
            public Int16 num_rows;
            public Int16 num_columns;

            /// <summary>
            /// Number of digits inside the 2d code. -1 when the symbology is not a 2d code.
            /// </summary>
            public Int16 num_digits;

            /// <summary>
            /// x-coordinate of corner 1. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p1_x;

            /// <summary>
            /// y-coordinate of corner 1. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p1_y;

            /// <summary>
            /// x-coordinate of corner 2. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p2_x;

            /// <summary>
            /// y-coordinate of corner 2. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p2_y;

            /// <summary>
            /// x-coordinate of corner 3. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p3_x;

            /// <summary>
            /// y-coordinate of corner 3. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p3_y;

            /// <summary>
            /// x-coordinate of corner 4. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p4_x;

            /// <summary>
            /// y-coordinate of corner 4. -1 when no information or the symbology is not a 1d code.
            /// </summary>
            public Int16 p4_y;
            /// <summary>
            /// Fields without documentation still hold their slot. Dropping or moving one would
            /// shift every later field, including the nested QualityInfo, and the values written by
            /// the native call would land in the wrong members.
            /// </summary>
            public Int16 resolution;
            public Int16 used_ecc;
            public Int16 contrast;
            public Int16 fnc1;
            public Int16 fnc2;
            public Int16 fnc3;
            public Int16 fnc4;
            public Int16 full_ascii;
            public Int16 number_system;
            public Int16 decoding_time;
            public Int16 start_position_x;
            public Int16 start_position_y;
            public Int16 search_radius;
            public Int16 search_direction;
            public Int16 decoding_result;
            public Int16 bar1;
            public Int16 bar2;
            public Int16 bar3;
            public Int16 bar4;
            public Int16 contrast1;
            public Int16 contrast2;
            public Int16 contrast3;
            public Int16 contrast4;
            public Int16 error_reason;

            /// <summary>
            /// RSS module width bar 5
            /// </summary>
            public Int16 bar5;

            /// <summary>
            /// RSS module width bar 6
            /// </summary>
            public Int16 bar6;

            /// <summary>
            /// RSS module width bar 7
            /// </summary>
            public Int16 bar7;

            /// <summary>
            /// RSS module width bar 8
            /// </summary>
            public Int16 bar8;
            public Int16 contrast5;
            public Int16 contrast6;
            public Int16 contrast7;
            public Int16 contrast8;
            public Int16 grade_reference_decode;
            public Int16 grade_symbol_contrast;
            public Int16 grade_axial_nonuniformity;
            public Int16 grade_grid_nonuniformity;
            public Int16 grade_unused_error_correction;
            public Int16 grade_print_growth;
            public Int16 scan_grade;
            public Int16 symbol_contrast;
            public Int16 axial_nonuniformity;
            public Int16 grid_nonuniformity;
            public Int16 unused_error_correction;
            public Int16 print_growth;
            public Int16 angle_of_distortion;
            public Int16 high_level_fnc1;

            /// <summary>
            /// Set if the symbology contained structured append information and
            /// Barcode.SetCodeStructure(CVC_BC_STRUCTURE_HL_MODE()) was used. 
            /// Position of the code within the structured append chain.
            /// </summary>
            public Int16 high_level_structured_append_position;

            /// <summary>
            /// Number of codes within the structured append chain.
            /// </summary>
            public Int16 high_level_structured_append_total;

            /// <summary>
            /// ID of the structured append chain.
            /// </summary>
            public Int16 high_level_structured_append_file_id;

            /// <summary>
            /// Wether the symbology was SET_COMPACT2D_MACRO_05
            /// </summary>
            public Int16 high_level_macro_05;

            /// <summary>
            /// Wether the symbology was SET_COMPACT2D_MACRO_06
             /// </summary>
            public Int16 high_level_macro_06;

            /// <summary>
            /// Structured append mode: normal or cluster
            /// </summary>
            public Int16 high_level_reader_pro;

            /// <summary>
            /// Internal code page
            /// </summary>
            public Int16 high_level_codepage;

            /// <summary>
            /// Set if the code was found from a code library.
            /// </summary>
            public Int16 high_level_symbology_modifier_character;

            public Int16 high_level_error;

            /// <summary>
            /// Quality of the code position, see Info.CodePositionStatus(): status flags..
            /// </summary>
            public Int16 code_position_status;

            /// <summary>
            /// x-coordinate in image AOI of corner 1, -1 when no information. 
            /// </summary>
            public Int16 code_position_x1;

            /// <summary>
            /// y-coordinate in image AOI of corner 1, -1 when no information.
            /// </summary>
            public Int16 code_position_y1;

            /// <summary>
            /// x-coordinate in image AOI of corner 2, -1 when no information. 
            /// </summary>
            public Int16 code_position_x2;

            /// <summary>
            /// y-coordinate in image AOI of corner 2, -1 when no information.
            /// </summary>
            public Int16 code_position_y2;

            /// <summary>
            /// x-coordinate in image AOI of corner 3, -1 when no information, 
            /// code is rectangle when all 4 corner points are set, -1 otherwise. 
            /// </summary>
            public Int16 code_position_x3;

            /// <summary>
            /// y-coordinate in image AOI of corner 3, -1 when no information.
            /// </summary>
            public Int16 code_position_y3;

            /// <summary>
            /// x-coordinate in image AOI of corner 4, -1 when no information.
            /// Code is a rectangle when 4 corner points a set, -1 otherwise.
            /// </summary>
            public Int16 code_position_x4;

            /// <summary>
            /// y-coordinate in image AOI of corner 4, -1 when no information.
            /// </summary>
            public Int16 code_position_y4;

            /// <summary>
            /// x-coordinate in image AOI of the cneter of area of the code.
            /// </summary>
            public Int16 code_position_xm;

            /// <summary>
            /// y-coordinate in image AOI of the cneter of area of the code.
            /// </summary>
            public Int16 code_position_ym;

            /// <summary>
            /// Rotation angle of the code in the image in subpixel accuracy.
            /// </summary>
            public Int16 code_rotation;

            /// <summary>
            /// Grading information for 1D symbologies.
            /// </summary>
            public QualityInfo code_quality_1d;

            /// <summary>
            /// Grading of 2D symbologies 0...4.
            /// </summary>
            public Int16 grade_modulation;

            /// <summary>
            /// = 0...4
            /// </summary>
            public Int16 grade_fixed_pattern_damage;

            /// <summary>
            /// = 0...4.
            /// </summary>
            public Int16 grade_format_information;

            /// <summary>
            /// = 0...4.
            /// </summary>
            public Int16 grade_version_information;

            /// <summary>
            /// Output parameters for Code::PositionCheck 0: position ok, 1: position not ok.
            /// </summary>
            public Int16 code_out_of_aoi;

            /// <summary>
            /// Output parameters for Code::PositionCheck 0: position ok, 1: position not ok.
            /// </summary>
            public Int16 code_quiet_zone_out_of_aoi;

            public Int16 subgrade_a1;

            public Int16 subgrade_a2;

            public Int16 subgrade_a3;

            public Int16 subgrade_b1;

            public Int16 subgrade_b2;

            public Int16 subgrade_c;

            public Int16 r_min;

            public Int16 r_max;

            public Int16 global_threshold;

            /// <summary>
            /// grade_reflectance_margin is the last field. Anything added after it enlarges the
            /// size passed to every native call that takes Info, so the native structure must grow
            /// in the same way.
            /// </summary>
            public Int16 grade_reflectance_margin;
#pragma warning restore 0649
        } // typedef struct cvc_bc_code_info_p Ixvevio.Barcode.Info;
        #endregion

        #region Methods
        /// <summary>
        /// Reads a barcode from an object plane of an image or framegrabber.
        /// </summary>
        /// <param name="image">Image to decode barcode from.</param>
        /// <param name="plane">Plane of image where barcode is located.</param>
        /// <param name="rc">ROI where barcode is located.</param>
        /// <param name="direction">Search direction of barcode reader.</param>
        /// <param name="config">Barcode configuration created with <see cref="Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="code">The barcode as String</param>
        /// <param name="maxNumCodechar">Maximum number of characters to read. 
        /// Use Ixvevio.CVC_BC_MAX_NUM_CODECHAR to use the maximun value.</param>
        /// <returns>Decoded barcode, no data available to read from image, 
        /// specification mismatch or another error occurred.</returns>
        [Obsolete("Use other overloads instead!")]
            static public DecodeCode DecodeBarcode(Image.IMG image, Int32 plane,
            ref Rect rc, Direction direction,
            CONFIG    config, out String code, Int16 maxNumCodechar, ref Info info)
        {
            // maxNumCodechar is already Int16, so the builder capacity and the length given to the
            // native call are the same number without any wrap-around.
            StringBuilder strBuilder = new StringBuilder(maxNumCodechar);
                // Marshal.SizeOf(info) is the marshaled byte size of Info, narrowed to Int16, and
                // it travels with the structure. It changes whenever a field of Info or
                // QualityInfo is added, removed or retyped.
                short ret = BarcodeLib.DecodeBarcode(image, plane, ref rc,
                (Int32) direction, config, strBuilder, maxNumCodechar,
                ref info, (Int16)Marshal.SizeOf(info));
            // In this overload, the native return value is used directly as the character count. A
            // return of 0 or a negative error code gives an empty string, and a value larger than
            // the builder's length throws ArgumentOutOfRangeException.
            code = ret > 0 ? strBuilder.ToString(0, ret) : string.Empty;

            return ((DecodeCode)ret);
        }

        /// <summary>
        /// Reads a barcode from an object plane of an image or framegrabber.
        /// </summary>
        /// <param name="image">Image to decode barcode from.</param>
        /// <param name="plane">Plane of image where barcode is located.</param>
        /// <param name="rect">ROI where barcode is located.</param>
        /// <param name="direction">Search direction of barcode reader.</param>
        /// <param name="config">Barcode configuration created with <see cref="Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="code">The barcode as String</param>
        /// <param name="maxCodeLength">Maximum number of characters to read. 
        /// Use Barcode.CVC_BC_MAX_NUM_CODECHAR to use the maximun value.</param>
        /// <param name="info">Barcode information</param>
        /// <returns>Decoded barcode, no data available to read from image, 
        /// specification mismatch or another error occurred.</returns>
        static public DecodeCode DecodeBarcode(Image.IMG image, Int32 plane,
            Rect rect, Direction direction,
            CONFIG config, out String code, Int32 maxCodeLength, out Info info) 
        {
            // The builder's capacity is the buffer length handed to the native call, and the same
            // number is then narrowed to short. Values above 32767 therefore wrap negative: 40000
            // becomes -25536. CVC_BC_MAX_NUM_CODECHAR (7090) fits.
            StringBuilder strBuilder = new StringBuilder(maxCodeLength);
            // The out parameter has to be definitely assigned before it can be passed by ref to
            // the native call. new Info() zeroes every field, including the nested
            // code_quality_1d. rect is a by-value copy, so anything the native call writes into it
            // is not seen by the caller.
            info = new Info(); // initialize info object, so that function works even
            // when maxCodeLength is smaller than required 
            // for the actual code

            short ret = BarcodeLib.DecodeBarcode(image, plane, ref rect, (Int32)direction, config, strBuilder, (short)maxCodeLength,
                ref info, (Int16)Marshal.SizeOf(info));

            // A positive return is treated as the number of characters in the buffer, and only
            // that many are taken. Example: a return of 13 with maxCodeLength 7090 gives a
            // 13-character string and Success; the unused capacity never reaches the caller.
            if (ret > 0)
            {
                // StringBuilder.ToString(0, ret) throws ArgumentOutOfRangeException when ret is
                // larger than the builder's current length, so the count must not exceed what the
                // native call put into the buffer.
                code = strBuilder.ToString(0, ret);
                return DecodeCode.Success;
            }
            // Every path that does not succeed still assigns code, as an out parameter requires.
            // Callers of this overload get an empty string on failure, never null.
            code = string.Empty;
            // A return of zero is reported as NothingFound rather than as Success with an empty
            // string. As a result, Success from this overload always comes with at least one
            // character.
            if (ret == 0)
                return DecodeCode.NothingFound;
            // Negative returns are handed on unchanged as DecodeCode values. None of the named
            // DecodeCode members is negative. This overload therefore never yields the members
            // from SymbologyOnly (2) to BreakByError (7).
            return (DecodeCode)ret;
        }

        /// <summary>
        /// Reads a barcode from an object plane of an image or framegrabber.
        /// </summary>
        /// <param name="image">Image to decode barcode from.</param>
        /// <param name="plane">Plane of image where barcode is located.</param>
        /// <param name="rect">ROI where barcode is located.</param>
        /// <param name="direction">Search direction of barcode reader.</param>
        /// <param name="config">Barcode configuration created with <see cref="Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="code">The barcode as Char array,</param>
        /// <param name="maxCodeLength">Size of supplied buffer</param>
        /// <param name="info">Barcode information</param>
        /// <returns>Decoded barcode, no data available to read from image, 
        /// specification mismatch or another error occurred.</returns>
        static public DecodeCode DecodeBarcode(Image.IMG image, Int32 plane,
            Rect rect, Direction direction,
            CONFIG config, out Char[] code, Int32 maxCodeLength, out Info info)
        {
            String readCode;
            // This delegates to the String overload, so the narrowing of maxCodeLength to short
            // and the rule that zero characters means NothingFound apply here too.
            DecodeCode ret = DecodeBarcode(image, plane, rect, direction,
                config, out readCode, maxCodeLength, out info);

            // Only Success produces an array. Every other result leaves code null, whereas the
            // String overload gives an empty string in the same situation.
            if (ret == DecodeCode.Success)
                code = readCode.ToCharArray();
            else
                code = null;

            return(ret);
        }

        /// <summary>
        /// Create Barcode.CONFIG object for learning and reading of all supported 1D and 2D barcodes.
        /// </summary>
        /// <param name="allBarcodes">Enables or disables the support for all barcode presets with the same default
        /// values as they have when not calling this function</param>
        /// <returns>A valid handle on success and 0 or negative value on error.</returns>
        static public CONFIG CreateConfiguration(Boolean allBarcodes)
        {
            // The native value is converted implicitly to CONFIG. Negative error values are not
            // separated out here and come back wrapped in a CONFIG, so the caller has to test the
            // number, for example with ToInt64().
            return ((CONFIG)BarcodeLib.CreateConfiguration(allBarcodes));
        }

        /// <summary>
        /// This overload reports errors through the ErrorCode result instead of the handle value,
        /// and hands a successful handle to a SharedBarcodeConfig.
        /// </summary>
        static public ErrorCode CreateConfiguration(Boolean allBarcodes, out SharedBarcodeConfig config)
        {
            IntPtr retValue = BarcodeLib.CreateConfiguration(allBarcodes);

            // A negative handle value is an error code. Example: -105 is returned as
            // ErrorCode.NoFreeConfiguration, with config set to null.
            if (retValue.ToInt64() < 0)
            {
                config = null;
                // The explicit cast from IntPtr to short passes through int and keeps the low 16
                // bits. All named ErrorCode values lie between -105 and 0, so they survive it.
                return ((ErrorCode)((short)retValue));
            }
            else
            {
                // Every value of zero or above is wrapped in a SharedBarcodeConfig. That object
                // must not be given to DeleteConfiguration; the overload taking it is a compile
                // error.
                config = new SharedBarcodeConfig(retValue);
                return (ErrorCode.NoError);
            }
        }
        /// <summary>
        /// Delete Barcode.CONFIG object created with <see cref="Barcode.CreateConfiguration"/>.
        /// </summary>
        /// <param name="config">Object returned by create_configuration call to delete.</param>
        static public void DeleteConfiguration(CONFIG config)
        {
            // After this call, the CONFIG and any copy of it still hold the same handle number;
            // nothing here clears it.
            BarcodeLib.DeleteConfiguration(config);
        }

        /// <summary>
        /// Is invalid to call for SharedBarcodeConfig, 
        /// <see cref="Evtetix.Ixvevio.Barcode.SharedBarcodeConfig.Dispose()"/>.
        /// </summary>
        /// <param name="config">Configuration as SharedConfig object.</param>
        [Obsolete("It is not a valid operation to call DeleteConfiguration on a Ixvevio.SharedBarcodeConfig object",
             true)]
        static public void DeleteConfiguration(SharedBarcodeConfig config)
        {
            // The Obsolete attribute with error set to true turns every direct call into a compile
            // error. This throw is reached only by calls that skip the compiler check, such as
            // reflection or dynamic binding.
            throw new InvalidOperationException("It is not a valid operation to call DeleteConfiguration on a Ixvevio.SharedBarcodeConfig object");
        }

        /// <summary>
        /// This will load a config file into a configuration created with Barcode.CreateConfiguration.
        /// </summary>
        /// <param name="config">barcode configuration object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="filename">The name including the path to the configuration file to load.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode LoadConfiguration(CONFIG config, String filename)
        {
            // The native short status is cast straight to ErrorCode. A number with no named member
            // becomes an unnamed ErrorCode value instead of throwing.
            return ((ErrorCode)BarcodeLib.LoadConfiguration(config, filename));
        }

        /// <summary>
        /// Using SaveConfiguration, you can create external configuration files which you can read out later. 
        /// Place this function after the settings to save.
        /// </summary>
        /// <param name="config">Handle to a barcode configuration object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="filename">The name (possibly with the path) of the configuration file to be saved.</param>
        /// <returns>If the file could not be opened or read an Barcode.ErrorCode.</returns>
        static public ErrorCode SaveConfiguration(CONFIG config, String filename)
        {
            // config is converted to IntPtr explicitly, so a null config reaches the native call
            // as IntPtr.Zero.
            return ((ErrorCode)BarcodeLib.SaveConfiguration((IntPtr)config, filename));
        }

        /// <summary>
        /// Sets the timelimit for Barcode.DecodeBarcode.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="timeLimit">Timelimit. 5 ms up to 3000 ms, or 0 for no timelimit.</param>
        static public void SetTimeLimit(CONFIG config, Int16 timeLimit)
        {
            // timeLimit is passed as given. The documented range is 5 to 3000 ms, or 0 for no
            // limit.
            BarcodeLib.SetTimeLimit(config, timeLimit);
        }

        /// <summary>
        /// Returns the timelimit for Barcode.DecodeBarcode. Zero means no limit at all.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="timeLimit">Current parameter value.</param>
        static public void GetTimeLimit(CONFIG config, out Int16 timeLimit)
        {
            // timeLimit is Int16, and 0 means no limit; the documented maximum of 3000 ms fits
            // easily.
            BarcodeLib.GetTimeLimit(config, out timeLimit);
        }

        #region Datamatrix
        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.SetDataMatrixEx"/> instead.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="dmTypes">Levels of Datamatrix to be read.</param>
        /// <param name="dmFormats">Formats of Datamatrix to be read.</param>
        /// <param name="minSize">Minimum size for Datamatrix.</param>
        /// <param name="maxSize">Maximum size for Datamatrix.</param>
        /// <param name="rectangular">Rectangular Datamatrix are readable.</param>
        /// <param name="mirror">Mirrored Datamatrix are readable.</param>
        /// <param name="inverse">Inversed Datamatrix to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        [Obsolete("Use SetDataMatrixEx() instead!")]
        static public ErrorCode SetDataMatrix(CONFIG config, DMTypes dmTypes, DMFormats dmFormats, Int16 minSize, Int16 maxSize, Boolean rectangular, Boolean mirror, Boolean inverse)
        {
            // The first eight arguments match SetDataMatrixEx in the same order. The Ex call adds
            // distorted, dmExTypes and the pharmacode and dotted parameters after inverse.
            return (ErrorCode)BarcodeLib.SetDataMatrix(config, (UInt16)dmTypes, (UInt16)dmFormats, minSize, maxSize, rectangular, mirror, inverse);
        }

        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.GetDataMatrixEx"/> instead.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="dmTypes">Levels of Datamatrix to be read.</param>
        /// <param name="dmFormats">Formats of Datamatrix to be read.</param>
        /// <param name="minSize">Minimum size for Datamatrix.</param>
        /// <param name="maxSize">Maximum size for Datamatrix.</param>
        /// <param name="rectangular">Rectangular Datamatrix are readable.</param>
        /// <param name="mirror">Mirrored Datamatrix are readable.</param>
        /// <param name="inverse">Inversed Datamatrix to be read.</param>
        [Obsolete("Use GetDataMatrixEx() instead!")]
        static public void GetDataMatrix(CONFIG config, out DMTypes dmTypes, out DMFormats dmFormats, out Int16 minSize, out Int16 maxSize, out Boolean rectangular, out Boolean mirror, out Boolean inverse)
        {
            // The native call fills plain UInt16 values. Casting them afterwards to the [Flags]
            // enums keeps every bit, including bits that have no named member.
            UInt16 _dmTypes;
            UInt16 _dmFormats;
            BarcodeLib.GetDataMatrix(config, out _dmTypes, out _dmFormats, out minSize, out maxSize, out rectangular, out mirror, out inverse);
            // Example: a raw 0x0021 becomes DMTypes.Ecc0 | DMTypes.ecc200.
            dmTypes = (DMTypes)_dmTypes;
            dmFormats = (DMFormats)_dmFormats;
        }
        #endregion Datamatrix

        #region PDF417
        /// <summary>
        /// Set parameters for reading of PDF417 barcodes.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="pdfLevels">Levels of PDF417 to be read.</param>
        /// <param name="minRows">Minimum number of rows for PDF417.</param>
        /// <param name="maxRows">Maximum number of rows for PDF417.</param>
        /// <param name="minColumns">Minimum number of columns for PDF417.</param>
        /// <param name="maxColumns">Maximum number of columns for PDF417.</param>
        /// <param name="mirror">Mirrored PDF417 are readable.</param>
        /// <param name="inverse">Inversed PDF417 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetPDF417(CONFIG config, PDF417 pdfLevels,
            Int16 minRows, Int16 maxRows, Int16 minColumns, Int16 maxColumns,
            Boolean mirror, Boolean inverse)
        {
            // The arguments reach the native call unchecked. CVC_BC_PDF417_MIN_ROWS..MAX_ROWS
            // (3..90) and MIN_COLUMNS..MAX_COLUMNS (1..30) are the bounds given for them, and the
            // minimum must not exceed the maximum.
            return((ErrorCode)BarcodeLib.SetPDF417(config, (UInt16)pdfLevels,
                minRows, maxRows, minColumns, maxColumns, mirror, inverse));
        }

        /// <summary>
        /// Get parameters for reading of PDF417 barcodes.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="pdfLevels">Pointer to a flag field of levels of PDF417 to be read.</param>
        /// <param name="minRows">Minimum number of rows for PDF417.</param>
        /// <param name="maxRows">Maximum number of rows for PDF417.</param>
        /// <param name="minColumns">Minimum number of columns for PDF417.</param>
        /// <param name="maxColumns">Maximum number of columns for PDF417.</param>
        /// <param name="mirror">Mirrored PDF417 are readable.</param>
        /// <param name="inverse">Inversed PDF417 to be read.</param>
        static public void GetPDF417(CONFIG config, out PDF417 pdfLevels,
            out Int16 minRows, out Int16 maxRows, out Int16 minColumns, out Int16 maxColumns,
            out Boolean mirror, out Boolean inverse)
        {
            // pdfLevels comes back as a raw UInt16 and is cast below.
            UInt16 _pdfLevels;
            BarcodeLib.GetPDF417(config, out _pdfLevels,
                out minRows, out maxRows, out minColumns, out maxColumns,
                out mirror, out inverse);
            // Example: a raw 0x01FF is Level0 through Level8 together.
            pdfLevels = (PDF417)_pdfLevels;
        }
        #endregion PDF417

        #region Enhance Datamatrix
        #region SetDataMatrixEx
        /// <summary>
        /// Set parameters for reading of datamatrix symbols.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="dmTypes">Levels of Datamatrix to be read.</param>
        /// <param name="dmFormats">Formats of Datamatrix to be read.</param>
        /// <param name="minSize">Minimum size for Datamatrix.</param>
        /// <param name="maxSize">Maximum size for Datamatrix.</param>
        /// <param name="rectangular">Rectangular Datamatrix are readable.</param>
        /// <param name="mirror">Mirrored Datamatrix are readable.</param>
        /// <param name="inverse">Inversed Datamatrix to be read.</param>
        /// <param name="distorted">Distorted DataMatrix to be read.</param>
        /// <param name="dmExTypes">Kind of 2d-Barcodes is readable.</param>
        /// <param name="bar1">2D Pharmacode bars.</param>
        /// <param name="bar2">2D Pharmacode bars.</param>
        /// <param name="bar3">2D Pharmacode bars.</param>
        /// <param name="bar4">2D Pharmacode bars.</param>
        /// <param name="bar5">2D Pharmacode bars.</param>
        /// <param name="bar6">2D Pharmacode bars.</param>
        /// <param name="bar7">2D Pharmacode bars.</param>
        /// <param name="bar8">2D Pharmacode bars.</param>
        /// <param name="threshold">Threshold.</param>
        /// <param name="expanded">Expanded.</param>
        /// <param name="contrastMin">ContrastMin.</param>
        /// <param name="modulwidth">Modulwidth.</param>
        /// <param name="quietzone">Quietzone.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetDataMatrixEx(CONFIG config, DMTypes dmTypes, DMFormats dmFormats, Int16 minSize, Int16 maxSize, Boolean rectangular, Boolean mirror, Boolean inverse, Boolean distorted, DMEx dmExTypes, short bar1, short bar2, short bar3, short bar4, short bar5, short bar6, short bar7, short bar8, short threshold, bool expanded, short contrastMin, short modulwidth, short quietzone)
        {
            // bar1 to bar8, threshold, contrastMin, modulwidth and quietzone are all short, so the
            // compiler cannot catch two of them swapped. The CVC_BC_THRESHOLD_* and
            // CVC_BC_DOTTED_DATAMATRIX_* constants hold the bounds named after them (threshold
            // 0..100, contrastMin 10..100, modulwidth 30..150, quietzone 3..5). Nothing here
            // checks them.
            return (ErrorCode)BarcodeLib.SetDataMatrixEx(config, (UInt16)dmTypes, (UInt16)dmFormats, minSize, maxSize, rectangular, mirror, inverse, distorted, (short)dmExTypes, bar1, bar2, bar3, bar4, bar5, bar6, bar7, bar8, threshold, expanded, contrastMin, modulwidth, quietzone);
        }
        #endregion SetDataMatrixEx

        #region GetDataMatrixEx
        /// <summary>
        /// Returns the parameter set by calling to Barcode.SetDataMatrixEx.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="dmTypes">Levels of Datamatrix to be read.</param>
        /// <param name="dmFormats">Formats of Datamatrix to be read.</param>
        /// <param name="minSize">Minimum size for Datamatrix.</param>
        /// <param name="maxSize">Maximum size for Datamatrix.</param>
        /// <param name="rectangular">Rectangular Datamatrix are readable.</param>
        /// <param name="mirror">Mirrored Datamatrix are readable.</param>
        /// <param name="inverse">Inversed Datamatrix to be read.</param>
        /// <param name="distorted">Distorted DataMatrix to be read.</param>
        /// <param name="dmExTypes">Kind of 2d-Barcodes is readable.</param>
        /// <param name="bar1">2D Pharmacode bars.</param>
        /// <param name="bar2">2D Pharmacode bars.</param>
        /// <param name="bar3">2D Pharmacode bars.</param>
        /// <param name="bar4">2D Pharmacode bars.</param>
        /// <param name="bar5">2D Pharmacode bars.</param>
        /// <param name="bar6">2D Pharmacode bars.</param>
        /// <param name="bar7">2D Pharmacode bars.</param>
        /// <param name="bar8">2D Pharmacode bars.</param>
        /// <param name="threshold">Threshold.</param>
        /// <param name="expanded">Expanded.</param>
        /// <param name="contrastMin">ContrastMin.</param>
        /// <param name="modulwidth">Modulwidth.</param>
        /// <param name="quietzone">Quietzone.</param>
        static public void GetDataMatrixEx(CONFIG config, out DMTypes dmTypes, out DMFormats dmFormats, out Int16 minSize, out Int16 maxSize, out Boolean rectangular, out Boolean mirror, out Boolean inverse, out Boolean distorted, out DMEx dmExTypes, out short bar1, out short bar2, out short bar3, out short bar4, out short bar5, out short bar6, out short bar7, out short bar8, out short threshold, out bool expanded, out short contrastMin, out short modulwidth, out short quietzone)
        {
            // DMEx is read back as Int16. Any value other than 0, 1 or 2 produces an unnamed DMEx.
            UInt16 _dmTypes;
            UInt16 _dmFormats;
            Int16 _dmExTypes;

            BarcodeLib.GetDataMatrixEx(config, out _dmTypes, out _dmFormats, out minSize, out maxSize, out rectangular, out mirror, out inverse, out distorted, out _dmExTypes, out bar1, out bar2, out bar3, out bar4, out bar5, out bar6, out bar7, out bar8, out threshold, out expanded, out contrastMin, out modulwidth, out quietzone);

            // The same bit-preserving casts as in GetDataMatrix. dmExTypes is a plain choice, not
            // a set of bits.
            dmTypes = (DMTypes)_dmTypes;
            dmFormats = (DMFormats)_dmFormats;
            dmExTypes = (DMEx)_dmExTypes;
        }
        #endregion GetDataMatrixEx

        #region TeachDottedDataMatrix
        /// <summary>
        /// TeachActual 2D Pharmacode
        /// </summary>
        /// <param name="image">no documentation available</param>
        /// <param name="plane">no documentation available</param>
        /// <param name="rc">no documentation available</param>
        /// <param name="direction">no documentation available</param>
        /// <param name="config">no documentation available</param>
        /// <param name="code">no documentation available</param>
        /// <param name="maxNumCodechar">no documentation available</param>
        /// <param name="info">Barcode information</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode TeachDottedDataMatrix(Image.IMG image, Int32 plane, ref Rect rc, Direction direction, CONFIG config, out String code, Int16 maxNumCodechar, ref Info info)
        {
            StringBuilder strBuilder = new StringBuilder(maxNumCodechar);
            // maxNumCodechar is already Int16, so no narrowing happens. rc is the caller's own
            // Rect passed by ref, so any change the native call makes to it is visible to the
            // caller.
            Int16 ret = BarcodeLib.TeachDottedDataMatrix(image, plane, ref rc, (Int32)direction, config, strBuilder, maxNumCodechar, ref info, (Int16)Marshal.SizeOf(info));
            // Unlike DecodeBarcode, the whole content of the builder is taken here, because the
            // return value is converted to an ErrorCode rather than used as a character count.
            code = strBuilder.ToString();
            return (ErrorCode)ret;
        }
        #endregion TeachDottedDataMatrix
        #endregion Enhance Datamatrix

        #region Code128
        /// <summary>
        /// Sets the reading position of the Code128.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code128.</param>
        /// <param name="maxDigits">Maximum number of digits of Code128.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed Code128 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCode128(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietZone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean inverse)
        {
            // minDigits and maxDigits are Int16. CVC_BC_MIN_NUM_DIGITS to CVC_BC_MAX_NUM_DIGITS
            // (1..50) are the digit bounds declared above, and nothing here enforces them.
            return((ErrorCode)BarcodeLib.SetCode128(config, active, minDigits, maxDigits, 
                quietZone, checkdigit, transmitCheckdigit, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the Code128.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code128.</param>
        /// <param name="maxDigits">Maximum number of digits of Code128.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed Code128 to be read.</param>
        static public void GetCode128(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean inverse)
        {
            BarcodeLib.GetCode128(config, out active, out minDigits, out maxDigits, out quietZone,
                out checkdigit, out transmitCheckdigit, out inverse);
        }
        #endregion Code128

        #region Code39
        /// <summary>
        /// Sets the reading position of the Code39.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code39.</param>
        /// <param name="maxDigits">Maximum number of digits of Code39.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start & stop character with barcode data.</param>
        /// <param name="fullAscii">Full Ascii.</param>
        /// <param name="inverse">Inversed Code39 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCode39(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietZone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean transmitStartStop,
            Boolean fullAscii, Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.SetCode39(config, active, minDigits, maxDigits, quietZone,
                checkdigit, transmitCheckdigit, transmitStartStop, fullAscii, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the Code39.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code39.</param>
        /// <param name="maxDigits">Maximum number of digits of Code39.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="fullAscii">Full Ascii.</param>
        /// <param name="inverse">Inversed Code128 to be read.</param>
        static public void GetCode39(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean transmitStartStop,
            out Boolean fullAscii, out Boolean inverse)
        {
            BarcodeLib.GetCode39(config, out active, out minDigits, out maxDigits, out quietZone,
                out checkdigit, out transmitCheckdigit, out transmitStartStop, out fullAscii, out inverse);
        }
        #endregion Code39

        #region Code93
        /// <summary>
        /// Sets the reading position of the Code93.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code93.</param>
        /// <param name="maxDigits">Maximum number of digits of Code93.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Code93 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCode93(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietZone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean transmitStartStop,
            Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.SetCode93(config, active, minDigits, maxDigits, quietZone,
                checkdigit, transmitCheckdigit, transmitStartStop, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the Code93.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code93.</param>
        /// <param name="maxDigits">Maximum number of digits of Code93.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Code93 to be read.</param>
        static public void GetCode93(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean transmitStartStop,
            out Boolean inverse)
        {
            BarcodeLib.GetCode93(config, out active, out minDigits, out maxDigits, out quietZone,
                out checkdigit, out transmitCheckdigit, out transmitStartStop, out inverse);
        }
        #endregion Code93

        #region Codabar
        /// <summary>
        /// Sets the reading position of the Codabar.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Codabar.</param>
        /// <param name="maxDigits">Maximum number of digits of Codabar.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Codabar to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCodabar(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietzone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean transmitStartStop,
            Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.SetCodabar(config, active, minDigits, maxDigits, quietzone,
                checkdigit, transmitCheckdigit, transmitStartStop, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the Codabar.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Codabar.</param>
        /// <param name="maxDigits">Maximum number of digits of Codabar.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Codabar to be read.</param>
        static public void GetCodabar(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean transmitStartStop,
            out Boolean inverse)
        {
            BarcodeLib.GetCodabar(config, out active, out minDigits, out maxDigits, out quietZone,
                out checkdigit, out transmitCheckdigit, out transmitStartStop, out inverse);
        }
        #endregion Codabar

        #region EAN13
        /// <summary>
        /// Sets the reading position of the EAN13.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed EAN13 to be read.</param>
        static public void SetEAN13(CONFIG config, Boolean active, Boolean quietZone,
            Boolean appendix2, Boolean appendix5, Boolean inverse)
        {
            // This setter returns void, unlike most setters here. Reading the values back with
            // GetEAN13 shows what the configuration holds.
            BarcodeLib.SetEAN13(config, active, quietZone, appendix2, appendix5, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the EAN13.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed EAN13 to be read.</param>
        static public void GetEAN13(CONFIG config, out Boolean active, out Boolean quietZone,
            out Boolean appendix2, out Boolean appendix5, out Boolean inverse)
        {
            BarcodeLib.GetEAN13(config, out active, out quietZone, out appendix2, out appendix5, out inverse);
        }
        #endregion EAN13

        #region EAN8
        /// <summary>
        /// Sets the reading position of the EAN8.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed EAN8 to be read.</param>
        static public void SetEAN8(CONFIG config, Boolean active, Boolean quietZone,
            Boolean appendix2, Boolean appendix5, Boolean inverse)
        {
            BarcodeLib.SetEAN8(config, active, quietZone, appendix2, appendix5, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the EAN8.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed EAN8 to be read.</param>
        static public void GetEAN8(CONFIG config, out Boolean active, out Boolean quietZone,
            out Boolean appendix2, out Boolean appendix5, out Boolean inverse)
        {
            BarcodeLib.GetEAN8(config, out active, out quietZone, out appendix2, out appendix5, out inverse);
        }
        #endregion EAN8

        #region UPCA
        /// <summary>
        /// Sets the reading position of the UPCA.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed UPCA to be read.</param>
        static public void SetUPCA(CONFIG config, Boolean active, Boolean quietZone,
            Boolean appendix2, Boolean appendix5, Boolean inverse)
        {
            BarcodeLib.SetUPCA(config, active, quietZone, appendix2, appendix5, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the UPCA.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed UPCA to be read.</param>
        static public void GetUPCA(CONFIG config, out Boolean active, out Boolean quietZone,
            out Boolean appendix2, out Boolean appendix5, out Boolean inverse)
        {
            BarcodeLib.GetUPCA(config, out active, out quietZone, out appendix2, out appendix5, out inverse);
        }
        #endregion UPCA

        #region UPCE
        /// <summary>
        /// Sets the reading position of the UPCE.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed UPCE to be read.</param>
        static public void SetUPCE(CONFIG config, Boolean active, Boolean quietZone,
            Boolean appendix2, Boolean appendix5, Boolean inverse)
        {
            BarcodeLib.SetUPCE(config, active, quietZone, appendix2, appendix5, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the UPCE.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="appendix2">Readout 2 digit appendix.</param>
        /// <param name="appendix5">Readout 2 digit appendix.</param>
        /// <param name="inverse">Inversed UPCE to be read.</param>
        static public void GetUPCE(CONFIG config, out Boolean active, out Boolean quietZone,
            out Boolean appendix2, out Boolean appendix5, out Boolean inverse)
        {
            BarcodeLib.GetUPCE(config, out active, out quietZone, out appendix2, out appendix5, out inverse);
        }
        #endregion UPCE

        #region 2of5
        /// <summary>
        /// Sets the reading position of the 2of5Interleaved.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of 2of5Interleaved.</param>
        /// <param name="maxDigits">Maximum number of digits of 2of5Interleaved.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed 2of5Interleaved to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode Set2of5Interleaved(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietZone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.Set2of5Interleaved(config, active, minDigits, maxDigits,
                quietZone, checkdigit, transmitCheckdigit, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the 2of5Interleaved.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of 2of5Interleaved.</param>
        /// <param name="maxDigits">Maximum number of digits of 2of5Interleaved.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed 2of5Interleaved to be read.</param>
        static public void Get2of5Interleaved(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean inverse)
        {
            BarcodeLib.Get2of5Interleaved(config, out active, out minDigits, out maxDigits,
                out quietZone, out checkdigit, out transmitCheckdigit, out inverse);
        }

        /// <summary>
        /// Sets the reading position of the 2of5Discrete.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of 2of5Discrete.</param>
        /// <param name="maxDigits">Maximum number of digits of 2of5Discrete.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed 2of5Discrete to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode Set2of5Discrete(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits,
            Boolean quietZone, Boolean checkdigit, Boolean transmitCheckdigit, Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.Set2of5Discrete(config, active, minDigits, maxDigits, quietZone,
                checkdigit, transmitCheckdigit, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the 2of5Discrete.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of 2of5Discrete.</param>
        /// <param name="maxDigits">Maximum number of digits of 2of5Discrete.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed 2of5Discrete to be read.</param>
        static public void Get2of5Discrete(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Boolean checkdigit, out Boolean transmitCheckdigit, out Boolean inverse)
        {
            BarcodeLib.Get2of5Discrete(config, out active, out minDigits, out maxDigits, out quietZone,
                out checkdigit, out transmitCheckdigit, out inverse);
        }
        #endregion 2of5

        #region SonyCode
        /// <summary>
        /// Sets the reading position of the SonyCode.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minWords">Minimum number of words of SonyCode.</param>
        /// <param name="maxWords">Maximum number of words of SonyCode.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checksum">Read checksum.</param>
        /// <param name="transmitChecksum">Transmit checksum with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="codeInterpretation">codeInterpretation with barcode data</param>
        /// <param name="inverse">Inversed SonyCode to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetSonyCode(CONFIG config, Boolean active, Int16 minWords, Int16 maxWords,
            Boolean quietZone, Boolean checksum, Boolean transmitChecksum, Boolean transmitStartStop,
            Boolean codeInterpretation, Boolean inverse)
        {
            // minWords and maxWords are Int16 word counts passed unchecked.
            return (ErrorCode)BarcodeLib.SetSonyCode(config, active, minWords, maxWords, quietZone,
                checksum, transmitChecksum, transmitStartStop, codeInterpretation, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the SonyCode.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minWords">Minimum number of words of SonyCode.</param>
        /// <param name="maxWords">Maximum number of words of SonyCode.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checksum">Read checksum.</param>
        /// <param name="transmitChecksum">Transmit checksum with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="codeInterpretation">codeInterpretation with barcode data</param>
        /// <param name="inverse">Inversed SonyCode to be read.</param>
        static public void GetSonyCode(CONFIG config, out Boolean active, out Int16 minWords, out Int16 maxWords,
            out Boolean quietZone, out Boolean checksum, out Boolean transmitChecksum, out Boolean transmitStartStop,
            out Boolean codeInterpretation, out Boolean inverse)
        {
            BarcodeLib.GetSonyCode(config, out active, out minWords, out maxWords, out quietZone,
                out checksum, out transmitChecksum, out transmitStartStop, out codeInterpretation, out inverse);
        }
        #endregion SonyCode

        #region Pharmacode
        /// <summary>
        /// Sets the reading position of the Pharmacode.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="runDirection">Run Direction of Pharmacode.</param>
        /// <param name="minDigits">Minimum number of digits of Pharmacode.</param>
        /// <param name="maxDigits">Maximum number of digits of Pharmacode.</param>
        /// <param name="scaleFactor">scaleFactor of Pharmacode.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="pixelReference">PixelReference of Pharmacode.</param>
        /// <param name="threshold">threshold.</param>
        /// <param name="inverse">Inversed Pharmacode to be read.</param>
        static public ErrorCode SetPharmacode(CONFIG config, Boolean active, Int16 runDirection,
            Int16 minDigits, Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference,
            Int16 threshold, Boolean inverse)
        {
            // runDirection is a raw Int16; cast a Pharmacode member to get one. The constants
            // above give minDigits/maxDigits 2..16, scaleFactor 50..200, quietzone 10..200 and
            // pixelReference 0..1000. None of them is checked here.
            return (ErrorCode)BarcodeLib.SetPharmacode(config, active, runDirection, minDigits, maxDigits,
                scaleFactor, quietzone, pixelReference, threshold, inverse);
        }

        /// <summary>
        /// This reads back the values of SetPharmacode. runDirection comes back as a raw Int16, not
        /// as a Pharmacode member.
        /// </summary>
        static public void GetPharmacode(CONFIG config, out Boolean active, out Int16 runDirection,
            out Int16 minDigits, out Int16 maxDigits, out Int16 scaleFactor, out Int16 quietzone, out Int16 pixelReference,
            out Int16 threshold, out Boolean inverse)
        {
            BarcodeLib.GetPharmacode(config, out active, out runDirection, out minDigits, out maxDigits,
                out scaleFactor, out quietzone, out pixelReference, out threshold, out inverse);
        }

        /// <summary>
        /// Sets the reading position of the Pharmacode, including the tolerance mode of Pharmacode.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="runDirection">Run Direction of Pharmacode.</param>
        /// <param name="minDigits">Minimum number of digits of Pharmacode.</param>
        /// <param name="maxDigits">Maximum number of digits of Pharmacode.</param>
        /// <param name="scaleFactor">scaleFactor of Pharmacode.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="pixelReference">PixelReference of Pharmacode.</param>
        /// <param name="threshold">threshold.</param>
        /// <param name="inverse">Inversed Pharmacode to be read.</param>
        /// <param name="tolerance">Tolerance Mode of Pharmacode.</param>
        /// <param name="skew">skew.</param>
        static public ErrorCode SetPharmacodeEx(CONFIG config, Boolean active, Int16 runDirection, Int16 minDigits,
            Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference,
            Int16 threshold, Boolean inverse, Int16 tolerance, Int16 skew)
        {
            // tolerance takes CVC_BC_PHARMACODE_TOLERANCE_STANDARD (0) or _EXTENDED (1). skew
            // ranges from -2 to 2: negative values are the right skews, positive the left, and 0
            // is none.
            return (ErrorCode)BarcodeLib.SetPharmacodeEx(config, active, runDirection, minDigits, maxDigits,
                scaleFactor, quietzone, pixelReference, threshold, inverse, tolerance, skew);
        }

        /// <summary>
        /// tolerance and skew come back as raw Int16 values. Compare them with the
        /// CVC_BC_PHARMACODE_TOLERANCE_* and CVC_BC_PHARMACODE_SKEW_* constants.
        /// </summary>
        static public void GetPharmacodeEx(CONFIG config, out Boolean active, out Int16 runDirection,
            out Int16 minDigits, out Int16 maxDigits, out Int16 scaleFactor, out Int16 quietzone, out Int16 pixelReference,
            out Int16 threshold, out Boolean inverse, out Int16 tolerance, out Int16 skew)
        {
            BarcodeLib.GetPharmacodeEx(config, out active, out runDirection, out minDigits, out maxDigits,
                out scaleFactor, out quietzone, out pixelReference, out threshold, out inverse, out tolerance, out skew);
        }
        #endregion Pharmacode

        #region Grading
        #region Grading1D
        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.SetCodeGradingEx"/> instead.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="symbolContrast">Symbol Contrast.</param>
        /// <param name="axialNonuniformity">Axial Nonuniformity.</param>
        /// <param name="gridNonuniformity">Grid Nonuniformity.</param>
        /// <param name="unusedErrorCorrection">UnusedErrorCorrection.</param>
        /// <param name="printGrowth">printGrowth.</param>
        /// <param name="angleOfDistortion">Angle of Distortion.</param>
        /// <param name="rMinRef">rMinRef.</param>
        /// <param name="rMaxRef">rMaxRef.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        [Obsolete("Use SetCodeGradingEx() instead!")]
        static public ErrorCode SetCodeGrading(CONFIG config, Boolean active, Boolean symbolContrast, Boolean axialNonuniformity, Boolean gridNonuniformity, Boolean unusedErrorCorrection, Boolean printGrowth, Boolean angleOfDistortion, Int16 rMinRef, Int16 rMaxRef)
        {
            // Nine values go to the native call, in signature order. The Ex version keeps this
            // order and only inserts its extra flags before rMinRef.
            return (ErrorCode)BarcodeLib.SetCodeGrading(config, active, symbolContrast,
                axialNonuniformity, gridNonuniformity, unusedErrorCorrection,
                printGrowth, angleOfDistortion, rMinRef, rMaxRef);
        }

        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.GetCodeGradingEx"/> instead.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Evtetix.Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="symbolContrast">Symbol Contrast.</param>
        /// <param name="axialNonuniformity">Axial Nonuniformity.</param>
        /// <param name="gridNonuniformity">Grid Nonuniformity.</param>
        /// <param name="unusedErrorCorrection">UnusedErrorCorrection.</param>
        /// <param name="printGrowth">printGrowth.</param>
        /// <param name="angleOfDistortion">Angle of Distortion.</param>
        /// <param name="rMinRef">rMinRef.</param>
        /// <param name="rMaxRef">rMaxRef.</param>
        [Obsolete("Use GetCodeGradingEx() instead!")]
        static public void GetCodeGrading(CONFIG config, out Boolean active, out Boolean symbolContrast, out Boolean axialNonuniformity, out Boolean gridNonuniformity, out Boolean unusedErrorCorrection, out Boolean printGrowth, out Boolean angleOfDistortion, out Int16 rMinRef, out Int16 rMaxRef)
        {
            BarcodeLib.GetCodeGrading(config, out active, out symbolContrast,
                out axialNonuniformity, out gridNonuniformity, out unusedErrorCorrection,
                out printGrowth, out angleOfDistortion, out rMinRef, out rMaxRef);
        }
        #endregion Grading1D

        #region Grading2D
        /// <summary>
        /// Compared with SetCodeGrading, this inserts modulation, reflectanceMargin and
        /// fixedPatternDamage after angleOfDistortion and before rMinRef. Because all of them are
        /// Boolean, a call moved over without those three would not compile, but any swapped pair
        /// among them would.
        /// </summary>
        static public ErrorCode SetCodeGradingEx(CONFIG config, Boolean active, Boolean symbolContrast,
            Boolean axialNonuniformity, Boolean gridNonuniformity, Boolean unusedErrorCorrection, Boolean printGrowth,
            Boolean angleOfDistortion, Boolean modulation, Boolean reflectanceMargin, Boolean fixedPatternDamage,
            Int16 rMinRef, Int16 rMaxRef)
        {
            return (ErrorCode)BarcodeLib.SetCodeGradingEx(config, active, symbolContrast,
                axialNonuniformity, gridNonuniformity, unusedErrorCorrection, printGrowth,
                angleOfDistortion, modulation, reflectanceMargin, fixedPatternDamage, rMinRef, rMaxRef);
        }

        /// <summary>
        /// The read-back order is the same as in SetCodeGradingEx, with the three added flags
        /// before rMinRef.
        /// </summary>
        static public void GetCodeGradingEx(CONFIG config, out Boolean active, out Boolean symbolContrast,
            out Boolean axialNonuniformity, out Boolean gridNonuniformity, out Boolean unusedErrorCorrection, out Boolean printGrowth,
            out Boolean angleOfDistortion, out Boolean modulation, out Boolean reflectanceMargin, out Boolean fixedPatternDamage,
            out Int16 rMinRef, out Int16 rMaxRef)
        {
            BarcodeLib.GetCodeGradingEx(config, out active, out symbolContrast,
                out axialNonuniformity, out gridNonuniformity, out unusedErrorCorrection, out printGrowth,
                out angleOfDistortion, out modulation, out reflectanceMargin, out fixedPatternDamage, out rMinRef, out rMaxRef);
        }
        #endregion Grading2D
        #endregion Grading

        #region RSS
        /// <summary>
        /// types and composite are Int16 rather than the RssType and RssComposite enums, so callers
        /// cast their flag sets first. direction is sent as Int32.
        /// </summary>
        static public ErrorCode SetRSS(CONFIG config, Boolean active, bool inverse, Boolean mirror, Int16 types,
            Int16 composite, Direction direction)
        {
            return((ErrorCode)BarcodeLib.SetRSS(config, active, inverse, mirror, types, composite, (Int32)direction));
        }

        /// <summary>
        /// types and composite come back as raw Int16 values; convert them with
        /// (RssType)(UInt16)types and (RssComposite)(UInt16)composite to test the bits.
        /// </summary>
        static public void GetRSS(CONFIG config, out Boolean active, out bool inverse, out Boolean mirror, out Int16 types,
            out Int16 composite, out Direction direction)
        {
            Int32 _direction;
            // Direction is read into an Int32 first, because the out argument of the native call
            // is an integer, not the enum.
            BarcodeLib.GetRSS(config, out active, out inverse, out mirror, out types, out composite, out _direction);
            direction = (Direction) _direction;
        }
        #endregion RSS

        #region Readout
        /// <summary>
        /// Sets maximum angle tolerance and maximum number of vertical line tolerance.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="numAngle">Defines the maximum angle tolerance.</param>
        /// <param name="numStripe">Defines the maximum number of vertical lines allowed for reading a code.</param>
        /// <param name="range">Only for internal use, not user accessible.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetReadout(CONFIG config, Int16 numAngle, Int16 numStripe, Int16 range)
        {
            return ((ErrorCode)BarcodeLib.SetReadout(config, numAngle, numStripe, range));
        }

        /// <summary>
        /// Returns the set maximum angle tolerance and maximum number of vertical line tolerance.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="numAngle">Defines the maximum angle tolerance.</param>
        /// <param name="numStripe">Defines the maximum number of vertical lines allowed for reading a code.</param>
        /// <param name="range">Only for internal use, not user accessible.</param>
        static public void GetReadout(CONFIG config, out Int16 numAngle, out Int16 numStripe, out Int16 range)
        {
            BarcodeLib.GetReadout(config, out numAngle, out numStripe, out range);
        }
        #endregion Readout

        #region RoyalMail
        #region Postnet
        /// <summary>
        /// Sets the reading position of the Postnet.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="levels">Postnet modification type to return.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed Postnet to be read.</param>
        /// <param name="mirror">Mirror Postnet.</param>
        /// <param name="checkdigit">Read checksum.</param>
        /// <param name="transmit_checkdigit">Transmit checksum with barcode data.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode</returns>
        static public ErrorCode SetPostnet(CONFIG config, Boolean active, PostNet levels, Direction direction,
            Int16 threshold, Boolean inverse, Boolean mirror,
            Boolean checkdigit, Boolean transmit_checkdigit, Int16 quietzone)
        {
            // levels is narrowed to ushort, its own underlying type, so every bit survives.
            // direction is sent as int.
            return (ErrorCode)BarcodeLib.SetPostnet(config, active, (ushort)levels, (int)direction,
                threshold, inverse, mirror, checkdigit, transmit_checkdigit, quietzone);
        }

        /// <summary>
        /// Returns the set reading position of the Postnet.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="levels">Postnet modification type to return.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed Code128 to be read.</param>
        /// <param name="mirror">Mirror Code128.</param>
        /// <param name="checkdigit">Read checksum.</param>
        /// <param name="transmitCheckdigit">Transmit checksum with barcode data.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetPostnet(CONFIG config, out Boolean active, out PostNet levels,
            out Direction direction, out Int16 threshold, out Boolean inverse, out Boolean mirror,
            out Boolean checkdigit, out Boolean transmitCheckdigit, out Int16 quietzone)
        {
            UInt16 _levels;
            Int32 _direction;
            // levels and direction are read as raw numbers and cast afterwards, so unnamed bits or
            // values are kept.
            BarcodeLib.GetPostnet(config, out active, out _levels, out _direction, out threshold,
                out inverse, out mirror, out checkdigit, out transmitCheckdigit, out quietzone);
            levels = (PostNet)_levels;
            direction = (Direction)_direction;
        }
        #endregion  Postnet

        #region Planet
        /// <summary>
        /// Sets the reading position of the Planet.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="levels">Planet modification type to return.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed Planet to be read.</param>
        /// <param name="mirror">Mirror Planet.</param>
        /// <param name="checkdigit">Read checksum.</param>
        /// <param name="transmitCheckdigit">Transmit checksum with barcode data.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode</returns>
        static public ErrorCode SetPlanet(CONFIG config, Boolean active, Planet levels, Direction direction,
            Int16 threshold, Boolean inverse, Boolean mirror,
            Boolean checkdigit, Boolean transmitCheckdigit, Int16 quietzone)
        {
            // Same conversions as SetPostnet: levels as ushort and direction as int.
            return (ErrorCode)BarcodeLib.SetPlanet(config, active, (ushort)levels, (int)direction,
                threshold, inverse, mirror, checkdigit, transmitCheckdigit, quietzone);
        }

        /// <summary>
        /// Returns the set reading position of the Planet.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="levels">Planet modification type to return.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed Code128 to be read.</param>
        /// <param name="mirror">Mirror Code128.</param>
        /// <param name="checkdigit">Read checksum.</param>
        /// <param name="transmitCheckdigit">Transmit checksum with barcode data.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetPlanet(CONFIG config, out Boolean active, out Planet levels,
            out Direction direction, out Int16 threshold, out Boolean inverse, out Boolean mirror,
            out Boolean checkdigit, out Boolean transmitCheckdigit, out Int16 quietzone)
        {
            UInt16 _levels;
            Int32 _direction;
            // Raw UInt16 and Int32 values are cast afterwards; a value of 0x0003 is PL_62Bars |
            // PL_72Bars.
            BarcodeLib.GetPlanet(config, out active, out _levels, out _direction, out threshold,
                out inverse, out mirror, out checkdigit, out transmitCheckdigit, out quietzone);
            levels = (Planet)_levels;
            direction = (Direction)_direction;
        }
        #endregion Planet
        #endregion RoyalMail

        #region Qr Code
        /// <summary>
        /// Sets the reading position of the Qr Code.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="mirror">Mirror Qr Code.</param>
        /// <param name="inverse">Inversed Qr Code to be read.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="activeVersionM1ToM4">QR code symbols can have 45 different versions - 1 to 40, and M1 to M4.
        /// Use ActiveVersionM1ToM4 to enable/disable reading of versions M1 to M4.</param>
        /// <param name="minOfVersionsM1ToM4">Versions 1 to 40 - Lets the user specify the allowable size 
        /// range of 1 to 40 for symbols to be read by the symbol reader.</param>
        /// <param name="maxOfVersionsM1ToM4">Versions 1 to 40 - Lets the user specify the allowable size 
        /// range of 1 to 40 for symbols to be read by the symbol reader.</param>
        /// <param name="activeVersion1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader.</param>
        /// <param name="minOfVersions1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader..</param>
        /// <param name="maxOfVersions1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader.</param>
        /// <returns>Returns an Barcode.ErrorCode</returns>
        static public ErrorCode SetQRCode(CONFIG config, Boolean active, Boolean mirror, Boolean inverse,
            Boolean quietZone, Boolean activeVersionM1ToM4, Int16 minOfVersionsM1ToM4, Int16 maxOfVersionsM1ToM4,
            Boolean activeVersion1To40, Int16 minOfVersions1To40, Int16 maxOfVersions1To40)
        {
            // The M1..M4 pair comes before the 1..40 pair, each as an active flag followed by a
            // minimum and a maximum. Because both pairs are Int16 and both flags are Boolean,
            // swapping the two groups still compiles.
            return (ErrorCode)BarcodeLib.SetQRCode(config, active, mirror, inverse, quietZone, activeVersionM1ToM4,
                minOfVersionsM1ToM4, maxOfVersionsM1ToM4, activeVersion1To40, minOfVersions1To40, maxOfVersions1To40);
        }

        /// <summary>
        /// Returns the set reading position of the Qr Code.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="mirror">Mirror Qr Code.</param>
        /// <param name="inverse">Inversed Qr Code to be read.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="activeVersionM1ToM4">QR code symbols can have 45 different versions - 1 to 40, and M1 to M4.
        /// Use ActiveVersionM1ToM4 to enable/disable reading of versions M1 to M4.</param>
        /// <param name="minOfVersionsM1ToM4">Versions 1 to 40 - Lets the user specify the allowable size 
        /// range of 1 to 40 for symbols to be read by the symbol reader.</param>
        /// <param name="maxOfVersionsM1ToM4">Versions 1 to 40 - Lets the user specify the allowable size 
        /// range of 1 to 40 for symbols to be read by the symbol reader.</param>
        /// <param name="activeVersion1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader.</param>
        /// <param name="minOfVersions1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader..</param>
        /// <param name="maxOfVersions1To40">Versions M1 to M4 - Lets the user specify the allowable size range 
        /// of M1 to M4 for symbols to be read by the symbol reader.</param>
        static public void GetQRCode(CONFIG config, out Boolean active, out Boolean mirror, out Boolean inverse,
            out Boolean quietZone, out Boolean activeVersionM1ToM4, out Int16 minOfVersionsM1ToM4, out Int16 maxOfVersionsM1ToM4,
            out Boolean activeVersion1To40, out Int16 minOfVersions1To40, out Int16  maxOfVersions1To40)
        {
            BarcodeLib.GetQRCode(config, out active, out mirror, out inverse, out quietZone, out activeVersionM1ToM4,
                out minOfVersionsM1ToM4, out maxOfVersionsM1ToM4, out activeVersion1To40, out minOfVersions1To40, out maxOfVersions1To40);
        }
        #endregion Qr Code

        #region MicroPDF417
        /// <summary>
        /// Sets the reading position of the MicroPDF417.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="mirror">Mirror MicroPDF417.</param>
        /// <param name="inverse">Inversed sonyCode to be read.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetMicroPDF417(CONFIG config, Boolean active, Direction direction,
            Boolean mirror, Boolean inverse, Boolean quietZone)
        {
            // direction is the only converted argument; it is sent as int, like every Direction in
            // this file.
            return (ErrorCode)BarcodeLib.SetMicroPDF417(config, active, (int)direction, mirror, inverse, quietZone);
        }

        /// <summary>
        /// Returns the set reading position of the MicroPDF417.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="mirror">Mirror MicroPDF417.</param>
        /// <param name="inverse">Inversed sonyCode to be read.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetMicroPDF417(CONFIG config, out Boolean active, out Direction direction,
            out Boolean mirror, out Boolean inverse, out Boolean quietZone)
        {
            Int32 _direction;
            // direction is read into an Int32 and cast, so a value outside 0..4 survives without a
            // name.
            BarcodeLib.GetMicroPDF417(config, out active, out _direction, out mirror, out inverse, out quietZone);
            direction = (Direction) _direction;
        }
        #endregion MicroPDF417

        #region MSIPlessey
        /// <summary>
        /// Sets the reading position of the MSIPlessey.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of MSIPlessey.</param>
        /// <param name="maxDigits">Maximum number of digits of MSIPlessey.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed MSIPlessey to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetMSIPlessey(CONFIG config, Boolean active, Int16 minDigits,
            Int16 maxDigits, Boolean quietZone, MSIPlesseyCheckdigit checkdigit,
            Boolean transmitCheckdigit, Boolean inverse)
        {
            // checkdigit is narrowed to Int16. Pass exactly one MSIPlesseyCheckdigit member, not a
            // combination.
            return (ErrorCode)BarcodeLib.SetMSIPlessey(config, active, minDigits, maxDigits, quietZone, 
                (Int16)checkdigit, transmitCheckdigit, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the MSIPlessey.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of MSIPlessey.</param>
        /// <param name="maxDigits">Maximum number of digits of MSIPlessey.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed MSIPlessey to be read.</param>
        static public void GetMSIPlessey(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out MSIPlesseyCheckdigit checkdigit, out Boolean transmitCheckdigit, out Boolean inverse)
        {
            Int16 _checkdigit;
            // checkdigit is read back as a raw Int16 and cast, so 3 comes back as
            // CheckdigitMod1010.
            BarcodeLib.GetMSIPlessey(config, out active, out minDigits, out maxDigits, out quietZone,
                out _checkdigit, out transmitCheckdigit, out inverse);
            checkdigit = (MSIPlesseyCheckdigit) _checkdigit;
        }
        #endregion MSIPlessey

        #region Code32
        /// <summary>
        /// Sets the reading position of the Code32.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Code32 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCode32(CONFIG config, Boolean active, Boolean quietZone,
            Boolean transmitCheckdigit, Boolean transmitStartStop, Boolean inverse)
        {
            return((ErrorCode)BarcodeLib.SetCode32(config, active, quietZone,
                transmitCheckdigit, transmitStartStop, inverse));
        }

        /// <summary>
        /// Returns the set reading position of the Code32.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <param name="inverse">Inversed Code32 to be read.</param>
        static public void GetCode32(CONFIG config, out Boolean active, out Boolean quietZone,
            out Boolean transmitCheckdigit, out Boolean transmitStartStop, out Boolean inverse)
        {
            BarcodeLib.GetCode32(config, out active, out quietZone,
                out transmitCheckdigit, out transmitStartStop, out inverse);
        }
        #endregion Code32

        #region Code11
        /// <summary>
        /// Sets the reading position of the Code11.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code11.</param>
        /// <param name="maxDigits">Maximum number of digits of Code11.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed Code11 to be read.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCode11(CONFIG config, Boolean active, Int16 minDigits,
            Int16 maxDigits, Boolean quietZone, Code11Checkdigit checkdigit,
            Boolean transmitCheckdigit, Boolean inverse)
        {
            // checkdigit is narrowed to Int16; the three members are 0, 1 and 2.
            return (ErrorCode)BarcodeLib.SetCode11(config, active, minDigits, maxDigits, quietZone, 
                (Int16)checkdigit, transmitCheckdigit, inverse);
        }

        /// <summary>
        /// Returns the set reading position of the Code11.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits of Code11.</param>
        /// <param name="maxDigits">Maximum number of digits of Code11.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Read Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="inverse">Inversed Code11 to be read.</param>
        static public void GetCode11(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits,
            out Boolean quietZone, out Code11Checkdigit checkdigit, out Boolean transmitCheckdigit, out Boolean inverse)
        {
            Int16 _checkdigit;
            // checkdigit is read back as a raw Int16 and cast to Code11Checkdigit.
            BarcodeLib.GetCode11(config, out active, out minDigits, out maxDigits, out quietZone,
                out _checkdigit, out transmitCheckdigit, out inverse);
            checkdigit = (Code11Checkdigit) _checkdigit;
        }
        #endregion Code11

        #region PositionCheck
        /// <summary>
        /// Sets the setting for position check, position check inside AOI: check that there's a minimum distance
        /// between the border of the barcode and the border of the AOI.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCodePositionCheck(CONFIG config, Boolean active)
        {
            // When the check is active, its outcome is reported in Info.code_out_of_aoi and
            // Info.code_quiet_zone_out_of_aoi, where 0 means the position is ok and 1 means it is
            // not.
            return ((ErrorCode)BarcodeLib.SetCodePositionCheck(config, active));
        }

        /// <summary>
        /// Returns the set setting for position check in the SharedBarcodeConfig.
        /// </summary>
        /// <param name="config">Configuration as SharedConfig object.</param>
        /// <param name="active">Shall code be read or not.</param>
        static public void GetCodePositionCheck(CONFIG config, out Boolean active)
        {
            BarcodeLib.GetCodePositionCheck(config, out active);
        }
        #endregion PositionCheck

        #region FourStateKix
        /// <summary>
        /// Sets the reading position of the 4-StateKix .
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits.</param>
        /// <param name="maxDigits">Maximum number of digits.</param>
        /// <param name="lsb">Indicates where the least significant bit is located..</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetFourStateKix(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits, 
            FourStateLSB lsb, Int16 threshold, Boolean inverse, Boolean mirror, Int16 quietzone)
        {
            // lsb is narrowed to Int16. threshold and quietzone are raw Int16 values that go
            // through unchecked.
            return ((ErrorCode)BarcodeLib.SetFourStateKix(config, active, minDigits, maxDigits, (Int16)lsb, 
                threshold, inverse, mirror, quietzone));
        }

        /// <summary>
        /// Returns the set reading position of the 4-StateKix .
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits.</param>
        /// <param name="maxDigits">Maximum number of digits.</param>
        /// <param name="lsb">Indicates where the least significant bit is located..</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetFourStateKix(CONFIG config, out Boolean active, out Int16 minDigits, out Int16 maxDigits, 
            out FourStateLSB lsb, out Int16 threshold, out Boolean inverse, out Boolean mirror, out Int16 quietzone)
        {
            Int16 _lsb;
            // lsb is read as a raw Int16 and cast to FourStateLSB.
            BarcodeLib.GetFourStateKix(config, out active, out minDigits, out maxDigits, out _lsb, out threshold, 
                out inverse, out mirror, out quietzone);
            lsb = (FourStateLSB)_lsb;
        }
        #endregion FourStateKix

        #region FourStateRoyalMail
        /// <summary>
        /// Sets the reading position of the Four State Royal Mail.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits.</param>
        /// <param name="maxDigits">Maximum number of digits.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetFourStateRoyalMail(CONFIG config, Boolean active, Int16 minDigits, Int16 maxDigits, 
            Direction direction, Int16 threshold, Boolean inverse, Boolean mirror, Int16 quietzone, bool checkdigit, 
            Boolean transmitCheckdigit, Boolean transmitStartStop)
        {
            // direction is sent as int. checkdigit, transmitCheckdigit and transmitStartStop
            // follow quietzone in this order, and all three are Boolean, so their order matters
            // without any compiler check.
            return ((ErrorCode)BarcodeLib.SetFourStateRoyalMail(config, active, minDigits, maxDigits, 
                (int)direction, threshold, inverse, mirror, quietzone, checkdigit, transmitCheckdigit, 
                transmitStartStop));
        }

        /// <summary>
        /// Returns the set reading position of the Four State Royal Mail.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="minDigits">Minimum number of digits.</param>
        /// <param name="maxDigits">Maximum number of digits.</param>
        /// <param name="direction">Barcode code orientation: OMNI, FENCE, LADDER, BOTH, or SMALL_CODES.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietzone">Quiet zone shall be checked before and after barcode.</param>
        /// <param name="checkdigit">Checkdigit.</param>
        /// <param name="transmitCheckdigit">Transmit Checkdigit with barcode data.</param>
        /// <param name="transmitStartStop">Transmit start &amp; stop character with barcode data.</param>
        static public void GetFourStateRoyalMail(CONFIG config, out Boolean active, out Int16 minDigits,
            out Int16 maxDigits, out Direction direction, out Int16 threshold, out Boolean inverse, out Boolean mirror,
            out Int16 quietzone, out bool checkdigit, out Boolean transmitCheckdigit, out Boolean transmitStartStop)
        {
            Int32 _direction;

            // direction is read into an Int32 and cast; the remaining values come back already
            // typed.
            BarcodeLib.GetFourStateRoyalMail(config, out active, out minDigits, out maxDigits,
                out _direction, out threshold, out inverse, out mirror, out quietzone, out checkdigit,
                out transmitCheckdigit, out transmitStartStop);

            direction = (Direction)_direction;
        }
        #endregion FourStateRoyalMail

        #region FourStateUSPS
        /// <summary>
        /// Sets the reading position of the FourStateUSPS, SSCC-18-Code, for the postal service
        /// in the USA.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="lsb">Indicates where the least significant bit is located.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed sonyCode to be read.</param>
        /// <param name="mirror">Mirror MicroPDF417.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetFourStateUSPS(CONFIG config, Boolean active, FourStateLSB lsb, Int16 threshold,
            Boolean inverse, Boolean mirror, Int16 quietZone)
        {
            // lsb is narrowed to Int16, and quietZone follows mirror as the last argument.
            return ((ErrorCode)BarcodeLib.SetFourStateUSPS(config, active, (Int16)lsb, threshold, inverse, mirror,
                quietZone));
        }

        /// <summary>
        /// Returns the set reading position of the FourStateUSPS, SSCC-18-Code, for the postal service
        /// in the USA.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="lsb">Indicates where the least significant bit is located.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes. Possible to return only
        /// if the barcode exists within the supplied AOI.</param>
        /// <param name="inverse">Inversed sonyCode to be read.</param>
        /// <param name="mirror">Mirror MicroPDF417.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetFourStateUSPS(CONFIG config, out Boolean active, out FourStateLSB lsb,
            out Int16 threshold, out Boolean inverse, out Boolean mirror, out Int16 quietZone)
        {
            Int16 _fourStateLsb;

            BarcodeLib.GetFourStateUSPS(config, out active, out _fourStateLsb, out threshold, out inverse, out mirror,
                out quietZone);
            lsb = (FourStateLSB)_fourStateLsb;
        }
        #endregion FourStateUSPS

        #region FourStateAustralian
        /// <summary>
        /// Sets the reading position of the barcode of the state-run Australia Post or AusPost.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="fcc">FormatControlCode .</param>
        /// <param name="direction">Barcode code orientation.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        /// <returns>Returns an Barcode.ErrorCode</returns>
        static public ErrorCode SetFourStateAustralian(CONFIG config, Boolean active, FormatControlCode fcc,
            Direction direction, Int16 threshold, Boolean inverse, Boolean mirror, Int16 quietZone)
        {
            // direction is sent as int, like every Direction in this file. fcc is narrowed to UInt16,
            // keeping every bit of a combined FormatControlCode.
            return ((ErrorCode)BarcodeLib.SetFourStateAustralian(config, active, (UInt16)fcc, (int)direction,
                threshold, inverse, mirror, quietZone));
        }

        /// <summary>
        /// Returns the set reading position of the barcode of the state-run Australia Post or AusPost.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="fcc">FormatControlCode .</param>
        /// <param name="direction">Barcode code orientation.</param>
        /// <param name="threshold">Lower threshold used with 4-state RSS barcodes.</param>
        /// <param name="inverse">Inversed to be read.</param>
        /// <param name="mirror">Mirror.</param>
        /// <param name="quietZone">Quiet zone shall be checked before and after barcode.</param>
        static public void GetFourStateAustralian(CONFIG config, out Boolean active, out FormatControlCode fcc,
            out Direction direction, out Int16 threshold, out Boolean inverse, out Boolean mirror, out Int16 quietZone)
        {
            UInt16 _fcc;
            Int32 _direction;

            // fcc and direction are read as raw numbers and cast afterwards. A combination of
            // format control bits therefore comes back intact, even though it has no named member.
            BarcodeLib.GetFourStateAustralian(config, out active, out _fcc, out _direction, out threshold,
                out inverse, out mirror, out quietZone);
            fcc = (FormatControlCode)_fcc;
            direction = (Direction)_direction;
        }
        #endregion FourStateAustralian

        #region GradingDecisionBoard1d
        /// <summary>
        /// Sets the grading reading position within the GradingDescisionBoard1d. The grades
        /// are one value (could also be poor) out of four returned in terms of ISO/IEC. A is best,
        /// D co smaller.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="rMinRef">Defines the reference value at which reflectance is equal to the minimum target value.</param>
        /// <param name="rMaxRef">Defines the reference value at which reflectance is equal to the maximum target value.</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCodeGrading1D(CONFIG config, Boolean active, Int16 rMinRef, Int16 rMaxRef)
        {
            // rMinRef and rMaxRef are Int16 values passed unchecked.
            return ((ErrorCode)BarcodeLib.SetCodeGrading1D(config, active, rMinRef, rMaxRef));
        }

        /// <summary>
        /// Returns the grading reading position of the GradingDescisionBoard1d.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Evtetix.Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="rMinRef">Defines the reference value at which reflectance is equal to the minimum target value.</param>
        /// <param name="rMaxRef">Defines the reference value at which reflectance is equal to the maximum target value.</param>
        static public void GetCodeGrading1D(CONFIG config, out Boolean active, out Int16 rMinRef, out Int16 rMaxRef)
        {
            BarcodeLib.GetCodeGrading1D(config, out active, out rMinRef, out rMaxRef);
        }

        /// <summary>
        /// Sets the grading reading position within the GradingDescisionBoard1d. The grades
        /// are one value (could also be poor) out of four returned in terms of ISO/IEC. A is best,
        /// D co smaller.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Evtetix.Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="rMinRef">Defines the reference value at which reflectance is equal to the minimum target value.</param>
        /// <param name="rMaxRef">Defines the reference value at which reflectance is equal to the maximum target value.</param>
        /// <param name="gradeDecode">Grade decodability on/off</param>
        /// <param name="gradeReflectanceMin">Grading of minimum reflectance (DIN V55404-3 - obsolete)</param>
        /// <param name="gradeSymbolContrast">Grading of symbol contrast (DIN V55404-3 - obsolete)</param>
        /// <param name="gradeEdgeContrastMin">Grading of minimum edge contrast</param>
        /// <param name="gradeModulation">Grading of modulation</param>
        /// <param name="gradeDefects">Grading of defects</param>
        /// <param name="gradeDecodability">Grading of decodability</param>
        /// <returns>Returns an Barcode.ErrorCode.</returns>
        static public ErrorCode SetCodeGrading1DEx(CONFIG config, Boolean active, Int16 rMinRef, Int16 rMaxRef, Boolean gradeDecode,
            Boolean gradeReflectanceMin, Boolean gradeSymbolContrast, Boolean gradeEdgeContrastMin, Boolean gradeModulation, Boolean gradeDefects, 
            Boolean gradeDecodability)
        {
            // The seven grading switches follow rMaxRef in signature order. All are Boolean, so a
            // swapped pair still compiles.
            return ((ErrorCode)BarcodeLib.SetCodeGrading1DEx(config, active, rMinRef, rMaxRef, gradeDecode, gradeReflectanceMin, gradeSymbolContrast, gradeEdgeContrastMin, gradeModulation, gradeDefects, gradeDecodability));
        }

        /// <summary>
        /// Returns the grading reading position of the GradingDescisionBoard1d.
        /// </summary>
        /// <param name="config">Configuraton object created with <see cref="Evtetix.Ixvevio.Barcode.CreateConfiguration"/>.</param>
        /// <param name="active">Shall code be read or not.</param>
        /// <param name="rMinRef">Defines the reference value at which reflectance is equal to the minimum target value.</param>
        /// <param name="rMaxRef">Defines the reference value at which reflectance is equal to the maximum target value.</param>
        /// <param name="gradeDecode">Grade decodability on/off</param>
        /// <param name="gradeReflectanceMin">Grading of minimum reflectance (DIN V55404-3 - obsolete)</param>
        /// <param name="gradeSymbolContrast">Grading of symbol contrast (DIN V55404-3 - obsolete)</param>
        /// <param name="gradeEdgeContrastMin">Grading of minimum edge contrast</param>
        /// <param name="gradeModulation">Grading of modulation</param>
        /// <param name="gradeDefects">Grading of defects</param>
        /// <param name="gradeDecodability">Grading of decodability</param>
        static public void GetCodeGrading1DEx(CONFIG config, out Boolean active, out Int16 rMinRef, out Int16 rMaxRef, out Boolean gradeDecode,
            out Boolean gradeReflectanceMin, out Boolean gradeSymbolContrast, out Boolean gradeEdgeContrastMin, out Boolean gradeModulation, out Boolean gradeDefects, 
            out Boolean gradeDecodability)
        {
            // The read-back order matches SetCodeGrading1DEx exactly.
            BarcodeLib.GetCodeGrading1DEx(config, out active, out rMinRef, out rMaxRef, out gradeDecode, out gradeReflectanceMin, out gradeSymbolContrast,
                out gradeEdgeContrastMin, out gradeModulation, out gradeDefects, out gradeDecodability);
        }
        #endregion GradingDecisionBoard1d

        #region GradingDecisionBoard2d
        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.SetQRCodeGradingEx"/> instead.
        /// </summary>
        [Obsolete("Use SetQRCodeGradingEx() instead!")]
        static public ErrorCode SetQRCodeGrading(CONFIG config, Boolean active, Boolean symbolContrast, Boolean axialNonuniformity,
            Boolean gridNonuniformity, Boolean unusedErrorCorrection, Boolean angleOfDistortion, Boolean modulation, Boolean fixedPatternDamage,
            Boolean formatInformation, Boolean versionInformation, Boolean reducedQuietZone, Int16 rMinRef, Int16 rMaxRef)
        {
            // Thirteen values follow config, in signature order. reducedQuietZone comes last among
            // the Booleans, just before rMinRef.
            return ((ErrorCode)BarcodeLib.SetQRCodeGrading(config, active, symbolContrast, axialNonuniformity, gridNonuniformity,
                unusedErrorCorrection, angleOfDistortion, modulation, fixedPatternDamage, formatInformation, versionInformation, 
                reducedQuietZone, rMinRef, rMaxRef));
        }

        /// <summary>
        /// This call is obsolete use <see cref="Evtetix.Ixvevio.Barcode.GetQRCodeGradingEx"/> instead.
        /// </summary>
        [Obsolete("Use GetQRCodeGradingEx() instead!")]
        static public void GetQRCodeGrading(CONFIG config, out Boolean active, out Boolean symbolContrast, out Boolean axialNonuniformity,
            out Boolean gridNonuniformity, out Boolean unusedErrorCorrection, out Boolean angleOfDistortion, out Boolean modulation, out Boolean fixedPatternDamage,
            out Boolean formatInformation, out Boolean versionInformation, out Boolean reducedQuietZone, out Int16 rMinRef, out Int16 rMaxRef)
        {
            // The read-back order matches SetQRCodeGrading; there is no reflectanceMargin here.
            BarcodeLib.GetQRCodeGrading(config, out active, out symbolContrast, out axialNonuniformity, out gridNonuniformity,
                out unusedErrorCorrection, out angleOfDistortion, out modulation, out fixedPatternDamage, out formatInformation,
                out versionInformation, out reducedQuietZone, out rMinRef, out rMaxRef);
        }

        /// <summary>
        /// Compared with SetQRCodeGrading, reflectanceMargin is inserted directly after modulation,
        /// which shifts fixedPatternDamage, formatInformation, versionInformation and
        /// reducedQuietZone one place later. A call moved from the old method must insert the new
        /// flag exactly there.
        /// </summary>
        static public ErrorCode SetQRCodeGradingEx(CONFIG config, Boolean active, Boolean symbolContrast, Boolean axialNonuniformity,
            Boolean gridNonuniformity, Boolean unusedErrorCorrection, Boolean angleOfDistortion, Boolean modulation, Boolean reflectanceMargin,
            Boolean fixedPatternDamage, Boolean formatInformation, Boolean versionInformation, Boolean reducedQuietZone, Int16 rMinRef, Int16 rMaxRef)
        {
            return ((ErrorCode)BarcodeLib.SetQRCodeGradingEx(config, active, symbolContrast, axialNonuniformity, gridNonuniformity,
                unusedErrorCorrection, angleOfDistortion, modulation, reflectanceMargin, fixedPatternDamage, formatInformation, 
                versionInformation, reducedQuietZone, rMinRef, rMaxRef));
        }

        /// <summary>
        /// The read-back order matches SetQRCodeGradingEx, with reflectanceMargin after modulation.
        /// </summary>
        static public void GetQRCodeGradingEx(CONFIG config, out Boolean active, out Boolean symbolContrast, out Boolean axialNonuniformity,
            out Boolean gridNonuniformity, out Boolean unusedErrorCorrection, out Boolean angleOfDistortion, out Boolean modulation, out Boolean reflectanceMargin,
            out Boolean fixedPatternDamage, out Boolean formatInformation, out Boolean versionInformation, out Boolean reducedQuietZone, out Int16 rMinRef, out Int16 rMaxRef)
        {
            BarcodeLib.GetQRCodeGradingEx(config, out active, out symbolContrast, out axialNonuniformity, out gridNonuniformity,
                out unusedErrorCorrection, out angleOfDistortion, out modulation, out reflectanceMargin,
                out fixedPatternDamage, out formatInformation, out versionInformation, out reducedQuietZone, out rMinRef, out rMaxRef);
        }
        #endregion GradingDecisionBoard2d
        #endregion Methods
    }
}
