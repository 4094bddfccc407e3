/*
 * Holds the latitude, longitude and distance entered for a geo coordinates filter, with a validity
 * flag for each coordinate and an IsReset flag for the untouched state. Setting a property, a
 * successful Deserialize, Reset and each Invalidate call all raise the Changed event so bound
 * controls can refresh. The value is stored as three invariant-culture numbers joined with the
 * separator.
 */
namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    internal class GeoCoordinatesFilterValue : Platform.Search.FilterValues.FilterValueBase
    {
        private bool _latitudeIsValid;
        private bool _longitudeIsValid;
        private double _distance;
        private double _latitude;
        private double _longitude;

        public const string SerializationSeparator = ";";

        /// <summary>
        /// Distance plays no part here. A value becomes valid only once both coordinates have been
        /// set or deserialized, and stays valid until Reset or an Invalidate call.
        /// </summary>
        public bool IsValid => _latitudeIsValid && _longitudeIsValid;
        public double Distance
        {
            get => _distance;
            set
            {
                _distance = value;
                IsReset = false;
                FireChangedEvent();
            }
        }

        public double Latitude
        {
            get => _latitude;
            set
            {
                _latitude = value;
                IsReset = false;
                _latitudeIsValid = true;
                FireChangedEvent();
            }
        }

        public double Longitude
        {
            get => _longitude;
            set
            {
                _longitude = value;
                IsReset = false;
                _longitudeIsValid = true;
                FireChangedEvent();
            }
        }

        public override string FallbackDisplayValue()
        {
            return string.Format(VideoOS.MetadataSearch.Plugin.Resources.Strings.GeoCoordinatesFallbackDisplayValue, Latitude, Longitude, Distance);
        }

        public override bool Deserialize(string data)
        {
            var parts = data.Split(SerializationSeparator.ToCharArray());
            if (parts.Length != 3)
            {
                return false;
            }

            // The order and the culture must match Serialize, so "55.5;12.25;300" yields latitude
            // 55.5, longitude 12.25 and distance 300. If a parse fails, TryParse writes 0 into the
            // field it targets, earlier fields keep their new values and later ones are left as
            // they were. In that case no flag changes and no event fires.
            var success = double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _latitude) &&
                double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _longitude) &&
                double.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _distance);
            if (success)
            {
                IsReset = false;
                _latitudeIsValid = true;
                _longitudeIsValid = true;
                FireChangedEvent();
            }

            return success;
        }

        public override string Serialize()
        {
            var latitude = _latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var longitude = _longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var distance = _distance.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return string.Join(SerializationSeparator, new[] { latitude, longitude, distance });
        }

        public void Reset()
        {
            _latitude = 0F;
            _longitude = 0F;
            _distance = 0F;

            _latitudeIsValid = false;
            _longitudeIsValid = false;
            IsReset = true;

            FireChangedEvent();
        }

        /// <summary>
        /// Only the flag changes. The old number and IsReset stay as they were, so IsValid turns
        /// false while the getter still returns the last parsed latitude.
        /// </summary>
        public void InvalidateLatitude()
        {
            _latitudeIsValid = false;
            FireChangedEvent();
        }

        public void InvalidateLongitude()
        {
            _longitudeIsValid = false;
            FireChangedEvent();
        }
        
        /// <summary>
        /// A new value starts reset and reads as reset until a setter or Deserialize runs.
        /// </summary>
        public bool IsReset { get; private set; } = true;
    }
}
