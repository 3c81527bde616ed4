/*
 * Checks the labelled sample list API from end to end: how data and label types are built,
 * compared and matched against items; how items are added, looked up, relabelled and deleted; how
 * a list survives a store and load; and how whole lists are rebuilt through label and data
 * callbacks. Each test builds its inputs from the ramp image and the image list helpers. It treats
 * a return of 0 as success and a negative value as failure. It releases the native images it made
 * with Host.Release, while the list wrappers are disposed through using.
 */
using System;
using System.IO;
using Xunit;

namespace Ixvevio.Tests
{
    public class SilTests
    {
        // A 10 x 8 one-plane image whose pixel (x, y) is x + 10 * y.
        private static Image.IMG Ramp(int planes = 1)
        {
            // Plane p adds 100 * p to each pixel, so with three planes the pixel (4, 3) of plane 2
            // is 4 + 30 + 200 = 234, the value the colour test expects.
            return new Image.IMG(Host.Image8(10, 8, planes, (p, x, y) => (byte)(x + 10 * y + 100 * p)));
        }

        // A list of 4 x 3 one-plane 8-bit samples whose origin is pixel (1, 1) of the sample.
        private static SharedSil ImageList()
        {
            // The last two arguments are the origin: the same call with 3, 2 in those places
            // reports a feature window of (0, 0, 8, 6, 3, 2) in the first test, which is the whole
            // sample.
            return Sil.Create(Sil.CreateLabelTypeString(), Sil.CreateDataTypeImageEx(4, 3, 1, 1, 1, 1));
        }

        /// <summary>
        /// Compares two lists by value rather than by object: the counts, both types, each label
        /// with its excluded flag and reference count, and each item together with the index of its
        /// first label in its own list. Comparing label indexes checks that every item still points
        /// at the label in the same position after a round trip.
        /// </summary>
        private static void AssertSameList(SharedSil a, SharedSil b)
        {
            Assert.Equal(a.NumLabelEntries, b.NumLabelEntries);
            Assert.Equal(a.NumDataEntries, b.NumDataEntries);
            Assert.Equal(0, Sil.CompareDataTypes(a.GetDataType(), b.GetDataType()));
            Assert.Equal(0, Sil.CompareLabelTypes(a.GetLabelType(), b.GetLabelType()));
            for (int i = 0; i < a.NumLabelEntries; i++)
            {
                Assert.Equal(0, Sil.CompareLabels(a.GetLabel(i), b.GetLabel(i)));
                Assert.Equal(a.GetLabel(i).ExcludedFlag, b.GetLabel(i).ExcludedFlag);
                Assert.Equal(a.GetLabel(i).NumDataReferences, b.GetLabel(i).NumDataReferences);
            }
            for (int i = 0; i < a.NumDataEntries; i++)
            {
                Assert.Equal(0, Sil.CompareData(a.GetData(i), b.GetData(i)));
                Assert.Equal(a.GetLabelIndex(a.GetData(i).GetLabelReference(0)), b.GetLabelIndex(b.GetData(i).GetLabelReference(0)));
            }
        }

        [Fact]
        public void TypesAreComparedAndItemsVerifiedAgainstThem()
        {
            // The last six arguments come back from GetFeatureWindow as left, top, width, height,
            // and origin x and y.
            using var window = Sil.CreateDataTypeImage(8, 6, 1, 1, 1, 1, 5, 4, 3, 2);
            Assert.Equal(0, window.GetFeatureWindow(out int l, out int t, out int w, out int h, out int ox, out int oy));
            Assert.Equal((1, 1, 5, 4, 3, 2), (l, t, w, h, ox, oy));
            // Fringes are the margins around the window: left 1 and top 1 as set, right 8 - 1 - 5
            // = 2 and bottom 6 - 1 - 4 = 1.
            Assert.Equal(0, window.GetFringes(out l, out t, out int r, out int b));
            Assert.Equal((1, 1, 2, 1), (l, t, r, b));
            Assert.Equal(0, window.GetImageDataGeometry(out w, out h, out int dim, out int dt));
            Assert.Equal((8, 6, 1, 1), (w, h, dim, dt));
            // A window that starts at x 4 with width 5 would end at 9, past the 8-pixel width, so
            // it is refused.
            Assert.True(window.SetFeatureWindow(4, 0, 5, 6, 0, 0) < 0);

            using var whole = Sil.CreateDataTypeImageEx(8, 6, 1, 1, 3, 2);
            whole.GetFeatureWindow(out l, out t, out w, out h, out ox, out oy);
            Assert.Equal((0, 0, 8, 6, 3, 2), (l, t, w, h, ox, oy));
            // Types that differ only in their window do not compare equal; once the whole-image
            // type takes the same window, they match.
            Assert.True(Sil.CompareDataTypes(window, whole) > 0);
            Assert.Equal(0, whole.SetFeatureWindow(1, 1, 5, 4, 3, 2));
            Assert.Equal(0, Sil.CompareDataTypes(window, whole));

            using var vector = Sil.CreateDataTypeFloatVector(3);
            Assert.Equal(3, vector.FloatVectorDataDim);
            Assert.Equal(-1, window.FloatVectorDataDim);
            // An image data type sorts before a float vector type, and a string label type sorts
            // before a vector label type.
            Assert.True(Sil.CompareDataTypes(window, vector) < 0);
            using var text = Sil.CreateLabelTypeString();
            using var pair = Sil.CreateLabelTypeFloatVector(2);
            Assert.Equal(2, pair.FloatVectorLabelDim);
            Assert.Equal(-1, text.FloatVectorLabelDim);
            Assert.True(Sil.CompareLabelTypes(text, pair) < 0);
            Assert.Equal(0, Sil.CompareLabelTypes(pair, Sil.CreateLabelTypeFloatVector(2)));
            // A 9-pixel-wide window cannot fit in an 8-pixel image, so creation gives null rather
            // than a type.
            Assert.Null(Sil.CreateDataTypeImage(8, 6, 1, 1, 0, 0, 9, 6, 0, 0));

            Image.IMG img = Ramp();
            // An item is compatible only when its size matches the type's full image size, 8 x 6
            // here, not just the window; 8 x 5 fails. Vector items and vector labels must have
            // exactly the type's dimension.
            Assert.True(Sil.VerifyDataCompatibility(Sil.CreateImageData(img, 2, 2, 8, 6), window));
            Assert.False(Sil.VerifyDataCompatibility(Sil.CreateImageData(img, 2, 2, 8, 5), window));
            Assert.True(Sil.VerifyDataCompatibility(Sil.CreateVectorData(new float[] { 1, 2, 3 }), vector));
            Assert.False(Sil.VerifyDataCompatibility(Sil.CreateVectorData(new float[] { 1, 2 }), vector));
            Assert.True(Sil.VerifyLabelCompatibility(Sil.CreateStringLabel("a"), text));
            Assert.False(Sil.VerifyLabelCompatibility(Sil.CreateStringLabel("a"), pair));
            Assert.True(Sil.VerifyLabelCompatibility(Sil.CreateVectorLabel(new float[] { 1, 2 }), pair));
            Host.Release(img);
        }

        [Fact]
        public void DataAndLabelsCompareLexicographically()
        {
            // Vectors compare element by element and the first difference decides, so {1, 5} is
            // greater than {1, 2, 4} even though it is shorter.
            Assert.True(Sil.CompareData(Sil.CreateVectorData(new float[] { 1, 2, 3 }), Sil.CreateVectorData(new float[] { 1, 2, 4 })) < 0);
            Assert.True(Sil.CompareData(Sil.CreateVectorData(new float[] { 1, 5 }), Sil.CreateVectorData(new float[] { 1, 2, 4 })) > 0);
            Assert.Equal(0, Sil.CompareData(Sil.CreateVectorData(new float[] { 7 }), Sil.CreateVectorData(new float[] { 7 })));
            Image.IMG img = Ramp();
            // Image data are cut from the given top-left corner, so the first pixels are 0 and 1
            // and the left cut sorts first.
            Assert.True(Sil.CompareData(Sil.CreateImageData(img, 0, 0, 3, 3), Sil.CreateImageData(img, 1, 0, 3, 3)) < 0);
            Assert.Equal(0, Sil.CompareData(Sil.CreateImageData(img, 1, 2, 3, 3), Sil.CreateImageData(img, 1, 2, 3, 3)));
            Host.Release(img);

            Assert.True(Sil.CompareLabels(Sil.CreateStringLabel("apple"), Sil.CreateStringLabel("banana")) < 0);
            Assert.Equal(0, Sil.CompareLabels(Sil.CreateStringLabel("pear"), Sil.CreateStringLabel("pear")));
            // {2} beats {1, 9} on its first element alone; a string label sorts before any vector
            // label.
            Assert.True(Sil.CompareLabels(Sil.CreateVectorLabel(new float[] { 2 }), Sil.CreateVectorLabel(new float[] { 1, 9 })) > 0);
            Assert.True(Sil.CompareLabels(Sil.CreateStringLabel("z"), Sil.CreateVectorLabel(new float[] { 0 })) < 0);
        }

        [Fact]
        public void StoreThenLoadGivesTheSameItemsLabelsAndReferences()
        {
            // A fresh directory for each run keeps other files out of the way; the non-ASCII file
            // name and comment check that names and text survive the round trip.
            string dir = Path.Combine(Path.GetTempPath(), "sil-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Image.IMG img = Ramp();
            using var images = ImageList();
            Assert.Equal(0, images.AddNamedImageItem("bar", img, 2, 2));
            Assert.Equal(0, images.AddNamedImageItem("dot", img, 5, 4));
            Assert.Equal(0, images.AddNamedImageItem("bar", img, 7, 6));
            // Label 1 is "dot", since labels are indexed in the order their names first appear.
            images.GetLabel(1).ExcludedFlag = true;
            images.Comment = "Prüfung ✓";
            Assert.Equal(0, images.SetMaskData(Sil.CreateImageData(img, 0, 0, 4, 3)));
            using var vectors = Sil.Create(Sil.CreateLabelTypeFloatVector(2), Sil.CreateDataTypeFloatVector(3));
            Assert.Equal(0, vectors.AddRegressionVectorItem(new float[] { 0.5f, -1 }, new float[] { 1, 2, 3 }));
            Assert.Equal(0, vectors.AddRegressionVectorItem(new float[] { 1e-7f, 3 }, new float[] { 4, 5, 6.25f }));

            // Both lists go to the same file, with the second store replacing the first, so each
            // load reads what was just stored.
            foreach (var list in new[] { images, vectors })
            {
                string file = Path.Combine(dir, "liste-ü.sil");
                // The modification date stays at MinValue until the first store, then lies between
                // creation and now; the loaded list keeps both dates.
                Assert.Equal(DateTime.MinValue, list.ModificationDate);
                Assert.Equal(0, Sil.Store(list, file));
                Assert.InRange(list.ModificationDate, list.CreationDate, DateTime.UtcNow);
                Assert.Equal(0, Sil.Load(file, out SharedSil loaded));
                AssertSameList(list, loaded);
                Assert.Equal(list.Comment, loaded.Comment);
                Assert.Equal(list.CreationDate, loaded.CreationDate);
                Assert.Equal(list.ModificationDate, loaded.ModificationDate);
                // Only the image list has a mask; the vector list must load back without one.
                Assert.Equal(list.GetMaskData() == null, loaded.GetMaskData() == null);
                if (list.GetMaskData() != null)
                    Assert.Equal(0, Sil.CompareData(list.GetMaskData(), loaded.GetMaskData()));
            }
            Assert.Equal("Prüfung ✓", images.Comment);
            // A missing file gives a negative code and a null list.
            Assert.True(Sil.Load(Path.Combine(dir, "missing.sil"), out SharedSil none) < 0);
            Assert.Null(none);
            Host.Release(img);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ItemsOfEachKindAreAdded()
        {
            Image.IMG img = Ramp(), rgb = Ramp(3);
            using var images = ImageList();
            // The sample's origin (1, 1) lands on (5, 4): its top-left pixel is (4, 3) of the source.
            Assert.Equal(0, images.AddNamedImageItem("a", img, 5, 4));
            Assert.Equal(0, images.AddNamedImageItem("a", img, 3, 1));
            Assert.Equal(0, images.AddItem(Sil.CreateImageData(img, 6, 5, 4, 3), Sil.CreateStringLabel("b")));
            // The two "a" items share one label, so three items give two labels.
            Assert.Equal((2, 3), (images.NumLabelEntries, images.NumDataEntries));
            using (SharedImg sample = images.GetData(0).GetSharedImgData())
                Assert.Equal(new byte[] { 34, 35, 36, 37, 44, 45, 46, 47, 54, 55, 56, 57 }, Host.Plane8(sample.Handle, 0));
            // CreateImageData takes the top-left corner, so pixel 1 of the item cut at (6, 5) is
            // (7, 5), which is 7 + 50 = 57.
            Assert.Equal(57, Host.Plane8(images.GetData(2).GetImageData(), 0)[1]);
            // Origin (1, 1) at (9, 7) puts the top-left at (8, 6), and a 4 x 3 sample from there
            // runs past the 10 x 8 image, so the add fails.
            Assert.True(images.AddNamedImageItem("a", img, 9, 7) < 0);
            // The list already holds one-plane items, so the Ex adder refuses a three-plane image.
            // On the empty list below the same call succeeds, and the type then reports three
            // planes.
            Assert.True(images.AddNamedImageItemEx("c", rgb, 5, 4) < 0);

            using var colour = ImageList();
            Assert.Equal(0, colour.AddNamedImageItemEx("c", rgb, 5, 4));
            colour.GetDataType().GetImageDataGeometry(out int w, out int h, out int planes, out int dt);
            Assert.Equal((4, 3, 3), (w, h, planes));
            Assert.Equal(234, Host.Plane8(colour.GetData(0).GetImageData(), 2)[0]);

            // With origin (0, 0), the given point is the sample's top-left pixel.
            using var regression = Sil.Create(Sil.CreateLabelTypeFloatVector(2), Sil.CreateDataTypeImageEx(4, 3, 1, 1, 0, 0));
            Assert.Equal(0, regression.AddRegressionImageItem(new float[] { 1, 2 }, img, 0, 0));
            Assert.Equal(0, regression.AddRegressionImageItem(new float[] { 1, 2 }, img, 1, 0));
            Assert.Equal(0, regression.AddRegressionImageItemEx(new float[] { 3, 4 }, img, 2, 0));
            // Regression items get a label each, even when two label vectors are equal, unlike
            // named items, which share a label by name.
            Assert.Equal((3, 3), (regression.NumLabelEntries, regression.NumDataEntries));
            Assert.Equal(new float[] { 3, 4 }, regression.GetLabel(2).GetFloatVectorLabel());
            // ToString puts the elements in parentheses, each formatted with F2 in the current
            // culture, so the expected text is built the same way.
            Assert.Equal($"({3f:F2}, {4f:F2})", regression.GetLabel(2).ToString());
            Assert.Equal(TSilLabelType.SLT_Float, regression.LabelType);
            Assert.Equal(TSilDataType.SDT_ImageData, regression.DataType);

            using var vectors = Sil.Create(Sil.CreateLabelTypeString(), Sil.CreateDataTypeFloatVector(2));
            Assert.Equal(0, vectors.AddNamedVectorItem("x", new float[] { 1, 2 }));
            Assert.Equal(0, vectors.AddNamedVectorItem("x", new float[] { 3, 4 }));
            // A three-element vector does not match the list's dimension of 2.
            Assert.True(vectors.AddNamedVectorItem("y", new float[] { 1, 2, 3 }) < 0);
            Assert.Equal(new float[] { 3, 4 }, vectors.GetData(1).GetFloatVectorData());
            Assert.Equal("x", vectors.GetLabel(0).GetStringLabel());
            // Asking a string label for its vector gives null, not an error.
            Assert.Null(vectors.GetLabel(0).GetFloatVectorLabel());
            Assert.Equal((TSilLabelType.SLT_String, TSilDataType.SDT_FloatData), (vectors.LabelType, vectors.DataType));
            using var pairs = Sil.Create(Sil.CreateLabelTypeFloatVector(1), Sil.CreateDataTypeFloatVector(1));
            Assert.Equal(0, pairs.AddRegressionVectorItem(new float[] { 9 }, new float[] { 8 }));
            Assert.Equal(new float[] { 9 }, pairs.GetData(0).GetLabelReference(0).GetFloatVectorLabel());
            Host.Release(img);
            Host.Release(rgb);
        }

        [Fact]
        public void LabelsChangeItemsAreDeletedAndTheMaskIsSet()
        {
            using var list = Sil.Create(Sil.CreateLabelTypeString(), Sil.CreateDataTypeFloatVector(1));
            // The labels end up as a (items 0 and 2), b (item 1) and c (items 3 and 4).
            foreach (var (name, value) in new[] { ("a", 1f), ("b", 2f), ("a", 3f), ("c", 4f), ("c", 5f) })
                Assert.Equal(0, list.AddNamedVectorItem(name, new[] { value }));
            Assert.Equal(0, list.ChangeStringLabel(1, "B"));
            Assert.Equal("B", list.GetLabel(1).GetStringLabel());
            // A string list refuses a vector label.
            Assert.True(list.ChangeVectorLabel(1, new float[] { 1 }) < 0);

            // Deleting the only item of "B" deletes the label; deleting one of two keeps "a".
            Assert.Equal(0, list.DeleteData(1));
            Assert.Equal((2, 4), (list.NumLabelEntries, list.NumDataEntries));
            Assert.Equal(0, list.DeleteData(0));
            // With items 0 and 1 gone, the remaining data are 3 under "a" and 4 and 5 under "c";
            // position 0 of "a" is now the value 3.
            Assert.Equal(new float[] { 3 }, list.GetDataByLabel(0, 0).GetFloatVectorData());
            // Label "a" has only one item left, so this call fails.
            Assert.True(list.DeleteDataByLabel(0, 1) < 0);
            // After this call and the deletion of label 0 below, only "c" with the value 4
            // remains, so this call removed the value-5 item, which sits at data index 2.
            Assert.Equal(0, list.DeleteDataByLabel(1, 2));
            // Deleting a label also deletes its items.
            Assert.Equal(0, list.DeleteLabel(0));
            Assert.Equal((1, 1), (list.NumLabelEntries, list.NumDataEntries));
            Assert.Equal(new float[] { 4 }, list.GetData(0).GetFloatVectorData());
            // Only one label is left, so index 1 is out of range.
            Assert.True(list.DeleteLabel(1) < 0);

            using var regression = Sil.Create(Sil.CreateLabelTypeFloatVector(2), Sil.CreateDataTypeFloatVector(1));
            regression.AddRegressionVectorItem(new float[] { 1, 2 }, new float[] { 0 });
            Assert.Equal(0, regression.ChangeVectorLabel(0, new float[] { 5, 6 }));
            Assert.Equal(new float[] { 5, 6 }, regression.GetLabel(0).GetFloatVectorLabel());
            // The new vector must keep the label type's dimension of 2.
            Assert.True(regression.ChangeVectorLabel(0, new float[] { 5 }) < 0);

            Assert.Null(list.GetMaskData());
            SharedSilData mask = Sil.CreateVectorData(new float[] { 0, 1 });
            Assert.Equal(0, list.SetMaskData(mask));
            Assert.Equal(0, Sil.CompareData(mask, list.GetMaskData()));
            // Passing null clears the mask.
            Assert.Equal(0, list.SetMaskData(null));
            Assert.Null(list.GetMaskData());

            Assert.Equal("", list.Comment);
            list.Comment = "first";
            // Setting null reads back as an empty string, as it does for a new list.
            list.Comment = null;
            Assert.Equal("", list.Comment);
        }

        [Fact]
        public void CountsStatisticsDatesIndexesAndReferences()
        {
            // Taken one second early, which gives the creation date check below a second of slack.
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            using var list = Sil.Create(Sil.CreateLabelTypeString(), Sil.CreateDataTypeFloatVector(1));
            Assert.InRange(list.CreationDate, before, DateTime.UtcNow);
            Assert.Equal(DateTime.MinValue, list.ModificationDate);
            foreach (var (name, value) in new[] { ("a", 1f), ("b", 2f), ("a", 3f), ("a", 4f), ("c", 5f), ("c", 6f) })
                list.AddNamedVectorItem(name, new[] { value });
            // Label "a" has 3 items, "b" has 1 and "c" has 2: three classes, a minimum of 1, a
            // maximum of 3 and an average of 6 / 3 = 2.0.
            Assert.Equal((3, 1, 3, 2.0), (list.NumClasses, list.MinSampleCount, list.MaxSampleCount, list.AverageSampleCount));
            Assert.Equal(3, list.GetNumDataReferencesByLabel(0));
            Assert.Equal(1, list.GetNumDataReferencesByLabel(1));

            SharedSilLabel a = list.GetLabel(0);
            Assert.Equal(0, list.GetLabelIndex(a));
            Assert.Equal(3, a.NumDataReferences);
            // The third item of "a" is the value 4, which is data index 3 in the whole list.
            SharedSilData third = a.GetDataReference(2);
            Assert.Equal(3, list.GetDataIndex(third));
            Assert.Equal(new float[] { 4 }, third.GetFloatVectorData());
            Assert.Equal(0, Sil.CompareData(third, list.GetDataByLabel(0, 2)));
            Assert.Equal(1, third.NumLabelReferences);
            Assert.Equal(0, Sil.CompareLabels(a, third.GetLabelReference(0)));
            // Each item has one label reference, so index 1 gives null, as does a fourth data
            // reference of "a".
            Assert.Null(third.GetLabelReference(1));
            Assert.Null(a.GetDataReference(3));
            // New objects with equal values are not found, so the index lookups match the list's
            // own objects, not their values.
            Assert.Equal(-1, list.GetDataIndex(Sil.CreateVectorData(new float[] { 4 })));
            Assert.Equal(-1, list.GetLabelIndex(Sil.CreateStringLabel("a")));
            // Indexes past the end give null rather than throwing.
            Assert.Null(list.GetData(6));
            Assert.Null(list.GetLabel(3));
            Assert.Null(list.GetDataByLabel(1, 1));
            Assert.False(a.ExcludedFlag);
            // Setting the flag on the label fetched earlier shows through a fresh GetLabel, so
            // both refer to the list's own label.
            a.ExcludedFlag = true;
            Assert.True(list.GetLabel(0).ExcludedFlag);
        }

        [Fact]
        public void LabelAndDataListsAreTransformedWithCallbacks()
        {
            using var list = Sil.Create(Sil.CreateLabelTypeString(), Sil.CreateDataTypeFloatVector(2));
            // The items in order are cat 1, dog 2, cow 3 and cat 4, each vector being (x, 10 x).
            foreach (var (name, x) in new[] { ("cat", 1f), ("dog", 2f), ("cow", 3f), ("cat", 4f) })
                list.AddNamedVectorItem(name, new[] { x, 10 * x });

            // Labels: "cat" and "cow" merge into "c...", "dog" is left out with its item.
            SharedSil merged = Sil.TransformLabelList(list, (SharedSilLabel l, out SharedSilLabel o) =>
            {
                string s = l.GetStringLabel();
                // A null output with a true return drops the label and all its items; the equal
                // new labels made from "cat" and "cow" become one.
                o = s == "dog" ? null : Sil.CreateStringLabel(s.Substring(0, 1) + "...");
                return true;
            });
            Assert.Equal((1, 3), (merged.NumLabelEntries, merged.NumDataEntries));
            Assert.Equal("c...", merged.GetLabel(0).GetStringLabel());
            // Without "dog", the items are cat 1, cow 3 and cat 4, so index 2 is cow's (3, 30).
            Assert.Equal(new float[] { 3, 30 }, merged.GetData(2).GetFloatVectorData());
            // The source list is left unchanged.
            Assert.Equal(3, list.NumLabelEntries);

            // Data: every vector is summed into a one-element vector, under the same labels.
            SharedSil sums = Sil.TransformDataList(list, (SharedSilData d, out SharedSilData o) =>
            {
                float[] v = d.GetFloatVectorData();
                o = Sil.CreateVectorData(new[] { v[0] + v[1] });
                return true;
            });
            // The data type follows the callback's output, so the dimension drops from 2 to 1;
            // item 3 is 4 + 40 = 44.
            Assert.Equal((3, 4), (sums.NumLabelEntries, sums.NumDataEntries));
            Assert.Equal(1, sums.GetDataType().FloatVectorDataDim);
            Assert.Equal(new float[] { 44 }, sums.GetData(3).GetFloatVectorData());
            Assert.Equal("cat", sums.GetData(3).GetLabelReference(0).GetStringLabel());
            Assert.Equal(new float[] { 4, 40 }, list.GetData(3).GetFloatVectorData());

            // A callback that reports failure fails the whole transform.
            Assert.Null(Sil.TransformDataList(list, (SharedSilData d, out SharedSilData o) => { o = null; return false; }));
        }

        [Fact]
        public void ImportFromMantoReportsTheLibrarysError()
        {
            // The test never creates this file; the call gives a negative code and a null list.
            Assert.True(Sil.ImportFromManto(Path.Combine(Path.GetTempPath(), "any.clf"), out SharedSil sil) < 0);
            Assert.Null(sil);
        }

        [Fact]
        public void NullOrEmptyArraysGiveTheErrorCodeWithoutANativeCall()
        {
            using var list = Sil.Create(Sil.CreateLabelTypeFloatVector(1), Sil.CreateDataTypeFloatVector(1));
            Image.IMG img = Ramp();
            Assert.Equal(0, list.AddRegressionVectorItem(new float[] { 1 }, new float[] { 2 }));
            // A null array and an empty one both fail with the same error code, and the checks
            // after the loop show that the list did not change.
            foreach (float[] bad in new[] { null, new float[0] })
            {
                Assert.Equal(Error.CVC_ERROR(2), list.ChangeVectorLabel(0, bad));
                Assert.Equal(Error.CVC_ERROR(2), list.AddNamedVectorItem("a", bad));
                Assert.Equal(Error.CVC_ERROR(2), list.AddRegressionImageItem(bad, img, 0, 0));
                Assert.Equal(Error.CVC_ERROR(2), list.AddRegressionImageItemEx(bad, img, 0, 0));
                Assert.Equal(Error.CVC_ERROR(2), list.AddRegressionVectorItem(bad, new float[] { 1 }));
                Assert.Equal(Error.CVC_ERROR(2), list.AddRegressionVectorItem(new float[] { 1 }, bad));
                Assert.Null(Sil.CreateVectorLabel(bad));
                Assert.Null(Sil.CreateVectorData(bad));
            }
            // The label and the single item added before the loop are untouched.
            Assert.Equal(new float[] { 1 }, list.GetLabel(0).GetFloatVectorLabel());
            Assert.Equal(1, list.NumDataEntries);
            // A null or empty string and a null image give null instead of a label or data object.
            Assert.Null(Sil.CreateStringLabel(null));
            Assert.Null(Sil.CreateStringLabel(""));
            Assert.Null(Sil.CreateImageData(null, 0, 0, 1, 1));
            Host.Release(img);
        }
    }
}
