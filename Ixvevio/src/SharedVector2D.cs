/*
 * Wraps a VECTOR2D handle in a SharedObj and lets the wrapper be used wherever a VECTOR2D is
 * expected.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedVector2D : SharedObj {
    public SharedVector2D(IntPtr handle, bool share) : base(handle, share) { }
    public SharedVector2D(IntPtr handle) : this(handle, true) { }
    public SharedVector2D(long handle) : this(new IntPtr(handle)) { }
    /// <summary>
    /// The typed handle is turned into an IntPtr via ToIntPtr before it reaches the base
    /// constructor.
    /// </summary>
    public SharedVector2D(VECTOR2D handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedVector2D(VECTOR2D handle) : this(handle, true) { }
    public SharedVector2D() : this(IntPtr.Zero, false) { }
    public static implicit operator VECTOR2D(SharedVector2D obj) {
      return (VECTOR2D)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
