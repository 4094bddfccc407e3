using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Simple wrapper for Client ImmerVision settings
    /// </summary>
    public class ImmerVisionSettings
    {
        /// <summary>
        /// Registered Panomorph lens number
        /// </summary>
        public string RegisteredPanomorphLensNumber { get; set; }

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
        public double FieldOfView { get; set; }

        /// <summary>
        /// Initializes ImmerVisionSettings from a Settings object.
        /// </summary>
        /// <param name="settingsXml">xml string with settings</param>
        /// <returns>created ImmerVisionSettings</returns>
        public static ImmerVisionSettings FromXml(string settingsXml)
        {
            var ivSettings = new ImmerVisionSettings();
            // Missing or unparsable values keep their defaults (Position default, Enabled false)
            // instead of throwing. The field of view is the exception.
            var settings = new Settings(settingsXml);

            // Get registered Panomorph lens number
            ivSettings.RegisteredPanomorphLensNumber = settings.Get("rpl");

            // Get camera position
            DevicePosition cameraPosition;
            if (System.Enum.TryParse(settings.Get("position"), out cameraPosition))
            {
                ivSettings.Position = cameraPosition;
            }

            // Get enabled
            bool enabled;
            if (bool.TryParse(settings.Get("enabled"), out enabled))
            {
                ivSettings.Enabled = enabled;
            }

            // Get field of view
            double fieldOfView;
            // This parse uses the invariant culture, matching what ToXml writes.
            if (double.TryParse(settings.Get("fovangle"), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fieldOfView))
            {
                ivSettings.FieldOfView = fieldOfView;
            }
            else
            {
                // -1 marks a field of view that is missing or could not be parsed.
                ivSettings.FieldOfView = -1;
            }

            return ivSettings;
        }

        /// <summary>
        /// Converts current ImmerVisionSettings to Settings
        /// </summary>
        /// <returns>converted Settings</returns>
        public string ToXml()
        {
            var settings = new Settings();

            // Registered Panomorph lens number
            settings.Set("rpl", this.RegisteredPanomorphLensNumber);

            // Camera position
            settings.Set("position", this.Position.ToString());

            // Enabled
            settings.Set("enabled", this.Enabled.ToString());

            // Field of view
            settings.Set("fovangle", this.FieldOfView.ToString(CultureInfo.InvariantCulture));

            return settings.SaveAsXml();
        }
    }
}
