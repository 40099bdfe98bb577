/*
 * Hemisphere letters; S and W make GPSPosition.ToDecimal return negatives.
 */
namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    public enum GPSReference
    {
        N = 0,
        E = 1,
        S = 2,
        W = 3
    }
}
