/*
 * Checks the Edge search, projection and result-set calls against small synthetic 8-bit images
 * from Host.Image8, built so that each expected position, mean and quality can be worked out by
 * hand. Each test wraps a raw image handle in Image.IMG and compares the results with traced
 * numbers. It then frees what it made: raw projections and results through their Release calls,
 * SharedEdgeProjection and SharedEdgeResults through Dispose, and images through Host.Release.
 * Where a reference passes from a raw handle to a shared wrapper, the counts returned by Share and
 * Release are checked.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Ixvevio.Tests
{
    public class EdgeTests
    {
        // The whole of a 40 x 10 image, searched along x; the middle line is y = 4.5.
        static readonly Image.TArea Line = new Image.TArea { X0 = 0, Y0 = 0, X1 = 40, Y1 = 0, X2 = 0, Y2 = 10 };

        /// <summary>
        /// Builds a single-plane image whose pixel depends only on its column. The value is cast to
        /// byte, so it must stay within 0 to 255, and the caller must give the handle back with
        /// Host.Release.
        /// </summary>
        static IntPtr Columns(Func<int, int> value)
        {
            return Host.Image8(40, 10, 1, (p, x, y) => (byte)value(x));
        }

        /// <summary>
        /// Reads the x of each result by index, from 0 to the count minus one, keeping the set's
        /// current order so that the sort checks can compare it.
        /// </summary>
        static double[] Xs(Edge.EDGERESULTS results)
        {
            return Enumerable.Range(0, Edge.EdgeResultsCount(results)).Select(i =>
            {
                Edge.EdgeResult(results, i, out double x, out _, out _);
                return x;
            }).ToArray();
        }

        [Fact]
        public void StepAndBarGiveEdgesAtTheirPositionAndPolarity()
        {
            // The only change is between columns 19 and 20, so the edge sits at 19.5 with quality
            // 150/255 for the 150 rise. Threshold 125 lies between 50 and 200, and because the
            // step only rises, the falling search fails.
            IntPtr step = Columns(x => x < 20 ? 50 : 200);
            var img = new Image.IMG(step);
            Assert.True(Edge.TFindFirstEdge(img, 0, 1, Line, 125, true, out Edge.TEdgeResult r));
            Assert.Equal((19.5, 4.5, 150 / 255.0), (r.x, r.y, r.quality));
            Assert.False(Edge.TFindFirstEdge(img, 0, 1, Line, 125, false, out r));
            // 100 is met by the 150-high step; 160 at the next call is not.
            Assert.True(Edge.CFindFirstEdge(img, 0, 1, Line, 100, true, out r));
            Assert.Equal(19.5, r.x);
            Assert.False(Edge.CFindFirstEdge(img, 0, 1, Line, 160, true, out r));
            // A rising step fails the negative polarity and passes don't-care.
            Assert.False(Edge.OSFindFirstEdge(img, 0, 1, Line, 50, Edge.TPolarity.POLARITY_NEGATIVE, out r));
            Assert.True(Edge.OSFindFirstEdge(img, 0, 1, Line, 50, Edge.TPolarity.POLARITY_DONT_CARE, out r));
            Assert.Equal(19.5, r.x);

            // A bright bar from x = 10 to 24: rising then falling; the S variants see it normalised.
            IntPtr bar = Columns(x => x >= 10 && x < 25 ? 150 : 100);
            img = new Image.IMG(bar);
            // 125 lies between the bar's levels of 100 and 150. The pair must come in the order
            // asked, so the reversed rising/falling request fails.
            Assert.True(Edge.TFindEdgePair(img, 0, 1, Line, 125, true, out var r1, 125, false, out var r2));
            Assert.Equal((9.5, 24.5), (r1.x, r2.x));
            Assert.False(Edge.TFindEdgePair(img, 0, 1, Line, 125, false, out r1, 125, true, out r2));
            Assert.True(Edge.OSFindEdgePair(img, 0, 1, Line, 30, Edge.TPolarity.POLARITY_POSITIVE, out r1, 30, Edge.TPolarity.POLARITY_NEGATIVE, out r2));
            Assert.Equal((9.5, 24.5), (r1.x, r2.x));
            // Normalised, both bar edges are 255 high: 300 can't be met, 200 can, and the quality
            // is 255/255 = 1.0.
            Assert.False(Edge.CSFindEdgePair(img, 0, 1, Line, 300, true, out r1, 100, false, out r2));
            Assert.True(Edge.CSFindEdgePair(img, 0, 1, Line, 200, true, out r1, 200, false, out r2));
            Assert.Equal((9.5, 24.5, 1.0), (r1.x, r2.x, r1.quality));
            // 127.5 is the middle of the normalised 0 to 255 range.
            Assert.True(Edge.TSFindFirstEdge(img, 0, 1, Line, 127.5, false, out r));
            Assert.Equal(24.5, r.x);
            Assert.True(Edge.TSFindEdgePair(img, 0, 1, Line, 127.5, true, out r1, 127.5, false, out r2));
            Assert.Equal((9.5, 24.5), (r1.x, r2.x));

            // All edges, cut to the count found; an area searched top-down sees none.
            Assert.True(Edge.TFindAllEdges(img, 0, 1, Line, 125, true, 5, out Edge.TEdgeResult[] found));
            Assert.Equal(new[] { 9.5 }, found.Select(e => e.x));
            Assert.True(Edge.CFindAllEdges(img, 0, 1, Line, 30, false, 5, out found));
            Assert.Equal(new[] { 24.5 }, found.Select(e => e.x));
            Assert.True(Edge.TSFindAllEdges(img, 0, 1, Line, 100, true, 5, out found));
            Assert.Single(found);
            var down = new Image.TArea { X0 = 0, Y0 = 0, X1 = 0, Y1 = 10, X2 = 40, Y2 = 0 };
            // Every column is constant along y, so even threshold 1 finds nothing; the call still
            // returns true, with found left null.
            Assert.True(Edge.CSFindAllEdges(img, 0, 1, down, 1, true, 5, out found));
            Assert.Null(found);

            Host.Release(step);
            Host.Release(bar);
        }

        [Fact]
        public void ProjectionsAreReadBackWrittenAndSized()
        {
            // Pixel value is 5x + y, so column x averages 5x + 4.5 over rows 0 to 9.
            IntPtr ramp = Host.Image8(40, 10, 1, (p, x, y) => (byte)(5 * x + y));
            var img = new Image.IMG(ramp);
            Assert.True(Edge.GetProjectionEx(img, 0, 1, Line, out Edge.PROJECTIONEX proj));
            Assert.True(Edge.CopyDoubleBuffer(proj, out Edge.TDoubleProjection[] values));
            Assert.Equal(40, values.Length);
            // Column 3 averages the values 15 to 24 to 19.5, on the middle line y = 4.5.
            Assert.Equal((3.0, 4.5, 19.5), (values[3].x, values[3].y, values[3].val));
            Assert.True(Edge.CopyLongBuffer(proj, out Edge.TLongProjection[] longs));
            // The integer copy rounds column 39's mean of 199.5 to 200 and y of 4.5 to 5.
            Assert.Equal((39, 5, 200), (longs[39].x, longs[39].y, longs[39].val));

            Assert.True(Edge.GetNormProjectionEx(img, 0, 1, Line, out SharedEdgeProjection norm));
            Edge.CopyDoubleBuffer(norm, out values);
            // The smallest mean, 4.5 at column 0, becomes 0; the largest, 199.5 at column 39,
            // becomes 255.
            Assert.Equal((0.0, 255.0), (values[0].val, values[39].val));
            norm.Dispose();

            // With 2, the size reported is twice the 40 x 10 area.
            Assert.True(Edge.GetAreaSize(img, Line, 2, out int width, out int height));
            Assert.Equal((80, 20), (width, height));

            // Each pixel of the area gets its column's mean.
            var half = new Image.TArea { X0 = 0, Y0 = 2, X1 = 20, Y1 = 2, X2 = 0, Y2 = 6 };
            Assert.True(Edge.WriteProjection(img, 0, 1, half));
            byte[] pixels = Host.Plane8(ramp, 0);
            // half covers columns 0 to 19 and rows 2 to 5, and the plane index is 40y + x. Column
            // 3 holds 17 to 20 there, mean 18.5, written as 19 at 123 and 203. Column 1 gives 9 at
            // 81 and column 19 gives 99 at 99. Indices 1 (row 0), 243 (row 6) and 100 (column 20)
            // keep 5, 21 and 102.
            Assert.Equal(new byte[] { 5, 9, 19, 19, 21, 99, 102 }, new[] { 1, 81, 123, 203, 243, 99, 100 }.Select(i => pixels[i]));

            Edge.ReleaseProjection(proj);
            Host.Release(ramp);
        }

        [Fact]
        public void ProjectionIsFilteredDerivedNormalisedAndCrossesZero()
        {
            IntPtr step = Columns(x => x < 20 ? 50 : 200);
            Edge.GetProjectionEx(new Image.IMG(step), 0, 1, Line, out Edge.PROJECTIONEX proj);

            // The kernel's every element counts: {1, 2, 1} smooths the step evenly.
            Assert.True(Edge.Filter(proj, new[] { 1, 2, 1 }, out Edge.PROJECTIONEX smooth));
            Edge.CopyDoubleBuffer(smooth, out Edge.TDoubleProjection[] values);
            // Dividing by the kernel sum 4: column 19 is (50 + 100 + 200) / 4 = 87.5 and column 20
            // is (50 + 400 + 200) / 4 = 162.5, while columns 18 and 21 stay at the flat levels.
            Assert.Equal((50.0, 87.5, 162.5, 200.0), (values[18].val, values[19].val, values[20].val, values[21].val));
#pragma warning disable CS0618
            // The obsolete overload with the extra 99 must give exactly the same values.
            Assert.True(Edge.Filter(proj, new[] { 1, 2, 1 }, 99, out Edge.PROJECTIONEX same));
#pragma warning restore CS0618
            Edge.CopyDoubleBuffer(same, out Edge.TDoubleProjection[] again);
            Assert.Equal(values, again);

            // The second difference crosses zero once, falling, where the step is.
            Assert.True(Edge.Filter(proj, new[] { 1, -2, 1 }, out SharedEdgeProjection laplace));
            // Column 19 gives 50 - 100 + 200 = 150 and column 20 gives 50 - 400 + 200 = -150, so
            // the sign changes at 19.5.
            Assert.True(Edge.ZeroCrossings(laplace, 10, out SharedEdgeResults crossings));
            Assert.Equal(1, Edge.EdgeResultsCount(crossings));
            Assert.True(Edge.EdgeResult(crossings, 0, out double x, out double y, out double q));
            Assert.Equal((19.5, 4.5, -1.0), (x, y, q));
            Assert.False(Edge.EdgeResult(crossings, 1, out x, out y, out q));

            // The slope at columns 19 and 20 is (200 - 50) / 2 = 75, and 0 on the flat ends;
            // Normalize maps 0 to 0 and 75 to 255.
            Assert.True(Edge.Derivation(proj, out Edge.PROJECTIONEX slope));
            Assert.True(Edge.Normalize(slope, out SharedEdgeProjection unit));
            Edge.CopyDoubleBuffer(slope, out values);
            Edge.CopyDoubleBuffer(unit, out again);
            Assert.Equal((0.0, 75.0, 75.0, 0.0, 255.0), (values[0].val, values[19].val, values[20].val, again[0].val, again[19].val));

            foreach (var p in new[] { proj, smooth, same, slope })
                Edge.ReleaseProjection(p);
            laplace.Dispose();
            unit.Dispose();
            crossings.Dispose();
            Host.Release(step);
        }

        [Fact]
        public void ResultSetsAreThresholdedAppendedAndSorted()
        {
            // Up by 100 at 9.5, down by 150 at 19.5, up by 60 at 29.5.
            IntPtr steps = Columns(x => x < 10 ? 50 : x < 20 ? 150 : x < 30 ? 0 : 60);
            var img = new Image.IMG(steps);
            // All three heights pass 20, giving qualities 100/255, -150/255 and 60/255 in position
            // order.
            Assert.True(Edge.OSFindAllEdges(img, 0, 1, Line, 20, Edge.TPolarity.POLARITY_DONT_CARE, out SharedEdgeResults all));
            Assert.Equal(new[] { 9.5, 19.5, 29.5 }, Xs(all));
            // Signed quality, largest first: 0.39, 0.24, -0.59. By magnitude: 0.59, 0.39, 0.24. By
            // distance from (40, 4.5): 10.5, 20.5, 30.5.
            Assert.True(Edge.SortResultsByQuality(all));
            Assert.Equal(new[] { 9.5, 29.5, 19.5 }, Xs(all));
            Assert.True(Edge.SortResultsByAbsQuality(all));
            Assert.Equal(new[] { 19.5, 9.5, 29.5 }, Xs(all));
            Assert.True(Edge.SortResultsByPosition(all, 40, 4.5));
            Assert.Equal(new[] { 29.5, 19.5, 9.5 }, Xs(all));

            // Of 0.39, -0.59 and 0.24, only 0.39 lies within 0.3 to 1.0; appending the falling
            // search then adds 19.5 behind it.
            Assert.True(Edge.ThresholdResults(all, 0.3, 1.0, out SharedEdgeResults strong));
            Assert.Equal(new[] { 9.5 }, Xs(strong));
            Assert.True(Edge.OSFindAllEdges(img, 0, 1, Line, 20, Edge.TPolarity.POLARITY_NEGATIVE, out Edge.EDGERESULTS falling));
            Assert.True(Edge.AppendResults(strong, falling, out SharedEdgeResults both));
            Assert.Equal(new[] { 9.5, 19.5 }, Xs(both));
            Assert.True(Edge.OSFindBestEdge(img, 0, 1, Line, Edge.TPolarity.POLARITY_DONT_CARE, out Edge.TEdgeResult best));
            // The best edge is the one of largest magnitude, and it keeps its negative sign.
            Assert.Equal((19.5, -150 / 255.0), (best.x, best.quality));

            // A raw handle shared once, the wrapper taking over that reference.
            Assert.True(Edge.IsEdgeResults(falling));
            // Sharing raises the count to 2, disposing the wrapper takes it back to 1, and the
            // last release brings it to 0.
            Assert.Equal(2, Edge.ShareEdgeResults(falling));
            new SharedEdgeResults(falling, false).Dispose();
            Assert.Equal(0, Edge.ReleaseEdgeResults(falling));

            all.Dispose();
            strong.Dispose();
            both.Dispose();
            Host.Release(steps);
        }

        [Fact]
        public void WrappersOwnChecks()
        {
            IntPtr flat = Columns(x => 80);
            var img = new Image.IMG(flat);
            // No edges asked for: the buffer has no first slot.
            Assert.Throws<IndexOutOfRangeException>(() => Edge.TFindAllEdges(img, 0, 1, Line, 50, true, 0, out _));
            // A search that succeeds without edges leaves null.
            Assert.True(Edge.TFindAllEdges(img, 0, 1, Line, 50, true, 3, out Edge.TEdgeResult[] found));
            Assert.Null(found);

            // An area off the image: the shared projection is null, the raw one wraps a zero handle.
            var off = new Image.TArea { X0 = 30, Y0 = 0, X1 = 50, Y1 = 0, X2 = 30, Y2 = 10 };
            Assert.False(Edge.GetNormProjectionEx(img, 0, 1, off, out SharedEdgeProjection none));
            Assert.Null(none);
            // The out value still wraps a handle that IsProjection can be asked about.
            Assert.False(Edge.GetProjectionEx(img, 0, 1, off, out Edge.PROJECTIONEX zero));
            Assert.False(Edge.IsProjection(zero));

            // The SharedObj overloads don't compile; reached anyway they refuse a live wrapper.
            Edge.GetProjectionEx(img, 0, 1, Line, out Edge.PROJECTIONEX proj);
            // Sharing to 2 lets the wrapper own one reference while proj keeps the other.
            Assert.Equal(2, Edge.ShareProjection(proj));
            var shared = new SharedEdgeProjection(proj, false);
            foreach (string name in new[] { "ShareProjection", "ReleaseProjection", "ShareEdgeResults", "ReleaseEdgeResults" })
            {
                // Each overload is marked obsolete as an error. Through reflection, null gives 0,
                // and the InvalidOperationException arrives wrapped in a
                // TargetInvocationException.
                MethodInfo guard = typeof(Edge).GetMethod(name, new[] { typeof(SharedObj) });
                Assert.True(guard.GetCustomAttribute<ObsoleteAttribute>().IsError);
                Assert.Equal(0, guard.Invoke(null, new object[] { null }));
                var e = Assert.Throws<TargetInvocationException>(() => guard.Invoke(null, new object[] { shared }));
                Assert.IsType<InvalidOperationException>(e.InnerException);
            }
            shared.Dispose();
            // The wrapper's Dispose dropped its reference, so this release reaches 0.
            Assert.Equal(0, Edge.ReleaseProjection(proj));
            Host.Release(flat);
        }
    }
}
