using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Quadalia.DotNetLibrary.ProtocolLibrary.GPS;

namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Wraps a Bitmap and reads its EXIF property items by tag ID. Every getter reads the bitmap
    /// again, so the bitmap must stay undisposed for as long as this object is used.
    /// </summary>
    public class Exif
    {
        /// <summary>
        /// An image file that contains EXIF data.
        /// </summary>
        private Bitmap _bitmap;

        /// <summary>
        /// The property item IDs imbedded in the EXIF data of the image.
        /// </summary>
        private int[] _propertyIdList;

        /// <summary>
        /// GPS related information
        /// </summary>
        private GPSData _gpsData;
        

        /// <summary>
        /// The image must not be null. GPS tags are read only once, here, and only when the GPS
        /// version tag is present. Otherwise GPSData stays null.
        /// </summary>
        public Exif(Bitmap image)
        {
            if (image == null) throw new ArgumentNullException("image");

            _bitmap = image;
            // The ID list is captured once. Every later PropertyExists check searches this array,
            // not the live bitmap.
            _propertyIdList = _bitmap.PropertyIdList;

            // now read some specific info about GPS, if it's there.
            if (PropertyExists(ExifProperty.GPSVersionId))
                ReadGpsTagData();
           

        }

        /// <summary>
        /// Read the GPS EXIF tags and format this infomation.
        /// </summary>
        private void ReadGpsTagData()
        {
            // This object is created only on this path, so callers must treat GPSData as null for
            // images without GPS tags.
            _gpsData = new GPSData();

            // GPS version:
            _gpsData.VersionId = GetExifBytesValue(ExifProperty.GPSVersionId);
            
            // latitude:
            string latRef = GetExifStringValue(ExifProperty.GPSLatitudeRef);
            // Only the first character of the reference string is parsed. Enum.Parse is
            // case-sensitive here and throws ArgumentException when that character names no
            // GPSReference member. Without the tag Latitude stays null.
            if (latRef != null)
            {
                GPSReference latitudeRef = (GPSReference) Enum.Parse(typeof (GPSReference), latRef.Substring(0, 1));
                // Three rationals in order: degrees, minutes, seconds. For example, 51/1, 30/1 and
                // 1234/100 give 51, 30 and 12.34.
                ExifRational[] latitudeSegs = GetExifRationalValue(ExifProperty.GPSLatitude);
                // Degrees and minutes are truncated to whole numbers, so 305/10 minutes becomes 30 and
                // the half minute is lost. Only the seconds keep their fraction.
                int latDegrees = (int) latitudeSegs[0].ToDecimal();
                int latMinutes = (int) latitudeSegs[1].ToDecimal();
                decimal latSeconds = latitudeSegs[2].ToDecimal();
                _gpsData.Latitude = new GPSPosition(latDegrees, latMinutes, latSeconds, latitudeRef);
            }

            // longitude:
            string longRef = GetExifStringValue(ExifProperty.GPSLongitudeRef);
            if (longRef != null)
            {
                GPSReference longitudeRef = (GPSReference)Enum.Parse(typeof(GPSReference), longRef.Substring(0, 1));
                ExifRational[] longitudeSegs = GetExifRationalValue(ExifProperty.GPSLongitude);
                int longDegrees = (int)longitudeSegs[0].ToDecimal();
                int longMinutes = (int)longitudeSegs[1].ToDecimal();
                decimal longSeconds = longitudeSegs[2].ToDecimal();
                _gpsData.Longitude = new GPSPosition(longDegrees, longMinutes, longSeconds, longitudeRef);
            }

            // altitude reference:
            byte[] altRef = GetExifBytesValue(ExifProperty.GPSAltitudeRef);
            // Only the first byte is inspected. 0 means above sea level, 1 means below, and any
            // other value is stored as Other. Without the tag AltitudeRef keeps its default.
            if (altRef != null)
            {
                switch (altRef[0])
                {
                    case 0:
                        _gpsData.AltitudeRef = GPSAltitudeRef.SeaLevelOrAbove;
                        break;
                    case 1:
                        _gpsData.AltitudeRef = GPSAltitudeRef.BelowSeaLevel;
                        break;
                    default:
                        _gpsData.AltitudeRef = GPSAltitudeRef.Other;
                        break;
                }
            }
            
            // altitude:
            ExifRational[] alt = GetExifRationalValue(ExifProperty.GPSAltitude);
            // Only the first rational is used, and any further values are ignored. Without the
            // tag Altitude stays 0.
            if (alt != null)
                _gpsData.Altitude = alt[0].ToDecimal();

            // satellites:
            _gpsData.Satellites = GetExifStringValue(ExifProperty.GPSSatellites);

            // status:
            string status = GetExifStringValue(ExifProperty.GPSStatus);
            // When the tag is absent or empty, Status is left at its default rather than set to
            // Other.
            if (!String.IsNullOrEmpty(status))
            {
                // The comparison ignores case, so "a" and "A" both mean measurement in progress.
                switch (status.ToUpperInvariant())
                {
                    case "A":
                        _gpsData.Status = GPSStatus.InProgress;
                        break;
                    case "V":
                        _gpsData.Status = GPSStatus.Interoperability;
                        break;
                    default:
                        _gpsData.Status = GPSStatus.Other;
                        break;
                }
            }

            // measure mode:
            string measureMode = GetExifStringValue(ExifProperty.GPSMeasureMode);
            if (!String.IsNullOrEmpty(measureMode))
            {
                // Compared as an exact string. Anything other than "2" or "3", including padded
                // text, maps to Other.
                switch (measureMode)
                {
                    case "2":
                        _gpsData.MeasureMode = GPSMeasureMode.TwoDimensional;
                        break;
                    case "3":
                        _gpsData.MeasureMode = GPSMeasureMode.ThreeDimensional;
                        break;
                    default:
                        _gpsData.MeasureMode = GPSMeasureMode.Other;
                        break;
                }
            }

            // map datum:
            _gpsData.MapDatum = GetExifStringValue(ExifProperty.GPSMapDatum);
            
            // UTC date/time
            string dateTimeStamp = GetExifStringValue(ExifProperty.GPSDateStamp);
            // A UTC timestamp is built only when a date stamp exists. A time stamp without a date
            // is ignored.
            if (!string.IsNullOrEmpty(dateTimeStamp))
            {
                string fullDateTime = dateTimeStamp;
                ExifRational[] time = GetExifRationalValue(ExifProperty.GPSTimeStamp);
                if (time != null && time.Length == 3)
                {
                    // Each part is padded to two digits. For example, 9/1, 5/1 and 30/1 give
                    // "09:05:30". Fractional seconds such as 305/10 give "30.5". The date pattern
                    // still matches, and the parse keeps only the first eight time characters, so
                    // the fraction is dropped.
                    string hours = time[0].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    string minutes = time[1].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    string seconds = time[2].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    fullDateTime = fullDateTime + " " + hours + ":" + minutes + ":" + seconds;
                }
                else
                {
                    // A missing time stamp, or one without exactly three values, falls back to
                    // midnight on the stamped date.
                    fullDateTime = fullDateTime + " 00:00:00";
                }
                // Stays null when the combined text does not fit the EXIF date pattern.
                _gpsData.UtcDateTimeStamp = ExifDateParse(fullDateTime);
            }
        }

        /// <summary>
        /// Determines whether the EXIF data contains a particular property ID.
        /// </summary>
        /// <param name="property">The property to look for.</param>
        /// <returns><c>true</c> if the property exists, otherwise
        /// <c>false</c>.</returns>
        private bool PropertyExists(ExifProperty property)
        {
            // Writes a line to the console on every lookup, and each property getter triggers at
            // least one lookup.
            Console.Out.WriteLine(property + " exists=" + (Array.IndexOf(_propertyIdList, (int)property) >= 0));
            // Linear search over the captured ID list.
            return (Array.IndexOf(_propertyIdList, (int)property) >= 0);
        }

        /// <summary>
        /// Get the PropertyItem for a specific property ID.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If found, the PropertyItem object; otherwise
        /// <c>null</c>.</returns>
        private PropertyItem GetPropertyItem(ExifProperty property)
        {
            // verify this item exists:
            if (PropertyExists(property)) return _bitmap.GetPropertyItem((int)property);
            // Absent tags yield null, and the typed getters pass that null on to their callers.
            return null;
        }

        /// <summary>
        /// Gets an NULL-terminated ASCII string, returned as a .NET string.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If the property exists, the NULL-terminated ASCII string.
        /// Otherwise, <c>null</c>.</returns>
        private string GetExifStringValue(ExifProperty property)
        {
            PropertyItem p = GetPropertyItem(property);
            if (p == null) return null;

            Byte[] b = p.Value;
            // Bytes are decoded as ASCII, so bytes above 127 become '?'. Trailing NUL characters
            // are stripped, but embedded ones are kept.
            return Encoding.ASCII.GetString(b).TrimEnd(new[] {(char)0});
        }

        /// <summary>
        /// Gets the array of bytes used to store the specified property.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>Property bytes.</returns>
        private byte[] GetExifBytesValue(ExifProperty property)
        {
            PropertyItem p = GetPropertyItem(property);
            if (p == null) return null;
            return p.Value;
        }

        /// <summary>
        /// Gets the value of a two-byte value.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If the property exists, a 16-bit integer. Otherwise, <c>null</c>.</returns>
        protected Int16? GetExifShortValue(ExifProperty property)
        {
            PropertyItem p = GetPropertyItem(property);
            if (p == null) return null;

            Byte[] b = p.Value;
            // Only the first two bytes are read, in the machine's byte order through BitConverter.
            // Any further values in the tag are ignored.
            return BitConverter.ToInt16(b, 0);
        }

        /// <summary>
        /// Gets the value of a two-byte value.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If the property exists, a 16-bit integer. Otherwise, <c>null</c>.</returns>
        protected Int16[] GetExifShortArrayValue(ExifProperty property)
        {
            PropertyItem p = GetPropertyItem(property);
            if (p == null) return null;
            Byte[] b = p.Value;
            List<Int16> list = new List<Int16>();
            // values are 16-bit (2 bytes):
            for (int i = 0; i <= b.Length - 2; i += 2)
            {
                list.Add(BitConverter.ToInt16(b, i));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the value of a four-byte value.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If the property exists, a 32-bit integer. Otherwise, <c>null</c>.</returns>
        protected Int32? GetExifLongValue(ExifProperty property)
        {
            if (PropertyExists(property))
            {
                PropertyItem p = _bitmap.GetPropertyItem((int)property);
                Byte[] b = p.Value;
                // Only the first value is read: two bytes for a SHORT-typed tag, which such tags as
                // ImageWidth may be, and four bytes otherwise. Any further values are ignored.
                if (p.Type == (short)ExifPropertyItemType.ArrayOfUnsignedShortInt16)
                    return BitConverter.ToUInt16(b, 0);
                return BitConverter.ToInt32(b, 0);
            }
            return null;
        }

        /// <summary>
        /// Gets the value of an EXIF tag that contains a rational value.
        /// </summary>
        /// <param name="property">Property to get.</param>
        /// <returns>If the property exists, an array of <see cref="ExifRational"/> containing
        /// the values in the rational. Otherwise, <c>null</c>.</returns>
        protected ExifRational[] GetExifRationalValue(ExifProperty property)
        {
            if (PropertyExists(property))
            {
                Byte[] b = _bitmap.GetPropertyItem((int)property).Value;
                List<ExifRational> list = new List<ExifRational>();
                // Each rational takes 8 bytes: a 4-byte numerator followed by a 4-byte
                // denominator. A trailing partial group is ignored, and fewer than 8 bytes gives
                // an empty array.
                for (int i = 0; i <= b.Length - 8; i += 8)
                {
                    Int32 numerator = BitConverter.ToInt32(b, i);
                    Int32 denominator = BitConverter.ToInt32(b, i + 4);
                    list.Add(new ExifRational(numerator, denominator));
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Given a string representation of an EXIF date, format it as a .NET compatible date.
        /// </summary>
        /// <param name="dateString">String representation of the EXIF date.</param>
        /// <returns>A nullable DateTime value representing the date and time
        /// indicated by <paramref name="dateString"/>, or <c>null</c>.</returns>
        private static DateTime? ExifDateParse(string dateString)
        {
            // Null input gives null, so getters for absent date tags return null without parsing.
            if (dateString == null) return null;

            const string pattern = "[0-9]{4}:[0-9]{2}:[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}";
            // The pattern is not anchored, so extra text around a matching date still passes.
            if (!Regex.IsMatch(dateString, pattern)) return null;

            int pos = dateString.IndexOf(" ", StringComparison.Ordinal);
            // Turns "YYYY:MM:DD hh:mm:ss" into "YYYY-MM-DD hh:mm:ss". The colons in the date part
            // are replaced, and exactly nine characters, from the space through the seconds, are
            // kept after it.
            string date = dateString.Substring(0, pos).Replace(":", "-") + dateString.Substring(pos, 9);
            // Digits that fit the pattern but not the calendar, such as month 13 or the all-zero
            // date of a camera without a set clock, give null.
            DateTime result;
            if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)) return null;
            return result;
        }

        /// <summary>
        /// Iterate all property items (both ID and item data) for debugging purposes.
        /// </summary>
        public void IterateProperties()
        {
            // Debug output only. It lists every tag ID with its raw value.
            Console.Out.WriteLine(_propertyIdList.Length + " property ID Count");
            byte[] b;
            foreach (int i in _propertyIdList)
            {
                b = _bitmap.GetPropertyItem(i).Value;
                // Every value is decoded as ASCII whatever its EXIF type, so numeric tags print as
                // unreadable characters.
                Console.Out.WriteLine(i + ": " +Encoding.ASCII.GetString(b).TrimEnd(new[] {(char) 0}) + "\r\n");
            }
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        /// <value>Property value.</value>
        public int? ImageWidth
        {
            get { return this.GetExifLongValue(ExifProperty.ImageWidth); }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        /// <value>Property value.</value>
        public int? ImageHeight
        {
            get { return this.GetExifLongValue(ExifProperty.ImageHeight); }
        }

        /// <summary>
        /// Bits per sample for RGB bytes.
        /// </summary>
        /// <value>Property value.</value>
        public Int16[] BitsPerSample
        {
            get { return this.GetExifShortArrayValue(ExifProperty.BitsPerSample); }
        }

        /// <summary>
        /// The type of compression that is used for the stored image data.
        /// </summary>
        /// <value>Property value.</value>
        public TiffCompression Compression
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.Compression);
                if (exifValue!=null)
                    return (TiffCompression)exifValue;
                return TiffCompression.NotSpecified;
            }
        }

        /// <summary>
        /// The color space of the image data components.
        /// </summary>
        /// <value>Property value.</value>
        public TiffPhotometricInterpolation PhotometricInterpolation
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.PhotometricInterpolationMode);
                if (exifValue != null)
                    return (TiffPhotometricInterpolation)exifValue;
                return TiffPhotometricInterpolation.NotSpecified;
            }
        }

        /// <summary>
        /// The orientation of the image.
        /// </summary>
        /// <value>Property value.</value>
        public TiffOrientation Orientation
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.Orientation);
                if (exifValue != null)
                    return (TiffOrientation)exifValue;
                return TiffOrientation.NotSpecified;
            }
        }

        /// <summary>
        /// The number of color channels.
        /// </summary>
        /// <value>Property value.</value>
        public Int16? SamplesPerPixel
        {
            get { return this.GetExifShortValue(ExifProperty.SamplesPerPixel); }
        }

        /// <summary>
        /// The format used to store the image in a file.
        /// </summary>
        /// <value>Property value.</value>
        public TiffPlanarConfiguration PlanarConfiguration
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.PlanarConfiguration);
                if (exifValue != null)
                    return (TiffPlanarConfiguration)exifValue;
                return TiffPlanarConfiguration.NotSpecified;
            }
        }

        /// <summary>
        /// Subsampling rates of chrominance components (Cb and Cr).
        /// </summary>
        /// <value>Property value.</value>
        /// <remarks>First value is the subsampling rate for luminance component (Y) and second is the subsampling rate for both chrominance components (Cb and Cr)</remarks>
        public Int16? YCbCrSubSampling
        {
            get { return this.GetExifShortValue(ExifProperty.YCbCrSubSampling); }
        }

        /// <summary>
        /// Spacial relationship of YCbCr to each other.
        /// </summary>
        public TiffYCbCrPosition YCbCrPositioning
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.YCbCrPositioning);
                if (exifValue != null)
                    return (TiffYCbCrPosition)exifValue;
                return TiffYCbCrPosition.NotSpecified;
            }
        }

        /// <summary>
        /// The horizontal resolution, in dots per unit specified by <see cref="Exif.ResolutionUnit"/>.
        /// </summary>
        /// <value>Property value.</value>
        public ExifRational? XResolution
        {
            // Null when the tag is absent. Only the first rational is returned.
            get
            {
                ExifRational[] xResolution = this.GetExifRationalValue(ExifProperty.XResolution);
                return xResolution == null ? (ExifRational?)null : xResolution[0];
            }
        }

        /// <summary>
        /// The vertical resolution, in dots per unit specified by <see cref="Exif.ResolutionUnit"/>.
        /// </summary>
        /// <value>Property value.</value>
        public ExifRational? YResolution
        {
            get
            {
                ExifRational[] yResolution = this.GetExifRationalValue(ExifProperty.YResolution);
                return yResolution == null ? (ExifRational?)null : yResolution[0];
            }
        }

        /// <summary>
        /// Units for the horizontal and vertical resolutions.
        /// </summary>
        /// <value>Property value.</value>
        public TiffResolutionUnit ResolutionUnit
        {
            get
            {
                Int16? exifValue = this.GetExifShortValue(ExifProperty.ResolutionUnit);
                if (exifValue == null)
                    return TiffResolutionUnit.NotSpecified;

                // 2 means inches and 3 means centimetres. Every other stored value, including 1,
                // maps to Other.
                switch ((short)exifValue)
                {
                    case 2:
                        return TiffResolutionUnit.Inches;
                    case 3:
                        return TiffResolutionUnit.Centimetres;
                    default:
                        return TiffResolutionUnit.Other;
                }
            }
        }

        /// <summary>
        /// Offsets to strip data.
        /// </summary>
        public int? StripOffsets
        {
            get { return this.GetExifLongValue(ExifProperty.StripOffsets); }
        }

        /// <summary>
        /// The number of rows in an image strip.
        /// </summary>
        /// <remarks>An image strip is a group of consecutive image pixel rows.</remarks>
        public int? RowsPerStrip
        {
            get { return this.GetExifLongValue(ExifProperty.RowsPerStrip); }
        }

        /// <summary>
        /// The number of bytes in each strip.
        /// </summary>
        public int? StripByteCounts
        {
            get { return this.GetExifLongValue(ExifProperty.StripByteCounts); }
        }

        /// <summary>
        /// Offset to JPEG SOI.
        /// </summary>
        public int? JpegInterchangeFormat
        {
            get { return this.GetExifLongValue(ExifProperty.JpegInterchangeFormat); }
        }

        /// <summary>
        /// Bytes of JPEG data.
        /// </summary>
        public int? JpegInterchangeFormatLength
        {
            get { return this.GetExifLongValue(ExifProperty.JpegInterchangeFormatLength); }
        }

        /// <summary>
        /// The date and time the file was changed.
        /// </summary>
        public DateTime? FileChangeDateTime
        {
            get
            {
                if (PropertyExists(ExifProperty.FileChangeDateTime))
                    return ExifDateParse(GetExifStringValue(ExifProperty.FileChangeDateTime));
                return null;
            }
        }

        /// <summary>
        /// A character string giving the title of the image.
        /// </summary>
        public string ImageDescription
        {
            get { return this.GetExifStringValue(ExifProperty.ImageDescription); }
        }

        /// <summary>
        /// The manufactuer of the digital capture device.
        /// </summary>
        public string Make
        {
            get { return this.GetExifStringValue(ExifProperty.Make); }
        }

        /// <summary>
        /// The model name or number of the digital capture device.
        /// </summary>
        public string Model
        {
            get { return this.GetExifStringValue(ExifProperty.Model); }
        }

        /// <summary>
        /// The software used to created the image.
        /// </summary>
        public string Software
        {
            get { return this.GetExifStringValue(ExifProperty.Software); }
        }

        /// <summary>
        /// The person who created the image.
        /// </summary>
        public string Artist
        {
            get { return this.GetExifStringValue(ExifProperty.Artist); }
        }

        /// <summary>
        /// A copyright notice.
        /// </summary>
        public string Copyright
        {
            get { return this.GetExifStringValue(ExifProperty.Copyright); }
        }

        /// <summary>
        /// The exif version.
        /// </summary>
        public string ExifVersion
        {
            get { return this.GetExifStringValue(ExifProperty.ExifVersion); }
        }

        /// <summary>
        /// Supported Flashpix version.
        /// </summary>
        public string FlashpixVersion
        {
            get { return this.GetExifStringValue(ExifProperty.FlashpixVersion); }
        }

        /// <summary>
        /// The color space information tag (value = 1) is always recorded as the color space specifier. 
        /// </summary>
        public ExifColorSpace ColorSpace
        {
            get
            {
                int? colorspace = this.GetExifShortValue(ExifProperty.ColorSpace);
                if (colorspace == null)
                    return ExifColorSpace.NotSpecified;

                // The mask undoes sign extension. The bytes FF FF read as Int16 give -1, and -1 &
                // 0xFFFF is 65535, which matches Uncalibrated.
                switch ((int)colorspace & 0xFFFF)
                {
                    case 1:
                        return ExifColorSpace.sRGB;
                    case 0xFFFF:
                        return ExifColorSpace.Uncalibrated;
                    default:
                        return ExifColorSpace.Other;
                }
            }
        }

        /// <summary>
        /// Valid width of the meaningful image, in pixels.
        /// </summary>
        public Int16? PixelXDimension
        {
            get { return this.GetExifShortValue(ExifProperty.PixelXDimension); }
        }

        /// <summary>
        /// Valid height of the meaningful image, in pixels.
        /// </summary>
        public Int16? PixelYDimension
        {
            get { return this.GetExifShortValue(ExifProperty.PixelYDimension); }
        }

        /// <summary>
        /// The manufacturer's note.
        /// </summary>
        public string MakerNote
        {
            get { return this.GetExifStringValue(ExifProperty.MakerNote); }
        }

        /// <summary>
        /// A user comment.
        /// </summary>
        public string UserComment
        {
            get { return this.GetExifStringValue(ExifProperty.UserComment); }
        }

        /// <summary>
        /// The date and time when the original image was generated.
        /// </summary>
        public DateTime? DateTimeOriginal
        {
            get { return ExifDateParse(this.GetExifStringValue(ExifProperty.DateTimeOriginal)); }
        }

        /// <summary>
        /// The date and time when the image was stored as digital data.
        /// </summary>
        public DateTime? DateTimeDigitized
        {
            get { return ExifDateParse(this.GetExifStringValue(ExifProperty.DateTimeDigitized)); }
        }

        /// <summary>
        /// Fractions of seconds for the <see cref="Exif.FileChangeDateTime"/> property.
        /// </summary>
        public string SubsecTime
        {
            get { return this.GetExifStringValue(ExifProperty.SubsecTime); }
        }

        /// <summary>
        /// Fractions of seconds for the <see cref="Exif.DateTimeOriginal"/> property.
        /// </summary>
        public string SubsecOriginal
        {
            get { return this.GetExifStringValue(ExifProperty.SubsecOriginal); }
        }

        /// <summary>
        /// Fractions of seconds for the <see cref="Exif.DateTimeDigitized"/> property.
        /// </summary>
        public string SubsecDigitized
        {
            get { return this.GetExifStringValue(ExifProperty.SubsecDigitized); }
        }

        /// <summary>
        /// The class of program used by the camera to set exposure when the picture is taken.
        /// </summary>
        public ExifExposureProgram ExposureProgram
        {
            get
            {
                Int16? exposureProgram = this.GetExifShortValue(ExifProperty.ExposureProgram);
                if (exposureProgram == null)
                    return ExifExposureProgram.NotDefined;

                // No range check is made, so a stored value outside 0 to 8 becomes an unnamed
                // ExifExposureProgram value.
                return (ExifExposureProgram)exposureProgram;
            }
        }

        /// <summary>
        /// An identifier assigned uniquely to each image.
        /// </summary>
        public string ImageUniqueId
        {
            get { return this.GetExifStringValue(ExifProperty.ImageUniqueId); }
        }

        /// <summary>
        /// Null unless the image carried the GPS version tag when this object was constructed.
        /// </summary>
        public GPSData GPSData
        {
            get { return _gpsData;}
        }
    }

    /// <summary>
    /// Raw EXIF rational value. Both parts are signed 32-bit integers taken directly from the tag
    /// bytes.
    /// </summary>
    public struct ExifRational
    {
        private Int32 _numerator;
        private Int32 _denominator;

        public ExifRational(Int32 numerator, Int32 denominator)
        {
            this._numerator = numerator;
            this._denominator = denominator;
        }

        public Int32 Numerator
        {
            get { return this._numerator; }
            set { this._numerator = value; }
        }

        public Int32 Denominator
        {
            get { return this._denominator; }
            set { this._denominator = value; }
        }

        public Decimal ToDecimal()
        {
            // Uses decimal division, so a zero denominator throws DivideByZeroException. For
            // example, 1234/100 gives 12.34.
            return (Decimal)this._numerator / this._denominator;
        }

        public override string ToString()
        {
            // Shows the raw fraction unreduced; for example, 72/1 prints as "72/1".
            return this._numerator + "/" + this._denominator;
        }
    }

    /// <summary>
    /// Builds scaled-down copies of image files, keeping the aspect ratio and never enlarging.
    /// </summary>
    public static class ImageUtility
    {
        #region Thumbnail creation methods

        /// <summary>Creates/saves a thumbnail version of a source image.</summary>
        /// <param name="sourceFilePath">The full path to the file of the original image.</param>
        /// <param name="thumbnailFilePath">The full path to save the thumbnail image to. If the directory structure 
        /// doesn't exist, it will be created.</param>
        /// <param name="width">The desired maximum width of the thumbnail.</param>
        /// <param name="height">The desired maximum height of the thumbnail.</param>
        public static void CreateThumbnail(string sourceFilePath, string thumbnailFilePath, Int32 width, Int32 height)
        {
            CreateThumbnail(sourceFilePath, thumbnailFilePath, width, height, InterpolationMode.Default);
        }

        /// <summary>Creates/saves a thumbnail version of a source image.</summary>
        /// <param name="sourceFilePath">The full path to the file of the original image.</param>
        /// <param name="thumbnailFilePath">The full path to save the thumbnail image to. If the directory structure 
        /// doesn't exist, it will be created.</param>
        /// <param name="width">The desired maximum width of the thumbnail.</param>
        /// <param name="height">The desired maximum height of the thumbnail.</param>
        /// <param name="interpolationMode">The interpolation mode to use when rescaling the image.</param>
        public static void CreateThumbnail(string sourceFilePath, string thumbnailFilePath, Int32 width, Int32 height, InterpolationMode interpolationMode)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException("sourceFilePath");
            if (thumbnailFilePath == null)
                throw new ArgumentNullException("thumbnailFilePath");

            // A bare file name gives an empty directory name. In that case nothing is created, and
            // the file is saved relative to the current directory.
            string thumbnailDirectory = Path.GetDirectoryName(thumbnailFilePath);

            if (!string.IsNullOrEmpty(thumbnailDirectory) && !Directory.Exists(thumbnailDirectory))
                Directory.CreateDirectory(thumbnailDirectory);

            using (Image image = CreateThumbnail(sourceFilePath, width, height, interpolationMode))
            {
                // Always encoded as JPEG, whatever extension the target path has.
                image.Save(thumbnailFilePath, ImageFormat.Jpeg);
            }
        }

        /// <summary>Creates a thumbnail version of a source image and returns the resulting object.</summary>
        /// <param name="sourceFilePath">The full path to the file of the original image.</param>
        /// <param name="width">The desired maximum width of the thumbnail.</param>
        /// <param name="height">The desired maximum height of the thumbnail.</param>
        public static Bitmap CreateThumbnail(string sourceFilePath, Int32 width, Int32 height)
        {
            return CreateThumbnail(sourceFilePath, width, height, InterpolationMode.Default);
        }

        /// <summary>Creates a thumbnail version of a source image and returns the resulting object.</summary>
        /// <param name="sourceFilePath">The full path to the file of the original image.</param>
        /// <param name="width">The desired maximum width of the thumbnail.</param>
        /// <param name="height">The desired maximum height of the thumbnail.</param>
        /// <param name="interpolationMode">The interpolation mode to use when rescaling the image.</param>
        public static Bitmap CreateThumbnail(string sourceFilePath, Int32 width, Int32 height, InterpolationMode interpolationMode)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException("sourceFilePath");

            // Image.FromFile keeps the source file locked until the image is disposed. The cast
            // throws InvalidCastException for images that are not bitmaps, such as metafiles.
            Bitmap image = (Bitmap)Image.FromFile(sourceFilePath);
            try
            {
                float widthRatio, heightRatio, maxRatio;
                // Float division, so a zero width or height gives an infinite ratio rather than an
                // exception at this point.
                widthRatio = (float)image.Width / width;
                heightRatio = (float)image.Height / height;
                // Dividing by the larger ratio makes both sides fit the box. For example, 4000x3000
                // into 200x200 gives ratios 20 and 15, so the result is 200x150.
                maxRatio = Math.Max(widthRatio, heightRatio);

                // Don't Enlarge!
                if (maxRatio < 1)
                    maxRatio = 1;

                // The rounded size becomes the canvas size. A source smaller than the box is copied at
                // its own size.
                int newWidth = (int)Math.Round(image.Width / maxRatio, 0);
                int newHeight = (int)Math.Round(image.Height / maxRatio, 0);
                
                Bitmap returnBitmap = new Bitmap(newWidth, newHeight);
                Graphics thumbnailGraph = Graphics.FromImage(returnBitmap);
                thumbnailGraph.InterpolationMode = interpolationMode;
                // The drawn height is derived from the width with integer arithmetic. For example, 200
                // * 3000 / 4000 = 150. It can differ by a pixel from the rounded newHeight.
                thumbnailGraph.DrawImage(image, new Rectangle(0, 0, newWidth, newWidth * image.Height / image.Width));

                thumbnailGraph.Dispose();
                return returnBitmap;
            }
            finally
            {
                // Disposing the source, even when sizing or drawing throws, releases the file lock
                // taken by FromFile. The returned bitmap belongs to the caller.
                image.Dispose();
            }
        }

        /// <summary>
        /// Always returns false. Its parameterless bool signature fits
        /// Image.GetThumbnailImageAbort.
        /// </summary>
        public static bool ThumbnailCallback()
        {
            return false;
        }

        #endregion Thumbnail creation methods
    }
}
