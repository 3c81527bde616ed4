/*
 * Wraps a CIRCLE2D handle in a SharedObj; each overload funnels into the IntPtr constructor, with
 * the share flag defaulting to true.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedCircle2D : SharedObj {
    public SharedCircle2D(IntPtr handle, bool share) : base(handle, share) { }
    public SharedCircle2D(IntPtr handle) : this(handle, true) { }
    public SharedCircle2D(long handle) : this(new IntPtr(handle)) { }
    public SharedCircle2D(CIRCLE2D handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedCircle2D(CIRCLE2D handle) : this(handle, true) { }
    /// <summary>
    /// The empty instance holds IntPtr.Zero with the share flag switched off.
    /// </summary>
    public SharedCircle2D() : this(IntPtr.Zero, false) { }
    public static implicit operator CIRCLE2D(SharedCircle2D obj) {
      return (CIRCLE2D)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
