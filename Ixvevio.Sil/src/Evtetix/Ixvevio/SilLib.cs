using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// This attribute skips the runtime's stack walk for unmanaged code permission on every call
    /// through this class. Callers of these internal wrappers therefore get no permission check at
    /// the call. Any public member that forwards untrusted input to them must do its own validation
    /// first.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class SilLib
    {
        #region Internal constants

        /// <summary>
        /// The name has no extension or path. The platform loader resolves it, so on Windows it
        /// looks for Sil.dll along the normal DLL search order. Renaming or relocating the native
        /// file breaks every import that uses this constant, and it fails only at the first call,
        /// with DllNotFoundException.
        /// </summary>
        internal const string SILLIB = "Sil";
        /// <summary>
        /// Image handles come from this second native library rather than from Sil. Objects that
        /// the Sil imports hand out as images go back through this library's release call.
        /// </summary>
        internal const string IMGLIB = "CVCImg";

        #endregion Internal constants

        #region CVCImg.dll Imports

        /// <summary>
        /// The handle is passed by reference, so the native side receives the address of the
        /// caller's variable and may write to it. Callers should keep using the variable they
        /// passed in, not a copy made before the call. The bool return uses the default
        /// marshalling, a four-byte Win32 BOOL, so it needs no MarshalAs.
        /// </summary>
        [DllImport(IMGLIB)]
        public extern static bool ReleaseObject(ref IntPtr handle);

        #endregion CVCImg.dll Imports

        /******************************************/
        /* Exported Library Functions             */
        /******************************************/

        /******************************************/
        /* SilCreate: Create new sil              */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreate(
            IntPtr LabelType,
            IntPtr DataType
        );

        /******************************************/
        /* SilCreateLabelTypeFloatVector:         */
        /* Create new LabelType for float vectors */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateLabelTypeFloatVector(
            int nDimension
        );

        /******************************************/
        /* SilCreateLabelTypeString:              */
        /* Create new LabelType for strings       */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateLabelTypeString();

        /******************************************/
        /* SilCreateDataTypeFloatVector:          */
        /* Create new DataType for float vectors  */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateDataTypeFloatVector(
            int nDimension
        );

        /******************************************/
        /* SilCreateDataTypeImage:                */
        /* Create new DataType for images         */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateDataTypeImage(
            int nWidth,
            int nHeight,
            int nDimension,
            int nDataType,
            int nFWLeft,
            int nFWTop,
            int nFWWidth,
            int nFWHeight,
            int nFWOrgX,
            int nFWOrgY
        );

        /// <summary>
        /// Unlike SilCreateDataTypeImage, this variant takes no feature window left, top, width or
        /// height. Only the window origin is passed. The parameter comments record the accepted
        /// codes: dimension 1 for monochrome and 3 for RGB, and data type 1 for 8 bit. Other codes
        /// are not described here.
        /// </summary>
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateDataTypeImageEx(
            int nWidth,         // Width of a training image...
            int nHeight,        // ... and Height
            int nDimension,     // 1= monochrome, 3= RGB
            int nDataType,      // 1= 8 Bit
            int nFWOrgX,        // X Origin Feature Window
            int nFWOrgY         // Y Origin Feature Window
        );

        /******************************************/
        /* SilCreateVectorLabel:                  */
        /* Create new float vector Label          */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateVectorLabel(
            IntPtr pData,
            UIntPtr nDimension
        );

        /******************************************/
        /* SilCreateStringLabel:                  */
        /* Create new string Label                */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilCreateStringLabelW", CharSet = CharSet.Unicode)]
        internal extern static IntPtr SilCreateStringLabel(
            String szString
        );

        /******************************************/
        /* SilChangeVectorLabel:                  */
        /* Change float vector label list entry   */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilChangeVectorLabel(
            IntPtr Sil,
            int LabelIndex,
            IntPtr pData,
            UIntPtr nDimension
        );

        /******************************************/
        /* SilChangeStringLabel:                  */
        /* Change string label list entry         */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilChangeStringLabelW", CharSet = CharSet.Unicode)]
        internal extern static int SilChangeStringLabel(
            IntPtr Sil,
            int LabelIndex,
            String szString
        );

        /******************************************/
        /* SilCreateVectorData:                   */
        /* Create new float vector Data           */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateVectorData(
            IntPtr pData,
            UIntPtr nDimension
        );

        /******************************************/
        /* SilCreateImageData:                    */
        /* Create new image data, and copy the    */
        /* input image onto this image            */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilCreateImageData(
            IntPtr SourceImage,
            int nPosX,
            int nPosY,
            int nWidth,
            int nHeight
        );

        /******************************************/
        /* SilGetFloatVectorLabel:                */
        /* Get float vector from Label            */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetFloatVectorLabel(
            IntPtr Handle,
            IntPtr pTarget,
            ref UIntPtr TargetSize
        );

        /******************************************/
        /* SilGetFloatVectorLabelDim:             */
        /* Get the dimension of a float vector    */
        /* Label                                  */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetFloatVectorLabelDim(
            IntPtr LabelType,
            out UIntPtr nDimension
        );

        /******************************************/
        /* SilGetStringLabel:                     */
        /* Get the string from Label              */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilGetStringLabelW", CharSet = CharSet.Unicode)]
        internal extern static int SilGetStringLabel(
            IntPtr Handle,
            [MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder szTarget,
            ref UIntPtr TargetSize
        );

        /******************************************/
        /* SilGetFloatVectorData:                 */
        /* Get float vector from Data             */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetFloatVectorData(
            IntPtr Handle,
            IntPtr pTarget,
            ref UIntPtr TargetSize
        );

        /******************************************/
        /* SilGetFloatVectorDataDim:              */
        /* Get the dimension of a float vector    */
        /* Data                                   */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetFloatVectorDataDim(
            IntPtr DataType,
            out UIntPtr nDimension
        );

        /******************************************/
        /* SilGetImageData:                       */
        /* Get an Image from Data                 */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetImageData(
            IntPtr Handle,
            out IntPtr Image
        );

        /******************************************/
        /* SilGetImageDataGeometry:               */
        /* Get the geometry of a images in Data   */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetImageDataGeometry(
            IntPtr DataType,
            out int nWidth,
            out int nHeight,
            out int nDimension,
            out int nDataType
        );

        /******************************************/
        /* SilGetDataIndex:                       */
        /* Get data index from pointer            */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetDataIndex(
            IntPtr Sil,
            IntPtr Data
        );

        /******************************************/
        /* SilGetLabelIndex:                      */
        /* Get label index from pointer           */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetLabelIndex(
            IntPtr Sil,
            IntPtr Label
        );

        /******************************************/
        /* SilDeleteData:                         */
        /* Remove Data and list entry             */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilDeleteData(
            IntPtr Sil,
            int Index
        );

        /******************************************/
        /* SilDeleteDataByLabel:                  */
        /* Remove Data and list entry             */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilDeleteDataByLabel(
            IntPtr Sil,
            int LabelIndex,
            int DataIndex
        );

        /******************************************/
        /* SilDeleteLabel:                        */
        /* Remove Label and list entry            */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilDeleteLabel(
            IntPtr Sil,
            int Index
        );

        /******************************************/
        /* SilGetNumDataEntries:                  */
        /* Get number of entries in Data list     */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetNumDataEntries(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetNumLabelEntries:                 */
        /* Get number of entries in Label list    */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetNumLabelEntries(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetDataType:                        */
        /* Get pointer to data type               */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetDataType(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetLabelType:                       */
        /* Get pointer to label type              */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetLabelType(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetDataTypeEnum:                    */
        /* Get data type enumeration id           */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetDataTypeEnum(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetLabelTypeEnum:                   */
        /* Get label type enumeration id          */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilGetLabelTypeEnum(
            IntPtr Sil
        );

        /******************************************/
        /* SilGetData:                            */
        /* Get pointer to data from list          */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetData(
            IntPtr Sil,
            int Index
        );

        /******************************************/
        /* SilGetDataByLabel:                     */
        /* Get pointer to data from list          */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetDataByLabel(
            IntPtr Sil,
            int LabelIndex,
            int DataIndex
        );

        /******************************************/
        /* SilGetLabel:                           */
        /* Get pointer to label from list         */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetLabel(
            IntPtr Sil,
            int Index
        );

        /******************************************/
        /* SilGetNumDataReferences:               */
        /* Get the number of data items that      */
        /* reference a certain label              */
        /******************************************/
        [DllImport(SILLIB)]
        internal static extern int SilGetNumDataReferences(
            IntPtr Label
        );

        /******************************************/
        /* SilGetNumDataReferencesByLabel:        */
        /* Get the number of data items that      */
        /* reference a certain label index        */
        /******************************************/
        [DllImport(SILLIB)]
        internal static extern int SilGetNumDataReferencesByLabel(
            IntPtr Sil,
            int LabelIndex
        );

        /******************************************/
        /* SilGetNumLabelReferences:              */
        /* Get the number of labels that are      */
        /* referenced by a certain data item      */
        /******************************************/
        [DllImport(SILLIB)]
        internal static extern int SilGetNumLabelReferences(
            IntPtr Data
        );

        /******************************************/
        /* SilGetDataReference:                   */
        /* Get pointer to data item that          */
        /* references a label                    */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetDataReference(
            IntPtr Label,
            int Index
        );

        /******************************************/
        /* SilGetLabelReference:                  */
        /* Get pointer to label item that         */
        /* is referenced by a data item           */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetLabelReference(
            IntPtr Data,
            int Index
        );

        /******************************************/
        /* SilGetComment:                         */
        /* Get the comment string                 */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilGetCommentW")]
        internal static extern int SilGetComment(
            IntPtr Sil,
            [MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder szComment,
            ref UIntPtr CommentSize
        );

        /******************************************/
        /* SilSetComment:                         */
        /* Set the comment string                 */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilSetCommentW", CharSet = CharSet.Unicode)]
        internal static extern int SilSetComment(
            IntPtr Sil,
            String szComment
        );

        /******************************************/
        /* SilGetCreationDate:                    */
        /* Get the date of creation of a list      */
        /* in UTC as 16bit unsigned words in a    */
        /* structure of SystemTime type           */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetCreationDate(
            IntPtr Sil,
            out SystemTime Date
        );

        /******************************************/
        /* SilGetModificationDate:                */
        /* Get the date when a list was lastly    */
        /* stored to a file in UTC as 16bit       */
        /* unsigned words in a                    */
        /* structure of SystemTime type           */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetModificationDate(
            IntPtr Sil,
            out SystemTime Date
        );

        /******************************************/
        /* SilGetMaskData:                        */
        /* Get the optional mask data of a list   */
        /* if there is any                        */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static IntPtr SilGetMaskData(
            IntPtr Sil
        );

        /******************************************/
        /* SilSetMaskData:                        */
        /* Store optional mask data to a list     */
        /* Set to NULL to clear the mask          */
        /******************************************/
        [DllImport(SILLIB)]
        internal extern static int SilSetMaskData(
            IntPtr Sil,
            IntPtr MaskData
        );

        /******************************************/
        /* SilGetExcludedFlag:                    */
        /* Get the Excluded flag stored with a    */
        /* label                                  */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetExcludedFlag(
            IntPtr Label,
            out bool Excluded
        );

        /******************************************/
        /* SilSetExcludedFlag:                    */
        /* Store the Excluded flag with a label   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilSetExcludedFlag(
            IntPtr Label,
            bool Exclude
        );

        /******************************************/
        /* SilGetStatistics:                      */
        /* Get statistics data for a sil          */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetStatistics(
            IntPtr Sil,                                 // Handle to Library data to check (must be image type library)
            out UIntPtr NumClasses,                     // Number of classes
            out UIntPtr MinSampleCount,                 // Minimum training samples for one class
            out UIntPtr MaxSampleCount,                 // Maximum training samples for one class
            out Double AverageSampleCount               // Average training samples for one class (for the calculation outliers are sorted out)
        );

        /******************************************/
        /* SilGetFeatureWindow:                   */
        /* Get feature window geometry from       */
        /* data type                              */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetFeatureWindow(
            IntPtr DataType,
            out int Left,
            out int Top,
            out int Width,
            out int Height,
            out int OriginX,
            out int OriginY
        );

        /******************************************/
        /* SilSetFeatureWindow:                   */
        /* Set feature window geometry of data    */
        /* type                                   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilSetFeatureWindow(
            IntPtr DataType,
            int Left,
            int Top,
            int Width,
            int Height,
            int OriginX,
            int OriginY
        );

        /******************************************/
        /* SilGetFringes:                         */
        /* Get feature window fringes from        */
        /* data type                              */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilGetFringes(
            IntPtr DataType,
            out int Left,
            out int Top,
            out int Right,
            out int Bottom
        );

        /******************************************/
        /* IsSilDataType:                         */
        /* Check if a handle points to a Data     */
        /* type                                   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern Boolean IsSilDataType(
            IntPtr Handle
        );

        /******************************************/
        /* IsSilLabelType:                        */
        /* Check if a handle points to a Label    */
        /* type                                   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern Boolean IsSilLabelType(
            IntPtr Handle
        );

        /******************************************/
        /* IsSilData:                             */
        /* Check if a pointer points to a Data    */
        /* item                                   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern Boolean IsSilData(
            IntPtr Handle
        );

        /******************************************/
        /* IsSilLabel:                            */
        /* Check if a pointer points to a Label   */
        /* item                                   */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern Boolean IsSilLabel(
            IntPtr Handle
        );

        /******************************************/
        /* IsSil:                                 */
        /* Check if a pointer points to a sil     */
        /* data structure item                    */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern Boolean IsSil(
            IntPtr Handle
        );

        /******************************************/
        /* SilCompareData:                        */
        /* Compare two data items                 */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilCompareData(
            IntPtr DataA,
            IntPtr DataB
        );

        /******************************************/
        /* SilCompareDataTypes:                   */
        /* Compare two data types                 */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilCompareDataTypes(
            IntPtr TypeA,
            IntPtr TypeB
        );

        /******************************************/
        /* SilCompareLabels:                      */
        /* Compare two label items                */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilCompareLabels(
            IntPtr LabelA,
            IntPtr LabelB
        );

        /******************************************/
        /* SilCompareLabelTypes:                  */
        /* Compare two label types                */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilCompareLabelTypes(
            IntPtr TypeA,
            IntPtr TypeB
        );

        /******************************************/
        /* SilVerifyDataCompatibility:            */
        /* verify, if a data item matches for a   */
        /* given data type                        */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SilVerifyDataCompatibility(
            IntPtr Data,
            IntPtr DataType
        );

        /******************************************/
        /* SilVerifyLabelCompatibility:           */
        /* verify, if a label item matches for a  */
        /* given label type                       */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SilVerifyLabelCompatibility(
            IntPtr Label,
            IntPtr LabelType
        );

        /******************************************/
        /* SilAddItem:                            */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items                         */
        /******************************************/
        [DllImport(SILLIB)]
        internal static extern int SilAddItem(
            IntPtr Sil,
            IntPtr Data,
            IntPtr Label
        );

        /******************************************/
        /* SilAddNamedImageItem:                  */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items                         */
        /* szName = Class Name                    */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilAddNamedImageItemW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddNamedImageItem(
            IntPtr Sil,
            String szName,
            IntPtr srcImage,
            int nPosX,
            int nPosY
        );

        /******************************************/
        /* SilAddNamedImageItemEx:                */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items                         */
        /* szName = Class Name                    */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilAddNamedImageItemExW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddNamedImageItemEx(
            IntPtr Sil,
            String szName,
            IntPtr srcImage,
            int nPosX,
            int nPosY
        );

        /******************************************/
        /* SilAddNamedVectorItem:                 */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items                         */
        /* szName = Class Name                    */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilAddNamedVectorItemW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddNamedVectorItem(
            IntPtr Sil,
            String szName,
            IntPtr pData,
            UIntPtr numEntries
        );

        /******************************************/
        /* SilAddRegressionImageItem:             */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items. This function is       */
        /* intended for regression image items    */
        /* that work with float data labels       */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddRegressionImageItem(
            IntPtr Sil,
            IntPtr pLabel,
            UIntPtr labelSize,
            IntPtr srcImage,
            int nPosX,
            int nPosY
        );

        /******************************************/
        /* SilAddRegressionImageItemEx:           */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items. This function is       */
        /* intended for regression image items    */
        /* that work with float data labels       */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddRegressionImageItemEx(
            IntPtr Sil,
            IntPtr pLabel,
            UIntPtr labelSize,
            IntPtr srcImage,
            int nPosX,
            int nPosY
        );

        /******************************************/
        /* SilAddRegressionVectorItem:            */
        /* Add a data and a label item            */
        /* of the current type. Note: Types       */
        /* and channels defined for the list      */
        /* will change to the types of the        */
        /* incoming items. This function is       */
        /* intended for vector regression items   */
        /* that work with float data labels       */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilAddRegressionVectorItem(
            IntPtr Sil,
            IntPtr pLabel,
            UIntPtr labelSize,
            IntPtr pData,
            UIntPtr numEntries
        );

        /******************************************/
        /* SilLoad:                               */
        /* Load a sil data structure (.sis)       */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilLoadW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilLoad(
            String szFile,
            out IntPtr Sil
        );

        /******************************************/
        /* SilStore:                              */
        /* Store a sil data structure (.sis)      */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilStoreW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilStore(
            IntPtr Sil,
            String szFile
        );

        /******************************************/
        /* SilTransformLabelList:                 */
        /* Transform labels of a list to create   */
        /* a new list filled with transformed     */
        /* labels and the corresponding data      */
        /* items                                  */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilTransformLabelList(
            IntPtr SilIn,
            pfTransformSilLabel Callback,
            IntPtr pPrivate,
            out IntPtr SilOut
        );

        /******************************************/
        /* SilTransformDataList:                  */
        /* Transform data items of a list to      */
        /* create a new list filled with          */
        /* transformed labels and the             */
        /* corresponding data items               */
        /******************************************/
        [DllImport(SILLIB)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilTransformDataList(
            IntPtr SilIn,
            pfTransformSilData Callback,
            IntPtr pPrivate,
            out IntPtr SilOut
        );

        /******************************************/
        /* SilImportFromManto:                    */
        /* load a classifier library and import   */
        /* the contained training data            */
        /******************************************/
        [DllImport(SILLIB, EntryPoint = "SilImportFromMantoW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        internal static extern int SilImportFromManto(
            String szSil,
            out IntPtr sil
        );
    }

    #region Data structures

    /// <summary>
    /// This is marshalled by value into the out parameters of SilGetCreationDate and
    /// SilGetModificationDate. Sequential layout with eight 16-bit fields gives a 16-byte block
    /// whose field order matches the Win32 SYSTEMTIME structure. Reordering, removing or widening
    /// any field shifts every later value and makes the native write land in the wrong places. The
    /// imports document the time as UTC, so no local time zone offset is included.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SystemTime
    {
        /// <summary>
        /// The full year, for example 2000 rather than 0, held as an unsigned 16-bit word.
        /// </summary>
        public UInt16 wYear;
        /// <summary>
        /// The month, counted from 1 for January up to 12.
        /// </summary>
        public UInt16 wMonth;
        /// <summary>
        /// The weekday sits between month and day. It must stay in this position even though it
        /// comes before the day of the month, because the native layout fixes the order. It counts
        /// from 0 for Sunday.
        /// </summary>
        public UInt16 wDayOfWeek;
        /// <summary>
        /// The day of the month, counted from 1.
        /// </summary>
        public UInt16 wDay;
        /// <summary>
        /// The hour, from 0 to 23.
        /// </summary>
        public UInt16 wHour;
        /// <summary>
        /// The minute, from 0 to 59.
        /// </summary>
        public UInt16 wMinute;
        /// <summary>
        /// The second, from 0 to 59.
        /// </summary>
        public UInt16 wSecond;
        /// <summary>
        /// The milliseconds, from 0 to 999. This is the last field, and the structure totals 16
        /// bytes.
        /// </summary>
        public UInt16 wMilliseconds;
    }

    #region Data&Label formats

    /// <summary>
    /// These values must match the integers returned by SilGetDataTypeEnum. A direct cast of that
    /// result to this enum relies on the numbers staying exactly as they are. Renumbering an entry
    /// would silently map native results to the wrong kind of data.
    /// </summary>
    internal enum TSilDataType
    {
        /// <summary>
        /// -1 is how the list reports a data type that has not been set. It must be handled before
        /// any cast is treated as image or vector data.
        /// </summary>
        SDT_Undefined = -1,  // Undefined type
        /// <summary>
        /// Zero marks image data. The data type for it is built with SilCreateDataTypeImage or
        /// SilCreateDataTypeImageEx, and its geometry is read back with SilGetImageDataGeometry.
        /// </summary>
        SDT_ImageData = 0,   // 8 bit gray value image
        /// <summary>
        /// One marks float vector data. The data type for it is built with
        /// SilCreateDataTypeFloatVector, and its dimension is read back with
        /// SilGetFloatVectorDataDim.
        /// </summary>
        SDT_FloatData = 1    // Float vector
    }

    /// <summary>
    /// These values must match the integers returned by SilGetLabelTypeEnum. They use the same
    /// numbering scheme as TSilDataType, but the two enums are separate and are not
    /// interchangeable.
    /// </summary>
    internal enum TSilLabelType
    {
        /// <summary>
        /// -1 is how the list reports a label type that has not been set.
        /// </summary>
        SLT_Undefined = -1,    // Undefined type
        /// <summary>
        /// Zero marks string labels. They are created and read through the wide-character entry
        /// points, such as SilCreateStringLabelW and SilGetStringLabelW, so text is marshalled as
        /// UTF-16.
        /// </summary>
        SLT_String = 0,        // String
        /// <summary>
        /// One marks float vector labels. These are used by the regression item imports and built
        /// with SilCreateLabelTypeFloatVector.
        /// </summary>
        SLT_Float = 1          // Float vector
    }

    /// <summary>
    /// The native list transform calls this once per label. Its result goes into LabelOut, and the
    /// Boolean return uses the default four-byte BOOL marshalling. The native side uses StdCall, so
    /// changing the calling convention here would corrupt the stack on 32-bit processes. If the
    /// native side keeps the function pointer after the import returns, the caller must hold a
    /// reference to the delegate for that time. Otherwise the garbage collector may reclaim it
    /// while native code can still call it. pPrivate is passed through unchanged from the value
    /// given to SilTransformLabelList.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal delegate Boolean pfTransformSilLabel(IntPtr pPrivate, IntPtr LabelIn, out IntPtr LabelOut);

    /// <summary>
    /// This is the data item counterpart of pfTransformSilLabel, invoked by SilTransformDataList.
    /// The same rules apply. The calling convention must stay StdCall, and the delegate instance
    /// must stay referenced for as long as native code may call it. The handle for the produced
    /// item is returned through DataOut, and pPrivate is whatever the caller passed to the import.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
    internal delegate Boolean pfTransformSilData(IntPtr pPrivate, IntPtr DataIn, out IntPtr DataOut);

    #endregion Data&Label formats

    #endregion Data structures
}
