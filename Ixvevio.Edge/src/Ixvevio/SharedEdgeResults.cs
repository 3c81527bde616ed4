/*
 * Wraps a native edge-results handle as a SharedObj, sending share and release requests to
 * EdgeLib's edge-results calls. It converts back implicitly to Edge.EDGERESULTS, and flagless
 * constructors pass true for share.
 */
using System;
using Evtetix.Ixvevio;

namespace Ixvevio
{
    public class SharedEdgeResults : SharedObj
    {
        public SharedEdgeResults(IntPtr handle, bool share) : base(handle, share) { }
        public SharedEdgeResults(IntPtr handle) : this(handle, true) { }
        public SharedEdgeResults(Edge.EDGERESULTS handle, bool share) : this(handle.ToIntPtr(), share) { }
        public SharedEdgeResults(Edge.EDGERESULTS handle) : this(handle, true) { }
        protected override void ShareObject()
        {
            if (handle_ != IntPtr.Zero)
                EdgeLib.ShareEdgeResults(handle_);
        }
        protected override void ReleaseObject()
        {
            // Skipped for a zero handle, including one already cleared by Dispose.
            if (handle_ != IntPtr.Zero)
                EdgeLib.ReleaseEdgeResults(handle_);

        }

        protected override void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                // Runs only once, because the handle is zeroed right after.
                ReleaseObject();
                handle_ = IntPtr.Zero;
            }
        }

        public static implicit operator Edge.EDGERESULTS(SharedEdgeResults obj)
        {
            // A null wrapper yields a zero handle.
            return obj != null ? obj.Handle : IntPtr.Zero;
        }
    }

}
