/*
 * Stores a latitude or longitude as degrees, minutes, seconds and a hemisphere letter, and
 * converts it to signed decimal degrees or a compact text form. Nothing checks ranges, so the
 * constructor and setters accept any values.
 */
namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    /// <summary>
    /// Class used to store GPS position data.
    /// </summary>
    public class GPSPosition
    {
        private GPSReference _reference;
        private int _degrees;
        private int _minutes;
        private decimal _seconds;

        public GPSPosition(int degrees, int minutes, decimal seconds, GPSReference reference)
        {
            _reference = reference;
            _degrees = degrees;
            _minutes = minutes;
            _seconds = seconds;
        }

        /// <summary>
        /// Gets the reference (hemisphere).
        /// </summary>
        /// <value>The reference.</value>
        public GPSReference Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                _reference = value;
            }
        }

        public int Degrees
        {
            get
            {
                return _degrees;
            }

            set
            {
                _degrees = value;
            }
        }

        public int Minutes
        {
            get
            {
                return _minutes;
            }

            set
            {
                _minutes = value;
            }
        }

        public decimal Seconds
        {
            get
            {
                return _seconds;
            }

            set
            {
                _seconds = value;
            }
        }

        public decimal ToDecimal()
        {
            int sign = 1;

            // South and west give negative values; N and E keep the positive sign.
            if (this.Reference == GPSReference.S || this.Reference == GPSReference.W)
                sign = -1;

            // Example: 40°26'46" W gives (40 + (26*60 + 46)/3600) * -1 = -(40 + 1606/3600) ≈
            // -40.4461; Seconds is decimal, so the division keeps the fraction.
            return ((Degrees) + ((Minutes*60) + Seconds)/3600)*sign;
        }

        public override string ToString()
        {
            // For 40, 26, 46 and N this yields 40°26'46"N, with no spaces.
            return _degrees + "°" + _minutes + "'" + _seconds + "\"" + _reference.ToString();
        }
    }
}
