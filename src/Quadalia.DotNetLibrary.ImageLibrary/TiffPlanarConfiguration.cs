namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the way 2-dimensional image data from a 
    /// higher-dimensional pixel array is serialized into one-dimensional pixel array values.
    /// </summary>
    public enum TiffPlanarConfiguration
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,
        /// <summary>
        /// Chunky
        /// </summary>
        Chunky = 1,
        /// <summary>
        /// Planar
        /// </summary>
        Planar = 2,
        /// <summary>
        /// Other
        /// </summary>
        Other = 3,
    }
}
