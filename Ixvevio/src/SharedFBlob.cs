/*
 * Wraps an FBLOB handle in a SharedObj so the wrapper can be passed wherever an FBLOB is expected.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedFBlob : SharedObj {
    public SharedFBlob(IntPtr handle, bool share) : base(handle, share) { }
    public SharedFBlob(IntPtr handle) : this(handle, true) { }
    /// <summary>
    /// A long is wrapped as an IntPtr first, then shared by default.
    /// </summary>
    public SharedFBlob(long handle) : this(new IntPtr(handle)) { }
    public SharedFBlob(FBLOB handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedFBlob(FBLOB handle) : this(handle, true) { }
    public SharedFBlob() : this(IntPtr.Zero, false) { }
    public static implicit operator FBLOB(SharedFBlob obj) {
      return (FBLOB)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
