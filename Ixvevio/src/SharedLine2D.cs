/*
 * Wraps a LINE2D handle in a SharedObj and converts back to LINE2D implicitly.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedLine2D : SharedObj {
    public SharedLine2D(IntPtr handle, bool share) : base(handle, share) { }
    public SharedLine2D(IntPtr handle) : this(handle, true) { }
    public SharedLine2D(long handle) : this(new IntPtr(handle)) { }
    public SharedLine2D(LINE2D handle, bool share) : this(handle.ToIntPtr(), share) { }
    /// <summary>
    /// Omitting the flag means share is true, as in every single-argument overload here.
    /// </summary>
    public SharedLine2D(LINE2D handle) : this(handle, true) { }
    public SharedLine2D() : this(IntPtr.Zero, false) { }
    public static implicit operator LINE2D(SharedLine2D obj) {
      return (LINE2D)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
