/*
 * Drives the typed reader API end to end on codes that BarcodeTests draws into 8-bit native
 * images. A ReaderConfig collects one configuration object per symbology plus global settings.
 * Reader.Execute reads one ImagePlane with it and returns a typed ReadResult or the shared
 * ReadResult.None. ImagePlane.FromHandle adds no reference, so each test releases every image it
 * created exactly once. Settings are checked by saving to a temporary file and loading it into a
 * fresh config.
 */
using System;
using System.IO;
using Evtetix.Ixvevio;
using Evtetix.Ixvevio.Barcode;
using Evtetix.Ixvevio.Barcode.Configuration;
using Xunit;

namespace Ixvevio.Tests
{
    /// <summary>
    /// Evtetix.Ixvevio.Barcode: the reader configuration, Reader.Execute and teaching on drawn codes.
    /// </summary>
    public class BarcodeReaderTests
    {
        [Fact]
        public void ExecuteReadsADrawnEan13AsATypedResult()
        {
            // DrawEan13 appends the check digit, so digits holds the 13 characters that Text and
            // CharactersRead are compared with.
            IntPtr img = BarcodeTests.DrawEan13("400638133393", out string digits);
            using (var config = new ReaderConfig(ReaderInitialization.ReadAll))
            {
                // ReadAll yields 26 keys and none of them is a grading key, so this read carries
                // no grading info.
                Assert.Equal(26, config.Count); // every symbology on, no grading
                Assert.DoesNotContain(config.Keys, k => k.IsGrading());
                ReadResult result = Reader.Execute(config, ImagePlane.FromHandle(img, 0));
                Assert.IsType<ReadResult1D>(result);
                Assert.Equal(digits, result.Text);
                Assert.Equal(Symbology.Ean13, result.Type);
                Assert.Equal(DecodeResult.Success, result.Result);
                Assert.Equal("EAN-13", result.CodeName);
                Assert.True(result.Success);
                Assert.Equal(13, result.CharactersRead);
                Point2Dd[] location = result.Location; // a line code: top left and bottom right
                Assert.Equal(2, location.Length);
                // The bars start at x 33, and 95 modules of 3 pixels end at 33 + 285 = 318, so
                // both ends are checked with a few pixels of slack.
                Assert.InRange(location[0].X, 30, 36);
                Assert.InRange(location[1].X, 33 + 285 - 4, 33 + 285);

                // An area left of the code holds nothing.
                Assert.Same(ReadResult.None, Reader.Execute(config, ImagePlane.FromHandle(img, 0), new Rect(0, 0, 30, 99)));
                // ReadResult.None is one shared object, which is why every failed read here is
                // checked with Assert.Same rather than by content.
                Assert.Equal("INVALID_BARCODE_HANDLE", ReadResult.None.CodeName);
            }

            // Nothing on: nothing read; the symbology added reads, removed reads nothing again.
            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                // ReadNone starts with no keys, so Execute finds nothing even on a readable code.
                Assert.Empty(config.Keys);
                Assert.Same(ReadResult.None, Reader.Execute(config, ImagePlane.FromHandle(img, 0)));
                config.Add(Symbology.Ean13);
                Assert.Equal(digits, Reader.Execute(config, ImagePlane.FromHandle(img, 0)).Text);
                // Remove returns true because the key was present, and the config is then back to
                // reading nothing.
                Assert.True(config.Remove(Symbology.Ean13));
                Assert.Same(ReadResult.None, Reader.Execute(config, ImagePlane.FromHandle(img, 0)));
            }
            Host.Release(img);

            // An all-black 64x32 plane holds no code, so even with every symbology on the result
            // is None.
            IntPtr empty = Host.Image8(64, 32, 1, (p, x, y) => 0);
            using (var config = new ReaderConfig(ReaderInitialization.ReadAll))
                Assert.Same(ReadResult.None, Reader.Execute(config, ImagePlane.FromHandle(empty, 0)));
            Host.Release(empty);

            // Horizontal bars are read in every direction but not with the fence readout.
            IntPtr turned = BarcodeTests.DrawEan13("400638133393", out _, turned: true);
            using (var config = new ReaderConfig(ReaderInitialization.ReadAll))
            {
                Assert.Equal(digits, Reader.Execute(config, ImagePlane.FromHandle(turned, 0)).Text);
                // ReadoutMode is changed on the live config, and the next Execute uses it without
                // rebuilding anything.
                config.ReadoutMode = Readout.Fence;
                Assert.Same(ReadResult.None, Reader.Execute(config, ImagePlane.FromHandle(turned, 0)));
            }
            Host.Release(turned);
        }

        [Fact]
        public void SettingsWrittenThroughConfigurationObjectsComeBackFromTheRuntime()
        {
            // A fresh name on every run keeps repeated or parallel runs from reading each other's
            // files.
            string file = Path.Combine(Path.GetTempPath(), "bcreader_" + Guid.NewGuid().ToString("N") + ".cfg");
            Pdf417Levels levels;
            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                var code128 = new Code128();
                Assert.Equal(50, code128.MaxDigits); // the runtime's default
                // MaxDigits is lowered before MinDigits is set, because MinDigits is checked
                // against the current MaxDigits.
                code128.MaxDigits = 20;
                code128.MinDigits = 3;
                code128.Inverse = true;
                config.Add(code128);
                // The indexer adds a symbology together with its configuration object, as Add
                // does.
                config[Symbology.DataMatrix] = new DataMatrix { DottedContrast = 40 };
                // Removed and added again, a symbology reads with the levels it had.
                var pdf = new Pdf417();
                // The levels are captured before the remove and re-add, so they can also be
                // compared after the reload.
                levels = pdf.Levels;
                config.Add(pdf);
                config.Remove(Symbology.Pdf417);
                Assert.Equal(levels, pdf.Levels);
                config.Add(pdf);
                config.TimeLimit = TimeSpan.FromMilliseconds(1500);
                config.CheckCodePosition = false;
                config.ReadoutStripeDistance = 7;
                // Save writes every key and global setting and records the path, which FileName
                // then returns.
                config.Save(file);
                Assert.Equal(file, config.FileName);
            }
            using (var loaded = new ReaderConfig(file))
            {
                // The keys come back as Code128, Pdf417, DataMatrix, which is not the order they
                // were added in, and they are checked in exactly this order.
                Assert.Equal(new[] { Symbology.Code128, Symbology.Pdf417, Symbology.DataMatrix }, loaded.Keys);
                Assert.Equal(levels, loaded.Configuration<Pdf417>().Levels);
                Code128 code128 = loaded.Configuration<Code128>();
                Assert.Equal((3, 20, true), (code128.MinDigits, code128.MaxDigits, code128.Inverse));
                Assert.Equal(40, loaded.Configuration<DataMatrix>().DottedContrast);
                // 1500 ms lies inside the 0 to 32767 ms range that TimeLimit accepts.
                Assert.Equal(TimeSpan.FromMilliseconds(1500), loaded.TimeLimit);
                Assert.Equal(7, loaded.ReadoutStripeDistance);
                Assert.False(loaded.CheckCodePosition);

                // Setting null through the indexer removes a symbology; the change reaches the file.
                loaded[Symbology.DataMatrix] = null;
                loaded.Save(file);
            }
            using (var loaded = new ReaderConfig(file))
                Assert.Equal(new[] { Symbology.Code128, Symbology.Pdf417 }, loaded.Keys);
            File.Delete(file);
        }

        [Fact]
        public void GradingResultsComeWithTheirReader()
        {
            IntPtr ean = BarcodeTests.DrawEan13("123456789012", out _);
            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                config.Add(Symbology.Ean13);
                // BarcodeGrading is the 1D grading key, and next to Ean13 it makes the result
                // carry a GradeResult1D.
                config.Add(Symbology.BarcodeGrading);
                ReadResult result = Reader.Execute(config, ImagePlane.FromHandle(ean, 0));
                var grade = Assert.IsType<GradeResult1D>(result.GetGradingInfo());
                Assert.Equal(GradeResult1DInfo.Ok, grade.ResultInfo);
                Assert.Equal(4.0, grade.GradeOverall);
                // Bars at grey 20 on a background of 220 give (220 - 20) * 100 / 255 = 78.4 %,
                // compared to one decimal place.
                Assert.Equal((220 - 20) * 100.0 / 255, grade.SymbolContrast, 1);
                Assert.Equal(10, grade.ScanLinesUsed);
                Assert.Equal(10, grade.DecodedScanLines);
            }
            Host.Release(ean);

            IntPtr dm = BarcodeTests.DrawDataMatrix(6);
            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                config.Add(Symbology.DataMatrix);
                // Without a grading key, GetGradingInfo returns null even when the read succeeds.
                Assert.Null(Reader.Execute(config, ImagePlane.FromHandle(dm, 0)).GetGradingInfo());
                config.Add(Symbology.DataMatrixGrading);
                ReadResult result = Reader.Execute(config, ImagePlane.FromHandle(dm, 0));
                Assert.Equal("123456", result.Text);
                // A 2D code reports four corner points, whereas the EAN-13 above gave two.
                Assert.Equal(4, result.Location.Length);
                var grade = Assert.IsType<GradeResultDataMatrix>(result.GetGradingInfo());
                // Light 240 and dark 10 give 230 * 100 / 255 = 90.2, and precision 0 compares it
                // as 90.
                Assert.Equal((240 - 10) * 100 / 255, grade.SymbolContrast, 0);
                Assert.Equal(4.0, grade.GradeSymbolContrast);
            }

            // Grading without its reader is refused before anything is read.
            foreach (Symbology grading in new[] { Symbology.BarcodeGrading, Symbology.DataMatrixGrading, Symbology.QRGrading })
                using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
                {
                    config.Add(grading);
                    // Pdf417 makes the config non-empty while leaving the graded reader out. The
                    // image is the DataMatrix from above, which has not been released yet.
                    config.Add(Symbology.Pdf417);
                    Assert.Throws<InvalidOperationException>(() => Reader.Execute(config, ImagePlane.FromHandle(dm, 0)));
                }
            Host.Release(dm);
        }

        [Fact]
        public void TeachDottedDataMatrixNeedsADataMatrixReader()
        {
            IntPtr dm = BarcodeTests.DrawDataMatrix(5);
            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                // With no DataMatrix key in the config, teaching is refused before any reading.
                Assert.Throws<InvalidOperationException>(() => Reader.TeachDottedDataMatrix(config, ImagePlane.FromHandle(dm, 0)));
                // Added as PharmaCode2D, kept as DataMatrix.
                config.Add(Symbology.PharmaCode2D, new DataMatrix());
                Assert.True(config.ContainsKey(Symbology.DataMatrix));
                // Teaching looks for the reader under the DataMatrix key, which the PharmaCode2D
                // add above has filled.
                ReadResultDataMatrix taught = Reader.TeachDottedDataMatrix(config, ImagePlane.FromHandle(dm, 0));
                Assert.Equal("123456", taught.Text);
                Assert.Equal(Symbology.DataMatrix, taught.Type);
            }
            Host.Release(dm);
        }

        [Fact]
        public void RulesAndErrorPaths()
        {
            var code128 = new Code128();
            // 51 is one above Code128's limit of 50, and the exception names that limit and the
            // property.
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => code128.MaxDigits = 51);
            Assert.StartsWith("Argument has to be between 1 and 50", e.Message);
            Assert.Equal("MaxDigits", e.ParamName);
            code128.MaxDigits = 10;
            // Once MaxDigits is 10, the upper limit for MinDigits follows it, so 11 is refused.
            e = Assert.Throws<ArgumentOutOfRangeException>(() => code128.MinDigits = 11);
            Assert.StartsWith("Argument has to be between 1 and 10", e.Message);

            using (var config = new ReaderConfig(ReaderInitialization.ReadNone))
            {
                // Both a negative limit and one of 40 s fall outside the accepted 0 to 32767 ms.
                e = Assert.Throws<ArgumentOutOfRangeException>(() => config.TimeLimit = TimeSpan.FromSeconds(-2));
                Assert.StartsWith("Argument has to be between 0 ms and 32767 ms", e.Message);
                Assert.Throws<ArgumentOutOfRangeException>(() => config.TimeLimit = TimeSpan.FromSeconds(40));
                // A refused set keeps the previous value, which is zero in a new ReadNone config.
                Assert.Equal(TimeSpan.Zero, config.TimeLimit);

                // The key and the type of the configuration object must match, so an Ean13 object
                // under Ean8 is refused.
                Assert.Throws<InvalidOperationException>(() => config.Add(Symbology.Ean8, new Ean13()));
                config.Add(Symbology.Ean8);
                // Adding a key that is already present throws rather than replacing it.
                Assert.Throws<InvalidOperationException>(() => config.Add(Symbology.Ean8));

                // An image the runtime cannot read from: the native error comes back as an exception.
                IntPtr wide = Host.CreateImage(8, 8, 1, Host.DT16U);
                // Assert.IsType demands exactly IxvevioException, so a derived exception type
                // would fail here.
                Assert.IsType<IxvevioException>(Record.Exception(() => Reader.Execute(config, ImagePlane.FromHandle(wide, 0))));
                Host.Release(wide);
            }
            // A missing file is reported by the constructor itself.
            Assert.Throws<FileNotFoundException>(() => new ReaderConfig(Path.Combine(Path.GetTempPath(), "no_such_barcode.cfg")));
        }
    }
}
