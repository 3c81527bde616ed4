/*
 * Declares the native entry points of the CVCBlob library as static extern methods so that managed
 * wrapper code can call them through P/Invoke. Create returns an IntPtr handle, and every other
 * method except BinariseImage takes that handle as its first argument until Destroy releases it.
 * Settings go in as plain ints; results come back through out parameters or through arrays that
 * the caller allocates. The class holds no state of its own, because all state lives behind the
 * native handle. Each int return value is passed to the caller unchanged, since no declaration
 * here checks or converts it.
 */
using System;
using static Ixvevio.Image;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// Shared feature and measurement functions for Blob and Blobstream
    /// </summary>
    internal static class BlobLib
    {
        #region CVCBlob.DLL import
        /// <summary>
        /// Every DllImport below names this constant, so changing the string retargets all entry
        /// points at once. The runtime resolves the bare name to the platform's library file when
        /// the first call is made.
        /// </summary>
        public const string BLOBLIB = "CVCBlob";

        /// <summary>
        /// Each limit setter in this group takes the handle plus a low and high int pair. Each has
        /// a matching getter further down that returns the same pair through out parameters.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetLimitArea")]
        public static extern int SetLimitArea(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Takes the same low and high pair as the area limit. Both values cross the boundary
        /// unchanged.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetLimitHeight")]
        public static extern int SetLimitHeight(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Has the same shape as the height and area limits, so a swapped low and high pair reaches
        /// native code as given.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetLimitWidth")]
        public static extern int SetLimitWidth(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// The hole limits mirror the object limits above through separate entry points. Setting
        /// one group leaves the other's calls untouched on the managed side.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetHoleLimitArea")]
        public static extern int SetHoleLimitArea(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Hole counterpart of SetLimitHeight, taking the same handle, low, high shape.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetHoleLimitHeight")]
        public static extern int SetHoleLimitHeight(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Hole counterpart of SetLimitWidth. Its getter, GetHoleLimitWidth, returns the pair by
        /// out.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetHoleLimitWidth")]
        public static extern int SetHoleLimitWidth(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Bounds the number of holes as a low and high pair. GetLimitNoHoles reads the pair back.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetLimitNoHoles")]
        public static extern int SetLimitNoHoles(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Same pair shape as SetLimitNoHoles, but through a separate entry point.
        /// GetLimitNoMeasHoles reads it back.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetLimitNoMeasHoles")]
        public static extern int SetLimitNoMeasHoles(IntPtr blobHandle, int low, int high);

        /// <summary>
        /// Passes the region as four separate edge ints plus a plane. BinariseImage, by contrast,
        /// takes a TDRect by reference.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetArea")]
        public static extern int SetArea(IntPtr blobHandle, int plane, int left, int top, int right, int bottom);

        /// <summary>
        /// Returns a raw IntPtr rather than a SafeHandle, so the caller owns the handle's lifetime
        /// and must pass it to Destroy itself.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobCreate")]
        public static extern IntPtr Create(IntPtr img, int plane);

        /// <summary>
        /// Rebinds an existing handle to another image and plane, whereas Create builds a new
        /// handle.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetImage")]
        public static extern int SetImage(IntPtr blobHandle, IntPtr img, int plane);

        /// <summary>
        /// Returns void, so nothing here reports a failure. The handle is passed by value, so the
        /// caller's IntPtr keeps its old value after the call.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobDestroy")]
        public static extern void Destroy(IntPtr blobHandle);

        /// <summary>
        /// Takes only the handle and returns an int.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobReset")]
        public static extern int Reset(IntPtr blobHandle);

        /// <summary>
        /// Takes only the handle. Per-blob results are then read by the getters below, which
        /// address a blob by its blobNum index.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobExec")]
        public static extern int Exec(IntPtr blobHandle);

        /// <summary>
        /// Without a MarshalAs attribute, the bool return is marshaled as a 4-byte Win32 BOOL, so
        /// any nonzero native value becomes true.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobIsBlob")]
        public static extern bool IsBlob(IntPtr blobHandle);

        /// <summary>
        /// Takes four counts where SetMaxMemoryEx takes two. The Obsolete attribute makes every
        /// call site raise a compiler warning that points to the replacement.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetMaxMemory")]
        [Obsolete("Use SetMaxMemoryEx instead")]
        public static extern int SetMaxMemory(IntPtr blobHandle, int numBlobs, int numHoles, int swObjects, int swHoles);

        /// <summary>
        /// Returns the four counts of the older memory model through out parameters. GetMaxMemoryEx
        /// returns only the two counts used by SetMaxMemoryEx.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetMaxNumBlobs")]
        [Obsolete("Use GetMaxMemoryEx instead")]
        public static extern int GetMaxNumBlobs(IntPtr blobHandle, out int numBlobs, out int numHoles, out int swObjects, out int swHoles);

        /// <summary>
        /// Sets a min and max pair that GetObjectFeatureRange returns through out ints.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetObjectFeatureRange")]
        public static extern int SetObjectFeatureRange(IntPtr blobHandle, int featureMin, int featureMax);

        /// <summary>
        /// The out parameters are written by the native side and copied back by the marshaller when
        /// the call returns.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetObjectFeatureRange")]
        public static extern int GetObjectFeatureRange(IntPtr blobHandle, out int featureMin, out int featureMax);

        /// <summary>
        /// Sends a threshold and a feature value as two plain ints.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetObjectFeature")]
        public static extern int SetObjectFeature(IntPtr blobHandle, int threshold, int feature);

        /// <summary>
        /// Takes the mask as a single int, so any combination of bits is passed through as given.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetObjectTouchBorder")]
        public static extern int SetObjectTouchBorder(IntPtr blobHandle, int mask);

        /// <summary>
        /// Returns the mask by out. Its int result is separate from the mask value.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetObjectTouchBorder")]
        public static extern int GetObjectTouchBorder(IntPtr blobHandle, out int mask);

        /// <summary>
        /// Takes the same mode, x, y and sortOrder as SetSortParameter plus lastEntry, which
        /// SetNumBlobs sets on its own. This one call therefore covers both.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetSortMode")]
        public static extern int SetSortMode(IntPtr blobHandle, int mode, int x, int y, int lastEntry, int sortOrder);

        /// <summary>
        /// Same as SetSortMode but without lastEntry.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetSortParameter")]
        public static extern int SetSortParameter(IntPtr blobHandle, int mode, int x, int y, int sortOrder);

        /// <summary>
        /// Sets lastEntry alone, the value that SetSortMode also takes.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetNumBlobs")]
        public static extern int SetNumBlobs(IntPtr blobHandle, int lastEntry);

        /// <summary>
        /// Returns the time as a double through out. The unit is not stated in these declarations.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetExecTime")]
        public static extern int GetExecTime(IntPtr blobHandle, out double val);

        /// <summary>
        /// Takes only the handle. Sorting is configured through SetSortMode or SetSortParameter.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSort")]
        public static extern int Sort(IntPtr blobHandle);

        /// <summary>
        /// The number set here can be read back with GetNumFeret or GetNumFeretEx. That count is
        /// the length to give the diameter arrays passed to GetFeretDiameter and
        /// GetFeretDiameterAngle.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetNumFeret")]
        public static extern int SetNumFeret(IntPtr blobHandle, int val);

        /// <summary>
        /// Takes the mode as an int. GetExtractionMode returns it by out.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetExtractionMode")]
        public static extern int SetExtractionMode(IntPtr blobHandle, int mode);

        /// <summary>
        /// Reads back the int given to SetExtractionMode.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetExtractionMode")]
        public static extern int GetExtractionMode(IntPtr blobHandle, out int mode);

        /// <summary>
        /// Has no blobNum, so it returns one handle-wide count. GetNumOfMeasHoles, by contrast,
        /// counts for a single blob.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetNumOfHoles")]
        public static extern int GetNumOfHoles(IntPtr blobHandle, out int number);

        /// <summary>
        /// Takes a blobNum, unlike GetNumOfHoles, and returns that blob's count by out.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetNumOfMeasHoles")]
        public static extern int GetNumOfMeasHoles(IntPtr blobHandle, int blobNum, out int number);

        /// <summary>
        /// Returns the count as an int, while coordinate and size getters use IntPtr.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetNumBlobs")]
        public static extern int GetNumBlobs(IntPtr blobHandle, out int num);

        /// <summary>
        /// x and y come back as pointer-sized IntPtr values, so callers convert them, for example
        /// with ToInt64, and their width follows the process bitness. GetCenterEx returns doubles
        /// instead.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetCenter")]
        public static extern int GetCenter(IntPtr blobHandle, int blobNum, out IntPtr x, out IntPtr y);

        /// <summary>
        /// Returns four doubles for one blob in a single call.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetConvex")]
        public static extern int GetConvex(IntPtr blobHandle, int blobNum, out double convexPerimeter,
            out double convexArea, out double convexAreaRatio, out double convexPerimeterRatio);

        /// <summary>
        /// Returns min, max, ratio and minAngle as doubles for the chosen blob.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetMoments")]
        public static extern int GetMoments(IntPtr blobHandle, int blobNum, out double min, out double max,
            out double ratio, out double minAngle);

        /// <summary>
        /// Mixes three pointer-sized counts with two doubles. Each must be read with its own type.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetPerimeter")]
        public static extern int GetPerimeter(IntPtr blobHandle, int blobNum, out IntPtr numX, out IntPtr numY, out IntPtr numXY,
            out double perimeter, out double ratio);

        /// <summary>
        /// Has the same signature as GetSize but a different entry point. It is marked Obsolete, so
        /// calls raise a compiler warning.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetBlobSize")]
        [Obsolete("Use GetSize instead")]
        public static extern int GetBlobSize(IntPtr blobHandle, int blobNum, out IntPtr size);

        /// <summary>
        /// Size comes back as a pointer-sized IntPtr, so callers convert it before doing
        /// arithmetic.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetSize")]
        public static extern int GetSize(IntPtr blobHandle, int blobNum, out IntPtr size);

        /// <summary>
        /// Returns x, y, dx and dy as pointer-sized IntPtr values through out parameters.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetBoundingBox")]
        public static extern int GetBoundingBox(IntPtr blobHandle, int blobNum, out IntPtr x, out IntPtr y, out IntPtr dx, out IntPtr dy);

        /// <summary>
        /// Writes into an image the caller already holds, chosen by index. The img pointer is
        /// passed as given.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetResultImage")]
        public static extern int GetResultImage(IntPtr blobHandle, IntPtr img, int index);

        /// <summary>
        /// No length travels with kx and ky, so the caller must size both arrays before the call.
        /// The [Out] attribute makes the marshaller copy data back only from native code to the
        /// arrays.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetConvexPoints")]
        public static extern int GetConvexPoints(IntPtr blobHandle, int blobNum,
            [Out] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] kx,
            [Out] [MarshalAs(UnmanagedType.LPArray)] IntPtr[] ky);

        /// <summary>
        /// Returns the count as a plain int. It is the counterpart of GetNumFeretEx with the same
        /// signature.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetNumFeret")]
        public static extern int GetNumFeret(IntPtr blobHandle, out int numFeret);

        /// <summary>
        /// Returns two points as four pointer-sized IntPtr values.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetMinMomentPoints")]
        public static extern int GetMinMomentPoints(IntPtr blobHandle, int blobNum,
            out IntPtr x0, out IntPtr y0, out IntPtr x1, out IntPtr y1);

        /// <summary>
        /// Returns the value as an int through out, for the blob given by blobNum.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetEuler")]
        public static extern int GetEuler(IntPtr blobHandle, int blobNum, out int euler);

        /// <summary>
        /// The limit getters from here to GetLimitNoMeasHoles mirror the setters above. Each
        /// returns the low and high pair through out parameters.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetLimitArea")]
        public static extern int GetLimitArea(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the pair set by SetLimitHeight.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetLimitHeight")]
        public static extern int GetLimitHeight(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the pair set by SetLimitWidth.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetLimitWidth")]
        public static extern int GetLimitWidth(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the hole area pair.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetHoleLimitArea")]
        public static extern int GetHoleLimitArea(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the hole height pair.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetHoleLimitHeight")]
        public static extern int GetHoleLimitHeight(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the hole width pair.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetHoleLimitWidth")]
        public static extern int GetHoleLimitWidth(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the hole-count pair.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetLimitNoHoles")]
        public static extern int GetLimitNoHoles(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Reads back the pair set by SetLimitNoMeasHoles.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobGetLimitNoMeasHoles")]
        public static extern int GetLimitNoMeasHoles(IntPtr blobHandle, out int low, out int high);

        /// <summary>
        /// Takes no blob handle and works from a source image to a destination image. TDRect comes
        /// into scope through the static using of Image. Because rect is passed by ref, native code
        /// receives its address and any change it makes is visible to the caller.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobBinariseImage")]
        public static extern int BinariseImage(IntPtr src, ref TDRect rect, int plane, int low, int high, IntPtr dst);

        /// <summary>
        /// Is the two-count replacement named by the Obsolete attribute on SetMaxMemory.
        /// GetMaxMemoryEx reads the same pair back.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobSetMaxMemoryEx")]
        public static extern int SetMaxMemoryEx(IntPtr blobHandle, 
                                                int numObjects,
                                                int numStreaks);
        // numObjects Number of objects that can be found.
        // numStreaks Number of streaks found during labeling.
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetMaxMemoryEx")]
        public static extern int GetMaxMemoryEx(IntPtr blobHandle, 
                                                out int numObjects,
                                                out int numStreaks);
        /*numObjects Number of objects that can be found.
          numStreaks Number of streaks found during labeling. */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetCenterEx")]
        public static extern int GetCenterEx(IntPtr blobHandle, 
                                             int blobNum, 
                                             out double X,
                                             out double Y);
        //X       X-Coordinate of the blob's center
        //Y       Y-Coordinate of the blob's center
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetNumFeretEx")]
        public static extern int GetNumFeretEx(IntPtr blobHandle, out int numFeret);
        //numFeret  Number of diameter measurements
    
        //Ferret diameter functions
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiameter")]
        public static extern int GetFeretDiameter(IntPtr blobHandle, 
                                                  int blobNum, 
                                                  [Out, MarshalAs(UnmanagedType.LPArray)] double[] diameter,
                                                  IntPtr arrlen);
        /*arrlen      max. number of measured diameters
          *diameter   Pointer to an array of measured diameters  */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiameterAngle")]
        public static extern int GetFeretDiameterAngle(IntPtr blobHandle,
                                                       int blobNum,
                                                       [Out, MarshalAs(UnmanagedType.LPArray)] double[] diameter,
                                                       [Out, MarshalAs(UnmanagedType.LPArray)] double[] angle,
                                                       IntPtr arrlen);
        /*arrlen      max. number of measured diameters
          *diameter   Pointer to an array of measured diameters
          *angle      Pointer to an array of measured angles */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMinMax")]
        public static extern int GetFeretDiamMinMax(IntPtr blobHandle,
                                                    int blobNum,
                                                    out double min,
                                                    out double max);
        //min    Minimum measured diameter of the object
        //max    Maximum measured diameter of the object
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMinMaxAngle")]
        public static extern int GetFeretDiamMinMaxAngle(IntPtr blobHandle,
                                                         int blobNum,
                                                         out double min,
                                                         out double max,
                                                         out double anglemin,
                                                         out double anglemax);
        /*min    Minimum measured diameter of the object
          max    Maximum measured diameter of the object
          anglemin   Angle to the min. measured diameter of the object
          anglemax   Angle to the max. measured diameter of the object */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMinMaxBBox")]
        public static extern int GetFeretDiamMinMaxBBox(IntPtr blobHandle,
                                                        int blobNum,
                                                        [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordx,
                                                        [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordy,
                                                        int arrlen);
        /* *coordx    Pointer to an array of x-coordinates for the bounding box
             *coordy    Pointer to an array of y-coordinates for the bounding box */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMin")]
        public static extern int GetFeretDiamMin(IntPtr blobHandle,
                                                 int blobNum,
                                                 out double min, 
                                                 out double max);
        //min    Minimum measured diameter of the object
        //max    Maximum measured diameter of the object
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMinAngle")]
        public static extern int GetFeretDiamMinAngle(IntPtr blobHandle,
                                                      int blobNum,
                                                      out double min, 
                                                      out double max, 
                                                      out double anglemin, 
                                                      out double anglemax);
        /*min    Minimum measured diameter of the object
          max    Maximum measured diameter of the object
          anglemin   Angle to the min. measured diameter of the object
          anglemax   Angle to the max. measured diameter of the object */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMinBBox")]
        public static extern int GetFeretDiamMinBBox(IntPtr blobHandle,
                                                     int blobNum,
                                                     [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordx,
                                                     [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordy,
                                                     int arrlen);
        /*   *coordx    Pointer to an array of x-coordinates for the bounding box
             *coordy    Pointer to an array of y-coordinates for the bounding box */

        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMax")]
        public static extern int GetFeretDiamMax(IntPtr blobHandle,
                                                 int blobNum,
                                                 out double min, 
                                                 out double max);
        //min    Minimum measured diameter of the object
        //max    Maximum measured diameter of the object
    
        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMaxAngle")]
        public static extern int GetFeretDiamMaxAngle(IntPtr blobHandle,
                                                      int blobNum,
                                                      out double min, 
                                                      out double max, 
                                                      out double anglemin,
                                                      out double anglemax);
        /*min    Minimum measured diameter of the object
          max    Maximum measured diameter of the object
          anglemin   Angle to the min. measured diameter of the object
          anglemax   Angle to the max. measured diameter of the object */

        [DllImport(BLOBLIB, EntryPoint = "BlobGetFeretDiamMaxBBox")]
        public static extern int GetFeretDiamMaxBBox(IntPtr blobHandle,
                                                     int blobNum,
                                                     [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordx,
                                                     [Out, MarshalAs(UnmanagedType.LPArray)] IntPtr[] coordy,
                                                     int arrlen);
        /*  *coordx    Pointer to an array of x-coordinates for the bounding box
        *coordy    Pointer to an array of y-coordinates for the bounding box */
    
        [DllImport(BLOBLIB, EntryPoint = "BlobLSStart")]
        public static extern int LSStart(IntPtr blobHandle);
    
        /// <summary>
        /// Takes only the handle and returns an int, like LSStart and LSEnd.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobLSNext")]
        public static extern int LSNext(IntPtr blobHandle);
    
        /// <summary>
        /// Takes the same single handle argument as LSStart and LSNext.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobLSEnd")]
        public static extern int LSEnd(IntPtr blobHandle);
    
        /// <summary>
        /// Returns its value as a pointer-sized IntPtr through out, so callers convert it before
        /// use.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobLSGetOpenObjects")]
        public static extern int LSGetOpenObjects(IntPtr blobHandle, out IntPtr openObjects);
    
        /// <summary>
        /// Returns startLine as a pointer-sized IntPtr through out, in the same way as
        /// LSGetOpenObjects.
        /// </summary>
        [DllImport(BLOBLIB, EntryPoint = "BlobLSGetStartLine")]
        public static extern int LSGetStartLine(IntPtr blobHandle, out IntPtr startLine);
    
        #endregion

    }
}
