namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Ptz preset - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Preset : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Read-only preset wrapper; Ptz stores presets keyed by Name.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.PresetInfo _presetInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Name of preset
        /// </summary>
        public string Name
        {
            // Used as the key in Ptz's preset collection, so it must be unique and non-null within
            // one camera.
            get { return _presetInfo.Name; }
        }

        /// <summary>
        /// Shortcut to function
        /// </summary>
        public string Shortcut
        {
            get { return _presetInfo.Shortcut; }
        }

        /// <summary>
        /// Ptz position
        /// </summary>
        public Position Position
        {
            // New Position wrapper on each read.
            get { return new Position(ServerConfig, _presetInfo.Position); }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal Preset(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.PresetInfo presetInfo)
            : base(serverConfiguration)
        {
            _presetInfo = presetInfo;
        }
        #endregion
    }
}
