namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    /// <summary>
    /// GPS measurement mode.
    /// </summary>
    public enum GPSMeasureMode
    {
        /// <summary>
        /// Two-dimensional measurement.
        /// </summary>
        TwoDimensional = 0,
        /// <summary>
        /// Three-dimensional measurement.
        /// </summary>
        ThreeDimensional = 1,
        /// <summary>
        /// Measurement mode is other.
        /// </summary>
        Other = 2
    }
}
