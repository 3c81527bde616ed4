// 	Barcodelibrary	- 	Version 1.142.0

using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Barcode
{
	/// <summary>
	/// Declares the native barcode engine's exports as static extern methods, so every call passes
	/// straight to native code with no managed checks in between. Most configuration setters return
	/// an Int16 status from the NativeError set in ErrorHandling, while configuration getters
	/// return void and report only through out parameters. Each config argument is a handle from
	/// CreateConfiguration, and it must not be used after DeleteConfiguration. P/Invoke matches
	/// arguments by position, not by name, so every list here must keep the exact order and width
	/// of the native prototype.
	/// </summary>
	internal class BarcodeLib
	{
		/// <summary>
		/// Library name shared by every DllImport below. The runtime resolves it to the platform's
		/// native library file and binds each EntryPoint symbol on the first call to that method,
		/// so a missing library or symbol shows up only then, as DllNotFoundException or
		/// EntryPointNotFoundException.
		/// </summary>
		public const string BARCODELIB = "CVCBarcode";
		/// <summary>
		/// Decodes the region rect of the given image plane using the settings in config.
		/// codeString is marshaled as an ANSI char buffer sized from the StringBuilder's capacity,
		/// and the text is copied back after the call, so that capacity has to cover
		/// maxNumCodechar. rect and info go by reference, and sizeOfInfo carries the byte size of
		/// info. A result of -10 becomes 0x80000004 in ErrorHandling, which is negative and so
		/// becomes an exception.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcDecodeBarcode", CharSet = CharSet.Ansi)]
		public static extern Int16 DecodeBarcode( IntPtr image, Int32 plane, ref RectAoi rect, Int32 direction, IntPtr config, [MarshalAs( UnmanagedType.LPStr )] StringBuilder codeString, Int16 maxNumCodechar, ref Info info, Int16 sizeOfInfo );
		/// <summary>
		/// Creates a native configuration and returns it as a raw IntPtr owned by the caller. The
		/// flag is marshaled as a 4-byte BOOL. SafeBarcodeReaderConfigHandle wraps such a pointer
		/// so that DeleteConfiguration runs when the handle is released.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcCreateConfiguration")]
		public static extern IntPtr CreateConfiguration( [MarshalAs( UnmanagedType.Bool )] bool allBarcodes );
		/// <summary>
		/// Frees a configuration from CreateConfiguration. No entry here may receive the pointer
		/// afterwards, and SafeBarcodeReaderConfigHandle zeroes its stored copy right after this
		/// call.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcDeleteConfiguration")]
		public static extern void DeleteConfiguration( IntPtr config );
		/// <summary>
		/// Reads settings from filename into an existing config. The path is marshaled as ANSI, so
		/// characters outside the current code page do not reach the native side unchanged. Per
		/// NativeError, -7 means the file was not found and -11 means reading failed.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcLoadConfiguration", CharSet = CharSet.Ansi)]
		public static extern Int16 LoadConfiguration( IntPtr config, String filename );
		/// <summary>
		/// Writes config to filename, also as an ANSI path. A write failure returns -8, which
		/// ErrorHandling maps to the same 0x80000003 as a missing file.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSaveConfiguration", CharSet = CharSet.Ansi)]
		public static extern Int16 SaveConfiguration( IntPtr config, String filename );
		/// <summary>
		/// Stores the decode time limit in config. It returns void, so a rejected value cannot be
		/// reported by this call.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetTimeLimit")]
		public static extern void SetTimeLimit( IntPtr config, Int16 timeLimit );
		/// <summary>
		/// Reads the stored limit back through an out parameter that native code writes; like the
		/// other configuration getters, it gives no status.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetTimeLimit")]
		public static extern void GetTimeLimit( IntPtr config, out Int16 timeLimit );
		/// <summary>
		/// Sets the Data Matrix options: two unsigned 16-bit type and format values, a
		/// minSize..maxSize range, then rectangular, mirror and inverse, each as a 4-byte BOOL. The
		/// Int16 result is a NativeError status.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetDataMatrix")]
		public static extern Int16 SetDataMatrix( IntPtr config, UInt16 dmTypes, UInt16 dmFormats, Int16 minSize, Int16 maxSize, [MarshalAs(UnmanagedType.Bool )] bool rectangular, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reverse of SetDataMatrix with the same argument order, all as out parameters; swapping
		/// two of them would silently exchange values, since nothing checks names.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetDataMatrix")]
		public static extern void GetDataMatrix( IntPtr config, out UInt16 dmTypes, out UInt16 dmFormats, out Int16 minSize, out Int16 maxSize, [MarshalAs( UnmanagedType.Bool )] out bool rectangular , [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Sets the PDF417 options: an unsigned 16-bit levels value, a row range and a column range
		/// as Int16 pairs, then mirror and inverse.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetPDF417")]
		public static extern Int16 SetPDF417( IntPtr config, UInt16 pdfLevels, Int16 minRows, Int16 maxRows, Int16 minColumns, Int16 maxColumns, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the PDF417 options back in the order used by SetPDF417.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetPDF417")]
		public static extern void GetPDF417( IntPtr config, out UInt16 pdfLevels, out Int16 minRows, out Int16 maxRows, out Int16 minColumns, out Int16 maxColumns, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Extended Data Matrix setter. The seven arguments after config match SetDataMatrix. Then
		/// come distorted, dmExTypes, bar1 to bar8, threshold, expanded, contrastMin, modulwidth
		/// and quietzone, 23 arguments in all. ushort and short are the same types as UInt16 and
		/// Int16, but dmExTypes is signed while dmTypes is unsigned.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetDataMatrixEx")]
		public static extern Int16 SetDataMatrixEx( IntPtr config, ushort dmTypes, ushort dmFormats, short minSize, short maxSize, [MarshalAs( UnmanagedType.Bool )] bool rectangular, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool inverse, [MarshalAs( UnmanagedType.Bool )] bool distorted, short dmExTypes, short bar1, short bar2, short bar3, short bar4, short bar5, short bar6, short bar7, short bar8, short threshold, [MarshalAs( UnmanagedType.Bool )] bool expanded, short contrastMin, short modulwidth, short quietzone );
		/// <summary>
		/// Reads all 22 values of SetDataMatrixEx back as out parameters, in the same order.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetDataMatrixEx")]
		public static extern void GetDataMatrixEx( IntPtr config, out ushort dmTypes, out ushort dmFormats, out short minSize, out short maxSize, [MarshalAs( UnmanagedType.Bool )] out bool rectangular, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool distorted, out short dmExTypes, out short bar1, out short bar2, out short bar3, out short bar4, out short bar5, out short bar6, out short bar7, out short bar8, out short threshold, [MarshalAs( UnmanagedType.Bool )] out bool expanded, out short contrastMin, out short modulwidth, out short quietzone );
		/// <summary>
		/// Takes the same image, plane, rect, direction, config, ANSI code buffer and info
		/// arguments as DecodeBarcode, but binds a different native entry. The same buffer-capacity
		/// rule applies to code and maxNumCodechar.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcTeachDottedDataMatrix", CharSet = CharSet.Ansi)]
		public static extern Int16 TeachDottedDataMatrix( IntPtr image, Int32 plane, ref RectAoi rect, Int32 direction, IntPtr config, [MarshalAs( UnmanagedType.LPStr )] StringBuilder code, Int16 maxNumCodechar, ref Info info, Int16 sizeOfInfo );
		/// <summary>
		/// Sets the Code 128 options: the active flag, a minDigits..maxDigits range, then four
		/// flags. For example, a return of -2 maps to 0x80000002 and becomes an exception, while -3
		/// maps to 0, so ExceptionFromBarcodeError returns null and the warning goes unreported.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode128")]
		public static extern Int16 SetCode128( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the Code 128 options back in the order used by SetCode128.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode128")]
		public static extern void GetCode128( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Code 39 layout: the SetCode128 arguments with transmitStartStop and fullAscii placed
		/// before inverse, ten arguments including config.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode39")]
		public static extern Int16 SetCode39( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] bool fullAscii, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the nine Code 39 values back, in the order of SetCode39.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode39")]
		public static extern void GetCode39( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] out bool fullAscii, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Code 93 layout: SetCode39 without fullAscii, so transmitStartStop sits directly before
		/// inverse.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode93")]
		public static extern Int16 SetCode93( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the Code 93 options back in the order of SetCode93.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode93")]
		public static extern void GetCode93( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Codabar setter, with the same order as SetCode93. Its bools have no MarshalAs, but
		/// P/Invoke's default for bool is already a 4-byte BOOL, so they match the annotated
		/// setters. CharSet affects only string arguments, and this call has none.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodabar", CharSet = CharSet.Ansi)]
		public static extern Int16 SetCodabar( IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, bool quietzone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop, bool inverse );
		/// <summary>
		/// Reads the Codabar options back, here with explicit BOOL marshaling on each flag.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodabar")]
		public static extern void GetCodabar( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Sets five EAN-13 flags. This setter returns void, so it has no status to pass to
		/// ErrorHandling; the EAN-8, UPC-A and UPC-E setters below behave the same way.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetEAN13")]
		public static extern void SetEAN13( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool appendix2, [MarshalAs( UnmanagedType.Bool )] bool appendix5, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the five EAN-13 flags back in the same order.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetEAN13")]
		public static extern void GetEAN13( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool appendix2, [MarshalAs( UnmanagedType.Bool )] out bool appendix5, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// EAN-8 setter with the same five flags as SetEAN13 and no return value.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetEAN8")]
		public static extern void SetEAN8( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool appendix2, [MarshalAs( UnmanagedType.Bool )] bool appendix5, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the EAN-8 flags back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetEAN8")]
		public static extern void GetEAN8( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool appendix2, [MarshalAs( UnmanagedType.Bool )] out bool appendix5, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// UPC-A setter with the same five flags and no return value.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetUPCA")]
		public static extern void SetUPCA( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool appendix2, [MarshalAs( UnmanagedType.Bool )] bool appendix5, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the UPC-A flags back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetUPCA")]
		public static extern void GetUPCA( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool appendix2, [MarshalAs( UnmanagedType.Bool )] out bool appendix5, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// UPC-E setter with the same five flags and no return value.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetUPCE")]
		public static extern void SetUPCE( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool appendix2, [MarshalAs( UnmanagedType.Bool )] bool appendix5, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the UPC-E flags back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetUPCE")]
		public static extern void GetUPCE( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool appendix2, [MarshalAs( UnmanagedType.Bool )] out bool appendix5, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Interleaved 2 of 5 setter, with exactly the argument layout of SetCode128.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSet2of5Interleaved")]
		public static extern Int16 Set2of5Interleaved( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the interleaved 2 of 5 options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGet2of5Interleaved")]
		public static extern void Get2of5Interleaved( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Discrete 2 of 5 setter, with the same layout as Set2of5Interleaved.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSet2of5Discrete")]
		public static extern Int16 Set2of5Discrete( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the discrete 2 of 5 options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGet2of5Discrete")]
		public static extern void Get2of5Discrete( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Sets the options for this code: a minWords..maxWords range in place of digits, then
		/// quietZone, checksum, transmitChecksum, transmitStartStop, codeInterpretation and
		/// inverse.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetSonyCode")]
		public static extern Int16 SetSonyCode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minWords, Int16 maxWords, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool checksum, [MarshalAs( UnmanagedType.Bool )] bool transmitChecksum, [MarshalAs( UnmanagedType.Bool )] bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] bool codeInterpretation, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the same nine values back in the order of SetSonyCode.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetSonyCode")]
		public static extern void GetSonyCode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minWords, out Int16 maxWords, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool checksum, [MarshalAs( UnmanagedType.Bool )] out bool transmitChecksum, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] out bool codeInterpretation, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Pharmacode setter. Unlike the linear-code setters, runDirection, scaleFactor, quietzone,
		/// pixelReference and threshold are all Int16 numbers, and only active and inverse are
		/// flags.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetPharmacode")]
		public static extern Int16 SetPharmacode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 runDirection, Int16 minDigits, Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference, Int16 threshold, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the Pharmacode values back in the order of SetPharmacode.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetPharmacode")]
		public static extern void GetPharmacode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 runDirection, out Int16 minDigits, out Int16 maxDigits, out Int16 scaleFactor, out Int16 quietzone, out Int16 pixelReference, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Extended Pharmacode setter: every SetPharmacode argument, with tolerance and skew
		/// appended as Int16 values at the end.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetPharmacodeEx")]
		public static extern Int16 SetPharmacodeEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 runDirection, Int16 minDigits, Int16 maxDigits, Int16 scaleFactor, Int16 quietzone, Int16 pixelReference, Int16 threshold, [MarshalAs( UnmanagedType.Bool )] bool inverse, Int16 tolerance, Int16 skew );
		/// <summary>
		/// Reads the extended Pharmacode values back, tolerance and skew last.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetPharmacodeEx")]
		public static extern void GetPharmacodeEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 runDirection, out Int16 minDigits, out Int16 maxDigits, out Int16 scaleFactor, out Int16 quietzone, out Int16 pixelReference, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, out Int16 tolerance, out Int16 skew );
		/// <summary>
		/// Sets 2D code grading: the active flag, six per-measure flags, then the Int16 pair
		/// rMinRef and rMaxRef.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading")]
		public static extern Int16 SetCodeGrading( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool symbolContrast, [MarshalAs( UnmanagedType.Bool )] bool axialNonuniformity, [MarshalAs( UnmanagedType.Bool )] bool gridNonuniformity, [MarshalAs( UnmanagedType.Bool )] bool unusedErrorCorrection, [MarshalAs( UnmanagedType.Bool )] bool printGrowth, [MarshalAs( UnmanagedType.Bool )] bool angleOfDistortion, Int16 rMinRef, Int16 rMaxRef );
		/// <summary>
		/// Reads the grading flags and reference pair back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading")]
		public static extern void GetCodeGrading( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool symbolContrast, [MarshalAs( UnmanagedType.Bool )] out bool axialNonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool gridNonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool unusedErrorCorrection, [MarshalAs( UnmanagedType.Bool )] out bool printGrowth, [MarshalAs( UnmanagedType.Bool )] out bool angleOfDistortion, out Int16 rMinRef, out Int16 rMaxRef );
		/// <summary>
		/// Extended grading setter: it adds modulation, reflectance_margin and fixed_pattern_damage
		/// after angle_of_distortion, ahead of the two Int16 references.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGradingEx")]
		public static extern Int16 SetCodeGradingEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] bool print_growth, [MarshalAs( UnmanagedType.Bool )] bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] bool modulation, [MarshalAs( UnmanagedType.Bool )] bool reflectance_margin, [MarshalAs( UnmanagedType.Bool )] bool fixed_pattern_damage, Int16 r_min_ref, Int16 r_max_ref );
		/// <summary>
		/// Reads the extended grading values back in the same order.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGradingEx")]
		public static extern void GetCodeGradingEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] out bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] out bool print_growth, [MarshalAs( UnmanagedType.Bool )] out bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] out bool modulation, [MarshalAs( UnmanagedType.Bool )] out bool reflectance_margin, [MarshalAs( UnmanagedType.Bool )] out bool fixed_pattern_damage, out Int16 r_min_ref, out Int16 r_max_ref );
		/// <summary>
		/// RSS setter. Its bools use default BOOL marshaling; types and composite are Int16, and
		/// direction is Int32, as in DecodeBarcode.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetRSS")]
		public static extern Int16 SetRSS( IntPtr config, bool active, bool inverse, bool mirror, Int16 types, Int16 composite, Int32 direction );
		/// <summary>
		/// Reads the RSS options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetRSS")]
		public static extern void GetRSS( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, out Int16 types, out Int16 composite, out Int32 direction );
		/// <summary>
		/// Sets three Int16 readout values: numAngle, numStripe and range.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetReadout")]
		public static extern Int16 SetReadout( IntPtr config, Int16 numAngle, Int16 numStripe, Int16 range );
		/// <summary>
		/// Reads the three readout values back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetReadout")]
		public static extern void GetReadout( IntPtr config, out Int16 numAngle, out Int16 numStripe, out Int16 range );
		/// <summary>
		/// POSTNET setter, with an unsigned 16-bit levels value, an int direction, an Int16
		/// threshold and an Int16 quietzone. SetPlanet uses the identical layout.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetPostnet")]
		public static extern Int16 SetPostnet( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, UInt16 levels, int direction, Int16 threshold, [MarshalAs( UnmanagedType.Bool )] bool inverse, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, Int16 quietzone );
		/// <summary>
		/// Reads the POSTNET options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetPostnet")]
		public static extern void GetPostnet( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out UInt16 levels, out int direction, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, out Int16 quietzone );
		/// <summary>
		/// PLANET setter, with the same argument order and types as SetPostnet.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetPlanet")]
		public static extern Int16 SetPlanet( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, UInt16 levels, int direction, Int16 threshold, [MarshalAs( UnmanagedType.Bool )] bool inverse, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, Int16 quietzone );
		/// <summary>
		/// Reads the PLANET options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetPlanet")]
		public static extern void GetPlanet( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out UInt16 levels, out int direction, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, out Int16 quietzone );
		/// <summary>
		/// QR Code setter. After four general flags come two groups, M1ToM4 and 1To40, each made of
		/// an activation flag and an Int16 min..max version range.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCode")]
		public static extern Int16 SetQRCode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool inverse, [MarshalAs( UnmanagedType.Bool )] bool quietZone, [MarshalAs( UnmanagedType.Bool )] bool activeVersionM1ToM4, Int16 minOfVersionsM1ToM4, Int16 maxOfVersionsM1ToM4, [MarshalAs( UnmanagedType.Bool )] bool activeVersion1To40, Int16 minOfVersions1To40, Int16 maxOfVersions1To40 );
		/// <summary>
		/// Reads the QR Code options back, with both version groups in the same order.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCode")]
		public static extern void GetQRCode( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool activeVersionM1ToM4, out Int16 minOfVersionsM1ToM4, out Int16 maxOfVersionsM1ToM4, [MarshalAs( UnmanagedType.Bool )] out bool activeVersion1To40, out Int16 minOfVersions1To40, out Int16 maxOfVersions1To40 );
		/// <summary>
		/// MicroPDF417 setter; here direction is the second argument, ahead of the mirror, inverse
		/// and quietZone flags.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetMicroPDF417")]
		public static extern Int16 SetMicroPDF417( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, int direction, [MarshalAs( UnmanagedType.Bool )] bool mirror, [MarshalAs( UnmanagedType.Bool )] bool inverse, [MarshalAs( UnmanagedType.Bool )] bool quietZone );
		/// <summary>
		/// Reads the MicroPDF417 options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetMicroPDF417")]
		public static extern void GetMicroPDF417( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out int direction, [MarshalAs( UnmanagedType.Bool )] out bool mirror, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool quietZone );
		/// <summary>
		/// MSI Plessey setter. checkdigit is an Int16 value, not a flag, so it goes through without
		/// BOOL marshaling; Code 11 does the same.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetMSIPlessey")]
		public static extern Int16 SetMSIPlessey( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, Int16 checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the MSI Plessey options back, with checkdigit as Int16.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetMSIPlessey")]
		public static extern void GetMSIPlessey( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, out Int16 checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Code 32 setter, with five flags and no digit range; its bools use default BOOL
		/// marshaling.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode32")]
		public static extern Int16 SetCode32( IntPtr config, bool active, bool quietZone, bool transmitCheckdigit, bool transmitStartStop, bool inverse );
		/// <summary>
		/// Reads the five Code 32 flags back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode32")]
		public static extern void GetCode32( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Code 11 setter, with the same layout as SetMSIPlessey, including the Int16 checkdigit.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCode11")]
		public static extern Int16 SetCode11( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 minDigits, Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] bool quietZone, Int16 checkdigit, [MarshalAs( UnmanagedType.Bool )] bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] bool inverse );
		/// <summary>
		/// Reads the Code 11 options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCode11")]
		public static extern void GetCode11( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, [MarshalAs( UnmanagedType.Bool )] out bool quietZone, out Int16 checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool inverse );
		/// <summary>
		/// Sets the single code-position-check flag; the Int16 result is a NativeError status.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodePositionCheck")]
		public static extern Int16 SetCodePositionCheck( IntPtr config, bool active );
		/// <summary>
		/// Reads the code-position-check flag back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodePositionCheck")]
		public static extern void GetCodePositionCheck( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active );
		/// <summary>
		/// KIX setter: a digit range, then Int16 lsb and threshold, two flags and an Int16
		/// quietzone.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateKix")]
		public static extern Int16 SetFourStateKix( IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, Int16 lsb, Int16 threshold, bool inverse, bool mirror, Int16 quietzone );
		/// <summary>
		/// Reads the KIX options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateKix")]
		public static extern void GetFourStateKix( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, out Int16 lsb, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, out Int16 quietzone );
		/// <summary>
		/// Royal Mail setter. Its Int32 direction and Int16 threshold and quietzone sit among
		/// flags, and checkdigit, transmitCheckdigit and transmitStartStop come last.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateRoyalMail")]
		public static extern Int16 SetFourStateRoyalMail( IntPtr config, bool active, Int16 minDigits, Int16 maxDigits, Int32 direction, Int16 threshold, bool inverse, bool mirror, Int16 quietzone, bool checkdigit, bool transmitCheckdigit, bool transmitStartStop );
		/// <summary>
		/// Reads the Royal Mail options back in the order of SetFourStateRoyalMail.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateRoyalMail")]
		public static extern void GetFourStateRoyalMail( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 minDigits, out Int16 maxDigits, out Int32 direction, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, out Int16 quietzone, [MarshalAs( UnmanagedType.Bool )] out bool checkdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitCheckdigit, [MarshalAs( UnmanagedType.Bool )] out bool transmitStartStop );
		/// <summary>
		/// USPS setter: Int16 lsb, threshold and quietZone around the inverse and mirror flags.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateUSPS")]
		public static extern Int16 SetFourStateUSPS( IntPtr config, bool active, Int16 lsb, Int16 threshold, bool inverse, bool mirror, Int16 quietZone );
		/// <summary>
		/// Reads the USPS options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateUSPS")]
		public static extern void GetFourStateUSPS( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 lsb, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, out Int16 quietZone );
		/// <summary>
		/// Australian setter. fcc is unsigned 16-bit, and direction is Int32.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetFourStateAustralian")]
		public static extern Int16 SetFourStateAustralian( IntPtr config, bool active, UInt16 fcc, Int32 direction, Int16 threshold, bool inverse, bool mirror, Int16 quietZone );
		/// <summary>
		/// Reads the Australian options back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetFourStateAustralian")]
		public static extern void GetFourStateAustralian( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out UInt16 fcc, out Int32 direction, out Int16 threshold, [MarshalAs( UnmanagedType.Bool )] out bool inverse, [MarshalAs( UnmanagedType.Bool )] out bool mirror, out Int16 quietZone );
		/// <summary>
		/// Sets 1D grading: one flag and the Int16 reference pair.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading1D")]
		public static extern Int16 SetCodeGrading1D( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 rMinRef, Int16 rMaxRef );
		/// <summary>
		/// Reads the 1D grading values back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading1D")]
		public static extern void GetCodeGrading1D( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 rMinRef, out Int16 rMaxRef );
		/// <summary>
		/// Extended 1D grading: the SetCodeGrading1D arguments followed by seven per-measure grade
		/// flags.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetCodeGrading1DEx")]
		public static extern Int16 SetCodeGrading1DEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, Int16 rMinRef, Int16 rMaxRef, [MarshalAs( UnmanagedType.Bool )] bool grade_decode, [MarshalAs( UnmanagedType.Bool )] bool grade_reflectance_min, [MarshalAs( UnmanagedType.Bool )] bool grade_symbol_contrast, [MarshalAs( UnmanagedType.Bool )] bool grade_edge_contrast_min, [MarshalAs( UnmanagedType.Bool )] bool grade_modulation, [MarshalAs( UnmanagedType.Bool )] bool grade_defects, [MarshalAs( UnmanagedType.Bool )] bool grade_decodability );
		/// <summary>
		/// Reads the extended 1D grading values back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetCodeGrading1DEx")]
		public static extern void GetCodeGrading1DEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, out Int16 rMinRef, out Int16 rMaxRef, [MarshalAs( UnmanagedType.Bool )] out bool grade_decode, [MarshalAs( UnmanagedType.Bool )] out bool grade_reflectance_min, [MarshalAs( UnmanagedType.Bool )] out bool grade_symbol_contrast, [MarshalAs( UnmanagedType.Bool )] out bool grade_edge_contrast_min, [MarshalAs( UnmanagedType.Bool )] out bool grade_modulation, [MarshalAs( UnmanagedType.Bool )] out bool grade_defects, [MarshalAs( UnmanagedType.Bool )] out bool grade_decodability );
		/// <summary>
		/// QR grading setter: eleven flags, then r_min_ref and r_max_ref.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCodeGrading")]
		public static extern Int16 SetQRCodeGrading( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] bool modulation, [MarshalAs( UnmanagedType.Bool )] bool fixed_pattern_damage, [MarshalAs( UnmanagedType.Bool )] bool format_information, [MarshalAs( UnmanagedType.Bool )] bool version_information, [MarshalAs( UnmanagedType.Bool )] bool reduced_quiet_zone, Int16 r_min_ref, Int16 r_max_ref );
		/// <summary>
		/// Reads the QR grading values back.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCodeGrading")]
		public static extern void GetQRCodeGrading( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] out bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] out bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] out bool modulation, [MarshalAs( UnmanagedType.Bool )] out bool fixed_pattern_damage, [MarshalAs( UnmanagedType.Bool )] out bool format_information, [MarshalAs( UnmanagedType.Bool )] out bool version_information, [MarshalAs( UnmanagedType.Bool )] out bool reduced_quiet_zone, out Int16 r_min_ref, out Int16 r_max_ref );
		/// <summary>
		/// Extended QR grading: it adds reflectance_margin between modulation and
		/// fixed_pattern_damage, giving twelve flags before the reference pair.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcSetQRCodeGradingEx")]
		public static extern Int16 SetQRCodeGradingEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] bool active, [MarshalAs( UnmanagedType.Bool )] bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] bool modulation, [MarshalAs( UnmanagedType.Bool )] bool reflectance_margin, [MarshalAs( UnmanagedType.Bool )] bool fixed_pattern_damage, [MarshalAs( UnmanagedType.Bool )] bool format_information, [MarshalAs( UnmanagedType.Bool )] bool version_information, [MarshalAs( UnmanagedType.Bool )] bool reduced_quiet_zone, Int16 r_min_ref, Int16 r_max_ref );
		/// <summary>
		/// Reads the extended QR grading values back in the same order.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetQRCodeGradingEx")]
		public static extern void GetQRCodeGradingEx( IntPtr config, [MarshalAs( UnmanagedType.Bool )] out bool active, [MarshalAs( UnmanagedType.Bool )] out bool symbol_contrast, [MarshalAs( UnmanagedType.Bool )] out bool axial_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool grid_nonuniformity, [MarshalAs( UnmanagedType.Bool )] out bool unused_error_correction, [MarshalAs( UnmanagedType.Bool )] out bool angle_of_distortion, [MarshalAs( UnmanagedType.Bool )] out bool modulation, [MarshalAs( UnmanagedType.Bool )] out bool reflectance_margin, [MarshalAs( UnmanagedType.Bool )] out bool fixed_pattern_damage, [MarshalAs( UnmanagedType.Bool )] out bool format_information, [MarshalAs( UnmanagedType.Bool )] out bool version_information, [MarshalAs( UnmanagedType.Bool )] out bool reduced_quiet_zone, out Int16 r_min_ref, out Int16 r_max_ref );
		/// <summary>
		/// Copies the decoded content of the result that info describes into buffer, which holds
		/// info.ByteCount bytes. The result is a native error code, where 0 means success.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetContentBuffer")]
		public static extern Int16 GetContentBuffer( in Info info, [Out] Byte[] buffer );
		/// <summary>
		/// Gives one item of the result that info describes; item 106 is the name of the code type.
		/// intValue gets the item's length in characters (0 when info holds no code) and charValue
		/// the number of characters written into buffer, at most bufferSize - 1 plus the
		/// terminator; bufferSize 0 writes nothing. The result is 0 on success, otherwise a native
		/// error code.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetDecodeInfoFromResultEx", CharSet = CharSet.Ansi)]
		public static extern Int16 GetDecodeInfoFromResultEx( in Info info, Int32 item, out Int32 intValue, out Int32 charValue, Int32 bufferSize, String buffer );
		/// <summary>
		/// Same entry as above, filling buffer.
		/// </summary>
		[DllImport(BARCODELIB, EntryPoint = "CvcBcGetDecodeInfoFromResultEx", CharSet = CharSet.Ansi)]
		public static extern Int16 GetDecodeInfoFromResultEx( in Info info, Int32 item, out Int32 intValue, out Int32 charValue, Int32 bufferSize, [MarshalAs( UnmanagedType.LPStr )] StringBuilder buffer );
	}
}
