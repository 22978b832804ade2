// Replaces Gavaghan.Geodesy: the geodesic direct and inverse problems on an ellipsoid by
// Vincenty's formulae, with only the members GeoPoint calls.
using System;

namespace Gavaghan.Geodesy
{
	/// <summary>
	/// An angle in degrees.
	/// </summary>
	public struct Angle
	{
		public double Degrees { get; private set; }

		public Angle(double degrees) : this()
		{
			Degrees = degrees;
		}

		internal double Radians { get { return Degrees * Math.PI / 180.0; } }

		internal static Angle FromRadians(double radians)
		{
			return new Angle(radians * 180.0 / Math.PI);
		}
	}

	/// <summary>
	/// A point on the ellipsoid by latitude and longitude.
	/// </summary>
	public class GlobalCoordinates
	{
		public Angle Latitude { get; private set; }
		public Angle Longitude { get; private set; }

		public GlobalCoordinates(Angle latitude, Angle longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}
	}

	/// <summary>
	/// A reference ellipsoid by its semi-major axis in meters and its flattening.
	/// </summary>
	public class Ellipsoid
	{
		public static readonly Ellipsoid WGS84 = new Ellipsoid(6378137.0, 1.0 / 298.257223563);

		internal readonly double SemiMajorAxis;
		internal readonly double Flattening;

		private Ellipsoid(double semiMajorAxis, double flattening)
		{
			SemiMajorAxis = semiMajorAxis;
			Flattening = flattening;
		}
	}

	/// <summary>
	/// The geodesic between two points.
	/// </summary>
	public class GeodeticCurve
	{
		/// <summary>
		/// The direction at the start toward the end point, 0 to 360 degrees from north.
		/// </summary>
		public Angle Azimuth { get; private set; }

		internal GeodeticCurve(Angle azimuth)
		{
			Azimuth = azimuth;
		}
	}

	/// <summary>
	/// Vincenty's direct and inverse formulae, iterated until a step changes less than 1e-12 rad.
	/// </summary>
	public class GeodeticCalculator
	{
		private const double EPSILON = 1e-12;
		private const int MAX_ITERATIONS = 200;

		/// <summary>
		/// The point reached from start along the geodesic with the start bearing, after distance
		/// meters. Longitude is given in -180 to 180 degrees.
		/// </summary>
		public GlobalCoordinates CalculateEndingGlobalCoordinates(Ellipsoid ellipsoid, GlobalCoordinates start, Angle startBearing, double distance)
		{
			double a = ellipsoid.SemiMajorAxis, f = ellipsoid.Flattening, b = a * (1 - f);
			double alpha1 = startBearing.Radians;
			double sinAlpha1 = Math.Sin(alpha1), cosAlpha1 = Math.Cos(alpha1);
			double tanU1 = (1 - f) * Math.Tan(start.Latitude.Radians);
			double cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
			double sigma1 = Math.Atan2(tanU1, cosAlpha1);
			double sinAlpha = cosU1 * sinAlpha1;
			double cos2Alpha = 1 - sinAlpha * sinAlpha;
			double u2 = cos2Alpha * (a * a - b * b) / (b * b);
			double A = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
			double B = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));

			double sigma = distance / (b * A), sinSigma = 0, cosSigma = 0, cos2SigmaM = 0;
			for (int i = 0; i < MAX_ITERATIONS; i++)
			{
				cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
				sinSigma = Math.Sin(sigma);
				cosSigma = Math.Cos(sigma);
				double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
					- B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
				double next = distance / (b * A) + deltaSigma;
				bool done = Math.Abs(next - sigma) < EPSILON;
				sigma = next;
				if (done)
				{
					break;
				}
			}
			sinSigma = Math.Sin(sigma);
			cosSigma = Math.Cos(sigma);
			cos2SigmaM = Math.Cos(2 * sigma1 + sigma);

			double t = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
			double latitude = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1, (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + t * t));
			double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
			double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
			double L = lambda - (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
			double longitude = start.Longitude.Radians + L;
			// Back into -180 to 180 degrees.
			longitude = Math.IEEERemainder(longitude, 2 * Math.PI);

			return new GlobalCoordinates(Angle.FromRadians(latitude), Angle.FromRadians(longitude));
		}

		/// <summary>
		/// The geodesic from start to end. For the same point the azimuth is 0.
		/// </summary>
		public GeodeticCurve CalculateGeodeticCurve(Ellipsoid ellipsoid, GlobalCoordinates start, GlobalCoordinates end)
		{
			double f = ellipsoid.Flattening;
			double L = end.Longitude.Radians - start.Longitude.Radians;
			double U1 = Math.Atan((1 - f) * Math.Tan(start.Latitude.Radians));
			double U2 = Math.Atan((1 - f) * Math.Tan(end.Latitude.Radians));
			double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

			double lambda = L;
			for (int i = 0; i < MAX_ITERATIONS; i++)
			{
				double sinLambda = Math.Sin(lambda), cosLambda = Math.Cos(lambda);
				double x = cosU2 * sinLambda, y = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
				double sinSigma = Math.Sqrt(x * x + y * y);
				if (sinSigma == 0)
				{
					return new GeodeticCurve(new Angle(0));
				}
				double cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
				double sigma = Math.Atan2(sinSigma, cosSigma);
				double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
				double cos2Alpha = 1 - sinAlpha * sinAlpha;
				// On the equator cos2Alpha is 0 and the term drops out.
				double cos2SigmaM = cos2Alpha == 0 ? 0 : cosSigma - 2 * sinU1 * sinU2 / cos2Alpha;
				double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
				double next = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
				bool done = Math.Abs(next - lambda) < EPSILON;
				lambda = next;
				if (done)
				{
					break;
				}
			}

			// The azimuth of travel at the start, in 0 to 360 degrees.
			double alpha1 = Math.Atan2(cosU2 * Math.Sin(lambda), cosU1 * sinU2 - sinU1 * cosU2 * Math.Cos(lambda));
			double degrees = (Angle.FromRadians(alpha1).Degrees + 360.0) % 360.0;
			return new GeodeticCurve(new Angle(degrees));
		}
	}
}
