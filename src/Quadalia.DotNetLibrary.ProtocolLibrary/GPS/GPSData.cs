/*
 * Holds one GPS reading as a plain settable record: position as two GPSPosition values, altitude
 * with its reference, a nullable UTC time stamp, and satellite, status, measure mode and map datum
 * fields. No property validates or derives anything, so values are stored exactly as set and
 * fields never set keep their defaults.
 */
using System;

namespace Quadalia.DotNetLibrary.ProtocolLibrary.GPS
{
    /// <summary>
    /// Data retrieved from a GPS.
    /// </summary>
    public class GPSData
    {
        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through VersionId.
        /// </summary>
        private byte[] _versionId;
        /// <summary>
        /// Null until set, so calling ToDecimal through an unset Latitude or Longitude throws a
        /// NullReferenceException.
        /// </summary>
        private GPSPosition _latitude;
        private GPSPosition _longitude;
        /// <summary>
        /// Kept apart from Altitude and never applied to it here, so a reader must combine the two
        /// itself; an unset value reads as SeaLevelOrAbove, the member with value 0.
        /// </summary>
        private GPSAltitudeRef _altitudeRef;
        private decimal _altitude;
        /// <summary>
        /// Null means no time stamp was set; callers must check HasValue before using it.
        /// </summary>
        private DateTime? _utcDateTimeStamp;
        /// <summary>
        /// Satellites and MapDatum are free text with no format enforced; both are null until set.
        /// </summary>
        private string _satellites;
        /// <summary>
        /// Unset enum fields default to 0: Status to InProgress and MeasureMode to TwoDimensional.
        /// </summary>
        private GPSStatus _status;
        private GPSMeasureMode _measureMode;
        private string _mapDatum;

        public byte[] VersionId
        {
            get
            {
                return _versionId;
            }

            set
            {
                _versionId = value;
            }
        }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public GPSPosition Latitude
        {
            get
            {
                return _latitude;
            }

            set
            {
                _latitude = value;
            }
        }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public GPSPosition Longitude
        {
            get
            {
                return _longitude;
            }

            set
            {
                _longitude = value;
            }
        }

        /// <summary>
        /// Gets the altitude ref.
        /// </summary>
        /// <value>The altitude ref.</value>
        public GPSAltitudeRef AltitudeRef
        {
            get
            {
                return _altitudeRef;
            }

            set
            {
                _altitudeRef = value;
            }
        }

        /// <summary>
        /// Gets the altitude in meters.
        /// </summary>
        /// <value>The altitude.</value>
        public decimal Altitude
        {
            get
            {
                return _altitude;
            }

            set
            {
                _altitude = value;
            }
        }

        public DateTime? UtcDateTimeStamp
        {
            get
            {
                return _utcDateTimeStamp;
            }

            set
            {
                _utcDateTimeStamp = value;
            }
        }

        public string Satellites
        {
            get
            {
                return _satellites;
            }

            set
            {
                _satellites = value;
            }
        }

        public GPSStatus Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
            }
        }

        public GPSMeasureMode MeasureMode
        {
            get
            {
                return _measureMode;
            }

            set
            {
                _measureMode = value;
            }
        }

        public string MapDatum
        {
            get
            {
                return _mapDatum;
            }

            set
            {
                _mapDatum = value;
            }
        }

    }
}
