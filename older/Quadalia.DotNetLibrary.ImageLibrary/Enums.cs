namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Compression of the image data.
    /// </summary>
    public enum TiffCompression
    {
        /// <summary>
        /// Numbers match the raw TIFF compression codes because getters cast stored shorts
        /// directly. Codes not listed here surface as unnamed values.
        /// </summary>
        NotSpecified = 0,
        Uncompressed = 1,
        JpegCompression = 6,
        Other = 7
    }

    /// <summary>
    /// Physical orientation of the image data.
    /// </summary>
    public enum TiffOrientation
    {
        /// <summary>
        /// Values 1 to 8 are the stored orientation codes, and 0 stands for a missing tag. Each
        /// name gives where row 0 and column 0 of the stored data sit.
        /// </summary>
        NotSpecified = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 3,
        BottomLeft = 4,
        LeftTop = 5,
        RightTop = 6,
        RightBottom = 7,
        LeftBottom = 8
    }

    /// <summary>
    /// Pixel composition of the image data.
    /// </summary>
    public enum TiffPhotometricInterpolation
    {
        NotSpecified = 0,
        /// <summary>
        /// Only codes 2 and 6 are named. Others reach callers as raw numbers, not as Other.
        /// </summary>
        RGB = 2,
        YCbCr = 6,
        Other = 7
    }

    /// <summary>
    /// The format used to store the image in a file.
    /// </summary>
    public enum TiffPlanarConfiguration
    {
        NotSpecified = 0,
        /// <summary>
        /// 1 and 2 are the stored codes. Other is never produced by the getter, which casts the raw
        /// value.
        /// </summary>
        Chunky = 1,
        Planar = 2,
        Other = 3
    }

    /// <summary>
    /// Units for resolution.
    /// </summary>
    public enum TiffResolutionUnit
    {
        /// <summary>
        /// NotSpecified is returned for a missing tag, and Other for any stored code except 2 and
        /// 3.
        /// </summary>
        NotSpecified = 0,
        Inches = 2,
        Centimetres = 3,
        Other = 4
    }

    /// <summary>
    /// Spacial relationship of YCbCr to each other.
    /// </summary>
    public enum TiffYCbCrPosition
    {
        NotSpecified = 0,
        /// <summary>
        /// The stored codes are 1 and 2. Other values pass through the cast unnamed.
        /// </summary>
        Centered = 1,
        CoSited = 2,
        Other = 3
    }

    /// <summary>
    /// The type of color space.
    /// </summary>
    public enum ExifColorSpace
    {
        /// <summary>
        /// Not specified.
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// sRGB
        /// </summary>
        sRGB = 1,

        /// <summary>
        /// Uncalibrated
        /// </summary>
        Uncalibrated = 0xFFFF,

        /// <summary>
        /// Some other color space.
        /// </summary>
        Other = 0x10000
    }

    /// <summary>
    /// The class of program used by the camera to set exposure when the picture is taken.
    /// </summary>
    public enum ExifExposureProgram
    {
        /// <summary>
        /// Not Defined
        /// </summary>
        NotDefined = 0,

        /// <summary>
        /// Manual
        /// </summary>
        Manual = 1,

        /// <summary>
        /// Normal Program
        /// </summary>
        NormalProgram = 2,

        /// <summary>
        /// Aperture Priority
        /// </summary>
        AperturePriority = 3,

        /// <summary>
        /// Shutter Priority
        /// </summary>
        ShutterPriority = 4,

        /// <summary>
        /// Creative (Slow speed)
        /// </summary>
        Creative = 5,

        /// <summary>
        /// Action (High speed)
        /// </summary>
        Action = 6,

        /// <summary>
        /// Portrait Mode
        /// </summary>
        PortraitMode = 7,

        /// <summary>
        /// Landscape Mode
        /// </summary>
        LandscapeMode = 8
    }

    /// <summary>
    /// EXIF tag types
    /// </summary>
    public enum ExifProperty
    {
        /// <summary>
        /// GPS version
        /// </summary>
        GPSVersionId = 0x0000,

        /// <summary>
        /// North or South Latitude
        /// </summary>
        GPSLatitudeRef = 0x0001,

        /// <summary>
        /// Latitude
        /// </summary>
        GPSLatitude = 0x0002,

        /// <summary>
        /// East or West Longitude
        /// </summary>
        GPSLongitudeRef = 0x0003,

        /// <summary>
        /// Longitude
        /// </summary>
        GPSLongitude = 0x0004,

        /// <summary>
        /// Altitude reference
        /// </summary>
        GPSAltitudeRef = 0x0005,

        /// <summary>
        /// Altitude
        /// </summary>
        GPSAltitude = 0x0006,

        /// <summary>
        /// GPS time (atomic clock)
        /// </summary>
        GPSTimeStamp = 0x0007,

        /// <summary>
        /// Satellites used for measurement
        /// </summary>
        GPSSatellites = 0x0008,

        /// <summary>
        /// Receiver status
        /// </summary>
        GPSStatus = 0x0009,

        /// <summary>
        /// Measurement mode
        /// </summary>
        GPSMeasureMode = 0x000A,

        /// <summary>
        /// Geodetic survey used
        /// </summary>
        GPSMapDatum = 0x0012,

        /// <summary>
        /// GPS date
        /// </summary>
        GPSDateStamp = 0x001D,

        /// <summary>
        /// Image width
        /// </summary>
        ImageWidth = 0x0100,

        /// <summary>
        /// Image height
        /// </summary>
        ImageHeight = 0x0101,

        /// <summary>
        /// Number of bits per component
        /// </summary>
        BitsPerSample = 0x0102,

        /// <summary>
        /// Compression scheme
        /// </summary>
        Compression = 0x0103,

        /// <summary>
        /// Pixel composition
        /// </summary>
        PhotometricInterpolationMode = 0x0106,

        /// <summary>
        /// Image title
        /// </summary>
        ImageDescription = 0x010E,

        /// <summary>
        /// Manufacturer of image input equipment
        /// </summary>
        Make = 0x010F,

        /// <summary>
        /// Model of image input equipment
        /// </summary>
        Model = 0x0110,

        /// <summary>
        /// Image data location
        /// </summary>
        StripOffsets = 0x0111,

        /// <summary>
        /// Orientation of image
        /// </summary>
        Orientation = 0x0112,

        /// <summary>
        /// Number of components
        /// </summary>
        SamplesPerPixel = 0x0115,

        /// <summary>
        /// Number of rows per strip
        /// </summary>
        RowsPerStrip = 0x0116,

        /// <summary>
        /// Bytes per compressed strip
        /// </summary>
        StripByteCounts = 0x0117,

        /// <summary>
        /// Image resolution in width direction
        /// </summary>
        XResolution = 0x011A,

        /// <summary>
        /// Image resolution in height direction
        /// </summary>
        YResolution = 0x011B,

        /// <summary>
        /// Image data arrangement
        /// </summary>
        PlanarConfiguration = 0x011C,

        /// <summary>
        /// Unit of X and Y resolution
        /// </summary>
        ResolutionUnit = 0x0128,

        /// <summary>
        /// Software used
        /// </summary>
        Software = 0x0131,

        /// <summary>
        /// File change date and time
        /// </summary>
        FileChangeDateTime = 0x0132,

        /// <summary>
        /// Person who created the image
        /// </summary>
        Artist = 0x013B,

        /// <summary>
        /// Offset to JPEG SOI
        /// </summary>
        JpegInterchangeFormat = 0x0201,

        /// <summary>
        /// Bytes of JPEG data
        /// </summary>
        JpegInterchangeFormatLength = 0x0202,

        /// <summary>
        /// Subsampling ratio of Y to C
        /// </summary>
        YCbCrSubSampling = 0x0212,

        /// <summary>
        /// Y and C positioning
        /// </summary>
        YCbCrPositioning = 0x0213,

        /// <summary>
        /// Copyright holder
        /// </summary>
        Copyright = 0x8298,

        /// <summary>
        /// Exposure program
        /// </summary>
        ExposureProgram = 0x8822,

        /// <summary>
        /// Exif version
        /// </summary>
        ExifVersion = 0x9000,

        /// <summary>
        /// Date and time of original data generation
        /// </summary>
        DateTimeOriginal = 0x9003,

        /// <summary>
        /// Date and time of digital data generation
        /// </summary>
        DateTimeDigitized = 0x9004,

        /// <summary>
        /// Manufacturer notes
        /// </summary>
        MakerNote = 0x927C,

        /// <summary>
        /// User comments
        /// </summary>
        UserComment = 0x9286,

        /// <summary>
        /// DateTime subseconds
        /// </summary>
        SubsecTime = 0x9290,

        /// <summary>
        /// DateTimeOriginal subseconds
        /// </summary>
        SubsecOriginal = 0x9291,

        /// <summary>
        /// DateTimeDigitized subseconds
        /// </summary>
        SubsecDigitized = 0x9292,

        /// <summary>
        /// Supported Flashpix version
        /// </summary>
        FlashpixVersion = 0xA000,

        /// <summary>
        /// Color space information
        /// </summary>
        ColorSpace = 0xA001,

        /// <summary>
        /// Valid width of meaningful image
        /// </summary>
        PixelXDimension = 0xA002,

        /// <summary>
        /// Valid height of meaningful image
        /// </summary>
        PixelYDimension = 0xA003,

        /// <summary>
        /// Unique image ID
        /// </summary>
        ImageUniqueId = 0xA420
    }

    /// <summary>
    /// Types of property items
    /// </summary>
    public enum ExifPropertyItemType
    {
        /// <summary>
        /// Numbers follow the EXIF item type codes reported by PropertyItem.Type. Codes 6 and 8,
        /// signed bytes and shorts, are not listed.
        /// </summary>
        NotSpecified = 0,
        ArrayOfBytes = 1,
        NullTerminatedAsciiString = 2,
        ArrayOfUnsignedShortInt16 = 3,
        ArrayOfUnsignedLongInt32 = 4,
        /// <summary>
        /// Pair types hold rationals, numerator then denominator, 8 bytes each, as read by
        /// GetExifRationalValue.
        /// </summary>
        ArrayOfPairsOfUnsignedLongInt32 = 5,
        ArrayOfBytesOfAnyDataType = 7,
        ArrayOfSignedLongInt32 = 9,
        ArrayOfPairsOfSignedLongInt32 = 0x0A
    }

}
