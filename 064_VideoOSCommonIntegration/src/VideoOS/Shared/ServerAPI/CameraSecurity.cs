/*
 * Read-only view of one camera's access flags, each getter reading the current value straight from
 * the stored CameraSecurityInfo with no caching or defaults. PTZ rights are nested: PtzSecurity
 * returns a new wrapper around the record's PtzSecurity part on each call, so callers go through
 * two levels to reach manual and preset control. Instances are created only inside this assembly,
 * as in Camera.CameraAccess, which also builds a new one per read.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// CameraSecurity - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class CameraSecurity : ConfigurationItem
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.CameraSecurityInfo _cameraSecurityInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Live access
        /// </summary>
        public bool Live
        {
            get { return _cameraSecurityInfo.Live; }
        }

        /// <summary>
        /// Browse access
        /// </summary>
        public bool Browse
        {
            get { return _cameraSecurityInfo.Browse; }
        }

        /// <summary>
        /// ExportAvi access
        /// </summary>
        public bool ExportAvi
        {
            get { return _cameraSecurityInfo.ExportAvi; }
        }

        /// <summary>
        /// ExportJpeg access
        /// </summary>
        public bool ExportJpeg
        {
            get { return _cameraSecurityInfo.ExportJpeg; }
        }

        /// <summary>
        /// SmartSearch access
        /// </summary>
        public bool SmartSearch
        {
            get { return _cameraSecurityInfo.SmartSearch; }
        }

        /// <summary>
        /// GetSequences access
        /// </summary>
        public bool GetSequences
        {
            get { return _cameraSecurityInfo.GetSequences; }
        }

        /// <summary>
        /// ExportDatabase access
        /// </summary>
        public bool ExportDatabase
        {
            get { return _cameraSecurityInfo.ExportDatabase; }
        }

        /// <summary>
        /// PTZ related access
        /// </summary>
        public PtzSecurity PtzSecurity
        {
            get { return new PtzSecurity(ServerConfig, _cameraSecurityInfo.PtzSecurity); }
        }

        #endregion

        #region Internal constructors

        /// <summary>
        /// The record is stored as given, and every getter dereferences it, so it must not be null
        /// by the time a flag is read.
        /// </summary>
        internal CameraSecurity(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.CameraSecurityInfo cameraSecurityInfo)
            :base(serverConfiguration)
        {
            _cameraSecurityInfo = cameraSecurityInfo;
        }
        #endregion
    }
}
