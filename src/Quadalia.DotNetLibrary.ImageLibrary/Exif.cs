using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Quadalia.DotNetLibrary.ProtocolLibrary.GPS;

namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Provides convenient access to commonly used EXIF data in an image.
    /// </summary>
    public class Exif
    {
        private Bitmap _bitmap;
        private int[] _propertyIdList;
        private GPSData _gpsData;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Exif"/> class to read the EXIF data from an image supplied as a <see cref="T:Bitmap"/>.
        /// </summary>
        public Exif(Bitmap image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            _bitmap = image;

            // The id list is read once here, so every later lookup tests membership against this
            // snapshot rather than asking GDI+ each time.
            _propertyIdList = _bitmap.PropertyIdList;

            // GPS data is parsed eagerly, only when the version tag is present; a missing
            // reference or altitude tag leaves its value unset, while a malformed GPS tag makes
            // the constructor throw.
            if (PropertyExists(ExifProperty.GPSVersionId))
            {
                this.ReadGpsTagData();
            }
        }

        /// <summary>
        /// Reads the GPS data from the image.
        /// </summary>
        private void ReadGpsTagData()
        {
            _gpsData = new GPSData();

            _gpsData.VersionId = this.GetExifBytesValue(ExifProperty.GPSVersionId);

            string latitudeRef = this.GetExifStringValue(ExifProperty.GPSLatitudeRef);
            // Only the first character of the reference tag is parsed as a GPSReference name, so a
            // value like "N" or "S" must match an enum member exactly; an unknown letter throws
            // and an empty string throws from Substring. Without the tag Latitude stays null.
            if (latitudeRef != null)
            {
                var latitudeReference = (GPSReference)Enum.Parse(typeof(GPSReference), latitudeRef.Substring(0, 1));
                var latitude = this.GetExifRationalValue(ExifProperty.GPSLatitude);
                // Degrees and minutes are truncated to whole numbers while seconds keep their
                // fraction; for 51/1, 30/1, 2550/100 this gives 51, 30 and 25.5.
                int latDegrees = (int)latitude[0].ToDecimal();
                int latMinutes = (int)latitude[1].ToDecimal();
                decimal latSeconds = latitude[2].ToDecimal();
                _gpsData.Latitude = new GPSPosition(latDegrees, latMinutes, latSeconds, latitudeReference);
            }

            string longitudeRef = this.GetExifStringValue(ExifProperty.GPSLongitudeRef);
            if (longitudeRef != null)
            {
                var longitudeReference = (GPSReference)Enum.Parse(typeof(GPSReference), longitudeRef.Substring(0, 1));
                var longitude = this.GetExifRationalValue(ExifProperty.GPSLongitude);
                int longDegrees = (int)longitude[0].ToDecimal();
                int longMinutes = (int)longitude[1].ToDecimal();
                decimal longSeconds = longitude[2].ToDecimal();
                _gpsData.Longitude = new GPSPosition(longDegrees, longMinutes, longSeconds, longitudeReference);
            }

            var altitudeRef = this.GetExifBytesValue(ExifProperty.GPSAltitudeRef);
            // A missing altitude reference tag leaves AltitudeRef at SeaLevelOrAbove, the EXIF
            // default.
            if (altitudeRef != null)
            {
                switch (altitudeRef[0])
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

            var altitude = this.GetExifRationalValue(ExifProperty.GPSAltitude);
            // Only the first rational is used; for 12345/100 the altitude is 123.45. A missing
            // altitude tag leaves Altitude at 0.
            if (altitude != null)
            {
                _gpsData.Altitude = altitude[0].ToDecimal();
            }

            _gpsData.Satellites = this.GetExifStringValue(ExifProperty.GPSSatellites);

            _gpsData.Status = GPSStatus.Other;
            string status = this.GetExifStringValue(ExifProperty.GPSStatus);
            if (!string.IsNullOrEmpty(status))
            {
                // Status letters are compared case-insensitively; any other non-empty value maps
                // to Other, and so does a missing or empty tag.
                switch (status.ToUpperInvariant())
                {
                    case "A": _gpsData.Status = GPSStatus.InProgress; break;
                    case "V": _gpsData.Status = GPSStatus.Interoperability; break;
                    default: _gpsData.Status = GPSStatus.Other; break;
                }
            }

            var measureMode = this.GetExifStringValue(ExifProperty.GPSMeasureMode);
            _gpsData.MeasureMode = GPSMeasureMode.Other;
            if (!string.IsNullOrEmpty(measureMode))
            {
                // Measure mode is compared as the exact string, so only "2" and "3" are recognised
                // and anything else non-empty becomes Other.
                switch (measureMode)
                {
                    case "2": _gpsData.MeasureMode = GPSMeasureMode.TwoDimensional; break;
                    case "3": _gpsData.MeasureMode = GPSMeasureMode.ThreeDimensional; break;
                    default: _gpsData.MeasureMode = GPSMeasureMode.Other; break;
                }
            }

            _gpsData.MapDatum = this.GetExifStringValue(ExifProperty.GPSMapDatum);

            var gpsDate = this.GetExifStringValue(ExifProperty.GPSDateStamp);
            if (!string.IsNullOrEmpty(gpsDate))
            {
                string utcDateTimeStamp = gpsDate;
                var gpsTime = this.GetExifRationalValue(ExifProperty.GPSTimeStamp);
                // A time stamp only counts when it has exactly three rationals; otherwise midnight
                // is assumed so the date alone still parses.
                if (gpsTime != null && gpsTime.Length == 3)
                {
                    // Each part is padded to two digits so the combined string matches the pattern
                    // in ExifDateParse; 9/1 becomes "09", but a fractional second such as 305/10
                    // becomes "30.5" and the whole stamp then fails to parse and stays null.
                    string timeHours = gpsTime[0].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    string timeMinutes = gpsTime[1].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    string timeSeconds = gpsTime[2].ToDecimal().ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
                    utcDateTimeStamp += " " + timeHours + ":" + timeMinutes + ":" + timeSeconds;
                }
                else
                {
                    utcDateTimeStamp += " 00:00:00";
                }
                _gpsData.UtcDateTimeStamp = ExifDateParse(utcDateTimeStamp);
            }
        }

        /// <summary>
        /// Determines if the property specified exists in the image.
        /// </summary>
        private bool PropertyExists(ExifProperty property)
        {
            // A linear search over the id list; lists are small, so no lookup table is kept.
            return (Array.IndexOf(_propertyIdList, (int)property) >= 0);
        }

        /// <summary>
        /// Returns the exif property we are looking for, or null if it does not exist in the image.
        /// </summary>
        private PropertyItem GetPropertyItem(ExifProperty property)
        {
            if (PropertyExists(property))
            {
                return _bitmap.GetPropertyItem((int)property);
            }
            return null;
        }

        /// <summary>
        /// Gets an ExifProperty value as a string type
        /// </summary>
        private string GetExifStringValue(ExifProperty property)
        {
            PropertyItem propertyItem = this.GetPropertyItem(property);
            if (propertyItem == null)
            {
                return null;
            }
            byte[] byteValue = propertyItem.Value;
            // Trailing NUL padding is removed so the terminator of an ASCII tag does not end up in
            // the returned string.
            return Encoding.ASCII.GetString(byteValue).TrimEnd(new char[] { '\0' });
        }

        /// <summary>
        /// Gets an ExifProperty value as a byte array.
        /// </summary>
        private byte[] GetExifBytesValue(ExifProperty property)
        {
            PropertyItem propertyItem = this.GetPropertyItem(property);
            if (propertyItem == null)
            {
                return null;
            }
            return propertyItem.Value;
        }

        /// <summary>
        /// Gets an ExifProperty value as a short.
        /// </summary>
        protected short? GetExifShortValue(ExifProperty property)
        {
            var propertyItem = this.GetPropertyItem(property);
            if (propertyItem == null)
            {
                return null;
            }
            byte[] bytes = propertyItem.Value;
            // Only the first two bytes are read, in the byte order of the current machine, so
            // multi-value tags yield just their first value and a value shorter than two bytes
            // throws.
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Gets an ExifProperty value as an array of short.
        /// </summary>
        protected short[] GetExifShortArrayValue(ExifProperty property)
        {
            var propertyItem = this.GetPropertyItem(property);
            if (propertyItem == null)
            {
                return null;
            }
            byte[] bytes = propertyItem.Value;
            var shorts = new List<short>();
            // Whole two-byte values are taken; an odd trailing byte is ignored and an empty value
            // gives an empty array.
            for (int offset = 0; offset <= bytes.Length - 2; offset += 2)
            {
                var s = BitConverter.ToInt16(bytes, offset);
                shorts.Add(s);
            }
            return shorts.ToArray();
        }

        /// <summary>
        /// Gets an ExifProperty value as an int.
        /// </summary>
        protected int? GetExifLongValue(ExifProperty property)
        {
            if (this.PropertyExists(property))
            {
                PropertyItem propertyItem = _bitmap.GetPropertyItem((int)property);
                byte[] bytes = propertyItem.Value;
                // Only the first value is read, in machine byte order: two bytes for a SHORT-typed
                // tag, which such tags as ImageWidth may be, and four bytes otherwise.
                if (propertyItem.Type == (short)ExifPropertyItemType.ArrayOfUnsignedShortInt16)
                {
                    return BitConverter.ToUInt16(bytes, 0);
                }
                return BitConverter.ToInt32(bytes, 0);
            }
            return null;
        }

        /// <summary>
        /// Gets an ExifProperty value as an array of ExifRational.
        /// </summary>
        protected ExifRational[] GetExifRationalValue(ExifProperty property)
        {
            if (this.PropertyExists(property))
            {
                byte[] bytes = _bitmap.GetPropertyItem((int)property).Value;
                var rationals = new List<ExifRational>();
                // Each rational is eight bytes, numerator then denominator as signed 32-bit
                // values; a trailing partial group is ignored.
                for (int offset = 0; offset <= bytes.Length - 8; offset += 8)
                {
                    int numerator = BitConverter.ToInt32(bytes, offset);
                    int denominator = BitConverter.ToInt32(bytes, offset + 4);
                    rationals.Add(new ExifRational(numerator, denominator));
                }
                return rationals.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Test a date string taken from EXIF data and converts it to a <see cref="T:DateTime"/>. 
        /// Returns null if the dateString value supplied is null or not in the correct format.
        /// </summary>
        private static DateTime? ExifDateParse(string dateString)
        {
            if (dateString == null)
            {
                return null;
            }

            // The pattern is not anchored, so it also accepts the date and time inside a longer
            // string, but the parsing below assumes the match begins at the start.
            if (!Regex.IsMatch(dateString, @"[0-9]{4}:[0-9]{2}:[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}"))
            {
                return null;
            }

            var pos = dateString.IndexOf(" ", StringComparison.Ordinal);
            // The date colons become dashes so DateTime.Parse reads it; "2008:07:14 13:45:09"
            // becomes "2008-07-14 13:45:09", where the time part is the space plus eight
            // characters taken after the first space.
            var isoDateString = dateString.Substring(0, pos).Replace(":", "-") + dateString.Substring(pos, 9);
            // Digits that fit the pattern but not the calendar, such as the all-zero date that a
            // camera without a set clock writes, give null.
            DateTime date;
            if (!DateTime.TryParse(isoDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return null;
            }
            return date;
        }

        /// <summary>
        /// Iterates through all properties in the image, reading its values. Used for debugging/testing,
        /// indicating whether reading property values is problematic in a bitmap.
        /// </summary>
        public void IterateProperties()
        {
            // Each value is read only to provoke any error GDI+ raises for that property; the
            // bytes themselves are discarded.
            foreach (var property in _propertyIdList)
            {
                var propertyItem = _bitmap.GetPropertyItem(property);
                var bytes = propertyItem.Value;
            }
        }

        /// <summary>
        /// Gets the image width.
        /// </summary>
        /// <value>The image width.</value>
        public int? ImageWidth
        {
            get { return this.GetExifLongValue(ExifProperty.ImageWidth); }
        }

        /// <summary>
        /// Gets the image height.
        /// </summary>
        /// <value>The image height.</value>
        public int? ImageHeight
        {
            get { return this.GetExifLongValue(ExifProperty.ImageHeight); }
        }

        /// <summary>
        /// Gets the BitsPerSample value
        /// </summary>
        /// <value>The BitsPerSample.</value>
        public short[] BitsPerSample
        {
            get { return this.GetExifShortArrayValue(ExifProperty.BitsPerSample); }
        }

        /// <summary>
        /// Gets the Compression type.
        /// </summary>
        /// <value>The Compression type</value>
        public TiffCompression Compression
        {
            get
            {
                var compression = this.GetExifShortValue(ExifProperty.Compression);
                if (compression == null)
                {
                    return TiffCompression.NotSpecified;
                }
                return (TiffCompression)compression.Value;
            }
        }

        /// <summary>
        /// Gets the PhotometricInterpolation value.
        /// </summary>
        /// <value>The PhotometricInterpolation value.</value>
        public TiffPhotometricInterpolation PhotometricInterpolation
        {
            get
            {
                var photometricInterpolation = this.GetExifShortValue(ExifProperty.PhotometricInterpolationMode);
                if (photometricInterpolation == null)
                {
                    return TiffPhotometricInterpolation.NotSpecified;
                }
                return (TiffPhotometricInterpolation)photometricInterpolation.Value;
            }
        }

        /// <summary>
        /// Gets the Orientation value.
        /// </summary>
        /// <value>The Orientation value.</value>
        public TiffOrientation Orientation
        {
            get
            {
                var orientation = this.GetExifShortValue(ExifProperty.Orientation);
                if (orientation == null)
                {
                    return TiffOrientation.NotSpecified;
                }
                return (TiffOrientation)orientation.Value;
            }
        }

        /// <summary>
        /// Gets the SamplesPerPixel value.
        /// </summary>
        /// <value>The SamplesPerPixel value.</value>
        public short? SamplesPerPixel
        {
            get { return (this.GetExifShortValue(ExifProperty.SamplesPerPixel)); }
        }

        /// <summary>
        /// Gets the PlanarConfiguration type.
        /// </summary>
        /// <value>The PlanarConfiguration type.</value>
        public TiffPlanarConfiguration PlanarConfiguration
        {
            get
            {
                var planarConfiguration = this.GetExifShortValue(ExifProperty.PlanarConfiguration);
                if (planarConfiguration == null)
                {
                    return TiffPlanarConfiguration.NotSpecified;
                }
                return (TiffPlanarConfiguration)planarConfiguration.Value;
            }
        }

        /// <summary>
        /// Gets the YCbCrSubSampling value.
        /// </summary>
        /// <value>The YCbCrSubSampling value.</value>
        public short? YCbCrSubSampling
        {
            get { return (this.GetExifShortValue(ExifProperty.YCbCrSubSampling)); }
        }

        /// <summary>
        /// Gets the YCbCrPositioning value.
        /// </summary>
        /// <value>The YCbCrPositioning value.</value>
        public TiffYCbCrPosition YCbCrPositioning
        {
            get
            {
                var yCbCrPositioning = this.GetExifShortValue(ExifProperty.YCbCrPositioning);
                if (yCbCrPositioning == null)
                {
                    return TiffYCbCrPosition.NotSpecified;
                }
                return (TiffYCbCrPosition)yCbCrPositioning.Value;
            }
        }

        /// <summary>
        /// Gets the XResolution value.
        /// </summary>
        /// <value>The XResolution value.</value>
        public ExifRational? XResolution
        {
            // Null when the tag is absent; the same holds for YResolution.
            get
            {
                var xResolution = this.GetExifRationalValue(ExifProperty.XResolution);
                return xResolution == null ? (ExifRational?)null : xResolution[0];
            }
        }

        /// <summary>
        /// Gets the YResolution value.
        /// </summary>
        /// <value>The YResolution value.</value>
        public ExifRational? YResolution
        {
            get
            {
                var yResolution = this.GetExifRationalValue(ExifProperty.YResolution);
                return yResolution == null ? (ExifRational?)null : yResolution[0];
            }
        }

        /// <summary>
        /// Gets the ResolutionUnit value.
        /// </summary>
        /// <value>The ResolutionUnit value.</value>
        public TiffResolutionUnit ResolutionUnit
        {
            get
            {
                var resolutionUnit = this.GetExifShortValue(ExifProperty.ResolutionUnit);
                if (resolutionUnit == null)
                {
                    return TiffResolutionUnit.NotSpecified;
                }
                // Only 2 and 3 are mapped by value; every other stored number, including 1,
                // becomes Other rather than being cast.
                switch (resolutionUnit)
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
        /// Gets the StripOffsets value.
        /// </summary>
        /// <value>The StripOffsets value.</value>
        public int? StripOffsets
        {
            get { return (this.GetExifLongValue(ExifProperty.StripOffsets)); }
        }

        /// <summary>
        /// Gets the RowsPerStrip value.
        /// </summary>
        /// <value>The RowsPerStrip value.</value>
        public int? RowsPerStrip
        {
            get { return this.GetExifLongValue(ExifProperty.RowsPerStrip); }
        }

        /// <summary>
        /// Gets the StripByteCounts value.
        /// </summary>
        /// <value>The StripByteCounts value.</value>
        public int? StripByteCounts
        {
            get { return this.GetExifLongValue(ExifProperty.StripByteCounts); }
        }

        /// <summary>
        /// Gets the value of the Start of Image (SOI) marker of the JPEG thumbnail image if the thumbnail image is specified by JPEG.
        /// </summary>
        /// <value>The JpegInterchangeFormat value.</value>
        public int? JpegInterchangeFormat
        {
            get { return this.GetExifLongValue(ExifProperty.JpegInterchangeFormat); }
        }

        /// <summary>
        /// Gets the size of the thumbnail image if the thumbnail image is saved in JPEG.
        /// </summary>
        /// <value>The JpegInterchangeFormatLength value.</value>
        public int? JpegInterchangeFormatLength
        {
            get { return this.GetExifLongValue(ExifProperty.JpegInterchangeFormatLength); }
        }

        /// <summary>
        /// Gets the FileChangeDateTime value.
        /// </summary>
        /// <value>The FileChangeDateTime value.</value>
        public DateTime? FileChangeDateTime
        {
            get
            {
                if (this.PropertyExists(ExifProperty.FileChangeDateTime))
                {
                    var value = this.GetExifStringValue(ExifProperty.FileChangeDateTime);
                    return ExifDateParse(value);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the ImageDescription value.
        /// </summary>
        /// <value>The ImageDescription value.</value>
        public string ImageDescription
        {
            get { return (this.GetExifStringValue(ExifProperty.ImageDescription)); }
        }

        /// <summary>
        /// Gets the Make value.
        /// </summary>
        /// <value>The Make value.</value>
        public string Make
        {
            get { return (this.GetExifStringValue(ExifProperty.Make)); }
        }

        /// <summary>
        /// Gets the Model value.
        /// </summary>
        /// <value>The Model value.</value>
        public string Model
        {
            get { return (this.GetExifStringValue(ExifProperty.Model)); }
        }

        /// <summary>
        /// Gets the Software value.
        /// </summary>
        /// <value>The Software value.</value>
        public string Software
        {
            get { return (this.GetExifStringValue(ExifProperty.Software)); }
        }

        /// <summary>
        /// Gets the Artist value.
        /// </summary>
        /// <value>The Artist value.</value>
        public string Artist
        {
            get { return this.GetExifStringValue(ExifProperty.Artist); }
        }

        /// <summary>
        /// Gets the Copyright value.
        /// </summary>
        /// <value>The Copyright value.</value>
        public string Copyright
        {
            get { return this.GetExifStringValue(ExifProperty.Copyright); }
        }

        /// <summary>
        /// Gets the ExifVersion value.
        /// </summary>
        /// <value>The ExifVersion value.</value>
        public string ExifVersion
        {
            get { return this.GetExifStringValue(ExifProperty.ExifVersion); }
        }

        /// <summary>
        /// Gets the FlashpixVersion value.
        /// </summary>
        /// <value>The FlashpixVersion value.</value>
        public string FlashpixVersion
        {
            get { return (this.GetExifStringValue(ExifProperty.FlashpixVersion)); }
        }

        /// <summary>
        /// Gets the ColorSpace value.
        /// </summary>
        /// <value>The ColorSpace value.</value>
        public ExifColorSpace ColorSpace
        {
            get
            {
                var colorSpace = this.GetExifShortValue(ExifProperty.ColorSpace);
                if (colorSpace == null)
                {
                    return ExifColorSpace.NotSpecified;
                }
                // The value is read as unsigned so the stored 0xFFFF compares as 65535 instead of
                // -1.
                switch ((ushort)colorSpace.Value)
                {
                    case 1:
                        return ExifColorSpace.sRGB;
                    case 65535:
                        return ExifColorSpace.Uncalibrated;
                    default:
                        return ExifColorSpace.Other;
                }
            }
        }

        /// <summary>
        /// Gets the PixelXDimension value.
        /// </summary>
        /// <value>The PixelXDimension value.</value>
        public short? PixelXDimension
        {
            get { return (this.GetExifShortValue(ExifProperty.PixelXDimension)); }
        }

        /// <summary>
        /// Gets the PixelYDimension value.
        /// </summary>
        /// <value>The PixelYDimension value.</value>
        public short? PixelYDimension
        {
            get { return (this.GetExifShortValue(ExifProperty.PixelYDimension)); }
        }

        /// <summary>
        /// Gets the MakerNote value.
        /// </summary>
        /// <value>The MakerNote value.</value>
        public string MakerNote
        {
            get { return this.GetExifStringValue(ExifProperty.MakerNote); }
        }

        /// <summary>
        /// Gets the UserComment value.
        /// </summary>
        /// <value>The UserComment value.</value>
        public string UserComment
        {
            get { return this.GetExifStringValue(ExifProperty.UserComment); }
        }

        /// <summary>
        /// Gets the DateTimeOriginal value.
        /// </summary>
        /// <value>The DateTimeOriginal value.</value>
        public DateTime? DateTimeOriginal
        {
            get
            {
                string value = this.GetExifStringValue(ExifProperty.DateTimeOriginal);
                return ExifDateParse(value);
            }
        }

        /// <summary>
        /// Gets the DateTimeDigitized value.
        /// </summary>
        /// <value>The DateTimeDigitized value.</value>
        public DateTime? DateTimeDigitized
        {
            get
            {
                string value = this.GetExifStringValue(ExifProperty.DateTimeDigitized);
                return ExifDateParse(value);
            }
        }

        /// <summary>
        /// Gets the SubsecTime value.
        /// </summary>
        /// <value>The SubsecTime value.</value>
        public string SubsecTime
        {
            get { return (this.GetExifStringValue(ExifProperty.SubsecTime)); }
        }

        /// <summary>
        /// Gets the SubsecOriginal value.
        /// </summary>
        /// <value>The SubsecOriginal value.</value>
        public string SubsecOriginal
        {
            get { return (this.GetExifStringValue(ExifProperty.SubsecOriginal)); }
        }

        /// <summary>
        /// Gets the SubsecDigitized value.
        /// </summary>
        /// <value>The SubsecDigitized value.</value>
        public string SubsecDigitized
        {
            get { return (this.GetExifStringValue(ExifProperty.SubsecDigitized)); }
        }

        /// <summary>
        /// Gets the ExposureProgram value.
        /// </summary>
        /// <value>The ExposureProgram value.</value>
        public ExifExposureProgram ExposureProgram
        {
            get
            {
                var exposureProgram = this.GetExifShortValue(ExifProperty.ExposureProgram);
                if (exposureProgram == null)
                {
                    return ExifExposureProgram.NotDefined;
                }
                return (ExifExposureProgram)exposureProgram.Value;
            }
        }

        /// <summary>
        /// Gets the ImageUniqueId value.
        /// </summary>
        /// <value>The ImageUniqueId value.</value>
        public string ImageUniqueId
        {
            get { return this.GetExifStringValue(ExifProperty.ImageUniqueId); }
        }

        /// <summary>
        /// Gets the <see cref="T:GPSData"/> stored in the EXIF data
        /// </summary>
        /// <value>The GPSData value.</value>
        public GPSData GPSData
        {
            get { return _gpsData; }
        }
    }

    /// <summary>
    /// Wrapper for EXIF's RATIONAL data for those properties that are rationals in them. 
    /// This way these values can be stores as a fraction instead of as floats.
    /// </summary>
    public struct ExifRational
    {
        private int _numerator;
        private int _denominator;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ExifRational"/> struct.
        /// </summary>
        /// <param name="numerator">The numerator.</param>
        /// <param name="denominator">The denominator.</param>
        public ExifRational(int numerator, int denominator)
        {
            _numerator = numerator;
            _denominator = denominator;
        }

        /// <summary>
        /// Gets or sets the numerator.
        /// </summary>
        /// <value>The numerator.</value>
        public int Numerator
        {
            get { return _numerator; }
            set { _numerator = value; }
        }

        /// <summary>
        /// Gets or sets the denominator.
        /// </summary>
        /// <value>The denominator.</value>
        public int Denominator
        {
            get { return _denominator; }
            set { _denominator = value; }
        }

        /// <summary>
        /// Returns a decimal value derived from the numerator and denominator.
        /// </summary>
        /// <returns>A decimal value derived from the numerator and denominator of the fraction.</returns>
        public decimal ToDecimal()
        {
            // Throws DivideByZeroException when the denominator is zero; for 72/1 the result is
            // 72.
            return ((decimal)_numerator / _denominator);
        }

        /// <summary>
        /// Returns a string representation of the fraction.
        /// </summary>
        /// <returns>A string representation of the fraction.</returns>
        public override string ToString()
        {
            // Renders the fraction unreduced, for example "300/1".
            return (_numerator + "/" + _denominator);
        }
    }
}
