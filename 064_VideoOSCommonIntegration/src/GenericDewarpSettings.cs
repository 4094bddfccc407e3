using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Used to hold generic dewarp settings. It could be different dewarp engines.
    /// Currently it used by ImmerVision and FE4.
    /// </summary>
    public class GenericDewarpSettings
    {
        #region Properties

        /// <summary>
        /// Camera position
        /// </summary>
        public DevicePosition Position { get; set; }

        /// <summary>
        /// Dewarping is enabled or not
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Field of view in degrees
        /// </summary>
        public double FieldOfViewAngle { get; set; }

        #endregion

        #region Public Functions

        /// <summary>
        /// Initializes GenericDewarpSettings from an xml string.
        /// </summary>
        /// <param name="settingsXml">xml string with settings</param>
        /// <returns>created GenericDewarpSettings</returns>
        public static GenericDewarpSettings FromXml(string settingsXml)
        {
            var genericDewarpSettings = new GenericDewarpSettings();
            var settings = new Settings(settingsXml);

            // Get camera position
            DevicePosition cameraPosition;
            // A missing or invalid value leaves the default, so a partially filled XML still
            // loads.
            if (System.Enum.TryParse(settings.Get(PropertyName.Position), out cameraPosition))
            {
                genericDewarpSettings.Position = cameraPosition;
            }

            // Get enabled
            bool enabled;
            if (bool.TryParse(settings.Get(PropertyName.Enabled), out enabled))
            {
                genericDewarpSettings.Enabled = enabled;
            }

            // Get field of view angle
            double fieldOfViewAngle;
            // The invariant culture is used here, matching what ToXml writes, so a round-trip
            // does not depend on the current culture.
            if (double.TryParse(settings.Get(PropertyName.FieldOfViewAngle), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldOfViewAngle))
            {
                genericDewarpSettings.FieldOfViewAngle = fieldOfViewAngle;
            }
            else
            {
                // -1 signals an absent or unparsable field of view angle.
                genericDewarpSettings.FieldOfViewAngle = -1;
            }

            return genericDewarpSettings;
        }

        /// <summary>
        /// Converts current GenericDewarpSettings to xml string
        /// </summary>
        /// <returns>xml string</returns>
        public string ToXml()
        {
            Settings settings = new Settings();

            // Camera position
            settings.Set(PropertyName.Position, this.Position.ToString());

            // Enabled
            settings.Set(PropertyName.Enabled, this.Enabled.ToString());

            // Field of view angle
            settings.Set(PropertyName.FieldOfViewAngle, this.FieldOfViewAngle.ToString(CultureInfo.InvariantCulture));

            return settings.SaveAsXml();
        }

        #endregion

		/// <summary>
		/// These key names are stored in XML. Changing them stops earlier saved settings from being
		/// read.
		/// </summary>
		private static class PropertyName
		{
			public const string Position = "position";
			public const string Enabled = "enabled";
			public const string FieldOfViewAngle = "fovangle";
		}
    }
}
