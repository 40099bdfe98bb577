/*
 * Checks that Exif reads camera tags and GPS data from the test photo, falls back to nulls and
 * NotSpecified on a bitmap with no tags, and reads damaged or unusual tags without throwing. Tags
 * are reached either through ImageUtility.Exif or by building Exif directly on a Bitmap.
 */
using System;
using System.Drawing;
using System.Text;
using Quadalia.DotNetLibrary.ImageLibrary;
using Quadalia.DotNetLibrary.ProtocolLibrary.GPS;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public class ExifTests
    {
        [Fact]
        public void ReadsCameraTagsFromPhoto()
        {
            var imageUtility = new ImageUtility(ImageUtilityTests.Photo);
            Exif exif = imageUtility.Exif;

            Assert.Equal("Quadalia", exif.Make);
            Assert.Equal("TestCam 1", exif.Model);
            Assert.Equal(TiffOrientation.TopLeft, exif.Orientation);
            // XResolution is nullable, and its value is a rational turned into a decimal by
            // ToDecimal.
            Assert.Equal(72m, exif.XResolution.Value.ToDecimal());
            Assert.Equal(TiffResolutionUnit.Inches, exif.ResolutionUnit);
            Assert.Equal(new DateTime(2008, 7, 14, 13, 45, 9), exif.DateTimeOriginal);
            Assert.Equal(ExifColorSpace.sRGB, exif.ColorSpace);
            // The raw GDI+ type code of ExifVersion must cast to ArrayOfBytesOfAnyDataType, which
            // ties the enum's numbering to those codes.
            Assert.Equal(ExifPropertyItemType.ArrayOfBytesOfAnyDataType, (ExifPropertyItemType)imageUtility.Bitmap.GetPropertyItem((int)ExifProperty.ExifVersion).Type);
        }

        [Fact]
        public void ReadsGpsDataFromPhoto()
        {
            GPSData gps = new ImageUtility(ImageUtilityTests.Photo).Exif.GPSData;

            // Coordinates format as degrees, minutes and seconds with a hemisphere letter; whole
            // seconds print without a decimal part.
            Assert.Equal("33°51'25.5\"S", gps.Latitude.ToString());
            Assert.Equal("70°40'12\"W", gps.Longitude.ToString());
            Assert.Equal(GPSAltitudeRef.BelowSeaLevel, gps.AltitudeRef);
            // Altitude stays positive even below sea level; the sign is carried only by
            // AltitudeRef.
            Assert.Equal(123.45m, gps.Altitude);
            Assert.Equal(GPSStatus.InProgress, gps.Status);
            Assert.Equal(GPSMeasureMode.ThreeDimensional, gps.MeasureMode);
            Assert.Equal("WGS-84", gps.MapDatum);
            Assert.Equal(new DateTime(2008, 7, 14, 11, 45, 9), gps.UtcDateTimeStamp);
        }

        [Fact]
        public void ImageWithoutExifGivesNullsAndNotSpecified()
        {
            // A new bitmap has no property items at all, so every reader must fall back instead of
            // throwing.
            var exif = new Exif(new Bitmap(16, 16));

            Assert.Null(exif.Make);
            Assert.Null(exif.DateTimeOriginal);
            Assert.Equal(TiffOrientation.NotSpecified, exif.Orientation);
            Assert.Equal(ExifColorSpace.NotSpecified, exif.ColorSpace);
            Assert.Null(exif.XResolution);
            // With no GPS tags at all, GPSData itself is null rather than an object with empty
            // fields.
            Assert.Null(exif.GPSData);
        }

        [Fact]
        public void MissingGpsTagsZeroDateAndShortWidthAreReadWithoutThrowing()
        {
            var bitmap = new Bitmap(ImageUtilityTests.Photo);
            // Only the longitude reference is removed, so Longitude reading null shows that a
            // coordinate needs its reference tag.
            bitmap.RemovePropertyItem((int)ExifProperty.GPSLongitudeRef);
            bitmap.RemovePropertyItem((int)ExifProperty.GPSAltitudeRef);
            bitmap.RemovePropertyItem((int)ExifProperty.GPSAltitude);
            var item = bitmap.GetPropertyItem((int)ExifProperty.DateTimeOriginal);
            // A NUL-terminated all-zero date; Len is kept in step with Value.
            item.Value = Encoding.ASCII.GetBytes("0000:00:00 00:00:00\0");
            item.Len = item.Value.Length;
            bitmap.SetPropertyItem(item);
            // The same PropertyItem is reused to write ImageWidth as an unsigned short; 40000 is
            // above short.MaxValue, so reading it as signed would give a negative width.
            item.Id = (int)ExifProperty.ImageWidth;
            item.Type = (short)ExifPropertyItemType.ArrayOfUnsignedShortInt16;
            item.Value = BitConverter.GetBytes((ushort)40000);
            item.Len = 2;
            bitmap.SetPropertyItem(item);

            var exif = new Exif(bitmap);

            Assert.Equal("33°51'25.5\"S", exif.GPSData.Latitude.ToString());
            Assert.Null(exif.GPSData.Longitude);
            // Without the altitude tags the defaults are SeaLevelOrAbove and zero.
            Assert.Equal(GPSAltitudeRef.SeaLevelOrAbove, exif.GPSData.AltitudeRef);
            Assert.Equal(0m, exif.GPSData.Altitude);
            Assert.Null(exif.DateTimeOriginal);
            Assert.Equal(40000, exif.ImageWidth);
        }
    }
}
