using System;
using System.Drawing;
using Ixvevio;

namespace Ixvevio
{
    public static partial class Blob
    {    
        /// <summary>
        /// A typed handle over Image.OBJ; the implicit conversions let raw int, long or IntPtr
        /// handles be passed wherever a BLOB is expected, with no validity check.
        /// </summary>
        public class BLOB : Image.OBJ
        {
            public BLOB(int handle) : base(handle) { }
            public BLOB(long handle) : base(handle) { }
            public BLOB(IntPtr handle) : base(handle) { }
            public BLOB(Ixvevio.Blob.BLOB handle) : base(handle.ToIntPtr()) { }

            public static implicit operator BLOB(int handle) { return new BLOB(handle); }
            public static implicit operator BLOB(long handle) { return new BLOB(handle); }
            public static implicit operator BLOB(IntPtr handle) { return new BLOB(handle); }
        }

        public enum TBorderMask : int
        {
            NONE = 0,			    /* no border												*/
            RIGHT = 1,			/* see Blob::SetObjectTouchBorder(), Blob::GetObjectTouchBorder()			*/
            TOP = 2,			    /* objects determined as touching the borders will be burnt out of the image */
            LEFT = 4,			    /* Blob::GetObjectTouchBorder() returns one of the mentioned values.		*/
            BOTTOM = 8,			
            ALL = (RIGHT | TOP | LEFT | BOTTOM)
        }

        /// <summary>
        /// Several names share one value (NONE, SIZE and BBOX are all 0; CENTER and MOMENTS are
        /// both 1), so a value cannot be turned back into a single name, and the combined masks
        /// only OR the bit patterns: MEASUREMENT is 1|4|3 = 7.
        /// </summary>
        public enum TExtractionMode : int
        {
            /* basic measurement values */
            NONE = 0,
            SIZE = 0,			/* get area in pixels											*/
            BBOX = 0,				/* get bounding box of objects									*/

            CENTER = 1,  		/* get position of mass center									*/
            MOMENTS = 1,			/* determine moments											*/

            PERIMETER = (1 << 2),	/* determine perimeter and perimeter ratio						*/

            PIXDATA = (1 << 4 | 1 << 1),   /* get list of pixel coordinates belonging to a blob		*/

            /* additional measurements for object analysis */

            CONVEX = 3,          /* get convex size and form data and ferets for large blobs			*/

            MEASUREMENT = (MOMENTS | PERIMETER | CONVEX),
            ALL = (CENTER | MOMENTS | SIZE | BBOX | PERIMETER | CONVEX | PIXDATA)
        }

        public enum TObjectFeature : int
        {
            BLACK_TO_FEATURE = 0,
            WHITE_TO_FEATURE = 1,
        }

        public enum TSortMode : int
        {
            UNSORTED = 0,	/* Don't sort													*/
            SIZE = 1,		/* Sort along size												*/
            POSX = 2,		/* Sort along x-axis											*/
            POSY = 3,		/* Sort along y-axis											*/
            DISTANCE = 4,	/* Sort ascending order of distance from one given point		*/
        }

        public enum TSortOrder : int
        {
            FALLING = 0,	/* Falling order (e.g Number Of Blobs : 1 , 0 ... )				*/
            RISING = 1,		/* Rising order (e.g.	Number Of Blobs : 0	, 1	... ) 				*/
        }
    }

    /// <summary>
    /// This class is derived from Ixvevio.SharedObj and can be used to define managed-side variables of type Ixvevio.Blob.BLOB.
    /// An object of this class will be released automatically when it is destroyed by the garbage collector.
    /// Do not call Ixvevio.Blob.Destroy on objects of this class, use System.IDisposable.Dispose instead.
    /// <seealso cref="Ixvevio.SharedObj"/>
    /// <seealso cref="Ixvevio.Blob.BLOB"/>
    /// </summary>
    public class SharedBlob : SharedObj
    {
        internal SharedBlob(IntPtr handle) : base(handle, false) { }

        /// <summary>
        /// The Disposed guard lets repeated Dispose calls release the native handle only once, and
        /// the handle is cleared afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.Disposed)
            {
                Evtetix.Ixvevio.BlobLib.Destroy(this.Handle);
                this.Handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// A null SharedBlob converts to a zero handle instead of throwing, so the native call gets
        /// the zero handle.
        /// </summary>
        public static implicit operator Ixvevio.Blob.BLOB(SharedBlob obj)
        {
            return obj != null ? obj.Handle : IntPtr.Zero;
        }
    }

}
