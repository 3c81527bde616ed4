//#============================================================================
//#   THIS FILE IS UNDER AUTOMATIC CREATION. DO NOT MAKE ANY CHANGES TO IT
//#
//#============================================================================

using System;
using System.Runtime.InteropServices;
using System.Security;
using static Ixvevio.Spectral;


namespace Evtetix.Ixvevio
{
    /// <summary>
    /// Skips the runtime's UnmanagedCode permission demand and stack walk that would otherwise run
    /// on every native call. That matters for per-pixel and per-field calls made in loops. The
    /// class has no access modifier, so it is internal, and callers outside the assembly reach
    /// these entry points only through wrappers.
    /// </summary>
    [SuppressUnmanagedCodeSecurity()]
    class CVSpectralLib
    {
        /// <summary>
        /// Library name with no extension, so the loader adds the platform suffix (CVSpectral.dll
        /// on Windows). The library is loaded on the first call to any binding, so a missing file
        /// shows up as DllNotFoundException there rather than when the class is first touched.
        /// Several imports below spell "CVSpectral" literally instead of using this constant, so
        /// changing the constant alone does not move them.
        /// </summary>
        public const string CVSPECTRALLIB = "CVSpectral";


        #region Meta Data

        // CVSRETURN CVSAPI CVSCreateMetaData( CVSMETADATA * MetaData );

        /// <summary>
        /// Creates a meta data object.
        /// </summary>
        /// <param name="metaData">The created meta data object.</param>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateMetaData")]
        public static extern int CreateMetaData(out IntPtr metaData);

        // CVSRETURN CVSAPI CVSCubeSetMetaData( CVSCUBE * ImageCube, CVSMETADATA * MetaData );

        /// <summary>
        /// Assigns a meta data object to an image cube. If an existing
        /// meta data object is currently assigned to the cube, it will be replaced. Modifications
        /// to the passed meta data object will NOT be reflected to the image cube's meta data
        /// object unless this function is called again. The passed meta data object remains owned
        /// by the caller. If the same meta data object is assigned to more than one image cube,
        /// changes made to that object will be visible to all these image cubes.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeSetMetaData")]
        public static extern int CubeSetMetaData(IntPtr imageCube, IntPtr metaData);

        // CVSRETURN CVSAPI CVSCubeGetMetaData( CVSCUBE *ImageCube, CVSMETADATA* MetaData );

        /// <summary>
        /// Returns the current meta data object from an image cube. The returned object is a shared reference;
        /// modifications made to this object will be visible to all other image cubes that 
        /// reference the same meta data object. You mustn't call CVSReleaseObject() to free this
        /// object. It will automatically be freed with the image cube that owns it. If no meta data
        /// object is currently assigned to the image cube, and empty meta data object will be created,
        /// assigned to the image cube and returned to the caller.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetMetaData")]
        public static extern int CubeGetMetaData(IntPtr imageCube, out IntPtr metaData);

        // CVSRETURN CVSAPI CVSMetaDataGetNumberOfFields( CVSMETADATA* MetaData, size_t* NumberOfFields );

        /// <summary>
        /// Returns the number of fields in the meta data object.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetNumberOfFields")]
        public static extern int MetaDataGetNumberOfFields(IntPtr metaData, out IntPtr numberOfFields);

        /// <summary>
        /// Returns a field's name as UTF16 string representation.
        /// For every meta data field, there is one defined name string and one, multiple or no
        /// value(s). The name string is stored as UTF16 string. Converting the return code to a string
        /// provides an 'English' description of the error code.
        /// <see cref="CVSMetaDataGetFieldnameAsString"/>
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetFieldnameAsStringW")]
        public static extern int MetaDataGetFieldnameAsStringW(IntPtr MetaData, int fieldIndex, IntPtr fieldName, out IntPtr fieldNameSize);

        /// <summary>
        /// Second form of the same entry point. Get the length first with the IntPtr overload above
        /// and IntPtr.Zero as the buffer. Then pass a StringBuilder with room for that length plus
        /// the terminator, and the length itself through fieldNameSize. For a 12-character name,
        /// use new StringBuilder(13) with fieldNameSize = (IntPtr)12. The size is a size_t, so
        /// IntPtr keeps it at pointer width on both 32- and 64-bit processes.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetFieldnameAsStringW")]
		public static extern int MetaDataGetFieldnameAsStringW(IntPtr MetaData, int fieldIndex,
            [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder fieldName, ref IntPtr fieldNameSize);

        // CVSRETURN CVSAPI CVSMetaDataIsFieldDefined( CVSMETADATA* MetaData, size_t FieldIndex, CVSINT8 * IsDefined );

        /// <summary>
        /// Returns the current value defined state for a given field. 
        /// Calling this function succeeds even if the field is not defined. 
        /// <p/>
        /// For a definition of field index and name, refer to "Metadata Entries" in the documentation.
        /// <p/>
        /// For every meta data field, there is one defined name string and one, multiple or no value(s).
        /// Both, as well as the field type can be retrieved using the functions <c>CVSMetaDataGetFieldname</c>
        /// and <c>CVSMetaDataGetFieldType</c>. A field may be defined with or without values.
        /// </summary>
        /// <param name="metaData">A pointer to the meta data object.</param>
        /// <param name="fieldIndex">The index of the field.</param>
        /// <param name="isDefined">A pointer to a bool that receives the value defined state.</param>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataIsFieldDefined")]
        public static extern int MetaDataIsFieldDefined(IntPtr metaData, int fieldIndex, [MarshalAs(UnmanagedType.I1)] out bool isDefined);

        // CVSRETURN CVSAPI CVSMetaDataGetFieldType( CVSMETADATA* MetaData, size_t FieldIndex, /* CVSMETADATATYPE */int * Type);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetFieldType")]
        public static extern int MetaDataGetFieldType(IntPtr MetaData, int FieldIndex, out int Type);

        // CVSRETURN CVSAPI CVSMetaDataSetAsStringW(CVSMETADATA* MetaData, size_t FieldIndex, const wchar_t* Value);

        /// <summary>
        /// Sets a field's value. Previous value is replaced.
        /// Setting the value as a string or array of strings marks the field as a string.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataSetAsStringW")]
        public static extern int MetaDataSetAsStringW(IntPtr MetaData, int FieldIndex,
            [MarshalAs(UnmanagedType.LPWStr)] string Value);

        /// <summary>
        /// Sets a field's value. Previous value is replaced.
        /// Deprecated. Do not use.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataSetAsString")]
        public static extern int MetaDataSetAsString(IntPtr MetaData, int FieldIndex,
            [MarshalAs(UnmanagedType.LPStr)] string Value);

        // CVSRETURN CVSAPI CVSMetaDataSetAsInteger(CVSMETADATA* MetaData, size_t FieldIndex, CVSINT64 Value);

        /// <summary>
        /// Sets a field's value. Previous value is replaced.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataSetAsInteger")]
        public static extern int MetaDataSetAsInteger(IntPtr MetaData, int FieldIndex, long Value);

        // CVSRETURN CVSAPI CVSMetaDataSetAsFloat(CVSMETADATA* MetaData, size_t FieldIndex, double Value);

        /// <summary>
        /// Sets a field's value. Previous value is replaced.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataSetAsFloat")]
        public static extern int MetaDataSetAsFloat(IntPtr MetaData, int FieldIndex, double Value);


        // CVSRETURN CVSAPI CVSMetaDataAddToStringArrayW(CVSMETADATA* MetaData, size_t FieldIndex, const wchar_t* Element);

        /// <summary>
        /// Adds an element to the field's existing array.
        /// Setting the value as a string or array of strings marks the field as a string.
        /// </summary>
        /// <exception cref="ErrorException">CVSERR_TYPEMISMATCH The field contains a
        /// scalar type (use SetAs...()) or is of another type, e.g. string type
        /// (use MetaDataSetAsString()).</exception>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataAddToStringArrayW")]
        public static extern int MetaDataAddToStringArrayW(IntPtr MetaData, int FieldIndex,
            [MarshalAs(UnmanagedType.LPWStr)] string Element);


        /// <summary>
        /// Adds an element to the field's existing array.
        /// </summary>
        /// <exception cref="ErrorException">CVSERR_TYPEMISMATCH The field contains a
        /// scalar type (use SetAs...()) or is of another type, e.g. string type
        /// (use MetaDataSetAsString()).</exception>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataAddToStringArray")]
        public static extern int MetaDataAddToStringArray(IntPtr MetaData, int FieldIndex,
           [MarshalAs(UnmanagedType.LPStr)] string Element);

        // CVSRETURN CVSAPI CVSMetaDataAddToIntegerArray(CVSMETADATA* MetaData, size_t FieldIndex, CVSINT64 Element);

        /// <summary>
        /// Adds an element to the field's existing array.
        /// </summary>
        /// <exception cref="ErrorException">CVSERR_TYPEMISMATCH The field contains a
        /// scalar type (use SetAs...()) or is of another type, e.g. string type
        /// (use MetaDataSetAsString()).</exception>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataAddToIntegerArray")]
        public static extern int MetaDataAddToIntegerArray(IntPtr MetaData, int FieldIndex, long Element);

        // CVSRETURN CVSAPI CVSMetaDataAddToFloatArray(CVSMETADATA* MetaData, size_t FieldIndex, double Element);

        /// <summary>
        /// Adds an element to the field's existing array.
        /// </summary>
        /// <exception cref="ErrorException">CVSERR_TYPEMISMATCH The field contains a
        /// scalar type (use SetAs...()) or is of another type, e.g. string type
        /// (use MetaDataSetAsString()).</exception>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataAddToFloatArray")]
        public static extern int MetaDataAddToFloatArray(IntPtr MetaData, int FieldIndex, double Element);

        // CVSRETURN CVSAPI CVSMetaDataClearField(CVSMETADATA* MetaData, size_t FieldIndex);

        /// <summary>
        /// Clears a field.
        /// Removes all elements from a fields array, or empties a strings.
        /// After this call, the field is defined but empty.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataClearField")]
        public static extern int MetaDataClearField(IntPtr MetaData, int FieldIndex);

        // CVSRETURN CVSAPI CVSMetaDataGetAsStringW(CVSMETADATA* MetaData, size_t FieldIndex, wchar_t* Value, size_t* ValueSize);

        /// <summary>
        /// Reads a metadata value as UTF16 string.
        /// There are two different calling forms for this function.
        /// One returns the number of characters in the string, the other
        /// returns the actual string.
        /// In both cases ValueSize receives the numbers of characters in the string.
        /// First, call the function with Value = 0 to obtain the length of the string.
        /// Allocate memory for the string buffer plus one string-terminating character.
        /// Than call the function again, this time with the length obtained by the first
        /// call. The required buffer size does not include the string-terminating character.
        /// The string will be zero-terminated.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetAsStringW")]
        public static extern int MetaDataGetAsStringW(IntPtr MetaData, int FieldIndex,
            IntPtr Value, out IntPtr ValueSize);

        /// <summary>
        /// Buffer-filling form of the two-call pattern described in the summary above. For the
        /// value "abc", the first call with IntPtr.Zero reports 3; the second call then takes new
        /// StringBuilder(4) and ValueSize = (IntPtr)3. The reported size never counts the
        /// terminator, so a builder sized to exactly that value is one character short.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetAsStringW")]
        public static extern int MetaDataGetAsStringW(IntPtr MetaData, int FieldIndex,
            [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder Value, ref IntPtr ValueSize);


        // CVSRETURN CVSAPI CVSMetaDataGetAsString(CVSMETADATA* MetaData, size_t FieldIndex, char* Value, size_t* ValueSize);
        
        /// <summary>
        /// Deprecated. Do not use.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetAsString")]
        public static extern int MetaDataGetAsString(IntPtr MetaData, int FieldIndex,
            IntPtr Value, out IntPtr ValueSize);

        /// <summary>
        /// Deprecated. Do not use.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetAsString")]
        public static extern int MetaDataGetAsString(IntPtr MetaData, int FieldIndex,
            [MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder Value, ref IntPtr ValueSize);


        // CVSRETURN CVSAPI CVSMetaDataGetAsInteger(CVSMETADATA* MetaData, size_t FieldIndex, CVSINT64* Value);

        /// <summary>
        /// Reads a metadata value as integer.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSMetaDataGetAsInteger")]
        public static extern int MetaDataGetAsInteger(IntPtr MetaData, int FieldIndex, out long Value);

        // CVSRETURN CVSAPI CVSMetaDataGetAsFloat(CVSMETADATA* MetaData, size_t FieldIndex, double* Value);

        /// <summary>
        /// Reads a metadata value as double.
        /// </summary>
        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsFloat")]
        public static extern int MetaDataGetAsFloat(IntPtr MetaData, int FieldIndex, out double Value);


        // CVSRETURN CVSAPI CVSMetaDataGetAsStringArrayW(CVSMETADATA* MetaData, size_t FieldIndex, size_t ElementIndex,
        // wchar_t* Element, size_t* StringLength);

        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsStringArrayW")]
        public static extern int MetaDataGetAsStringArrayW(IntPtr MetaData, int FieldIndex, int ElementIndex,
            IntPtr Element, out IntPtr StringLength);

        /// <summary>
        /// Reads one element of a string-array field per call, using the same length-then-buffer
        /// pattern as MetaDataGetAsStringW. The number of elements to iterate comes from
        /// MetaDataGetArraySize.
        /// </summary>
        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsStringArrayW")]
        public static extern int MetaDataGetAsStringArrayW(IntPtr MetaData, int FieldIndex, int ElementIndex,
            [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder Element, ref IntPtr StringLength);


        /// <summary>
        /// Narrow-character form. LPStr strings pass through the current ANSI code page, so
        /// characters outside it do not survive the round trip; the W variants above keep UTF-16
        /// intact.
        /// </summary>
        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsStringArray")]
        public static extern int MetaDataGetAsStringArray(IntPtr MetaData, int FieldIndex, int ElementIndex,
          IntPtr Element, out IntPtr StringLength);

        /// <summary>
        /// StringBuilder form of the narrow reader. It follows the same sizing rule: capacity is
        /// the reported length plus one, and the length itself goes in through StringLength.
        /// </summary>
        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsStringArray")]
        public static extern int MetaDataGetAsStringArray(IntPtr MetaData, int FieldIndex, int ElementIndex,
            [MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder Element, ref IntPtr StringLength);

        // CVSRETURN CVSAPI CVSMetaDataGetAsIntegerArray(CVSMETADATA* MetaData, size_t FieldIndex, size_t ElementIndex, CVSINT64* Value);

        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsIntegerArray")]
        public static extern int MetaDataGetAsIntegerArray(IntPtr MetaData, int FieldIndex, int ElementIndex, out long Value);

        // CVSRETURN CVSAPI CVSMetaDataGetAsFloatArray(CVSMETADATA* MetaData, size_t FieldIndex, size_t ElementIndex, double* Value);

        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetAsFloatArray")]
        public static extern int MetaDataGetAsFloatArray(IntPtr MetaData, int FieldIndex, int ElementIndex, out double Value);

        // CVSRETURN CVSAPI CVSMetaDataGetArraySize(CVSMETADATA* MetaData, size_t FieldIndex, size_t* NumberOfElements);

        [DllImport("CVSpectral", EntryPoint = "CVSMetaDataGetArraySize")]
        public static extern int MetaDataGetArraySize(IntPtr MetaData, int FieldIndex, out IntPtr NumberOfElements);
        #endregion // Meta Data

        #region Cubes

        // CVSRETURN CVSAPI CVSCreateContinuousCube(int NumberOfSamples, int NumberOfLines, int NumberOfBands, int DataType, int BufferLayout, CVSCUBE** ImageCube);

        /// <summary>
        /// Creates a new empty image cube. An image cube holds three-dimensional data, that is an image
        /// consisting of a 2D matrix and a third dimension that compasses multiple such values per
        /// pixel at the same position in the 2D matrix.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateContinuousCube")]
        public static extern int CreateContinuousCube(int NumberOfSamples, int NumberOfLines,
            int NumberOfBands, int DataType, int BufferLayout, out IntPtr ImageCube);


        // CVSRETURN CVSAPI CVSCreateStackedCube(CVSIMAGE** ImageArray, size_t NumberOfImages, int SourceInterleaveType, CVSCUBE** ImageCube);

        /// <summary>
        /// Creates a new image cube from an array of images.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateStackedCube")]
        public static extern int CreateStackedCube([MarshalAs(UnmanagedType.LPArray)] IntPtr[] ImageArray,
            IntPtr NumberOfImages, int SourceInterleaveType, out IntPtr ImageCube);

        // CVSRETURN CVSAPI CVSCreateDuplicatedContinuousCube(CVSCUBE* ImageCubeIn, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Duplicates an image cube. The duplicated image cube has the continuous layout type,
        /// regardless of the layout type of the original input.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateDuplicatedContinuousCube")]
        public static extern int CreateDuplicatedContinuousCube(IntPtr ImageCubeIn, out IntPtr ImageCubeOut);

        // CVSRETURN CVSAPI CVSCreateCubeFromPointer(void* pCubeMemory, const int* NumbersOfDimensions, int DataType, const int* IncrementsOfDimensions, PFFINALRELEASE ReleaseCallback, void* pPrivate, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Creates an image cube from a pointer
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateCubeFromPointer")]
        public static extern int CreateCubeFromPointer(IntPtr pCubeMemory, [MarshalAs(UnmanagedType.LPArray)] int[] NumbersOfDimensions,
            int DataType, [MarshalAs(UnmanagedType.LPArray)] int[] IncrementsOfDimensions, PFFINALRELEASE ReleaseCallback,
            IntPtr pPrivate, out IntPtr ImageCubeOut);

        // CVSRETURN CVSAPI CVSCubeGetSlice(CVSCUBE* ImageCube, size_t PlaneIndex, CVSINT8 TargetMapped, CVSIMAGE** ImageOut);

        /// <summary>
        /// Returns a slice out of an Image Cube
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetSlice")]
        public static extern int CubeGetSlice(IntPtr ImageCube, int PlaneIndex, bool TargetMapped, out IntPtr ImageOut);

        // CVSRETURN CVSAPI CVSCubeGetBufferView(CVSCUBE* ImageCube, CVSBUFFERVIEW** BufferView);

        /// <summary>
        /// Returns a buffer view from an Image Cube
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetBufferView")]
        public static extern int CubeGetBufferView(IntPtr ImageCube, out IntPtr BufferView);

        // CVSRETURN CVSAPI CVSCubeGetType(CVSCUBE* ImageCube, int* CubeType);

        /// <summary>
        /// Returns an image cube's layout type
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetType")]
        public static extern int CubeGetType(IntPtr ImageCube, out int CubeType);

        // CVSRETURN CVSAPI CVSCubeGetDatatype(CVSCUBE* ImageCube, int* DataType);

        /// <summary>
        /// Returns an image cube's data type
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetDatatype")]
        public static extern int CubeGetDatatype(IntPtr ImageCube, out int DataType);


        // CVSRETURN CVSAPI CVSCreateTransposedCube(CVSCUBE* ImageCubeIn, int TargetInterleaveType, CVSINT8 TargetMapped, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Transposes the dimensions of an image cube, creating a new image cube which has a
        /// different order of samples, lines and bands than the input image cube. The memory in the output cube will be
        /// allocated as needed.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateTransposedCube")]
        public static extern int CreateTransposedCube(IntPtr ImageCubeIn, int TargetInterleaveType,
            bool TargetMapped, out IntPtr ImageCubeOut);


        // CVSRETURN CVSAPI CVSCreateCroppedCube(CVSCUBE * ImageCube, const CVSCUBOID * ClipBox, CVSINT8 TargetMapped, CVSCUBE ** ImageCubeOut);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateCroppedCube")]
        public static extern int CreateCroppedCube(IntPtr ImageCube, ref Cuboid ClipBox, bool TargetMapped, out IntPtr ImageCubeOut);


        // CVSRETURN CVSAPI CVSCubeGetSpectrumAsInteger(CVSCUBE * ImageCube, size_t SampleIndex, size_t LineIndex, CVSINT64 * SpectralPixelValues, size_t * NumberOfBands);

        /// <summary>
        /// Extracts the spectrum from an image cube for a given position with sample and
        /// line index as integer values.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetSpectrumAsInteger")]
        public static extern int CubeGetSpectrumAsInteger(IntPtr ImageCube, int SampleIndex, int LineIndex,
            [Out,MarshalAs(UnmanagedType.LPArray)] long[] SpectralPixelValues, ref IntPtr NumberOfBands);

        /// <summary>
        /// Raw-pointer form. NumberOfBands only comes back out here, so any buffer passed must
        /// already hold every band at 8 bytes per CVSINT64. For example, 224 bands need 1792 bytes.
        /// In the long[] overload above, the blittable array is pinned for the call and written in
        /// place. The marshaller does not know its length, so the array must be at least as long as
        /// the band count.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetSpectrumAsInteger")]
        public static extern int CubeGetSpectrumAsInteger(IntPtr ImageCube, int SampleIndex, int LineIndex,
            IntPtr SpectralPixelValues, out IntPtr NumberOfBands);


        // CVSRETURN CVSAPI CVSCubeGetSpectrumAsDouble(CVSCUBE * ImageCube, size_t SampleIndex, size_t LineIndex, double * SpectralPixelValues, size_t * NumberOfBands);

        /// <summary>
        /// Extracts the spectrum from an image cube for a given position with sample and
        /// line index as floating point values.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetSpectrumAsDouble")]
        public static extern int CubeGetSpectrumAsDouble(IntPtr ImageCube, int SampleIndex, int LineIndex,
            [Out, MarshalAs(UnmanagedType.LPArray)] double[] SpectralPixelValues, ref IntPtr NumberOfBands);

        /// <summary>
        /// Same contract as the integer version, with one double (8 bytes) per band. For example,
        /// 100 bands need 800 bytes. The double[] overload above likewise pins the array, and
        /// native code writes into it without any length check from the marshaller.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeGetSpectrumAsDouble")]
        public static extern int CubeGetSpectrumAsDouble(IntPtr ImageCube, int SampleIndex, int LineIndex,
            IntPtr SpectralPixelValues, out IntPtr NumberOfBands);

        // CVSRETURN CVSAPI CVSCubeSwapSamplesAndLines(CVSCUBE * ImageCubeIn, CVSCUBE * *ImageCubeOut);

        /// <summary>
        /// Returns a new image cube with samples and lines swapped.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeSwapSamplesAndLines")]
        public static extern int CubeSwapSamplesAndLines(IntPtr ImageCubeIn, out IntPtr ImageCubeOut);

        // CVSRETURN CVSAPI CVSCubeNormalize(CVSCUBE * ImageCubeIn, CVSCUBE * WhiteReference, CVSCUBE * BlackReference, int NormalizationMethod, CVSCUBE ** ImageCubeOut);

        /// <summary>
        /// Returns an image cube normalized band-wise, according to a white and black
        /// reference image cube (e.g. to provide dark-field and bright-field correction).
        /// </summary>
        /// <param name="ImageCubeIn">The input image cube</param>
        /// <param name="WhiteReference">The white reference image cube. </param>
        /// <param name="BlackReference">The black reference image cube.</param>
        /// <param name="NormalizationMethod">CVS_NORMALIZATION_RELATIVE_REFLECTANCE: R<sub>ref</sub> = (R<sub>sample</sub>-R<sub>black</sub>)/(R<sub>white</sub>-R<sub>black</sub>)<br/>
        /// CVS_NORMALIZATION_RELATIVE_TRANSMITTANCE: T<sub>ref</sub> = ((T<sub>sample</sub>-T<sub>black</sub>)/(T<sub>white</sub>-T<sub>black</sub>)</param>
        /// <param name="ImageCubeOut">The normalized output cube.</param>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeNormalize")]
        public static extern int CubeNormalize(IntPtr ImageCubeIn, IntPtr WhiteReference, IntPtr BlackReference,
            int NormalizationMethod, out IntPtr ImageCubeOut);

        // CVSRETURN CVSAPI CVSCubeMultiplication(CVSCUBE* ImageCube1, CVSCUBE* ImageCube2, CVSINT8 ClipResults, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Performs a band-wise multiplication of two image cubes. The number of samples, lines and
        /// bands for both cubes must be equal. 
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeMultiplication")]
        public static extern int CubeMultiplication(IntPtr ImageCube1, IntPtr ImageCube2, 
            bool ClipResults, out IntPtr ImageCubeOut);

        // CVSRETURN CVSAPI CVSCubeDivision(CVSCUBE* Dividend, CVSCUBE* Divisor, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Performs a band-wise division of two image cubes. The number of samples, lines and
        /// bands for both cubes must be equal. 
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeDivision")]
        public static extern int CubeDivision(IntPtr Dividend, IntPtr Divisor, out IntPtr ImageCubeOut);


        // CVSRETURN CVSAPI CVSCubeAddition(CVSCUBE* ImageCube1, CVSCUBE* ImageCube2, CVSINT8 ClipResults, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Performs a band-wise addition of two image cubes. The number of samples,
        /// lines, and bands for both cubes must be equal. 
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeAddition")]
        public static extern int CubeAddition(IntPtr ImageCube1, IntPtr ImageCube2,
            bool ClipResults, out IntPtr ImageCubeOut);


        // CVSRETURN CVSAPI CVSCubeSubtraction(CVSCUBE* Minuend, CVSCUBE* Subtrahend, CVSINT8 ClipResults, CVSCUBE** ImageCubeOut);

        /// <summary>
        /// Performs a band-wise subtraction of two image cubes. The number of
        /// samples, lines, and bands for both cubes must be equal. 
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCubeSubtraction")]
        public static extern int CubeSubtraction(IntPtr Minuend, IntPtr Subtrahend, bool ClipResults, out IntPtr ImageCubeOut);


        #endregion Cubes

        #region ENVI data handling

        // CVSRETURN CVSAPI CVSLoadEnviFileW(const wchar_t * HeaderFileName, const wchar_t * BinaryFileName, CVSCUBE ** ImageCubeOut);

        /// <summary>
        /// Reads an Envi-compliant Header- and/or Binary file.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSLoadEnviFileW")]
        public static extern int LoadEnviFileW(
            [MarshalAs(UnmanagedType.LPWStr)] string HeaderFileName,
            [MarshalAs(UnmanagedType.LPWStr)] string BinaryFileName, out IntPtr ImageCubeOut);


        // CVSRETURN CVSAPI CVSWriteEnviFileW(CVSCUBE * ImageCubeIn, const wchar_t * HeaderFileName, const wchar_t * BinaryFileName);

        /// <summary>
        /// Writes an ENVI header and/or binary data file. Specify NULL for either file name to prevent writing the corresponding file.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSWriteEnviFileW")]
        public static extern int WriteEnviFileW(IntPtr ImageCubeIn,
            [MarshalAs(UnmanagedType.LPWStr)] string HeaderFileName,
            [MarshalAs(UnmanagedType.LPWStr)] string BinaryFileName);


        #endregion // ENVI data handling

        #region Color Conversion

        // CVSRETURN CVSAPI CVSCreateInterpolator(const CVSCUBE *, int, int, int, CVSINTERPOLATOR**)
        
        /// <summary>
        /// Creates a spectral interpolator.
        /// </summary>
        /// <remarks>
        /// For speed, create one interpolator before converting any number of cubes.
        /// <p/>
        /// Since it is not known what wavelength(s) the cube data is actually measured at and
        /// what the spacing is between samples, the interpolator will interpolate between known wavelength(s).
        /// For interpolation type "none", the cube must contain data exactly at wavelengths
        /// required for the selected observer, with no spectral data gaps between 230 nm and 830 nm.
        /// </remarks>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSCreateInterpolator")]
        public static extern int CreateInterpolator(IntPtr ImageCube, int Observer, int Illuminant,
            int Interpolation, out IntPtr Interpolator);


        // CVSRETURN CVSAPI CVSInterpolatorGetObserver(const CVSINTERPOLATOR *, int *);

        /// <summary>
        /// Gets the observer type for this interpolator.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSInterpolatorGetObserver")]
        public static extern int InterpolatorGetObserver(IntPtr Interpolator, out int Observer);

        // CVSRETURN CVSAPI CVSInterpolatorGetIlluminant(const CVSINTERPOLATOR *, int *);

        /// <summary>
        /// Gets the illuminant type for this interpolator.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSInterpolatorGetIlluminant")]
        public static extern int InterpolatorGetIlluminant(IntPtr Interpolator, out int Illuminant);

        // CVSRETURN CVSAPI CVSInterpolatorGetWavelengths(const CVSINTERPOLATOR *, double *, size_t *);

        /// <summary>
        /// Gets the wavelengths for which chromatic functions have been interpolated.
        /// </summary>
        /// <remarks>
        /// If observer =  id_observer_none, this returns the wavelengths from the interpolator's cube's metadata.
        /// </remarks>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSInterpolatorGetWavelengths")]
        public static extern int InterpolatorGetWavelengths(IntPtr Interpolator,
            IntPtr WavelengthArray, out IntPtr NumberOfWavelengths);


        /// <summary>
        /// Array form of InterpolatorGetWavelengths. NumberOfWavelengths is passed by reference so
        /// a value can travel in as well as out, while the IntPtr overload above only receives it.
        /// The double[] is pinned rather than copied, so it must be at least as long as the count
        /// passed in.
        /// </summary>
        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSInterpolatorGetWavelengths")]
        public static extern int InterpolatorGetWavelengths(IntPtr Interpolator,
            [Out, MarshalAs(UnmanagedType.LPArray)]double[] WavelengthArray, ref IntPtr NumberOfWavelengths);

        // CVSRETURN CVSAPI CVSConvertCubeToXYZ(const CVSCUBE *, const CVSINTERPOLATOR *, CVSCUBE **);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSConvertCubeToXYZ")]
        public static extern int ConvertCubeToXYZ(IntPtr ImageCube, IntPtr Interpolator, out IntPtr ImageOut);

        // CVSRETURN CVSAPI CVSConvertCubeToLab(const CVSCUBE *, const CVSINTERPOLATOR *, CVSCUBE **);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSConvertCubeToLab")]
        public static extern int ConvertCubeToLab(IntPtr ImageCube, IntPtr Interpolator, out IntPtr ImageOut);

        // CVSRETURN CVSAPI CVSConvertXYZToLab(const CVSCUBE *, const CVSINTERPOLATOR *, CVSCUBE **);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSConvertXYZToLab")]
        public static extern int ConvertXYZToLab(IntPtr ImageIn, IntPtr Interpolator, out IntPtr ImageOut);

        // CVSRETURN CVSAPI CVSConvertLabToRGB8(const CVSCUBE *, const CVSINTERPOLATOR *, CVSIMAGE **);

        [DllImport(CVSPECTRALLIB, EntryPoint = "CVSConvertLabToRGB8")]
        public static extern int ConvertLabToRGB8(IntPtr ImageIn, IntPtr Interpolator, out IntPtr ImageOut);


        #endregion // Color Conversion
        [DllImport("CVSpectral", EntryPoint = "CVSCubeGetLinearAccess")]
        public static extern int CubeGetLinearAccess(IntPtr imageCube, out IntPtr pBaseAddress, out IntPtr sampleInc, out IntPtr lineInc, out IntPtr bandInc);

    
        
        /// <summary>
        /// Every member is a const or a static extern, so an instance carries no state. Bindings
        /// are reached through the type name.
        /// </summary>
        public CVSpectralLib()
        {}
    }
}
