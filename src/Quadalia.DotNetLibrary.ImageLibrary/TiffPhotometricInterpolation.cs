namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the kind of photometric interpretation used to represent an image.
    /// </summary>
    public enum TiffPhotometricInterpolation
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,

        // 1 Not specified

        /// <summary>
        /// The image is encoded with Red Green Blue (RGB) color space.
        /// </summary>
        RGB = 2,

        // 3 Not specified
        // 4 Not specified
        // 5 Not specified

        /// <summary>
        /// The image is encoded with Y Cb Cr (YCbCr) color space.
        /// </summary>
        YCbCr = 6,

        /// <summary>
        /// Other
        /// </summary>
        Other = 7,
    }
}
