namespace Quadalia.DotNetLibrary.ImageLibrary
{
    /// <summary>
    /// Specifies the data type of a <see cref="T:ExifProperty"/>.
    /// </summary>
    public enum ExifPropertyItemType
    {
        /// <summary>
        /// The property item type is not specified.
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// bytes
        /// </summary>
        ArrayOfBytes = 1,

        /// <summary>
        /// Null-terminated string (Ascii, one byte per character)
        /// </summary>
        NullTerminatedAsciiString = 2,

        /// <summary>
        /// two bytes
        /// </summary>
        ArrayOfUnsignedShortInt16 = 3,

        /// <summary>
        /// Four bytes
        /// </summary>
        ArrayOfUnsignedLongInt32 = 4,

        /// <summary>
        /// Eight bytes 
        /// </summary>
        ArrayOfPairsOfUnsignedLongInt32 = 5,

        /// <summary>
        /// bytes
        /// </summary>
        ArrayOfBytesOfAnyDataType = 7,

        /// <summary>
        /// Four bytes
        /// </summary>
        ArrayOfSignedLongInt32 = 9,

        /// <summary>
        /// Eight bytes 
        /// </summary>
        ArrayOfPairsOfSignedLongInt32 = 10
    }
}
