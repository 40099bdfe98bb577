/*
 * Tests ImageUtility on the 160x120 test photo: fitting thumbnails into a box, writing them as
 * JPEG, SHA-1 hashing, and leaving a caller's bitmap usable after the wrappers around it are
 * collected. Photo is resolved under the test output directory and reused by the other test
 * classes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using Quadalia.DotNetLibrary.ImageLibrary;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public class ImageUtilityTests
    {
        internal static readonly string Photo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "photo.jpg");

        [Fact]
        public void CreateThumbnailWritesJpegKeepingAspectIntoNewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "sub");
            string thumbnail = Path.Combine(folder, "thumb.jpg");

            // Neither the folder nor its sub folder exists yet, so CreateThumbnail must create
            // them; fitting 160x120 into 100x100 scales by 100/160 to give 100x75.
            new ImageUtility(Photo).CreateThumbnail(thumbnail, 100, 100);

            using (var written = new Bitmap(thumbnail))
            {
                Assert.Equal(ImageFormat.Jpeg, written.RawFormat);
                Assert.Equal(new Size(100, 75), written.Size);
            }
        }

        [Fact]
        public void CreateThumbnailBitmapNeverEnlarges()
        {
            var imageUtility = new ImageUtility(Photo);

            // Height limits this box: 60/120 = 0.5 gives 80x60. A box larger than the photo
            // returns it at its own 160x120.
            using (var thumbnail = imageUtility.CreateThumbnail(300, 60))
                Assert.Equal(new Size(80, 60), thumbnail.Size);
            using (var thumbnail = imageUtility.CreateThumbnail(1000, 1000))
                Assert.Equal(new Size(160, 120), thumbnail.Size);
        }

        [Fact]
        public void ComputeHashIsSha1OfImageAndBase64Form()
        {
            var imageUtility = new ImageUtility(Photo);

            byte[] hash = imageUtility.ComputeHash();

            Assert.Equal(20, hash.Length);
            Assert.Equal(Convert.ToBase64String(hash), imageUtility.ComputeBase64Hash());
            // The hash of a blank bitmap differs from the photo's.
            Assert.NotEqual(hash, new ImageUtility(new Bitmap(16, 16)).ComputeHash());
        }

        /// <summary>
        /// NoInlining keeps the wrappers inside this frame, so once it returns nothing references
        /// them and GC.Collect can finalize them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WrapAndDrop(Bitmap bitmap)
        {
            new ImageUtility(bitmap).Exif.ToString();
            new ImageUtility((Bitmap)null).ToString();
        }

        [Fact]
        public void CollectedWrappersLeaveCallersBitmapUsable()
        {
            var bitmap = new Bitmap(Photo);

            WrapAndDrop(bitmap);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Reading Width would throw if a wrapper's finalizer had disposed the caller's bitmap.
            Assert.Equal(160, bitmap.Width);
        }
    }
}
