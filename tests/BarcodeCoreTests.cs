/*
 * Checks two parts of the barcode layer that need no drawn code. One is that every message
 * resource the reader can throw with has text. The other is that an ImagePlane built from a raw
 * handle reports its image's handle, its plane index and the full bounds, without taking a
 * reference.
 */
using System;
using System.Linq;
using System.Reflection;
using Evtetix.Ixvevio;
using Evtetix.Ixvevio.Barcode;
using Xunit;

namespace Ixvevio.Tests
{
    /// <summary>
    /// The parts of Evtetix.Ixvevio.Barcode and its Evtetix.Ixvevio core that run without the barcode stand-in.
    /// </summary>
    public class BarcodeCoreTests
    {
        [Fact]
        public void EveryMessageTheReaderThrowsWithHasText()
        {
            Type messages = typeof(Reader).Assembly.GetType("Evtetix.Ixvevio.Barcode.Properties.Messages");
            var keys = messages.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).ToList();
            // Ten string properties are expected, so adding a message key means raising this
            // count.
            Assert.Equal(10, keys.Count);
            foreach (var key in keys)
                Assert.False(string.IsNullOrWhiteSpace((string)key.GetValue(null)), key.Name);
            Assert.Equal("Argument has to be between {0} and {2}",
                messages.GetProperty("ValueOutOfRange", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        }

        [Fact]
        public void APlaneOfANativeImageSearchesItsWholeImage()
        {
            // The image is 7 wide, 5 high and has 3 planes, so its last column is 6 and its last
            // row is 4.
            IntPtr img = Host.Image8(7, 5, 3, (p, x, y) => 0);
            ImagePlane plane = ImagePlane.FromHandle(img, 2);
            Assert.Equal(img, plane.Parent.Handle);
            Assert.Equal(2, plane.Plane);
            Rect bounds = plane.Parent.Bounds;
            Assert.Equal((0, 0, 6, 4), (bounds.Left, bounds.Top, bounds.Right, bounds.Bottom));
            // A count of 1 after creating the image shows that FromHandle added no reference, so
            // the single Release below frees it.
            Assert.Equal(1, Host.RefCount(img));
            Host.Release(img);
        }
    }
}
