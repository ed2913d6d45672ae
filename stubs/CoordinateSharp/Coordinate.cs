// Stand-in for CoordinateSharp (not served here): WGS84 <-> UTM conversions handed to ProjNET.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace CoordinateSharp
{
    public class EagerLoad
    {
        /// <summary>
        /// The flag is not kept; values are worked out on each read whatever it says.
        /// </summary>
        public EagerLoad(bool eager) { }
    }

    public class CoordinatePart
    {
        internal CoordinatePart(double decimalDegree) { DecimalDegree = decimalDegree; }

        public double DecimalDegree { get; }
    }

    public class Coordinate
    {
        public Coordinate(double lat, double longi) : this(lat, longi, new EagerLoad(true)) { }

        public Coordinate(double lat, double longi, EagerLoad eagerLoad)
        {
            Latitude = new CoordinatePart(lat);
            Longitude = new CoordinatePart(longi);
        }

        public CoordinatePart Latitude { get; }
        public CoordinatePart Longitude { get; }

        // In the point's own zone (6° wide from 180°W) and hemisphere.
        public UniversalTransverseMercator UTM => UniversalTransverseMercator.FromSignedDegree(Latitude.DecimalDegree, Longitude.DecimalDegree);
    }

    public class UniversalTransverseMercator
    {
        readonly string latZone;
        readonly int longZone;

        public UniversalTransverseMercator(string latz, int longz, double est, double nrt)
        {
            latZone = latz;
            longZone = longz;
            Easting = est;
            Northing = nrt;
        }

        public double Easting { get; }
        public double Northing { get; }

        // Latitude bands C to M lie south of the equator, N to X north of it.
        static bool IsNorth(string latZone) => string.Compare(latZone.ToUpperInvariant(), "N", StringComparison.Ordinal) >= 0;

        static ICoordinateTransformation Transformation(int zone, bool north, bool toUtm)
        {
            var utm = ProjectedCoordinateSystem.WGS84_UTM(zone, north);
            var wgs84 = GeographicCoordinateSystem.WGS84;
            return toUtm
                ? new CoordinateTransformationFactory().CreateFromCoordinateSystems(wgs84, utm)
                : new CoordinateTransformationFactory().CreateFromCoordinateSystems(utm, wgs84);
        }

        internal static UniversalTransverseMercator FromSignedDegree(double lat, double longi)
        {
            var zone = Math.Min((int)Math.Floor((longi + 180) / 6) + 1, 60);
            var band = "CDEFGHJKLMNPQRSTUVWXX"[Math.Clamp((int)Math.Floor((lat + 80) / 8), 0, 20)].ToString();
            var (easting, northing) = Transformation(zone, lat >= 0, true).MathTransform.Transform(longi, lat);
            return new UniversalTransverseMercator(band, zone, easting, northing);
        }

        public static double[] ConvertUTMtoSignedDegree(UniversalTransverseMercator utm)
        {
            var (longi, lat) = Transformation(utm.longZone, IsNorth(utm.latZone), false).MathTransform.Transform(utm.Easting, utm.Northing);
            return new[] { lat, longi };
        }
    }
}
