using System;
using System.Text;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    ///<summary>
    /// Defines a Static (C#) wrapper for SIL functions.<br/>
    /// Represents all core functions for working with the SIL.
    ///</summary>
    public static class Sil
    {
        /// <summary>
        /// Delegate to a native function that queries a string.
        /// </summary>
        internal delegate int StringQuery(StringBuilder s, ref nuint size);

        /// <summary>Gets the unmanaged string.</summary>
        ///<param name="query">The query.</param>
        internal static string GetUnmanagedString(StringQuery query)
        {
            // Two-call pattern: the first call passes no buffer so the native side only reports
            // the required size in len, and the second call fills a builder created with that
            // capacity. For example, a reported size of 12 gives a builder with capacity 12. A
            // negative result from either call yields null rather than a partial string.
            nuint len = UIntPtr.Zero;
            int r = query(null, ref len);
            if (r < 0) return null;
            // The size is narrowed from nuint to int for the StringBuilder capacity.
            StringBuilder sb = new StringBuilder((int)len);
            r = query(sb, ref len);
            if (r < 0) return null;
            return sb.ToString();
        }

        ///<summary>
        /// Describes a (managed) delegate that transforms a label.<br/>
        /// It can be used with the function TransformLabelList().
        ///</summary>
        public delegate bool TransformSilLabel(SharedSilLabel labelIn, out SharedSilLabel labelOut);

        ///<summary>
        /// Describes a (managed) delegate that transforms data.<br/>
        /// It can be used with the function TransformDataList().
        ///</summary>
        public delegate bool TransformSilData(SharedSilData dataIn, out SharedSilData dataOut);

        ///<summary>
        /// Called by TransformLabelList().
        ///</summary>
        internal static bool NativeLabelTransform(TransformSilLabel callback, nint pPrivate, nint nativeIn, out nint nativeOut)
        {
            // The native input is wrapped with the flag set to true, as the list getters in
            // SharedSil do for handles they read from a list.
            SharedSilLabel labelIn = new SharedSilLabel(nativeIn, true);
            SharedSilLabel labelOut = null;
            bool result = callback(labelIn, out labelOut);
            // The callback's bool result and its output label are independent. A null output
            // reports a zero handle to the native side, whatever the callback returned.
            if (labelOut != null)
            {
                nativeOut = labelOut.Handle;
                // The handle goes back to the native side while the managed wrapper still exists,
                // so ShareObject adds a reference and each side holds its own.
                Image.ShareObject((Image.OBJ)labelOut.Handle);
            }
            else
                nativeOut = IntPtr.Zero;

            // The callback's verdict is returned unchanged, even when no output was produced.
            return result;
        }

        ///<summary>
        /// Called by TransformDataList().
        ///</summary>
        internal static bool NativeDataTransform(TransformSilData callback, nint pPrivate, nint nativeIn, out nint nativeOut)
        {
            // Data counterpart of NativeLabelTransform, with the same handle and reference rules.
            SharedSilData dataIn = new SharedSilData(nativeIn, true);
            SharedSilData dataOut = null;
            bool result = callback(dataIn, out dataOut);
            if (dataOut != null)
            {
                nativeOut = dataOut.Handle;
                Image.ShareObject((Image.OBJ)dataOut.Handle);
            }
            else
                nativeOut = IntPtr.Zero;

            return result;
        }

        ///<summary>Creates a new image style datatype.</summary>
        public static SharedSilDataType CreateDataTypeImage(int nWidth, int nHeight, int nDimension, int nDataType, int nFWLeft, int nFWTop, int nFWWidth, int nFWHeight, int nFWOrgX, int nFWOrgY)
        {
            nint h = SilLib.SilCreateDataTypeImage(nWidth, nHeight, nDimension, nDataType, nFWLeft, nFWTop, nFWWidth, nFWHeight, nFWOrgX, nFWOrgY);
            // A zero handle from the native constructor means creation failed and becomes null.
            // Callers must check for null instead of catching an exception.
            if (h == IntPtr.Zero) return null;
            return new SharedSilDataType(h);
        }


        ///<summary>Creates a new image style datatype.</summary>
        public static SharedSilDataType CreateDataTypeImageEx(int nWidth, int nHeight, int nDimension, int nDataType, int nFWOrgX, int nFWOrgY)
        {
            nint h = SilLib.SilCreateDataTypeImageEx(nWidth, nHeight, nDimension, nDataType, nFWOrgX, nFWOrgY);
            if (h == IntPtr.Zero) return null;
            return new SharedSilDataType(h);
        }

        ///<summary>Creates a new vector style datatype.</summary>
        public static SharedSilDataType CreateDataTypeFloatVector(int nDimension)
        {
            nint h = SilLib.SilCreateDataTypeFloatVector(nDimension);
            if (h == IntPtr.Zero) return null;
            return new SharedSilDataType(h);
        }

        ///<summary>Creates a new vector style labeltype.</summary>
        public static SharedSilLabelType CreateLabelTypeFloatVector(int nDimension)
        {
            nint h = SilLib.SilCreateLabelTypeFloatVector(nDimension);
            if (h == IntPtr.Zero) return null;
            return new SharedSilLabelType(h);
        }

        ///<summary>Creates a new string style labeltype.</summary>
        public static SharedSilLabelType CreateLabelTypeString()
        {
            nint h = SilLib.SilCreateLabelTypeString();
            if (h == IntPtr.Zero) return null;
            return new SharedSilLabelType(h);
        }

        ///<summary>Creates a new SIL object with the given label- and data-types.</summary>
        public static SharedSil Create(SharedSilLabelType LabelType, SharedSilDataType DataType)
        {
            // Both type objects are dereferenced, so neither may be null. A zero handle from the
            // native side becomes null.
            nint h = SilLib.SilCreate(LabelType.Handle, DataType.Handle);
            if (h == IntPtr.Zero) return null;
            return new SharedSil(h);
        }

        ///<summary>Compares two SIL data-types.</summary>
        public static int CompareDataTypes(SharedSilDataType TypeA, SharedSilDataType TypeB)
        {
            return SilLib.SilCompareDataTypes(TypeA.Handle, TypeB.Handle);
        }

        ///<summary>Compares two SIL label-types.</summary>
        public static int CompareLabelTypes(SharedSilLabelType TypeA, SharedSilLabelType TypeB)
        {
            return SilLib.SilCompareLabelTypes(TypeA.Handle, TypeB.Handle);
        }

        ///<summary>Imports a SIL from file.</summary>
        public static int Load(string szFile, out SharedSil Sil)
        {
            nint h = IntPtr.Zero;
            Sil = null;
            // The wrapper is created whenever a handle comes back, independent of the return code.
            // Callers should check both the code and whether Sil is null.
            int r = SilLib.SilLoad(szFile, out h);
            if (h != IntPtr.Zero) Sil = new SharedSil(h);
            return r;
        }

        ///<summary>Exports a SIL to file.</summary>
        public static int Store(SharedSil Sil, string szFile)
        {
            return SilLib.SilStore(Sil.Handle, szFile);
        }

        ///<summary>Creates a label describing a vector (e.g. a coordinate or an angle).</summary>
        public static unsafe SharedSilLabel CreateVectorLabel(float[] data)
        {
            if (data == null) return null;
            // An empty array is rejected before the fixed block, because taking the address of
            // data[0] requires at least one element.
            if (data.Length == 0) return null;
            if (data.Rank > 1) return null;

            // The array is pinned only for the duration of the native call. The native side gets
            // the element count, not a byte size: a 3-element array passes 3.
            fixed (float* pData = &data[0])
            {
                nint h = SilLib.SilCreateVectorLabel((IntPtr)pData, (nuint)data.Length);
                return new SharedSilLabel(h);
            }
        }

        ///<summary>Creates a label holding an arbitrary string.</summary>
        public static SharedSilLabel CreateStringLabel(string szString)
        {
            if (szString == null) return null;
            // An empty string is treated like null and produces no label.
            if (szString == string.Empty) return null;

            nint h = SilLib.SilCreateStringLabel(szString);
            return new SharedSilLabel(h);
        }

        ///<summary>Creates data describing a vector (e.g. a feature vector, an angle or a coordinate).</summary>
        public static unsafe SharedSilData CreateVectorData(float[] data)
        {
            if (data == null) return null;
            if (data.Length == 0) return null;
            if (data.Rank > 1) return null;

            fixed (float* pData = &data[0])
            {
                // Same pinning and count rule as CreateVectorLabel: count is in elements.
                nint h = SilLib.SilCreateVectorData((IntPtr)pData, (nuint)data.Length);
                return new SharedSilData(h);
            }
        }

        ///<summary>Creates data describing an image.</summary>
        public static SharedSilData CreateImageData(Image.IMG SourceImage, int nPosX, int nPosY, int nWidth, int nHeight)
        {
            // A null image returns null before its handle is passed to the native side.
            if (SourceImage == null) return null;
            nint h = SilLib.SilCreateImageData((nint)SourceImage, nPosX, nPosY, nWidth, nHeight);
            if (h == IntPtr.Zero) return null;
            return new SharedSilData(h);
        }

        ///<summary>Lexicographical comparision of two SIL data objects.</summary>
        ///<remarks>Handles feature vector and image data.</remarks>
        public static int CompareData(SharedSilData DataA, SharedSilData DataB)
        {
            return SilLib.SilCompareData(DataA.Handle, DataB.Handle);
        }

        ///<summary>Lexicographical comparision of two SIL label objects.</summary>
        public static int CompareLabels(SharedSilLabel DataA, SharedSilLabel DataB)
        {
            return SilLib.SilCompareLabels(DataA.Handle, DataB.Handle);
        }

        ///<summary>Verifies the compatiblity of a SIL data object with a SIL data type.</summary>
        public static bool VerifyDataCompatibility(SharedSilData Data, SharedSilDataType DataType)
        {
            return SilLib.SilVerifyDataCompatibility(Data.Handle, DataType.Handle);
        }

        ///<summary>Verifies the compatiblity of a SIL label object with a SIL label type.</summary>
        public static bool VerifyLabelCompatibility(SharedSilLabel Label, SharedSilLabelType LabelType)
        {
            return SilLib.SilVerifyLabelCompatibility(Label.Handle, LabelType.Handle);
        }

        ///<summary>Creates a new SIL by applying a transformation to the labels of an existing SIL</summary>
        ///<remarks>It can be used to e.g. replace labels in a SIL.</remarks>
        public static SharedSil TransformLabelList(SharedSil inputSIL, TransformSilLabel callback)
        {
            nint nativeOut;
            int r;
            unsafe
            {
                // The lambda captures the managed callback and adapts it to the native callback
                // signature. The zero passed as private data is ignored by NativeLabelTransform.
                r = SilLib.SilTransformLabelList(inputSIL.Handle, new pfTransformSilLabel((nint pPrivate, nint nativeIn, out nint transformedOut) => NativeLabelTransform(callback, pPrivate, nativeIn, out transformedOut)), IntPtr.Zero, out nativeOut);
            }
            // Both a negative result and a missing output list count as failure and yield null.
            if (r < 0) return null;
            if (nativeOut == IntPtr.Zero) return null;

            return new SharedSil(nativeOut);
        }

        ///<summary>Creates a new SIL by applying a transformation to the data of an existing SIL</summary>
        ///<remarks>It can be used to e.g. replace the data entries in a SIL (like downsampling all images in the SIL).</remarks>
        public static SharedSil TransformDataList(SharedSil inputSIL, TransformSilData callback)
        {
            nint nativeOut;
            int r;
            unsafe
            {
                r = SilLib.SilTransformDataList(inputSIL.Handle, new pfTransformSilData((nint pPrivate, nint nativeIn, out nint transformedOut) => NativeDataTransform(callback, pPrivate, nativeIn, out transformedOut)), IntPtr.Zero, out nativeOut);
            }
            if (r < 0) return null;
            if (nativeOut == IntPtr.Zero) return null;

            return new SharedSil(nativeOut);
        }

        ///<summary>Imports a SIL object from the Manto file format</summary>
        public static int ImportFromManto(string szSil, out SharedSil sil)
        {
            nint h;
            // The out parameter is cleared only after the native call and set only if a handle
            // came back. The native return code is passed through unchanged.
            int r = SilLib.SilImportFromManto(szSil, out h);
            sil = null;
            if (h != IntPtr.Zero) sil = SharedSil.FromHandle(h);
            return r;
        }
    }

    ///<summary>Describes a type constant used by the SIL.</summary>
    public enum TSilDataType : int
    {
        /// <summary>
        /// Values are cast directly from the native enum query, so they must keep these numeric
        /// values. -1 marks an undefined type.
        /// </summary>
        SDT_Undefined = -1,
        SDT_ImageData = 0,
        SDT_FloatData = 1
    };

    ///<summary>Describes a type constant used by the SIL.</summary>
    public enum TSilLabelType : int
    {
        /// <summary>
        /// Same rule as TSilDataType: values mirror the native constants, and -1 marks an undefined
        /// type.
        /// </summary>
        SLT_Undefined = -1,
        SLT_String = 0,
        SLT_Float = 1
    };
}
