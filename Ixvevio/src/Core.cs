using System;
using System.Runtime.InteropServices;

namespace Ixvevio {
  public static class Core {
    /// <summary>
    /// A raw handle to a native composite: an object of several planes or values per element.
    /// </summary>
    public class COMPOSITE : Image.OBJ {
      public COMPOSITE(int handle) : base(handle) { }
      public COMPOSITE(long handle) : base(handle) { }
      public COMPOSITE(IntPtr handle) : base(handle) { }
      public static explicit operator COMPOSITE(IntPtr handle) { return new COMPOSITE(handle); }
    }
  }

  public static class Core3D {
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector3D {
      public double X, Y, Z;
    }

    /// <summary>
    /// A rigid transformation: a 3x3 matrix, row by row, and a translation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Transformation {
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
      public double[,] Matrix;
      public Vector3D Translation;
    }
  }

  public struct PointL {
    public long X;
    public long Y;
    public PointL(long x, long y) { X = x; Y = y; }
  }

  public static class Error {
    /// <summary>
    /// The status a call returns for the given error code: always negative.
    /// </summary>
    public static int CVC_ERROR(int code) { return -Math.Abs(code); }
  }
}
