namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Describes the positioning of the chrominance samples relative to the luminance samples.
    /// </summary>
    public enum TiffYCbCrPosition
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// Centered
        /// </summary>
        Centered = 1,

        /// <summary>
        /// CoSited
        /// </summary>
        CoSited = 2,

        /// <summary>
        /// Other
        /// </summary>
        Other = 3,
    }
}
