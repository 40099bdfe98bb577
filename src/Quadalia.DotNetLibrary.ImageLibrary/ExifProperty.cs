namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies a set of Exif Image Tag constants/values of the Exif Image Tags supported by the 
    /// Exif version 2.2 metadata format as standardized in JEIDA-49-1998.
    /// </summary>
    /// <remarks>This is just a subset of all the possible properties.</remarks>
    public enum ExifProperty
    {
        #region GPS Data

        /// <summary>
        /// Indicates the version of GPSInfoIFD.
        /// </summary>
        GPSVersionId = 0,

        /// <summary>
        /// The GPS latitude reference.
        /// </summary>
        GPSLatitudeRef = 1,

        /// <summary>
        /// The GPS latitude.
        /// </summary>
        GPSLatitude = 2,

        /// <summary>
        /// The GPS longitude reference.
        /// </summary>
        GPSLongitudeRef = 3,

        /// <summary>
        /// The GPS longitude.
        /// </summary>
        GPSLongitude = 4,

        /// <summary>
        /// The GPS altitude reference.
        /// </summary>
        GPSAltitudeRef = 5,

        /// <summary>
        /// The GPS altitude.
        /// </summary>
        GPSAltitude = 6,

        /// <summary>
        /// These GPS tag numbers share the numeric range of the main image tags; they are only
        /// meaningful when read as GPS properties, which GDI+ lists under these same ids.
        /// </summary>
        GPSTimeStamp = 7,
        GPSSatellites = 8,
        GPSStatus = 9,
        GPSMeasureMode = 10,
        GPSMapDatum = 18,

        /// <summary>
        /// Indicates the GPS date stamp.
        /// </summary>
        GPSDateStamp = 29,

        #endregion

        /// <summary>
        /// Indicates the number of columns of image data, equal to the number of pixels per row. In JPEG compressed data, 
        /// this value is equal to the ImageWidth tag in the frame header (SOF) and should not be included in the Exif data.
        /// </summary>
        ImageWidth = 256,

        /// <summary>
        /// Indicates the number of rows of image data. In JPEG compressed data, this value is 
        /// equal to the ImageHeight tag in the frame header (SOF) and should not be included in the Exif data.
        /// </summary>
        ImageHeight = 257,

        /// <summary>
        /// Indicates the number of bits per component. In this standard each component 
        /// of the image is 8 bits, so the value for this tag is 8.
        /// </summary>
        BitsPerSample = 258,

        /// <summary>
        /// Indicates the compression scheme used for image data.
        /// </summary>
        Compression = 259,

        /// <summary>
        /// Indicates quantization process for uncompressed images.
        /// </summary>
        PhotometricInterpolationMode = 262,

        /// <summary>
        /// Indicates the image title, as an ASCII string.
        /// </summary>
        ImageDescription = 270,

        /// <summary>
        /// Indicates the manufacturer of the equipment used to record the image, as an ASCII string.
        /// </summary>
        Make = 271,

        /// <summary>
        /// Indicates the model name or number of the equipment used to record the image, as an ASCII string.
        /// </summary>
        Model = 272,

        /// <summary>
        /// Indicates for each strip, the byte offset of that strip.
        /// </summary>
        StripOffsets = 273,

        /// <summary>
        /// Indicates the orientation of the image with respect to the rows and columns.
        /// </summary>
        Orientation = 274,

        /// <summary>
        /// Indicates the number of components per pixel. Since this standard applies to RGB and YCbCr
        /// images, the value set for this tag is 3. In JPEG compressed data a JPEG marker 
        /// is used instead of this tag.
        /// </summary>
        SamplesPerPixel = 277,

        /// <summary>
        /// Indicates the number of rows per strip. This is the number of rows in the image of one strip when an 
        /// image is divided into strips.
        /// </summary>
        RowsPerStrip = 278,

        /// <summary>
        /// Indicates the total number of bytes in each strip.
        /// </summary>
        StripByteCounts = 279,

        /// <summary>
        /// Indicates the number of pixels per ResolutionUnit in the ImageWidth direction.
        /// </summary>
        XResolution = 282,

        /// <summary>
        /// Indicates  the number of pixels per ResolutionUnit in the ImageLength direction.
        /// </summary>
        YResolution = 283,

        /// <summary>
        /// Indicates whether pixel components are recorded in chunky or planar format.
        /// </summary>
        PlanarConfiguration = 284,

        /// <summary>
        /// Indicates the unit for measuring XResolution and YResolution. The same unit 
        /// is used for both XResolution and YResolution. If the image resolution in 
        /// unknown, 2 (inches) is designated.
        /// </summary>
        ResolutionUnit = 296,

        /// <summary>
        /// Indicates the name and version of the software used to post-process the image, as an ASCII string.
        /// </summary>
        Software = 305,

        /// <summary>
        /// Date and time the file was changed.
        /// </summary>
        FileChangeDateTime = 306,

        /// <summary>
        /// Indicates the name of the camera owner, photographer or image creator.
        /// </summary>
        Artist = 315,

        /// <summary>
        /// Offset to the start of the JPEG thumbnail data; read as a four-byte value.
        /// </summary>
        JpegInterchangeFormat = 513,

        /// <summary>
        /// Byte length of the JPEG thumbnail data; read as a four-byte value.
        /// </summary>
        JpegInterchangeFormatLength = 514,

        /// <summary>
        /// Read as a single short, so only the first of its values is returned.
        /// </summary>
        YCbCrSubSampling = 530,

        YCbCrPositioning = 531,

        /// <summary>
        /// Read as one ASCII string; trailing NULs are trimmed, so separate parts of the value are
        /// joined without a separator.
        /// </summary>
        Copyright = 33432,

        ExposureProgram = 34850,

        /// <summary>
        /// Read as ASCII text, so the four stored bytes come back as their characters.
        /// </summary>
        ExifVersion = 36864,

        /// <summary>
        /// Stored as "YYYY:MM:DD HH:MM:SS" text and parsed by ExifDateParse.
        /// </summary>
        DateTimeOriginal = 36867,

        DateTimeDigitized = 36868,

        /// <summary>
        /// Read as ASCII, so binary content from the camera maker comes back with non-ASCII bytes
        /// replaced.
        /// </summary>
        MakerNote = 37500,

        /// <summary>
        /// Read as plain ASCII, including any leading character-code bytes the stored value
        /// carries.
        /// </summary>
        UserComment = 37510,

        SubsecTime = 37520,

        SubsecOriginal = 37521,

        SubsecDigitized = 37522,

        /// <summary>
        /// Indicates the Flashpix format version supported by a FPXR file.
        /// </summary>
        FlashpixVersion = 40960,

        /// <summary>
        /// Indicates the color space information tag (ColorSpace) is always recorded as the color space specifier. 
        /// Normally sRGB is used to define the color space based on the PC monitor conditions and environment. 
        /// If a color space other than sRGB is used, Uncalibrated is set. Image data recorded as Uncalibrated 
        /// can be treated as sRGB when it is converted to Flashpix.
        /// </summary>
        ColorSpace = 40961,

        /// <summary>
        /// Indicates the valid image width readable by the Exif Reader.
        /// </summary>
        PixelXDimension = 40962,

        /// <summary>
        /// Indicates the valid image height readable by the Exif Reader.
        /// </summary>
        PixelYDimension = 40963,

        /// <summary>
        /// Read as an ASCII string with trailing NULs removed.
        /// </summary>
        ImageUniqueId = 42016,
    }
}
