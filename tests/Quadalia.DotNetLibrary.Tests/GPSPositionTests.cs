/*
 * Checks that a degrees-minutes-seconds position becomes a signed decimal that is negative only
 * for south and west, and that it prints as degrees, minutes, seconds and a hemisphere letter.
 */
using Quadalia.DotNetLibrary.ProtocolLibrary.GPS;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public class GPSPositionTests
    {
        [Fact]
        public void ToDecimalIsNegativeSouthAndWest()
        {
            // The value 51°30'36" gives 51 + 30/60 + 36/3600 = 51 + 0.5 + 0.01 = 51.51.
            Assert.Equal(51.51m, new GPSPosition(51, 30, 36, GPSReference.N).ToDecimal());
            Assert.Equal(51.51m, new GPSPosition(51, 30, 36, GPSReference.E).ToDecimal());
            Assert.Equal(-51.51m, new GPSPosition(51, 30, 36, GPSReference.S).ToDecimal());
            Assert.Equal(-51.51m, new GPSPosition(51, 30, 36, GPSReference.W).ToDecimal());
        }

        [Fact]
        public void ToStringGivesDegreesMinutesSecondsAndHemisphere()
        {
            Assert.Equal("51°30'36\"W", new GPSPosition(51, 30, 36, GPSReference.W).ToString());
        }
    }
}
