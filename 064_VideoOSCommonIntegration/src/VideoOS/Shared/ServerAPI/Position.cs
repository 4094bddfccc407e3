namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Ptz Position - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Position : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Holds the pan, tilt and zoom values, read through unchanged.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.PositionInfo _positionInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Pan value for position
        /// </summary>
        public double Pan
        {
            // Passed through as stored; no scaling or range check is applied here.
            get { return _positionInfo.Pan; }
        }

        /// <summary>
        /// Tilt value for position
        /// </summary>
        public double Tilt
        {
            get { return _positionInfo.Tilt; }
        }

        /// <summary>
        /// Zoom value for position
        /// </summary>
        public double Zoom
        {
            get { return _positionInfo.Zoom; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal Position(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.PositionInfo positionInfo)
            : base(serverConfiguration)
        {
            _positionInfo = positionInfo;
        }
        #endregion
    }
}
