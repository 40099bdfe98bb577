using System;

namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    /// <summary>
    /// Type of Altitude
    /// </summary>
    public enum GPSAltitudeRef
    {
        /// <summary>
        /// Altitude is above sea level
        /// </summary>
        SeaLevelOrAbove = 0,
        /// <summary>
        /// Altitude is below sea level
        /// </summary>
        BelowSeaLevel = 1,
        /// <summary>
        /// Altitude is other type.
        /// </summary>
        Other = 2
    }
}
