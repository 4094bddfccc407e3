/*
 * Camera device that adds camera-only settings to the common Device data. Each settings getter
 * builds a new wrapper over the matching part of the stored CameraInfo on every call, and all of
 * them share the same ServerConfiguration.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Camera - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Camera : Device
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.CameraInfo _cameraInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Access rights to camera
        /// </summary>
        public CameraSecurity CameraAccess
        {
            get { return new CameraSecurity(ServerConfig, _cameraInfo.CameraSecurity); }
        }

        /// <summary>
        /// PTZ Settings
        /// </summary>
        public Ptz PtzSettings
        {
            get { return new Ptz(ServerConfig, _cameraInfo.PtzSettings); }
        }

        /// <summary>
        /// IPIX Settings
        /// </summary>
        public Ipix IpixSettings
        {
            get { return new Ipix(ServerConfig, _cameraInfo.IpixSettings); }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// The same record is handed to Device as its DeviceInfo and kept here typed as CameraInfo,
        /// so both views read one object.
        /// </summary>
        internal Camera(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.CameraInfo cameraInfo)
            :base(serverConfiguration, cameraInfo)
        {
            _cameraInfo = cameraInfo;
        }
        #endregion
    }
}
