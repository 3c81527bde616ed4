/*
 * Builds raw 8-bit polarizer images with Host, splits them into the four polarizer planes for each
 * pattern and resolution, and derives Stokes, minimum-reflection and pseudo-colour images from
 * them. The results are checked against the constant intensities, and every output is a new image
 * that the test releases. The second test passes a single plane where four planes are needed, and
 * a pattern value of 2. It expects a negative status and a null image each time.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using P = Ixvevio.Polarization;

namespace Ixvevio.Tests
{
    public class PolarizationTests
    {
        // Intensities behind the 0, 45, 90 and 135 degree polarizers: S0 = 120, S1 = 80, S2 = 40.
        const byte I0 = 100, I45 = 80, I90 = 20, I135 = 40;

        /// <summary>
        /// Reads the first float of a plane; these outputs are uniform, so one pixel stands for the
        /// whole plane.
        /// </summary>
        static float Float(Image.IMG img, int plane)
        {
            float[] v = new float[1];
            Marshal.Copy(Host.GetImagePlaneBase(img, plane), v, 0, 1);
            return v[0];
        }

        /// <summary>
        /// Checks the size and the plane count, and that planes 0 to 3 hold the 0, 45, 90 and 135
        /// degree intensities in every pixel.
        /// </summary>
        static void AssertPlanes(Image.IMG planes, int width, int height)
        {
            Assert.Equal((width, height, 4), (Host.ImageWidth(planes), Host.ImageHeight(planes), Host.ImageDimension(planes)));
            byte[] expected = { I0, I45, I90, I135 };
            for (int p = 0; p < 4; p++)
                Assert.All(Host.Plane8(planes, p), v => Assert.Equal(expected[p], v));
        }

        [Fact]
        public void PatternToPlanesStokesMinReflectionAndColours()
        {
            // 2x2 cells of 90, 45 / 135, 0 degrees; the same cells under colour filters; lines of
            // 0, 90, 135 degrees (45 degrees follows from the other three).
            IntPtr cells = Host.Image8(4, 4, 1, (p, x, y) => y % 2 == 0 ? (x % 2 == 0 ? I90 : I45) : (x % 2 == 0 ? I135 : I0));
            // Six rows give two full periods of three.
            IntPtr lines = Host.Image8(2, 6, 1, (p, x, y) => new[] { I0, I90, I135 }[y % 3]);
            foreach (P.Pattern pattern in Enum.GetValues(typeof(P.Pattern)))
            {
                bool line = pattern == P.Pattern.CVPOL_PATTERN_LINE_0_90_135;
                // Every pattern other than the line pattern reads the same cell image.
                var raw = new Image.IMG(line ? lines : cells);
                Assert.Equal(0, P.ConvertToPlanes(raw, pattern, P.ImageResolution.CVPOL_RESOLUTION_HALF, out Image.IMG half));
                // Half resolution gives one pixel per cell: 4 x 4 cells become 2 x 2, and the 2 x
                // 6 lines, three rows a period, also become 2 x 2.
                AssertPlanes(half, 2, 2);
                Assert.Equal(0, P.ConvertToPlanes(raw, pattern, P.ImageResolution.CVPOL_RESOLUTION_FULL, out Image.IMG full));
                // Full resolution keeps the raw size.
                AssertPlanes(full, line ? 2 : 4, line ? 6 : 4);
                Host.Release(full);
                Host.Release(half);
            }

            Assert.Equal(0, P.ConvertToPlanes(new Image.IMG(cells), 0, 0, out Image.IMG pol));
            Assert.Equal(0, P.CalculateStokesImage(pol, out Image.IMG stokes));
            Assert.Equal(3, Host.ImageDimension(stokes));
            // S0 = (100 + 80 + 20 + 40) / 2 = 120, S1 = 100 - 20 = 80, S2 = 80 - 40 = 40.
            Assert.Equal((120f, 80f, 40f), (Float(stokes, 0), Float(stokes, 1), Float(stokes, 2)));
            Assert.Equal(0, P.CalculateStokes0(pol, out Image.IMG s0));
            Assert.Equal(0, P.CalculateStokes1(pol, out Image.IMG s1));
            Assert.Equal(0, P.CalculateStokes2(pol, out Image.IMG s2));
            Assert.Equal((120f, 80f, 40f), (Float(s0, 0), Float(s1, 0), Float(s2, 0)));

            // The least any polarizer angle lets through: (S0 - sqrt(S1^2 + S2^2)) / 2.
            Assert.Equal(0, P.CalculateMinReflectionImage(pol, out Image.IMG min));
            // sqrt(80^2 + 40^2) = sqrt(8000), about 89.44, so (120 - 89.44) / 2 is about 15.28,
            // stored as 15.
            Assert.All(Host.Plane8(min, 0), v => Assert.Equal((byte)Math.Round((120 - Math.Sqrt(8000)) / 2), v));

            // Degree sqrt(S1^2 + S2^2) / S0, angle atan2(S2, S1) / 2 of 180 degrees.
            double degree = Math.Sqrt(8000) / 120, angle = Math.Atan2(40, 80) / 2 / Math.PI;
            foreach (P.PseudoColorMode mode in Enum.GetValues(typeof(P.PseudoColorMode)))
            {
                Assert.Equal(0, P.Colorize(stokes, mode, out Image.IMG colour));
                byte[] first = Host.Plane8(colour, 0);
                // Here the degree is about 0.745, 190 after scaling by 255; the angle, about 0.232
                // radians, is 0.0738 of pi, 19 after scaling.
                if (mode == P.PseudoColorMode.CVPOL_PCM_DEGREE_POL)
                    Assert.Equal((byte)Math.Round(255 * degree), first[0]);
                else if (mode == P.PseudoColorMode.CVPOL_PCM_ANGLE_POL_MONO)
                    Assert.Equal((byte)Math.Round(255 * angle), first[0]);
                else   // a red hue: red is the largest channel
                    Assert.True(first[0] > Host.Plane8(colour, 1)[0] && first[0] > Host.Plane8(colour, 2)[0]);
                // The degree and mono angle modes give one plane; every other mode gives three.
                Assert.Equal(mode == P.PseudoColorMode.CVPOL_PCM_DEGREE_POL || mode == P.PseudoColorMode.CVPOL_PCM_ANGLE_POL_MONO ? 1 : 3,
                    Host.ImageDimension(colour));
                Host.Release(colour);
            }
            foreach (var img in new[] { pol, stokes, s0, s1, s2, min })
                Host.Release(img);
            Host.Release(lines);
            Host.Release(cells);
        }

        [Fact]
        public void FailuresGiveNoImage()
        {
            IntPtr plane = Host.Image8(4, 4, 1, (p, x, y) => 1);
            Assert.True(P.CalculateStokesImage(new Image.IMG(plane), out Image.IMG img) < 0);
            // Each failed call also leaves its out image null.
            Assert.Null(img);
            Assert.True(P.CalculateMinReflectionImage(new Image.IMG(plane), out img) < 0);
            Assert.Null(img);
            Assert.True(P.Colorize(new Image.IMG(plane), P.PseudoColorMode.CVPOL_PCM_HSV_1, out img) < 0);
            Assert.Null(img);
            Assert.True(P.ConvertToPlanes(new Image.IMG(plane), (P.Pattern)0x2, 0, out img) < 0);
            Assert.Null(img);
            Host.Release(plane);
        }
    }
}
