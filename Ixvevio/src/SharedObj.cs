using System;

namespace Ixvevio {
  /// <summary>
  /// Holds one reference to a native object and releases it exactly once, on Dispose or when
  /// the garbage collector finalizes the wrapper.
  /// </summary>
  public class SharedObj : IDisposable {
    protected IntPtr handle_;

    /// <param name="share">true adds a reference of this wrapper's own; false takes over the
    /// caller's reference.</param>
    public SharedObj(IntPtr handle, bool share) {
      handle_ = handle;
      if (share)
        ShareObject();
    }

    ~SharedObj() {
      Release(false);
    }

    public IntPtr Handle {
      get { return handle_; }
      protected set { handle_ = value; }
    }

    public bool Disposed { get; private set; }

    public void Dispose() {
      Release(true);
      GC.SuppressFinalize(this);
    }

    // Overrides of Dispose(bool) need not set Disposed: it is set here once they return.
    private void Release(bool disposing) {
      if (Disposed)
        return;
      Dispose(disposing);
      Disposed = true;
    }

    protected virtual void Dispose(bool disposing) {
      if (!Disposed) {
        ReleaseObject();
        handle_ = IntPtr.Zero;
      }
    }

    protected virtual void ShareObject() {
      if (handle_ != IntPtr.Zero)
        Image.ShareObject(new Image.OBJ(handle_));
    }

    protected virtual void ReleaseObject() {
      if (handle_ != IntPtr.Zero)
        Image.ReleaseObj(new Image.OBJ(handle_));
    }
  }

  public class SharedImg : SharedObj {
    public SharedImg(IntPtr handle, bool share) : base(handle, share) { }
    public SharedImg(IntPtr handle) : this(handle, true) { }
    /// <summary>
    /// Takes over the reference that the IMG holds, as an output of a native call does.
    /// </summary>
    public SharedImg(Image.IMG handle) : this(handle, false) { }
    /// <summary>
    /// Null converts to a zero IMG handle.
    /// </summary>
    public static implicit operator Image.IMG(SharedImg obj) {
      return (Image.IMG)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }

  public class SharedComposite : SharedObj {
    public SharedComposite(IntPtr handle, bool share) : base(handle, share) { }
    /// <summary>
    /// Takes over the reference that the COMPOSITE holds, as an output of a native call does.
    /// </summary>
    public SharedComposite(Core.COMPOSITE handle) : this(handle, false) { }
    public static implicit operator Core.COMPOSITE(SharedComposite obj) {
      return (Core.COMPOSITE)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
