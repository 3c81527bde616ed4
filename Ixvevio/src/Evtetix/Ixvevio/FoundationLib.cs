/*
 * Declares the managed entry points into the native CVFoundation library through platform invoke,
 * so the rest of the assembly can run image conversion, arithmetic, filtering, transforms,
 * segmentation, blob analysis, 2D geometry, FFT and optical flow in native code. Images and native
 * objects never cross the boundary as data: they travel as opaque IntPtr handles, and pixel
 * values, coordinates and settings travel as plain scalars, structs or pinned arrays. Most entries
 * return an int and hand their results back through out parameters, while object constructors
 * return the new handle directly. Objects such as moments, blob analysers, optical flow trackers,
 * angles, vectors and lines follow a create, configure, execute or query pattern in which the same
 * handle is passed to each later call. The class holds no state of its own beyond the library
 * name, so ordering and lifetime rules live entirely in the callers and the native side.
 */
using System;
using System.Runtime.InteropServices;
using Ixvevio;

namespace Evtetix.Ixvevio
{
	/// <summary>
	/// The attribute tells .NET Framework code access security to skip the stack walk for unmanaged
	/// code permission on every call into these entry points; runtimes without code access security
	/// ignore it. The class is internal, so only this assembly can reach these raw entry points,
	/// and argument checks have to live in its callers.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static class FoundationLib
	{
		/// <summary>
		/// Every DllImport in the class names its module through this constant, so renaming the
		/// library needs only this line. The name carries no extension, and the runtime adds the
		/// platform's usual prefix or suffix when it probes. Binding is lazy: a missing library or
		/// entry point surfaces as an exception on the first call to that method, not when the
		/// class is loaded.
		/// </summary>
		public const string FOUNDATIONLIB = "CVFoundation";

		/// <summary>
		/// The call returns a raw base pointer and a pointer-sized line increment instead of
		/// copying pixels. Offsets built from these values should use 64-bit arithmetic, for
		/// example row * lineInc.ToInt64(), because an int product can overflow on large images. An
		/// IntPtr has no link to the lifetime of image, so code that reads through pBase must keep
		/// the image handle alive on its own.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AccessProxyLayer", CharSet = CharSet.Ansi)]
		public static extern int AccessProxyLayer(IntPtr image, int layer, out IntPtr pBase, out IntPtr lineInc);

		/// <summary>
		/// pMem and lineInc pass caller memory by address only. If that memory is a managed buffer,
		/// the caller has to pin it; nothing in this declaration keeps it pinned after the call
		/// returns. The delegate is marshalled to a native function pointer, and pPrivate crosses
		/// unchanged as an opaque pointer-sized value.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "BuildIXVEVIOShell", CharSet = CharSet.Ansi)]
		public static extern int BuildIXVEVIOShell(int imageType, IntPtr pMem, IntPtr lineInc, int width, int height, global::Ixvevio.Image.PFFINALRELEASE releaseCallback, IntPtr pPrivate, out IntPtr imageOut);

		/// <summary>
		/// All five results come back through out parameters. The two out bool values use the
		/// default 4-byte Win32 BOOL marshalling, so the native side writes a full int and any
		/// nonzero value reads as true.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetProxyParameters", CharSet = CharSet.Ansi)]
		public static extern int GetProxyParameters(IntPtr image, out int imageType, out int numLayers, out bool isAttached, out bool isBottomUp);

		/// <summary>
		/// creationFlags crosses as a bare int with no managed enum guarding it, so any value the
		/// caller builds reaches the native side unchanged.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ProvideProxyAccess", CharSet = CharSet.Ansi)]
		public static extern int ProvideProxyAccess(IntPtr imageIn, int creationFlags, out IntPtr imageOut);

		/// <summary>
		/// x and y are passed by reference, so the native side reads the point and can overwrite it
		/// in place. A caller that still needs the original coordinates must copy them before the
		/// call.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyInverseNLTransform", CharSet = CharSet.Ansi)]
		public static extern int ApplyInverseNLTransform(IntPtr transformation, ref double x, ref double y);

		/// <summary>
		/// This is the forward counterpart of the entry above and has the same in-place contract on
		/// x and y. Running one direction and then the other on the same two variables is how a
		/// round trip can be checked.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyNLTransform", CharSet = CharSet.Ansi)]
		public static extern int ApplyNLTransform(IntPtr transformation, ref double x, ref double y);

		/// <summary>
		/// The list handle is the only data argument and nothing is returned through out, so any
		/// transformed coordinates can appear only inside the list object itself. The same holds
		/// for the inverse variant that follows.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyNLTransformPixelList", CharSet = CharSet.Ansi)]
		public static extern int ApplyNLTransformPixelList(IntPtr transformation, IntPtr list);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyInverseNLTransformPixelList", CharSet = CharSet.Ansi)]
		public static extern int ApplyInverseNLTransformPixelList(IntPtr transformation, IntPtr list);

		/// <summary>
		/// The target size and the two offsets are four plain ints with no managed checks, so a
		/// zero or negative size reaches the native side unchanged. The new image comes back
		/// through imageOut as a separate handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateInverseNLTransformedImage", CharSet = CharSet.Ansi)]
		public static extern int CreateInverseNLTransformedImage(IntPtr image, IntPtr transformation,
			int targetWidth, int targetHeight, int xTargetOffset, int yTargetOffset, out IntPtr imageOut);

		/// <summary>
		/// The progress callback has the same lifetime rule as the release callback of
		/// BuildIXVEVIOShell: the delegate must stay referenced until the native call can no longer
		/// invoke it. A delegate created inline in the call expression is only safe if the native
		/// side calls it solely during this call.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateNLTransform", CharSet = CharSet.Ansi)]
		public static extern int CreateNLTransform(IntPtr originalPixels, IntPtr transformedPixels,
			int order, global::Ixvevio.Image.TFProgress callback, IntPtr pPrivate, out IntPtr transformation, out double quality);

		/// <summary>
		/// The parameters match CreateInverseNLTransformedImage in type and order, so switching
		/// direction only means switching the entry point. The transformation handle can come from
		/// CreateNLTransform or LoadNLTransformFile, which both hand one out.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateNLTransformedImage", CharSet = CharSet.Ansi)]
		public static extern int CreateNLTransformedImage(IntPtr image, IntPtr transformation,
			int targetWidth, int targetHeight, int xTargetOffset, int yTargetOffset, out IntPtr imageOut);

		/// <summary>
		/// No CharSet is given because there are no string or char arguments. The bool return is
		/// marshalled as a 4-byte BOOL, so a nonzero native int reads as true.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsNLTransform")]
		public static extern bool IsNLTransform(IntPtr transformation);

		/// <summary>
		/// Unlike most entries here, the answer is the return value itself, so there is no separate
		/// status to inspect. The same holds for NLTransformOrder below.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "NLTransformNumCoefficients")]
		public static extern int NLTransformNumCoefficients(IntPtr transformation);

		[DllImport(FOUNDATIONLIB, EntryPoint = "NLTransformOrder")]
		public static extern int NLTransformOrder(IntPtr Transformation);

		/// <summary>
		/// Each array is marshalled as a pointer to its first element with no length. A double[] is
		/// blittable, so the runtime pins it and anything the native side writes lands directly in
		/// the managed array even without an Out attribute. Every array therefore has to be at
		/// least as long as the native side writes. The bool return uses the 4-byte BOOL
		/// convention, not an int status.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "NLTransformCoefficients")]
		public static extern bool NLTransformCoefficients(IntPtr transformation,
			[MarshalAs(UnmanagedType.LPArray)] double[] coeffsTransX,
			[MarshalAs(UnmanagedType.LPArray)] double[] coeffsTransY,
			[MarshalAs(UnmanagedType.LPArray)] double[] coeffsInvTransX,
			[MarshalAs(UnmanagedType.LPArray)] double[] coeffsInvTransY);

		/// <summary>
		/// The managed name drops the W suffix that the entry point keeps. CharSet.Unicode marshals
		/// fileName as a null-terminated UTF-16 string, which is what a wide-character entry
		/// expects. Success comes back as a BOOL, and the transformation arrives through the out
		/// handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "LoadNLTransformFileW", CharSet = CharSet.Unicode)]
		public static extern bool LoadNLTransformFile(string fileName, out System.IntPtr transformation);

		/// <summary>
		/// This is the write side of LoadNLTransformFile and uses the same UTF-16 string
		/// marshalling. A handle written here can be read back through the load entry.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "WriteNLTransformFileW", CharSet = CharSet.Unicode)]
		public static extern bool WriteNLTransformFile(IntPtr transformation, string fileName);

		/// <summary>
		/// The pixel size is given directly as width and height. style and contrast are bare ints,
		/// and the same style and contrast parameters appear again in GetCalibrationLists.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCalibrationPattern", CharSet = CharSet.Ansi)]
		public static extern int CreateCalibrationPattern(int width, int height, int numColumns, int numRows, int style, int contrast, out IntPtr imgOut);

		/// <summary>
		/// No pixel width or height is passed here, so the native side has to derive the image size
		/// from the paper format, dpi and landscape. The borders are doubles, and landscape crosses
		/// as a 4-byte BOOL.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCalibrationPatternA4", CharSet = CharSet.Ansi)]
		public static extern int CreateCalibrationPatternA4(int numColumns, int numRows, double borderH, double borderV, int dpi, bool landscape, int style, int contrast, out IntPtr imgOut);

		/// <summary>
		/// The parameter list is identical to CreateCalibrationPatternA4, so only the entry point,
		/// and with it the paper format, differs.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCalibrationPatternLetter", CharSet = CharSet.Ansi)]
		public static extern int CreateCalibrationPatternLetter(int numColumns, int numRows, double borderH, double borderV, int dpi, bool landscape, int style, int contrast, out IntPtr imgOut);

		/// <summary>
		/// aoi is a TArea struct passed by value, so its managed field layout must match the native
		/// struct exactly. The two list handles that come back have the same names and types as the
		/// first two parameters of CreateNLTransform. That lets a calibration image be turned into
		/// point lists and then into a transformation.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetCalibrationLists", CharSet = CharSet.Ansi)]
		public static extern int GetCalibrationLists(IntPtr img, int index, int style, int contrast, global::Ixvevio.Image.TArea aoi, int gridSpacing, int minContrast, double maxRatio, out IntPtr originalPixels, out IntPtr transformedPixels);

		/// <summary>
		/// The ConvertTo entries and the ScaleTo entries below all take just an input handle and
		/// return a new one. ScaleTo32BPPFloat is the only one that adds an explicit value range.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertTo8BPPUnsigned", CharSet = CharSet.Ansi)]
		public static extern int ConvertTo8BPPUnsigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertTo16BPPUnsigned", CharSet = CharSet.Ansi)]
		public static extern int ConvertTo16BPPUnsigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertTo16BPPSigned", CharSet = CharSet.Ansi)]
		public static extern int ConvertTo16BPPSigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertTo32BPPSigned", CharSet = CharSet.Ansi)]
		public static extern int ConvertTo32BPPSigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertTo32BPPFloat", CharSet = CharSet.Ansi)]
		public static extern int ConvertTo32BPPFloat(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ScaleTo8BPPUnsigned", CharSet = CharSet.Ansi)]
		public static extern int ScaleTo8BPPUnsigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ScaleTo16BPPUnsigned", CharSet = CharSet.Ansi)]
		public static extern int ScaleTo16BPPUnsigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ScaleTo16BPPSigned", CharSet = CharSet.Ansi)]
		public static extern int ScaleTo16BPPSigned(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ScaleTo32BPPSigned", CharSet = CharSet.Ansi)]
		public static extern int ScaleTo32BPPSigned(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// minVal and maxVal come after the out parameter, unlike the rest of the class where out
		/// comes last. Positional calls must keep this order.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ScaleTo32BPPFloat", CharSet = CharSet.Ansi)]
		public static extern int ScaleTo32BPPFloat(IntPtr imageIn, out IntPtr imageOut, double minVal, double maxVal);

		/// <summary>
		/// No output handle exists here, so the values are written into imageIn itself. valuesIn is
		/// pinned and passed as a bare pointer, so it has to hold as many entries as the native
		/// side reads, and the rectangle edges cross as four plain ints.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "InitializeImageRect", CharSet = CharSet.Ansi)]
		public static extern int InitializeImageRect(IntPtr imageIn, int left, int top, int right, int bottom, [MarshalAs(UnmanagedType.LPArray)] double[] valuesIn);

		/// <summary>
		/// order is marshalled as a pointer to its first int with no length. The array must
		/// therefore carry as many entries as the native side reads.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SwapRGBChannels", CharSet = CharSet.Ansi)]
		public static extern int SwapRGBChannels(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] int[] order, out IntPtr imageOut);

		/// <summary>
		/// Both noise entries take the seed as an explicit int argument. The caller chooses which
		/// seed each call uses.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AddUniformNoise", CharSet = CharSet.Ansi)]
		public static extern int AddUniformNoise(IntPtr imageIn, double lowest, double highest, int seed, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "AddGaussNoise", CharSet = CharSet.Ansi)]
		public static extern int AddGaussNoise(IntPtr imageIn, double mean, double stdDev, int seed, out IntPtr imagOut);

		/// <summary>
		/// The image is created from scratch with no input handle. bitsPerPixel, signed and asFloat
		/// are passed separately, so combinations the native side rejects are not filtered out
		/// here.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateFilterTestImage", CharSet = CharSet.Ansi)]
		public static extern int CreateFilterTestImage(int width, int height, int dimension, int bitsPerPixel, bool signed, bool asFloat, out IntPtr imageOut);

		/// <summary>
		/// offset and slope are doubles, and the two axis flags are independent 4-byte BOOLs, so
		/// both, either or neither can be set in one call.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateGreyRamp", CharSet = CharSet.Ansi)]
		public static extern int CreateGreyRamp(int width, int height, int dimension, int bitsPerPixel, bool signed, bool isFloat, double offset, double slope, bool axisHorizontal, bool axisVertical, out IntPtr imageOut);

		/// <summary>
		/// scaleResults is a 4-byte BOOL, and it reappears on MultiplyImages, AddConstant,
		/// MultiplyConstant, SquareImage and SquareRootImage. The subtract, divide and bitwise
		/// entries do not take it.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AddImages", CharSet = CharSet.Ansi)]
		public static extern int AddImages(IntPtr imageIn1, IntPtr imageIn2, bool scaleResults, out IntPtr imageOut);

		/// <summary>
		/// values is a pinned double array with no length. It must hold as many entries as the
		/// native side reads for this image, and the same rule applies to every constant-array
		/// entry below.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AddConstant", CharSet = CharSet.Ansi)]
		public static extern int AddConstant(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, bool scaleResults, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyImages", CharSet = CharSet.Ansi)]
		public static extern int MultiplyImages(IntPtr imageIn1, IntPtr imageIn2, bool scaleResults, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyConstant", CharSet = CharSet.Ansi)]
		public static extern int MultiplyConstant(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, bool scaleResults, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractImages", CharSet = CharSet.Ansi)]
		public static extern int SubtractImages(IntPtr imageIn1, IntPtr imageIn2, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractConstant", CharSet = CharSet.Ansi)]
		public static extern int SubtractConstant(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		/// <summary>
		/// Unlike DivideConstant, the image division takes an int upShift in place of a scale flag.
		/// The value crosses unchecked.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "DivideImages", CharSet = CharSet.Ansi)]
		public static extern int DivideImages(IntPtr imageIn1, IntPtr imageIn2, int upShift, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "DivideConstant", CharSet = CharSet.Ansi)]
		public static extern int DivideConstant(IntPtr imaegIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "AbsoluteImage", CharSet = CharSet.Ansi)]
		public static extern int AbsoluteImage(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractImagesAbsolute", CharSet = CharSet.Ansi)]
		public static extern int SubtractImagesAbsolute(IntPtr imageIn1, IntPtr imageIn2, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractConstantAbsolute", CharSet = CharSet.Ansi)]
		public static extern int SubtractConstantAbsolute(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SquareImage", CharSet = CharSet.Ansi)]
		public static extern int SquareImage(IntPtr imageIn, bool scaleResults, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SquareRootImage", CharSet = CharSet.Ansi)]
		public static extern int SquareRootImage(IntPtr imageIn, bool scaleResults, out IntPtr imageOut);

		/// <summary>
		/// The bitwise entries take two image handles, or one handle plus an int array. There is no
		/// scale flag on any of them.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AndImages", CharSet = CharSet.Ansi)]
		public static extern int AndImages(IntPtr imageIn1, IntPtr imageIn2, out IntPtr imageOut);

		/// <summary>
		/// Values lacks the MarshalAs attribute that OrConstant and XorConstant carry. A
		/// one-dimensional int[] parameter is still marshalled as a C-style array by default, so
		/// the native side receives the same pointer either way.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AndConstant", CharSet = CharSet.Ansi)]
		public static extern int AndConstant(IntPtr imageIn, int[] Values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "NegateImage", CharSet = CharSet.Ansi)]
		public static extern int NegateImage(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OrImages", CharSet = CharSet.Ansi)]
		public static extern int OrImages(IntPtr imageIn1, IntPtr imageIn2, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OrConstant", CharSet = CharSet.Ansi)]
		public static extern int OrConstant(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] int[] values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "XorImages", CharSet = CharSet.Ansi)]
		public static extern int XorImages(IntPtr imageIn1, IntPtr imageIn2, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "XorConstant", CharSet = CharSet.Ansi)]
		public static extern int XorConstant(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] int[] values, out IntPtr imageOut);

		/// <summary>
		/// The shift amounts arrive as an int array with no length, so it must cover every entry
		/// the native side reads. DownShift below has the same shape.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "UpShift", CharSet = CharSet.Ansi)]
		public static extern int UpShift(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] int[] values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "DownShift", CharSet = CharSet.Ansi)]
		public static extern int DownShift(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] int[] values, out IntPtr imageOut);

		/// <summary>
		/// The colour conversions come in forward and back pairs that each take one handle and
		/// return a new one. Apart from ConvertRGBToLab, none of them take an option.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToYUV", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToYUV(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertYUVToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertYUVToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToYCbCr", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToYCbCr(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertYCbCrToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertYCbCrToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToXYZ", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToXYZ(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertXYZToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertXYZToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToLUV", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToLUV(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertLUVToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertLUVToRGB(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// UseLab16 is a 4-byte BOOL chosen on the forward path only. ConvertLabToRGB takes no such
		/// flag, so the inverse has to work from the image it is given.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToLab", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToLab(IntPtr imageIn, bool UseLab16, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertLabToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertLabToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToYCC", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToYCC(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertYCCToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertYCCToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToHLS", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToHLS(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertHLSToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertHLSToRGB(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToHSV", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToHSV(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertHSVToRGB", CharSet = CharSet.Ansi)]
		public static extern int ConvertHSVToRGB(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// This entry takes no weights, while ConvertRGBToGrayScale below takes one double
		/// coefficient each for red, green and blue.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToGrayScaleStandard", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToGrayScaleStandard(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ConvertRGBToGrayScale", CharSet = CharSet.Ansi)]
		public static extern int ConvertRGBToGrayScale(IntPtr imageIn, double coeffRed, double coeffGreen, double coeffBlue, out IntPtr imageOut);

		/// <summary>
		/// Twelve coefficients are passed by value in row order a11 to a14, a21 to a24 and a31 to
		/// a34. Swapping any two names at the call site silently changes the matrix.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyColorTwistMatrix", CharSet = CharSet.Ansi)]
		public static extern int ApplyColorTwistMatrix(IntPtr imageIn, double a11, double a12, double a13, double a14, double a21, double a22, double a23, double a24, double a31, double a32, double a33, double a34, out IntPtr imageOut);

		/// <summary>
		/// Forward and inverse gamma correction take no parameters, so whatever curve they apply is
		/// fixed on the native side.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyForwardGammaCorrection", CharSet = CharSet.Ansi)]
		public static extern int ApplyForwardGammaCorrection(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyInverseGammaCorrection", CharSet = CharSet.Ansi)]
		public static extern int ApplyInverseGammaCorrection(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// numLevels is the only length that travels with the two pinned arrays, so levels and
		/// values each need at least numLevels entries. For example, numLevels 3 with levels {0,
		/// 128, 255} calls for at least three values.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyLUTGeneric", CharSet = CharSet.Ansi)]
		public static extern int ApplyLUTGeneric(IntPtr imageIn, int index, int numLevels, [MarshalAs(UnmanagedType.LPArray)] double[] levels, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		/// <summary>
		/// ApplyLUTLinear and ApplyLUTCubic share the signature of ApplyLUTGeneric, so the same
		/// array length rule applies to them.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyLUTLinear", CharSet = CharSet.Ansi)]
		public static extern int ApplyLUTLinear(IntPtr imageIn, int index, int numLevels, [MarshalAs(UnmanagedType.LPArray)] double[] levels, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyLUTCubic", CharSet = CharSet.Ansi)]
		public static extern int ApplyLUTCubic(IntPtr imageIn, int index, int numLevels, [MarshalAs(UnmanagedType.LPArray)] double[] levels, [MarshalAs(UnmanagedType.LPArray)] double[] values, out IntPtr imageOut);

		/// <summary>
		/// Unlike the other LUT entries, no level count is passed, so Values must be as long as the
		/// native side reads.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ApplyLUT8Bit", CharSet = CharSet.Ansi)]
		public static extern int ApplyLUT8Bit(IntPtr imageIn, int index, [MarshalAs(UnmanagedType.LPArray)] int[] Values, out IntPtr imageOut);

		/// <summary>
		/// The plain form takes an int threshold and no norm. The Ex form adds norm and widens the
		/// threshold to double.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateDynamicThresholdImage", CharSet = CharSet.Ansi)]
		public static extern int CreateDynamicThresholdImage(IntPtr imageIn, int windowSize, int threshold, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateDynamicThresholdImageEx", CharSet = CharSet.Ansi)]
		public static extern int CreateDynamicThresholdImageEx(IntPtr imageIn, int norm, int windowSize, double threshold, out IntPtr imageOut);

		/// <summary>
		/// The threshold comes from a second image handle, and comparison is a bare int selecting
		/// the test.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateImageThresholdImage", CharSet = CharSet.Ansi)]
		public static extern int CreateImageThresholdImage(IntPtr imageIn, IntPtr imageThreshold, int comparison, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateConstantThresholdImage", CharSet = CharSet.Ansi)]
		public static extern int CreateConstantThresholdImage(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] values, int comparison, out IntPtr imageOut);

		/// <summary>
		/// thresholds and values are two separate pinned double arrays without lengths, so both
		/// must match what the native side reads for the image.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateTransparentThresholdImage", CharSet = CharSet.Ansi)]
		public static extern int CreateTransparentThresholdImage(IntPtr imageIn, [MarshalAs(UnmanagedType.LPArray)] double[] thresholds, [MarshalAs(UnmanagedType.LPArray)] double[] values, int comparison, out IntPtr imgOut);

		/// <summary>
		/// All seven morphology entries share this shape: a mask type, a mask size and offset, and
		/// a customMask handle, with the result in imageOut. Code that builds masks can be reused
		/// across them.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ErodeImage", CharSet = CharSet.Ansi)]
		public static extern int ErodeImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "DilateImage", CharSet = CharSet.Ansi)]
		public static extern int DilateImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OpeningImage", CharSet = CharSet.Ansi)]
		public static extern int OpeningImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ClosingImage", CharSet = CharSet.Ansi)]
		public static extern int ClosingImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "TophatImage", CharSet = CharSet.Ansi)]
		public static extern int TophatImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "BlackhatImage", CharSet = CharSet.Ansi)]
		public static extern int BlackhatImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "MorphologicalGradientImage", CharSet = CharSet.Ansi)]
		public static extern int MorphologicalGradientImage(IntPtr imageIn, int maskType, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, IntPtr customMask, out IntPtr imageOut);

		/// <summary>
		/// The box filters drop maskType and customMask and keep only the mask size and offset, so
		/// their mask is a plain rectangle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterBoxMean", CharSet = CharSet.Ansi)]
		public static extern int FilterBoxMean(IntPtr imageIn, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterBoxMin", CharSet = CharSet.Ansi)]
		public static extern int FilterBoxMin(IntPtr imageIn, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterBoxMax", CharSet = CharSet.Ansi)]
		public static extern int FilterBoxMax(IntPtr imageIn, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterBoxMedian", CharSet = CharSet.Ansi)]
		public static extern int FilterBoxMedian(IntPtr imageIn, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, out IntPtr imageOut);

		/// <summary>
		/// Only a maskType int is passed here, so the mask size is chosen on the native side.
		/// FilterBoxMedianCross has the same shape.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterMedianColor", CharSet = CharSet.Ansi)]
		public static extern int FilterMedianColor(IntPtr imageIn, int maskType, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterBoxMedianCross", CharSet = CharSet.Ansi)]
		public static extern int FilterBoxMedianCross(IntPtr imageIn, int maskType, out IntPtr imageOut);

		/// <summary>
		/// The kernel length is not passed. The size information is kernelWidth and kernelHeight,
		/// so a 3 by 3 kernel calls for 9 values in kernelValues.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterUserLinear", CharSet = CharSet.Ansi)]
		public static extern int FilterUserLinear(IntPtr imageIn, int kernelWidth, int kernelHeight, int kernelOffsetX, int kernelOffsetY, [MarshalAs(UnmanagedType.LPArray)] double[] kernelValues, out IntPtr imageOut);

		/// <summary>
		/// noiseThreshold is the only double among the mask size and offset ints.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterWiener", CharSet = CharSet.Ansi)]
		public static extern int FilterWiener(IntPtr imageIn, int maskWidth, int maskHeight, int maskOffsetX, int maskOffsetY, double noiseThreshold, out IntPtr imageOut);

		/// <summary>
		/// Prewitt and Scharr take no size argument, while the Sobel entries below add an int
		/// maskSize.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterPrewittHorizontal", CharSet = CharSet.Ansi)]
		public static extern int FilterPrewittHorizontal(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterPrewittVertical", CharSet = CharSet.Ansi)]
		public static extern int FilterPrewittVertical(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterScharrHorizontal", CharSet = CharSet.Ansi)]
		public static extern int FilterScharrHorizontal(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterScharrVertical", CharSet = CharSet.Ansi)]
		public static extern int FilterScharrVertical(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSobelHorizontal", CharSet = CharSet.Ansi)]
		public static extern int FilterSobelHorizontal(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSobelVertical", CharSet = CharSet.Ansi)]
		public static extern int FilterSobelVertical(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSobelHorizontal2ndOrder", CharSet = CharSet.Ansi)]
		public static extern int FilterSobelHorizontal2ndOrder(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSobelVertical2ndOrder", CharSet = CharSet.Ansi)]
		public static extern int FilterSobelVertical2ndOrder(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSobelCross", CharSet = CharSet.Ansi)]
		public static extern int FilterSobelCross(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		/// <summary>
		/// Both Roberts entries take only an input handle and return a new one, with no size or
		/// direction argument.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterRobertsDown", CharSet = CharSet.Ansi)]
		public static extern int FilterRobertsDown(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterRobertsUp", CharSet = CharSet.Ansi)]
		public static extern int FilterRobertsUp(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// The managed method is named FilterLaplace but binds to the native entry FilterLaplace2.
		/// Searches by native name must use the EntryPoint string.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterLaplace2", CharSet = CharSet.Ansi)]
		public static extern int FilterLaplace(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterGauss", CharSet = CharSet.Ansi)]
		public static extern int FilterGauss(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterHiPass", CharSet = CharSet.Ansi)]
		public static extern int FilterHiPass(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterLoPass", CharSet = CharSet.Ansi)]
		public static extern int FilterLoPass(IntPtr imageIn, int maskSize, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterSharpening", CharSet = CharSet.Ansi)]
		public static extern int FilterSharpening(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// index, filtering and both thresholds are ints, with thresholdLower given before
		/// thresholdUpper. Positional calls must keep that order.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FilterCanny", CharSet = CharSet.Ansi)]
		public static extern int FilterCanny(IntPtr imageIn, int index, int filtering, int thresholdLower, int thresholdUpper, out IntPtr imageOut);

		/// <summary>
		/// The moment entries are declared without CharSet because none of them pass strings.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsImageMoments")]
		public static extern bool IsImageMoments(IntPtr moments);

		/// <summary>
		/// The handle is returned directly instead of through an out parameter. It is the object
		/// that CalculateMoments and the moment getters below receive.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateImageMoments")]
		public static extern IntPtr CreateImageMoments(int calcMode);

		/// <summary>
		/// moments is an input handle, not an out parameter. The result is stored in the existing
		/// object created by CreateImageMoments, not in a new one.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateMoments")]
		public static extern int CalculateMoments(IntPtr imageIn, int index, int left, int top, int right, int bottom, IntPtr moments);

		/// <summary>
		/// The orders and offsets are ints, and normalized is a 4-byte BOOL. The value comes back
		/// through the out double.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetSpatialImageMoment")]
		public static extern int GetSpatialImageMoment(IntPtr moments, int xOrder, int yOrder, int offsetX, int offsetY, bool normalized, out double moment);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetCentralImageMoment")]
		public static extern int GetCentralImageMoment(IntPtr moments, int xOrder, int yOrder, bool normalized, out double moment);

		/// <summary>
		/// All seven values come back in one call through separate out doubles, m1 to m7.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetHuImageMoments")]
		public static extern int GetHuImageMoments(IntPtr moments, out double m1, out double m2, out double m3, out double m4, out double m5, out double m6, out double m7);

		/// <summary>
		/// The three norm entries share one shape, a plane index, a rectangle given as left, top,
		/// right, bottom and a normalize flag, so they can be swapped freely.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ImageNormLInf", CharSet = CharSet.Ansi)]
		public static extern int ImageNormLInf(IntPtr imageIn, int index, int left, int top, int right, int bottom, bool normalize, out double value);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ImageNormL1", CharSet = CharSet.Ansi)]
		public static extern int ImageNormL1(IntPtr imageIn, int index, int left, int top, int right, int bottom, bool normalize, out double value);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ImageNormL2", CharSet = CharSet.Ansi)]
		public static extern int ImageNormL2(IntPtr imageIn, int index, int left, int top, int right, int bottom, bool normalize, out double value);

		/// <summary>
		/// Each image carries its own index, so planes from two different images can be compared.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "WangImageQuality", CharSet = CharSet.Ansi)]
		public static extern int WangImageQuality(IntPtr imageIn1, int index1, IntPtr imageIn2, int index2, out double value);

		/// <summary>
		/// The three template entries share the same argument list and each returns an accumulator
		/// handle. Swapping which measure is computed only means swapping the entry point.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateSumOfSquareDistances", CharSet = CharSet.Ansi)]
		public static extern int CalculateSumOfSquareDistances(IntPtr imageIn, int indexIn, IntPtr template, int indexTemplate, int left, int top, int right, int bottom, out IntPtr accumulator);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateCrossCorrelations", CharSet = CharSet.Ansi)]
		public static extern int CalculateCrossCorrelations(IntPtr imageIn, int indexIn, IntPtr template, int indexTemplate, int left, int top, int right, int bottom, out IntPtr accumulator);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateCorrelationCoefficients", CharSet = CharSet.Ansi)]
		public static extern int CalculateCorrelationCoefficients(IntPtr imageIn, int indexIn, IntPtr template, int indexTemplate, int left, int top, int right, int bottom, out IntPtr accumulator);

		/// <summary>
		/// Beyond the template search inputs, threshold is a double, while locality, subPixMode and
		/// subPixRadius are ints. Results come back as a single handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FindCorrelationMatches", CharSet = CharSet.Ansi)]
		public static extern int FindCorrelationMatches(IntPtr img, int planeImg, IntPtr tpl, int planeTpl, int left, int top, int right, int bottom, double threshold, int locality, int subPixMode, int subPixRadius, out IntPtr results);

		/// <summary>
		/// The geometric transforms pass interpolation as a bare int, and the same parameter recurs
		/// in ResizeImage, ShearImage, PerspectiveTransformImage, MatrixTransformImage and
		/// AreaSubImage.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "RotateImage", CharSet = CharSet.Ansi)]
		public static extern int RotateImage(IntPtr imageIn, double angle, int interpolation, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ResizeImage", CharSet = CharSet.Ansi)]
		public static extern int ResizeImage(IntPtr imageIn, int targetWidth, int targetHeight, int interpolation, out IntPtr imageOut);

		/// <summary>
		/// mirrorX and mirrorY are independent 4-byte BOOLs, so one call can flip either or both
		/// axes.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "MirrorImage", CharSet = CharSet.Ansi)]
		public static extern int MirrorImage(IntPtr imageIn, bool mirrorX, bool mirrorY, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "ShearImage", CharSet = CharSet.Ansi)]
		public static extern int ShearImage(IntPtr imageIn, double shearX, double shearY, int interpolation, out IntPtr imageOut);

		/// <summary>
		/// The nine doubles are in the same c00 to c22 order that CalcPerspectiveTransformation
		/// returns. Its outputs can be passed straight through, along with the destination size and
		/// offset.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "PerspectiveTransformImage", CharSet = CharSet.Ansi)]
		public static extern int PerspectiveTransformImage(IntPtr imageIn, int dstWidth, int dstHeight, int dstXOffset, int dstYOffset,
			double c00, double c01, double c02, double c10, double c11, double c12, double c20, double c21, double c22, int interpolation, out IntPtr imageOut);

		/// <summary>
		/// The destination rectangle is four ints, and the source quadrilateral is four points
		/// given as x, y pairs numbered 0 to 3. The nine out doubles feed
		/// PerspectiveTransformImage.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalcPerspectiveTransformation", CharSet = CharSet.Ansi)]
		public static extern int CalcPerspectiveTransformation(int dstLeft, int dstTop, int dstRight, int dstBottom,
			double srcX0, double srcY0, double srcX1, double srcY1, double srcX2, double srcY2, double srcX3, double srcY3,
			out double c00, out double c01, out double c02, out double c10, out double c11, out double c12, out double c20, out double c21, out double c22);

		/// <summary>
		/// This is the same as CalcPerspectiveTransformation except that the destination rectangle
		/// is given in doubles, which allows sub-pixel edges.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalcPerspectiveTransformationEx", CharSet = CharSet.Ansi)]
		public static extern int CalcPerspectiveTransformationEx(double dstLeft, double dstTop, double dstRight, double dstBottom,
			double srcX0, double srcY0, double srcX1, double srcY1, double srcX2, double srcY2, double srcX3, double srcY3,
			out double c00, out double c01, out double c02, out double c10, out double c11, out double c12, out double c20, out double c21, out double c22);

		/// <summary>
		/// TMatrix is passed by value, so its managed layout must match the native struct field for
		/// field.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "MatrixTransformImage", CharSet = CharSet.Ansi)]
		public static extern int MatrixTransformImage(IntPtr imageIn, global::Ixvevio.Image.TMatrix matrix, int interpolation, out IntPtr imageOut);

		/// <summary>
		/// TArea is passed by value here, as in GetCalibrationLists, so both depend on the same
		/// layout agreement.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AreaSubImage", CharSet = CharSet.Ansi)]
		public static extern int AreaSubImage(IntPtr imageIn, global::Ixvevio.Image.TArea Area, int interpolation, out IntPtr imageOut);

		/// <summary>
		/// numLabels and the labelled image come back together through out parameters. minLabel and
		/// maxLabel cross as plain ints.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "LabelMarker", CharSet = CharSet.Ansi)]
		public static extern int LabelMarker(IntPtr imageIn, int minLabel, int maxLabel, int norm, out int numLabels, out IntPtr imageLabelled);

		/// <summary>
		/// imgMarker is an input handle, not an out parameter, so the caller supplies a marker
		/// image. The segmented image comes back through imgOut.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SegmentWatershed", CharSet = CharSet.Ansi)]
		public static extern int SegmentWatershed(IntPtr imageIn, int norm, int segmentation, int border, IntPtr imgMarker, int threshold, out IntPtr imgOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SegmentGradient", CharSet = CharSet.Ansi)]
		public static extern int SegmentGradient(IntPtr imageIn, int norm, int border, IntPtr imgMarker, int threshold, out IntPtr imgOut);

		/// <summary>
		/// Six separate image handles come back from one call: two for values and four for the
		/// vector x and y components.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "LocalEigenValuesAndVectors", CharSet = CharSet.Ansi)]
		public static extern int LocalEigenValuesAndVectors(IntPtr imageIn, int index, int derivatorSize, int blurSize, out IntPtr imageLambda1, out IntPtr imageLambda2, out IntPtr imageEV1X, out IntPtr imageEV1Y, out IntPtr imageEV2X, out IntPtr imageEV2Y);

		/// <summary>
		/// Only a single out image is returned here, compared with the six of
		/// LocalEigenValuesAndVectors.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "LocalMinEigenValues", CharSet = CharSet.Ansi)]
		public static extern int LocalMinEigenValues(IntPtr imageIn, int index, int derivatorSize, int blurSize, out IntPtr imageLambdaMin);

		/// <summary>
		/// The chamfer-style entry takes maskSize and norm, while EuclideanDistanceTransform takes
		/// only the index.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "DistanceTransformation", CharSet = CharSet.Ansi)]
		public static extern int DistanceTransformation(IntPtr imageIn, int index, int maskSize, int norm, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "EuclideanDistanceTransform", CharSet = CharSet.Ansi)]
		public static extern int EuclideanDistanceTransform(IntPtr imageIn, int index, out IntPtr imageOut);

		/// <summary>
		/// radius is a float, not a double, so the value is narrowed to single precision at the
		/// call site.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FastMarchingDistanceTransform", CharSet = CharSet.Ansi)]
		public static extern int FastMarchingDistanceTransform(IntPtr imageIn, int index, float radius, out IntPtr imageOut);

		/// <summary>
		/// Both pyramid steps take only an input handle and return a new one.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "PyramidDownSample", CharSet = CharSet.Ansi)]
		public static extern int PyramidDownSample(IntPtr imageIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "PyramidUpSample", CharSet = CharSet.Ansi)]
		public static extern int PyramidUpSample(IntPtr imageIn, out IntPtr imageOut);

		/// <summary>
		/// The two filter arrays carry no length of their own, and lengthFilter is the only size
		/// passed. Both arrays need at least lengthFilter entries. The four output handles match
		/// the four image inputs of InverseWaveletTransform in name and order.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "ForwardWaveletTransform", CharSet = CharSet.Ansi)]
		public static extern int ForwardWaveletTransform(IntPtr imageIn, int fitlerType, int anchorLow, int anchorHigh,
			[MarshalAs(UnmanagedType.LPArray)] double[] lowpassFilter, [MarshalAs(UnmanagedType.LPArray)] double[] highpassFilter,
			int lengthFilter, out IntPtr imgApproximation, out IntPtr imgDetailX, out IntPtr imgDetailY, out IntPtr imgDetailXY);

		/// <summary>
		/// The filter settings come first and the four sub-band images after them. A round trip
		/// passes the forward outputs back in the same order with the same filters and anchors.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "InverseWaveletTransform", CharSet = CharSet.Ansi)]
		public static extern int InverseWaveletTransform(int filterType, int anchorLow, int anchorHigh,
			[MarshalAs(UnmanagedType.LPArray)] double[] lowpassFilter, [MarshalAs(UnmanagedType.LPArray)] double[] highpassFilter,
			int lengthFilter, IntPtr imgApproximation, IntPtr imgDetailX, IntPtr imgDetailY, IntPtr imgDetailXY, out IntPtr imgOut);
		/// <summary>
		/// FoundationLib entry for BLOB analysis (FBlobCreate)
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobCreate", CharSet = CharSet.Ansi)]
		public static extern IntPtr FBlobCreate(IntPtr image, int index);

		/// <summary>
		/// This is a bool check that uses the 4-byte BOOL return convention.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsFBlob", CharSet = CharSet.Ansi)]
		public static extern bool IsFBlob(IntPtr blob);

		/// <summary>
		/// An existing blob object can be pointed at a new image and index without creating another
		/// object.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetImage", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetImage(IntPtr blob, IntPtr image, int index);

		/// <summary>
		/// FoundationLib entry for BLOB analysis (FBlobSetArea)
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetArea", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetArea(IntPtr blob, int index, int left, int top, int right, int bottom);

		/// <summary>
		/// skip is a 4-byte BOOL. The getter below returns it through an out BOOL together with an
		/// int status.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetSkipBinarization", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetSkipBinarization(IntPtr blob, bool skip);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetSkipBinarization", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetSkipBinarization(IntPtr blob, out bool skip);

		/// <summary>
		/// FoundationLib entry for BLOB analysis (FBlobSetObjectFeatureRange)
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetObjectFeatureRange", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetObjectFeatureRange(IntPtr blob, int featureMin, int featureMax);

		/// <summary>
		/// FoundationLib entry for BLOB analysis (FBlobGetObjectFeatureRange)
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetObjectFeatureRange", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetObjectFeatureRange(IntPtr blob, out int featureMin, out int featureMax);

		/// <summary>
		/// FoundationLib entry for BLOB analysis (FBlobSetObjectFeature)
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetObjectFeature", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetObjectFeature(IntPtr blob, int threshold, int feature);

		/// <summary>
		/// The area limits cross as an int pair. The width and height limits below use the same set
		/// and get pattern.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetLimitArea", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetLimitArea(IntPtr blob, int areaMin, int areaMax);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetLimitArea", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetLimitArea(IntPtr blob, out int areaMin, out int areaMax);

		/// <summary>
		/// mask is a bare int, set and read back unchanged through the matching getter.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetObjectTouchBorder", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetObjectTouchBorder(IntPtr blob, int mask);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetObjectTouchBorder", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetObjectTouchBorder(IntPtr blob, out int mask);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetLimitWidth", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetLimitWidth(IntPtr blob, int min, int max);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetLimitWidth", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetLimitWidth(IntPtr blob, out int min, out int max);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetLimitHeight", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetLimitHeight(IntPtr blob, int min, int max);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetLimitHeight", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetLimitHeight(IntPtr blob, out int min, out int max);

		/// <summary>
		/// rect is passed by reference, so the native side reads it and may write it back. imageOut
		/// is an input handle here, so the caller must supply an existing target image.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobBinariseImage", CharSet = CharSet.Ansi)]
		public static extern int FBlobBinariseImage(IntPtr imageIn, ref global::Ixvevio.Image.TDRect rect, int index, int low, int high, IntPtr imageOut);

		/// <summary>
		/// The settings made through the setters are applied when this call runs. The counts and
		/// per-blob getters below read the results on the same handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobExec", CharSet = CharSet.Ansi)]
		public static extern int FBlobExec(IntPtr blob);

		/// <summary>
		/// The execution time comes back as a double named in seconds. FBlobSetMaxExecTime below
		/// takes its limit as int milliseconds, so the units differ.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetExecTime", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetExecTime(IntPtr blob, out double timeS);

		/// <summary>
		/// count is the number of results that blobNum indexes in the per-blob getters.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetNumBlobs", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetNumBlobs(IntPtr blob, out int count);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetSize", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetSize(IntPtr blob, int blobNum, out int size);

		/// <summary>
		/// The Ex form returns the centre as doubles, while FBlobGetCenter further down returns
		/// ints.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetCenterEx", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetCenterEx(IntPtr blob, int blobNum, out double centerX, out double centerY);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetBlobSize", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetBlobSize(IntPtr blob, int blobNum, out int size);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetMaxExecTime", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetMaxExecTime(IntPtr blob, int maxTimeMS);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetMaxExecTime", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetMaxExecTime(IntPtr blob, out int maxTimeMS);

		/// <summary>
		/// Four doubles come back per blob: min, max, ratio and angle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetMoments", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetMoments(IntPtr blob, int blobNum, out double min, out double max, out double ratio, out double angle);

		/// <summary>
		/// This takes only the handle, so it acts on the blob object itself.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobReset", CharSet = CharSet.Ansi)]
		public static extern int FBlobReset(IntPtr blob);

		/// <summary>
		/// The sort settings come in two forms. SetSortMode takes lastEntry, and SetSortParameter
		/// does not. FBlobSort then runs on the handle with no further arguments.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetSortMode", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetSortMode(IntPtr blob, int sortMode, int x, int y, int lastEntry, int direction);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetCenter", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetCenter(IntPtr blob, int blobNum, out int centerX, out int centerY);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSetSortParameter", CharSet = CharSet.Ansi)]
		public static extern int FBlobSetSortParameter(IntPtr blob, int sortMode, int x, int y, int direction);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobSort", CharSet = CharSet.Ansi)]
		public static extern int FBlobSort(IntPtr blob);

		/// <summary>
		/// The plain and Ex bounding box forms share an identical signature of four int outs.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetBoundingBox", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetBoundingBox(IntPtr blob, int blobNum, out int x, out int y, out int width, out int height);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetBoundingBoxEx", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetBoundingBoxEx(IntPtr blob, int blobNum, out int x, out int y, out int width, out int height);

		/// <summary>
		/// The plain and Ex forms are identical in signature. Each returns two points as four ints.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetMinMomentPoints", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetMinMomentPoints(IntPtr blob, int blobNum, out int x0, out int y0, out int x1, out int y1);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FBlobGetMinMomentPointsEx", CharSet = CharSet.Ansi)]
		public static extern int FBlobGetMinMomentPointsEx(IntPtr blob, int blobNum, out int x0, out int y0, out int x1, out int y1);
		/// <summary>
		/// From here on, the geometry objects are native handles. Operations that combine two of
		/// them hand a new handle back through out.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AddAngles", CharSet = CharSet.Ansi)]
		public static extern int AddAngles(IntPtr angle1, IntPtr angle2, out IntPtr angleSum);

		/// <summary>
		/// No out parameter exists, so the vector's effect can only appear in the pixel list
		/// object.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "AddVector2DToPixelList", CharSet = CharSet.Ansi)]
		public static extern int AddVector2DToPixelList(IntPtr vector, IntPtr pixelList);

		[DllImport(FOUNDATIONLIB, EntryPoint = "AddVectors2D", CharSet = CharSet.Ansi)]
		public static extern int AddVectors2D(IntPtr vector1, IntPtr vector2, out IntPtr vectorSum);

		/// <summary>
		/// The comparison comes back as an out int, while the status is the return value.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CompareAngles", CharSet = CharSet.Ansi)]
		public static extern int CompareAngles(IntPtr angle1, IntPtr angle2, out int result);

		/// <summary>
		/// The angle constructors return the handle directly. They differ only in whether the angle
		/// starts empty or from radians, degrees or an x, y argument.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateAngle", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateAngle();

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateAngleRadians", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateAngleRadians(double rad);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateAngleDegrees", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateAngleDegrees(double deg);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateAngleArgument", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateAngleArgument(double x, double y);

		/// <summary>
		/// The circles can start empty, come from a regression pixel list or be set from centre and
		/// radius.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCircle2D", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateCircle2D();

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCircle2DByRegression", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateCircle2DByRegression(IntPtr regressionPixelList);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateCircle2DParametric", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateCircle2DParametric(double centerX, double centerY, double radius);

		/// <summary>
		/// aXPlusB is a 4-byte BOOL that selects between the two analytic forms.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DAnalytical", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DAnalytical(double a, double b, bool aXPlusB);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DByRegression", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DByRegression(IntPtr regressionPixelList);

		/// <summary>
		/// The remaining line constructors combine distances, angles, vectors and points, all
		/// passed as handles apart from the distance.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DDistanceOrientation", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DDistanceOrientation(double distance, IntPtr directionAngle);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DNormalDistance", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DNormalDistance(IntPtr normal, double distance);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DTwoPoints", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DTwoPoints(IntPtr point1, IntPtr point2);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateLine2DVectorOrientation", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateLine2DVectorOrientation(IntPtr vector, IntPtr directionAngle);

		/// <summary>
		/// Unlike the other Create entries, this one and CreateNormalVector2D return a status and
		/// deliver the new vector through out.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateNormalizedVector2D", CharSet = CharSet.Ansi)]
		public static extern int CreateNormalizedVector2D(IntPtr vectorIn, out IntPtr vectorOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateNormalVector2D", CharSet = CharSet.Ansi)]
		public static extern int CreateNormalVector2D(IntPtr vectorIn, out IntPtr vectorOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreatePerpendicularLine2D", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreatePerpendicularLine2D(IntPtr line, IntPtr point);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateVector2D", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateVector2D();

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateVector2DCartesian", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateVector2DCartesian(double x, double y);

		/// <summary>
		/// The POINT form takes int coordinates, while CreateVector2DCartesian takes doubles.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateVector2DFromPOINT", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateVector2DFromPOINT(int x, int y);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateVector2DRadial", CharSet = CharSet.Ansi)]
		public static extern IntPtr CreateVector2DRadial(IntPtr angle, double radius);

		/// <summary>
		/// TDRect is passed by value here but by reference in FBlobBinariseImage. The two clip
		/// results come back as separate handles.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "DoLine2DClip", CharSet = CharSet.Ansi)]
		public static extern int DoLine2DClip(IntPtr line, global::Ixvevio.Image.TDRect clippingRect, out IntPtr clip1, out IntPtr clip2);

		/// <summary>
		/// The angle getters each return one double through out. The angle handle is read without
		/// being changed.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetAngleDegrees", CharSet = CharSet.Ansi)]
		public static extern int GetAngleDegrees(IntPtr angle, out double degrees);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetAngleRadians", CharSet = CharSet.Ansi)]
		public static extern int GetAngleRadians(IntPtr angle, out double radians);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetAngleCosine", CharSet = CharSet.Ansi)]
		public static extern int GetAngleCosine(IntPtr angle, out double cosine);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetAngleSine", CharSet = CharSet.Ansi)]
		public static extern int GetAngleSine(IntPtr angle, out double sine);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetAngleTangent", CharSet = CharSet.Ansi)]
		public static extern int GetAngleTangent(IntPtr angle, out double tangent);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetCircle2DCenter", CharSet = CharSet.Ansi)]
		public static extern int GetCircle2DCenter(IntPtr circle, out double centerX, out double centerY);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetCircle2DRadius", CharSet = CharSet.Ansi)]
		public static extern int GetCircle2DRadius(IntPtr circle, out double radius);

		/// <summary>
		/// The two formula getters return a and b through out doubles. They mirror the aXPlusB
		/// choice made at construction.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DAXBFormula", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DAXBFormula(IntPtr line, out double a, out double b);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DAYBFormula", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DAYBFormula(IntPtr line, out double a, out double b);

		/// <summary>
		/// The inclination, intersection angle, intersection point and normal vector come back as
		/// new handles, not as numbers.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DInclination", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DInclination(IntPtr line, out IntPtr inclination);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DIntersectionAngle", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DIntersectionAngle(IntPtr line1, IntPtr line2, out IntPtr intersectionAngle);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DIntersectionPoint", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DIntersectionPoint(IntPtr line1, IntPtr line2, out IntPtr location);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DOriginDistance", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DOriginDistance(IntPtr line, out double distance);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DNormalVector", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DNormalVector(IntPtr line, out IntPtr normalVector);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetLine2DVectorOrientation", CharSet = CharSet.Ansi)]
		public static extern int GetLine2DVectorOrientation(IntPtr line, out IntPtr vector, out IntPtr angle);

		/// <summary>
		/// The lines are passed as a pinned array of handles, and the count travels as a
		/// pointer-sized IntPtr. Build it with new IntPtr(lines.Length).
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "GetManyLine2DIntersectionPoint", CharSet = CharSet.Ansi)]
		public static extern int GetManyLine2DIntersectionPoint([MarshalAs(UnmanagedType.LPArray)] IntPtr[] lineArray, IntPtr arrayLength, double convergenceThreshold, int maxIterations, out IntPtr point);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetPointDistance2D", CharSet = CharSet.Ansi)]
		public static extern int GetPointDistance2D(IntPtr point1, IntPtr point2, out double distance);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetPointLine2DDistance", CharSet = CharSet.Ansi)]
		public static extern int GetPointLine2DDistance(IntPtr line, IntPtr point, out double distance);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetVector2DCartesian", CharSet = CharSet.Ansi)]
		public static extern int GetVector2DCartesian(IntPtr vectorIn, out double x, out double y);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetVector2DLength", CharSet = CharSet.Ansi)]
		public static extern int GetVector2DLength(IntPtr vectorIn, out double length);

		[DllImport(FOUNDATIONLIB, EntryPoint = "GetVector2DRadial", CharSet = CharSet.Ansi)]
		public static extern int GetVector2DRadial(IntPtr vectorIn, out IntPtr angle, out double radius);

		[DllImport(FOUNDATIONLIB, EntryPoint = "InnerProduct2D", CharSet = CharSet.Ansi)]
		public static extern int InnerProduct2D(IntPtr vector1, IntPtr vector2, out double result);

		/// <summary>
		/// The Is checks on a bare handle return a 4-byte BOOL directly. The relation tests below
		/// return an int status and deliver the answer through an out bool.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsAngle")]
		public static extern bool IsAngle(IntPtr obj);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsAntiParallelVector2D", CharSet = CharSet.Ansi)]
		public static extern int IsAntiParallelVector2D(IntPtr vector1, IntPtr vector2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsCircle2D")]
		public static extern bool IsCircle2D(IntPtr obj);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsEqualCircle2D", CharSet = CharSet.Ansi)]
		public static extern int IsEqualCircle2D(IntPtr circle1, IntPtr circle2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsEqualLine2D", CharSet = CharSet.Ansi)]
		public static extern int IsEqualLine2D(IntPtr line1, IntPtr line2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsEqualVector2D", CharSet = CharSet.Ansi)]
		public static extern int IsEqualVector2D(IntPtr vector1, IntPtr vector2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsLine2D")]
		public static extern bool IsLine2D(IntPtr obj);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsLine2DParallel", CharSet = CharSet.Ansi)]
		public static extern int IsLine2DParallel(IntPtr line1, IntPtr line2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsLine2DPerpendicular", CharSet = CharSet.Ansi)]
		public static extern int IsLine2DPerpendicular(IntPtr line1, IntPtr line2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsParallelVector2D", CharSet = CharSet.Ansi)]
		public static extern int IsParallelVector2D(IntPtr vector1, IntPtr vector2, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsPerpendicularVector2D", CharSet = CharSet.Ansi)]
		public static extern int IsPerpendicularVector2D(IntPtr vector1, IntPtr vector2, out bool result);

		/// <summary>
		/// The point is given as two raw doubles, not as a vector handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsPointInCircle2D", CharSet = CharSet.Ansi)]
		public static extern int IsPointInCircle2D(IntPtr circle, double pointX, double pointY, out bool result);

		/// <summary>
		/// epsilon sets the tolerance for the radius test and is passed as a double.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "IsPointOnCircle2DRadius", CharSet = CharSet.Ansi)]
		public static extern int IsPointOnCircle2DRadius(IntPtr circle, double pointX, double pointY, double epsilon, out bool result);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IsVector2D")]
		public static extern bool IsVector2D(IntPtr obj);

		/// <summary>
		/// No out parameter exists, so the scaled value can only land in the angle object passed
		/// in. MultiplyVector2D below returns a new handle instead.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyAngle", CharSet = CharSet.Ansi)]
		public static extern int MultiplyAngle(IntPtr angle, double constant);

		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyVector2D", CharSet = CharSet.Ansi)]
		public static extern int MultiplyVector2D(IntPtr vector, double scalar, out IntPtr result);

		/// <summary>
		/// The setters overwrite the state of an existing handle, not a new one.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SetAngleArgument", CharSet = CharSet.Ansi)]
		public static extern int SetAngleArgument(IntPtr angle, double x, double y);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetAngleDegrees", CharSet = CharSet.Ansi)]
		public static extern int SetAngleDegrees(IntPtr angle, double degrees);

		/// <summary>
		/// This takes no object handle and returns nothing, so its setting is not tied to any
		/// single angle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SetAngleLUTGranularityDeg", CharSet = CharSet.Ansi)]
		public static extern void SetAngleLUTGranularityDeg(double granularity);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetAngleLUTGranularityRad", CharSet = CharSet.Ansi)]
		public static extern void SetAngleLUTGranularityRad(double granularity);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetAngleRadians", CharSet = CharSet.Ansi)]
		public static extern int SetAngleRadians(IntPtr angle, double radians);

		/// <summary>
		/// The line setters mirror the line constructors but change an existing line handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DAnalytical", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DAnalytical(IntPtr line, double a, double b, bool axplusB);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DByRegression", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DByRegression(IntPtr line, IntPtr regressionPixelList);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DDistanceOrientation", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DDistanceOrientation(IntPtr line, double distance, IntPtr directionAngle);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DInclination", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DInclination(IntPtr line, IntPtr inclination);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DNormalVector", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DNormalVector(IntPtr line, IntPtr normalVector);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DOriginDistance", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DOriginDistance(IntPtr line, double distance);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetLine2DTwoPoints", CharSet = CharSet.Ansi)]
		public static extern int SetLine2DTwoPoints(IntPtr line, IntPtr point1, IntPtr point2);

		/// <summary>
		/// The vector setters change an existing vector in place, from Cartesian or radial values.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SetVector2DCartesian", CharSet = CharSet.Ansi)]
		public static extern int SetVector2DCartesian(IntPtr input, double x, double y);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SetVector2DRadial", CharSet = CharSet.Ansi)]
		public static extern int SetVector2DRadial(IntPtr input, IntPtr angle, double radius);

		/// <summary>
		/// The difference comes back as a new angle handle, as with AddAngles.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractAngles", CharSet = CharSet.Ansi)]
		public static extern int SubtractAngles(IntPtr angle1, IntPtr angle2, out IntPtr diff);

		[DllImport(FOUNDATIONLIB, EntryPoint = "SubtractVectors2D", CharSet = CharSet.Ansi)]
		public static extern int SubtractVectors2D(IntPtr vector1, IntPtr vector2, out IntPtr result);
		/// <summary>
		/// This returns the fitted circle as three plain doubles, while CreateCircle2DByRegression
		/// returns a circle object.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateCircleRegression", CharSet = CharSet.Ansi)]
		public static extern int CalculateCircleRegression(IntPtr pl, out double centerX, out double centerY, out Double radius);

		/// <summary>
		/// The ellipse fit returns centre, both radii and rotation as five out doubles.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CalculateEllipseRegression", CharSet = CharSet.Ansi)]
		public static extern int CalculateEllipseRegression(IntPtr pl, out double centerX, out double centerY, out double radiusA, out double radiusB, out double rotation);
		/// <summary>
		/// The rectangle, plane index, normalization and windowing are all ints. The output is a
		/// frequency-domain handle that the FFT entries below consume.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FFTFwd", CharSet = CharSet.Ansi)]
		public static extern int FFTFwd(IntPtr imageIn, int left, int top, int right, int bottom, int index, int normalization, int windowing, out IntPtr imageFFTOut);

		/// <summary>
		/// Only the FFT handle and a normalization int are passed, so no rectangle or index is
		/// needed on the way back.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FFTInv", CharSet = CharSet.Ansi)]
		public static extern int FFTInv(IntPtr imageFFTIn, int normalization, out IntPtr imageOut);

		/// <summary>
		/// Phase and magnitude each come from the FFT handle as a new image handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FFTImageToPhase", CharSet = CharSet.Ansi)]
		public static extern int FFTImageToPhase(IntPtr imageFFTIn, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "FFTImageToMagnitude", CharSet = CharSet.Ansi)]
		public static extern int FFTImageToMagnitude(IntPtr imageFFTIn, out IntPtr imageOut);

		/// <summary>
		/// The plain and conjugate products share the same signature. Both combine two FFT handles
		/// into a new one.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyFFTImages", CharSet = CharSet.Ansi)]
		public static extern int MultiplyFFTImages(IntPtr imageFFT1, IntPtr imageFFT2, out IntPtr imageFFTOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "MultiplyConjFFTImages", CharSet = CharSet.Ansi)]
		public static extern int MultiplyConjFFTImages(IntPtr imageFFT1, IntPtr imageFFT2, out IntPtr imageFFTOut);

		/// <summary>
		/// These two entries convert between the FFT handle and an ordinary image handle in each
		/// direction.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "FFTImageToIXVEVIOImage", CharSet = CharSet.Ansi)]
		public static extern int FFTImageToIXVEVIOImage(IntPtr imageFFT, out IntPtr imageOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "IXVEVIOImageToFFTImage", CharSet = CharSet.Ansi)]
		public static extern int IXVEVIOImageToFFTImage(IntPtr imageIn, out IntPtr imageFFTOut);

		/// <summary>
		/// The FFT filters take float arguments. Low pass and high pass take one centre, while band
		/// pass and band stop take two.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateFFTLowPassFilter", CharSet = CharSet.Ansi)]
		public static extern int CreateFFTLowPassFilter(IntPtr imageIn, float center, float width, out IntPtr imageFFTOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateFFTHighPassFilter", CharSet = CharSet.Ansi)]
		public static extern int CreateFFTHighPassFilter(IntPtr imageIn, float center, float width, out IntPtr imageFFTOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateFFTBandPassFilter", CharSet = CharSet.Ansi)]
		public static extern int CreateFFTBandPassFilter(IntPtr imageIn, float center1, float center2, float width, out IntPtr imageFFTOut);

		[DllImport(FOUNDATIONLIB, EntryPoint = "CreateFFTBandStopFilter", CharSet = CharSet.Ansi)]
		public static extern int CreateFFTBandStopFilter(IntPtr imageIn, float center1, float center2, float width, out IntPtr imageFFTOut);

		/// <summary>
		/// The handle is returned directly and is sized by the width and height passed here.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKCreate", CharSet = CharSet.Ansi)]
		public static extern System.IntPtr OptFlowLKCreate(int Width, int Height);

		/// <summary>
		/// The optical flow settings come in get and set pairs on the same handle, using out values
		/// for get and plain values for set. The thresholds are floats.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetFeatureThreshold", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetFeatureThreshold(System.IntPtr OpticalFlowHandle, out float Threshold);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetFeatureThreshold", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetFeatureThreshold(System.IntPtr OpticalFlowHandle, float Threshold);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetFeatureSeparation", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetFeatureSeparation(System.IntPtr OpticalFlowHandle, out int Separation);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetFeatureSeparation", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetFeatureSeparation(System.IntPtr OpticalFlowHandle, int Separation);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetNumGaussPyramidLevels", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetNumGaussPyramidLevels(System.IntPtr OpticalFlowHandle, out int PyrLevels);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetNumGaussPyramidLevels", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetNumGaussPyramidLevels(System.IntPtr OpticalFlowHandle, int PyrLevels);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetWindowSize", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetWindowSize(System.IntPtr OpticalFlowHandle, out int WindowSize);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetWindowSize", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetWindowSize(System.IntPtr OpticalFlowHandle, int WindowSize);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetNumIterationsPerPyramidLevel", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetNumIterationsPerPyramidLevel(System.IntPtr OpticalFlowHandle, out int IterationsPerLevel);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetNumIterationsPerPyramidLevel", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetNumIterationsPerPyramidLevel(System.IntPtr OpticalFlowHandle, int IterationsPerLevel);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKGetDistanceThreshold", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKGetDistanceThreshold(System.IntPtr OpticalFlowHandle, out float Threshold);

		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKSetDistanceThreshold", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKSetDistanceThreshold(System.IntPtr OpticalFlowHandle, float Threshold);

		/// <summary>
		/// Two images, each with its own plane index, are compared, and the result comes back as
		/// one handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKCalculate", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKCalculate(System.IntPtr OpticalFlowHandle, IntPtr Img1, int Img1Index, IntPtr Img2, int Img2Index, out IntPtr result);

		/// <summary>
		/// Only one image is passed, so the other side of the comparison has to come from state
		/// held in the optical flow handle.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKCalculateSeq", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKCalculateSeq(System.IntPtr OpticalFlowHandle, IntPtr Img, int ImgIndex, out IntPtr result);

		/// <summary>
		/// Only the handle is passed, so this acts purely on the tracker's own state.
		/// </summary>
		[DllImport(FOUNDATIONLIB, EntryPoint = "OptFlowLKRecalculateFeaturePoints", CharSet = CharSet.Ansi)]
		public static extern int OptFlowLKRecalculateFeaturePoints(System.IntPtr OpticalFlowHandle);
	}
}
