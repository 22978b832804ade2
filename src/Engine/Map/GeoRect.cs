/*
 * An axis-aligned longitude/latitude box built from two GeoPoints, with helpers that fit a box
 * around points, pad it, test whether it contains a point and pick random points inside it. The
 * float overload of FromContainedPoints turns fractional padding into absolute degrees and then
 * calls the double overload; AddPadding reaches the same path by passing the current corners.
 * Coordinates are compared as plain numbers.
 */
using System;
using System.Linq;

namespace Braravex.Engine.Map
{
    /// <summary>
    /// Because this is a struct, default(GeoRect) holds null corners; ContainsPoint and ToString
    /// then throw NullReferenceException, and RandomInsideArea throws ArgumentNullException.
    /// </summary>
    public struct GeoRect
    {
        private readonly GeoPoint min;
        private readonly GeoPoint max;

        public GeoRect(GeoPoint min, GeoPoint max)
        {
            this.min = min;
            this.max = max;
        }

        public GeoPoint Min
        {
            get
            {
                return min;
            }
        }

        public GeoPoint Max
        {
            get
            {
                return max;
            }
        }

        /// <summary>
        /// The padding is in degrees and is added on both sides. An empty points array makes
        /// Enumerable.Min throw InvalidOperationException.
        /// </summary>
        public static GeoRect FromContainedPoints(double paddingLongitude, double paddingLatitude, params GeoPoint[] points)
        {
            var minLongitude = points.Min(x => x.Longitude) - paddingLongitude;
            var maxLongitude = points.Max(x => x.Longitude) + paddingLongitude;

            var minLatitude = points.Min(x => x.Latitude) - paddingLatitude;
            var maxLatitude = points.Max(x => x.Latitude) + paddingLatitude;

            var min = new GeoPoint(minLongitude, minLatitude);
            var max = new GeoPoint(maxLongitude, maxLatitude);

            var rect = new GeoRect(min, max);

            return rect;
        }

        /// <summary>
        /// The percentages are fractions of the span: points from longitude 4.0 to 5.0 padded by
        /// 0.1 get 0.1 degrees on each side, giving 3.9 to 5.1. A single point, or several
        /// identical points, has zero span and gets no padding. Float arguments select this
        /// overload and double arguments select the other.
        /// </summary>
        public static GeoRect FromContainedPoints(float paddingPercentageLongitude, float paddingPercentageLatitude, params GeoPoint[] points)
        {
            var minLongitude = points.Min(x => x.Longitude);
            var maxLongitude = points.Max(x => x.Longitude);
            var minLatitude = points.Min(x => x.Latitude);
            var maxLatitude = points.Max(x => x.Latitude);

            double lonDiff = maxLongitude - minLongitude;
            double latDiff = maxLatitude - minLatitude;

            double paddingLongitude = lonDiff * paddingPercentageLongitude;
            double paddingLatitude = latDiff * paddingPercentageLatitude;

            return FromContainedPoints(paddingLongitude, paddingLatitude, points);
        }

        /// <summary>
        /// Returns a new rect and leaves this one unchanged.
        /// </summary>
        public GeoRect AddPadding(float paddingPercentageLongitude, float paddingPercentageLatitude)
        {
            return FromContainedPoints(paddingPercentageLongitude, paddingPercentageLatitude, Min, Max);
        }

        /// <summary>
        /// The bounds are inclusive and assume Min holds the smaller longitude and latitude; if the
        /// corners are swapped, no point is contained.
        /// </summary>
        public bool ContainsPoint(GeoPoint point)
        {
            return
                point.Longitude >= min.Longitude && point.Longitude <= max.Longitude &&
                point.Latitude >= min.Latitude && point.Latitude <= max.Latitude;
        }

        /// <summary>
        /// Unlike ContainsPoint, this orders each axis itself, so swapped corners still work.
        /// NextDouble returns values in [0, 1), so a result can sit on a lower edge but never on an
        /// upper one unless that span is zero.
        /// </summary>
        public GeoPoint RandomInsideArea(System.Random rnd)
        {
            if (min == null) throw new System.ArgumentNullException("p1");
            if (max == null) throw new System.ArgumentNullException("p2");
            if (rnd == null) throw new System.ArgumentNullException("rnd");

            double ran1 = rnd.NextDouble();
            double ran2 = rnd.NextDouble();

            double lon = min.Longitude < max.Longitude ? min.Longitude : max.Longitude;
            double lat = min.Latitude < max.Latitude ? min.Latitude : max.Latitude;
            double lonDelta = Math.Abs(min.Longitude - max.Longitude);
            double latDelta = Math.Abs(min.Latitude - max.Latitude);
            return new GeoPoint(lon + (ran1 * lonDelta), lat + (ran2 * latDelta));
        }

        public override string ToString()
        {
            return string.Format("[GeoRect: min={0}, max={1}]", min.ToCoordinateString(), max.ToCoordinateString());
        }
    }
}
