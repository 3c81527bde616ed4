using System;
using System.Runtime.InteropServices;

namespace Evtetix.Ixvevio
{
    /// <summary>
    /// A native image of the runtime, seen through its handle. The handle stays owned by the caller
    /// (the camera or loader that made it) and must outlive this object.
    /// </summary>
    public sealed class Image
    {
        internal Image(IntPtr handle)
        {
            Handle = handle;
            Bounds = new Rect(0, 0, ImageWidth(handle) - 1, ImageHeight(handle) - 1);
        }

        /// <summary>
        /// The native image handle.
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// The whole image: (0, 0) to the last column and row.
        /// </summary>
        public Rect Bounds { get; }

        [DllImport("CVCImg")]
        private static extern int ImageWidth(IntPtr image);

        [DllImport("CVCImg")]
        private static extern int ImageHeight(IntPtr image);
    }

    /// <summary>
    /// One plane of a native image.
    /// </summary>
    public sealed class ImagePlane
    {
        private ImagePlane(Image parent, int plane)
        {
            Parent = parent;
            Plane = plane;
        }

        /// <summary>
        /// The image this plane belongs to.
        /// </summary>
        public Image Parent { get; }

        /// <summary>
        /// The index of the plane in its image.
        /// </summary>
        public int Plane { get; }

        /// <summary>
        /// The plane <paramref name="plane"/> of the native image <paramref name="image"/>, which stays
        /// owned by the caller.
        /// </summary>
        public static ImagePlane FromHandle(IntPtr image, int plane)
        {
            return new ImagePlane(new Image(image), plane);
        }
    }
}
