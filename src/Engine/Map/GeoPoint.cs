/*
 * An immutable geographic point holding longitude, latitude, a timestamp in milliseconds and an
 * accuracy value. Constructors without a timestamp stamp the current time, so points made by
 * MoveBy, Translate and GetCircleArea carry their creation time and zero accuracy, not the
 * source's values. Distances use the haversine formula on a sphere, while Translate and GetBearing
 * use Gavaghan's geodetic calculator on the WGS84 ellipsoid, so the two kinds of result can differ
 * slightly. Equality and hashing look only at the coordinates rounded to six decimals.
 */
using System;
using Gavaghan.Geodesy;
using Newtonsoft.Json;
using UnityEngine;

namespace Braravex.Engine.Map
{
    public class GeoPoint
    {
        /// <summary>
        /// A shared instance whose timestamp is fixed when the type is initialized.
        /// </summary>
        public static readonly GeoPoint Zero = new GeoPoint(0, 0);

        public double Longitude
        {
            get
            {
                return longitude;
            }
        }

        public double Latitude
        {
            get
            {
                return latitude;
            }
        }

        public float LongitudeFloat
        {
            get
            {
                // A float keeps about seven significant digits, so a longitude of 123.4567891
                // comes back as roughly 123.45679.
                return (float)longitude;
            }
        }

        public float LatitudeFloat
        {
            get
            {
                return (float)latitude;
            }
        }

        public long TimeStamp
        {
            get
            {
                return timeStamp;
            }
        }

        public DateTime DateTime
        {
            get
            {
                return EpochTime.DateTimeFromMilliseconds(timeStamp);
            }
        }

        public TimeSpan Age
        {
            get
            {
                // Comes out negative if the timestamp lies in the future.
                return DateTime.UtcNow - DateTime;
            }
        }

        public float Accuracy
        {
            get
            {
                return accuracy;
            }
        }

        private const int EQUALITY_COMPARISON_ACCURACY = 6;
        private readonly double longitude;
        private readonly double latitude;
        private readonly long timeStamp;
        private readonly float accuracy;

        public GeoPoint(double longitude, double latitude, long timeStamp, float accuracy)
        {
            this.longitude = longitude;
            this.latitude = latitude;
            this.timeStamp = timeStamp;
            this.accuracy = accuracy;
        }

        /// <summary>
        /// Newtonsoft.Json matches JSON property names to these parameter names, so serialized
        /// points are read from the "lng", "lat" and "ts" keys; deserialized points always get
        /// accuracy 0.
        /// </summary>
        [JsonConstructor]
        public GeoPoint(double lng, double lat, long ts)
            : this(lng, lat, ts, 0)
        {
        }

        public GeoPoint(double longitude, double latitude, float accuracy)
            : this(longitude, latitude, EpochTime.CurrentMilliseconds, accuracy)
        {
        }

        public GeoPoint(double longitude, double latitude)
            : this(longitude, latitude, EpochTime.CurrentMilliseconds, 0)
        {
        }

        /// <summary>
        /// Unity's LocationInfo.timestamp is in seconds and is truncated to whole seconds before it
        /// is scaled, so 12.9 becomes 12000 ms.
        /// </summary>
        public GeoPoint(LocationInfo locationInfo)
            : this(locationInfo.longitude, locationInfo.latitude, ((long)locationInfo.timestamp) * 1000L, locationInfo.horizontalAccuracy)
        {
        }

        /// <summary>
        /// This is plain degree addition with no wrapping or clamping; for example, latitude 89.5
        /// moved by 1 gives 90.5.
        /// </summary>
        public GeoPoint MoveBy(double deltaLongitude, double deltaLatitude)
        {
            return new GeoPoint(Longitude + deltaLongitude, Latitude + deltaLatitude);
        }

        /// <summary>
        /// bearing is in degrees and distanceMeters in metres; the end point is solved on the WGS84
        /// ellipsoid.
        /// </summary>
        public GeoPoint Translate(double distanceMeters, double bearing)
        {
			GeodeticCalculator geodeticCalculator = new GeodeticCalculator();
			var t = geodeticCalculator.CalculateEndingGlobalCoordinates(Ellipsoid.WGS84, new GlobalCoordinates(new Angle(Latitude),
				new Angle(Longitude)), new Angle(bearing), distanceMeters);
            var point = new GeoPoint(t.Longitude.Degrees, t.Latitude.Degrees);
            return point;
        }

        /// <summary>
        /// Only longitude and latitude are used; timestamp and accuracy are ignored.
        /// </summary>
        public double GetDistanceKm(GeoPoint other)
        {
            return HaversineFormula.Haversine.DistanceKm(longitude, latitude, other.longitude, other.latitude);
        }

        public double GetBearing(GeoPoint other)
        {
			GeodeticCalculator geodeticCalculator = new GeodeticCalculator();
			var geodeticCurve = geodeticCalculator.CalculateGeodeticCurve(Ellipsoid.WGS84,
                new GlobalCoordinates(new Angle(Latitude), new Angle(Longitude)),
                new GlobalCoordinates(new Angle(other.Latitude), new Angle(other.Longitude)));
            // The azimuth is the bearing at this point, looking toward the other one.
            var bearing = geodeticCurve.Azimuth.Degrees;
            return bearing;
        }

        /// <summary>
        /// Returns polygon vertices spaced evenly by bearing around this point, never fewer than
        /// three. Example: a 100 m radius gives about 628.3 m of circumference; with 50 m spacing
        /// that is 12.57, which rounds to 13 vertices at steps of 360/13 ≈ 27.7 degrees. With 500 m
        /// spacing the rounded count of 1 is raised to 3.
        /// </summary>
        public GeoPoint[] GetCircleArea(double radiusMeters, double edgeSpacingMeters, int minEdgeCount = 0)
        {
            minEdgeCount = Math.Max(3, minEdgeCount);
            double circum = MathUtils.GetCircleCircumference(radiusMeters); // circumference of a circle with radius is: radius*2*pi
            int edges = Math.Max(minEdgeCount, (int)Math.Round(circum / edgeSpacingMeters));

            GeoPoint[] loc = new GeoPoint[edges];
            for (int i = 0; i < edges; i++)
            {
                double angle = (360.0 / (double)edges) * (double)i;
                GeoPoint p = this.Translate(radiusMeters, angle);
                loc[i] = p;
            }
            return loc;
        }

        public override string ToString()
        {
            return string.Format("[GeoPoint: Longitude={0}, Latitude={1}, DateTime={2}, Accuracy={3}]", Longitude, Latitude, DateTime, Accuracy);
        }

        public string ToCoordinateString()
        {
            return ToCoordinateString(EQUALITY_COMPARISON_ACCURACY);
        }

        /// <summary>
        /// Double.ToString follows the current culture, so on some devices the decimal separator is
        /// a comma.
        /// </summary>
        public string ToCoordinateString(int roundCount)
        {
            string lon = Math.Round(longitude, roundCount).ToString();
            string lat = Math.Round(latitude, roundCount).ToString();
            return string.Format("Lon: {0} / Lat: {1}", lon, lat);
        }

        /// <summary>
        /// Timestamp and accuracy are ignored, and the exact type check means an instance of a
        /// subclass never equals a GeoPoint. Each value is rounded on its own, so 4.1234564 and
        /// 4.1234561 are equal while 4.1234564 and 4.1234566 are not, even though the second pair
        /// is closer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (System.Object.ReferenceEquals(null, obj))
            {
                return false;
            }

            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != typeof (GeoPoint))
            {
                return false;
            }

            var other = (GeoPoint) obj;

            return Math.Round(longitude, EQUALITY_COMPARISON_ACCURACY) == Math.Round(other.longitude, EQUALITY_COMPARISON_ACCURACY) 
                && Math.Round(latitude, EQUALITY_COMPARISON_ACCURACY) == Math.Round(other.latitude, EQUALITY_COMPARISON_ACCURACY);
        }

        /// <summary>
        /// Uses the same rounding as Equals, so points that compare equal also produce the same
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return Math.Round(longitude, EQUALITY_COMPARISON_ACCURACY).GetHashCode() ^ Math.Round(latitude, EQUALITY_COMPARISON_ACCURACY).GetHashCode();
            }
        }
    }
}
