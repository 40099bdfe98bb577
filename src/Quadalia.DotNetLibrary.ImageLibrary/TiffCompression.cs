namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the type of compression algorithm used in a Tiff encoded image.
    /// </summary>
    public enum TiffCompression
    {
        /// <summary>
        /// Not Specified
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// Uncompressed
        /// </summary>
        Uncompressed = 1,

        // 2 Not specified

        // 3 Not specified

        // 4 Not specified

        // 5 Not specified

        /// <summary>
        /// JpegCompression - Compression versus 6.0 JPEG
        /// </summary>
        JpegCompression = 6,

        /// <summary>
        /// Other
        /// </summary>
        Other = 7,
    }
}
