/*
 * Gives the distance in kilometres between two longitude/latitude pairs in degrees, using the
 * haversine formula on a sphere of radius 6371 km.
 */
using System;

namespace HaversineFormula
{
    /// <summary>
    /// Great-circle distance on a spherical earth.
    /// </summary>
    public static class Haversine
    {
        private const double EARTH_RADIUS_KM = 6371d;

        public static double DistanceKm(double longitude1, double latitude1, double longitude2, double latitude2)
        {
            double toRad = Math.PI / 180d;
            // Two points one degree of latitude apart give 6371 × π/180, about 111.19 km.
            double dLat = (latitude2 - latitude1) * toRad;
            double dLng = (longitude2 - longitude1) * toRad;
            double a = Math.Pow(Math.Sin(dLat / 2d), 2) +
                       Math.Cos(latitude1 * toRad) * Math.Cos(latitude2 * toRad) * Math.Pow(Math.Sin(dLng / 2d), 2);
            return EARTH_RADIUS_KM * 2d * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1d - a));
        }
    }
}
