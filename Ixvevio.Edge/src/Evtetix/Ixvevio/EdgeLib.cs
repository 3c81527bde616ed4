/*
 * Declares entry points of the native CVCEdge library so managed code can run edge searches and
 * projection analysis on images passed in as raw IntPtr handles. Each method is a stdcall import
 * with no managed body: the marshaller converts the arguments and the native side does all the
 * work. Two calling styles appear. Some searches fill caller-supplied structures or buffers. Other
 * calls form a handle pipeline, where one call yields a projection or result-set handle through an
 * out IntPtr and later calls read, transform or sort it. Most imports return a bool, which the
 * marshaller reads as a 4-byte Win32 BOOL.
 */
namespace Evtetix.Ixvevio
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Skips the runtime security stack walk on each native call, so any code in the assembly can
    /// reach unmanaged code through this class without a permission demand.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static class EdgeLib
    {
        /// <summary>
        /// Library name shared by every import below. The runtime resolves it by platform
        /// convention, for example appending .dll on Windows, so renaming the native binary means
        /// changing only this constant.
        /// </summary>
        public const string EDGELIB = "CVCEdge";

        #region Edge Detection

        /// <summary>
        /// TArea is passed by value, so its managed layout must match the native structure exactly.
        /// The result struct is written by the native side and copied back on return. The
        /// positiveEdge bool is marshaled as a 4-byte BOOL, like the return value.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "TFindFirstEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TFindFirstEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold, bool positiveEdge, out global::Ixvevio.Edge.TEdgeResult result);

        /// <summary>
        /// Takes two threshold and polarity pairs and fills two result structs in one native call,
        /// with only one bool returned for both.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "TFindEdgePair", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TFindEdgePair(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold1, bool positiveEdge1, out global::Ixvevio.Edge.TEdgeResult result1, double threshold2, bool positiveEdge2, out global::Ixvevio.Edge.TEdgeResult result2);

        /// <summary>
        /// Here results is a raw pointer, so the marshaller neither allocates nor sizes it. The
        /// native side decides what it writes there, and the caller must supply memory large enough
        /// for that. maxEdges and edgeCount are pointer-sized, so their width follows the process
        /// bitness.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "TFindAllEdges", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TFindAllEdges(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold, bool positiveEdge, IntPtr maxEdges, IntPtr results, out IntPtr edgeCount);

        /// <summary>
        /// Uses the same parameter layout as the T-prefixed imports above; only the native entry
        /// point differs. The marshaling rules noted there apply here and to the TS- and
        /// CS-prefixed groups below.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "CFindFirstEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CFindFirstEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold, bool positiveEdge, out global::Ixvevio.Edge.TEdgeResult result);

        [DllImport(EDGELIB, EntryPoint = "CFindEdgePair", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CFindEdgePair(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold1, bool positiveEdge1, out global::Ixvevio.Edge.TEdgeResult result1,
                       double threshold2, bool positiveEdge2, out global::Ixvevio.Edge.TEdgeResult result2);

        [DllImport(EDGELIB, EntryPoint = "CFindAllEdges", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CFindAllEdges(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold, bool positiveEdge, IntPtr maxEdges, IntPtr results, out IntPtr edgeCount);

        [DllImport(EDGELIB, EntryPoint = "TSFindFirstEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TSFindFirstEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold, bool positiveEdge, out global::Ixvevio.Edge.TEdgeResult result);

        [DllImport(EDGELIB, EntryPoint = "TSFindEdgePair", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TSFindEdgePair(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold1, bool positiveEdge1, out global::Ixvevio.Edge.TEdgeResult result1, double threshold2, bool positiveEdge2, out global::Ixvevio.Edge.TEdgeResult result2);

        [DllImport(EDGELIB, EntryPoint = "TSFindAllEdges", CallingConvention = CallingConvention.StdCall)]
        public static extern bool TSFindAllEdges(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, double threshold, bool positiveEdge, IntPtr maxEdges, IntPtr results, out IntPtr edgeCount);

        [DllImport(EDGELIB, EntryPoint = "CSFindFirstEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CSFindFirstEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold, bool positiveEdge, out global::Ixvevio.Edge.TEdgeResult result);

        [DllImport(EDGELIB, EntryPoint = "CSFindEdgePair", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CSFindEdgePair(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold1, bool positiveEdge1, out global::Ixvevio.Edge.TEdgeResult result1,
                       double threshold2, bool positiveEdge2, out global::Ixvevio.Edge.TEdgeResult result2);

        [DllImport(EDGELIB, EntryPoint = "CSFindAllEdges", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CSFindAllEdges(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                       double threshold, bool positiveEdge, IntPtr maxEdges, IntPtr results, out IntPtr edgeCount);

        /// <summary>
        /// Returns a projection handle through the out IntPtr. GetLength, the copy functions and
        /// the transforms below all take that handle as their input.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "GetProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetProjection(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, out IntPtr projection, IntPtr maxLen);

        [DllImport(EDGELIB, EntryPoint = "GetNormProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetNormProjection(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, out IntPtr normProjection, IntPtr maxLen);

        /// <summary>
        /// Has no output parameter, so any effect of this call stays on the native side.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "WriteProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern bool WriteProjection(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area);

        /// <summary>
        /// Reports width and height as plain ints for an area at a given density, which a caller
        /// can use to size memory before working with projection data.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "GetAreaSize", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetAreaSize(IntPtr image, global::Ixvevio.Image.TArea area, int density, out int width, out int height);

        [DllImport(EDGELIB, EntryPoint = "GetProjectionEx", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetProjectionEx(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, out IntPtr projection);

        [DllImport(EDGELIB, EntryPoint = "GetNormProjectionEx", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetNormProjectionEx(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, out IntPtr projection);

        [DllImport(EDGELIB, EntryPoint = "IsProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsProjection(IntPtr projection);

        /// <summary>
        /// Share and Release return an int rather than a bool like most of this class, and the
        /// value is passed back to managed code unchanged.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "ShareProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern int ShareProjection(IntPtr projection);

        [DllImport(EDGELIB, EntryPoint = "ReleaseProjection", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReleaseProjection(IntPtr projection);

        /// <summary>
        /// The length comes back pointer-sized, so a caller sizing a managed array from it has to
        /// convert it to int.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "GetLength", CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetLength(IntPtr projection, out IntPtr length);

        /// <summary>
        /// No length is passed to either copy function, so the native side alone decides how much
        /// it writes into buffer. The caller must supply memory at least that large, typically
        /// pinned or unmanaged.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "CopyLongBuffer", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CopyLongBuffer(IntPtr projection, IntPtr buffer);

        [DllImport(EDGELIB, EntryPoint = "CopyDoubleBuffer", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CopyDoubleBuffer(IntPtr projection, IntPtr buffer);

        /// <summary>
        /// Each transform takes an input handle and returns a new handle through out, leaving the
        /// chaining to the caller. For example, GetProjection, then Derivation, then ZeroCrossings
        /// fit together by type. The kernel is a raw pointer, with its size given as a
        /// pointer-sized value.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "Filter", CallingConvention = CallingConvention.StdCall)]
        public static extern bool Filter(IntPtr projectionIn, IntPtr kernel, IntPtr size, out IntPtr projectionOut);

        [DllImport(EDGELIB, EntryPoint = "Derivation", CallingConvention = CallingConvention.StdCall)]
        public static extern bool Derivation(IntPtr projectionIn, out IntPtr projectionOut);

        [DllImport(EDGELIB, EntryPoint = "Normalize", CallingConvention = CallingConvention.StdCall)]
        public static extern bool Normalize(IntPtr projectionIn, out IntPtr projectionOut);

        /// <summary>
        /// Turns a projection handle into a result-set handle. That handle type is read by
        /// EdgeResultsCount and EdgeResult and accepted by the thresholding, appending and sorting
        /// functions.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "ZeroCrossings", CallingConvention = CallingConvention.StdCall)]
        public static extern bool ZeroCrossings(IntPtr projection, IntPtr maxCount, out IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "IsEdgeResults", CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsEdgeResults(IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "ShareEdgeResults", CallingConvention = CallingConvention.StdCall)]
        public static extern int ShareEdgeResults(IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "ReleaseEdgeResults", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReleaseEdgeResults(IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "EdgeResultsCount", CallingConvention = CallingConvention.StdCall)]
        public static extern int EdgeResultsCount(IntPtr results);

        /// <summary>
        /// Reads one entry of a result set by index into three separate doubles, so no struct
        /// layout has to match for this call.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "EdgeResult", CallingConvention = CallingConvention.StdCall)]
        public static extern bool EdgeResult(IntPtr results, int index, out double x, out double y, out double q);

        /// <summary>
        /// ThresholdResults and AppendResults both hand back a result-set handle through out,
        /// separate from the handles passed in.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "ThresholdResults", CallingConvention = CallingConvention.StdCall)]
        public static extern bool ThresholdResults(IntPtr resultsIn, double min, double max, out IntPtr resultsOut);

        [DllImport(EDGELIB, EntryPoint = "AppendResults", CallingConvention = CallingConvention.StdCall)]
        public static extern bool AppendResults(IntPtr resultsIn1, IntPtr resultsIn2, out IntPtr resultsOut);

        /// <summary>
        /// The sort functions have no out parameter, so any reordering can only show through the
        /// same handle passed in. SortResultsByPosition additionally takes a reference point px,
        /// py.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "SortResultsByQuality", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SortResultsByQuality(IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "SortResultsByAbsQuality", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SortResultsByAbsQuality(IntPtr results);

        [DllImport(EDGELIB, EntryPoint = "SortResultsByPosition", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SortResultsByPosition(IntPtr results, double px, double py);

        /// <summary>
        /// The OS-prefixed searches take polarity as an int instead of a bool flag, so the native
        /// side can receive values other than 0 and 1.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "OSFindFirstEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OSFindFirstEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
        double threshold, int polarity, out global::Ixvevio.Edge.TEdgeResult result);

        [DllImport(EDGELIB, EntryPoint = "OSFindEdgePair", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OSFindEdgePair(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                double threshold1, int polarity1, out global::Ixvevio.Edge.TEdgeResult result1,
                double threshold2, int polarity2, out global::Ixvevio.Edge.TEdgeResult result2);

        /// <summary>
        /// Unlike TFindAllEdges, this returns the found edges as a result-set handle rather than
        /// writing into a caller buffer. No maxEdges is needed, and the handle works directly with
        /// EdgeResultsCount and EdgeResult.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "OSFindAllEdges", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OSFindAllEdges(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area,
                               double threshold, int polarity, out IntPtr results);

        /// <summary>
        /// Takes no threshold at all, only polarity, and fills a single result struct.
        /// </summary>
        [DllImport(EDGELIB, EntryPoint = "OSFindBestEdge", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OSFindBestEdge(IntPtr image, int index, int density, global::Ixvevio.Image.TArea area, int polarity, out global::Ixvevio.Edge.TEdgeResult result);

        #endregion
    }

}
