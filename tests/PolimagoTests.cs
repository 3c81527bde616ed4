/*
 * Writes classifiers, search classifiers and test results as text files into a temporary
 * directory, opens them through Polimago, and checks what they report and compute on drawn 8-bit
 * images. The weights are chosen so each score can be worked by hand: an output comes out as the
 * weighted sum of the window's pixels plus the bias, as the traced values below bear out. Most
 * opened objects live in using wrappers, while images from Host are released at the end of each
 * test. Saved copies are reopened to show that labels, parameters and statistics survive saving.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Ixvevio.Tests
{
    public class PolimagoTests : IDisposable
    {
        /// <summary>
        /// A fresh directory name per instance; xUnit creates an instance for each test, so each
        /// test writes into its own directory, which Dispose deletes with its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pm-" + Guid.NewGuid().ToString("N"));

        public PolimagoTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Writes the lines as a file in that directory and returns its full path.
        /// </summary>
        private string Write(string name, params string[] lines)
        {
            string file = Path.Combine(dir, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>
        /// Row j is outer and column i inner, so weight(i, j) lands at index j * size + i, and the
        /// bias comes last; the round-trip format in the invariant culture keeps each double exact
        /// and written with a dot.
        /// </summary>
        private static string Row(Func<int, int, double> weight, int size, double bias = 0)
        {
            var w = from j in Enumerable.Range(0, size) from i in Enumerable.Range(0, size) select weight(i, j);
            return string.Join(" ", w.Append(bias).Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        // 5 x 5 window; "senkrecht ↕" scores the centre column against the centre row, "waagerecht" the reverse.
        private string Classifier()
        {
            // Borders of 2 on each side give 2 + 1 + 2 = 5 pixels a side, hence 25 weights per
            // output; the centre pixel gets 1 - 1 = 0 in both rows.
            return Write("bars.clf", "PMCLF 1", "usage 0x55550003", "featuremap 0 1 1 2 2 2 2 sa 0 1 5 5 0.25 -0.5",
                "lambda 0.125", "offset 0.5", "outputs 2 25",
                "label senkrecht ↕", Row((i, j) => (i == 2 ? 1 : 0) - (j == 2 ? 1 : 0), 5),
                "label waagerecht", Row((i, j) => (j == 2 ? 1 : 0) - (i == 2 ? 1 : 0), 5));
        }

        // 7 x 7 window: +1 on the centre 3 x 3, the rest so that the weights sum to zero.
        private string SearchClassifier()
        {
            // Borders of 3 give 7 pixels a side; nine weights of 1 and forty of -9/40 sum to 9 - 9
            // = 0, so any uniform window scores 0.
            return Write("blob.sclf", "PMSEARCH 1", "usage 0x55550002", "featuremap 0 1 1 3 3 3 3 - 0 1 0 0 0 0",
                "lambda 0.1", "offset 0", "invariance 1 4 0.5 2 -0.5 0.5", "search 7 3 1 2 1", "outputs 1 49",
                Row((i, j) => Math.Abs(i - 3) <= 1 && Math.Abs(j - 3) <= 1 ? 1 : -9.0 / 40, 7));
        }

        // A vertical bar at x = 5 and a horizontal bar at y = 5 from x = 11 on.
        private static Image.IMG Bars()
        {
            // Both bars are 255 on a background of 0.
            return new Image.IMG(Host.Image8(20, 10, 1, (p, x, y) => (byte)(x == 5 || (y == 5 && x > 10) ? 255 : 0)));
        }

        // A bright 3 x 3 square centred on (23, 17).
        private static Image.IMG Blob()
        {
            // The background is 20 in a 40 x 30 image.
            return new Image.IMG(Host.Image8(40, 30, 1, (p, x, y) => (byte)(Math.Abs(x - 23) <= 1 && Math.Abs(y - 17) <= 1 ? 200 : 20)));
        }

        [Fact]
        public void AClassifierOpensAndSavesWithItsClassesAndParameters()
        {
            using SharedPolimagoClf clf = Polimago.OpenClf(Classifier());
            // A classification classifier: two classes and no vector output.
            Assert.Equal((2, 0), (clf.NumClasses, clf.OutputDimension));
            Assert.Equal("senkrecht ↕", clf.GetClassLabel(0));
            Assert.Equal("waagerecht", clf.GetClassLabel(1));
            Polimago.TTrainParams p = clf.TrainParams;
            Assert.Equal(Polimago.TClassifierUsage.UseClassifyOneVersusAll, p.Usage);
            Assert.Equal((0.125, 0.5), (p.Lambda, p.Offset));
            Polimago.TFeatureMap m = p.FeatureMap;
            // The values follow the featuremap line written in the file.
            Assert.Equal((true, 1, 2, 2, 2, 2, "sa", 1, 5, 5, 0.25, -0.5),
                (m.Interpolate, m.NumImgPlanes, m.FWL, m.FWT, m.FWR, m.FWB, m.Code, m.FeatureResolution, m.RetinaW, m.RetinaH, m.CorrectX, m.CorrectY));

            // Saved through the wide entry point, opened through the narrow one: the same file.
            string copy = Path.Combine(dir, "Kopie-ü↔.clf");
            Assert.True(clf.Save(copy));
            using SharedPolimagoClf again = Polimago.OpenClf(copy);
            Assert.Equal(clf.GetClassLabel(0), again.GetClassLabel(0));
            Assert.Equal(p.FeatureMap.Code, again.TrainParams.FeatureMap.Code);
            Image.IMG img = Bars();
            // At (15, 5) the window spans x 13 to 17, and the bar fills its centre row; only the
            // bar pixel lies in its centre column, so the four off-centre row pixels score 4 x 255
            // = 1020.
            Assert.True(again.Classify(img, 15, 5, out string label, out double confidence));
            Assert.Equal(("waagerecht", 1020.0), (label, confidence));
            Host.Release(img);
        }

        [Fact]
        public void AWrittenClassifierTellsTwoDrawnPatternsApart()
        {
            using SharedPolimagoClf clf = Polimago.OpenClf(Classifier());
            Image.IMG img = Bars();
            // At (5, 5) the window spans x 3 to 7 and y 3 to 7; the vertical bar fills the centre
            // column and the horizontal bar starts only past x = 10, so the four off-centre column
            // pixels give +1020 for one class and -1020 for the other.
            Assert.True(clf.Classify(img, 5, 5, out string label, out double confidence, out double[] confidences));
            Assert.Equal(("senkrecht ↕", 1020.0), (label, confidence));
            Assert.Equal(new[] { 1020.0, -1020.0 }, confidences);
            Assert.True(clf.Classify(img, 15, 5, out label, out confidence));
            Assert.Equal(("waagerecht", 1020.0), (label, confidence));
            Host.Release(img);
        }

        [Fact]
        public void ARegressionClassifierPredictsAVectorAtAPosition()
        {
            // Output 0: the window's mean; output 1: its slope along x.
            string file = Write("ramp.clf", "PMCLF 1", "usage 0x55550002", "featuremap 0 0 0 2 2 2 2 - 0 1 0 0 0 0",
                "lambda 1", "offset 0", "outputs 2 25", Row((i, j) => 1.0 / 25, 5), Row((i, j) => i - 2, 5, 1));
            using SharedPolimagoClf clf = Polimago.OpenClf(file);
            // A regression classifier: no classes, two outputs.
            Assert.Equal((0, 2), (clf.NumClasses, clf.OutputDimension));
            Image.IMG img = new Image.IMG(Host.Image8(20, 10, 1, (p, x, y) => (byte)(10 * x)));
            Assert.True(clf.PredictVector(img, 7, 4, out double[] v));
            // Pixels are 10 x; the window at x 5 to 9 has the mean 70.
            Assert.Equal(70, v[0], 9);
            // Per row: 10 x ((-2) x 5 + (-1) x 6 + 0 + 1 x 8 + 2 x 9) = 100; five rows give 500,
            // and the bias adds 1.
            Assert.Equal(501, v[1], 9);
            Host.Release(img);
        }

        [Fact]
        public void ASearchFindsADrawnPatternAtItsPosition()
        {
            using SharedPolimagoSearchClf sclf = Polimago.OpenSearchClf(SearchClassifier());
            Image.IMG img = Blob();
            // x from 4 to 36 in steps of 4 gives 9 positions and y from 4 to 26 gives 6, hence 54
            // evaluations; one grid point yields a result.
            Assert.Equal(1, sclf.GridSearch(img, 4, 4, 36, 26, 4, 100, 5, 10, out Polimago.TSearchResult[] results, out int calls));
            Assert.Equal(9 * 6, calls);
            sclf.GetXY(results[0], out double x, out double y);
            // The result sits on the grid point next to the blob's centre.
            Assert.Equal((24.0, 16.0), (x, y));

            Polimago.TSearchResult r = results[0];
            Assert.True(sclf.Inspect(img, ref r, out int depth));
            sclf.GetXY(r, out x, out y);
            // Inspect moves the result onto the blob's centre in three stages; centred, the window
            // sums 9 x 200 - 40 x 20 x 9/40 = 1800 - 180 = 1620.
            Assert.Equal((3, 23.0, 17.0, 1620.0), (depth, x, y, r.Quality));

            r = results[0];
            Assert.True(sclf.InspectD(img, ref r, out depth, out Polimago.TSearchResult[] stages));
            // One result per stage: the first keeps the grid result's quality, the last ends at
            // the refined one.
            Assert.Equal(3, stages.Length);
            Assert.Equal(results[0].Quality, stages[0].Quality);
            Assert.Equal(r.Quality, stages[2].Quality);

            // With 5000 in place of 100 no result remains, and the array comes back null rather
            // than empty.
            Assert.Equal(0, sclf.GridSearch(img, 4, 4, 36, 26, 4, 5000, 5, 10, out results, out calls));
            Assert.Null(results);
            Host.Release(img);
        }

        [Fact]
        public void ASearchClassifierOpensAndSavesWithItsParameters()
        {
            using SharedPolimagoSearchClf sclf = Polimago.OpenSearchClf(SearchClassifier());
            string copy = Path.Combine(dir, "Kopie.sclf");
            Assert.True(sclf.Save(copy));
            using SharedPolimagoSearchClf again = Polimago.OpenSearchClf(copy);
            // The parameters read back from the saved copy follow the lines of the written file.
            again.GetTrainingParams(out Polimago.TTrainParams p, out Polimago.TTrainSearchParams s);
            Assert.Equal((Polimago.TClassifierUsage.UseRegression, 0.1, 3, 3), (p.Usage, p.Lambda, p.FeatureMap.FWL, p.FeatureMap.FWB));
            Polimago.TInvarianceParams inv = s.InvarianceParams;
            Assert.Equal((Polimago.TInvarianceType.Translations, 4.0, 0.5, 2.0, -0.5, 0.5),
                (inv.InvarianceType, inv.XYRadius, inv.MinScaleMinL, inv.MaxScaleMaxL, inv.MinAngle, inv.MaxAngle));
            Assert.Equal((7, 3, 1, 2, 1), (s.SampleSize, s.NumClfs, s.Resolution12, s.ResolutionRest, s.NegaSense));
            Assert.Equal(0.1, again.TrainParams.Lambda);

            Image.IMG img = Blob();
            again.GridSearch(img, 4, 4, 36, 26, 4, 100, 5, 10, out Polimago.TSearchResult[] results, out int calls);
            again.GetXY(results[0], out double x, out double y);
            // The reopened copy finds the blob at the same grid point.
            Assert.Equal((24.0, 16.0), (x, y));
            Host.Release(img);
        }

        [Fact]
        public void SpecificationsAndResultsGiveTransformationsAndImages()
        {
            using SharedPolimagoSearchClf sclf = Polimago.OpenSearchClf(SearchClassifier());
            var g = new Polimago.TGeometrySpec { X = 5, Y = 6, Spec = Polimago.TGroupSpec.XYScaleAngle };
            g.ScaleAngle.Scale = 2;
            g.ScaleAngle.Angle = Math.PI / 2;
            sclf.InterpretSpecification(g, out double[] t);
            Assert.Equal(16, t.Length);
            // x and y come first, then scale times rotation: 2 cos 90° = 0, -2 sin 90° = -2, 2 sin
            // 90° = 2 and 2 cos 90° = 0; rounding absorbs cos(pi/2) not being exactly 0 in
            // doubles.
            Assert.Equal(new[] { 5.0, 6, 0, -2, 2, 0 }, t.Take(6).Select(v => Math.Round(v, 12)));
            var result = new Polimago.TSearchResult { G = new Polimago.TTransformation { Values = t } };
            // GetScaleAngle, GetMatrix and GetXY take these values apart again.
            sclf.GetScaleAngle(result, out double scale, out double angle);
            Assert.Equal(2.0, scale, 12);
            Assert.Equal(Math.PI / 2, angle, 12);
            sclf.GetMatrix(result, out Image.TMatrix m);
            Assert.Equal((-2.0, 2.0), (m.A12, m.A21));
            sclf.GetXY(result, out double x, out double y);
            Assert.Equal((5.0, 6.0), (x, y));

            g = new Polimago.TGeometrySpec { X = 23, Y = 17, Spec = Polimago.TGroupSpec.XYMatrix };
            g.Transformation.A11 = g.Transformation.A22 = 1;
            // The identity matrix at the blob's centre.
            sclf.InterpretSpecification(g, out double[] unit);
            g.Spec = Polimago.TGroupSpec.XYScale;
            g.Scale = 2;
            sclf.InterpretSpecification(g, out double[] doubled);
            Image.IMG img = Blob();
            Assert.True(sclf.SearchResultToImage(img, new Polimago.TTransformation { Values = unit }, out SharedImg window));
            byte[] px = Host.Plane8(window.Handle, 0);
            // The window has the classifier's 7 x 7 size; row 3 from column 1 is y = 17, x = 21 to
            // 25: background, the three blob pixels, background.
            Assert.Equal((7, 7), (Host.ImageWidth(window.Handle), Host.ImageHeight(window.Handle)));
            Assert.Equal(new byte[] { 20, 200, 200, 200, 20 }, px.Skip(3 * 7 + 1).Take(5));
            Assert.True(sclf.SearchResultToImage(img, new Polimago.TTransformation { Values = doubled }, out Image.IMG wide));
            // Scale 2 samples every second pixel: row 3, columns 2 to 4, reads x = 21, 23 and 25.
            Assert.Equal(new byte[] { 20, 200, 20 }, Host.Plane8(wide, 0).Skip(3 * 7 + 2).Take(3));
            // The SharedImg result is disposed and the plain image released.
            window.Dispose();
            Host.Release(wide);
            Host.Release(img);
        }

        [Fact]
        public void TestResultsOpenSaveAndGiveTheirStatistics()
        {
            // Each example line holds the true class, then one confidence per class; the predicted
            // class has the largest, so the third example, class 1 with 0.6 for class 0, is the
            // only error, 1 of 3.
            string file = Write("classes.pmt", "PMTEST 1", "usage 0x55550001", "featuremap 0 1 1 2 2 2 2 - 0 1 0 0 0 0",
                "lambda 1", "offset 0", "outputs 2 3", "label a", "label b", "0 0.9 0.1", "1 0.2 0.8", "1 0.6 0.4");
            using SharedPolimagoTestResult classes = Polimago.OpenTestResult(file);
            string copy = Path.Combine(dir, "Kopie.pmt");
            Assert.True(classes.Save(copy));
            // The original and its reopened copy must give the same results.
            foreach (var r in new[] { classes, Polimago.OpenTestResult(copy) })
            {
                Assert.Equal((3, 2, 0, 1), (r.NumExamples, r.NumClasses, r.OutputDimension, r.NumErrors));
                Assert.Equal(1.0 / 3, r.ErrorRate, 12);
                Assert.Equal("b", r.GetClassLabel(1));
                Assert.Equal(new[] { 0, 1, 1 }, Enumerable.Range(0, 3).Select(r.GetTrueClassIndex));
                Assert.Equal(new[] { 0, 1, 0 }, Enumerable.Range(0, 3).Select(r.GetPredictedClass));
                // Each confidence is the entry of the predicted class.
                Assert.Equal(new[] { 0.9, 0.8, 0.6 }, Enumerable.Range(0, 3).Select(r.GetConfidence));
                Assert.Equal(0.4, r.GetConfidenceDistribution(2, 1));
                Assert.Equal(Polimago.TClassifierUsage.UseClassifyOneVersusOne, r.TrainParams.Usage);
            }

            // Each example line holds two targets, then two predictions.
            file = Write("values.pmt", "PMTEST 1", "usage 0x55550002", "featuremap 0 1 1 2 2 2 2 - 0 1 0 0 0 0",
                "lambda 1", "offset 0", "outputs 2 2", "1 2 1.5 2", "0 0 0 1");
            using SharedPolimagoTestResult values = Polimago.OpenTestResult(file);
            Assert.Equal((2, 0, 2, 0), (values.NumExamples, values.NumClasses, values.OutputDimension, values.NumErrors));
            Assert.Equal((2.0, 2.0, 0.0, 1.0), (values.GetTargetValue(0, 1), values.GetNumericalPrediction(0, 1), values.GetTargetValue(1, 0), values.GetNumericalPrediction(1, 1)));
            // Example 0: (0.5^2 + 0^2) / 2 = 0.125; example 1: (0^2 + 1^2) / 2 = 0.5; the total is
            // their mean, 0.3125.
            Assert.Equal((0.125, 0.5, 0.3125), (values.GetExampleMeanSquareError(0), values.GetExampleMeanSquareError(1), values.TotalMeanSquareError));
            // A regression result gives a confidence of 0.
            Assert.Equal(0, values.GetConfidence(0));
            // A missing file opens as null instead of throwing.
            Assert.Null(Polimago.OpenTestResult(Path.Combine(dir, "missing.pmt")));
        }

        [Fact]
        public void GranularityFollowsThePreprocessingCode()
        {
            // Each p in these codes doubles the granularity: none gives 1, one gives 2, two give
            // 4.
            Assert.Equal(new[] { 1, 2, 4 }, new[] { "", "ps", "pa+p" }.Select(Polimago.Granularity));
            // An unknown letter and sixteen steps both give a negative value.
            Assert.True(Polimago.Granularity("x") < 0);
            Assert.True(Polimago.Granularity("pppppppppppppppp") < 0);

            // A "p" step takes every second pixel: a 5 x 5 window from 9 x 9 pixels.
            string file = Write("step.clf", "PMCLF 1", "usage 0x55550002", "featuremap 0 0 1 4 4 4 4 p 0 1 0 0 0 0",
                "lambda 1", "offset 0", "outputs 1 25", Row((i, j) => i == 4 && j == 4 ? 1 : 0, 5));
            using SharedPolimagoClf clf = Polimago.OpenClf(file);
            Image.IMG img = new Image.IMG(Host.Image8(20, 10, 1, (p, x, y) => (byte)(x + 10 * y)));
            // Centred on (6, 4), the 9 x 9 pixels run over x 2 to 10 and y 0 to 8; sample (4, 4)
            // is pixel (10, 8), worth 10 + 10 x 8 = 90.
            Assert.True(clf.PredictVector(img, 6, 4, out double[] v));
            Assert.Equal(10 + 80, v[0]);
            Host.Release(img);
        }

        [Fact]
        public void ErrorMessagesDescribeTheTrainingErrors()
        {
            Assert.Contains("holdout", Polimago.GetErrorMessage(Polimago.TPolimagoTrainingError.HoldoutTooSmall));
            Assert.Equal("General error.", Polimago.GetErrorMessage(Polimago.TPolimagoTrainingError.GeneralError));
            // A code outside the enum still gets a message.
            Assert.Equal("Unknown error code.", Polimago.GetErrorMessage((Polimago.TPolimagoTrainingError)(-99)));
        }

        [Fact]
        public void FailuresGiveNullOrFalse()
        {
            Assert.Null(Polimago.OpenClf(Path.Combine(dir, "missing.clf")));
            Assert.Null(Polimago.OpenSearchClf(Path.Combine(dir, "missing.sclf")));
            // A file whose output line and weight row don't match its 5 x 5 window opens as null.
            Assert.Null(Polimago.OpenClf(Write("short.clf", "PMCLF 1", "usage 0x55550002", "featuremap 0 0 1 2 2 2 2 - 0 1 0 0 0 0",
                "lambda 1", "offset 0", "outputs 1 24", Row((i, j) => 1, 4))));

            using SharedPolimagoClf clf = Polimago.OpenClf(Classifier());
            Image.IMG img = Bars();
            // At x = 1 the 5 x 5 window would reach x = -1, outside the image, so Classify fails
            // and leaves its outputs null.
            Assert.False(clf.Classify(img, 1, 5, out string label, out double confidence, out double[] confidences));
            Assert.Null(label);
            Assert.Null(confidences);
            // This classifier has an output dimension of 0, so PredictVector fails and returns
            // null.
            Assert.False(clf.PredictVector(img, 5, 5, out double[] v));
            Assert.Null(v);
            Host.Release(img);
        }
    }
}
