/*
 * Typed wrappers for native handles of the runtime. Each class derives from Image.OBJ, stores the
 * pointer it is given and adds an explicit cast from IntPtr. The implicit cast back to IntPtr
 * comes from OBJ, so any of them can be passed wherever a native entry point takes a pointer.
 */
using System;

namespace Ixvevio.Foundation {
  public class ANGLE : Image.OBJ {
    public ANGLE(IntPtr handle) : base(handle) { }
    /// <summary>
    /// The cast only wraps the pointer. OBJ adds no reference and has no finalizer, so whoever
    /// produced the handle keeps owning the native object and must release it, for instance through
    /// Image.ReleaseObj or a SharedObj.
    /// </summary>
    public static explicit operator ANGLE(IntPtr handle) { return new ANGLE(handle); }
  }

  public class CIRCLE2D : Image.OBJ {
    public CIRCLE2D(IntPtr handle) : base(handle) { }
    public static explicit operator CIRCLE2D(IntPtr handle) { return new CIRCLE2D(handle); }
  }

  public class FBLOB : Image.OBJ {
    public FBLOB(IntPtr handle) : base(handle) { }
    public static explicit operator FBLOB(IntPtr handle) { return new FBLOB(handle); }
  }

  public class FFTImage : Image.OBJ {
    public FFTImage(IntPtr handle) : base(handle) { }
    public static explicit operator FFTImage(IntPtr handle) { return new FFTImage(handle); }
  }

  public class IMGMOMENTS : Image.OBJ {
    public IMGMOMENTS(IntPtr handle) : base(handle) { }
    public static explicit operator IMGMOMENTS(IntPtr handle) { return new IMGMOMENTS(handle); }
  }

  public class LINE2D : Image.OBJ {
    public LINE2D(IntPtr handle) : base(handle) { }
    public static explicit operator LINE2D(IntPtr handle) { return new LINE2D(handle); }
  }

  public class NLTRANSFORMATION : Image.OBJ {
    public NLTRANSFORMATION(IntPtr handle) : base(handle) { }
    public static explicit operator NLTRANSFORMATION(IntPtr handle) { return new NLTRANSFORMATION(handle); }
  }

  public class OPTFLOWLK : Image.OBJ {
    public OPTFLOWLK(IntPtr handle) : base(handle) { }
    public static explicit operator OPTFLOWLK(IntPtr handle) { return new OPTFLOWLK(handle); }
  }

  public class VECTOR2D : Image.OBJ {
    public VECTOR2D(IntPtr handle) : base(handle) { }
    public static explicit operator VECTOR2D(IntPtr handle) { return new VECTOR2D(handle); }
  }
}
