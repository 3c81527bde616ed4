using System;
using System.Text;
using Evtetix.Ixvevio;

namespace Ixvevio;

///<summary>Used to define a SIL object and exposes its functionality.</summary>
public class SharedSil : SharedObj
{
    /// <summary>
    /// The base is constructed with the flag false, unlike the wrappers GetData, GetLabel and the
    /// type getters create with true.
    /// </summary>
    internal SharedSil(nint handle)
        : base(handle, false)
    {
    }

    ///<summary>Creates a new SIL object from a SIL handle.</summary>
    public static SharedSil FromHandle(nint handle)
    {
        // The handle is wrapped as given, with no zero check.
        return new SharedSil(handle);
    }

    ///<summary>Returns the SIL's data-type constant.</summary>
    public TSilDataType DataType
    {
        get
        {
            return (TSilDataType)SilLib.SilGetDataTypeEnum(Handle);
        }
    }

    ///<summary>Returns the SIL's label-type constant.</summary>
    public TSilLabelType LabelType
    {
        get
        {
            return (TSilLabelType)SilLib.SilGetLabelTypeEnum(Handle);
        }
    }

    ///<summary>Gets the number of classes (or entries in the label list) in the SIL.</summary>
    public int NumClasses
    {
        get
        {
            UIntPtr classes;
            nuint dummy, dummy2;
            double dummyD;
            // One native call fills all four statistics in the order classes, minimum, maximum,
            // average. Each property keeps one value and discards the rest.
            SilLib.SilGetStatistics(Handle, out classes, out dummy, out dummy2, out dummyD);
            // The count is narrowed to uint and then to int, so only counts up to int.MaxValue
            // come back unchanged.
            return (int)classes.ToUInt32();
        }
    }

    ///<summary>Gets the minimum number of samples (or data entries) counted over all classes (or labels) in the SIL.</summary>
    public int MinSampleCount
    {
        get
        {
            UIntPtr min;
            nuint dummy, dummy2;
            double dummyD;
            // The minimum is the second out argument; the first and third are discarded.
            SilLib.SilGetStatistics(Handle, out dummy2, out min, out dummy, out dummyD);
            return (int)min.ToUInt32();
        }
    }

    ///<summary>Gets the maximum number of samples (or data entries) counted over all classes (or labels) in the SIL.</summary>
    public int MaxSampleCount
    {
        get
        {
            UIntPtr max;
            nuint dummy, dummy2;
            double dummyD;
            // The maximum is the third out argument.
            SilLib.SilGetStatistics(Handle, out dummy, out dummy2, out max, out dummyD);
            return (int)max.ToUInt32();
        }
    }

    ///<summary>Gets the average number of samples per class (or data entries per label) counted over all classes (or labels) in the SIL.</summary>
    public double AverageSampleCount
    {
        get
        {
            nuint dummy;
            double avg;
            // The same variable receives all three unused counts; only the fourth argument, the
            // average, is read.
            SilLib.SilGetStatistics(Handle, out dummy, out dummy, out dummy, out avg);
            return avg;
        }
    }

    ///<summary>Gets the date when the SIL has been created.</summary>
    public DateTime CreationDate
    {
        get
        {
            SystemTime st;
            // The native call's return code is ignored; only the filled structure is used.
            SilLib.SilGetCreationDate(Handle, out st);
            try
            {
                // DateTime throws ArgumentOutOfRangeException for impossible fields, such as month
                // 0 or day 32. Any exception here maps to DateTime.MinValue, so callers compare
                // against MinValue to detect an unusable date.
                return new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
    }

    ///<summary>Gets the date when the SIL has last been modified.</summary>
    public DateTime ModificationDate
    {
        get
        {
            SystemTime st;
            // Same conversion and fallback rules as CreationDate.
            SilLib.SilGetModificationDate(Handle, out st);
            try
            {
                return new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, st.wMilliseconds);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
    }

    ///<summary>Gets the number of entries in the SIL's label list.</summary>
    public int NumLabelEntries
    {
        get
        {
            return SilLib.SilGetNumLabelEntries(Handle);
        }
    }

    ///<summary>Gets the number of entries in the SIL's data list.</summary>
    public int NumDataEntries
    {
        get
        {
            return SilLib.SilGetNumDataEntries(Handle);
        }
    }

    ///<summary>Gets or sets the SIL's comment, a free form string field (e.g. user annotation).</summary>
    public string Comment
    {
        get
        {
            // Reads through the two-call size-then-fill pattern. A native error gives null instead
            // of an empty string.
            return Sil.GetUnmanagedString((StringBuilder s, ref nuint len) => SilLib.SilGetComment(Handle, s, ref len));
        }
        set
        {
            // Null is written as an empty string, so the native setter never receives null.
            if (value == null)
                value = string.Empty;
            SilLib.SilSetComment(Handle, value);
        }
    }

    ///<summary>Gets the index of a data object in the SIL's data list.<br/> -1 is returned when the data cannot be found.</summary>
    public int GetDataIndex(SharedSilData silData)
    {
        return SilLib.SilGetDataIndex(Handle, silData.Handle);
    }

    ///<summary>Gets the index of a label object in the SIL's label list.<br/> -1 is returned when the label cannot be found.</summary>
    public int GetLabelIndex(SharedSilLabel silLabel)
    {
        return SilLib.SilGetLabelIndex(Handle, silLabel.Handle);
    }

    ///<summary>Gets a data object from the SIL's data list at the given 0-based index.</summary>
    public SharedSilData GetData(int index)
    {
        nint h = SilLib.SilGetData(Handle, index);
        if (h == IntPtr.Zero) return null;
        // A zero handle maps to null. Otherwise the wrapper is created with the flag true, as for
        // every item and type read back from a list.
        return new SharedSilData(h, true);
    }

    ///<summary>Gets a label object from the SIL's label list at the given 0-based index.</summary>
    public SharedSilLabel GetLabel(int index)
    {
        nint h = SilLib.SilGetLabel(Handle, index);
        if (h == IntPtr.Zero) return null;
        return new SharedSilLabel(h, true);
    }

    /// <summary>
    /// Changes the contents of a vector label in the SIL for a given index.
    /// </summary>
    /// <param name="labelIndex">Index in the label list.</param>
    /// <param name="data">Label value.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public unsafe int ChangeVectorLabel(int labelIndex, float[] data)
    {
        // All three argument failures return the same error code without calling the native side.
        // The empty-array check must precede taking the address of data[0].
        if (data == null)
            return Error.CVC_ERROR(2);
        if (data.Length < 1)
            return Error.CVC_ERROR(2);
        if (data.Rank > 1)
            return Error.CVC_ERROR(2);

        fixed (float* f = &data[0])
        {
            // The pointer is valid only inside the fixed block. The count passed is the number of
            // floats.
            return SilLib.SilChangeVectorLabel(Handle, labelIndex, (nint)f, (nuint)data.Length);
        }
    }

    /// <summary>
    /// Changes a string label in the SIL for a given index.
    /// </summary>
    /// <param name="labelIndex">Index in the label list.</param>
    /// <param name="szLabel">Label value.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int ChangeStringLabel(int labelIndex, string szLabel)
    {
        // The string is passed through without the null or empty checks that CreateStringLabel
        // applies.
        return SilLib.SilChangeStringLabel(Handle, labelIndex, szLabel);
    }

    /// <summary>
    /// Deletes a data entry at a given index in the SIL and also deletes its label entry, if this was the last data entry with that label.
    /// </summary>
    /// <param name="index">Index of the data entry to delete, 0-based.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int DeleteData(int index)
    {
        return SilLib.SilDeleteData(Handle, index);
    }

    /// <summary>
    /// Deletes a data entry at a given index in the SIL and also deletes its label entry, if this was the last data entry with that label.<br/>
    /// The given label and data indices are only used for verification purposes and must match the corresponding entries in the SIL.
    /// </summary>
    /// <param name="labelIndex">Index of the label entry to delete, 0-based.</param>
    /// <param name="dataIndex">Index of the data entry to delete, 0-based.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int DeleteDataByLabel(int labelIndex, int dataIndex)
    {
        return SilLib.SilDeleteDataByLabel(Handle, labelIndex, dataIndex);
    }

    /// <summary>
    /// Deletes a label (and all its data entries) at a given index in the SIL.
    /// </summary>
    /// <param name="index">Index of the label entry to delete, 0-based.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int DeleteLabel(int index)
    {
        return SilLib.SilDeleteLabel(Handle, index);
    }

    /// <summary>
    /// Gets the data at the given indices.
    /// </summary>
    /// <param name="LabelIndex">Label index.</param>
    /// <param name="DataIndex">Data index.</param>
    /// <returns>The requested data object.</returns>
    public SharedSilData GetDataByLabel(int LabelIndex, int DataIndex)
    {
        nint h = SilLib.SilGetDataByLabel(Handle, LabelIndex, DataIndex);
        if (h == IntPtr.Zero) return null;
        return new SharedSilData(h, true);
    }

    /// <summary>
    /// Gets the data item in the SIL that describes the mask.
    /// </summary>
    /// <returns>The data item or <c>null</c> if none exists.</returns>
    public SharedSilData GetMaskData()
    {
        nint h = SilLib.SilGetMaskData(Handle);
        if (h == IntPtr.Zero) return null;
        return new SharedSilData(h, true);
    }

    /// <summary>
    /// Sets the data item in the SIL that describes the mask.
    /// </summary>
    /// <param name="MaskData">The data item or <c>null</c> to reset.</param>
    public int SetMaskData(SharedSilData MaskData)
    {
        // Null is translated to a zero handle, which per the summary resets the mask.
        return SilLib.SilSetMaskData(Handle, MaskData != null ? MaskData.Handle : IntPtr.Zero);
    }

    /// <summary>
    /// Adds a new data and corresponding label item to the SIL. 
    /// </summary>
    /// <param name="data">The data item.</param>
    /// <param name="label">The label item.</param>
    public int AddItem(SharedSilData data, SharedSilLabel label)
    {
        // Both arguments are dereferenced, so neither may be null.
        return SilLib.SilAddItem(Handle, data.Handle, label.Handle);
    }

    /// <summary>
    /// Adds image data from the source image to the SIL, using a string as label.<br/>
    /// If the string has already been used as a label in the SIL, the image is added to the data entries that belong to that label.
    /// Otherwise a new label is added to the SIL's label list.
    /// </summary>
    /// <param name="szName">The string that serves as label.</param>
    /// <param name="srcImage">Input image.</param>
    /// <param name="nPosX">Horizontal ROI origin.</param>
    /// <param name="nPosY">Vertical ROI origin.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int AddNamedImageItem(string szName, Image.IMG srcImage, int nPosX, int nPosY)
    {
        // The image is converted to its raw handle through its IntPtr conversion.
        return SilLib.SilAddNamedImageItem(Handle, szName, (nint)srcImage, nPosX, nPosY);
    }

    /// <summary>
    /// Adds multi-band image data from the source image to the SIL, using a string as label.<br/>
    /// If the string has already been used as a label in the SIL, the image is added to the data entries that belong to that label.
    /// Otherwise a new label is added to the SIL's label list.
    /// </summary>
    /// <param name="szName">The string that serves as label.</param>
    /// <param name="srcImage">Input image.</param>
    /// <param name="nPosX">Horizontal ROI origin.</param>
    /// <param name="nPosY">Vertical ROI origin.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public int AddNamedImageItemEx(string szName, Image.IMG srcImage, int nPosX, int nPosY)
    {
        return SilLib.SilAddNamedImageItemEx(Handle, szName, (nint)srcImage, nPosX, nPosY);
    }

    /// <summary>
    /// Adds feature vector data to the SIL, using a string as label.<br/>
    /// If the string has already been used as a label in the SIL, the data is added to the data entries that belong to that label.
    /// Otherwise a new label is added to the SIL's label list.
    /// </summary>
    /// <param name="szName">The string that serves as label.</param>
    /// <param name="pData">Array of floats containing the feature vector data.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public unsafe int AddNamedVectorItem(string szName, float[] pData)
    {
        // Same validation as ChangeVectorLabel, again before taking the address of pData[0].
        if (pData == null)
            return Error.CVC_ERROR(2);
        if (pData.Length < 1)
            return Error.CVC_ERROR(2);
        if (pData.Rank > 1)
            return Error.CVC_ERROR(2);

        fixed (float* f = &pData[0])
        {
            // The count passed is the number of floats in the feature vector.
            return SilLib.SilAddNamedVectorItem(Handle, szName, (nint)f, (nuint)pData.Length);
        }
    }

    /// <summary>
    /// Adds image data from the source image to the SIL, using a float vector as label.<br/>
    /// The float vector is also added to the SIL's label list.
    /// </summary>
    /// <param name="pLabel">Array of floats defining the label.</param>
    /// <param name="srcImage">Input image.</param>
    /// <param name="nPosX">Horizontal ROI origin.</param>
    /// <param name="nPosY">Vertical ROI origin.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public unsafe int AddRegressionImageItem(float[] pLabel, Image.IMG srcImage, int nPosX, int nPosY)
    {
        if (pLabel == null)
            return Error.CVC_ERROR(2);
        if (pLabel.Length < 1)
            return Error.CVC_ERROR(2);
        if (pLabel.Rank > 1)
            return Error.CVC_ERROR(2);

        fixed (float* f = &pLabel[0])
        {
            // Label length and pointer are passed as a pair, followed by the image handle and ROI
            // origin.
            return SilLib.SilAddRegressionImageItem(Handle, (nint)f, (nuint)pLabel.Length, (nint)srcImage, nPosX, nPosY);
        }
    }

    /// <summary>
    /// Adds multiple-bands image data from the source image to the SIL, using a float vector as label.<br/>
    /// The float vector is also added to the SIL's label list.
    /// </summary>
    /// <param name="pLabel">Array of floats defining the label.</param>
    /// <param name="srcImage">Input image.</param>
    /// <param name="nPosX">Horizontal ROI origin.</param>
    /// <param name="nPosY">Vertical ROI origin.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public unsafe int AddRegressionImageItemEx(float[] pLabel, Image.IMG srcImage, int nPosX, int nPosY)
    {
        if (pLabel == null)
            return Error.CVC_ERROR(2);
        if (pLabel.Length < 1)
            return Error.CVC_ERROR(2);
        if (pLabel.Rank > 1)
            return Error.CVC_ERROR(2);

        fixed (float* f = &pLabel[0])
        {
            return SilLib.SilAddRegressionImageItemEx(Handle, (nint)f, (nuint)pLabel.Length, (nint)srcImage, nPosX, nPosY);
        }
    }

    /// <summary>
    /// Adds vector data to the SIL, using a float vector as label.<br/>
    /// The float vector is also added to the SIL's label list.
    /// </summary>
    /// <param name="pLabel">Array of floats defining the label.</param>
    /// <param name="pData">Array of floats defining the data.</param>
    /// <returns>0 if OK, otherwise an error code.</returns>
    public unsafe int AddRegressionVectorItem(float[] pLabel, float[] pData)
    {
        if (pLabel == null)
            return Error.CVC_ERROR(2);
        if (pLabel.Length < 1)
            return Error.CVC_ERROR(2);
        if (pLabel.Rank > 1)
            return Error.CVC_ERROR(2);

        if (pData == null)
            return Error.CVC_ERROR(2);
        if (pData.Length < 1)
            return Error.CVC_ERROR(2);
        if (pData.Rank > 1)
            return Error.CVC_ERROR(2);

        // Both arrays stay pinned, one inside the other, until the native call returns. The two
        // lengths are passed separately, so a 2-float label with 128-float data passes 2 and 128.
        fixed (float* fLabel = &pLabel[0])
        {
            fixed (float* fData = &pData[0])
            {
                return SilLib.SilAddRegressionVectorItem(Handle, (nint)fLabel, (nuint)pLabel.Length, (nint)fData, (nuint)pData.Length);
            }
        }
    }

    /// <summary>
    /// Gets the number of data entries that are associated with a given label entry.
    /// </summary>
    /// <param name="LabelIndex">Label index.</param>
    /// <returns>The number of data items associated with that label.</returns>
    public int GetNumDataReferencesByLabel(int LabelIndex)
    {
        return SilLib.SilGetNumDataReferencesByLabel(Handle, LabelIndex);
    }

    /// <summary>
    /// Gets the SIL's data type object.
    /// </summary>
    /// <returns>The type object or <c>null</c> on error.</returns>
    public SharedSilDataType GetDataType()
    {
        nint h = SilLib.SilGetDataType(Handle);
        if (h == IntPtr.Zero) return null;
        return new SharedSilDataType(h, true);
    }

    /// <summary>
    /// Gets the SIL's label type object.
    /// </summary>
    /// <returns>The type object or <c>null</c> on error.</returns>
    public SharedSilLabelType GetLabelType()
    {
        nint h = SilLib.SilGetLabelType(Handle);
        if (h == IntPtr.Zero) return null;
        return new SharedSilLabelType(h, true);
    }
}
