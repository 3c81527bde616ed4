/*
 * Wraps an IMGMOMENTS handle in a SharedObj, with constructors for IntPtr, long and typed handles
 * plus an implicit conversion back.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedImgMoments : SharedObj {
    public SharedImgMoments(IntPtr handle, bool share) : base(handle, share) { }
    public SharedImgMoments(IntPtr handle) : this(handle, true) { }
    public SharedImgMoments(long handle) : this(new IntPtr(handle)) { }
    public SharedImgMoments(IMGMOMENTS handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedImgMoments(IMGMOMENTS handle) : this(handle, true) { }
    /// <summary>
    /// Parameterless construction stores IntPtr.Zero and passes false for share, unlike the
    /// one-argument overloads.
    /// </summary>
    public SharedImgMoments() : this(IntPtr.Zero, false) { }
    public static implicit operator IMGMOMENTS(SharedImgMoments obj) {
      return (IMGMOMENTS)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
