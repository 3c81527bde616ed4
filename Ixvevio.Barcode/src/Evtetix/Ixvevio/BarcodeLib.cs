/*
 * Declares the P/Invoke entry points into the native CVCBarcode library and holds no state of its
 * own. The configuration handle returned by CreateConfiguration is the shared state: every Set/Get
 * pair takes it first, and so do DecodeBarcode and TeachDottedDataMatrix, which also take an image
 * pointer, a plane, a search rectangle and a direction. The decode and teach calls write text into
 * a caller-sized StringBuilder and fill an Info struct. Each getter returns through out parameters
 * in the same order as its setter's arguments. Calls run in the order create, configure, decode or
 * teach, then DeleteConfiguration, and every short status is handed back unchanged.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
    /// <summary Category="hidden">
    /// Framework internal class, not for direct API usage.
    /// </summary>
    class BarcodeLib
    {
        /// <summary>
        /// Library name shared by every DllImport below; the runtime resolves it to a
        /// platform-specific file on the first call into any of these methods, so a library that
        /// cannot be found shows up as DllNotFoundException at that first call, not when the class
        /// loads.
        /// </summary>
        public const string BARCODELIB = "CVCBarcode";

        /// <summary>
        /// codeString is marshaled as an ANSI buffer whose size comes from the StringBuilder's
        /// capacity, so the caller should give it a capacity of at least maxNumCodechar; being
        /// Int16, that count tops out at 32767. rect and info are passed by reference, so native
        /// code can read them and write them back. sizeOfInfo is also Int16. The short result is
        /// not checked here.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcDecodeBarcode", CharSet = CharSet.Ansi)]
        static public extern short DecodeBarcode(IntPtr image, int plane, ref global::Ixvevio.Barcode.Rect rect, int direction, IntPtr config, [MarshalAs(UnmanagedType.LPStr)] StringBuilder codeString, Int16 maxNumCodechar, ref global::Ixvevio.Barcode.Info info, Int16 sizeOfInfo);

        // Create/Delete Barcode configuration
        [DllImport(BARCODELIB, EntryPoint = "CvcBcCreateConfiguration")]
        static public extern IntPtr CreateConfiguration(bool allBarcodes);
        /// <summary>
        /// Pairs with CreateConfiguration above. The handle is a bare IntPtr, with no SafeHandle
        /// wrapper or finalizer in this class, so it is released only when the caller makes this
        /// call after the last use of the handle. Decode or teach calls made after this one would
        /// pass a deleted handle.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcDeleteConfiguration")]
        static public extern void DeleteConfiguration(IntPtr config);

        // Save/Load configuration
        [DllImport(BARCODELIB, EntryPoint = "CvcBcLoadConfiguration", CharSet = CharSet.Ansi)]
        static public extern short LoadConfiguration(IntPtr config, string filename);
        /// <summary>
        /// Like LoadConfiguration above, it takes the file path as a string under CharSet.Ansi, so
        /// the path is converted to the system ANSI code page before the call. Characters that code
        /// page cannot represent do not reach the native side intact. Both calls return a short
        /// status unchanged.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSaveConfiguration", CharSet = CharSet.Ansi)]
        static public extern short SaveConfiguration(IntPtr config, string filename);

        // General Parameters
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetTimeLimit")]
        static public extern void SetTimeLimit(IntPtr config, Int16 timeLimit);
        /// <summary>
        /// SetTimeLimit above returns void and gives no status, so reading the value back through
        /// this out Int16 is the only way offered here to see what the configuration holds.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetTimeLimit")]
        static public extern void GetTimeLimit(IntPtr config, out Int16 timeLimit);

        // Barcode settings
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetDataMatrix")]
        static public extern short SetDataMatrix(IntPtr config, ushort dmTypes, ushort dmFormats, Int16 minSize, Int16 maxSize, bool rectangular, bool mirror, bool inverse);
        /// <summary>
        /// Out parameters come back in exactly the order SetDataMatrix takes them. Because binding
        /// is positional and rectangular, mirror and inverse are adjacent bools, swapping two of
        /// them compiles and silently reads or stores the wrong setting.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetDataMatrix")]
        static public extern void GetDataMatrix(IntPtr config,
                                                out ushort dmTypes,
                                                out ushort dmFormats,
                                                out Int16 minSize,
                                                out Int16 maxSize,
                                                out bool rectangular,
                                                out bool mirror,
                                                out bool inverse);
        /// <summary>
        /// pdfLevels is an unsigned 16-bit value, and rows and columns each come as a signed 16-bit
        /// min/max pair. The two bool flags come last, and the short status is returned unchanged.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetPDF417")]
        static public extern short SetPDF417(IntPtr config, ushort pdfLevels, Int16 minRows, Int16 maxRows, Int16 minColumns, Int16 maxColumns, bool mirror, bool inverse);
        /// <summary>
        /// Returns the seven PDF417 values in the setter's order, rows before columns.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetPDF417")]
        static public extern void GetPDF417(IntPtr config,
                                            out ushort pdfLevels,
                                            out Int16 minRows, out Int16 maxRows,
                                            out Int16 minColumns, out Int16 maxColumns,
                                            out bool mirror,
                                            out bool inverse);
        /// <summary>
        /// Repeats every SetDataMatrix argument in the same order, then appends distorted,
        /// dmExTypes, bar1 to bar8, threshold, expanded, contrastMin, modulwidth and quietzone, for
        /// 22 values after config. dmExTypes through threshold are ten Int16 parameters in a row,
        /// so a value shifted by one position still compiles.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetDataMatrixEx")]
        static public extern short SetDataMatrixEx(IntPtr config, ushort dmTypes, ushort dmFormats, Int16 minSize, Int16 maxSize, bool rectangular, bool mirror, bool inverse, bool distorted,
                                                    Int16 dmExTypes, Int16 bar1, Int16 bar2, Int16 bar3, Int16 bar4, Int16 bar5, Int16 bar6, Int16 bar7, Int16 bar8, Int16 threshold, bool expanded,
                                                    Int16 contrastMin, Int16 modulwidth, Int16 quietzone);
        /// <summary>
        /// Reads back all 22 extended DataMatrix values in the order SetDataMatrixEx takes them.
        /// The C# compiler treats every out argument as assigned once the call returns, whatever
        /// the native side wrote.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetDataMatrixEx")]
        static public extern void GetDataMatrixEx(IntPtr config, out ushort dmTypes, out ushort dmFormats, out Int16 minSize, out Int16 maxSize, out bool rectangular, out bool mirror, out bool inverse, out bool distorted,
                                                    out Int16 dmExTypes, out Int16 bar1, out Int16 bar2, out Int16 bar3, out Int16 bar4, out Int16 bar5, out Int16 bar6, out Int16 bar7, out Int16 bar8, out Int16 threshold, out bool expanded,
                                                    out Int16 contrastMin, out Int16 modulwidth, out Int16 quietzone);

        /// <summary>
        /// Same parameter list and marshaling as DecodeBarcode, including the rule that the
        /// StringBuilder capacity must cover maxNumCodechar, but it calls a separate native entry
        /// point. It also uses the configuration handle, so it belongs between CreateConfiguration
        /// and DeleteConfiguration.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcTeachDottedDataMatrix", CharSet = CharSet.Ansi)]
        static public extern short TeachDottedDataMatrix(IntPtr image, int plane, ref global::Ixvevio.Barcode.Rect rect, int direction, IntPtr config,
                                                          [MarshalAs(UnmanagedType.LPStr)] StringBuilder code, Int16 maxNumCodechar, ref global::Ixvevio.Barcode.Info info, Int16 sizeOfInfo);

        /// <summary>
        /// The bool parameters carry no MarshalAs, so each is marshaled by default as a 4-byte
        /// Win32 BOOL. The digit range is a signed 16-bit min/max pair, and the short status is
        /// returned unchanged.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode128")]
        static public extern short SetCode128(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, bool checkdigit, bool transmitCheckdigit, bool inverse);
        /// <summary>
        /// Mirrors SetCode128: seven out values in the same order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode128")]
        static public extern void GetCode128(IntPtr config,
                                             out bool active,
                                             out Int16 minDigits, out Int16 maxDigits,
                                             out bool quietZone,
                                             out bool checkdigit,
                                             out bool transmitCheckdigit,
                                             out bool inverse);
        /// <summary>
        /// Follows the SetCode128 pattern but inserts transmitStartStop and fullAscii between
        /// transmitCheckdigit and inverse. That puts six bools in a row after maxDigits, an order
        /// the compiler cannot check.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode39")]
        static public extern short SetCode39(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop, bool fullAscii, bool inverse);
        /// <summary>
        /// Returns the nine Code39 values in the setter's order, fullAscii just before inverse.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode39")]
        static public extern void GetCode39(IntPtr config,
                                             out bool active,
                                             out Int16 minDigits, out Int16 maxDigits,
                                             out bool quietZone,
                                             out bool checkdigit,
                                             out bool transmitCheckdigit,
                                             out bool transmitStartStop,
                                             out bool fullAscii,
                                             out bool inverse);
        /// <summary>
        /// Same as SetCode39 without fullAscii, leaving five bools after maxDigits.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode93")]
        static public extern short SetCode93(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop, bool inverse);
        /// <summary>
        /// Returns the eight Code93 values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode93")]
        static public extern void GetCode93(IntPtr config,
                                             out bool active,
                                             out Int16 minDigits, out Int16 maxDigits,
                                             out bool quietZone,
                                             out bool checkdigit,
                                             out bool transmitCheckdigit,
                                             out bool transmitStartStop,
                                             out bool inverse);
        /// <summary>
        /// Takes the same argument shape as SetCode93: an active flag, an Int16 digit range and
        /// five bools.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodabar", CharSet = CharSet.Ansi)]
        static public extern short SetCodabar(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietzone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop, bool inverse);
        /// <summary>
        /// Returns the Codabar values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodabar")]
        static public extern void GetCodabar(IntPtr config,
                                             out bool active,
                                             out Int16 minDigits, out Int16 maxDigits,
                                             out bool quietZone,
                                             out bool checkdigit,
                                             out bool transmitCheckdigit,
                                             out bool transmitStartStop,
                                             out bool inverse);

        /// <summary>
        /// Unlike most setters this returns void, so a rejected value gives no status; GetEAN13 is
        /// the way to see what was stored. There is no digit range, only five flags.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetEAN13")]
        static public extern void SetEAN13(IntPtr config, bool active, bool quietZone, bool appendix2, bool appendix5, bool inverse);
        /// <summary>
        /// Returns the five EAN13 flags in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetEAN13")]
        static public extern void GetEAN13(IntPtr config,
                                          out bool active,
                                          out bool quietZone,
                                          out bool appendix2, out bool appendix5,
                                          out bool inverse);
        /// <summary>
        /// Same five-flag shape and void return as SetEAN13, with only the entry point differing;
        /// calling the wrong one of the two still compiles.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetEAN8")]
        static public extern void SetEAN8(IntPtr config, bool active, bool quietZone, bool appendix2, bool appendix5, bool inverse);
        /// <summary>
        /// Returns the five EAN8 flags in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetEAN8")]
        static public extern void GetEAN8(IntPtr config,
                                          out bool active,
                                          out bool quietZone,
                                          out bool appendix2, out bool appendix5,
                                          out bool inverse);

        /// <summary>
        /// Same five-flag void shape as SetEAN13 and SetEAN8.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetUPCA")]
        static public extern void SetUPCA(IntPtr config, bool active, bool quietZone, bool appendix2, bool appendix5, bool inverse);
        /// <summary>
        /// Returns the five UPCA flags in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetUPCA")]
        static public extern void GetUPCA(IntPtr config,
                                          out bool active,
                                          out bool quietZone,
                                          out bool appendix2, out bool appendix5,
                                          out bool inverse);
        /// <summary>
        /// Same five-flag void shape as SetUPCA.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetUPCE")]
        static public extern void SetUPCE(IntPtr config, bool active, bool quietZone, bool appendix2, bool appendix5, bool inverse);
        /// <summary>
        /// Returns the five UPCE flags in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetUPCE")]
        static public extern void GetUPCE(IntPtr config,
                                          out bool active,
                                          out bool quietZone,
                                          out bool appendix2, out bool appendix5,
                                          out bool inverse);
        /// <summary>
        /// Has exactly the argument shape of SetCode128 and returns a short status unchanged.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSet2of5Interleaved")]
        static public extern short Set2of5Interleaved(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, bool checkdigit, bool transmitCheckdigit, bool inverse);
        /// <summary>
        /// Returns the seven interleaved values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGet2of5Interleaved")]
        static public extern void Get2of5Interleaved(IntPtr config,
                                                     out bool active,
                                                     out Int16 minDigits, out Int16 maxDigits,
                                                     out bool quietZone,
                                                     out bool checkdigit,
                                                     out bool transmitCheckdigit,
                                                     out bool inverse);

        /// <summary>
        /// Identical parameter list to Set2of5Interleaved; only the native entry point differs.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSet2of5Discrete")]
        static public extern short Set2of5Discrete(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, bool checkdigit, bool transmitCheckdigit, bool inverse);
        /// <summary>
        /// Returns the seven discrete values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGet2of5Discrete")]
        static public extern void Get2of5Discrete(IntPtr config,
                                                  out bool active,
                                                  out Int16 minDigits, out Int16 maxDigits,
                                                  out bool quietZone,
                                                  out bool checkdigit,
                                                  out bool transmitCheckdigit,
                                                  out bool inverse);

        /// <summary>
        /// The range pair here is minWords/maxWords, and it is followed by six bools (quietZone
        /// through inverse) that bind by position only.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetSonyCode")]
        static public extern short SetSonyCode(IntPtr config, bool active, Int16 minWords, Int16 maxWords, bool quietZone, bool checksum, bool transmitChecksum, bool transmitStartStop, bool codeInterpretation, bool inverse);
        /// <summary>
        /// Returns the ten SonyCode values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetSonyCode")]
        static public extern void GetSonyCode(IntPtr config,
                                              out bool active,
                                              out Int16 minWords, out Int16 maxWords,
                                              out bool quietZone,
                                              out bool checksum,
                                              out bool transmitChecksum,
                                              out bool transmitStartStop,
                                              out bool codeInterpretation,
                                              out bool inverse);

        /// <summary>
        /// Here quietzone is an Int16 rather than a flag. From runDirection through threshold,
        /// seven Int16 parameters run in a row before inverse, so arguments shifted by one position
        /// still compile.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetPharmacode")]
        static public extern short SetPharmacode(IntPtr config, bool active, Int16 runDirection, Int16 minDigits, Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference, Int16 threshold, bool inverse);
        /// <summary>
        /// Returns the ten Pharmacode values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetPharmacode")]
        static public extern void GetPharmacode(IntPtr config,
                                                out bool active,
                                                out Int16 runDirection,
                                                out Int16 minDigits, out Int16 maxDigits,
                                                out Int16 scaleFactor,
                                                out Int16 quietzone,
                                                out Int16 pixelReference,
                                                out Int16 threshold,
                                                out bool inverse);

        /// <summary>
        /// Takes every SetPharmacode argument in the same order, then two more Int16 values,
        /// tolerance and skew, at the end.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetPharmacodeEx")]
        static public extern short SetPharmacodeEx(IntPtr config, bool active, Int16 runDirection, Int16 minDigits, Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference, Int16 threshold, bool inverse,
                                            Int16 tolerance, Int16 skew);
        /// <summary>
        /// Returns the twelve extended Pharmacode values, tolerance and skew last.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetPharmacodeEx")]
        static public extern void GetPharmacodeEx(IntPtr config, 
                                                out bool active, 
                                                out Int16 runDirection, 
                                                out Int16 minDigits, out Int16 maxDigits, 
                                                out Int16 scaleFactor, 
                                                out Int16 quietzone, 
                                                out Int16 pixelReference, 
                                                out Int16 threshold, 
                                                out bool inverse, 
                                                out Int16 tolerance, out Int16 skew);

        /// <summary>
        /// active is followed by six grading flags, from symbolContrast to angleOfDistortion, then
        /// the Int16 pair rMinRef and rMaxRef.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading")]
        static public extern short SetCodeGrading(IntPtr config, bool active, bool symbolContrast, bool axialNonuniformity, bool gridNonuniformity, bool unusedErrorCorrection, bool printGrowth, bool angleOfDistortion, Int16 rMinRef, Int16 rMaxRef);
        /// <summary>
        /// Returns the nine grading values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading")]
        static public extern void GetCodeGrading(IntPtr config, 
                                                 out bool active, 
                                                 out bool symbolContrast, 
                                                 out bool axialNonuniformity, 
                                                 out bool gridNonuniformity, 
                                                 out bool unusedErrorCorrection, 
                                                 out bool printGrowth, 
                                                 out bool angleOfDistortion, 
                                                 out Int16 rMinRef, out Int16 rMaxRef);
        /// <summary>
        /// Extends SetCodeGrading by inserting modulation, reflectance_margin and
        /// fixed_pattern_damage after angle_of_distortion and before r_min_ref, giving ten bools in
        /// a row, active included.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGradingEx")]
        static public extern short SetCodeGradingEx(IntPtr config, bool active, bool symbol_contrast, bool axial_nonuniformity, bool grid_nonuniformity,
                                                    bool unused_error_correction, bool print_growth, bool angle_of_distortion, bool modulation, bool reflectance_margin, bool fixed_pattern_damage,
                                                    Int16 r_min_ref, Int16 r_max_ref);
        /// <summary>
        /// Returns the twelve extended grading values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGradingEx")]
        static public extern void GetCodeGradingEx(IntPtr config, out bool active, out bool symbol_contrast, out bool axial_nonuniformity, out bool grid_nonuniformity, out bool unused_error_correction,
                                                    out bool print_growth, out bool angle_of_distortion, out bool modulation, out bool reflectance_margin, out bool fixed_pattern_damage, out Int16 r_min_ref, out Int16 r_max_ref);

        /// <summary>
        /// direction is a 32-bit int, while types and composite are Int16; the widths have to match
        /// the native signature, so changing a C# type here changes what the native side reads.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetRSS")]
        static public extern short SetRSS(IntPtr config, bool active, bool inverse, bool mirror, Int16 types, Int16 composite, int direction);
        /// <summary>
        /// Returns the six RSS values in the setter's order, direction as a 32-bit int.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetRSS")]
        static public extern void GetRSS(IntPtr config, out bool active, out bool inverse, out bool mirror, out Int16 types, out Int16 composite, out int direction);

        /// <summary>
        /// Takes three Int16 values and no active flag.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetReadout")]
        static public extern short SetReadout(IntPtr config, Int16 numAngle, Int16 numStripe, Int16 range);
        /// <summary>
        /// Returns numAngle, numStripe and range in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetReadout")]
        static public extern void GetReadout(IntPtr config, out Int16 numAngle, out Int16 numStripe, out Int16 range);

        /// <summary>
        /// levels is an unsigned 16-bit value and direction a 32-bit int. Four bools sit between
        /// threshold and quietzone, which is an Int16 and comes last.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetPostnet")]
        static public extern short SetPostnet(IntPtr config, bool active, ushort levels, int direction, Int16 threshold, bool inverse, bool mirror, bool checkdigit, bool transmitCheckdigit, Int16 quietzone);
        /// <summary>
        /// Returns the nine Postnet values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetPostnet")]
        static public extern void GetPostnet(IntPtr config, out bool active, out ushort levels, out int direction, out Int16 threshold, out bool inverse, out bool mirror, out bool checkdigit, out bool transmitCheckdigit, out Int16 quietzone);

        /// <summary>
        /// Parameter list identical to SetPostnet; only the entry point differs, so calling the
        /// wrong one compiles without complaint.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetPlanet")]
        static public extern short SetPlanet(IntPtr config, bool active, ushort levels, int direction, Int16 threshold, bool inverse, bool mirror, bool checkdigit, bool transmitCheckdigit, Int16 quietzone);
        /// <summary>
        /// Returns the nine Planet values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetPlanet")]
        static public extern void GetPlanet(IntPtr config, out bool active, out ushort levels, out int direction, out Int16 threshold, out bool inverse, out bool mirror, out bool checkdigit, out bool transmitCheckdigit, out Int16 quietzone);

        /// <summary>
        /// Holds two version ranges, each preceded by its own enabling bool: activeVersionM1ToM4
        /// with its min/max, then activeVersion1To40 with its min/max.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCode")]
        static public extern short SetQRCode(IntPtr config, bool active, bool mirror, bool inverse, bool quietZone, bool activeVersionM1ToM4, Int16 minOfVersionsM1ToM4, Int16 maxOfVersionsM1ToM4, bool activeVersion1To40, Int16 minOfVersions1To40, Int16 maxOfVersions1To40);
        /// <summary>
        /// Returns the ten QR Code values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCode")]
        static public extern void GetQRCode(IntPtr config, out bool active, out bool mirror, out bool inverse, out bool quietZone, out bool activeVersionM1ToM4, out Int16 minOfVersionsM1ToM4, out Int16 maxOfVersionsM1ToM4, out bool activeVersion1To40, out Int16 minOfVersions1To40, out Int16 maxOfVersions1To40);

        /// <summary>
        /// direction is a 32-bit int placed between active and mirror.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetMicroPDF417")]
        static public extern short SetMicroPDF417(IntPtr config, bool active, int direction, bool mirror, bool inverse, bool quietZone);
        /// <summary>
        /// Returns the five MicroPDF417 values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetMicroPDF417")]
        static public extern void GetMicroPDF417(IntPtr config, out bool active, out int direction, out bool mirror, out bool inverse, out bool quietZone);

        /// <summary>
        /// checkdigit is an Int16 here, not the bool used by SetCode128 and others, so it carries a
        /// numeric setting; passing a bool does not compile.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetMSIPlessey")]
        static public extern short SetMSIPlessey(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, Int16 checkdigit, bool transmitCheckdigit, bool inverse);
        /// <summary>
        /// Returns the seven MSIPlessey values, checkdigit as Int16.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetMSIPlessey")]
        static public extern void GetMSIPlessey(IntPtr config, out bool active, out Int16 minDigits, out Int16 maxDigits, out bool quietZone, out Int16 checkdigit, out bool transmitCheckdigit, out bool inverse);

        /// <summary>
        /// There is no digit range, only five flags after config.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode32")]
        static public extern short SetCode32(IntPtr config, bool active, bool quietZone, bool transmitCheckdigit, bool transmitStartStop, bool inverse);
        /// <summary>
        /// Returns the five Code32 flags in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode32")]
        static public extern void GetCode32(IntPtr config, out bool active, out bool quietZone, out bool transmitCheckdigit, out bool transmitStartStop, out bool inverse);

        /// <summary>
        /// Same shape as SetMSIPlessey, including the Int16 checkdigit.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode11")]
        static public extern short SetCode11(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietZone, Int16 checkdigit, bool transmitCheckdigit, bool inverse);
        /// <summary>
        /// Returns the seven Code11 values, checkdigit as Int16.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode11")]
        static public extern void GetCode11(IntPtr config, out bool active, out Int16 minDigits, out Int16 maxDigits, out bool quietZone, out Int16 checkdigit, out bool transmitCheckdigit, out bool inverse);

        /// <summary>
        /// A single flag with no other parameters; the short status is returned unchanged.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodePositionCheck")]
        static public extern short SetCodePositionCheck(IntPtr config, bool active);
        /// <summary>
        /// Returns the single position-check flag.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodePositionCheck")]
        static public extern void GetCodePositionCheck(IntPtr config, out bool active);

        /// <summary>
        /// lsb and threshold are Int16 values between the digit range and inverse, and quietzone is
        /// an Int16 placed last.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateKix")]
        static public extern short SetFourStateKix(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, Int16 lsb, Int16 threshold, bool inverse, bool mirror, Int16 quietzone);
        /// <summary>
        /// Returns the eight Kix values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateKix")]
        static public extern void GetFourStateKix(IntPtr config, out bool active, out Int16 minDigits, out Int16 maxDigits, out Int16 lsb, out Int16 threshold, out bool inverse, out bool mirror, out Int16 quietzone);

        /// <summary>
        /// Takes eleven values after config, with direction as a 32-bit int. checkdigit,
        /// transmitCheckdigit and transmitStartStop are three bools at the end that bind by
        /// position only.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateRoyalMail")]
        static public extern short SetFourStateRoyalMail(IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, int direction, Int16 threshold, bool inverse, bool mirror, Int16 quietzone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop);
        /// <summary>
        /// Returns the eleven RoyalMail values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateRoyalMail")]
        static public extern void GetFourStateRoyalMail(IntPtr config, out bool active, out Int16 minDigits, out Int16 maxDigits, out int direction, out Int16 threshold, out bool inverse, out bool mirror, out Int16 quietzone, out bool checkdigit, out bool transmitCheckdigit, out bool transmitStartStop);

        /// <summary>
        /// There is no digit range; lsb, threshold and quietZone are Int16 values.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateUSPS")]
        static public extern short SetFourStateUSPS(IntPtr config, bool active, Int16 lsb, Int16 threshold, bool inverse, bool mirror, Int16 quietZone);
        /// <summary>
        /// Returns the six USPS values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateUSPS")]
        static public extern void GetFourStateUSPS(IntPtr config, out bool active, out Int16 lsb, out Int16 threshold, out bool inverse, out bool mirror, out Int16 quietZone);

        /// <summary>
        /// fcc is an unsigned 16-bit value and direction a 32-bit int.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateAustralian")]
        static public extern short SetFourStateAustralian(IntPtr config, bool active, ushort fcc, int direction, Int16 threshold, bool inverse, bool mirror, Int16 quietZone);
        /// <summary>
        /// Returns the seven Australian values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateAustralian")]
        static public extern void GetFourStateAustralian(IntPtr config, out bool active, out ushort fcc, out int direction, out Int16 threshold, out bool inverse, out bool mirror, out Int16 quietZone);

        /// <summary>
        /// Takes only the active flag and the Int16 reference pair rMinRef and rMaxRef.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading1D")]
        static public extern short SetCodeGrading1D(IntPtr config, bool active, Int16 rMinRef, Int16 rMaxRef);
        /// <summary>
        /// Returns the three 1D grading values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading1D")]
        static public extern void GetCodeGrading1D(IntPtr config, out bool active, out Int16 rMinRef, out Int16 rMaxRef);

        /// <summary>
        /// Extends SetCodeGrading1D with seven grade_ flags after rMaxRef, from grade_decode to
        /// grade_decodability.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading1DEx")]
        static public extern short SetCodeGrading1DEx(IntPtr config, bool active, Int16 rMinRef, Int16 rMaxRef, bool grade_decode, bool grade_reflectance_min, bool grade_symbol_contrast, bool grade_edge_contrast_min, bool grade_modulation, bool grade_defects, bool grade_decodability);
        /// <summary>
        /// Returns the ten extended 1D grading values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading1DEx")]
        static public extern void GetCodeGrading1DEx(IntPtr config, out bool active, out Int16 rMinRef, out Int16 rMaxRef, out bool grade_decode, out bool grade_reflectance_min, out bool grade_symbol_contrast, out bool grade_edge_contrast_min, out bool grade_modulation, out bool grade_defects, out bool grade_decodability);

        /// <summary>
        /// active is followed by ten flags and then the Int16 pair r_min_ref and r_max_ref. Unlike
        /// SetCodeGrading it has no print_growth flag but adds format_information,
        /// version_information and reduced_quiet_zone.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCodeGrading")]
        static public extern short SetQRCodeGrading(IntPtr config, bool active, bool symbol_contrast, bool axial_nonuniformity, bool grid_nonuniformity, bool unused_error_correction, bool angle_of_distortion, bool modulation, bool fixed_pattern_damage, bool format_information, bool version_information, bool reduced_quiet_zone, Int16 r_min_ref, Int16 r_max_ref);
        /// <summary>
        /// Returns the thirteen QR grading values in the setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCodeGrading")]
        static public extern void GetQRCodeGrading(IntPtr config, out bool active, out bool symbol_contrast, out bool axial_nonuniformity, out bool grid_nonuniformity, out bool unused_error_correction, out bool angle_of_distortion, out bool modulation, out bool fixed_pattern_damage, out bool format_information, out bool version_information, out bool reduced_quiet_zone, out Int16 r_min_ref, out Int16 r_max_ref);

        /// <summary>
        /// Same as SetQRCodeGrading with reflectance_margin inserted between modulation and
        /// fixed_pattern_damage, giving eleven flags after active.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCodeGradingEx")]
        static public extern short SetQRCodeGradingEx(IntPtr config, bool active, bool symbol_contrast, bool axial_nonuniformity, bool grid_nonuniformity, bool unused_error_correction, bool angle_of_distortion, bool modulation, bool reflectance_margin, bool fixed_pattern_damage, bool format_information, bool version_information, bool reduced_quiet_zone, Int16 r_min_ref, Int16 r_max_ref);
        /// <summary>
        /// Returns all fourteen extended QR grading values, twelve bools and then two Int16, in the
        /// setter's order.
        /// </summary>
        [DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCodeGradingEx")]
        static public extern void GetQRCodeGradingEx(IntPtr config, out bool active, out bool symbol_contrast, out bool axial_nonuniformity, out bool grid_nonuniformity, out bool unused_error_correction, out bool angle_of_distortion, out bool modulation, out bool reflectance_margin, out bool fixed_pattern_damage, out bool format_information, out bool version_information, out bool reduced_quiet_zone, out Int16 r_min_ref, out Int16 r_max_ref);
    }
}
