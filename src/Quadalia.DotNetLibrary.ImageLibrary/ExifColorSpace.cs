namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the color space information of an Exif image.
    /// </summary>
    public enum ExifColorSpace
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,
        /// <summary>
        /// sRGB
        /// </summary>
        sRGB = 1,
        /// <summary>
        /// Uncalibrated
        /// </summary>
        Uncalibrated = 0xffff,
        /// <summary>
        /// Other
        /// </summary>
        Other = 0x10000,
    }
}
