using System;
using System.Runtime.InteropServices;

namespace Ixvevio.Tests
{
    /// <summary>
    /// Plays the host's part: images come from the CVCImg stand-in's image source, as a camera or
    /// file loader of the runtime would hand them to a user of the libraries.
    /// </summary>
    internal static class Host
    {
        public const int DT8U = 8, DT16U = 16, DT32F = 32 | 0x200, DT64F = 64 | 0x200;

        [DllImport("CVCImg")] public static extern IntPtr CreateImage(int width, int height, int planes, int dataType);
        [DllImport("CVCImg")] public static extern IntPtr GetImagePlaneBase(IntPtr image, int plane);
        [DllImport("CVCImg")] public static extern int ImageWidth(IntPtr image);
        [DllImport("CVCImg")] public static extern int ImageHeight(IntPtr image);
        [DllImport("CVCImg")] public static extern int ImageDimension(IntPtr image);
        [DllImport("CVCImg")] public static extern int ImageDatatype(IntPtr image);
        [DllImport("CVCImg")] public static extern int RefCount(IntPtr obj);
        [DllImport("CVCImg")] public static extern bool ReleaseObject(ref IntPtr obj);

        /// <summary>
        /// The remote client of a device server, on this machine: 0 connects from the given UDP
        /// port, 1 disconnects, 2 starts the acquisition, 3 stops it (the CVGEVServer stand-in).
        /// </summary>
        [DllImport("CVGEVServer")] public static extern int GSHostClient(IntPtr server, int action, ushort port);

        /// <summary>
        /// An 8-bit image whose pixel (x, y) of plane p is pixel(p, x, y).
        /// </summary>
        public static IntPtr Image8(int width, int height, int planes, Func<int, int, int, byte> pixel)
        {
            IntPtr img = CreateImage(width, height, planes, DT8U);
            for (int p = 0; p < planes; p++)
            {
                byte[] data = new byte[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        data[y * width + x] = pixel(p, x, y);
                Marshal.Copy(data, 0, GetImagePlaneBase(img, p), data.Length);
            }
            return img;
        }

        /// <summary>
        /// The pixels of one 8-bit plane, line by line.
        /// </summary>
        public static byte[] Plane8(IntPtr image, int plane)
        {
            byte[] data = new byte[ImageWidth(image) * ImageHeight(image)];
            Marshal.Copy(GetImagePlaneBase(image, plane), data, 0, data.Length);
            return data;
        }

        public static void Release(IntPtr obj)
        {
            ReleaseObject(ref obj);
        }
    }
}
