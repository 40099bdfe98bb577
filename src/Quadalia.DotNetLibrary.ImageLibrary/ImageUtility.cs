using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;

namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// ImageUtility class providing utility functions for operating with images.
    /// </summary>
    public class ImageUtility
    {
        private Bitmap _bitmap;
        private string _bitmapFilename;
        private Exif _exif;
        private FileInfo _fileInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageUtility"/> class.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        public ImageUtility(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageUtility"/> class.
        /// </summary>
        /// <param name="bitmapFilename">The bitmap filename.</param>
        public ImageUtility(string bitmapFilename)
        {
            _bitmap = new Bitmap(bitmapFilename);
            _bitmapFilename = bitmapFilename;
        }

        /// <summary>
        /// Finalizes the <see cref="Quadalia.DotNetLibrary.ImageLibrary.ImageUtility"/> instance (aka destructor).
        /// </summary>
        ~ImageUtility()
        {
            // Only a bitmap loaded from the file is this instance's own; a bitmap supplied by the
            // caller, or null, is left alone.
            if (_bitmapFilename != null)
            {
                _bitmap.Dispose();
            }
        }

        /// <summary>
        /// Frees resources used by the IDisposable System.Drawing.Bitmap member variables.
        /// </summary>
        public void Dispose()
        {
            // The finalizer is not suppressed, so the bitmap is disposed again when this object is
            // collected.
            _bitmap.Dispose();
        }

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        /// <value>The bitmap.</value>
        public Bitmap Bitmap
        {
            get
            {
                if (_bitmap == null && _bitmapFilename != null)
                {
                    // The bitmap is only reloaded from the file while the field is null; after
                    // Dispose the field still holds the disposed bitmap, so this does not bring it
                    // back.
                    _bitmap = new Bitmap(_bitmapFilename);
                }
                return _bitmap;
            }
        }

        /// <summary>
        /// Gets the bitmap filename.
        /// </summary>
        /// <value>The bitmap filename.</value>
        public string BitmapFilename
        {
            get { return _bitmapFilename; }
        }

        /// <summary>
        /// Gets the EXIF data.
        /// </summary>
        /// <value>The EXIF data.</value>
        public Exif Exif
        {
            get
            {
                if (_exif == null)
                {
                    // The Exif instance is cached and shares the same bitmap, which Exif never
                    // disposes.
                    _exif = new Exif(this.Bitmap);
                }
                return _exif;
            }
        }

        /// <summary>
        /// Gets the file info.
        /// </summary>
        /// <value>The file info.</value>
        public FileInfo FileInfo
        {
            get
            {
                if (_fileInfo == null && !string.IsNullOrEmpty(_bitmapFilename))
                {
                    _fileInfo = new FileInfo(_bitmapFilename);
                }
                return _fileInfo;
            }
        }

        /// <summary>
        /// Creates a thumbnail for the image.
        /// </summary>
        /// <param name="thumbnailFilePath">The thumbnail file path.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void CreateThumbnail(string thumbnailFilePath, int width, int height)
        {
            CreateThumbnail(thumbnailFilePath, width, height, InterpolationMode.Default);
        }

        /// <summary>
        /// Creates a thumbnail for the image.
        /// </summary>
        /// <param name="thumbnailFilePath">The thumbnail file path.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="interpolationMode">The interpolation mode used to render the image.</param>
        public void CreateThumbnail(string thumbnailFilePath, int width, int height, InterpolationMode interpolationMode)
        {
            if (thumbnailFilePath == null)
            {
                throw new ArgumentNullException("thumbnailFilePath");
            }

            string directoryToWriteTo = Path.GetDirectoryName(thumbnailFilePath);
            // A bare file name has no directory part, so the file is written to the current
            // directory without creating anything.
            if (!string.IsNullOrEmpty(directoryToWriteTo) &&
                !Directory.Exists(directoryToWriteTo))
            {
                Directory.CreateDirectory(directoryToWriteTo);
            }

            using (var thumbnailBitmap = CreateThumbnail(width, height, interpolationMode))
            {
                thumbnailBitmap.Save(thumbnailFilePath, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Creates a thumbnail system.drawing.Bitmap for the image
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>A Bitmap to be used and then disposed of when done. Otherwise a memory leak will occur.</returns>
        public Bitmap CreateThumbnail(int width, int height)
        {
            return CreateThumbnail(width, height, InterpolationMode.Default);
        }

        /// <summary>
        /// Creates a thumbnail system.drawing.Bitmap for the image
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="interpolationMode">The interpolation mode used to render the image.</param>
        /// <returns>A Bitmap to be used and then disposed of when done. Otherwise a memory leak will occur.</returns>
        public Bitmap CreateThumbnail(int width, int height, InterpolationMode interpolationMode)
        {
            // The larger of the two ratios is the scale that fits the image inside width by height
            // with its aspect ratio kept; a 4000x3000 image into 200x200 gives ratios 20 and 15,
            // so the scale is 20 and the result is 200x150.
            float widthRatio = (float)this.Bitmap.Width / width;
            float heightRatio = (float)this.Bitmap.Height / height;
            float maxRatio = Math.Max(widthRatio, heightRatio);

            // Clamping to 1 keeps images smaller than the box at their own size instead of
            // enlarging them.
            if (maxRatio < 1.0)
            {
                maxRatio = 1.0f;
            }
            var newWidth = (int)Math.Round(this.Bitmap.Width / maxRatio, 0);
            var newHeight = (int)Math.Round(this.Bitmap.Height / maxRatio, 0);
            Bitmap thumbnailBitmap = new Bitmap(newWidth, newHeight);

            Graphics graphic = Graphics.FromImage(thumbnailBitmap);
            graphic.InterpolationMode = interpolationMode;
            // The drawn height is recomputed from the width with integer division, so it can
            // differ by a pixel from newHeight; for 4000x3000 at width 200 it is 600000/4000 =
            // 150.
            graphic.DrawImage(Bitmap, new Rectangle(0, 0, newWidth,
                newWidth * Bitmap.Height / Bitmap.Width));
            graphic.Dispose();

            return thumbnailBitmap;
        }

        /// <summary>
        /// Computes the hash of the image using SHA1.
        /// </summary>
        /// <returns>A byte array representing the SHA1 hash of the image.</returns>
        public byte[] ComputeHash()
        {
            var stream = new MemoryStream();
            // The hash covers the JPEG re-encoding of the decoded bitmap, not the original file
            // bytes, so it depends on the encoder and on the pixels rather than on the file
            // contents.
            this.Bitmap.Save(stream, ImageFormat.Jpeg);

            var hash = new SHA1Managed();
            return hash.ComputeHash(stream.ToArray());
        }

        /// <summary>
        /// Computes the base64 form of the SHA1 hash of the image.
        /// </summary>
        /// <returns>A base 64 string representation of the SHA1 hash of the image.</returns>
        public string ComputeBase64Hash()
        {
            return Convert.ToBase64String(this.ComputeHash());
        }

        /// <summary>
        /// A callback function required to generate a thumbnail image
        /// </summary>
        /// <returns>Always false.</returns>
        public static bool ThumbnailCallback()
        {
            return false;
        }
    }
}
