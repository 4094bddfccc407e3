using System;
using System.Globalization;
using System.Linq;
using VideoOS.MetadataSearch.Plugin.Data;

namespace VideoOS.MetadataSearch.Plugin.Search.Predicates
{
	/// <summary>
	/// Predicate that only succeeds if the geo coordinates metadata properties contain at least one coordinate pair
	/// that is within the specified maximum range from the specified coordinates.
	/// </summary>
	class GeoCoordinatesPredicate : ISearchPredicate, IEquatable<GeoCoordinatesPredicate>
	{
		private readonly string _latitudeProperty;
		private readonly string _longitudeProperty;
		private double _latitude;
		private double _longitude;
		private double _maxDistance;

		/// <summary>
		/// Mean Earth radius in km, so distances and the maximum distance are both in km.
		/// </summary>
		private const double RadiusOfMotherEarth = 6371; //< Expressed in km (the KPI unit)

		/// <summary>
		/// Creates a predicate that only succeeds if the geo coordinates metadata properties contain 
		/// at least one coordinate pair that is within the specified maximum range from the specified coordinates.
		/// </summary>
		/// <param name="latitudeName">Metadata latidude property name to compare.</param>
		/// <param name="longitudeName">Metadata longitude property name to compare.</param>
		/// <param name="latitude">Latitude of center point in degrees (EPSG:4326).</param>
		/// <param name="longitude">Longitude of center point in degrees (EPSG:4326).</param>
		/// <param name="maxDistance">Maximum distance in Km from reference latitude/longitude position.</param>
		public GeoCoordinatesPredicate(string latitudeName, string longitudeName, double latitude, double longitude, double maxDistance)
		{
			_latitudeProperty = latitudeName ?? throw new ArgumentNullException(nameof(latitudeName));
			_longitudeProperty = longitudeName ?? throw new ArgumentNullException(nameof(longitudeName));
			_latitude = latitude;
			_longitude = longitude;
			_maxDistance = maxDistance;
		}

		/// <inheritdoc />
		public bool IsMatch(IMetadataFrameObject frameObject)
		{
			if (frameObject == null)
				throw new ArgumentNullException(nameof(frameObject));

			// Pairs are only formed when both lists have the same length; a length mismatch
			// rejects the object, since coordinates could not be paired reliably.
			if (frameObject.TryGetProperties(_latitudeProperty, out var latitudes) &&
				frameObject.TryGetProperties(_longitudeProperty, out var longitudes) &&
				longitudes.Count() == latitudes.Count())
			{
				// Pairs the n-th longitude with the n-th latitude; the tuple is (longitude,
				// latitude), so keep that order in the loop below.
				var exportCoords = longitudes.Zip(latitudes, (x, y) => (x, y));

				foreach (var (longStr, latStr) in exportCoords)
				{
					// Invariant culture so "55.67" parses with a dot on any locale; a pair that
					// fails to parse is skipped, not treated as a failure.
					if (double.TryParse(longStr, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedLongitude) && 
						double.TryParse(latStr, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedLatitude))
					{
						// Argument order is lat1, lat2, lon1, lon2, not lat/lon per point.
						var dist = GetDistance(_latitude, parsedLatitude, _longitude, parsedLongitude);
						// Inclusive: a point exactly on the radius matches.
						if (dist <= _maxDistance)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Great-circle distance in km between two points given in degrees; about 111 km per degree
		/// of latitude.
		/// </summary>
		private static double GetDistance(double lat1, double lat2, double lon1, double lon2)
		{
			// https://en.wikipedia.org/wiki/Haversine_formula

			var lat1r = lat1.ToRadians();
			var lat2r = lat2.ToRadians();
			var dLatr = MathExtensions.ToRadians(lat2 - lat1);
			var dLonr = MathExtensions.ToRadians(lon2 - lon1);

			var a =
				System.Math.Sin(dLatr / 2) * System.Math.Sin(dLatr / 2) +
				System.Math.Cos(lat1r) * System.Math.Cos(lat2r) *
				System.Math.Sin(dLonr / 2) * System.Math.Sin(dLonr / 2);

			// Atan2 form stays accurate for very close and near-antipodal points.
			var c = 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a));

			return RadiusOfMotherEarth * c;
		}

		/// <summary>
		/// Exact double comparison; coordinates computed differently may not compare equal.
		/// </summary>
		bool IEquatable<GeoCoordinatesPredicate>.Equals(GeoCoordinatesPredicate other)
		{
			return other != null &&
				_latitudeProperty == other._latitudeProperty &&
				_longitudeProperty == other._longitudeProperty &&
				_latitude == other._latitude &&
				_longitude == other._longitude &&
				_maxDistance == other._maxDistance;
		}
	}
}
