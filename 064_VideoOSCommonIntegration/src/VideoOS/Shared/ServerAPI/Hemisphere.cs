namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Hemisphere - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Hemisphere : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Geometry of the lens image, held as normalized values.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.HemisphereInfo _hemisphereInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Normalized value to describe the horizontal semi-axis
        /// </summary>
        public double RadiusX
        {
            // Normalized, so it is a fraction of the image size, not pixels; for example 0.5 on a
            // 1920-wide image is a 960-pixel semi-axis.
            get { return _hemisphereInfo.RadiusX; }
        }

        /// <summary>
        /// Normalized value to describe the vertical semi-axis
        /// </summary>
        public double RadiusY
        {
            get { return _hemisphereInfo.RadiusY; }
        }

        /// <summary>
        /// Normalized value to describe he x-direction of the centre
        /// </summary>
        public double CenterX
        {
            // Normalized like the radii; 0.5 marks the middle of the image width.
            get { return _hemisphereInfo.CenterX; }
        }

        /// <summary>
        /// Normalized value to describe he y-direction of the centre
        /// </summary>
        public double CenterY
        {
            get { return _hemisphereInfo.CenterY; }
        }

        #endregion

        #region Internal constructors

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal Hemisphere(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.HemisphereInfo hemisphereInfo)
            : base(serverConfiguration)
        {
            _hemisphereInfo = hemisphereInfo;
        }
        #endregion
    }
}
