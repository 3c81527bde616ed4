/*
 * Wraps an OPTFLOWLK handle in a SharedObj, funneling typed, long and IntPtr handles into the base
 * constructor.
 */
using System;
using Ixvevio.Foundation;

namespace Ixvevio {
  public class SharedOptFlowLK : SharedObj {
    public SharedOptFlowLK(IntPtr handle, bool share) : base(handle, share) { }
    public SharedOptFlowLK(IntPtr handle) : this(handle, true) { }
    public SharedOptFlowLK(long handle) : this(new IntPtr(handle)) { }
    public SharedOptFlowLK(OPTFLOWLK handle, bool share) : this(handle.ToIntPtr(), share) { }
    public SharedOptFlowLK(OPTFLOWLK handle) : this(handle, true) { }
    public SharedOptFlowLK() : this(IntPtr.Zero, false) { }
    public static implicit operator OPTFLOWLK(SharedOptFlowLK obj) {
      // Null maps to IntPtr.Zero, matching the handle held by the parameterless instance.
      return (OPTFLOWLK)(obj != null ? obj.Handle : IntPtr.Zero);
    }
  }
}
