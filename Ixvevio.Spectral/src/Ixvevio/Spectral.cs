/*
 * Exposes a native spectral-imaging library to managed code by forwarding each call to
 * CVSpectralLib and turning the raw handles it returns into wrapper objects. Every method returns
 * the native status, treats a negative value as failure, and fills its out value only when the
 * status is not negative. Most operations come in pairs: one overload fills a plain handle wrapper
 * (COMPOSITE, IMG, METADATA, INTERPOLATOR), and the other fills a Shared* wrapper, usually by
 * calling the first overload. Strings and arrays of unknown size are fetched in two calls: a
 * sizing call first, then a fill call into a buffer allocated from the reported length. Cubes come
 * from creation, stacking, loading or wrapping memory; an INTERPOLATOR is created from a cube and
 * then passed to the color conversions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Evtetix.Ixvevio;
using Ixvevio;
namespace Ixvevio
{
/// <summary>
/// Holds the handle wrappers, the enums and the forwarding methods. It has no fields, so all state
/// lives in the native objects behind the handles passed in.
/// </summary>
public static class Spectral
{
/// <summary>
/// Handle wrapper for a metadata object. The numeric and IntPtr constructors and conversions let a
/// raw handle be passed wherever a METADATA is expected.
/// </summary>
public class METADATA : Image.OBJ {
  public METADATA(int handle) : base(handle) {} 
  public METADATA(long handle) : base(handle) {} 
  public METADATA(IntPtr handle) : base(handle) {} 
  /// <summary>
  /// Builds a second wrapper over the same handle through ToIntPtr, so both wrappers refer to one
  /// native object.
  /// </summary>
  public METADATA(Ixvevio.Spectral.METADATA handle) : base(handle.ToIntPtr()) {} 
  /// <summary>
  /// Implicit conversions mean a plain int, long or IntPtr compiles as a METADATA argument without
  /// any check that the handle is valid.
  /// </summary>
  public static implicit operator Ixvevio.Spectral.METADATA(int handle) {
    return new Ixvevio.Spectral.METADATA(handle);
  }
  public static implicit operator Ixvevio.Spectral.METADATA(long handle) {
    return new Ixvevio.Spectral.METADATA(handle);
  }
  public static implicit operator Ixvevio.Spectral.METADATA(IntPtr handle) {
    return new Ixvevio.Spectral.METADATA(handle);
  }
}
/// <summary>
/// Each member's number reaches the native side through an (int) cast as the field index, so the
/// numbers must stay in step with the native library's field indices.
/// </summary>
public enum Field {
  CVSFI_Interleave = 0,
  CVSFI_Samples = 1,
  CVSFI_Lines = 2,
  CVSFI_Bands = 3,
  CVSFI_DataType = 4,
  CVSFI_ByteOrder = 5,
  CVSFI_FileType = 6,
  CVSFI_HeaderOffset = 7,
  CVSFI_Wavelength = 8,
  CVSFI_WavelengthUnit = 9,
  CVSFI_Fwhm = 10,
}

/// <summary>
/// Reports which setter and getter family suits a field. CVSFT_Invalid (-1) is also what
/// MetaDataGetFieldType returns on failure.
/// </summary>
public enum FieldType {
  CVSFT_Invalid = -1,
  CVSFT_String = 0,
  CVSFT_WString = 1,
  CVSFT_Float = 2,
  CVSFT_Integer = 3,
  CVSFT_StringArray = 4,
  CVSFT_WStringArray = 5,
  CVSFT_FloatArray = 6,
  CVSFT_IntegerArray = 7,
}

/// <summary>
/// Wraps the new object in a SharedMetaData with false, whereas CubeGetMetaData passes true for an
/// object the cube already holds.
/// </summary>
public static int CreateMetaData(out Ixvevio.SharedMetaData metaData) {
  metaData = null;
  IntPtr ip_metaData = IntPtr.Zero;
  int hr = CVSpectralLib.CreateMetaData(out ip_metaData);
  if (hr >= 0) metaData = new Ixvevio.SharedMetaData(ip_metaData, false);
  return hr;
}
/// <summary>
/// This overload returns a plain METADATA wrapper. It stays null if the native call reports a
/// negative status.
/// </summary>
public static int CreateMetaData(out Ixvevio.Spectral.METADATA metaData) {
  metaData = null;
  IntPtr ip_metaData = IntPtr.Zero;
  int hr = CVSpectralLib.CreateMetaData(out ip_metaData);
  if (hr >= 0) metaData = new Ixvevio.Spectral.METADATA(ip_metaData);
  return hr;
}

/// <summary>
/// Both wrappers are passed straight to the native call, so any handle conversion happens in the
/// CVSpectralLib declaration.
/// </summary>
public static int CubeSetMetaData(Ixvevio.Core.COMPOSITE imageCube, Ixvevio.Spectral.METADATA metaData) {
  return CVSpectralLib.CubeSetMetaData(imageCube, metaData);
}
/// <summary>
/// Returns the cube's metadata as a plain wrapper, set only on success. The SharedMetaData overload
/// below handles the cube's own reference differently.
/// </summary>
public static int CubeGetMetaData(Ixvevio.Core.COMPOSITE imageCube, out Ixvevio.Spectral.METADATA metaData) {
  metaData = null;
  IntPtr ip_metaData = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetMetaData(imageCube, out ip_metaData);
  if (hr >= 0) metaData = new Ixvevio.Spectral.METADATA(ip_metaData);
  return hr;
}
public static int CubeGetMetaData(Ixvevio.Core.COMPOSITE imageCube, out Ixvevio.SharedMetaData metaData) {
  metaData = null;
  IntPtr ip_metaData = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetMetaData(imageCube, out ip_metaData);
  // The cube keeps its own reference to the object, so the wrapper adds one; only on success.
  if (hr >= 0) metaData = new Ixvevio.SharedMetaData(ip_metaData, true);
  return hr;
}

/// <summary>
/// The native count arrives as a pointer-sized value and is widened to long. This works on both
/// 32-bit and 64-bit processes.
/// </summary>
public static int MetaDataGetNumberOfFields(Ixvevio.Spectral.METADATA metaData, out long numberOfFields) {
  IntPtr ip_numberOfFields = IntPtr.Zero;
  int hr = CVSpectralLib.MetaDataGetNumberOfFields(metaData, out ip_numberOfFields);
  // The count is assigned whatever the status was, so callers should check hr before trusting it.
  numberOfFields = ip_numberOfFields.ToInt64();
  return hr;
}
/// <summary>
/// Calls the native W function twice: the first call only asks for the name's length, and the
/// second copies the name into a buffer of that size.
/// </summary>
public static int MetaDataGetFieldnameAsString(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, out string fieldName) {
  fieldName = null;
  IntPtr ip_fieldName_l = IntPtr.Zero;
  // A zero buffer pointer makes this a sizing call, which writes only the length.
  int hr = CVSpectralLib.MetaDataGetFieldnameAsStringW(MetaData, (int)fieldIndex, IntPtr.Zero, out ip_fieldName_l);
  // A reported length of 0 (the length counts no terminator) returns the first call's status and
  // leaves fieldName null. Callers must therefore handle a null name even when the status is not negative.
  if (ip_fieldName_l.ToInt64() < 1) return hr;
  // The extra slot leaves room for the terminator. For example, a reported length of 8 gives a
  // capacity of 9.
  StringBuilder pfieldName = new StringBuilder(ip_fieldName_l.ToInt32() + 1);
  // The length is passed by ref, so the native side sees the buffer size and can update the value.
  // The status of this second call is the one returned.
  hr = CVSpectralLib.MetaDataGetFieldnameAsStringW(MetaData, (int)fieldIndex, pfieldName, ref ip_fieldName_l);
  fieldName = pfieldName.ToString();
  return hr;
}
/// <summary>
/// The flag comes straight from the native call. Nothing sets it separately on failure.
/// </summary>
public static int MetaDataIsFieldDefined(Ixvevio.Spectral.METADATA metaData, Ixvevio.Spectral.Field fieldIndex, out bool isDefined) {
  return CVSpectralLib.MetaDataIsFieldDefined(metaData, (int)fieldIndex, out isDefined);
}
/// <summary>
/// Converts the native type code to FieldType and falls back to CVSFT_Invalid on failure.
/// </summary>
public static int MetaDataGetFieldType(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, out Ixvevio.Spectral.FieldType Type) {
  int rawFieldType = 0;
  int hr = CVSpectralLib.MetaDataGetFieldType(MetaData, (int)fieldIndex, out rawFieldType);
   // A C# enum cast does not check its range, so a code outside the listed members is returned
   // unchanged as an unnamed FieldType value.
   if (hr >= 0) Type = (Ixvevio.Spectral.FieldType)rawFieldType; else Type = Ixvevio.Spectral.FieldType.CVSFT_Invalid;
   return hr;
}
/// <summary>
/// The setters convert the Field to its int index and forward the value. The MarshalAs attributes
/// on these managed parameters only describe the value; marshalling is set by the CVSpectralLib
/// declarations.
/// </summary>
public static int MetaDataSetAsStringW(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, [MarshalAs(UnmanagedType.LPWStr)] string Value) {
  return CVSpectralLib.MetaDataSetAsStringW(MetaData, (int)fieldIndex, Value);
}
/// <summary>
/// The value is a 64-bit integer on the managed side, whatever width the field uses natively.
/// </summary>
public static int MetaDataSetAsInteger(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, [MarshalAs(UnmanagedType.I8)] Int64 Value) {
  return CVSpectralLib.MetaDataSetAsInteger(MetaData, (int)fieldIndex, Value);
}
public static int MetaDataSetAsFloat(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, double Value) {
  return CVSpectralLib.MetaDataSetAsFloat(MetaData, (int)fieldIndex, Value);
}
/// <summary>
/// Each Add call passes exactly one element. Read elements back with MetaDataGetArraySize and the
/// Get*Array methods, which select an element by ElementIndex.
/// </summary>
public static int MetaDataAddToStringArrayW(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, [MarshalAs(UnmanagedType.LPWStr)] string String) {
  return CVSpectralLib.MetaDataAddToStringArrayW(MetaData, (int)fieldIndex, String);
}
public static int MetaDataAddToIntegerArray(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, [MarshalAs(UnmanagedType.I8)] Int64 Element) {
  return CVSpectralLib.MetaDataAddToIntegerArray(MetaData, (int)fieldIndex, Element);
}
public static int MetaDataAddToFloatArray(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, double Element) {
  return CVSpectralLib.MetaDataAddToFloatArray(MetaData, (int)fieldIndex, Element);
}
/// <summary>
/// Returns only the native status, with no other effect on the managed side.
/// </summary>
public static int MetaDataClearField(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex) {
  return CVSpectralLib.MetaDataClearField(MetaData, (int)fieldIndex);
}
/// <summary>
/// Uses the same two-call pattern as the field name getter: a sizing call with a zero pointer, then
/// a fill call.
/// </summary>
public static int MetaDataGetAsStringW(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, out string Value) {
  Value = null;
  IntPtr ip_Value_l = IntPtr.Zero;
  int hr = CVSpectralLib.MetaDataGetAsStringW(MetaData, (int)fieldIndex, IntPtr.Zero, out ip_Value_l);
  // Same cutoff as the field name getter: a length of 0 leaves Value null.
  if (ip_Value_l.ToInt64() < 1) return hr;

  // Capacity is the reported length plus one for the terminator. For example, 12 characters give a
  // capacity of 13.
  StringBuilder pValue = new StringBuilder(ip_Value_l.ToInt32() + 1);
  hr = CVSpectralLib.MetaDataGetAsStringW(MetaData, (int)fieldIndex, pValue, ref ip_Value_l);
  Value = pValue.ToString();
  return hr;
}
/// <summary>
/// On failure the out value is forced to 0. A stored 0 and a failed read therefore look alike
/// unless hr is checked.
/// </summary>
public static int MetaDataGetAsInteger(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, [MarshalAs(UnmanagedType.I8)] out Int64 Value) {
  Int64 val = 0;
  int hr = CVSpectralLib.MetaDataGetAsInteger(MetaData, (int)fieldIndex, out val);
  if (hr >= 0) Value = val; else Value = 0;
  return hr;
}
/// <summary>
/// As with the integer getter, failure yields 0.0, so only hr tells it apart from a real zero.
/// </summary>
public static int MetaDataGetAsFloat(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, out double Value) {
  double val = 0.0;
  int hr = CVSpectralLib.MetaDataGetAsFloat(MetaData, (int)fieldIndex, out val);
  if (hr >= 0) Value = val; else Value = 0.0;
  return hr;
}
/// <summary>
/// Reads one string element by ElementIndex with the two-call length pattern. ElementIndex is
/// forwarded unchecked to the native call.
/// </summary>
public static int MetaDataGetAsStringArrayW(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, Int32 ElementIndex, out string Element) {
  Element = null;
  IntPtr ip_Element_l = IntPtr.Zero;
  int hr = CVSpectralLib.MetaDataGetAsStringArrayW(MetaData, (int)fieldIndex, ElementIndex, IntPtr.Zero, out ip_Element_l);
  // A length of 0 leaves Element null, whatever the status.
  if (ip_Element_l.ToInt64() < 1) return hr;

  StringBuilder pElement = new StringBuilder(ip_Element_l.ToInt32() + 1);
  hr = CVSpectralLib.MetaDataGetAsStringArrayW(MetaData, (int)fieldIndex, ElementIndex, pElement, ref ip_Element_l);
  Element = pElement.ToString();
  return hr;
}
/// <summary>
/// Reads one integer element by index and yields 0 on failure. The float array getter below follows
/// the same rule with 0.0.
/// </summary>
public static int MetaDataGetAsIntegerArray(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, Int32 ElementIndex, [MarshalAs(UnmanagedType.I8)] out Int64 Element) {
  Int64 val = 0;
  int hr = CVSpectralLib.MetaDataGetAsIntegerArray(MetaData, (int)fieldIndex, ElementIndex, out val);
  if (hr >= 0) Element = val; else Element = 0;
  return hr;
}
public static int MetaDataGetAsFloatArray(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, Int32 ElementIndex, out double Element) {
  double val = 0.0;
  int hr = CVSpectralLib.MetaDataGetAsFloatArray(MetaData, (int)fieldIndex, ElementIndex, out val);
  if (hr >= 0) Element = val; else Element = 0.0;
  return hr;
}
/// <summary>
/// Starts at 0 and takes the native size only on success, so a failed query reads as an empty
/// array.
/// </summary>
public static int MetaDataGetArraySize(Ixvevio.Spectral.METADATA MetaData, Ixvevio.Spectral.Field fieldIndex, out Int64 NumberOfElements) {
  NumberOfElements = 0;
  IntPtr ip_NumberOfElements_l = IntPtr.Zero;
  int hr = CVSpectralLib.MetaDataGetArraySize(MetaData, (int)fieldIndex, out ip_NumberOfElements_l);
  if (hr >= 0) NumberOfElements = ip_NumberOfElements_l.ToInt64();
  return hr;
}

/// <summary>
/// Cube memory layouts: BIL is band interleaved by line, BSQ is band sequential, BIP is band
/// interleaved by pixel. Transposition and stacking pass these as Int32.
/// </summary>
public enum ViewPerspective {
  CVSVP_BIL = 0,
  CVSVP_BSQ = 1,
  CVSVP_BIP = 2,
}

/// <summary>
/// The four sizes and the data type code are forwarded unchecked, and the layout enum is cast to
/// Int32. ImageCube stays null if the status is negative.
/// </summary>
public static int CreateContinuousCube([MarshalAs(UnmanagedType.I4)] Int32 NumberOfSamples, [MarshalAs(UnmanagedType.I4)] Int32 NumberOfLines, [MarshalAs(UnmanagedType.I4)] Int32 NumberOfBands, [MarshalAs(UnmanagedType.I4)] Int32 DataType, Ixvevio.Spectral.ViewPerspective BufferLayout, out Ixvevio.Core.COMPOSITE ImageCube) {
  ImageCube = null;
  IntPtr ip_ImageCube = IntPtr.Zero;
  int hr = CVSpectralLib.CreateContinuousCube(NumberOfSamples, NumberOfLines, NumberOfBands, DataType, (Int32)BufferLayout, out ip_ImageCube);
  if (hr >= 0) ImageCube = new Ixvevio.Core.COMPOSITE(ip_ImageCube);
  return hr;
}
/// <summary>
/// Reuses the COMPOSITE overload and wraps its result in a SharedComposite through the one-argument
/// constructor.
/// </summary>
public static int CreateContinuousCube([MarshalAs(UnmanagedType.I4)] Int32 NumberOfSamples, [MarshalAs(UnmanagedType.I4)] Int32 NumberOfLines, [MarshalAs(UnmanagedType.I4)] Int32 NumberOfBands, [MarshalAs(UnmanagedType.I4)] Int32 DataType, Ixvevio.Spectral.ViewPerspective BufferLayout,
  out Ixvevio.SharedComposite ImageCube) {
  ImageCube = null;
  Ixvevio.Core.COMPOSITE ip_ImageCube;
  int hr = CreateContinuousCube(NumberOfSamples, NumberOfLines, NumberOfBands, DataType, BufferLayout, out ip_ImageCube);
  if (hr >= 0) ImageCube = new Ixvevio.SharedComposite(ip_ImageCube);
  return hr;
}

/// <summary>
/// Copies each image's handle into an IntPtr array and passes the array together with its length as
/// the element count.
/// </summary>
public static int CreateStackedCube(Ixvevio.Image.IMG[] ImageArray, Ixvevio.Spectral.ViewPerspective SourceInterleaveType, out Ixvevio.Core.COMPOSITE ImageCube) {
  // Unlike the Shared overload, the failure value here is the COMPOSITE cast from IntPtr.Zero, not
  // null.
  ImageCube = (Ixvevio.Core.COMPOSITE)IntPtr.Zero;
  IntPtr[] ip_ImageArray = new IntPtr[ImageArray.LongLength];
  // Each assignment converts an IMG to an IntPtr. An empty input array gives a count of 0, which
  // is still passed to the native call.
  for (long i = 0; i < ImageArray.LongLength; i++) ip_ImageArray[i] = ImageArray[i];
  {
    IntPtr ip_ImageCube = IntPtr.Zero;
    // The element count travels as an IntPtr built from LongLength. For example, 31 images give a
    // count of 31.
    int hr = CVSpectralLib.CreateStackedCube(ip_ImageArray, new IntPtr(ip_ImageArray.LongLength), (Int32)SourceInterleaveType, out ip_ImageCube);
    if (hr >= 0) ImageCube = new Ixvevio.Core.COMPOSITE(ip_ImageCube);
    return hr;
  }
}
/// <summary>
/// Uses the same handle copy as above, but wraps the result with SharedComposite(…, false) rather
/// than the one-argument constructor used by most Shared overloads.
/// </summary>
public static int CreateStackedCube(Ixvevio.Image.IMG[] ImageArray, Ixvevio.Spectral.ViewPerspective SourceInterleaveType, out Ixvevio.SharedComposite ImageCube) {
  ImageCube = null;
  IntPtr[] ip_ImageArray = new IntPtr[ImageArray.LongLength];
  for (long i = 0; i < ImageArray.LongLength; i++) ip_ImageArray[i] = ImageArray[i];
  {
    IntPtr ip_ImageCube = IntPtr.Zero;
    int hr = CVSpectralLib.CreateStackedCube(ip_ImageArray, new IntPtr(ip_ImageArray.LongLength), (Int32)SourceInterleaveType, out ip_ImageCube);
    if (hr >= 0) ImageCube = new Ixvevio.SharedComposite(ip_ImageCube, false);
    return hr;
  }
}

/// <summary>
/// The native call produces a separate cube from ImageCubeIn. Only on success is it wrapped as a
/// COMPOSITE.
/// </summary>
public static int CreateDuplicatedContinuousCube(Ixvevio.Core.COMPOSITE ImageCubeIn, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  ImageCubeOut = null;
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CreateDuplicatedContinuousCube(ImageCubeIn, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CreateDuplicatedContinuousCube(Ixvevio.Core.COMPOSITE ImageCubeIn, out Ixvevio.SharedComposite ImageCubeOut) {
  Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CreateDuplicatedContinuousCube(ImageCubeIn, out ip_ImageCubeOut) ;
   if (hr >= 0) ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ; else ImageCubeOut = null ;
   return hr;
}

/// <summary>
/// Winapi selects the platform's default calling convention for the callback. Callers must keep the
/// delegate instance reachable while native code can call it, because this method does not store
/// it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Auto)]
public delegate void PFFINALRELEASE(IntPtr pBufferBase, IntPtr pUserData);

/// <summary>
/// Wraps caller-owned memory as a cube. The dimension and increment arrays, the callback and
/// pPrivate are forwarded unchanged, with no length or consistency checks here.
/// </summary>
public static int CreateCubeFromPointer(IntPtr pCubeMemory, [MarshalAs(UnmanagedType.I4)] Int32[] NumberOfDimensions, [MarshalAs(UnmanagedType.I4)] Int32 DataType, [MarshalAs(UnmanagedType.I4)] Int32[] IncrementsOfDimensions, Ixvevio.Spectral.PFFINALRELEASE ReleaseCallback, IntPtr pPrivate, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  ImageCubeOut = null;
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CreateCubeFromPointer(pCubeMemory, NumberOfDimensions, DataType, IncrementsOfDimensions, ReleaseCallback, pPrivate, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CreateCubeFromPointer(IntPtr pCubeMemory, [MarshalAs(UnmanagedType.I4)] Int32[] NumberOfDimensions, [MarshalAs(UnmanagedType.I4)] Int32 DataType, [MarshalAs(UnmanagedType.I4)] Int32[] IncrementsOfDimensions, Ixvevio.Spectral.PFFINALRELEASE ReleaseCallback, IntPtr pPrivate,
  out Ixvevio.SharedComposite ImageCubeOut) {
  Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CreateCubeFromPointer(pCubeMemory, NumberOfDimensions, DataType, IncrementsOfDimensions, ReleaseCallback, pPrivate, out ip_ImageCubeOut) ;
   if (hr >= 0) ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ; else ImageCubeOut = null ;
   return hr;
}

/// <summary>
/// Extracts the plane at PlaneIndex as an IMG. TargetMapped is forwarded and marshalled as a 4-byte
/// Win32 BOOL.
/// </summary>
public static int CubeGetSlice(Ixvevio.Core.COMPOSITE ImageCube, Int32 PlaneIndex, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.Image.IMG ImageOut) {
  ImageOut = null;
  IntPtr ip_ImageOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetSlice(ImageCube, PlaneIndex, TargetMapped, out ip_ImageOut);
  if (hr >= 0) ImageOut = new Ixvevio.Image.IMG(ip_ImageOut);
  return hr;
}
public static int CubeGetSlice(Ixvevio.Core.COMPOSITE ImageCube, Int32 PlaneIndex, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.SharedImg ImageOut) {
  Ixvevio.Image.IMG ip_ImageOut;
   int hr = CubeGetSlice(ImageCube, PlaneIndex, TargetMapped, out ip_ImageOut) ;
   if (hr >= 0) ImageOut = new Ixvevio.SharedImg(ip_ImageOut) ; else ImageOut = null ;
   return hr;
}

/// <summary>
/// Returns an image view of the cube's buffer, wrapped only on success. The Shared overload wraps
/// that IMG again as a SharedImg.
/// </summary>
public static int CubeGetBufferView(Ixvevio.Core.COMPOSITE ImageCube, out Ixvevio.Image.IMG BufferView) {
  BufferView = null;
  IntPtr ip_BufferView = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetBufferView(ImageCube, out ip_BufferView);
  if (hr >= 0) BufferView = new Ixvevio.Image.IMG(ip_BufferView);
  return hr;
}
public static int CubeGetBufferView(Ixvevio.Core.COMPOSITE ImageCube, out Ixvevio.SharedImg BufferView) {
  BufferView = null;
  Ixvevio.Image.IMG ip_BufferView;
   int hr = CubeGetBufferView(ImageCube, out ip_BufferView) ;
   if (hr >= 0) BufferView = new Ixvevio.SharedImg(ip_BufferView) ;
   return hr;
}

/// <summary>
/// Kinds reported by CubeGetType. The numbers must match the native codes because the raw value is
/// cast directly.
/// </summary>
public enum CubeType {
  CVSCT_ContinuousCube = 0,
  CVSCT_LinearNonOwningCube = 1,
  CVSCT_MappedCube = 2,
  CVSCT_StackedCube = 3,
}

/// <summary>
/// The raw code is cast without checking hr, so cubeType has no guarded default when the call
/// fails.
/// </summary>
public static int CubeGetType(Ixvevio.Core.COMPOSITE ImageCube, out Ixvevio.Spectral.CubeType cubeType) {
  int rawCubeType = 0;
  int hr = CVSpectralLib.CubeGetType(ImageCube, out rawCubeType);
  cubeType = (Ixvevio.Spectral.CubeType)rawCubeType;
  return hr;
}

/// <summary>
/// The data type code is passed through as a raw Int32 and is assigned even on failure.
/// </summary>
public static int CubeGetDatatype(Ixvevio.Core.COMPOSITE ImageCube, out Int32 Datatype) {
  int rawDataType = 0;
  int hr = CVSpectralLib.CubeGetDatatype(ImageCube, out rawDataType);
  Datatype = rawDataType;
  return hr;
}

/// <summary>
/// Produces a cube in the target interleave. The enum is cast to Int32, and TargetMapped is
/// forwarded unchanged.
/// </summary>
public static int CreateTransposedCube(Ixvevio.Core.COMPOSITE ImageCubeIn, Ixvevio.Spectral.ViewPerspective TargetInterleaveType, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  ImageCubeOut = null;
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CreateTransposedCube(ImageCubeIn, (Int32)TargetInterleaveType, TargetMapped, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CreateTransposedCube(Ixvevio.Core.COMPOSITE ImageCubeIn, Ixvevio.Spectral.ViewPerspective TargetInterleaveType, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.SharedComposite ImageCubeOut) {
  ImageCubeOut = null;
  Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
  int hr = CreateTransposedCube(ImageCubeIn, TargetInterleaveType, TargetMapped, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut);
  return hr;
}

/// <summary>
/// Sequential layout keeps Min then Max in declaration order for the native side.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Range {
  public System.Int32 Min;
  public System.Int32 Max;
}
/// <summary>
/// Six consecutive Int32 values in the order Samples, Lines, Bands, with each holding Min then Max.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Cuboid {
  public Ixvevio.Spectral.Range Samples;
  public Ixvevio.Spectral.Range Lines;
  public Ixvevio.Spectral.Range Bands;
}
/// <summary>
/// Crops to ClipBox. The plain overload wraps the result as a COMPOSITE, and the Shared one uses
/// SharedComposite(…, false).
/// </summary>
public static int CreateCroppedCube(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.Cuboid ClipBox, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  ImageCubeOut = null;
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  // ClipBox is a by-value copy, so passing it by ref exposes only that copy, and native writes do
  // not reach the caller.
  int hr = CVSpectralLib.CreateCroppedCube(ImageCube, ref ClipBox, TargetMapped, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CreateCroppedCube(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.Cuboid ClipBox, [MarshalAs(UnmanagedType.Bool)] bool TargetMapped, out Ixvevio.SharedComposite ImageCubeOut) {
  ImageCubeOut = null;
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CreateCroppedCube(ImageCube, ref ClipBox, TargetMapped, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut, false);
  return hr;
}

/// <summary>
/// Reads one pixel's spectrum at (SampleIndex, LineIndex) in two calls: a sizing call, then a fill
/// call into a long array of the reported length.
/// </summary>
public static int CubeGetSpectrumAsInteger(Ixvevio.Core.COMPOSITE ImageCube, Int32 SampleIndex, Int32 LineIndex, out Int64[] SpectralPixelValues) {
  IntPtr ip_SpectralPixelValues_l = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetSpectrumAsInteger(ImageCube, SampleIndex, LineIndex, IntPtr.Zero, out ip_SpectralPixelValues_l);
  // The fill call runs if the sizing call succeeded or if it reported a positive length despite a
  // negative status. A successful call reporting 0 yields an empty array.
  if (ip_SpectralPixelValues_l.ToInt64() > 0 || hr >= 0) {
    // The array is sized exactly from the reported length, for example 224 elements for a length
    // of 224.
    Int64[] p_SpectralPixelValues = new Int64[ip_SpectralPixelValues_l.ToInt64()];
    hr = CVSpectralLib.CubeGetSpectrumAsInteger(ImageCube, SampleIndex, LineIndex, p_SpectralPixelValues, ref ip_SpectralPixelValues_l);
    if (hr >= 0) {
      SpectralPixelValues = p_SpectralPixelValues;
      return hr;
    }
  }
  SpectralPixelValues = null;
  return hr;
}
public static int CubeGetSpectrumAsDouble(Ixvevio.Core.COMPOSITE ImageCube, Int32 SampleIndex, Int32 LineIndex, out double[] SpectralPixelValues) {
  IntPtr ip_SpectralPixelValues_l = IntPtr.Zero;
  int hr = CVSpectralLib.CubeGetSpectrumAsDouble(ImageCube, SampleIndex, LineIndex, IntPtr.Zero, out ip_SpectralPixelValues_l);
  // Same flow as the integer version, but it fills a double array. The values stay null unless the
  // second call succeeds.
  if (ip_SpectralPixelValues_l.ToInt64() > 0 || hr >= 0) {
    double[] p_SpectralPixelValues = new double[ip_SpectralPixelValues_l.ToInt64()];
    hr = CVSpectralLib.CubeGetSpectrumAsDouble(ImageCube, SampleIndex, LineIndex, p_SpectralPixelValues, ref ip_SpectralPixelValues_l);
    if (hr >= 0) {
      SpectralPixelValues = p_SpectralPixelValues;
      return hr;
    }
  }
  SpectralPixelValues = null;
  return hr;
}

/// <summary>
/// The header and binary data are named by two separate paths. The cube wrapper is set only on
/// success, otherwise it is null.
/// </summary>
public static int LoadEnviFileW([MarshalAs(UnmanagedType.LPWStr)] string HeaderFileName, [MarshalAs(UnmanagedType.LPWStr)] string BinaryFileName, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.LoadEnviFileW(HeaderFileName, BinaryFileName, out ip_ImageCubeOut);
  if (hr >= 0) ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut); else ImageCubeOut = null;
  return hr;
}
public static int LoadEnviFileW([MarshalAs(UnmanagedType.LPWStr)] string HeaderFileName, [MarshalAs(UnmanagedType.LPWStr)] string BinaryFileName, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = LoadEnviFileW(HeaderFileName, BinaryFileName, out ip_ImageCubeOut) ;
   if (hr >= 0) ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ; else ImageCubeOut = null ;
   return hr;
}

/// <summary>
/// Writes the cube out as a header file and a binary file, returning only the native status.
/// </summary>
public static int WriteEnviFileW(Ixvevio.Core.COMPOSITE ImageCubeIn, [MarshalAs(UnmanagedType.LPWStr)] string HeaderFileName, [MarshalAs(UnmanagedType.LPWStr)] string BinaryFileName) {
  return CVSpectralLib.WriteEnviFileW(ImageCubeIn, HeaderFileName, BinaryFileName);
}

/// <summary>
/// Returns a new cube from the native call. ImageCubeOut is null when the status is negative.
/// </summary>
public static int CubeSwapSamplesAndLines(Ixvevio.Core.COMPOSITE ImageCubeIn, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeSwapSamplesAndLines(ImageCubeIn, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeSwapSamplesAndLines(Ixvevio.Core.COMPOSITE ImageCubeIn, out Ixvevio.SharedComposite ImageCubeOut) {
  Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
  int hr = CubeSwapSamplesAndLines(ImageCubeIn, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut);
  return hr;
}

/// <summary>
/// Only one method is defined. Its value 0 is passed as an Int32 flag to CubeNormalize.
/// </summary>
public enum NormalizationMethod {
  CVSNM_AverageReferences1 = 0,
}

/// <summary>
/// Takes the input cube plus white and black reference cubes in this fixed argument order, and
/// forwards the method as Int32.
/// </summary>
public static int CubeNormalize(Ixvevio.Core.COMPOSITE ImageCubeIn, Ixvevio.Core.COMPOSITE WhiteReference, Ixvevio.Core.COMPOSITE BlackReference, Ixvevio.Spectral.NormalizationMethod NormalizationFlag, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeNormalize(ImageCubeIn, WhiteReference, BlackReference, (Int32)NormalizationFlag, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeNormalize(Ixvevio.Core.COMPOSITE ImageCubeIn, Ixvevio.Core.COMPOSITE WhiteReference, Ixvevio.Core.COMPOSITE BlackReference, Ixvevio.Spectral.NormalizationMethod NormalizationFlag, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CubeNormalize(ImageCubeIn, WhiteReference, BlackReference, NormalizationFlag, out ip_ImageCubeOut) ;
   if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ;
   return hr;
}

/// <summary>
/// Multiplies two cubes. ClipResults is forwarded as a Win32 BOOL, and the output is wrapped only
/// on success.
/// </summary>
public static int CubeMultiplication(Ixvevio.Core.COMPOSITE ImageCube1, Ixvevio.Core.COMPOSITE ImageCube2, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeMultiplication(ImageCube1, ImageCube2, ClipResults, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeMultiplication(Ixvevio.Core.COMPOSITE ImageCube1, Ixvevio.Core.COMPOSITE ImageCube2, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CubeMultiplication(ImageCube1, ImageCube2, ClipResults, out ip_ImageCubeOut) ;
   if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ;
   return hr;
}

/// <summary>
/// Dividend comes first and Divisor second. This call takes no ClipResults flag, unlike the other
/// arithmetic operations.
/// </summary>
public static int CubeDivision(Ixvevio.Core.COMPOSITE Dividend, Ixvevio.Core.COMPOSITE Divisor, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeDivision(Dividend, Divisor, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeDivision(Ixvevio.Core.COMPOSITE Dividend, Ixvevio.Core.COMPOSITE Divisor, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CubeDivision(Dividend, Divisor, out ip_ImageCubeOut) ;
   if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ;
   return hr;
}

/// <summary>
/// Addition follows the same pattern as multiplication: both cubes plus ClipResults are forwarded,
/// with null output on failure.
/// </summary>
public static int CubeAddition(Ixvevio.Core.COMPOSITE ImageCube1, Ixvevio.Core.COMPOSITE ImageCube2, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeAddition(ImageCube1, ImageCube2, ClipResults, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeAddition(Ixvevio.Core.COMPOSITE ImageCube1, Ixvevio.Core.COMPOSITE ImageCube2, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CubeAddition(ImageCube1, ImageCube2, ClipResults, out ip_ImageCubeOut) ;
   if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ;
   return hr;
}

/// <summary>
/// Minuend comes first and Subtrahend second. ClipResults is forwarded like the other arithmetic
/// calls.
/// </summary>
public static int CubeSubtraction(Ixvevio.Core.COMPOSITE Minuend, Ixvevio.Core.COMPOSITE Subtrahend, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.Core.COMPOSITE ImageCubeOut) {
  IntPtr ip_ImageCubeOut = IntPtr.Zero;
  int hr = CVSpectralLib.CubeSubtraction(Minuend, Subtrahend, ClipResults, out ip_ImageCubeOut);
  if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.Core.COMPOSITE(ip_ImageCubeOut);
  return hr;
}
public static int CubeSubtraction(Ixvevio.Core.COMPOSITE Minuend, Ixvevio.Core.COMPOSITE Subtrahend, [MarshalAs(UnmanagedType.Bool)] bool ClipResults, out Ixvevio.SharedComposite ImageCubeOut) {
    Ixvevio.Core.COMPOSITE ip_ImageCubeOut;
   int hr = CubeSubtraction(Minuend, Subtrahend, ClipResults, out ip_ImageCubeOut) ;
   if (hr < 0) ImageCubeOut = null; else ImageCubeOut = new Ixvevio.SharedComposite(ip_ImageCubeOut) ;
   return hr;
}

/// <summary>
/// Only linear interpolation is defined. It is sent as Int32 0 to CreateInterpolator.
/// </summary>
public enum InterpolationMethod {
  CVSIM_linear = 0,
}

/// <summary>
/// CIE standard illuminants. CVSSI_UNDEFINED (0) is also the value InterpolatorGetIlluminant
/// reports on failure.
/// </summary>
public enum StdIlluminant {
  CVSSI_UNDEFINED = 0,
  CVSSI_E = 1,
  CVSSI_A = 2,
  CVSSI_D50 = 3,
  CVSSI_D65 = 4,
}

/// <summary>
/// CIE standard observers. CVSSO_UNDEFINED (0) is also the value InterpolatorGetObserver reports on
/// failure.
/// </summary>
public enum StdObserver {
  CVSSO_UNDEFINED = 0,
  CVSSO_CIE2006_2deg = 1,
  CVSSO_CIE2006_10deg = 2,
  CVSSO_CIE1964_10deg = 3,
  CVSSO_CIE1931_2deg = 4,
}

/// <summary>
/// Builds an interpolator for a cube from the observer, illuminant and interpolation method, each
/// cast to Int32. The result is needed by the color conversions below.
/// </summary>
public static int CreateInterpolator(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.StdObserver Observer, Ixvevio.Spectral.StdIlluminant Illuminant, Ixvevio.Spectral.InterpolationMethod InterpolationFlag, out Ixvevio.Spectral.INTERPOLATOR Interpolator) {
  Interpolator = null;
  IntPtr ip_Interpolator = IntPtr.Zero;
  int hr = CVSpectralLib.CreateInterpolator(ImageCube, (Int32)Observer, (Int32)Illuminant, (Int32)InterpolationFlag, out ip_Interpolator);
  if (hr < 0) Interpolator = null; else Interpolator = new Ixvevio.Spectral.INTERPOLATOR(ip_Interpolator);
  return hr;
}
/// <summary>
/// Wraps the result with SharedInterpolator(…, false) and leaves it null when the status is
/// negative.
/// </summary>
public static int CreateInterpolator(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.StdObserver Observer, Ixvevio.Spectral.StdIlluminant Illuminant, Ixvevio.Spectral.InterpolationMethod InterpolationFlag, out Ixvevio.SharedInterpolator Interpolator) {
    Ixvevio.Spectral.INTERPOLATOR ip_Interpolator;
   int hr = CreateInterpolator(ImageCube, Observer, Illuminant, InterpolationFlag, out ip_Interpolator) ;
   if (hr < 0) Interpolator = null; else Interpolator = new Ixvevio.SharedInterpolator(ip_Interpolator, false) ;
   return hr;
}

/// <summary>
/// Handle wrapper for an interpolator. It has the same int, long and IntPtr constructors and
/// implicit conversions as METADATA, plus a constructor that takes a METADATA handle.
/// </summary>
public class INTERPOLATOR : Ixvevio.Image.OBJ {
  public INTERPOLATOR(int handle) : base(handle) {} 
  public INTERPOLATOR(long handle) : base(handle) {} 
  public INTERPOLATOR(IntPtr handle) : base(handle) {} 
  public INTERPOLATOR(Ixvevio.Spectral.METADATA handle) : base(handle.ToIntPtr()) {} 
  public static implicit operator Ixvevio.Spectral.INTERPOLATOR(int handle) {
    return new Ixvevio.Spectral.INTERPOLATOR(handle);
  }
  public static implicit operator Ixvevio.Spectral.INTERPOLATOR(long handle) {
    return new Ixvevio.Spectral.INTERPOLATOR(handle);
  }
  public static implicit operator Ixvevio.Spectral.INTERPOLATOR(IntPtr handle) {
    return new Ixvevio.Spectral.INTERPOLATOR(handle);
  }
}
/// <summary>
/// Falls back to CVSSO_UNDEFINED on failure. A successful code is cast without a range check.
/// </summary>
public static int InterpolatorGetObserver(Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Spectral.StdObserver Observer) {
  int rawObserver = 0;
  int hr = CVSpectralLib.InterpolatorGetObserver(Interpolator, out rawObserver);
  if (hr < 0) Observer = Ixvevio.Spectral.StdObserver.CVSSO_UNDEFINED; else Observer = (Ixvevio.Spectral.StdObserver)rawObserver;
  return hr;
}
/// <summary>
/// Falls back to CVSSI_UNDEFINED on failure, otherwise casts the raw code.
/// </summary>
public static int InterpolatorGetIlluminant(Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Spectral.StdIlluminant Illuminant) {
  int rawIlluminant = 0;
  int hr = CVSpectralLib.InterpolatorGetIlluminant(Interpolator, out rawIlluminant);
  if (hr < 0) Illuminant = Ixvevio.Spectral.StdIlluminant.CVSSI_UNDEFINED; else Illuminant = (Ixvevio.Spectral.StdIlluminant)rawIlluminant;
  return hr;
}

/// <summary>
/// Fetches the interpolator's wavelengths in two calls: a sizing call, then a fill call into a
/// double array of the reported length.
/// </summary>
public static int InterpolatorGetWavelengths(Ixvevio.Spectral.INTERPOLATOR Interpolator, out double[] WavelengthArray) {
  IntPtr ip_WavelengthArray_l = IntPtr.Zero;
  int hr = CVSpectralLib.InterpolatorGetWavelengths(Interpolator, IntPtr.Zero, out ip_WavelengthArray_l);
  // Unlike the spectrum getters, a failed sizing call always ends here with a null array, even if
  // it reported a length.
  if (hr >= 0) {
    double[] p_WavelengthArray = new double[ip_WavelengthArray_l.ToInt64()];
    hr = CVSpectralLib.InterpolatorGetWavelengths(Interpolator, p_WavelengthArray, ref ip_WavelengthArray_l);
    if (hr >= 0) {
      WavelengthArray = p_WavelengthArray;
      return hr;
    }
  }
  WavelengthArray = null;
  return hr;
}

/// <summary>
/// Converts the whole cube to an XYZ image using the interpolator's observer and illuminant.
/// ImageOut is null on failure.
/// </summary>
public static int ConvertCubeToXYZ(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Image.IMG ImageOut) {
  IntPtr ip_ImageOut = IntPtr.Zero;
  int hr = CVSpectralLib.ConvertCubeToXYZ(ImageCube, Interpolator, out ip_ImageOut);
  if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.Image.IMG(ip_ImageOut);
  return hr;
}
public static int ConvertCubeToXYZ(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.SharedImg ImageOut) {
    Ixvevio.Image.IMG ip_ImageOut;
   int hr = ConvertCubeToXYZ(ImageCube, Interpolator, out ip_ImageOut) ;
   if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.SharedImg(ip_ImageOut) ;
   return hr;
}

/// <summary>
/// Goes straight from cube to Lab, without returning the intermediate XYZ image that
/// ConvertCubeToXYZ yields.
/// </summary>
public static int ConvertCubeToLab(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Image.IMG ImageOut) {
  IntPtr ip_ImageOut = IntPtr.Zero;
  int hr = CVSpectralLib.ConvertCubeToLab(ImageCube, Interpolator, out ip_ImageOut);
  if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.Image.IMG(ip_ImageOut);
  return hr;
}
public static int ConvertCubeToLab(Ixvevio.Core.COMPOSITE ImageCube, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.SharedImg ImageOut) {
    Ixvevio.Image.IMG ip_ImageOut;
   int hr = ConvertCubeToLab(ImageCube, Interpolator, out ip_ImageOut) ;
   if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.SharedImg(ip_ImageOut) ;
   return hr;
}

/// <summary>
/// Converts an XYZ image, such as one from ConvertCubeToXYZ, to Lab with the same interpolator.
/// </summary>
public static int ConvertXYZToLab(Ixvevio.Image.IMG ImageIn, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Image.IMG ImageOut) {
  IntPtr ip_ImageOut = IntPtr.Zero;
  int hr = CVSpectralLib.ConvertXYZToLab(ImageIn, Interpolator, out ip_ImageOut);
  if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.Image.IMG(ip_ImageOut);
  return hr;
}
public static int ConvertXYZToLab(Ixvevio.Image.IMG ImageIn, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.SharedImg ImageOut) {
    Ixvevio.Image.IMG ip_ImageOut;
   int hr = ConvertXYZToLab(ImageIn, Interpolator, out ip_ImageOut) ;
   if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.SharedImg(ip_ImageOut) ;
   return hr;
}

/// <summary>
/// Final step of the chain: turns a Lab image into an RGB8 image, with null output on failure.
/// </summary>
public static int ConvertLabToRGB8(Ixvevio.Image.IMG ImageIn, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.Image.IMG ImageOut) {
  IntPtr ip_ImageOut = IntPtr.Zero;
  int hr = CVSpectralLib.ConvertLabToRGB8(ImageIn, Interpolator, out ip_ImageOut);
  if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.Image.IMG(ip_ImageOut);
  return hr;
}
public static int ConvertLabToRGB8(Ixvevio.Image.IMG ImageIn, Ixvevio.Spectral.INTERPOLATOR Interpolator, out Ixvevio.SharedImg ImageOut) {
    Ixvevio.Image.IMG ip_ImageOut;
   int hr = ConvertLabToRGB8(ImageIn, Interpolator, out ip_ImageOut) ;
   if (hr < 0) ImageOut = null; else ImageOut = new Ixvevio.SharedImg(ip_ImageOut) ;
   return hr;
}

}
}
