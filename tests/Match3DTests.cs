using System;
using Xunit;
using static Ixvevio.Match3D;

namespace Ixvevio.Tests
{
    public class Match3DTests
    {
        // A curved 5 x 4 grid of points, one unit apart, turned by degrees about z and then moved
        // by shift; an extra point far off the surface when outlier is set.
        static SharedComposite Cloud(double[] shift, bool outlier = false, double degrees = 0)
        {
            double c = Math.Cos(degrees * Math.PI / 180), n = Math.Sin(degrees * Math.PI / 180);
            return SpectralTests.Cube(outlier ? 21 : 20, 1, 3, (s, l, b) =>
            {
                double[] p = s == 20 ? new[] { 2.0, 2, 50 } : new[] { s % 5, s / 5, 0.1 * (s % 5) * (s / 5) };
                return new[] { c * p[0] - n * p[1], n * p[0] + c * p[1], p[2] }[b] + shift[b];
            });
        }

        [Fact]
        public void TurnedAndShiftedCloudIsMatchedBackWithThatMotion()
        {
            double[] v = { 0.2, -0.15, 0.1 };
            double c = Math.Cos(3 * Math.PI / 180), n = Math.Sin(3 * Math.PI / 180);
            using var model = Cloud(new double[3]);
            using var scene = Cloud(v, degrees: 3);
            Assert.True(MatchDownsampledPointClouds(model, 1000, scene, 1000, MatchParameters.Default,
                out double rms, out int iterations, out Core3D.Transformation t) >= 0);
            Assert.Equal((0.2, -0.15, 0.1), (Math.Round(t.Translation.X, 6), Math.Round(t.Translation.Y, 6), Math.Round(t.Translation.Z, 6)));
            double[,] turn = { { c, -n, 0 }, { n, c, 0 }, { 0, 0, 1 } };
            for (int r = 0; r < 3; r++)
                for (int k = 0; k < 3; k++)
                    Assert.Equal(turn[r, k], t.Matrix[r, k], 1e-6);
            Assert.True(rms < 1e-6 && iterations >= 1 && iterations <= MatchParameters.Default.MaxIterations);

            using var shifted = Cloud(v);
            Assert.True(RmsDistanceOfPointClouds(model, shifted, out double before) >= 0);
            Assert.Equal(Math.Sqrt(0.04 + 0.0225 + 0.01), before, 9);
        }

        [Fact]
        public void MatchingKeepsToItsParameters()
        {
            double[] v = { 0.2, -0.15, 0.1 };
            using var model = Cloud(new double[3], outlier: true);
            using var scene = Cloud(v);
            var p = MatchParameters.Default;

            // The outlier is dropped beyond MaxStdDevDistance; with no limit it pulls the result.
            MatchDownsampledPointClouds(model, 1000, scene, 1000, p, out double rms, out _, out Core3D.Transformation t);
            Assert.Equal(0.1, t.Translation.Z, 9);
            Assert.True(rms < 1e-9);
            // A pure translation leaves the matrix the identity.
            for (int e = 0; e < 9; e++)
                Assert.Equal(e % 4 == 0 ? 1 : 0, t.Matrix[e / 3, e % 3], 1e-9);
            p.MaxStdDevDistance = 0;
            MatchDownsampledPointClouds(model, 1000, scene, 1000, p, out rms, out _, out t);
            Assert.True(Math.Abs(t.Translation.Z - 0.1) > 0.1 && rms > 1);

            // A downsampled model still finds the shift; no iterations leave it unmoved.
            MatchDownsampledPointClouds(model, 7, scene, 1000, MatchParameters.Default, out rms, out _, out t);
            Assert.Equal(-0.15, t.Translation.Y, 9);
            p = MatchParameters.Default;
            p.MaxIterations = 0;
            MatchDownsampledPointClouds(model, 1000, scene, 1000, p, out rms, out int iterations, out t);
            Assert.Equal((0, 0.0), (iterations, t.Translation.X));

            // A cube of two values a point is no cloud.
            using var flat = SpectralTests.Cube(4, 1, 2, (s, l, b) => s);
            Assert.True(RmsDistanceOfPointClouds(flat, scene, out rms) < 0);
            Assert.True(MatchDownsampledPointClouds(model, 1000, flat, 1000, p, out rms, out _, out t) < 0);
            Assert.Equal(new double[3, 3], t.Matrix);
        }
    }
}
