// Stand-in for the projections of ThinkGeo.Core: WGS84 longitude/latitude (EPSG:4326) and spherical
// Mercator (EPSG:3857, the tile servers' projection); other projection strings are not converted.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ThinkGeo.Core
{
    /// <summary>A projection given by its Proj4 string.</summary>
    public class Projection
    {
        public Projection(string projString)
        {
            ProjString = projString;
        }

        public string ProjString { get; }

        /// <summary>
        /// The Proj4 string of an EPSG code that the stand-in converts (4326, and 3857 with its older numbers 900913 and
        /// 102100); an empty string for any other code.
        /// </summary>
        public static string ConvertEpsgToProjString(int srid)
        {
            switch (srid)
            {
                case 4326:
                    return LatLong;
                case 3857:
                case 900913:
                case 102100:
                    return SphericalMercator;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The Proj4 string of a WKT projection (a .prj file) that the stand-in converts: a geographic WGS84 system or the
        /// spherical (auxiliary sphere) Mercator; an empty string for any other.
        /// </summary>
        public static string ConvertWktToProjString(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
            {
                return string.Empty;
            }
            if (wkt.IndexOf("Auxiliary_Sphere", StringComparison.OrdinalIgnoreCase) >= 0
                || wkt.IndexOf("Pseudo-Mercator", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return SphericalMercator;
            }
            if (wkt.TrimStart().StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase)
                && wkt.IndexOf("WGS", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return LatLong;
            }
            return string.Empty;
        }

        private const string LatLong = "+proj=longlat +datum=WGS84 +no_defs";
        private const string SphericalMercator = "+proj=merc +a=6378137 +b=6378137 +lat_ts=0.0 +lon_0=0.0 +x_0=0.0 +y_0=0 +k=1.0 +units=m +nadgrids=@null +no_defs";

        public static string GetLatLongProjString() => LatLong;

        public static string GetBingMapProjString() => SphericalMercator;

        internal static bool IsSphericalMercator(string projString) => projString == SphericalMercator;
    }

    /// <summary>Converts shapes from an internal to an external projection (and back).</summary>
    public class ProjectionConverter
    {
        private const double EarthRadius = 6378137;

        public ProjectionConverter()
        {
        }

        public ProjectionConverter(string internalProjectionParametersString, string externalProjectionParametersString)
        {
            InternalProjectionParametersString = internalProjectionParametersString;
            ExternalProjectionParametersString = externalProjectionParametersString;
        }

        public string InternalProjectionParametersString { get; set; }

        public string ExternalProjectionParametersString { get; set; }

        public Projection InternalProjection
        {
            get => InternalProjectionParametersString == null ? null : new Projection(InternalProjectionParametersString);
            set => InternalProjectionParametersString = value?.ProjString;
        }

        public Projection ExternalProjection
        {
            get => ExternalProjectionParametersString == null ? null : new Projection(ExternalProjectionParametersString);
            set => ExternalProjectionParametersString = value?.ProjString;
        }

        public bool IsOpen { get; protected set; }

        public void Open()
        {
            OpenCore();
            IsOpen = true;
        }

        public void Close()
        {
            CloseCore();
            IsOpen = false;
        }

        protected virtual void OpenCore()
        {
        }

        protected virtual void CloseCore()
        {
        }

        /// <summary>Converts vertices from the internal to the external projection.</summary>
        protected virtual Collection<Vertex> ConvertToExternalProjectionCore(IEnumerable<Vertex> vertices)
            => new Collection<Vertex>(vertices.Select(v => Convert(v, InternalProjectionParametersString, ExternalProjectionParametersString)).ToList());

        /// <summary>Converts vertices from the external to the internal projection.</summary>
        protected virtual Collection<Vertex> ConvertToInternalProjectionCore(IEnumerable<Vertex> vertices)
            => new Collection<Vertex>(vertices.Select(v => Convert(v, ExternalProjectionParametersString, InternalProjectionParametersString)).ToList());

        public BaseShape ConvertToExternalProjection(BaseShape shape)
            => shape.Map(v => ConvertToExternalProjectionCore(new[] { v })[0]);

        public RectangleShape ConvertToExternalProjection(RectangleShape shape)
            => (RectangleShape)ConvertToExternalProjection((BaseShape)shape);

        public BaseShape ConvertToInternalProjection(BaseShape shape)
            => shape.Map(v => ConvertToInternalProjectionCore(new[] { v })[0]);

        public RectangleShape ConvertToInternalProjection(RectangleShape shape)
            => (RectangleShape)ConvertToInternalProjection((BaseShape)shape);

        private static Vertex Convert(Vertex v, string from, string to)
        {
            bool fromMercator = Projection.IsSphericalMercator(from), toMercator = Projection.IsSphericalMercator(to);
            if (fromMercator == toMercator)
            {
                return v;
            }
            if (toMercator)
            {
                double x = v.X * Math.PI / 180 * EarthRadius;
                double y = Math.Log(Math.Tan(Math.PI / 4 + v.Y * Math.PI / 360)) * EarthRadius;
                return new Vertex(x, y);
            }
            double longitude = v.X / EarthRadius * 180 / Math.PI;
            double latitude = (2 * Math.Atan(Math.Exp(v.Y / EarthRadius)) - Math.PI / 2) * 180 / Math.PI;
            return new Vertex(longitude, latitude);
        }
    }
}
