using System;
using System.Runtime.InteropServices;

namespace Ixvevio {
  /// <summary>
  /// The core image types: typed handles over native objects of the CVCImg runtime and the
  /// structures its entry points take.
  /// </summary>
  public static class Image {
    /// <summary>
    /// A raw handle to any native object. Null converts to a zero handle.
    /// </summary>
    public class OBJ {
      private readonly IntPtr handle_;
      public OBJ(int handle) : this(new IntPtr(handle)) { }
      public OBJ(long handle) : this(new IntPtr(handle)) { }
      public OBJ(IntPtr handle) { handle_ = handle; }
      public IntPtr ToIntPtr() { return handle_; }
      public static implicit operator IntPtr(OBJ obj) { return obj != null ? obj.handle_ : IntPtr.Zero; }
      public static explicit operator OBJ(IntPtr handle) { return new OBJ(handle); }
    }

    /// <summary>
    /// A raw handle to a native image.
    /// </summary>
    public class IMG : OBJ {
      public IMG(int handle) : base(handle) { }
      public IMG(long handle) : base(handle) { }
      public IMG(IntPtr handle) : base(handle) { }
      public static explicit operator IMG(IntPtr handle) { return new IMG(handle); }
    }

    /// <summary>
    /// A parallelogram area: origin (X0, Y0) and the corners (X1, Y1) and (X2, Y2) next to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TArea {
      public double X0, Y0, X1, Y1, X2, Y2;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TDRect {
      public double Left, Top, Right, Bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TMatrix {
      public double A11, A12, A21, A22;
    }

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    public delegate void PFFINALRELEASE(IntPtr pBufferBase, IntPtr pUserData);

    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    public delegate void TFProgress(IntPtr pPrivate);

    private const string IMGLIB = "CVCImg";

    [DllImport(IMGLIB, EntryPoint = "ShareObject")]
    private static extern bool ShareObject_(IntPtr obj);

    [DllImport(IMGLIB, EntryPoint = "ReleaseObject")]
    private static extern bool ReleaseObject_(ref IntPtr obj);

    /// <summary>
    /// Adds a reference to the native object.
    /// </summary>
    public static bool ShareObject(OBJ obj) { return ShareObject_(obj); }

    /// <summary>
    /// Drops a reference to the native object; the last one destroys it.
    /// </summary>
    public static bool ReleaseObj(OBJ obj) {
      IntPtr handle = obj;
      return ReleaseObject_(ref handle);
    }
  }
}
