/*
 * Wraps an ANGLE handle in a SharedObj, routing every constructor through the (IntPtr, bool) base
 * and converting back implicitly.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedAngle : SharedObj {
    public SharedAngle(IntPtr handle, bool share) : base(handle, share) { }
    public SharedAngle(IntPtr handle) : this(handle, true) { }
    public SharedAngle(long handle) : this(new IntPtr(handle)) { }
    public SharedAngle(ANGLE handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedAngle(ANGLE handle) : this(handle, true) { }
    public SharedAngle() : this(IntPtr.Zero, false) { }
    public static implicit operator ANGLE(SharedAngle obj) {
      // A null wrapper yields a zero handle instead of throwing.
      return (ANGLE)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
