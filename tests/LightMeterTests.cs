/*
 * Drives the light meter through its flat entry points on images built by Host. Each test creates
 * an instance, gives it an image and an area per plane, executes, then reads statistics, the
 * histogram buffer and state, with a status of 0 on success. The tests also check how the process,
 * entire-image, current-state and density settings change what Execute measures. Further checks
 * cover how the instance's reference to its image is released by Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using LM = Ixvevio.LightMeter;

namespace Ixvevio.Tests
{
    public class LightMeterTests
    {
        /// <summary>
        /// A 4 x 4 plane written row by row; it sums to 87 and holds five 9s, which fixes the
        /// whole-image total and mode further down.
        /// </summary>
        static readonly byte[] Pixels = { 1, 2, 2, 3, 4, 2, 5, 6, 7, 8, 2, 9, 9, 9, 9, 9 };

        // The 2x2 pixels from (1, 1): 2, 5, 8, 2.
        static readonly Image.TArea Inner = new Image.TArea { X0 = 1, Y0 = 1, X1 = 3, Y1 = 1, X2 = 1, Y2 = 3 };

        /// <summary>
        /// Calls one getter on plane 0, fails the test unless its status is 0, and returns the
        /// value; the lambdas turn each out-parameter getter into this (status, value) pair.
        /// </summary>
        static double Stat(Func<LM.LMH, int, (int, double)> get, LM.LMH lm)
        {
            var (status, value) = get(lm, 0);
            Assert.Equal(0, status);
            return value;
        }

        static double Total(LM.LMH lm) => Stat((h, p) => (LM.GetStatisticTotal(h, p, out double v), v), lm);

        [Fact]
        public void MeasuresThePlaneInsideItsArea()
        {
            IntPtr img = Host.Image8(4, 4, 1, (p, x, y) => Pixels[y * 4 + x]);
            Assert.Equal(0, LM.Create(out LM.LMH lm));
            Assert.Equal(0, LM.SetImage(lm, new Image.IMG(img)));
            Assert.Equal(0, LM.SetArea(lm, 0, Inner));
            Assert.Equal(0, LM.Execute(lm));

            // For 2, 5, 8, 2: the mean is 17 / 4 = 4.25; the squared deviations 5.0625 + 0.5625 +
            // 14.0625 + 5.0625 = 24.75, divided by 4 and not 3, give the variance 6.1875.
            Assert.Equal(17, Total(lm));
            Assert.Equal(4.25, Stat((h, p) => (LM.GetStatisticMean(h, p, out double v), v), lm));
            Assert.Equal(2, Stat((h, p) => (LM.GetStatisticMode(h, p, out double v), v), lm));
            Assert.Equal(2, Stat((h, p) => (LM.GetStatisticMin(h, p, out double v), v), lm));
            Assert.Equal(8, Stat((h, p) => (LM.GetStatisticMax(h, p, out double v), v), lm));
            Assert.Equal(6.1875, Stat((h, p) => (LM.GetStatisticVariance(h, p, out double v), v), lm));
            Assert.Equal(Math.Sqrt(6.1875), Stat((h, p) => (LM.GetStatisticStdDev(h, p, out double v), v), lm));
            // Both limits count: 2, 5 and 2 lie within 2 to 5.
            Assert.Equal(3, Stat((h, p) => (LM.GetStatisticPixelInLimits(h, p, 2, 5, out double v), v), lm));
            Assert.Equal(2, Stat((h, p) => (LM.GetSingleHistogramEntry(h, p, 2, out double v), v), lm));

            // The histogram is the data buffer: 256 entries of one double each for 8 bits.
            Assert.Equal(0, LM.GetDimension(lm, out int dimension));
            Assert.Equal(0, LM.GetDataType(lm, 0, out int dataType));
            Assert.Equal(0, LM.GetDataBufferEntries(lm, 0, out int entries));
            Assert.Equal(0, LM.GetDataBufferEntrySize(lm, 0, out int entrySize));
            Assert.Equal((1, 8, 256, sizeof(double)), (dimension, dataType, entries, entrySize));
            Assert.Equal(0, LM.GetDataBuffer(lm, 0, out IntPtr buffer));
            double[] histogram = new double[entries];
            Marshal.Copy(buffer, histogram, 0, entries);
            // The sum of these four entries is 4 only if entry 0 is empty, so the four pixels fill
            // just entries 2, 5 and 8.
            Assert.Equal((2.0, 1.0, 1.0, 4.0), (histogram[2], histogram[5], histogram[8], histogram[0] + histogram[2] + histogram[5] + histogram[8]));

            Assert.Equal(0, LM.GetImage(lm, out Image.IMG held));
            // GetImage hands back the very handle that was set.
            Assert.Equal(img, held.ToIntPtr());
            Assert.Equal(0, LM.GetStopWatch(lm, 0, out double seconds));
            Assert.True(seconds >= 0);
            Assert.Equal(0, LM.GetLastMessageString(lm, out string message, 256));
            Assert.StartsWith("Execute", message);
            Assert.Equal(0, LM.Destroy(lm));
            // Destroy gives up the instance's reference, leaving only the one Host.Image8 created.
            Assert.Equal(1, Host.RefCount(img));
            Host.Release(img);
        }

        [Fact]
        public void FlagsAndDensitySteerWhatExecuteMeasures()
        {
            IntPtr img = Host.Image8(4, 4, 1, (p, x, y) => Pixels[y * 4 + x]);
            Assert.Equal(0, LM.Create(out SharedLM shared));
            // SharedLM converts to the raw handle the entry points take; the wrapper is what gets
            // disposed at the end.
            LM.LMH lm = shared;
            Assert.Equal(0, LM.SetImage(lm, new Image.IMG(img)));
            Assert.Equal(0, LM.SetArea(lm, 0, Inner));

            // The whole image instead of the area.
            Assert.Equal(0, LM.SetEntireImageFlag(lm, 0, true));
            Assert.Equal(0, LM.Execute(lm));
            // All 16 pixels now count: 8 + 17 + 26 + 36 = 87, and 9 is the most frequent value.
            Assert.Equal(87, Total(lm));
            Assert.Equal(9, Stat((h, p) => (LM.GetStatisticMode(h, p, out double v), v), lm));

            // The current state adds up over executes unless it is reset; an unprocessed plane
            // keeps it.
            Assert.Equal(0, LM.SetUseCSFlag(lm, 0, true));
            Assert.Equal(0, LM.Execute(lm));
            // With the current state kept, a second execute adds another 87 to the first.
            Assert.Equal(174, Total(lm));
            Assert.Equal(0, LM.SetProcessFlag(lm, 0, false));
            Assert.Equal(0, LM.Execute(lm));
            // With plane 0 switched off, Execute leaves the 174 as it was.
            Assert.Equal(174, Total(lm));
            Assert.Equal(0, LM.SetProcessFlag(lm, 0, true));
            Assert.Equal(0, LM.SetResetCSFlag(lm, true));
            Assert.Equal(0, LM.Execute(lm));
            // The reset clears the accumulated state before this execute, so it measures 87 again.
            Assert.Equal(87, Total(lm));

            // Four bits of density: 16 entries, all these pixels in the first.
            Assert.Equal(0, LM.SetDensity(lm, 0, 4));
            Assert.Equal(0, LM.Execute(lm));
            Assert.Equal(0, LM.GetDataBufferEntries(lm, 0, out int entries));
            Assert.Equal(16, entries);
            // With 256 values over 16 entries, each entry spans 16 values; pixels 1 to 9 all fall
            // into entry 0.
            Assert.Equal(16, Stat((h, p) => (LM.GetSingleHistogramEntry(h, p, 0, out double v), v), lm));

            // Disposing destroys the instance, which lets go of the image.
            shared.Dispose();
            Assert.Equal(IntPtr.Zero, ((LM.LMH)shared).ToIntPtr());
            Assert.Equal(1, Host.RefCount(img));
            Host.Release(img);
        }

        [Fact]
        public void ClampsAreasAndReportsWhatIsMissing()
        {
            Assert.Equal(0, LM.Create(out LM.LMH lm));
            // Without an image, Execute and GetImage both fail.
            Assert.True(LM.Execute(lm) < 0);
            Assert.True(LM.GetImage(lm, out SharedImg none) < 0);
            Assert.Equal(0, LM.GetLastMessageString(lm, out string message, 5));
            // A length of 5 returns only the first four characters of the message.
            Assert.Equal("Exec", message);

            IntPtr img = Host.Image8(4, 4, 1, (p, x, y) => 1);
            Assert.Equal(0, LM.SetImage(lm, new Image.IMG(img)));
            // The area reaches past both sides of the 4-pixel-wide image; SetArea reports that but
            // still keeps a clamped area.
            Assert.NotEqual(0, LM.SetArea(lm, 0, new Image.TArea { X0 = -2, Y0 = 1, X1 = 9, Y1 = 1, X2 = -2, Y2 = 3 }));
            Assert.Equal(0, LM.GetArea(lm, 0, out Image.TArea used));
            Assert.Equal((0.0, 4.0, 0.0), (used.X0, used.X1, used.X2));
            Assert.Equal(0, LM.Execute(lm));
            // Clamped to x 0 to 4 over rows 1 to 3, the area covers 4 x 2 pixels of value 1, a
            // total of 8.
            Assert.Equal(8, Total(lm));
            // Stopwatch index 99 and histogram entry 256 lie outside their ranges; 8-bit entries
            // run from 0 to 255.
            Assert.True(LM.GetStopWatch(lm, 99, out _) < 0);
            Assert.True(LM.GetSingleHistogramEntry(lm, 0, 256, out _) < 0);

            Assert.Equal(0, LM.GetImage(lm, out SharedImg held));
            // Three references: Host's, the instance's and the SharedImg's; disposing held and
            // destroying the instance bring the count back to 1.
            Assert.Equal(3, Host.RefCount(img));
            held.Dispose();
            Assert.Equal(0, LM.Destroy(lm));
            Assert.Equal(1, Host.RefCount(img));
            Host.Release(img);
        }
    }
}
