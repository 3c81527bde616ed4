/*
 * Tests the low-level Barcode API on codes the tests draw themselves. Ean13Modules turns twelve
 * digits into the 95-module EAN-13 pattern. DrawEan13 and DrawDataMatrix paint such patterns into
 * 8-bit native images through Host.Image8, which BarcodeReaderTests also uses. The tests pass
 * these images as Image.IMG, with a configuration handle, to DecodeBarcode, the grading setters
 * and TeachDottedDataMatrix, then compare the Info fields with positions and contrasts that follow
 * from the drawing. Each test releases its images and deletes or disposes its configurations
 * itself.
 */
using System;
using System.IO;
using Xunit;

namespace Ixvevio.Tests
{
    public class BarcodeTests
    {
        // EAN-13 digit patterns (L set; R is its complement, G the reversed R) and the L/G parity the
        // first digit selects.
        static readonly string[] EanL = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
        /// <summary>
        /// EanParity is indexed by the first digit, which is not drawn as bars itself but only
        /// chooses L or G for digits 1 to 6.
        /// </summary>
        static readonly string[] EanParity = { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

        /// <summary>
        /// The 13 digits (check digit added) and the 95 modules of an EAN-13 code, 1 = bar.
        /// </summary>
        internal static string Ean13Modules(string twelve, out string digits)
        {
            int sum = 0;
            for (int i = 0; i < 12; i++)
                sum += (twelve[i] - '0') * (i % 2 == 0 ? 1 : 3);
            // The weights alternate 1 and 3. For 123456789012 the sum is 26 + 3 * 22 = 92, so the
            // check digit is (10 - 2) % 10 = 8, and the outer % 10 turns a remainder of 0 into 0
            // rather than 10.
            digits = twelve + (char)('0' + (10 - sum % 10) % 10);
            // The pattern opens with the start guard 101. A leading 4, for example, selects the
            // parity LGLLGG.
            string parity = EanParity[digits[0] - '0'], m = "101";
            for (int i = 1; i <= 12; i++)
            {
                string l = EanL[digits[i] - '0'];
                // R is L with 0 and 1 swapped, using x as a placeholder so the second replacement
                // does not undo the first, so 0001101 becomes 1110010.
                string r = l.Replace('0', 'x').Replace('1', '0').Replace('x', '1');
                // The centre guard 01010 goes in before the seventh encoded digit, between the two
                // halves.
                if (i == 7)
                    m += "01010";
                // The right half always takes R, while the left half follows the parity string: L
                // as it is, G as R reversed.
                if (i > 6)
                    m += r;
                else if (parity[i - 1] == 'L')
                    m += l;
                else
                {
                    char[] g = r.ToCharArray();
                    Array.Reverse(g);
                    m += new string(g);
                }
            }
            // With the end guard the pattern has 3 + 42 + 5 + 42 + 3 = 95 modules.
            return m + "101";
        }

        /// <summary>
        /// An 8-bit image with the EAN-13 code drawn at x0 = 33, modules 3 pixels wide, bars from
        /// y 20 to 79; dark and light are the grey values of the bars and of the background; turned
        /// swaps x and y (horizontal bars).
        /// </summary>
        internal static IntPtr DrawEan13(string twelve, out string digits, byte dark = 20, byte light = 220, bool turned = false)
        {
            string m = Ean13Modules(twelve, out digits);
            // A pixel is dark only in rows 20 to 79 and columns 33 to 317 where its module (x -
            // 33) / 3 is 1. Everything else, the quiet zones included, gets the light value.
            Func<int, int, byte> at = (x, y) => y >= 20 && y < 80 && x >= 33 && x < 33 + 3 * m.Length && m[(x - 33) / 3] == '1' ? dark : light;
            // turned builds a 100x360 image and looks up at(y, x), so the bars run horizontally;
            // otherwise the image is 360x100. The plane index p is ignored because the image has
            // one plane.
            return turned ? Host.Image8(100, 360, 1, (p, x, y) => at(y, x)) : Host.Image8(360, 100, 1, (p, x, y) => at(x, y));
        }

        // A 10x10 data matrix holding "123456", row by row, 1 = dark module.
        internal static readonly string[] DataMatrix123456 =
        {
            "1010101010", "1100101101", "1100000100", "1100011101", "1100001000",
            "1000001111", "1110110000", "1111011001", "1001110100", "1111111111",
        };

        internal static IntPtr DrawDataMatrix(int module)
        {
            // The size is ten modules plus a quiet zone of two modules on each side, so a module
            // of 6 gives 84 pixels.
            int size = (10 + 4) * module;
            return Host.Image8(size, size, 1, (p, x, y) =>
            {
                // Subtracting 2 skips the quiet zone, so mx and my of -2, -1 or 10 and more fall
                // outside the symbol and stay light.
                int mx = x / module - 2, my = y / module - 2;
                // Dark modules are grey 10 and light ones 240, the values the DataMatrix contrast
                // checks are computed from.
                return mx >= 0 && my >= 0 && mx < 10 && my < 10 && DataMatrix123456[my][mx] == '1' ? (byte)10 : (byte)240;
            });
        }

        /// <summary>
        /// Spans the whole unturned 360x100 EAN image.
        /// </summary>
        static readonly Barcode.Rect Whole = new Barcode.Rect(0, 0, 359, 99);

        [Fact]
        public void DecodeBarcodeReadsADrawnEan13ThroughEveryOverload()
        {
            IntPtr img = DrawEan13("400638133393", out string digits);
            // CreateConfiguration(true) starts with every symbology on, and this overload returns
            // a SharedBarcodeConfig that the using block releases.
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.CreateConfiguration(true, out SharedBarcodeConfig config));
            using (config)
            {
                Assert.Equal(Barcode.DecodeCode.Success, Barcode.DecodeBarcode(new Image.IMG(img), 0, Whole, Barcode.Direction.OMNI, config, out string code, Barcode.CVC_BC_MAX_NUM_CODECHAR, out Barcode.Info info));
                Assert.Equal(digits, code);
                Assert.Equal(Barcode.Type.EAN13, (Barcode.Type)info.type);
                Assert.Equal(13, info.char_read);
                Assert.InRange(info.p1_x, 30, 36);                 // first bar at x 33
                Assert.InRange(info.p2_x, 33 + 285 - 4, 33 + 285); // last bar ends at x 318
                Assert.InRange(info.p1_y, 20, 79);
                Assert.Equal(0, info.decoding_result);

                // The char[] overload fills a 50-character buffer with the same 13 characters.
                Assert.Equal(Barcode.DecodeCode.Success, Barcode.DecodeBarcode(new Image.IMG(img), 0, Whole, Barcode.Direction.OMNI, config, out char[] chars, 50, out info));
                Assert.Equal(digits, new string(chars));

                Barcode.Rect rc = Whole;
                Barcode.Info old = new Barcode.Info();
#pragma warning disable 618
                // The obsolete overload with a ref rectangle and a ref Info returns the number of
                // characters read rather than a status, hence the cast to int below.
                Barcode.DecodeCode count = Barcode.DecodeBarcode(new Image.IMG(img), 0, ref rc, Barcode.Direction.OMNI, config, out code, 100, ref old);
#pragma warning restore 618
                Assert.Equal(13, (int)count);
                Assert.Equal(digits, code);

                // Too small a buffer: the text is cut to what fits, the rest counted as truncated.
                Barcode.DecodeBarcode(new Image.IMG(img), 0, Whole, Barcode.Direction.OMNI, config, out code, 6, out info);
                // A buffer of 6 gives 5 characters of text here, and 13 - 5 = 8 are reported as
                // truncated.
                Assert.Equal(digits.Substring(0, 5), code);
                Assert.Equal(8, info.char_truncated);
            }
            Host.Release(img);
        }

        [Fact]
        public void GradingComesFromThePixelsOfTheCode()
        {
            // This overload returns a bare CONFIG handle, which DeleteConfiguration frees at the
            // end.
            Barcode.CONFIG config = Barcode.CreateConfiguration(true);
            // The references 0 and 255 make the grading percentages plain fractions of 255.
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.SetCodeGrading1DEx(config, true, 0, 255, true, true, true, true, true, true, true));
            IntPtr sharp = DrawEan13("123456789012", out _);
            // The same code is drawn with bars at 100 on a background of 160, so its contrast is
            // low.
            IntPtr faint = DrawEan13("123456789012", out _, 100, 160);

            Barcode.DecodeBarcode(new Image.IMG(sharp), 0, Whole, Barcode.Direction.OMNI, config, out string _, 100, out Barcode.Info info);
            Barcode.QualityInfo q = info.code_quality_1d;
            Assert.Equal(Barcode.GradingResult1D.OK, q.grade_result_1d);
            Assert.Equal(10, q.scan_lines_used);
            // The sharp code's symbol contrast is (220 - 20) * 100 / 255 = 78.4 %, and its minimum
            // reflectance is the dark value, 20 * 100 / 255 = 7.8 %.
            Assert.Equal((220 - 20) * 100.0 / 255, q.value_symbol_contrast, 1);
            Assert.Equal(20 * 100.0 / 255, q.value_reflectance_min, 1);
            Assert.Equal(4.0, q.grade_overall);

            // Grading grade 0 does not stop the faint code from decoding.
            Assert.Equal(Barcode.DecodeCode.Success, Barcode.DecodeBarcode(new Image.IMG(faint), 0, Whole, Barcode.Direction.OMNI, config, out string _, 100, out info));
            q = info.code_quality_1d;
            Assert.Equal(60 * 100.0 / 255, q.value_symbol_contrast, 1); // 23.5 %: grade D
            Assert.Equal(1.0, q.grade_symbol_contrast);
            Assert.Equal(0.0, q.grade_reflectance_min);                  // 39 % > half of 63 %
            Assert.Equal(0.0, q.grade_overall);

            // The reflectance references calibrate the grey values: 100 and 160 become 0 % and 100 %.
            Barcode.SetCodeGrading1D(config, true, 100, 160);
            // With references 100 and 160, the faint code's own grey values span the full range,
            // so its contrast reaches 100 % and the overall grade rises to 4.
            Barcode.DecodeBarcode(new Image.IMG(faint), 0, Whole, Barcode.Direction.OMNI, config, out string _, 100, out info);
            Assert.Equal(100.0, info.code_quality_1d.value_symbol_contrast, 1);
            Assert.Equal(4.0, info.code_quality_1d.grade_overall);

            Barcode.DeleteConfiguration(config);
            Host.Release(sharp);
            Host.Release(faint);
        }

        [Fact]
        public void SettingsAreKeptPerConfigurationAndSurviveSaveAndLoad()
        {
            // a starts with every symbology on and b with none. Both are bare handles deleted at
            // the end.
            Barcode.CONFIG a = Barcode.CreateConfiguration(true), b = Barcode.CreateConfiguration(false);
            // The arguments are active, min 3 and max 20, then four flags, which GetCode128 reads
            // back in the same order.
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.SetCode128(a, true, 3, 20, false, true, true, true));
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.SetDataMatrixEx(a, Barcode.DMTypes.ecc200, Barcode.DMFormats.AllFormats, 10, 40, false, true, false, true,
                Barcode.DMEx.TwoDPharmacode, 1, 2, 0, 1, 2, 0, 1, 2, 60, true, 40, 80, 4));
            Barcode.SetTimeLimit(a, 500);
            // EAN-13 is switched off in a, which the NothingFound check at the end depends on.
            Barcode.SetEAN13(a, false, true, true, false, false);

            Barcode.GetCode128(a, out bool active, out short min, out short max, out bool qz, out bool cd, out bool tcd, out bool inv);
            Assert.Equal((true, 3, 20, false, true, true, true), (active, (int)min, (int)max, qz, cd, tcd, inv));
            Barcode.GetCode128(b, out active, out _, out _, out _, out _, out _, out _);
            Assert.False(active); // b was made with no symbology on and is not touched by a

            // Out of range: refused with ParameterError, nothing stored.
            Assert.Equal(Barcode.ErrorCode.ParameterError, Barcode.SetCode128(a, true, 30, 20, false, true, true, true));
            Assert.Equal(Barcode.ErrorCode.ParameterError, Barcode.SetPDF417(a, Barcode.PDF417.AllLevels, 3, 91, 1, 30, false, false));
            Barcode.GetCode128(a, out _, out min, out _, out _, out _, out _, out _);
            Assert.Equal(3, min);

            // Save a, load into b: b holds a's settings.
            string file = Path.Combine(Path.GetTempPath(), "bc_" + Guid.NewGuid().ToString("N") + ".cfg");
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.SaveConfiguration(a, file));
            // Loading replaces b's settings with a's, including symbologies that b had off.
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.LoadConfiguration(b, file));
            // The file is deleted right after loading, so the second load below must fail.
            File.Delete(file);
            Barcode.GetCode128(b, out active, out min, out max, out _, out _, out _, out _);
            Assert.Equal((true, 3, 20), (active, (int)min, (int)max));
            // Only some outputs are compared: the type, the minimum size 10, the mirror flag, the
            // extension, two of its bar parameters, the threshold 60, the module width 80 and the
            // quiet zone 4, all as set in a.
            Barcode.GetDataMatrixEx(b, out Barcode.DMTypes types, out _, out short minSize, out _, out _, out bool mirror, out _, out _, out Barcode.DMEx ex,
                out short bar1, out _, out _, out _, out _, out _, out _, out short bar8, out short threshold, out _, out _, out short modulwidth, out short quietzone);
            Assert.Equal((Barcode.DMTypes.ecc200, 10, true, Barcode.DMEx.TwoDPharmacode, 1, 2, 60, 80, 4),
                (types, (int)minSize, mirror, ex, (int)bar1, (int)bar8, (int)threshold, (int)modulwidth, (int)quietzone));
            Barcode.GetTimeLimit(b, out short limit);
            Assert.Equal(500, limit);
            // The file is gone, so the load reports FileNotFound instead of keeping stale
            // settings.
            Assert.Equal(Barcode.ErrorCode.FileNotFound, Barcode.LoadConfiguration(b, file));

            // The stored activity decides what is read: EAN-13 off in a, so the drawn code is not found.
            IntPtr img = DrawEan13("400638133393", out _);
            // a has every other symbology on but EAN-13 off, so the drawn EAN-13 is not found.
            Assert.Equal(Barcode.DecodeCode.NothingFound, Barcode.DecodeBarcode(new Image.IMG(img), 0, Whole, Barcode.Direction.OMNI, a, out string code, 100, out _));
            Barcode.SetEAN13(a, true, true, true, false, false);
            Assert.Equal(Barcode.DecodeCode.Success, Barcode.DecodeBarcode(new Image.IMG(img), 0, Whole, Barcode.Direction.OMNI, a, out code, 100, out Barcode.Info _));
            Host.Release(img);
            Barcode.DeleteConfiguration(a);
            Barcode.DeleteConfiguration(b);
        }

        [Fact]
        public void TeachDottedDataMatrixReadsTheCodeAndStoresWhatItTaught()
        {
            IntPtr img = DrawDataMatrix(6);
            // The bare handle is wrapped so that the using declaration disposes it when the test
            // ends.
            using var config = new SharedBarcodeConfig((IntPtr)Barcode.CreateConfiguration(true));
            // The rectangle covers the 84x84 image up to its last pixel, 83.
            Barcode.Rect rc = new Barcode.Rect(0, 0, 83, 83);
            Barcode.Info info = new Barcode.Info();
            // Teaching reads the code and also writes what it learnt into the DataMatrix settings
            // of config.
            Assert.Equal(Barcode.ErrorCode.NoError, Barcode.TeachDottedDataMatrix(new Image.IMG(img), 0, ref rc, Barcode.Direction.OMNI, config, out string code, 100, ref info));
            Assert.Equal("123456", code);
            Assert.Equal(Barcode.Type.DATAMATRIX, (Barcode.Type)info.type);
            Barcode.GetDataMatrixEx(config, out _, out _, out _, out _, out _, out _, out _, out _, out Barcode.DMEx ex, out _, out _, out _, out _, out _, out _,
                out _, out _, out _, out _, out short contrast, out short modulwidth, out _);
            Assert.Equal(Barcode.DMEx.DottedDatamatrix, ex);
            Assert.Equal(60, modulwidth);                 // 6 pixels a module, in tenths
            // The contrast is stored as the integer percent (240 - 10) * 100 / 255 = 90.
            Assert.Equal((240 - 10) * 100 / 255, contrast);

            // The same image through DecodeBarcode: a 2D code gives its four corners.
            Assert.Equal(Barcode.DecodeCode.Success, Barcode.DecodeBarcode(new Image.IMG(img), 0, rc, Barcode.Direction.OMNI, config, out code, 100, out info));
            Assert.Equal("123456", code);
            // Modules 2 to 11 cover pixels 12 to 71, so the third corner lies near the lower right
            // of the symbol.
            Assert.InRange(info.p3_x, 60, 73);
            Assert.InRange(info.p3_y, 60, 73);
            Host.Release(img);
        }

        [Fact]
        public void DecodeReportsNothingFoundAndErrors()
        {
            Barcode.CONFIG config = Barcode.CreateConfiguration(true);
            IntPtr empty = Host.Image8(64, 32, 1, (p, x, y) => 0);
            Barcode.Rect rc = new Barcode.Rect(0, 0, 63, 31);
            // An all-black plane gives NothingFound, with empty code text and type NOREAD.
            Assert.Equal(Barcode.DecodeCode.NothingFound, Barcode.DecodeBarcode(new Image.IMG(empty), 0, rc, Barcode.Direction.OMNI, config, out string code, 100, out Barcode.Info info));
            Assert.Equal(string.Empty, code);
            Assert.Equal(Barcode.Type.NOREAD, (Barcode.Type)info.type);
            Assert.Equal(Barcode.DecodeCode.NothingFound, Barcode.DecodeBarcode(new Image.IMG(empty), 0, rc, Barcode.Direction.OMNI, config, out char[] chars, 100, out _));
            // On no read the char[] overload leaves null, whereas the string overload gives an
            // empty string.
            Assert.Null(chars);

            // Negative native codes come back as they are.
            Assert.Equal((Barcode.DecodeCode)Barcode.ErrorCode.InvalidRect,
                Barcode.DecodeBarcode(new Image.IMG(empty), 0, new Barcode.Rect(10, 0, 5, 31), Barcode.Direction.OMNI, config, out code, 100, out _));
            // Plane 1 does not exist in a one-plane image.
            Assert.Equal((Barcode.DecodeCode)Barcode.ErrorCode.InvalidPlane,
                Barcode.DecodeBarcode(new Image.IMG(empty), 1, rc, Barcode.Direction.OMNI, config, out code, 100, out _));
#pragma warning disable 618
            // The obsolete overload passes negative codes through in the same way.
            Assert.Equal((Barcode.DecodeCode)Barcode.ErrorCode.InvalidPlane,
                Barcode.DecodeBarcode(new Image.IMG(empty), 1, ref rc, Barcode.Direction.OMNI, config, out code, 100, ref info));
#pragma warning restore 618
            // The code text is empty on error paths as well.
            Assert.Equal(string.Empty, code);
            IntPtr wide = Host.CreateImage(8, 8, 1, Host.DT16U);
            // A 16-bit image is refused as Not8bit.
            Assert.Equal((Barcode.DecodeCode)Barcode.ErrorCode.Not8bit,
                Barcode.DecodeBarcode(new Image.IMG(wide), 0, rc, Barcode.Direction.OMNI, config, out code, 100, out _));
            // A zero IMG handle gives NoImage.
            Assert.Equal((Barcode.DecodeCode)Barcode.ErrorCode.NoImage,
                Barcode.DecodeBarcode(new Image.IMG(IntPtr.Zero), 0, rc, Barcode.Direction.OMNI, config, out code, 100, out _));

            Barcode.DeleteConfiguration(config);
            Host.Release(empty);
            Host.Release(wide);
        }
    }
}
