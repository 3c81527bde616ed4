using System;
using Xunit;

namespace Ixvevio.Tests
{
    public class CoreTests
    {
        [Fact]
        public void SharingAddsAReferenceAndDisposeReleasesOnce()
        {
            IntPtr img = Host.Image8(4, 4, 1, (p, x, y) => 0);
            Assert.Equal(1, Host.RefCount(img));

            var shared = new SharedImg(img, true);
            Assert.Equal(2, Host.RefCount(img));
            shared.Dispose();
            Assert.Equal(1, Host.RefCount(img));
            shared.Dispose();
            Assert.Equal(1, Host.RefCount(img));
            Assert.True(shared.Disposed);

            // One of the Ixvevio folder's wrappers over the same object, with the reference taken by default.
            var angle = new SharedAngle(img);
            Assert.Equal(2, Host.RefCount(img));
            angle.Dispose();
            angle.Dispose();
            Assert.Equal(1, Host.RefCount(img));

            // Not shared: the wrapper takes over the caller's reference.
            Host.ReleaseObject(ref img);
            Assert.Equal(IntPtr.Zero, img);
            IntPtr owned = Host.Image8(2, 2, 1, (p, x, y) => 0);
            using (new SharedImg(new Image.IMG(owned)))
                Assert.Equal(1, Host.RefCount(owned));
        }

        [Fact]
        public void HandlesConvertAsTheFoldersUseThem()
        {
            IntPtr img = Host.Image8(2, 2, 1, (p, x, y) => 0);
            Image.IMG typed = (Image.IMG)img;
            IntPtr back = typed;
            Assert.Equal(img, back);
            Assert.Equal(img, typed.ToIntPtr());
            Assert.Equal(img, (IntPtr)(Image.OBJ)new Core.COMPOSITE(img));

            using (var shared = new SharedImg(img, true))
                Assert.Equal(img, ((Image.IMG)shared).ToIntPtr());
            Assert.Equal(IntPtr.Zero, ((Image.IMG)(SharedImg)null).ToIntPtr());
            Assert.Equal(IntPtr.Zero, (IntPtr)(Image.OBJ)null);
            Assert.Equal(IntPtr.Zero, ((Foundation.ANGLE)(SharedAngle)null).ToIntPtr());
            Assert.True(Error.CVC_ERROR(2) < 0);
            Host.Release(img);
        }
    }
}
