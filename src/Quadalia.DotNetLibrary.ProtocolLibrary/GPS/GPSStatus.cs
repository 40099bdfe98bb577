namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    /// <summary>
    /// GPS measurement status.
    /// </summary>
    public enum GPSStatus
    {
        /// <summary>
        /// Measurement in progress.
        /// </summary>
        InProgress = 0,
        /// <summary>
        /// Measurement interoperability.
        /// </summary>
        Interoperability = 1,
        /// <summary>
        /// Status is other.
        /// </summary>
        Other = 2
    }
}
