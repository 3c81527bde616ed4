using System;
using Xunit;
using PM = Ixvevio.BayerToRGB.PM;

namespace Ixvevio.Tests
{
    public class BayerTests
    {
        const byte R = 200, G = 100, B = 50;

        // The 2x2 cell of each PM (its first two pixels as the enum names them), line by line.
        static readonly byte[][] Cells = { new[] { G, B, R, G }, new[] { B, G, G, R }, new[] { R, G, G, B }, new[] { G, R, B, G } };

        static byte Mosaic(PM pm, int x, int y) => Cells[(int)pm][(y % 2) * 2 + x % 2];

        static BayerToRGB.WB Unity() => new BayerToRGB.WB { ScaleFactorR = 4096, ScaleFactorG = 4096, ScaleFactorB = 4096 };

        [Fact]
        public void ConvertGivesTheMosaicColoursBackForEachPatternWithWhiteBalanceAndGamma()
        {
            foreach (PM pm in Enum.GetValues(typeof(PM)))
            {
                IntPtr bayer = Host.Image8(5, 5, 1, (p, x, y) => Mosaic(pm, x, y));
                var inImg = new Image.IMG(bayer);

                Assert.Equal(0, BayerToRGB.CreateOutputImage(inImg, out Image.IMG rgb, BayerToRGB.RGB.INTERPOLATE));
                Assert.Equal(4, Host.ImageWidth(rgb));
                Assert.Equal(3, Host.ImageDimension(rgb));
                Image.IMG created = rgb;
                var wb = Unity();
                foreach (var mode in new[] { BayerToRGB.RGB.INTERPOLATE, BayerToRGB.RGB.NEIGHBOUR })
                {
                    Assert.Equal(0, BayerToRGB.Convert(inImg, ref rgb, pm, mode, BayerToRGB.GAMMA.G100, ref wb));
                    Assert.Same(created, rgb);
                    Assert.All(Host.Plane8(rgb, 0), v => Assert.Equal(R, v));
                    Assert.All(Host.Plane8(rgb, 1), v => Assert.Equal(G, v));
                    Assert.All(Host.Plane8(rgb, 2), v => Assert.Equal(B, v));
                }

                // White balance measured in the lower right 2x2 cell scales red and blue to green.
                var area = new Image.TArea { X0 = 2, Y0 = 2, X1 = 4, Y1 = 2, X2 = 2, Y2 = 4 };
                Assert.Equal(0, BayerToRGB.WhiteBalance(inImg, pm, BayerToRGB.WBM.RESET, area, ref wb));
                Assert.Equal((2048, 4096, 8192), (wb.ScaleFactorR, wb.ScaleFactorG, wb.ScaleFactorB));
                var set = new BayerToRGB.WB { ScaleFactorR = 1, ScaleFactorG = 2, ScaleFactorB = 3 };
                Assert.Equal(0, BayerToRGB.WhiteBalance(inImg, pm, BayerToRGB.WBM.SET, area, ref set));
                Assert.Equal((1, 2, 3), (set.ScaleFactorR, set.ScaleFactorG, set.ScaleFactorB));

                // Balanced and with gamma 0.45: grey 100 becomes 255 * (100 / 255)^0.45.
                Image.IMG half = null;
                Assert.Equal(0, BayerToRGB.Convert(inImg, ref half, pm, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G045, ref wb));
                Assert.Equal(2, Host.ImageWidth(half));
                byte grey = (byte)Math.Round(255 * Math.Pow(100 / 255.0, 0.45));
                for (int c = 0; c < 3; c++)
                    Assert.All(Host.Plane8(half, c), v => Assert.Equal(grey, v));

                Assert.Equal(0, BayerToRGB.CreateOutputImage(inImg, out SharedImg shared, BayerToRGB.RGB.HALF));
                Assert.Equal(2, Host.ImageHeight(shared.Handle));
                shared.Dispose();
                Host.Release(half);
                Host.Release(rgb);
                Host.Release(bayer);
            }
        }

        [Fact]
        public void RGBToBayerAndBayerToMonoRoundTheColours()
        {
            IntPtr rgb = Host.Image8(4, 4, 3, (p, x, y) => new[] { R, G, B }[p]);
            foreach (PM pm in Enum.GetValues(typeof(PM)))
            {
                Assert.Equal(0, BayerToRGB.RGBToBayer(new Image.IMG(rgb), out Image.IMG bayer, pm));
                byte[] mosaic = Host.Plane8(bayer, 0);
                for (int i = 0; i < 16; i++)
                    Assert.Equal(Mosaic(pm, i % 4, i / 4), mosaic[i]);

                Assert.Equal(0, BayerToRGB.BayerToMono(bayer, out Image.IMG mono, pm, BayerToRGB.RGB.INTERPOLATE, BayerToRGB.GAMMA.G100, Unity()));
                Assert.All(Host.Plane8(mono, 0), v => Assert.Equal(124, v));   // 0.299 R + 0.587 G + 0.114 B

                Assert.Equal(0, BayerToRGB.BayerToMono(bayer, out SharedImg half, pm, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G100, Unity()));
                Assert.Equal(2, Host.ImageWidth(half.Handle));
                Assert.Equal(0, BayerToRGB.RGBToBayer(new Image.IMG(rgb), out SharedImg again, pm));
                Assert.Equal(mosaic, Host.Plane8(again.Handle, 0));
                half.Dispose();
                again.Dispose();
                Host.Release(mono);
                Host.Release(bayer);
            }
            Host.Release(rgb);
        }

        [Fact]
        public void FailedOutputsAreNullZeroOrLeftAsTheyWere()
        {
            IntPtr rgb = Host.Image8(3, 3, 3, (p, x, y) => 0);   // not a Bayer image, and odd
            var wb = Unity();

            // The IMG overloads wrap what came back (no image); the SharedImg overloads give null.
            Assert.True(BayerToRGB.CreateOutputImage(new Image.IMG(rgb), out Image.IMG img, BayerToRGB.RGB.HALF) < 0);
            Assert.Equal(IntPtr.Zero, img.ToIntPtr());
            Assert.True(BayerToRGB.CreateOutputImage(new Image.IMG(rgb), out SharedImg shared, BayerToRGB.RGB.HALF) < 0);
            Assert.Null(shared);
            Assert.True(BayerToRGB.RGBToBayer(new Image.IMG(rgb), out Image.IMG bayer, PM.REDGREEN) < 0);
            Assert.Equal(IntPtr.Zero, bayer.ToIntPtr());
            Assert.True(BayerToRGB.RGBToBayer(new Image.IMG(rgb), out shared, PM.REDGREEN) < 0);
            Assert.Null(shared);
            Assert.True(BayerToRGB.BayerToMono(new Image.IMG(rgb), out img, PM.REDGREEN, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G100, wb) < 0);
            Assert.Equal(IntPtr.Zero, img.ToIntPtr());
            Assert.True(BayerToRGB.BayerToMono(new Image.IMG(rgb), out shared, PM.REDGREEN, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G100, wb) < 0);
            Assert.Null(shared);

            // Convert leaves the caller's image on failure and wraps a new one only when the given
            // one does not fit.
            IntPtr mosaic = Host.Image8(4, 4, 1, (p, x, y) => 9);
            var given = new Image.IMG(rgb);
            Image.IMG output = given;
            Assert.True(BayerToRGB.Convert(new Image.IMG(mosaic), ref output, PM.REDGREEN, (BayerToRGB.RGB)7, BayerToRGB.GAMMA.G100, ref wb) < 0);
            Assert.Same(given, output);
            Assert.True(BayerToRGB.Convert(new Image.IMG(rgb), ref output, PM.REDGREEN, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G100, ref wb) < 0);
            Assert.Same(given, output);
            Assert.Equal(0, BayerToRGB.Convert(new Image.IMG(mosaic), ref output, PM.REDGREEN, BayerToRGB.RGB.HALF, BayerToRGB.GAMMA.G100, ref wb));
            Assert.NotSame(given, output);
            Assert.NotEqual(rgb, output.ToIntPtr());
            Assert.All(Host.Plane8(output, 1), v => Assert.Equal(9, v));
            Host.Release(output);
            Host.Release(mosaic);
            Host.Release(rgb);
        }
    }
}
