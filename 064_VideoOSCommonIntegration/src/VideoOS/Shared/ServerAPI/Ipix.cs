namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Ipix - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Ipix : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Fisheye settings for a camera, read straight from the service data.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.IpixInfo _ipixInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// IPIX is enabled
        /// </summary>
        public bool IpixEnabled
        {
            get { return _ipixInfo.IpixEnabled; }
        }

        /// <summary>
        /// Hemisphere info
        /// </summary>
        public Hemisphere Hemisphere
        {
            // A new Hemisphere wrapper per read over the nested data.
            get { return new Hemisphere(ServerConfig, _ipixInfo.Hemisphere); }
        }

        /// <summary>
        /// Camera home position
        /// </summary>
        public Position Homeposition
        {
            // A new Position wrapper per read over the stored home position.
            get { return new Position(ServerConfig, _ipixInfo.Homeposition); }
        }

        /// <summary>
        /// camera is ceiling mounted
        /// </summary>
        public bool CeilingMounted
        {
            get { return _ipixInfo.CeilingMounted; }
        }

        #endregion

        #region Internal constructors

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal Ipix(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.IpixInfo ipixInfo)
            : base(serverConfiguration)
        {
            _ipixInfo = ipixInfo;
        }
        #endregion
    }
}
