namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the measurement unit used to represent the resolution of a Tiff encoded image.
    /// </summary>
    public enum TiffResolutionUnit
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,

        // 1 Not specified

        /// <summary>
        /// Inches
        /// </summary>
        Inches = 2,

        /// <summary>
        /// Centimetres
        /// </summary>
        Centimetres = 3,

        /// <summary>
        /// Other
        /// </summary>
        Other = 4,
    }
}
