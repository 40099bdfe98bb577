namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the orientation of a Tiff encoded image.
    /// </summary>
    public enum TiffOrientation
    {
        /// <summary>
        /// Not specified
        /// </summary>
        NotSpecified = 0,
        /// <summary>
        /// TopLeft
        /// </summary>
        TopLeft = 1,
        /// <summary>
        /// TopRight
        /// </summary>
        TopRight = 2,
        /// <summary>
        /// BottomRight
        /// </summary>
        BottomRight = 3,
        /// <summary>
        /// BottomLeft
        /// </summary>
        BottomLeft = 4,
        /// <summary>
        /// LeftTop
        /// </summary>
        LeftTop = 5,
        /// <summary>
        /// RightTop
        /// </summary>
        RightTop = 6,
        /// <summary>
        /// RightBottom
        /// </summary>
        RightBottom = 7,
        /// <summary>
        /// LeftBottom
        /// </summary>
        LeftBottom = 8,
    }
}
