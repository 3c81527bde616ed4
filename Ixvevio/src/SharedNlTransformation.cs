/*
 * Wraps an NLTRANSFORMATION handle in a SharedObj; all six constructors chain down to the (IntPtr,
 * bool) base call.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedNlTransformation : SharedObj {
    public SharedNlTransformation(IntPtr handle, bool share) : base(handle, share) { }
    public SharedNlTransformation(IntPtr handle) : this(handle, true) { }
    public SharedNlTransformation(long handle) : this(new IntPtr(handle)) { }
    public SharedNlTransformation(NLTRANSFORMATION handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedNlTransformation(NLTRANSFORMATION handle) : this(handle, true) { }
    public SharedNlTransformation() : this(IntPtr.Zero, false) { }
    public static implicit operator NLTRANSFORMATION(SharedNlTransformation obj) {
      // Reads Handle from the base object; a null wrapper becomes a zero NLTRANSFORMATION handle
      // rather than a NullReferenceException.
      return (NLTRANSFORMATION)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
