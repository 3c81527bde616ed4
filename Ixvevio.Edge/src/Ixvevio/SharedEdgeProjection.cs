/*
 * Wraps a native projection handle as a SharedObj, sending share and release requests to EdgeLib's
 * projection calls and converting back implicitly to Edge.PROJECTIONEX. Constructors without a
 * flag pass true for share.
 */
using System;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    public class SharedEdgeProjection : SharedObj
    {
        public SharedEdgeProjection(IntPtr handle, bool share) : base(handle, share) { }
        public SharedEdgeProjection(IntPtr handle) : this(handle, true) { }
        public SharedEdgeProjection(Edge.PROJECTIONEX handle, bool share) : this(handle.ToIntPtr(), share) { }
        public SharedEdgeProjection(Edge.PROJECTIONEX handle) : this(handle, true) { }
        protected override void ShareObject()
        {
            // A zero handle holds nothing, so no native call is made.
            if (handle_ != IntPtr.Zero)
                EdgeLib.ShareProjection(handle_);
        }
        protected override void ReleaseObject()
        {
            if (handle_ != IntPtr.Zero)
                EdgeLib.ReleaseProjection(handle_);

        }

        protected override void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                ReleaseObject();
                // After the release, zeroing the handle turns later ShareObject or ReleaseObject
                // calls into no-ops.
                handle_ = IntPtr.Zero;
            }
        }

        public static implicit operator Edge.PROJECTIONEX(SharedEdgeProjection obj)
        {
            // A null wrapper converts to a zero handle instead of throwing.
            return obj != null ? obj.Handle : IntPtr.Zero;
        }
    }

}
