using System;
using System.Drawing;

using Evtetix.Ixvevio;

namespace Ixvevio
{
  /// <summary>
  /// Static class for looking for edges in an image.
  /// </summary>
  public static class Edge
  {
    /// <summary>
    /// Single edge finder result
    /// </summary>
    public struct TEdgeResult
    {
      /// <summary>
      /// Native finders write this struct directly, so these must stay three doubles in this order.
      /// Adding or reordering a field would shift every slot of the arrays filled in the
      /// FindAllEdges methods.
      /// </summary>
      public double x;
      public double y;
      public double quality;

      /// <summary>
      /// Internal, so code outside the assembly gets instances only from the finders, from the
      /// default value, or by setting the public fields.
      /// </summary>
      internal TEdgeResult(double x_, double y_, double q_)
      {
        x = x_;
        y = y_;
        quality = q_;
      }
    }

    /// <summary>
    /// Trims a result array filled by native code down to the count the native call reported. A
    /// count of zero or less gives null, not an empty array, so a successful search with no edges
    /// still leaves result null. A count larger than the array leaves the array as it is.
    /// </summary>
    static private void AdjustSize(ref TEdgeResult[] array, int num)
    {
      TEdgeResult[] tmparr;

      if (num > 0)
      {
        if (num > array.Length) return; // nothing to do if we need more
        // make smaller array
        tmparr = new TEdgeResult[num];
        // Only the first num entries are kept. For example, a 10-slot buffer with 3 reported edges
        // becomes a new 3-element array holding entries 0 to 2.
        Array.Copy(array, tmparr, num);
        array = tmparr;
      }
      else array = null;
    }

    #region double-threshold Vision Programming Software (CVLIB)

    /// <summary>
    /// Finds first edge (from begin of line)
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="result"> Result as list of edges </param>
    /// <returns> true, if result is valid </returns>
    static public bool TFindFirstEdge(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                      bool positiveEdge, out TEdgeResult result)
    {
      return EdgeLib.TFindFirstEdge(image, index, density, area, threshold, positiveEdge, out result);
    }

    /// <summary>
    /// Find first edge-pair (from light beam begin) by two thresholds using blob analysis
    /// </summary>
    /// <remarks>
    /// This version don't allow overlap
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold1"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge1"> scan for positive edge </param>
    /// <param name="result1"> Edge Result 1 </param>
    /// <param name="threshold2"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge2"> scan for positive edge </param>
    /// <param name="result2"> Edge Result 2 </param>
    /// <returns> true, if result is valid </returns>
    static public bool TFindEdgePair(Image.IMG image, int index, int density, Image.TArea area,
                                     double threshold1, bool positiveEdge1, out TEdgeResult result1,
                                     double threshold2, bool positiveEdge2, out TEdgeResult result2)
    {
      return EdgeLib.TFindEdgePair(image, index, density, area,
                                   threshold1, positiveEdge1, out result1,
                                   threshold2, positiveEdge2, out result2);
    }

    /// <summary>
    /// Finds all edges of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds all object edges in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="maxEdges"> maximum edges to get </param>
    /// <param name="result"> edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool TFindAllEdges(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                     bool positiveEdge, int maxEdges, out TEdgeResult[] result)
    {
      // Calls the native finder, which writes up to maxEdges results into a buffer supplied here
      // and reports how many it found. On failure result is null. On success it holds exactly the
      // reported count, or null when that count is zero.
      bool ret;
      IntPtr edges;

      // The buffer has maxEdges slots, and maxEdges is also passed as its capacity, so both must
      // stay the same value. maxEdges must be at least 1. With 0, the &result[0] below throws
      // IndexOutOfRangeException, and a negative value throws OverflowException here.
      result = new TEdgeResult[maxEdges];

      unsafe
      {
        // Pinning stops the garbage collector from moving the array while native code writes into
        // it. The pointer is valid only inside this statement. Each slot is read as three
        // consecutive doubles, so TEdgeResult must keep that layout.
        fixed (TEdgeResult *res = &result[0])
         ret = EdgeLib.TFindAllEdges(image, index, density, area, threshold, positiveEdge, (IntPtr)maxEdges, (IntPtr)res, out edges);
      }

      // The reported count arrives as an IntPtr and is narrowed to int before trimming.
      if (ret == false) result = null;
      else AdjustSize(ref result,(int)edges);
      return ret;
    }

    #endregion

    #region single-threshold Vision Programming Software (CVLIB)

    /// <summary>
    /// Finds first edge (from begin of line)
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="result"> Result as list of edges </param>
    /// <returns> true, if result is valid </returns>
    static public bool CFindFirstEdge(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                      bool positiveEdge, out TEdgeResult result)
    {
      return EdgeLib.CFindFirstEdge(image, index, density, area, threshold, positiveEdge, out result);
    }

    /// <summary>
    /// Find first edge pair (from left to right) by two thresholds and some internal high-level heuristics for more stable edge pairs in case of load image variations
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold1"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge1"> scan for positive edge </param>
    /// <param name="result1"> Edge Result 1 </param>
    /// <param name="threshold2"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge2"> scan for positive edge </param>
    /// <param name="result2"> Edge Result 2 </param>
    /// <returns> true, if both edges are found </returns>
    static public bool CFindEdgePair(Image.IMG image, int index, int density, Image.TArea area,
                                     double threshold1, bool positiveEdge1, out TEdgeResult result1,
                                     double threshold2, bool positiveEdge2, out TEdgeResult result2)
    {

      return EdgeLib.CFindEdgePair(image, index, density, area,
                                   threshold1, positiveEdge1, out result1,
                                   threshold2, positiveEdge2, out result2);
    }

    /// <summary>
    /// Finds all edges of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds all object edges in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="maxEdges"> maximum edges to get </param>
    /// <param name="result"> edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool CFindAllEdges(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                     bool positiveEdge, int maxEdges, out TEdgeResult[] result)
    {
      // Same buffer rules as TFindAllEdges: maxEdges must be at least 1, and result is null on
      // failure or when no edge is reported.
      bool ret;
      IntPtr edges;

      result = new TEdgeResult[maxEdges];

      unsafe
      {
        fixed (TEdgeResult* res = &result[0])
          ret = EdgeLib.CFindAllEdges(image, index, density, area, threshold, positiveEdge, (IntPtr)maxEdges, (IntPtr)res, out edges);
      }

      if (ret == false) result = null;
      else AdjustSize(ref result, (int)edges);
      return ret;
    }

    #endregion

    #region double-threshold YAAPL

    /// <summary>
    /// Finds first edge (from begin of line)
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="result"> Result as list of edges </param>
    /// <returns> true, if result is valid </returns>
    static public bool TSFindFirstEdge(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                  bool positiveEdge, out TEdgeResult result)
    {
      return EdgeLib.TSFindFirstEdge(image, index, density, area, threshold, positiveEdge, out result);
    }

    /// <summary>
    /// Find first edge-pair (from light beam begin) by two thresholds using blob analysis
    /// </summary>
    /// <remarks>
    /// This version don't allow overlap
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold1"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge1"> scan for positive edge </param>
    /// <param name="result1"> Edge Result 1 </param>
    /// <param name="threshold2"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge2"> scan for positive edge </param>
    /// <param name="result2"> Edge Result 2 </param>
    /// <returns> true, if result is valid </returns>
    static public bool TSFindEdgePair(Image.IMG image, int index, int density, Image.TArea area,
                                 double threshold1, bool positiveEdge1, out TEdgeResult result1,
                                 double threshold2, bool positiveEdge2, out TEdgeResult result2)
    {
      return EdgeLib.TSFindEdgePair(image, index, density, area,
                                    threshold1, positiveEdge1, out result1,
                                    threshold2, positiveEdge2, out result2);
    }

    /// <summary>
    /// Finds all edges of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds all object edges in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="maxEdges"> maximum edges to get </param>
    /// <param name="result"> edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool TSFindAllEdges(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold, bool positiveEdge, int maxEdges, out TEdgeResult[] result)
    {
      // Same buffer rules as TFindAllEdges: maxEdges must be at least 1, and result is null on
      // failure or when no edge is reported.
      bool ret;
      IntPtr edges;

      result = new TEdgeResult[maxEdges];

      unsafe
      {
        fixed (TEdgeResult* res = &result[0])
          ret = EdgeLib.TSFindAllEdges(image, index, density, area, threshold, positiveEdge, (IntPtr)maxEdges, (IntPtr)res, out edges);
      }

      if (ret == false) result = null;
      else AdjustSize(ref result, (int)edges);
      return ret;
    }

    #endregion

    #region single-threshold YAAPL

    /// <summary>
    /// Finds first edge (from begin of line)
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="result"> Result as list of edges </param>
    /// <returns> true, if result is valid </returns>
    static public bool CSFindFirstEdge(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                       bool positiveEdge, out TEdgeResult result)
    {
      return EdgeLib.CSFindFirstEdge(image, index, density, area, threshold, positiveEdge, out result);
    }

    /// <summary>
    /// Find first edge pair (from left to right) by two thresholds and some internal high-level heuristics for more stable edge pairs in case of load image variations
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold1"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge1"> scan for positive edge </param>
    /// <param name="result1"> Edge Result 1 </param>
    /// <param name="threshold2"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="positiveEdge2"> scan for positive edge </param>
    /// <param name="result2"> Edge Result 2 </param>
    /// <returns> true, if both edges are found </returns>
    static public bool CSFindEdgePair(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold1, bool positiveEdge1, out TEdgeResult result1,
                                      double threshold2, bool positiveEdge2, out TEdgeResult result2)
    {
      return EdgeLib.CSFindEdgePair(image, index, density, area,
                                    threshold1, positiveEdge1, out result1,
                                    threshold2, positiveEdge2, out result2);
    }

    /// <summary>
    /// Finds all edges of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds all object edges in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="positiveEdge"> scan for positive edge </param>
    /// <param name="maxEdges"> maximum edges to get </param>
    /// <param name="result"> edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool CSFindAllEdges(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold, bool positiveEdge, int maxEdges, out TEdgeResult[] result)
    {
      // Same buffer rules as TFindAllEdges: maxEdges must be at least 1, and result is null on
      // failure or when no edge is reported.
      bool ret;
      IntPtr edges;

      result = new TEdgeResult[maxEdges];

      unsafe
      {
        fixed (TEdgeResult* res = &result[0])
          ret = EdgeLib.CSFindAllEdges(image, index, density, area, threshold, positiveEdge, (IntPtr)maxEdges, (IntPtr)res, out edges);
      }

      if (ret == false) result = null;
      else AdjustSize(ref result, (int)edges);
      return ret;
    }

    #endregion

    #region Edge Projections

    /// <summary>
    /// Writes the projection curve of the image for a given line
    /// </summary>
    /// <remarks>
    /// This method silently falls back to IXVEVIO::Projection function if IXVEVIO or IMAGING
    /// version is lower than 6.0 or 1.3 respectively.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Reference, if not null projection is calculated only with values of the reference mask is non zero</param>
    /// <returns> true, if result is valid </returns>
    static public bool WriteProjection(Image.IMG image, int index, int density, Image.TArea area)
    {
      return EdgeLib.WriteProjection(image, index, density, area);
    }

    /// <summary>
    /// Returns the size of the projection area depending on given area and density
    /// </summary>
    /// <remarks>
    /// The line size depends on the imaging lib given in the make process.
    /// <para> The line size is the count of averaged pixels of the measurement area.
    /// For a vertical projection area the line size is the area height times the density,
    /// for a horizontal projection area the line is the area width times the density. </para>
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="width"> Width of projection area (returned) </param>
    /// <param name="height"> Height of projection area (returned) </param>
    /// <returns> true, if result is valid </returns>
    static public bool GetAreaSize(Image.IMG image, Image.TArea area, int density, out int width, out int height)
    {
      return EdgeLib.GetAreaSize(image, area, density, out width, out height);
    }


    /// <summary>
    /// Returns the projection curve of the image for a given line
    /// </summary>
    /// <remarks>
    /// This method silently falls back to IXVEVIO::GetProjection function if IXVEVIO or IMAGING
    /// version is lower than 6.0 or 1.3 respectively.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Reference, if not null projection is calculated only with values of the reference mask is non zero</param>
    /// <param name="projection"> Projection curve buffer(returned) </param>
    /// <returns> true, if result is valid </returns>
    static public bool GetProjectionEx(Image.IMG image, int index, int density, Image.TArea area,
                                       out SharedEdgeProjection projection)
    {
      IntPtr prn;
      bool ret = EdgeLib.GetProjectionEx(image, index, density, area, out prn);

      // The handle is wrapped even when ret is false, so projection is never null here. Check ret
      // rather than null. GetNormProjectionEx differs and sets null on failure.
      projection = new SharedEdgeProjection(prn);
      return ret;
    }
    static public bool GetProjectionEx(Image.IMG image, int index, int density, Image.TArea area,
                                       out PROJECTIONEX projection)
    {
      IntPtr prn;
      bool ret = EdgeLib.GetProjectionEx(image, index, density, area, out prn);

      // The implicit conversion always creates a PROJECTIONEX, even around IntPtr.Zero, so a
      // failed call still yields a non-null object. Nothing in this method shares or releases the
      // handle.
      projection = prn;
      return ret;
    }
    /// <summary>
    /// Returns the projection curve of the image for a given line
    /// </summary>
    /// <remarks>
    /// This method silently falls back to IXVEVIO::GetProjection function and returns NULL if IXVEVIO or IMAGING
    /// version is lower than 6.0 or 1.3 respectively.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Reference, if not null projection is calculated only with values of the reference mask is non zero</param>
    /// <param name="projection"> Normalized projection curve buffer(returned) </param>
    /// <returns> true, if result is valid </returns>
    static public bool GetNormProjectionEx(Image.IMG image, int index, int density, Image.TArea area,
                                           out SharedEdgeProjection projection)
    {
      IntPtr prn;
      bool ret = EdgeLib.GetNormProjectionEx(image, index, density, area, out prn);

      // Only a successful call gets a wrapper. On failure projection is null, unlike
      // GetProjectionEx.
      if (ret)
        projection = new SharedEdgeProjection(prn);
      else projection = null;
      return ret;
    }
    static public bool GetNormProjectionEx(Image.IMG image, int index, int density, Image.TArea area,
                                           out PROJECTIONEX projection)
    {
      IntPtr prn;
      bool ret = EdgeLib.GetNormProjectionEx(image, index, density, area, out prn);

      // As in the raw GetProjectionEx, a non-null object comes back whatever ret is.
      projection = prn;
      return ret;
    }

    /// <summary>
    /// Checks if the given handle is a projection
    /// </summary>
    /// <param name="projection">projection instance</param>
    /// <returns>true if the given projection is a projection, else false</returns>
    static public bool IsProjection(PROJECTIONEX projection)
    {
      return EdgeLib.IsProjection(projection);
    }

    /// <summary>
    /// Increases the reference count of given projection object
    /// </summary>
    /// <param name="projection"> Projection object </param>
    /// <returns> New reference count of given projection object </returns>
    static public int ShareProjection(PROJECTIONEX projection)
    {
      return EdgeLib.ShareProjection(projection);
    }
    /// <summary>
    /// With error set to true, any call resolved to this overload at compile time is a build error.
    /// The body runs only if reached some other way: it returns 0 for null and throws for anything
    /// else.
    /// </summary>
    [Obsolete("it is not a valid operation to call ShareProjection on a Ixvevio.ShareObj-derived entity", true)]
    static public int ShareProjection(SharedObj projection)
    {
      if (projection == null) return 0;
      throw new InvalidOperationException("ShareProjection is not to be used on SharedEdgeProjection objects");
    }

    /// <summary>
    /// Decreases the reference count of given projection object
    /// </summary>
    /// <param name="projection"> Projection object </param>
    /// <returns> New reference count of given projection object </returns>
    static public int ReleaseProjection(PROJECTIONEX projection)
    {
      return EdgeLib.ReleaseProjection(projection);
    }
    /// <summary>
    /// Same compile-time block as the SharedObj overload of ShareProjection.
    /// </summary>
    [Obsolete("it is not a valid operation to call ReleaseProjection on a Ixvevio.ShareObj-derived entity", true)]
    static public int ReleaseProjection(SharedObj projection)
    {
      if (projection == null) return 0;
      throw new InvalidOperationException("ReleaseProjection is not to be used on SharedEdgeProjection objects");
    }

    /// <summary>
    /// Element of a buffer filled by native code: three 32-bit ints in declaration order. Changing
    /// a field type or the order breaks the copy.
    /// </summary>
    public struct TLongProjection
    {
      public int x;
      public int y;
      public int val;
    }
    /// <summary>
    /// Element of a buffer filled by native code: three doubles in declaration order. The same
    /// layout rule applies.
    /// </summary>
    public struct TDoubleProjection
    {
      public double x;
      public double y;
      public double val;
    }

    /// <summary>
    /// Sizes the buffer from the projection's reported length, then lets the native call fill it. A
    /// length of zero makes &amp;buffer[0] throw IndexOutOfRangeException. The return value of
    /// GetLength is not looked at, so the returned bool reflects only the copy.
    /// </summary>
    static public bool CopyLongBuffer(PROJECTIONEX projection, out TLongProjection[] buffer)
    {
      IntPtr length;
      bool ret;

      EdgeLib.GetLength(projection, out length);
      // The length arrives as an IntPtr and is narrowed to int.
      buffer = new TLongProjection[(int)length];

      unsafe
      {
        // Each element is written as three consecutive ints, so TLongProjection must keep x, y and
        // val in this order and type.
        fixed (TLongProjection *rbuffer = &buffer[0])
          ret = EdgeLib.CopyLongBuffer(projection, (IntPtr)rbuffer);
      }
      return ret;
    }
    /// <summary>
    /// Same steps as CopyLongBuffer, with three doubles per element. A zero length throws at
    /// &amp;buffer[0] in the same way.
    /// </summary>
    static public bool CopyDoubleBuffer(PROJECTIONEX projection, out TDoubleProjection[] buffer)
    {
      IntPtr length;
      bool ret;

      EdgeLib.GetLength(projection, out length);
      buffer = new TDoubleProjection[(int)length];

      unsafe
      {
        // TDoubleProjection must keep x, y and val as doubles in this order to match each written
        // element.
        fixed (TDoubleProjection *rbuffer = &buffer[0])
          ret = EdgeLib.CopyDoubleBuffer(projection, (IntPtr)rbuffer);
      }
      return ret;
    }

    /// <summary>
    /// Filters a projection by a given kernel
    /// </summary>
    /// <param name="projectionIn"> Input projection </param>
    /// <param name="kernel"> Data of kenel </param>
    /// <param name="size"> Size of kernel (count of elements in kernel) </param>
    /// <param name="projectionOut"> Result of filtered projection</param>
    /// <returns> true, if result is valid </returns>
    [Obsolete("this overload of Filter is obsolete - use one of its other overloads")]
    static public bool Filter(PROJECTIONEX projectionIn, int[] kernel, int size,
      out PROJECTIONEX projectionOut)
    {
      // The size argument is ignored, and the length of kernel decides what is passed. Because
      // projectionOut is typed PROJECTIONEX, this resolves to the raw-handle overload.
      return Filter(projectionIn, kernel, out projectionOut);
    }

    /// <summary>
    /// Filters a projection by a given kernel
    /// </summary>
    /// <param name="projectionIn"> Input projection </param>
    /// <param name="kernel"> Data of kenel </param>
    /// <param name="projectionOut"> Result of filtered projection</param>
    /// <returns> true, if result is valid </returns>
    static public bool Filter(PROJECTIONEX projectionIn, int[] kernel, out SharedEdgeProjection projectionOut)
    {
      IntPtr output;
      bool ret;
      unsafe
      {
        // The native side receives the element count of kernel. The kernel is pinned only for the
        // duration of the call. A null or empty kernel throws here, before any native code runs.
        fixed (int *rkernel = &kernel[0])
          ret = EdgeLib.Filter(projectionIn, (IntPtr)rkernel, (IntPtr)kernel.Length, out output);
      }

      // Wrapped whatever ret says, so projectionOut is never null.
      projectionOut = new SharedEdgeProjection(output);
      return ret;
    }
    static public bool Filter(PROJECTIONEX projectionIn, int[] kernel, out PROJECTIONEX projectionOut)
    {
      IntPtr output;
      bool ret;
      unsafe
      {
        // Same size rule as above: the element count of kernel is passed.
        fixed (int *rkernel = &kernel[0])
          ret = EdgeLib.Filter(projectionIn, (IntPtr)rkernel, (IntPtr)kernel.Length, out output);
      }

      projectionOut = output;
      return ret;
    }

    /// <summary>
    /// Derives a projection
    /// </summary>
    /// <param name="projectionIn"> Input projection </param>
    /// <param name="projectionOut"> Result of derived projection </param>
    /// <returns> true, if result is valid </returns>
    static public bool Derivation(PROJECTIONEX projectionIn, out SharedEdgeProjection projectionOut)
    {
      IntPtr output;
      bool ret = EdgeLib.Derivation(projectionIn, out output);

      // Wrapped whatever ret says, so projectionOut is never null.
      projectionOut = new SharedEdgeProjection(output);
      return ret;
    }

    static public bool Derivation(PROJECTIONEX projectionIn, out PROJECTIONEX projectionOut)
    {
      IntPtr output;
      bool ret = EdgeLib.Derivation(projectionIn, out output);

      projectionOut = output;
      return ret;
    }

    /// <summary>
    /// Normalizes a projection
    /// </summary>
    /// <remarks>
    /// <para>The projection data will be normalized to min and max ranges:</para>
    /// <para> IXVEVIO::PROJECTION::min -> 0 </para>
    /// <para> IXVEVIO::PROJECTION::max ->IXVEVIO::COLORMAX </para>
    /// </remarks>
    /// <param name="projectionIn"> Input projection </param>
    /// <param name="projectionOut"> Result of filtered projection</param>
    /// <returns> true, if result is valid </returns>
    static public bool Normalize(PROJECTIONEX projectionIn, out PROJECTIONEX projectionOut)
    {
      IntPtr output;
      bool ret = EdgeLib.Normalize(projectionIn, out output);

      projectionOut = output;
      return ret;
    }
    static public bool Normalize(PROJECTIONEX projectionIn, out SharedEdgeProjection projectionOut)
    {
      IntPtr output;
      bool ret = EdgeLib.Normalize(projectionIn, out output);

      // Wrapped whatever ret says, so projectionOut is never null.
      projectionOut = new SharedEdgeProjection(output);
      return ret;
    }
    /// <summary>
    /// Determines zero crossings from projection
    /// </summary>
    /// <remarks>
    /// This method can be used to process a projection exactly without pixelskipping.
    ///
    /// <para>Projection are signals usually generated by adding (irregular pixel intensitive) lines in an image in to one line. After bordering the projection (by Filter method) you can process edges by this method. You get the position where the border crosses zero and the quality of this border. The quality property of result you get corresponds to "how much a zero crossing looks like edge".</para>
    /// </remarks>
    /// <param name="projection"> Projection instance </param>
    /// <param name="maxCount"> Maximum count of results (maximum count edges find in projection) </param>
    /// <param name="results"> Edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool ZeroCrossings(PROJECTIONEX projection, int maxCount, out EDGERESULTS results)
    {
      IntPtr output;
      // maxCount is passed as a pointer-sized integer. The results come back as a new handle
      // rather than a caller-supplied buffer.
      bool ret = EdgeLib.ZeroCrossings(projection, (IntPtr)maxCount, out output);

      results = output;
      return ret;
    }
    static public bool ZeroCrossings(PROJECTIONEX projection, int maxCount, out SharedEdgeResults results)
    {
      IntPtr output;
      bool ret = EdgeLib.ZeroCrossings(projection, (IntPtr)maxCount, out output);

      // Wrapped even on failure, so results is never null here.
      results = new SharedEdgeResults(output);
      return ret;
    }

    /// <summary>
    /// Thin holder for a native projection handle that does no reference counting of its own.
    /// Copies of the holder refer to the same native object, and ShareProjection and
    /// ReleaseProjection act on its count.
    /// </summary>
    public class PROJECTIONEX
    {
      IntPtr handle_;
      public PROJECTIONEX(IntPtr i)
      {
        handle_ = i;
      }
      /// <summary>
      /// Wraps any value, IntPtr.Zero included, so a non-null PROJECTIONEX does not by itself mean
      /// a valid projection. IsProjection is the check for that.
      /// </summary>
      static public implicit operator PROJECTIONEX(IntPtr i)
      {
        return new PROJECTIONEX(i);
      }
      /// <summary>
      /// A null PROJECTIONEX throws NullReferenceException here, whereas EDGERESULTS maps null to
      /// IntPtr.Zero.
      /// </summary>
      static public implicit operator IntPtr(PROJECTIONEX obj)
      {
        return obj.handle_;
      }
      public IntPtr ToIntPtr()
      {
        return handle_;
      }
    }
    /// <summary>
    /// Thin holder for a native edge results handle. ShareEdgeResults and ReleaseEdgeResults act on
    /// its reference count.
    /// </summary>
    public class EDGERESULTS
    {
      IntPtr handle_;
      public EDGERESULTS(IntPtr i)
      {
        handle_ = i;
      }
      /// <summary>
      /// Like PROJECTIONEX, any value is wrapped, IntPtr.Zero included.
      /// </summary>
      static public implicit operator EDGERESULTS(IntPtr i)
      {
        return new EDGERESULTS(i);
      }
      static public implicit operator IntPtr(EDGERESULTS obj)
      {
        // Null maps to IntPtr.Zero, so a null EDGERESULTS can be handed to the native calls
        // without throwing in this conversion.
        return obj != null ? obj.handle_ : IntPtr.Zero;
      }
      public IntPtr ToIntPtr()
      {
        return handle_;
      }
    }

    /// <summary>
    /// Checks if the given handle is an edge results object
    /// </summary>
    /// <param name="results"> Edge results instance </param>
    /// <returns> true if the given handle is an edge results object, else false</returns>
    static public bool IsEdgeResults(EDGERESULTS results)
    {
      return EdgeLib.IsEdgeResults(results);
    }

    /// <summary>
    /// Increases the reference count of given edge recults object
    /// </summary>
    /// <param name="results"> Edge results object </param>
    /// <returns> New reference count of given edge results object </returns>
    static public int ShareEdgeResults(EDGERESULTS results)
    {
      return EdgeLib.ShareEdgeResults(results);
    }
    /// <summary>
    /// Same compile-time block as the SharedObj overload of ShareProjection.
    /// </summary>
    [Obsolete("it is not a valid operation to call ShareEdgeResults on a Ixvevio.ShareObj-derived entity", true)]
    static public int ShareEdgeResults(SharedObj results)
    {
      if (results == null) return 0;
      throw new InvalidOperationException("ShareEdgeResults is not to be used on a SharedEdgeResults object");
    }

    /// <summary>
    /// Decreases the reference count of given edge results object
    /// </summary>
    /// <param name="results"> Edge results object </param>
    /// <returns> New reference count of given edge results object </returns>
    static public int ReleaseEdgeResults(EDGERESULTS results)
    {
      return EdgeLib.ReleaseEdgeResults(results);
    }
    /// <summary>
    /// Same compile-time block as the SharedObj overload of ShareProjection.
    /// </summary>
    [Obsolete("it is not a valid operation to call ReleaseEdgeResults on a Ixvevio.ShareObj-derived entity", true)]
    static public int ReleaseEdgeResults(SharedObj results)
    {
      if (results == null) return 0;
      throw new InvalidOperationException("ReleaseEdgeResults is not to be used on SharedEdgeResults objects");
    }

    /// <summary>
    /// Gets count of results in EDGERESULTS object
    /// </summary>
    /// <param name="result"> Edge finder results object </param>
    /// <returns> Edge finder results count </returns>
    static public int EdgeResultsCount(EDGERESULTS result)
    {
      return EdgeLib.EdgeResultsCount(result);
    }
    /// <summary>
    /// Returns result data x, y and quality by index from an EDGERESULTS object
    /// </summary>
    /// <param name="result"> Edge finder results object </param>
    /// <param name="index"> Result index (from 0 to ResultsCount-1)</param>
    /// <param name="x"> Result position in local x (zooms into account)</param>
    /// <param name="y"> Result position in local y (zooms into account) </param>
    /// <param name="q"> Quality of result</param>
    /// <returns> true, if result is valid </returns>
    static public bool EdgeResult(EDGERESULTS result, int index, out double x, out double y, out double q)
    {
      // index must lie from 0 to EdgeResultsCount - 1.
      return EdgeLib.EdgeResult(result, index, out x, out y, out q);
    }

    /// <summary>
    /// Copies results from EDGERESULTS object into a new EDGERESULTS object where all results of given object have values from minimum to maximum quality.
    /// </summary>
    /// <remarks>
    /// This method provides a method to define a quality range (from min up to max) and returns results only of this range (copyed in new EDGERESULTS instance).
    /// </remarks>
    /// <param name="resultIn"> Input edge finder results </param>
    /// <param name="min"> Minumum quality of results (from 0.0 up to 1.0)</param>
    /// <param name="max"> Maxumum quality of results (from 0.0 up to 1.0) </param>
    /// <param name="resultOut"> Output edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool ThresholdResults(EDGERESULTS resultIn, double min, double max, out SharedEdgeResults resultOut)
    {
      IntPtr output;
      bool ret = EdgeLib.ThresholdResults(resultIn, min, max, out output);

      // min and max are qualities from 0.0 to 1.0. The output is wrapped whatever ret says.
      resultOut = new SharedEdgeResults(output);
      return ret;
    }
    static public bool ThresholdResults(EDGERESULTS resultIn, double min, double max, out EDGERESULTS resultOut)
    {
      IntPtr output;
      bool ret = EdgeLib.ThresholdResults(resultIn, min, max, out output);

      resultOut = output;
      return ret;
    }

    /// <summary>
    /// Appends results from EDGERESULTS object (copied into a new EDGERESULTS instance)
    /// </summary>
    /// <param name="resultIn1"> First input edge finder results </param>
    /// <param name="resultIn2"> Second input edge finder results </param>
    /// <param name="resultOut"> Resulting edge results </param>
    /// <returns> true, if result is valid </returns>
    static public bool AppendResults(EDGERESULTS resultIn1, EDGERESULTS resultIn2,
                                     out SharedEdgeResults resultOut)
    {
      IntPtr output;
      bool ret = EdgeLib.AppendResults(resultIn1, resultIn2, out output);

      // The combined results are a new handle, wrapped whatever ret says.
      resultOut = new SharedEdgeResults(output);
      return ret;
    }
    static public bool AppendResults(EDGERESULTS resultIn1, EDGERESULTS resultIn2,
                                     out EDGERESULTS resultOut)
    {
      IntPtr output;
      bool ret = EdgeLib.AppendResults(resultIn1, resultIn2, out output);

      resultOut = output;
      return ret;
    }

    /// <summary>
    /// Sorts results (direct, no copy) by quality they have
    /// </summary>
    /// <param name="results"> Input edge finder results </param>
    /// <returns> true, if result is valid </returns>
    static public bool SortResultsByQuality(EDGERESULTS results)
    {
      // Reorders the given results object in place. No new handle is created, so other holders of
      // the same handle see the new order.
      return EdgeLib.SortResultsByQuality(results);
    }
    /// <summary>
    /// Also reorders the given results object in place, without creating a new handle.
    /// </summary>
    static public bool SortResultsByAbsQuality(EDGERESULTS results)
    {
      return EdgeLib.SortResultsByAbsQuality(results);
    }
    /// <summary>
    /// Sorts results (direct, no copy) by their position
    /// </summary>
    /// <param name="result"> Input edge finder results </param>
    /// <param name="px"> Xvalue for sorting criteria fallback</param>
    /// <param name="py"> Yvalue for sorting criteria fallback </param>
    /// <returns> true, if result is valid </returns>
    static public bool SortResultsByPosition(EDGERESULTS result, double px, double py)
    {
      // Reorders in place. px and py are handed on unchanged.
      return EdgeLib.SortResultsByPosition(result, px, py);
    }

    /// <summary>
    /// Polarity of edge to find
    /// </summary>
    public enum TPolarity
    {
      /// <summary> Finds edges regardless of their polarity </summary>
      POLARITY_DONT_CARE = 0,
      /// <summary> Finds edges where preceeding gradient is negative, succeeding is positive </summary>
      POLARITY_POSITIVE = 1,
      /// <summary> Finds edges where preceeding gradient is positive, succeeding is negative </summary>
      POLARITY_NEGATIVE = 2
    }

    /// <summary>
    /// Finds first edge (from begin of line) using one threshold and a defined polarity
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="polarity"> Polarity of edge to find (see IXVEVIO::POLARITY) </param>
    /// <param name="result"> Result as list of edges </param>
    /// <returns> true, if result is valid </returns>
    static public bool OSFindFirstEdge(Image.IMG image, int index, int density, Image.TArea area, double threshold,
                                       TPolarity polarity, out TEdgeResult result)
    {
      // The enum is cast to int, and an undefined value is passed on unchanged.
      return EdgeLib.OSFindFirstEdge(image, index, density, area, threshold, (int)polarity, out result);
    }
    /// <summary>
    /// Find first edge pair (from left to right) by two thresholds using a defined polarity
    /// </summary>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold1"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="polarity1"> Polarity of firstedge to find (see IXVEVIO::POLARITY) </param>
    /// <param name="threshold2"> Threshold where edge 1 is detected (<255) </param>
    /// <param name="polarity2"> Polarity of second edge to find (see IXVEVIO::POLARITY) </param>
    /// <param name="result1"> Result as list of edges </param>
    /// <param name="result2"> Result as list of edges </param>
    /// <returns> true, if both edges are found </returns>
    static public bool OSFindEdgePair(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold1, TPolarity polarity1, out TEdgeResult result1,
                                      double threshold2, TPolarity polarity2, out TEdgeResult result2)
    {
      return EdgeLib.OSFindEdgePair(image, index, density, area,
                                    threshold1, (int)polarity1, out result1,
                                    threshold2, (int)polarity2, out result2);
    }

    /// <summary>
    /// Finds all edges of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds all object edges in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="threshold"> Threshold where edge is detected (<255) </param>
    /// <param name="polarity"> Polarity of edge to find (see IXVEVIO::POLARITY) </param>
    /// <param name="result"> Result of all edges as EDGERESULTS instance </param>
    /// <returns> true, if result is valid </returns>
    static public bool OSFindAllEdges(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold, TPolarity polarity, out EDGERESULTS result)
    {
      // Unlike the array-returning FindAllEdges methods, there is no maxEdges here. The number of
      // results is read afterwards with EdgeResultsCount on the returned handle.
      IntPtr output;
      bool ret = EdgeLib.OSFindAllEdges(image, index, density, area, threshold, (int)polarity, out output);

      result = output;
      return ret;
    }
    static public bool OSFindAllEdges(Image.IMG image, int index, int density, Image.TArea area,
                                      double threshold, TPolarity polarity, out SharedEdgeResults result)
    {
      IntPtr output;
      bool ret = EdgeLib.OSFindAllEdges(image, index, density, area, threshold, (int)polarity, out output);

      // Wrapped even on failure, so result is never null here.
      result = new SharedEdgeResults(output);
      return ret;
    }

    /// <summary>
    /// Finds best edge of dark target object on bright background
    /// </summary>
    /// <remarks>
    /// This method finds the edge with best quality in given measurement area and on the given projection line.
    /// </remarks>
    /// <param name="image"> Image instance </param>
    /// <param name="index"> Image buffer number </param>
    /// <param name="density"> Define density of pixelskipping result (default 1)</param>
    /// <param name="area"> Area where to search the edge (percentages)</param>
    /// <param name="polarity"> Polarity of edge to find (see IXVEVIO::POLARITY) </param>
    /// <param name="result"> Result edge (position, quality and threshold used to find this result). </param>
    /// <returns> true, if result is valid </returns>
    static public bool OSFindBestEdge(Image.IMG image, int index, int density, Image.TArea area,
                                      TPolarity polarity, out TEdgeResult result)
    {
      // Takes no threshold, unlike the other OS finders.
      return EdgeLib.OSFindBestEdge(image, index, density, area, (int)polarity, out result);
    }

    #endregion
  }
}
