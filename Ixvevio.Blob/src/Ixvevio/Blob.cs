/*
 * Wraps the blob-analysis calls of Evtetix.Ixvevio.BlobLib as static methods that each take a BLOB
 * handle, so every setting and result lives in the object behind that handle and this class holds
 * no state of its own. A handle comes from Create, is set up through the limit, area, sort,
 * feature and extraction-mode setters, run with Exec, read through the per-blob getters by blob
 * index, and released with Destroy or by disposing a SharedBlob. Most methods return the library's
 * int status unchanged. The wrapper's own work is adapting types: enums are cast to and from int,
 * pointer-sized IntPtr outputs are narrowed to int or widened to long, and output arrays are sized
 * from a Feret count or a fixed four.
 */
using System;
using System.Drawing;
using Ixvevio;

namespace Ixvevio
{
    public static partial class Blob
    {
        /// <summary>
        /// Each limit setter, and each matching getter further down, passes its range straight
        /// through as a low/high pair. No order or sign check is made on this side, so a low above
        /// high reaches the library unchanged, and any complaint comes back only in the returned
        /// status.
        /// </summary>
        public static int SetLimitArea(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetLimitArea(blobHandle, low, high); }
        public static int SetLimitHeight(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetLimitHeight(blobHandle, low, high); }
        public static int SetLimitWidth(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetLimitWidth(blobHandle, low, high); }
        /// <summary>
        /// The hole limits have the same low/high shape as the object limits above, but are set on
        /// their own pairs of library calls.
        /// </summary>
        public static int SetHoleLimitArea(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetHoleLimitArea(blobHandle, low, high); }
        public static int SetHoleLimitHeight(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetHoleLimitHeight(blobHandle, low, high); }
        public static int SetHoleLimitWidth(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetHoleLimitWidth(blobHandle, low, high); }
        public static int SetLimitNoHoles(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetLimitNoHoles(blobHandle, low, high); }
        public static int SetLimitNoMeasHoles(Blob.BLOB blobHandle, int low, int high) { return Evtetix.Ixvevio.BlobLib.SetLimitNoMeasHoles(blobHandle, low, high); }
        /// <summary>
        /// The region is given as four edge coordinates plus a plane. GetBoundingBox, by contrast,
        /// reports an origin plus dx/dy, so the two cannot be swapped without converting.
        /// </summary>
        public static int SetArea(Blob.BLOB blobHandle, int plane, int left, int top, int right, int bottom) {
            return Evtetix.Ixvevio.BlobLib.SetArea(blobHandle, plane, left, top, right, bottom);
        }
        /// <summary>
        /// The caller owns the raw handle returned here and releases it through Destroy(BLOB);
        /// nothing on the managed side tracks it.
        /// </summary>
        public static BLOB Create(Image.IMG img, int plane)
        {
            return Evtetix.Ixvevio.BlobLib.Create(img, plane);
        }
        /// <summary>
        /// Wraps the same kind of handle in a SharedBlob, whose Dispose calls BlobLib.Destroy and
        /// zeroes the handle. Its implicit conversion to BLOB lets it be passed to every other
        /// method here.
        /// </summary>
        public static void Create(Image.IMG img, int plane, out SharedBlob blob)
        {
            blob = new SharedBlob(Evtetix.Ixvevio.BlobLib.Create(img, plane));
        }
        /// <summary>
        /// Rebinds an existing handle to another image and plane, so the object keeps its settings
        /// without being created again.
        /// </summary>
        public static int SetImage(Blob.BLOB blobHandle, Image.IMG img, int plane) { return Evtetix.Ixvevio.BlobLib.SetImage(blobHandle, img, plane); }

        public static void Destroy(Blob.BLOB blobHandle)
        {
            Evtetix.Ixvevio.BlobLib.Destroy(blobHandle);
        }

        /// <summary>
        /// SharedBlob converts implicitly to BLOB, so without this overload a SharedBlob argument
        /// would bind to Destroy(BLOB). This exact-type overload wins overload resolution, and
        /// because Obsolete has error set to true, such a call becomes a compile error.
        /// </summary>
        [Obsolete("it is not a valid operation to call Blob.Destroy on a Ixvevio.ShareObj-derived entity", true)]
        public static void Destroy(SharedBlob blob)
        {
            // If the method is reached anyway, for example through reflection, a non-null object
            // throws while null is silently accepted.
            if (blob != null)
            {
                throw new InvalidOperationException("it is not a valid operation to call Blob.Destroy on a Ixvevio.ShareObj-derived entity");
            }
        }

        public static int Reset(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.Reset(blobHandle); }
        /// <summary>
        /// Exec returns the library status as it is; the getters below read their results from the
        /// object behind the same handle.
        /// </summary>
        public static int Exec(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.Exec(blobHandle); }
        public static bool IsBlob(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.IsBlob(blobHandle); }

        /// <summary>
        /// Obsolete with error set to false, so existing callers still compile with only a warning;
        /// SetMaxMemoryEx takes two counts instead of these four.
        /// </summary>
        [Obsolete("Use SetMaxMemoryEx instead", false)]
        public static int SetMaxMemory(Blob.BLOB blobHandle, int numBlobs, int numHoles, int swObjects, int swHoles) { return Evtetix.Ixvevio.BlobLib.SetMaxMemory(blobHandle, numBlobs, numHoles, swObjects, swHoles); }

        /// <summary>
        /// Reads back the same four counts that SetMaxMemory takes; GetMaxMemoryEx is its two-count
        /// replacement.
        /// </summary>
        [Obsolete("Use GetMaxMemoryEx instead", false)]
        public static int GetMaxNumBlobs(Blob.BLOB blobHandle, out int numBlobs, out int numHoles, out int swObjects, out int swHoles) 
        {
            return Evtetix.Ixvevio.BlobLib.GetMaxNumBlobs(blobHandle, out numBlobs, out numHoles, out swObjects, out swHoles); 
        }
        public static int SetObjectFeatureRange(Blob.BLOB blobHandle, int featureMin, int featureMax) { return Evtetix.Ixvevio.BlobLib.SetObjectFeatureRange(blobHandle, featureMin, featureMax); }
        public static int GetObjectFeatureRange(Blob.BLOB blobHandle, out int featureMin, out int featureMax) { return Evtetix.Ixvevio.BlobLib.GetObjectFeatureRange(blobHandle, out featureMin, out featureMax); }
        /// <summary>
        /// The feature enum is sent as its int value, so BLACK_TO_FEATURE goes out as 0 and
        /// WHITE_TO_FEATURE as 1, next to the threshold, which is passed unchanged.
        /// </summary>
        public static int SetObjectFeature(Blob.BLOB blobHandle, int threshold, Blob.TObjectFeature feature) { return Evtetix.Ixvevio.BlobLib.SetObjectFeature(blobHandle, threshold, (int)feature); }
        /// <summary>
        /// TBorderMask values are bit flags that can be combined; for example LEFT | RIGHT is sent
        /// as 4 | 1 = 5.
        /// </summary>
        public static int SetObjectTouchBorder(Blob.BLOB blobHandle, Blob.TBorderMask mask) { return Evtetix.Ixvevio.BlobLib.SetObjectTouchBorder(blobHandle, (int)mask); }
        public static int GetObjectTouchBorder(Blob.BLOB blobHandle, out Blob.TBorderMask mask) {
            int tmpMask;
            // The library reports the mask as a plain int, and the cast that follows does no
            // validation. A returned 5 becomes LEFT | RIGHT, and any unexpected value is kept as a
            // number rather than rejected. The out value is assigned whatever the status is.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetObjectTouchBorder(blobHandle, out tmpMask);
            mask = (Blob.TBorderMask)tmpMask;
            return tmpReturn; 
        }
        /// <summary>
        /// Both sort calls cast mode and order to int and pass x and y. The TSortMode comments tie
        /// a given point to DISTANCE. SetSortMode additionally passes lastEntry, which SetNumBlobs
        /// can also set on its own.
        /// </summary>
        public static int SetSortMode(Blob.BLOB blobHandle, Blob.TSortMode mode, int x, int y, int lastEntry, Blob.TSortOrder sortOrder) { return Evtetix.Ixvevio.BlobLib.SetSortMode(blobHandle, (int)mode, x, y, lastEntry, (int)sortOrder); }
        public static int SetSortParameter(Blob.BLOB blobHandle, Blob.TSortMode mode, int x, int y, Blob.TSortOrder sortOrder) { return Evtetix.Ixvevio.BlobLib.SetSortParameter(blobHandle, (int)mode, x, y, (int)sortOrder); }
        public static int SetNumBlobs(Blob.BLOB blobHandle, int lastEntry) { return Evtetix.Ixvevio.BlobLib.SetNumBlobs(blobHandle, lastEntry); }
        public static int GetExecTime(Blob.BLOB blobHandle, out double val) { return Evtetix.Ixvevio.BlobLib.GetExecTime(blobHandle, out val); }
        public static int Sort(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.Sort(blobHandle); }
        /// <summary>
        /// GetConvexPoints sizes its arrays from GetNumFeret, whereas the Feret diameter methods
        /// use GetNumFeretEx.
        /// </summary>
        public static int SetNumFeret(Blob.BLOB blobHandle, int val) { return Evtetix.Ixvevio.BlobLib.SetNumFeret(blobHandle, val); }
        /// <summary>
        /// Several TExtractionMode names share a value: NONE, SIZE and BBOX are all 0, and CENTER
        /// and MOMENTS are both 1, so passing MOMENTS is the same as passing CENTER. MEASUREMENT
        /// works out to 1 | 4 | 3 = 7, and ALL to 1 | 4 | 3 | 18 = 23.
        /// </summary>
        public static int SetExtractionMode(Blob.BLOB blobHandle, Blob.TExtractionMode mode) { return Evtetix.Ixvevio.BlobLib.SetExtractionMode(blobHandle, (int)mode); }
        public static int GetExtractionMode(Blob.BLOB blobHandle, out Blob.TExtractionMode mode) {
            int tmpMode;
            // The int is cast back without checks. A returned 0 cannot say which of NONE, SIZE or
            // BBOX was meant, because those names share that value.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetExtractionMode(blobHandle, out tmpMode);
            mode = (Blob.TExtractionMode)tmpMode;
            return tmpReturn; 
        }
        /// <summary>
        /// Counts holes for the whole handle. GetNumOfMeasHoles, by contrast, takes a blob index.
        /// </summary>
        public static int GetNumOfHoles(Blob.BLOB blobHandle, out int number) { return Evtetix.Ixvevio.BlobLib.GetNumOfHoles(blobHandle, out number); }        
        
        
        public static int GetNumOfMeasHoles(Blob.BLOB blobHandle, int blobNum, out int number) { return Evtetix.Ixvevio.BlobLib.GetNumOfMeasHoles(blobHandle, blobNum, out number); }
        public static int GetNumBlobs(Blob.BLOB blobHandle, out int num) { return Evtetix.Ixvevio.BlobLib.GetNumBlobs(blobHandle, out num); }
        /// <summary>
        /// The library returns pointer-sized integers. In a 64-bit process ToInt32 throws
        /// OverflowException when the value does not fit an int, for example 3,000,000,000; the
        /// long overload below avoids this.
        /// </summary>
        public static int GetCenter(Blob.BLOB blobHandle, int blobNum, out int x, out int y) {
            IntPtr tmpX, tmpY;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetCenter(blobHandle, blobNum, out tmpX, out tmpY);
            x = tmpX.ToInt32();
            y = tmpY.ToInt32();
            return tmpReturn; 
        }
        /// <summary>
        /// ToInt64 can hold any IntPtr value, so this overload has no overflow path.
        /// </summary>
        public static int GetCenter(Blob.BLOB blobHandle, int blobNum, out long x, out long y) {
            IntPtr tmpX, tmpY;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetCenter(blobHandle, blobNum, out tmpX, out tmpY);
            x = tmpX.ToInt64();
            y = tmpY.ToInt64();
            return tmpReturn;
        }
        /// <summary>
        /// Both calls return doubles straight from the library, so no IntPtr conversion is
        /// involved.
        /// </summary>
        public static int GetConvex(Blob.BLOB blobHandle, int blobNum, out double convexPerimeter, out double convexArea, out double convexAreaRatio, out double convexPerimeterRatio) { return Evtetix.Ixvevio.BlobLib.GetConvex(blobHandle, blobNum, out convexPerimeter, out convexArea, out convexAreaRatio, out convexPerimeterRatio); }
        public static int GetMoments(Blob.BLOB blobHandle, int blobNum, out double min, out double max, out double ratio, out double minAngle) { return Evtetix.Ixvevio.BlobLib.GetMoments(blobHandle, blobNum, out min, out max, out ratio, out minAngle); }

        /// <summary>
        /// The three counts are narrowed from IntPtr with the same ToInt32 overflow rule as
        /// GetCenter, while perimeter and ratio arrive directly as doubles.
        /// </summary>
        public static int GetPerimeter(BLOB blobHandle, int blobNum, out int numX, out int numY, out int numXY, out double perimeter, out double ratio) {
            IntPtr tmpNumX, tmpNumY, tmpNumXY;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetPerimeter(blobHandle, blobNum, out tmpNumX, out tmpNumY, out tmpNumXY, out perimeter, out ratio);
            numX = tmpNumX.ToInt32();
            numY = tmpNumY.ToInt32();
            numXY = tmpNumXY.ToInt32();
            return tmpReturn;
        }
        public static int GetPerimeter(BLOB blobHandle, int blobNum, out long numX, out long numY, out long numXY, out double perimeter, out double ratio) {
            IntPtr tmpNumX, tmpNumY, tmpNumXY;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetPerimeter(blobHandle, blobNum, out tmpNumX, out tmpNumY, out tmpNumXY, out perimeter, out ratio);
            numX = tmpNumX.ToInt64();
            numY = tmpNumY.ToInt64();
            numXY = tmpNumXY.ToInt64();
            return tmpReturn;
        }

        /// <summary>
        /// Makes the same BlobLib.GetSize call as GetSize. It is obsolete with only a warning, so
        /// it behaves identically.
        /// </summary>
        [Obsolete("Use GetSize instead", false)]
        public static int GetBlobSize(Blob.BLOB blobHandle, int blobNum, out int size) {
            IntPtr tmpSize;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetSize(blobHandle, blobNum, out tmpSize);
            size = tmpSize.ToInt32();
            return tmpReturn; 
        }

        [Obsolete("Use GetSize instead", false)]
        public static int GetBlobSize(Blob.BLOB blobHandle, int blobNum, out long size) {
            IntPtr tmpSize;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetSize(blobHandle, blobNum, out tmpSize);
            size = tmpSize.ToInt64();
            return tmpReturn;
        }
        public static int GetSize(Blob.BLOB blobHandle, int blobNum, out int size) {
            IntPtr tmpSize;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetSize(blobHandle, blobNum, out tmpSize);
            size = tmpSize.ToInt32();
            return tmpReturn;
        }
        public static int GetSize(Blob.BLOB blobHandle, int blobNum, out long size) {
            IntPtr tmpSize;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetSize(blobHandle, blobNum, out tmpSize);
            size = tmpSize.ToInt64();
            return tmpReturn;
        }
        
        /// <summary>
        /// Returns the box as origin x, y plus extent dx, dy, each narrowed from IntPtr.
        /// </summary>
        public static int GetBoundingBox(BLOB blobHandle, int blobNum, out int x, out int y, out int dx, out int dy) {
            IntPtr tmpX, tmpY, tmpDx, tmpDy;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetBoundingBox(blobHandle, blobNum, out tmpX, out tmpY, out tmpDx, out tmpDy);
            x = tmpX.ToInt32();
            y = tmpY.ToInt32();
            dx = tmpDx.ToInt32();
            dy = tmpDy.ToInt32();
            return tmpReturn;
        }
        public static int GetBoundingBox(BLOB blobHandle, int blobNum, out long x, out long y, out long dx, out long dy) {
            IntPtr tmpX, tmpY, tmpDx, tmpDy;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetBoundingBox(blobHandle, blobNum, out tmpX, out tmpY, out tmpDx, out tmpDy);
            x = tmpX.ToInt64();
            y = tmpY.ToInt64();
            dx = tmpDx.ToInt64();
            dy = tmpDy.ToInt64();
            return tmpReturn;
        }
        
        /// <summary>
        /// The library writes into the image that the caller supplies; index is passed through
        /// unchanged.
        /// </summary>
        public static int GetResultImage(Blob.BLOB blobHandle, Image.IMG img, int index) { return Evtetix.Ixvevio.BlobLib.GetResultImage(blobHandle, img, index); }

        public static int GetConvexPoints(Blob.BLOB blobHandle, int blobNum, out PointL[] convexPoints)
        {
            // The point count comes from GetNumFeret, and both coordinate arrays get that many
            // slots before the library fills them in place.
            int numFeret;
            GetNumFeret(blobHandle, out numFeret);
            IntPtr[] tmpX = new IntPtr[numFeret];
            IntPtr[] tmpY = new IntPtr[numFeret];
            int result = Evtetix.Ixvevio.BlobLib.GetConvexPoints(blobHandle, blobNum, tmpX, tmpY);
            // A non-negative status counts as success. Then numFeret points are built, for example
            // 8 points for a count of 8, or an empty array for a count of 0. Any negative status
            // yields a null array, so callers must check for null.
            if (result >= 0)
            {
                convexPoints = new PointL[numFeret];
                for (int i = 0; i < numFeret; i++)
                {
                    convexPoints[i] = new PointL(tmpX[i].ToInt64(), tmpY[i].ToInt64());
                }
            }
            else
            {
                convexPoints = null;
            }
            return result;

        }
        /// <summary>
        /// Same flow as the PointL overload, but each coordinate goes through ToInt32, which throws
        /// in a 64-bit process when a value exceeds the int range.
        /// </summary>
        public static int GetConvexPoints(Blob.BLOB blobHandle, int blobNum, out Point[] convexPoints) {
            int numFeret;
            GetNumFeret(blobHandle, out numFeret);
            IntPtr[] tmpX = new IntPtr[numFeret];
            IntPtr[] tmpY = new IntPtr[numFeret];
            int result = Evtetix.Ixvevio.BlobLib.GetConvexPoints(blobHandle, blobNum, tmpX, tmpY);
            if (result >= 0)
            {
                convexPoints = new Point[numFeret];
                for(int i = 0; i < numFeret; i++)
                {
                    convexPoints[i] = new Point(tmpX[i].ToInt32(), tmpY[i].ToInt32());
                }
            }
            else
            {
                convexPoints = null;
            }
            return result; 
        }

        /// <summary>
        /// Marked obsolete with only a warning; GetConvexPoints in this class still calls it to
        /// size its arrays.
        /// </summary>
        [Obsolete("Is used automatically in Feret methods returning arrays", false)]
        public static int GetNumFeret(Blob.BLOB blobHandle, out int numFeret) { return Evtetix.Ixvevio.BlobLib.GetNumFeret(blobHandle, out numFeret); }
        
        /// <summary>
        /// Returns two end points, (x0, y0) and (x1, y1), narrowed with the same overflow rule as
        /// the other int overloads.
        /// </summary>
        public static int GetMinMomentPoints(BLOB blobHandle, int blobNum, out int x0, out int y0, out int x1, out int y1) {
            IntPtr tmpX0, tmpY0, tmpX1, tmpY1;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetMinMomentPoints(blobHandle, blobNum, out tmpX0, out tmpY0, out tmpX1, out tmpY1);
            x0 = tmpX0.ToInt32();
            y0 = tmpY0.ToInt32();
            x1 = tmpX1.ToInt32();
            y1 = tmpY1.ToInt32();
            return tmpReturn;
        } 
        public static int GetMinMomentPoints(BLOB blobHandle, int blobNum, out long x0, out long y0, out long x1, out long y1) {
            IntPtr tmpX0, tmpY0, tmpX1, tmpY1;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetMinMomentPoints(blobHandle, blobNum, out tmpX0, out tmpY0, out tmpX1, out tmpY1);
            x0 = tmpX0.ToInt64();
            y0 = tmpY0.ToInt64();
            x1 = tmpX1.ToInt64();
            y1 = tmpY1.ToInt64();
            return tmpReturn;
        }
        public static int GetEuler(Blob.BLOB blobHandle, int blobNum, out int euler) { return Evtetix.Ixvevio.BlobLib.GetEuler(blobHandle, blobNum, out euler); }
        /// <summary>
        /// These getters mirror the limit setters at the top, returning each low/high pair as out
        /// values.
        /// </summary>
        public static int GetLimitArea(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetLimitArea(blobHandle, out low, out high); }
        public static int GetLimitHeight(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetLimitHeight(blobHandle, out low, out high); }
        public static int GetLimitWidth(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetLimitWidth(blobHandle, out low, out high); }
        public static int GetHoleLimitArea(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetHoleLimitArea(blobHandle, out low, out high); }
        public static int GetHoleLimitHeight(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetHoleLimitHeight(blobHandle, out low, out high); }
        public static int GetHoleLimitWidth(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetHoleLimitWidth(blobHandle, out low, out high); }
        public static int GetLimitNoHoles(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetLimitNoHoles(blobHandle, out low, out high); }
        public static int GetLimitNoMeasHoles(Blob.BLOB blobHandle, out int low, out int high) { return Evtetix.Ixvevio.BlobLib.GetLimitNoMeasHoles(blobHandle, out low, out high); }
        /// <summary>
        /// Binarising needs no blob handle; it works on a plane of src with a low/high range and
        /// writes into dst. The rectangle is passed by ref, so any change the library makes to it
        /// is visible to the caller.
        /// </summary>
        public static int BinariseImage(Image.IMG src, ref Image.TDRect rect, int plane, int low, int high, Image.IMG dst) { return Evtetix.Ixvevio.BlobLib.BinariseImage(src, ref rect, plane, low, high, dst); }
        /// <summary>
        /// Takes two counts where the obsolete SetMaxMemory took four; GetMaxMemoryEx reads the
        /// same two back.
        /// </summary>
        public static int SetMaxMemoryEx(Blob.BLOB blobHandle, int numObjects, int numStreaks) { return Evtetix.Ixvevio.BlobLib.SetMaxMemoryEx(blobHandle, numObjects, numStreaks); }
        public static int GetMaxMemoryEx(Blob.BLOB blobHandle, out int numObjects, out int numStreaks) { return Evtetix.Ixvevio.BlobLib.GetMaxMemoryEx(blobHandle, out numObjects, out numStreaks);}
        /// <summary>
        /// Returns the center as doubles directly, so none of GetCenter's IntPtr narrowing applies.
        /// </summary>
        public static int GetCenterEx(Blob.BLOB blobHandle, int blobNum, out double x, out double y) { return Evtetix.Ixvevio.BlobLib.GetCenterEx(blobHandle, blobNum, out x, out y); }
        public static int GetNumFeretEx(Blob.BLOB blobHandle, out int numFeret) { return Evtetix.Ixvevio.BlobLib.GetNumFeretEx(blobHandle, out numFeret); }
        public static int GetFeretDiameter(Blob.BLOB blobHandle, int blobNum, out double[] diameter) {
            int numFeret;
            GetNumFeretEx(blobHandle, out numFeret);
            // The array is allocated before the call, so it is non-null even when the status
            // reports failure. Its length is also passed as an IntPtr, which tells the library how
            // many slots exist; a count of 16 gives 16 slots. A negative count would make the
            // allocation throw.
            diameter = new double[numFeret];
            return Evtetix.Ixvevio.BlobLib.GetFeretDiameter(blobHandle, blobNum, diameter, new IntPtr(numFeret));
        }
        public static int GetFeretDiameterAngle(Blob.BLOB blobHandle, int blobNum, out double[] diameter, out double[] angle) {
            int numFeret;
            GetNumFeretEx(blobHandle, out numFeret);
            // Two parallel arrays of the same length, so diameter[i] pairs with angle[i].
            diameter = new double[numFeret];
            angle = new double[numFeret];
            return Evtetix.Ixvevio.BlobLib.GetFeretDiameterAngle(blobHandle, blobNum, diameter, angle, new IntPtr(numFeret));
        }
        public static int GetFeretDiamMinMax(Blob.BLOB blobHandle, int blobNum, out double min, out double max) { return Evtetix.Ixvevio.BlobLib.GetFeretDiamMinMax(blobHandle, blobNum, out min, out max); }
        public static int GetFeretDiamMinMaxAngle(Blob.BLOB blobHandle, int blobNum, out double min, out double max, out double anglemin, out double anglemax) 
        { 
            // Like GetFeretDiamMinMax, but also returns an angle for the minimum and one for the
            // maximum.
            return Evtetix.Ixvevio.BlobLib.GetFeretDiamMinMaxAngle(
                blobHandle, blobNum, out min, out max, out anglemin, out anglemax); 
        }

        public static int GetFeretDiamMinMaxBBox(Blob.BLOB blobHandle, int blobNum, out Point[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // A box always has four corners, so both arrays and the length argument are fixed at
            // 4. Unlike GetConvexPoints, the point array is built from all four slots whatever the
            // returned status is.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMinMaxBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new Point[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new Point(tmpX[i].ToInt32(), tmpY[i].ToInt32());
            }
            return tmpReturn;
        }
        public static int GetFeretDiamMinMaxBBox(Blob.BLOB blobHandle, int blobNum, out PointL[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // Same as the Point overload, but each corner is widened with ToInt64, so no overflow
            // is possible.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMinMaxBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new PointL[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new PointL(tmpX[i].ToInt64(), tmpY[i].ToInt64());
            }
            return tmpReturn;
        }
        /// <summary>
        /// This call also returns both a min and a max out value, like GetFeretDiamMinMax.
        /// </summary>
        public static int GetFeretDiamMin(Blob.BLOB blobHandle, int blobNum, out double min, out double max) { return Evtetix.Ixvevio.BlobLib.GetFeretDiamMin(blobHandle, blobNum, out min, out max); }
        public static int GetFeretDiamMinAngle(Blob.BLOB blobHandle, int blobNum, out double min, out double max, out double anglemin, out double anglemax) 
        { 
            return Evtetix.Ixvevio.BlobLib.GetFeretDiamMinAngle(
                blobHandle, blobNum, out min, out max, out anglemin, out anglemax); 
        }
        public static int GetFeretDiamMinBBox(Blob.BLOB blobHandle, int blobNum, out Point[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // Four fixed corner slots, converted after the call regardless of the status, with the
            // ToInt32 overflow rule.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMinBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new Point[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new Point(tmpX[i].ToInt32(), tmpY[i].ToInt32());
            }
            return tmpReturn;
        }
        public static int GetFeretDiamMinBBox(Blob.BLOB blobHandle, int blobNum, out PointL[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // The PointL form of the box above, widened so no overflow is possible.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMinBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new PointL[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new PointL(tmpX[i].ToInt64(), tmpY[i].ToInt64());
            }
            return tmpReturn;
        }

        /// <summary>
        /// Also returns both min and max out values, matching the min-only variant's signature.
        /// </summary>
        public static int GetFeretDiamMax(Blob.BLOB blobHandle, int blobNum, out double min, out double max) { return Evtetix.Ixvevio.BlobLib.GetFeretDiamMax(blobHandle, blobNum, out min, out max); }
        public static int GetFeretDiamMaxAngle(Blob.BLOB blobHandle, int blobNum, out double min, out double max, out double anglemin, out double anglemax) 
        { 
            return Evtetix.Ixvevio.BlobLib.GetFeretDiamMaxAngle(
                blobHandle, blobNum, out min, out max, out anglemin, out anglemax); 
        }
        public static int GetFeretDiamMaxBBox(Blob.BLOB blobHandle, int blobNum, out Point[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // Same four-corner handling as the other bounding-box methods, narrowed with ToInt32.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMaxBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new Point[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new Point(tmpX[i].ToInt32(), tmpY[i].ToInt32());
            }
            return tmpReturn;
        }
        public static int GetFeretDiamMaxBBox(Blob.BLOB blobHandle, int blobNum, out PointL[] bboxCoords) {
            IntPtr[] tmpX = new IntPtr[4];
            IntPtr[] tmpY = new IntPtr[4];
            // Same four-corner handling, widened with ToInt64.
            int tmpReturn = Evtetix.Ixvevio.BlobLib.GetFeretDiamMaxBBox(blobHandle, blobNum, tmpX, tmpY, 4);
            bboxCoords = new PointL[4];
            for (int i = 0; i < 4; i++) {
                bboxCoords[i] = new PointL(tmpX[i].ToInt64(), tmpY[i].ToInt64());
            }
            return tmpReturn;
        }
        
        /// <summary>
        /// Start, next and end forward to the library and return its status unchanged; the handle
        /// carries whatever state these calls share.
        /// </summary>
        public static int LSStart(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.LSStart(blobHandle);}
        public static int LSNext(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.LSNext(blobHandle); }
        public static int LSEnd(Blob.BLOB blobHandle) { return Evtetix.Ixvevio.BlobLib.LSEnd(blobHandle); }

        /// <summary>
        /// Offered only as a long, so the IntPtr is widened and no overflow can occur.
        /// </summary>
        public static int LSGetOpenObjects(Blob.BLOB blobHandle, out long openObjects) {
            IntPtr tmpOpenObjects;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.LSGetOpenObjects(blobHandle, out tmpOpenObjects);
            openObjects = tmpOpenObjects.ToInt64();
            return tmpReturn;
        }

        /// <summary>
        /// Like LSGetOpenObjects, the line number is widened from IntPtr to long and never
        /// narrowed.
        /// </summary>
        public static int LSGetStartLine(Blob.BLOB blobHandle, out long startLine) {
            IntPtr tmpStartLine;
            int tmpReturn = Evtetix.Ixvevio.BlobLib.LSGetStartLine(blobHandle, out tmpStartLine);
            startLine = tmpStartLine.ToInt64();
            return tmpReturn;
        }
    }

}
