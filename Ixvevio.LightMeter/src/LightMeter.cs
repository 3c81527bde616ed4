using Evtetix.Ixvevio;
using Ixvevio;
using static Ixvevio.Image;
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Ixvevio {
  /// <summary>
  /// Class providing light meter functions.
  /// </summary>
  /// <remarks>
  /// The Light Meter Library (LightMeter.dll) computes brightness statistics over
  /// regions of interest (ROIs) of an image. Brightness values are taken from grey scale input images.
  /// If the input images have multiple planes a single ROI can be chosen which is applied independently to
  /// all the planes. Further multiple independent ROI's may be chosen for each plane individually.
  /// The Library computes several basic statistical attributes of input image brightness values.
  /// LightMeter.dll version interface:LMDLL: 16
  /// </remarks>
  public static class LightMeter {
    /// <summary>
    /// Creates a new instance of the light meter class.
    /// Light Meter Library (LightMeter.dll) returns a handle to a new light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int Create (out LMH lmh) {
       IntPtr lmh_;
      int status = LightMeterLib.LMCreate(out lmh_);
      // The handle is wrapped whatever the status is, so a caller must check for a zero status
      // before using the new LMH. An LMH only holds the raw handle and never releases it. Every
      // successful Create of this kind needs exactly one matching Destroy.
      lmh = new LMH(lmh_);
      return status;
    }
    
    /// <summary>
    /// Creates a new instance of the light meter class.
    /// Light Meter Library (LightMeter.dll) returns a handle to a new light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int Create (out SharedLM lmh) {
       IntPtr lmh_;
      int status = LightMeterLib.LMCreate(out lmh_);
      // SharedLM owns the handle, and its Dispose calls LMDestroy. This instance is released by
      // disposing the SharedLM and must never be passed to Destroy. As with the LMH overload, the
      // handle is wrapped even when the status is not zero.
      lmh = new SharedLM(lmh_);
      return status;
    }
    
    /// <summary>
    /// Destroys a light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int Destroy(LMH lmh) { 
      // The LMH still holds the old handle value after this call. Any later use of that LMH passes
      // a destroyed handle to the native library.
      return LightMeterLib.LMDestroy(lmh); 
    }
    /// <summary>
    /// Destroys a light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    [ Obsolete("it is not a valid operation to call ShareObject on a Ixvevio.ShareObj-derived entity",true) ]
    public static int Destroy(SharedObj lmh) { 
      // The Obsolete attribute with error set to true turns any compiled call to this overload
      // into a build error. It exists so that a SharedLM cannot bind to Destroy(LMH) through its
      // implicit conversion. That would destroy the handle twice, once here and again in Dispose.
      throw new InvalidOperationException("Destroy is not to be used on SharedLM objects"); 
    }

        /// <summary>
    /// Converts the last message stored in a light meter instance to a string message.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetLastMessageString(LMH lmh, out string message, int maxLength) { 
      // The capacity is maxLength, and the native side counts the terminating null within
      // maxLength. The returned text therefore has at most maxLength - 1 characters. For example,
      // maxLength 256 gives up to 255 characters.
      StringBuilder message_ = new StringBuilder(maxLength);
      // The length is passed as IntPtr because the native parameter is pointer-sized. The buffer
      // is marshalled as an ANSI string (LPStr).
      int status = LightMeterLib.LMGetLastMessageString(lmh, message_, (IntPtr) maxLength);
      message= message_.ToString();
      return status;
    }

    /// <summary>
    /// Gets the stop watch values of a light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStopWatch(LMH lmh, int index, out double stopWatch) {
      // The index must be in the range 0 to LM_MAX_STOPWATCH - 1. The value returned is in
      // seconds.
      return LightMeterLib.LMGetStopWatch(lmh, index , out stopWatch);
    }

    /// <summary>
    /// Executes the brightness computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int Execute(LMH lmh) { 
      // A return of 1 means a module warning, not a failure. Callers that treat any non-zero
      // status as an error will discard results that the library still produced. Statistic getters
      // read the results of the last Execute, so they should be called after it.
      return LightMeterLib.LMExecute(lmh); 
    }

    /// <summary>
    /// Gets the input image allocated in the light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetImage (LMH lmh, out IMG image) {
       IntPtr image_;
      int status = LightMeterLib.LMGetImage(lmh, out image_);
      // As in Create, the image handle is wrapped even when the status reports an error. The
      // status has to be checked before the image is used.
      image = new IMG(image_);
      return status;
    }
    
    /// <summary>
    /// Gets the input image allocated in the light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetImage (LMH lmh, out SharedImg image) {
       IntPtr image_;
      int status = LightMeterLib.LMGetImage(lmh, out image_);
      // This overload wraps the same native image handle in a SharedImg instead of an IMG. The
      // status must be checked before the wrapper is used.
      image = new SharedImg(image_);
      return status;
    }
    
    /// <summary>
    /// Sets the input images used by a light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetImage(LMH lmh, IMG Image) { 
      // The IMG is converted to its raw handle through the OBJ conversion. Only the handle value
      // crosses into the native library. Setting an image resets every plane's area to the full
      // input image ROI, so SetArea must be called after SetImage.
      return LightMeterLib.LMSetImage(lmh, Image); 
    }

    /// <summary>
    /// Gets an area of an image used by a light meter instance.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetArea(LMH lmh, int planeIndex, out TArea area) {
      // This returns the area currently in use for the plane, which may differ from the requested
      // area after clamping.
      return LightMeterLib.LMGetArea(lmh, planeIndex , out area);
    }

    /// <summary>
    /// Sets an area of an image used by a light meter instance
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetArea(LMH lmh, int planeIndex, TArea Area) {
      // The area must lie within the input image ROI, or the library clamps it to that ROI. When
      // it has been clamped, the status is not zero even though an area was stored. Calling
      // GetArea afterwards shows the area actually in use.
      return LightMeterLib.LMSetArea(lmh, planeIndex , Area);
    }
    
    /// <summary>
    /// Returns state of flag to use or not a current state of the light meter.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetUseCSFlag(LMH lmh, int planeIndex, out bool useCSFlag) {
      // A plain bool parameter is marshalled as the 4-byte Win32 BOOL by default. This applies to
      // all the flag getters and setters here.
      return LightMeterLib.LMGetUseCSFlag(lmh, planeIndex , out useCSFlag);
    }

    /// <summary>
    /// Sets a flag to use or not a current state of the light meter.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetUseCSFlag(LMH lmh, int planeIndex, bool useCSFlag) {
      // The flag is stored per plane. A multi-plane image needs this call once for each plane
      // index that should change.
      return LightMeterLib.LMSetUseCSFlag(lmh, planeIndex , useCSFlag);
    }


    /// <summary>
    /// Returns state of flag to reset a light meter state before each execute.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetResetCSFlag(LMH lmh, out bool resetCSFlag) {
      // This flag belongs to the whole instance and has no plane index, unlike the per-plane
      // flags.
      return LightMeterLib.LMGetResetCSFlag(lmh, out resetCSFlag);
    }

    /// <summary>
    /// Resets state of flag to reset a light meter state before each execute.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetResetCSFlag(LMH lmh, bool resetCSFlag) {
      // This flag decides whether the current state is reset before each Execute. It therefore
      // affects whether results accumulate across runs.
      return LightMeterLib.LMSetResetCSFlag(lmh, resetCSFlag);
    }

    /// <summary>
    /// Gets the light meter "entire image" flag value for one image plane.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetEntireImageFlag(LMH lmh, int planeIndex, out bool entireImageFlag) {
      // This reports whether the plane is measured over the entire image or only over its area.
      return LightMeterLib.LMGetEntireImageFlag(lmh, planeIndex , out entireImageFlag);
    }

    /// <summary>
    /// Sets the light meter "entire image" flag value for one image plane.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetEntireImageFlag(LMH lmh, int planeIndex, Boolean lEntireImageFlag) {
      // When this flag is set, the plane's statistics cover the entire image and the area set by
      // SetArea is not used for that plane.
      return LightMeterLib.LMSetEntireImageFlag(lmh, planeIndex , lEntireImageFlag);
    }

    /// <summary>
    /// Returns the pointer to the intermediate data buffer.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDataBuffer(LMH lmh, int planeIndex, out IntPtr dataBuffer) { 
      // The returned pointer refers to memory owned by the native instance. It must not be freed
      // by the caller, and it cannot be used once the instance is destroyed.
      return LightMeterLib.LMGetDataBuffer(lmh, planeIndex , out dataBuffer); 
    }

    /// <summary>
    /// Returns the size in entries of the intermediate data buffer.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDataBufferEntrySize(LMH lmh, int planeIndex, out int dataBufferEntrySize) {
       IntPtr dataBufferEntrySize_;
      int status = LightMeterLib.LMGetDataBufferEntrySize(lmh, planeIndex , out dataBufferEntrySize_);
      // The native count is pointer-sized. On a 64-bit process, this explicit IntPtr-to-Int32
      // conversion throws OverflowException if the value does not fit in an int.
      dataBufferEntrySize = (Int32) dataBufferEntrySize_;
      return status;
    }

    /// <summary>
    /// Returns the number of entries in the intermediate data buffer.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDataBufferEntries(LMH lmh, int planeIndex, out int numDataBufferEntries) {
       IntPtr numDataBufferEntries_;
      int status = LightMeterLib.LMGetDataBufferEntries(lmh, planeIndex, out numDataBufferEntries_);
      // This uses the same narrowing as the entry size above. A count above Int32.MaxValue throws
      // OverflowException in a 64-bit process instead of being truncated.
      numDataBufferEntries = (Int32) numDataBufferEntries_;
      return status;
    }

    /// <summary>
    /// Returns state of flag to process an image.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetProcessFlag(LMH lmh, int planeIndex, out bool processFlag) {
      // This reads back the per-plane process flag.
      return LightMeterLib.LMGetProcessFlag(lmh, planeIndex , out processFlag);
    }

    /// <summary>
    /// Sets a flag to process the image.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetProcessFlag(LMH lmh, int planeIndex, bool processFlag) {
      // The process flag is set per plane and selects whether Execute processes that plane.
      return LightMeterLib.LMSetProcessFlag(lmh, planeIndex , processFlag);
    }

    /// <summary>
    /// Returns the dimension of the input image (2 or 3 dimensional image).
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDimension(LMH lmh, out int dimension) {
      // The value reports whether the input image is 2 or 3 dimensional.
      return LightMeterLib.LMGetDimension(lmh, out dimension);
    }

    /// <summary>
    /// Returns the data type of an image plane.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDataType(LMH lmh, int planeIndex, out int dataType) {
      // The data type is returned as a raw native int. It is not mapped to a managed type.
      return LightMeterLib.LMGetDataType(lmh, planeIndex , out dataType);
    }


    /// <summary>
    /// Returns the bit density of an image plane.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetDensity(LMH lmh, int planeIndex, out int density) {
      // This reads back the per-plane bit density.
      return LightMeterLib.LMGetDensity(lmh, planeIndex , out density);
    }

    /// <summary>
    /// Sets the bit density of an image plane.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int SetDensity(LMH lmh, int planeIndex, int density) {
      // The density is set per plane as a bit count. It is passed to the native library unchanged,
      // without range checks.
      return LightMeterLib.LMSetDensity(lmh, planeIndex , density);
    }

    /// <summary>
    /// Gets the result value "total" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticTotal(LMH lmh, int planeIndex, out double total) {
      // Total is the sum of the brightness values of all pixels in the measured region of the
      // plane.
      return LightMeterLib.LMGetStatisticTotal(lmh, planeIndex , out total);
    }

    /// <summary>
    /// Gets the result value "mean" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticMean(LMH lmh, int planeIndex, out double mean) {
      // This is the mean brightness of the plane for the last Execute.
      return LightMeterLib.LMGetStatisticMean(lmh, planeIndex , out mean);
    }

    /// <summary>
    /// Gets the result value "mode" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticMode(LMH lmh, int planeIndex, out double mode) {
      // Mode is the most frequent brightness value in the region of interest.
      return LightMeterLib.LMGetStatisticMode(lmh, planeIndex , out mode);
    }

    /// <summary>
    /// Gets the result value "min" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticMin(LMH lmh, int planeIndex, out double min) {
      // This is the minimum brightness of the plane for the last Execute.
      return LightMeterLib.LMGetStatisticMin(lmh, planeIndex , out min);
    }

    /// <summary>
    /// Gets the result value "max" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticMax(LMH lmh, int planeIndex, out double max) {
      // This is the maximum brightness of the plane for the last Execute.
      return LightMeterLib.LMGetStatisticMax(lmh, planeIndex , out max);
    }

    /// <summary>
    /// Gets the result value "variance" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticVariance(LMH lmh, int planeIndex, out double variance) {
      // This is the brightness variance of the plane for the last Execute.
      return LightMeterLib.LMGetStatisticVariance(lmh, planeIndex , out variance);
    }

    /// <summary>
    /// Gets the result value "stdDev" of the light meter computation.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticStdDev(LMH lmh, int planeIndex, out double stdDev) {
      // This is the standard deviation of brightness for the plane.
      return LightMeterLib.LMGetStatisticStdDev(lmh, planeIndex , out stdDev);
    }

    /// <summary>
    /// Gets the number of pixel in upper und lower limits.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetStatisticPixelInLimits(LMH lmh, int planeIndex,int lowerLimit,int upperLimit, out double pixelInLimits) {
      // Both limits are brightness values passed unchanged to the native library. The count is
      // returned as a double, like the other statistics.
      return LightMeterLib.LMGetStatisticPixelInLimits(lmh, planeIndex , lowerLimit,upperLimit,out pixelInLimits);
    }


    /// <summary>
    /// Gets a single entry of the histogram.
    /// </summary>
    /// <remarks>
    /// The Light Meter Library (LightMeter.dll) version: LMLIB: 3.9.0
    /// 
    /// </remarks>
    public static int GetSingleHistogramEntry(LMH lmh, int planeIndex, int entryIndex, out double numPixels) {
      // The int index is widened to the pointer-sized native parameter, so negative indices stay
      // negative. Whether an index is in range is decided only by the native library.
      return LightMeterLib.LMGetSingleHistogramEntry(lmh, planeIndex , (IntPtr) entryIndex, out numPixels);
    }


    /// <summary>
    /// Intptr wrapper class of a handle to the "light meter instance class"
    /// </summary>
    public class LMH  {
      /// <summary>
      /// This is the raw native handle. It is copied as is and never released by this class.
      /// </summary>
      IntPtr handle_;

      /// <summary>
      /// Wrapping of the handle to the "light meter instance class"
      /// </summary>
      public LMH (IntPtr i) {
        handle_ = i;
      }

     /// <summary>
     /// Conversion operator to convert an "IntPtr" to a "LMH"
     /// </summary>
     /// <param name="i">Pointer to be converted to a "LMH"</param>
     /// <returns>The converted "LMH"</returns>
      public static implicit operator LMH(IntPtr i) {
        // This implicit conversion lets any IntPtr be used where an LMH is expected. The resulting
        // object does not own or validate the handle.
        return new LMH(i);
      }

    /// <summary>
    /// Conversion operator to convert an "LMH" to a "IntPtr"
    /// </summary>
    /// <param name="obj">"LMH" to be converted to a "IntPtr"</param>
    /// <returns>The converted "IntPtr"</returns>
      public static implicit operator IntPtr(LMH obj) {
        // A null LMH becomes IntPtr.Zero, so every wrapper method passes a zero handle to the
        // native library instead of throwing in managed code.
        return obj != null ? obj.ToIntPtr() : IntPtr.Zero;
     }

     /// <summary>
     /// Gets the IntPtr for use for LightMeter library 
     /// </summary>
     /// <returns> The IntPtr</returns>
     public IntPtr ToIntPtr() {
      // This returns the stored handle unchanged, including a zero or already destroyed handle.
      return handle_;
     }
    }
  }



  /// <summary>
  /// Class providing light meter functions of a shared light meter.
  /// </summary>
  /// <remarks>
  /// The Light Meter Library (LightMeter.dll) computes brightness statistics over
  /// regions of interest (ROIs) of an image. Brightness values are taken from grey scale input images.
  /// If the input images have multiple planes a single ROI can be chosen which is applied independently to
  /// all the planes. Further multiple independent ROI's may be chosen for each plane individually.
  /// The Library computes several basic statistical attributes of input image brightness values.
  /// LightMeter.dll version interface:LMDLL: 16
  /// </remarks>
  public class SharedLM : SharedObj  {
    /// <summary>
    /// Creates a light meter instance from a shared light meter handle
    /// </summary>
    /// <param name="handle">Handle of a shared light meter</param>
    internal SharedLM(IntPtr handle ) : base(handle,false) {
    }

    /// <summary>
    /// Disposes and releases all resources used by this SharedLM instance.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing) {
      // The Disposed check keeps LMDestroy from running twice when Dispose is called more than
      // once.
      if ( !Disposed ) {
        LightMeterLib.LMDestroy(handle_); 
        // The handle is cleared after destruction, so later conversions to LMH yield a zero handle
        // and not a stale one.
        handle_ = IntPtr.Zero;
      }
    }

    /// <summary>
    /// Conversion operator to convert an "SharedLM" to a "LightMeter.LMH"
    /// </summary>
    /// <param name="obj">"SharedLM" to be converted to a "LightMeter.LMH"</param>
    /// <returns>The converted "LightMeter.LMH"</returns>
     public static implicit operator LightMeter.LMH(SharedLM obj) {
       // A null SharedLM becomes a zero handle instead of throwing.
       // The LMH returned shares the handle but does not own it, so it stays valid only until the
       // SharedLM is disposed.
       return obj != null ? obj.Handle : IntPtr.Zero;
     }
  }

}


namespace Evtetix.Ixvevio { 
 #region LightMeter.dll internal class LightMeterLib
 /// <summary>
 /// class declaring methods of the LightMeter.dll library version interface:LMDLL: 16
 /// </summary>
 [System.Security.SuppressUnmanagedCodeSecurity]
 internal static class LightMeterLib
 {
    /// <summary>
    /// DllImport resolves this base name with the platform's library suffix, for example
    /// LightMeter.dll on Windows. The library must be on the native search path.
    /// </summary>
    public const string LMLIB = "LightMeter";

    /// <summary>
    /// Creates a new instance of the light meter class.
    /// </summary>
    /// <param name="lmh">Handle to the new instance</param>
    /// <returns>Returns 0 if the instance is created successfully, otherwise a error code.</returns>
    [DllImport(LMLIB)]
    public static extern int LMCreate (out IntPtr lmh);

    /// <summary>
    /// Destroys a light meter instance.
    /// </summary>
    /// <param name="lmh">Handle to the instance to be destroyed</param>
    /// <returns>Returns 0 if the instance is destroyed successfylly. Otherwise a error code.</returns>
    [DllImport(LMLIB)]
    public static extern int LMDestroy (IntPtr lmh);
    
    /// <summary>
    /// Converts the last message stored in a light meter instance to a string message.
    /// </summary>
    /// <param name="lmh">Handle to the light meter instance</param>
    /// <param name="message">String containing the last message of the instance</param>
    /// <param name="maxLength">Maximum number of characters to be returned, including the terminating null character.</param>
    /// <returns>Always returns 0</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetLastMessageString(IntPtr lmh, [MarshalAs(UnmanagedType.LPStr)] StringBuilder message, IntPtr maxLength);

    /// <summary>
    /// Gets the stop watch values of the light meter instance.
    /// </summary>
    /// <param name="lmh">Handle of the light meter instance</param>
    /// <param name="index">Index of the stop watch index, (0..LM_MAX_STOPWATCH-1)</param>
    /// <param name="stopWatch">Gets contents of the stop watch as a number of seconds(0..LM_MAX_STOPWATCH-1)</param>
    /// <returns>Returns 0 (always) if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStopWatch(IntPtr lmh, int index, out double stopWatch);

    /// <summary>
    /// Executes the brightness computation.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <returns>Returns 0 if the execute was successful, otherwise an error code. 1 in case of a module warning</returns>
    [DllImport(LMLIB)]
    public static extern int LMExecute (IntPtr lmh);

    /// <summary>
    /// Gets the input image allocated in the light meter instance.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="image">Handle of the input image</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetImage (IntPtr lmh, out IntPtr image);

    /// <summary>
    /// Sets the input images used by a light meter instance.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="Image">Handle of the image to be used as input</param>
    /// <returns>Returns 0 if a new image was assigned to the light meter instance, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetImage (IntPtr lmh, IntPtr Image);

    /// <summary>
    /// Gets an area of an image used by a light meter instance.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">lIndex of the image plane</param>
    /// <param name="area">Area of the light meter instance</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetArea(IntPtr lmh, int planeIndex, out TArea area);

    /// <summary>
    /// Sets an area of an image used by a light meter instance
    ///
    /// The specified parameter of the region of interest (ROI) has to be a subset of the input image ROI. Otherwise
    /// the region of interest will be limited to the corresponding parameters of the input image ROI.
    /// The ROI is initially set to be the same ROI as the input image after the input image has been
    /// assigned to the light meter instance. It may be restricted to smaller regions of the input image ROI by
    /// calling this function.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">lIndex of the image plane</param>
    /// <param name="area">Area of the light meter instance</param>
    /// <returns>Returns 0 if a new region of interest was assigned without modification by the instance, otherwise an error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetArea(IntPtr lmh, int planeIndex, TArea Area);

    /// <summary>
    /// Returns state of flag to use or not a current state of the light meter.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="useCSFlag">Flag to use or not the light meter current state</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetUseCSFlag(IntPtr lmh, int planeIndex, out bool useCSFlag);

    /// <summary>
    /// Sets a flag to use or not a current state of the light meter.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="useCSFlag">Flag to use or not the light meter current state</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetUseCSFlag(IntPtr lmh, int planeIndex, bool useCSFlag);

    /// <summary>
    /// Returns state of flag to reset a light meter state before each execute.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="resetCSFlag">Flag to reset the light meter initial state</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetResetCSFlag(IntPtr lmh, out bool resetCSFlag);

    /// <summary>
    /// Resets state of flag to reset a light meter state before each execute.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="resetCSFlag">Flag to reset the light meter initial state</param>
    /// <returns>Returns 0 if no error occured, else a error reset</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetResetCSFlag(IntPtr lmh, bool resetCSFlag);

    /// <summary>
    /// Gets the light meter "entire image" flag value for one image plane.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="entireImageFlag">Flag to indicate whether to use the entire image  for the statistic or only the Area</param>
    /// <returns>Returns 0 if a new entire image flage was assigned without modification by the instance, otherwise an error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetEntireImageFlag(IntPtr lmh, int planeIndex, out bool entireImageFlag);

    /// <summary>
    /// Sets the light meter "entire image" flag value for one image plane.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="lEntireImageFlag">Flag to indicate whether to use the entire image for the statistic or only the ROI</param>
    /// <returns>Returns 0 if a new entire image flage was assigned without modification by the instance, otherwise an error code.</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetEntireImageFlag(IntPtr lmh, int planeIndex, Boolean lEntireImageFlag);

    /// <summary>
    /// Returns the pointer to the intermediate data buffer.
    /// </summary>
    /// <param name="lmh">Handle to the light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="dataBuffer">Pointer to the intermediate data buffer</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDataBuffer(IntPtr lmh, int planeIndex, out IntPtr dataBuffer);

    /// <summary>
    /// Returns the size in entries  of the intermediate data buffer.
    /// </summary>
    /// <param name="lmh">Handle of the light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="dataBufferEntrySize">Pointer to the size in entries of the intermediate data buffer</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDataBufferEntrySize(IntPtr lmh, int planeIndex, out IntPtr dataBufferEntrySize);

    /// <summary>
    /// Returns the number of entries in the intermediate data buffer.
    /// </summary>
    /// <param name="lmh">Handle of the light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="numDataBufferEntries">Pointer to the number of entries in the intermediate data buffer</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDataBufferEntries(IntPtr lmh, int planeIndex, out IntPtr numDataBufferEntries);

    /// <summary>
    /// Returns state of flag to process an image.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="processFlag">Flag to gets image process</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetProcessFlag(IntPtr lmh, int planeIndex, out bool processFlag);

    /// <summary>
    /// Sets a flag to process the image.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="processFlag">Flag to process the image</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetProcessFlag(IntPtr lmh, int planeIndex, bool processFlag);

    /// <summary>
    /// Returns the dimension of the input image (2 or 3 dimensional image).
    /// </summary>
    /// <param name="lmh">lmh Handle of a light meter instance</param>
    /// <param name="dimension">Dimension of the image</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDimension(IntPtr lmh, out int dimension);

    /// <summary>
    /// Returns the data type of an image plane.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="dataType">Data type of the image plane</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDataType(IntPtr lmh, int planeIndex, out int dataType);

    /// <summary>
    /// Returns the bit density of an image plane.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="density">Bit density of the image plane</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetDensity(IntPtr lmh, int planeIndex, out int density);

    /// <summary>
    /// Sets the bit density of an image plane.
    /// </summary>
    /// <param name="lmh">Handle of a light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="density">Bit density of the image plane</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMSetDensity(IntPtr lmh, int planeIndex, int density);

    /// <summary>
    /// Gets the result value "total" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="total">Result value for the sum of the brightness values of all pixels in the region of interest.</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticTotal(IntPtr lmh, int planeIndex, out double total);

    /// <summary>
    /// Gets the result value "mean" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="mean">Result value for the brightness mean value.</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticMean(IntPtr lmh, int planeIndex, out double mean);

    /// <summary>
    /// Gets the result value "mode" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="mode">Result value for the brightness mode, the most often occurring brightness value, in the region of interest</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticMode(IntPtr lmh, int planeIndex, out double mode);

    /// <summary>
    /// Gets the result value "min" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="min">Result value for the minimum brightness</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticMin(IntPtr lmh, int planeIndex, out double min);

    /// <summary>
    /// Gets the result value "max" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="max">Result value for the maximum brightness</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticMax(IntPtr lmh, int planeIndex, out double max);

    /// <summary>
    /// Gets the result value "variance" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="variance">Result value for the brightness variance</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticVariance(IntPtr lmh, int planeIndex, out double variance);

    /// <summary>
    /// Gets the result value "stdDev" of the light meter computation.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="stdDev">Result value for the standard deviation of brightness </param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticStdDev(IntPtr lmh, int planeIndex, out double stdDev);

    /// <summary>
    /// Gets the number of pixel in upper und lower limits.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="lowerLimit">Brightness lower limit value for pixels in limits counting</param>
    /// <param name="upperLimit">Brightness upper limit value for pixels in limits counting</param>
    /// <param name="pixelInLimits">Number of pixel within lower and upper limits</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetStatisticPixelInLimits(IntPtr lmh, int planeIndex, int lowerLimit, int upperLimit, out double pixelInLimits);

    /// <summary>
    /// Gets a single entry of the histogram.
    /// </summary>
    /// <param name="lmh">Handle to light meter instance</param>
    /// <param name="planeIndex">Index of the image plane</param>
    /// <param name="entryIndex">Index of the selected histogram entry</param>
    /// <param name="numPixels">Result value contains the number of pixels of the histogram with brightness value of the selected histogram entry.</param>
    /// <returns>Returns 0 if no error occurred, otherwise a error code</returns>
    [DllImport(LMLIB)]
    public static extern int LMGetSingleHistogramEntry(IntPtr lmh, int planeIndex, IntPtr entryIndex, out double numPixels);

  }
 #endregion

}
