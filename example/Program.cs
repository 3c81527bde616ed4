using System;
using System.Runtime.InteropServices;
using Ixvevio;
using PM = Ixvevio.BayerToRGB.PM;

namespace Ixvevio.Example
{
    /// <summary>
    /// Takes a Bayer frame as a camera of the runtime hands it over, converts it to white-balanced
    /// RGB and measures each colour plane with a light meter.
    /// </summary>
    internal static class Program
    {
        // The runtime's image source (here its stand-in), which a camera or file loader would be.
        [DllImport("CVCImg")] static extern IntPtr CreateImage(int width, int height, int planes, int dataType);
        [DllImport("CVCImg")] static extern IntPtr GetImagePlaneBase(IntPtr image, int plane);

        const int Width = 64, Height = 48;

        // A grey ramp, darker left, brighter right, under a warm light, behind an RGGB mosaic.
        static Image.IMG Grab()
        {
            IntPtr frame = CreateImage(Width, Height, 1, 8);
            byte[] pixels = new byte[Width * Height];
            double[] light = { 1.3, 1.0, 0.7 };
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int colour = y % 2 == 0 ? x % 2 : 1 + x % 2;   // R G / G B
                    pixels[y * Width + x] = (byte)Math.Min(255, (40 + 2 * x) * light[colour]);
                }
            Marshal.Copy(pixels, 0, GetImagePlaneBase(frame, 0), pixels.Length);
            return new Image.IMG(frame);
        }

        static void Check(int status, string what)
        {
            if (status < 0)
                throw new InvalidOperationException($"{what} failed with {status}");
        }

        static void Main()
        {
            using var frame = new SharedImg(Grab());
            var whole = new Image.TArea { X1 = Width, Y2 = Height };
            var wb = new BayerToRGB.WB();
            Check(BayerToRGB.WhiteBalance(frame, PM.REDGREEN, BayerToRGB.WBM.RESET, whole, ref wb), "WhiteBalance");
            Console.WriteLine($"white balance factors (4096 = 1): R {wb.ScaleFactorR}, G {wb.ScaleFactorG}, B {wb.ScaleFactorB}");

            Check(BayerToRGB.CreateOutputImage(frame, out SharedImg rgb, BayerToRGB.RGB.INTERPOLATE), "CreateOutputImage");
            using (rgb)
            {
                Image.IMG output = rgb;
                Check(BayerToRGB.Convert(frame, ref output, PM.REDGREEN, BayerToRGB.RGB.INTERPOLATE, BayerToRGB.GAMMA.G100, ref wb), "Convert");

                Check(LightMeter.Create(out SharedLM meter), "LightMeter.Create");
                using (meter)
                {
                    Check(LightMeter.SetImage(meter, output), "SetImage");
                    Check(LightMeter.Execute(meter), "Execute");
                    string[] names = { "red", "green", "blue" };
                    for (int plane = 0; plane < 3; plane++)
                    {
                        LightMeter.GetStatisticMean(meter, plane, out double mean);
                        LightMeter.GetStatisticMin(meter, plane, out double min);
                        LightMeter.GetStatisticMax(meter, plane, out double max);
                        LightMeter.GetStatisticStdDev(meter, plane, out double stdDev);
                        Console.WriteLine($"{names[plane],-5}: mean {mean,6:F1}  min {min,3}  max {max,3}  std dev {stdDev,5:F1}");
                    }
                }
            }
        }
    }
}
