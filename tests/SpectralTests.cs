/*
 * Checks the spectral cube API: metadata fields and their types, cubes built over caller memory,
 * from stacked images and as copies, transposed, cropped and swapped cubes, arithmetic and
 * normalisation, ENVI files, and conversion of spectra to XYZ, Lab and RGB through an
 * interpolator. The Cube helper fills unmanaged memory band by band and hands it over with strides
 * and a release callback. Calls report success as a code of 0 or more, and failure as a negative
 * code with null outputs. Results come back as disposable shared wrappers or as raw handles, which
 * are released with Image.ReleaseObj or Host.Release.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static Ixvevio.Spectral;
using Range = Ixvevio.Spectral.Range;

namespace Ixvevio.Tests
{
    public class SpectralTests
    {
        /// <summary>
        /// Held in a static field so the delegate stays reachable for as long as the library may
        /// call it; the callback frees the block that the Cube helper allocated.
        /// </summary>
        static readonly PFFINALRELEASE FreeMemory = (b, u) => Marshal.FreeHGlobal(b);

        /// <summary>
        /// A cube of doubles over memory the test fills, band by band (BSQ); the memory is freed
        /// by the release callback when the cube goes.
        /// </summary>
        internal static SharedComposite Cube(int samples, int lines, int bands, Func<int, int, int, double> value, PFFINALRELEASE release = null)
        {
            // The index (b * lines + l) * samples + s lays out one band after another; for 3
            // samples and 2 lines, (s, l, b) = (1, 1, 1) lands at (2 + 1) * 3 + 1 = 10.
            double[] data = new double[samples * lines * bands];
            for (int b = 0; b < bands; b++)
                for (int l = 0; l < lines; l++)
                    for (int s = 0; s < samples; s++)
                        data[(b * lines + l) * samples + s] = value(s, l, b);
            // 8 bytes per double. The strides below give the same layout in bytes: 8 to the next
            // sample, 8 * samples to the next line and 8 * samples * lines to the next band.
            IntPtr mem = Marshal.AllocHGlobal(data.Length * 8);
            Marshal.Copy(data, 0, mem, data.Length);
            Assert.True(CreateCubeFromPointer(mem, new[] { samples, lines, bands }, Host.DT64F,
                new[] { 8, 8 * samples, 8 * samples * lines }, release ?? FreeMemory, IntPtr.Zero, out SharedComposite cube) >= 0);
            return cube;
        }

        /// <summary>
        /// Reads the spectrum at sample s and line l, one value per band, and asserts that the call
        /// succeeded.
        /// </summary>
        static double[] Spectrum(Core.COMPOSITE cube, int s, int l)
        {
            Assert.True(CubeGetSpectrumAsDouble(cube, s, l, out double[] v) >= 0);
            return v;
        }

        /// <summary>
        /// Copies width * height doubles from the plane's base, so it fits only planes of 64-bit
        /// floats stored without row padding.
        /// </summary>
        static double[] Plane64(IntPtr image, int plane)
        {
            double[] v = new double[Host.ImageWidth(image) * Host.ImageHeight(image)];
            Marshal.Copy(Host.GetImagePlaneBase(image, plane), v, 0, v.Length);
            return v;
        }

        /// <summary>
        /// Reads a string field and asserts success; a field set to an empty string comes back as
        /// null.
        /// </summary>
        static string Text(METADATA md, Field f)
        {
            Assert.True(MetaDataGetAsStringW(md, f, out string v) >= 0);
            return v;
        }

        [Fact]
        public void MetaDataFieldsHoldWhatIsSetAndCubesShareThem()
        {
            Assert.True(CreateMetaData(out SharedMetaData md) >= 0);
            Assert.True(MetaDataGetNumberOfFields(md, out long count) >= 0);
            // A new object has 11 fields, and the file type starts out undefined.
            Assert.Equal(11, count);
            MetaDataGetFieldnameAsString(md, Field.CVSFI_WavelengthUnit, out string name);
            Assert.Equal("wavelength units", name);
            MetaDataIsFieldDefined(md, Field.CVSFI_FileType, out bool defined);
            Assert.False(defined);

            // Each setter fixes the field's type, which the loop below reads back.
            MetaDataSetAsStringW(md, Field.CVSFI_FileType, "ENVI Standard");
            MetaDataSetAsStringW(md, Field.CVSFI_WavelengthUnit, "m");
            MetaDataSetAsInteger(md, Field.CVSFI_Samples, 640);
            MetaDataSetAsFloat(md, Field.CVSFI_HeaderOffset, 2.5);
            MetaDataAddToFloatArray(md, Field.CVSFI_Wavelength, 400.5);
            MetaDataAddToFloatArray(md, Field.CVSFI_Wavelength, 500.25);
            MetaDataAddToIntegerArray(md, Field.CVSFI_Fwhm, 12);
            MetaDataAddToStringArrayW(md, Field.CVSFI_Interleave, "a");
            MetaDataAddToStringArrayW(md, Field.CVSFI_Interleave, "bc");

            Assert.Equal("ENVI Standard", Text(md, Field.CVSFI_FileType));
            Assert.Equal("m", Text(md, Field.CVSFI_WavelengthUnit));
            MetaDataGetAsInteger(md, Field.CVSFI_Samples, out long samples);
            MetaDataGetAsFloat(md, Field.CVSFI_HeaderOffset, out double offset);
            // Index 1 of the wavelength array is the second value added, 500.25.
            MetaDataGetAsFloatArray(md, Field.CVSFI_Wavelength, 1, out double wl1);
            MetaDataGetAsIntegerArray(md, Field.CVSFI_Fwhm, 0, out long fwhm);
            MetaDataGetAsStringArrayW(md, Field.CVSFI_Interleave, 0, out string s0);
            MetaDataGetAsStringArrayW(md, Field.CVSFI_Interleave, 1, out string s1);
            MetaDataGetArraySize(md, Field.CVSFI_Wavelength, out long n);
            Assert.Equal((640L, 2.5, 500.25, 12L, "a", "bc", 2L), (samples, offset, wl1, fwhm, s0, s1, n));
            foreach (var (f, t) in new[] { (Field.CVSFI_FileType, FieldType.CVSFT_WString), (Field.CVSFI_Samples, FieldType.CVSFT_Integer),
                (Field.CVSFI_HeaderOffset, FieldType.CVSFT_Float), (Field.CVSFI_Wavelength, FieldType.CVSFT_FloatArray),
                (Field.CVSFI_Fwhm, FieldType.CVSFT_IntegerArray), (Field.CVSFI_Interleave, FieldType.CVSFT_WStringArray) })
            {
                MetaDataGetFieldType(md, f, out FieldType type);
                Assert.Equal(t, type);
            }

            // Adding to a field of another type fails; clearing leaves the field defined and empty.
            Assert.True(MetaDataAddToIntegerArray(md, Field.CVSFI_Wavelength, 1) < 0);
            Assert.True(MetaDataAddToFloatArray(md, Field.CVSFI_Samples, 1) < 0);
            Assert.True(MetaDataGetAsInteger(md, Field.CVSFI_FileType, out long notANumber) < 0);
            // On failure the out value is 0.
            Assert.Equal(0, notANumber);
            MetaDataClearField(md, Field.CVSFI_Wavelength);
            MetaDataGetArraySize(md, Field.CVSFI_Wavelength, out n);
            MetaDataIsFieldDefined(md, Field.CVSFI_Wavelength, out defined);
            Assert.Equal((0L, true), (n, defined));

            // A cube holds the object it is given: changes show through it, and a shared wrapper of
            // the cube's object leaves the cube's reference alone.
            using (var cube = Cube(2, 1, 1, (s, l, b) => s))
            {
                Assert.True(CubeSetMetaData(cube, md) >= 0);
                MetaDataSetAsInteger(md, Field.CVSFI_Lines, 7);
                Assert.True(CubeGetMetaData(cube, out METADATA borrowed) >= 0);
                // The cube hands back the same object that was set, which is why the Lines value
                // set afterwards is visible through it.
                Assert.Equal(md.Handle, borrowed.ToIntPtr());
                MetaDataGetAsInteger(borrowed, Field.CVSFI_Lines, out long lines);
                Assert.Equal(7, lines);
                // Two references: the test's own and the cube's.
                Assert.Equal(2, Host.RefCount(md.Handle));
                Assert.True(CubeGetMetaData(cube, out SharedMetaData shared) >= 0);
                shared.Dispose();
                Assert.Equal(2, Host.RefCount(md.Handle));
            }
            // Disposing the cube drops its reference, leaving only the test's.
            Assert.Equal(1, Host.RefCount(md.Handle));
            md.Dispose();
        }

        [Fact]
        public void CubesComeFromMemoryImagesAndCopies()
        {
            bool released = false;
            PFFINALRELEASE release = (b, u) => { released = true; Marshal.FreeHGlobal(b); };
            // The values are 100 b + 10 l + s, so the spectrum at (1, 1) is 11 and 111, and at (2,
            // 0) it is 2 and 102.
            var cube = Cube(3, 2, 2, (s, l, b) => 100 * b + 10 * l + s, release);
            CubeGetType(cube, out CubeType type);
            CubeGetDatatype(cube, out int dataType);
            // A cube over caller memory reports the linear non-owning type; its duplicate is a
            // continuous cube with the same values.
            Assert.Equal((CubeType.CVSCT_LinearNonOwningCube, Host.DT64F), (type, dataType));
            Assert.Equal(new[] { 11.0, 111 }, Spectrum(cube, 1, 1));
            Assert.True(CubeGetSpectrumAsInteger(cube, 2, 0, out long[] ints) >= 0);
            Assert.Equal(new long[] { 2, 102 }, ints);

            Assert.True(CreateDuplicatedContinuousCube(cube, out SharedComposite copy) >= 0);
            CubeGetType(copy, out type);
            Assert.Equal(CubeType.CVSCT_ContinuousCube, type);
            Assert.Equal(Spectrum(cube, 2, 1), Spectrum(copy, 2, 1));

            // A mapped slice views the cube's memory (BSQ: a band); the buffer view has a plane a band.
            Assert.True(CubeGetSlice(cube, 1, true, out SharedImg band) >= 0);
            Assert.Equal(new[] { 100.0, 101, 102, 110, 111, 112 }, Plane64(band.Handle, 0));
            Assert.True(CubeGetBufferView(cube, out Image.IMG view) >= 0);
            // The buffer view is 3 x 2 with one plane per band, giving 2 planes, so its plane 1
            // equals the band 1 slice.
            Assert.Equal((3, 2, 2), (Host.ImageWidth(view), Host.ImageHeight(view), Host.ImageDimension(view)));
            Assert.Equal(Plane64(band.Handle, 0), Plane64(view, 1));
            // The release callback runs only once the cube, the slice and the view are all gone,
            // so the memory outlives the cube while a view of it exists.
            cube.Dispose();
            Assert.False(released);
            band.Dispose();
            Host.Release(view);
            Assert.True(released);
            // Keeps the local callback reachable until after it has run, since only the library
            // held it in the meantime.
            GC.KeepAlive(release);
            copy.Dispose();

            // Stacked: each image is a slice of the perspective, a band (BSQ) or a line (BIL).
            IntPtr img0 = Host.Image8(3, 2, 1, (p, x, y) => (byte)(x + 10 * y)), img1 = Host.Image8(3, 2, 1, (p, x, y) => (byte)(50 + x));
            var images = new[] { new Image.IMG(img0), new Image.IMG(img1) };
            Assert.True(CreateStackedCube(images, ViewPerspective.CVSVP_BSQ, out Core.COMPOSITE bsq) >= 0);
            Assert.True(CreateStackedCube(images, ViewPerspective.CVSVP_BIL, out SharedComposite bil) >= 0);
            CubeGetType(bsq, out type);
            Assert.Equal(CubeType.CVSCT_StackedCube, type);
            Assert.Equal(new[] { 12.0, 52 }, Spectrum(bsq, 2, 1));
            Assert.Equal(new[] { 51.0, 51 }, Spectrum(bil, 1, 1));
            Assert.Equal(new[] { 2.0, 12 }, Spectrum(bil, 2, 0));
            // The stacked BSQ cube still reads the same values after the source images are
            // released.
            Host.Release(img0);
            Host.Release(img1);
            Assert.Equal(new[] { 12.0, 52 }, Spectrum(bsq, 2, 1));
            Image.ReleaseObj(bsq);
            bil.Dispose();

            // A new continuous 4 x 3 x 2 cube reads as zeros, checked here at its last sample and
            // line.
            Assert.True(CreateContinuousCube(4, 3, 2, Host.DT16U, ViewPerspective.CVSVP_BIL, out SharedComposite empty) >= 0);
            CubeGetDatatype(empty, out dataType);
            Assert.Equal(Host.DT16U, dataType);
            Assert.Equal(new[] { 0.0, 0 }, Spectrum(empty, 3, 2));
            empty.Dispose();
        }

        [Fact]
        public void TransposedCroppedAndSwappedCubesKeepTheValues()
        {
            Func<int, int, int, double> v = (s, l, b) => 100 * b + 10 * l + s;
            using var cube = Cube(3, 2, 4, v);

            // Mapped into the BIL perspective: a slice is now a line, samples across and bands down.
            Assert.True(CreateTransposedCube(cube, ViewPerspective.CVSVP_BIL, true, out SharedComposite bil) >= 0);
            CubeGetType(bil, out CubeType type);
            Assert.Equal(CubeType.CVSCT_MappedCube, type);
            Assert.Equal(Spectrum(cube, 2, 1), Spectrum(bil, 2, 1));
            Assert.True(CubeGetSlice(bil, 1, false, out Image.IMG line) >= 0);
            Assert.Equal((3, 4), (Host.ImageWidth(line), Host.ImageHeight(line)));
            Assert.Equal(new[] { 10.0, 11, 12, 110, 111, 112, 210, 211, 212, 310, 311, 312 }, Plane64(line, 0));
            Host.Release(line);
            // Without mapping, the result is a continuous cube rather than a mapped one, with the
            // same spectra.
            Assert.True(CreateTransposedCube(bil, ViewPerspective.CVSVP_BIP, false, out Core.COMPOSITE bip) >= 0);
            CubeGetType(bip, out type);
            Assert.Equal(CubeType.CVSCT_ContinuousCube, type);
            Assert.Equal(Spectrum(cube, 1, 0), Spectrum(bip, 1, 0));
            Image.ReleaseObj(bip);
            bil.Dispose();

            var box = new Cuboid { Samples = new Range { Min = 1, Max = 2 }, Lines = new Range { Min = 1, Max = 1 }, Bands = new Range { Min = 1, Max = 3 } };
            foreach (bool mapped in new[] { true, false })
            {
                Assert.True(CreateCroppedCube(cube, box, mapped, out SharedComposite crop) >= 0);
                Assert.Equal(new[] { 112.0, 212, 312 }, Spectrum(crop, 1, 0));
                Assert.True(CubeGetSpectrumAsDouble(crop, 0, 1, out double[] outside) < 0);
                Assert.Null(outside);
                crop.Dispose();
            }
            // The cube has bands 0 to 3, so a maximum of 4 runs past them and no crop is made.
            box.Bands.Max = 4;
            Assert.True(CreateCroppedCube(cube, box, true, out SharedComposite none) < 0);
            Assert.Null(none);

            Assert.True(CubeSwapSamplesAndLines(cube, out SharedComposite swapped) >= 0);
            // Swapping exchanges the sample and line coordinates: (2, 1) of the cube is (1, 2) of
            // the result.
            Assert.Equal(Spectrum(cube, 2, 1), Spectrum(swapped, 1, 2));
            swapped.Dispose();
        }

        [Fact]
        public void ArithmeticClipsOrWrapsAndNormaliseUsesTheReferences()
        {
            // At sample 1, a is 201 and b is 100, both 8-bit. The sum 301 clips to 255 or wraps to
            // 301 - 256 = 45; b - a = -101 clips to 0 or wraps to 256 - 101 = 155; the product
            // clips to 255; the quotient is 201 / 100 = 2.01.
            IntPtr a = Host.Image8(2, 1, 1, (p, x, y) => (byte)(200 + x)), b = Host.Image8(2, 1, 1, (p, x, y) => 100);
            CreateStackedCube(new[] { new Image.IMG(a) }, ViewPerspective.CVSVP_BSQ, out SharedComposite ca);
            CreateStackedCube(new[] { new Image.IMG(b) }, ViewPerspective.CVSVP_BSQ, out SharedComposite cb);
            double At(int hr, SharedComposite c) { Assert.True(hr >= 0); using (c) return Spectrum(c, 1, 0)[0]; }
            Assert.Equal(255, At(CubeAddition(ca, cb, true, out SharedComposite r), r));
            Assert.Equal(45, At(CubeAddition(ca, cb, false, out r), r));
            Assert.Equal(0, At(CubeSubtraction(cb, ca, true, out r), r));
            Assert.Equal(155, At(CubeSubtraction(cb, ca, false, out r), r));
            Assert.Equal(255, At(CubeMultiplication(ca, cb, true, out r), r));
            Assert.Equal(2.01, At(CubeDivision(ca, cb, out r), r));
            Assert.True(CubeAddition(ca, cb, true, out Core.COMPOSITE plain) >= 0);
            CubeGetDatatype(plain, out int dataType);
            // The clipped sum keeps the 8-bit data type.
            Assert.Equal(Host.DT8U, dataType);
            Image.ReleaseObj(plain);

            using var small = Cube(1, 1, 1, (s, l, c) => 1);
            // Cubes of different sizes are not combined.
            Assert.True(CubeAddition(ca, small, true, out SharedComposite mismatch) < 0);
            Assert.Null(mismatch);

            // (in - mean black) / (mean white - mean black), references averaged over their lines.
            using var cube = Cube(2, 3, 2, (s, l, c) => 10 + 10 * l + s + c);
            using var white = Cube(2, 2, 2, (s, l, c) => 40 + 20 * l + s + c);
            using var black = Cube(2, 1, 2, (s, l, c) => 10 + s + c);
            // White averaged over its two lines is 50 + s + c, and black is 10 + s + c. At (1, 2)
            // the input is 31 + c, so (31 + c - 11 - c) / (51 + c - 11 - c) = 20 / 40 = 0.5; at
            // (0, 1) the result is 10 / 40 = 0.25.
            Assert.True(CubeNormalize(cube, white, black, NormalizationMethod.CVSNM_AverageReferences1, out SharedComposite norm) >= 0);
            Assert.Equal(new[] { 0.5, 0.5 }, Spectrum(norm, 1, 2));
            Assert.Equal(new[] { 0.25, 0.25 }, Spectrum(norm, 0, 1));
            norm.Dispose();
            ca.Dispose();
            cb.Dispose();
            Host.Release(a);
            Host.Release(b);
        }

        [Fact]
        public void EnviWriteThenLoadGivesTheSameValuesAndMetaData()
        {
            string dir = Directory.CreateTempSubdirectory("envi").FullName;
            string hdr = Path.Combine(dir, "cube é.hdr"), raw = Path.Combine(dir, "cube é");
            // The space and accented letter in the names check that such paths work; the 1e-7 term
            // checks that values keep full precision through the file.
            using var cube = Cube(3, 2, 3, (s, l, b) => 0.5 * b + 10 * l + s + 1e-7);
            CreateTransposedCube(cube, ViewPerspective.CVSVP_BIL, true, out SharedComposite bil);
            // The metadata is borrowed from the BIL cube, so the wavelengths and unit added here
            // are written with it.
            CubeGetMetaData(bil, out METADATA md);
            foreach (double w in new[] { 450.0, 550.5, 650.25 })
                MetaDataAddToFloatArray(md, Field.CVSFI_Wavelength, w);
            MetaDataSetAsStringW(md, Field.CVSFI_WavelengthUnit, "Nanometers");
            Assert.True(WriteEnviFileW(bil, hdr, raw) >= 0);

            // The data are written in BIL order, yet the spectra read back match the source cube,
            // and the header supplies samples, bands, interleave and file type, which the test
            // never set.
            Assert.True(LoadEnviFileW(hdr, null, out SharedComposite loaded) >= 0);
            for (int l = 0; l < 2; l++)
                for (int s = 0; s < 3; s++)
                    Assert.Equal(Spectrum(cube, s, l), Spectrum(loaded, s, l));
            CubeGetMetaData(loaded, out METADATA back);
            MetaDataGetArraySize(back, Field.CVSFI_Wavelength, out long n);
            MetaDataGetAsFloatArray(back, Field.CVSFI_Wavelength, 2, out double w2);
            MetaDataGetAsInteger(back, Field.CVSFI_Samples, out long samples);
            MetaDataGetAsInteger(back, Field.CVSFI_Bands, out long bands);
            Assert.Equal((3L, 650.25, 3L, 3L), (n, w2, samples, bands));
            Assert.Equal(("Nanometers", "bil", "ENVI Standard"),
                (Text(back, Field.CVSFI_WavelengthUnit), Text(back, Field.CVSFI_Interleave), Text(back, Field.CVSFI_FileType)));
            loaded.Dispose();
            bil.Dispose();

            // Keyword values don't depend on case: a BSQ file read as BIL gives other spectra.
            Assert.True(WriteEnviFileW(cube, hdr, raw) >= 0);
            // This relies on the header containing the exact text "interleave = bsq"; otherwise
            // Replace changes nothing and the check below does not exercise upper case.
            File.WriteAllText(hdr, File.ReadAllText(hdr).Replace("interleave = bsq", "interleave = BSQ"));
            Assert.True(LoadEnviFileW(hdr, null, out SharedComposite upper) >= 0);
            Assert.Equal(Spectrum(cube, 2, 1), Spectrum(upper, 2, 1));
            upper.Dispose();

            Assert.True(LoadEnviFileW(Path.Combine(dir, "missing.hdr"), null, out Core.COMPOSITE missing) < 0);
            Assert.Null(missing);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ColourComesFromTheSpectraThroughTheInterpolator()
        {
            // A white pixel (reflectance 1) and a red one (reflecting only above 600 nm).
            using var cube = Cube(2, 1, 31, (s, l, b) => s == 0 || b > 20 ? 1 : 0.02);
            CubeGetMetaData(cube, out METADATA md);
            // 31 bands from 400 to 700 nm in steps of 10, so band b > 20 lies above 600 nm.
            for (int b = 0; b < 31; b++)
                MetaDataAddToFloatArray(md, Field.CVSFI_Wavelength, 400 + 10 * b);
            Assert.True(CreateInterpolator(cube, StdObserver.CVSSO_CIE1931_2deg, StdIlluminant.CVSSI_D65, InterpolationMethod.CVSIM_linear, out SharedInterpolator interp) >= 0);
            Assert.Equal(1, Host.RefCount(interp.Handle));
            InterpolatorGetObserver(interp, out StdObserver observer);
            InterpolatorGetIlluminant(interp, out StdIlluminant illuminant);
            InterpolatorGetWavelengths(interp, out double[] wl);
            // The interpolator resamples to 301 wavelengths from 400 to 700, one per nm.
            Assert.Equal((StdObserver.CVSSO_CIE1931_2deg, StdIlluminant.CVSSI_D65, 301, 400.0, 700.0), (observer, illuminant, wl.Length, wl[0], wl[300]));

            Assert.True(ConvertCubeToXYZ(cube, interp, out SharedImg xyz) >= 0);
            // Plane 1 is Y; the white pixel's Y is 100 to nine decimal places.
            Assert.Equal(100, Plane64(xyz.Handle, 1)[0], 9);
            // A 10 degree observer weighs the same spectrum with other curves.
            Assert.True(CreateInterpolator(cube, StdObserver.CVSSO_CIE1964_10deg, StdIlluminant.CVSSI_D65, InterpolationMethod.CVSIM_linear, out SharedInterpolator wide) >= 0);
            Assert.True(ConvertCubeToXYZ(cube, wide, out SharedImg xyz10) >= 0);
            // Plane 0 at pixel 1 is the red pixel's X, which differs by more than 0.5 between the
            // two observers.
            Assert.True(Math.Abs(Plane64(xyz10.Handle, 0)[1] - Plane64(xyz.Handle, 0)[1]) > 0.5);
            xyz10.Dispose();
            wide.Dispose();
            Assert.True(ConvertCubeToLab(cube, interp, out Image.IMG lab) >= 0);
            Assert.True(ConvertXYZToLab(xyz, interp, out SharedImg lab2) >= 0);
            // Lab taken straight from the cube equals Lab computed from the XYZ image.
            for (int p = 0; p < 3; p++)
                Assert.Equal(Plane64(lab, p), Plane64(lab2.Handle, p));
            // Once rounded to six places, white gives L 100, a 0 and b 0, and then RGB 255, 255,
            // 255; the red pixel's R is more than twice its G and its B.
            Assert.Equal((100, 0, 0), (Math.Round(Plane64(lab, 0)[0], 6), Math.Round(Plane64(lab, 1)[0], 6), Math.Round(Plane64(lab, 2)[0], 6)));
            Assert.True(ConvertLabToRGB8(lab, interp, out SharedImg rgb) >= 0);
            byte[] r = Host.Plane8(rgb.Handle, 0), g = Host.Plane8(rgb.Handle, 1), bl = Host.Plane8(rgb.Handle, 2);
            Assert.Equal((255, 255, 255), (r[0], g[0], bl[0]));
            Assert.True(r[1] > 2 * g[1] && r[1] > 2 * bl[1]);
            foreach (var o in new IDisposable[] { xyz, lab2, rgb, interp })
                o.Dispose();
            Host.Release(lab);

            // Without an observer the interpolator keeps the cube's wavelengths and converts nothing.
            Assert.True(CreateInterpolator(cube, StdObserver.CVSSO_UNDEFINED, StdIlluminant.CVSSI_E, InterpolationMethod.CVSIM_linear, out INTERPOLATOR none) >= 0);
            InterpolatorGetWavelengths(none, out wl);
            // These are the cube's own 31 wavelengths, ending at 700.
            Assert.Equal((31, 700.0), (wl.Length, wl[30]));
            Assert.True(ConvertCubeToXYZ(cube, none, out Image.IMG noXyz) < 0);
            Assert.Null(noXyz);
            Image.ReleaseObj(none);
        }

        [Fact]
        public void FailedCallsGiveNullOutputs()
        {
            // The call rejects data type 12, and the output stays null.
            Assert.True(CreateContinuousCube(2, 2, 2, 12, ViewPerspective.CVSVP_BSQ, out SharedComposite bad) < 0);
            Assert.Null(bad);
            using var cube = Cube(2, 2, 2, (s, l, b) => b);
            // The cube has bands 0 and 1 and samples 0 and 1, so index 2 is out of range for both
            // calls.
            Assert.True(CubeGetSlice(cube, 2, true, out SharedImg slice) < 0);
            Assert.Null(slice);
            Assert.True(CubeGetSpectrumAsInteger(cube, 2, 0, out long[] spectrum) < 0);
            Assert.Null(spectrum);
            // Unlike in the colour test, no wavelengths were added to this cube's metadata, and
            // creating an interpolator fails.
            Assert.True(CreateInterpolator(cube, StdObserver.CVSSO_CIE1931_2deg, StdIlluminant.CVSSI_E, InterpolationMethod.CVSIM_linear, out SharedInterpolator noWavelengths) < 0);
            Assert.Null(noWavelengths);

            CubeGetMetaData(cube, out METADATA md);
            Assert.True(MetaDataGetAsStringW(md, Field.CVSFI_FileType, out string undefined) < 0);
            Assert.Null(undefined);
            // An undefined field has no type: the call fails and reports CVSFT_Invalid.
            Assert.True(MetaDataGetFieldType(md, Field.CVSFI_FileType, out FieldType type) < 0);
            Assert.Equal(FieldType.CVSFT_Invalid, type);
            // An empty string reads back as null with a good status.
            MetaDataSetAsStringW(md, Field.CVSFI_FileType, "");
            Assert.True(MetaDataGetAsStringW(md, Field.CVSFI_FileType, out string empty) >= 0);
            Assert.Null(empty);
        }
    }
}
