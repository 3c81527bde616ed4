using System;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio.Runtime
{
    /// <summary>
    /// An object that wraps a native handle.
    /// </summary>
    public interface INativeHandle
    {
        IntPtr Handle { get; }
    }

    /// <summary>
    /// Raised by an object that wraps a native handle, e.g. before the handle goes away.
    /// </summary>
    public delegate void NativeHandleEventDelegate(INativeHandle sender);
}

namespace Evtetix.Ixvevio.Runtime.InteropServices
{
    /// <summary>
    /// Owns a native object; a zero handle is invalid. Subclasses release the object in
    /// ReleaseHandle.
    /// </summary>
    public abstract class SafeIxvevioObjectHandle : SafeHandle
    {
        protected SafeIxvevioObjectHandle(IntPtr handle)
            : base(IntPtr.Zero, true)
        {
            SetHandle(handle);
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        /// <summary>
        /// The native handle, or zero once released.
        /// </summary>
        public IntPtr NativeHandle
        {
            get { return handle; }
        }
    }
}
