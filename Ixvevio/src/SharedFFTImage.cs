/*
 * Wraps an FFTImage handle in a SharedObj; typed handles go through ToIntPtr and every path ends
 * in the base constructor.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedFFTImage : SharedObj {
    public SharedFFTImage(IntPtr handle, bool share) : base(handle, share) { }
    public SharedFFTImage(IntPtr handle) : this(handle, true) { }
    public SharedFFTImage(long handle) : this(new IntPtr(handle)) { }
    public SharedFFTImage(FFTImage handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedFFTImage(FFTImage handle) : this(handle, true) { }
    public SharedFFTImage() : this(IntPtr.Zero, false) { }
    public static implicit operator FFTImage(SharedFFTImage obj) {
      // Null converts to a zero FFTImage handle, so callers get no exception.
      return (FFTImage)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
