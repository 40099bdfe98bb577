namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the class of the program used by the camera to set exposure 
    /// when the picture is taken.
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
        /// NormalProgram
        /// </summary>
        NormalProgram = 2,
        /// <summary>
        /// AperturePriority
        /// </summary>
        AperturePriority = 3,
        /// <summary>
        /// ShutterPriority
        /// </summary>
        ShutterPriority = 4,
        /// <summary>
        /// Creative
        /// </summary>
        Creative = 5,
        /// <summary>
        /// Action
        /// </summary>
        Action = 6,
        /// <summary>
        /// PortraitMode
        /// </summary>
        PortraitMode = 7,
        /// <summary>
        /// LandscapeMode
        /// </summary>
        LandscapeMode = 8,
    }
}
