/*
 * Read-only view of the two PTZ access flags, each read straight from the stored PtzSecurityInfo
 * on every call; CameraSecurity.PtzSecurity builds a new instance on each read.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// PtzSecurity - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class PtzSecurity : ConfigurationItem
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.PtzSecurityInfo _ptzSecurityInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// ManualControl access
        /// </summary>
        public bool ManualControl
        {
            get { return _ptzSecurityInfo.ManualControl; }
        }

        /// <summary>
        /// PresetControl access
        /// </summary>
        public bool PresetControl
        {
            get { return _ptzSecurityInfo.PresetControl; }
        }
        #endregion

        #region Internal constructors

        /// <summary>
        /// Stored as given; both getters dereference it, so it must be non-null before either flag
        /// is read.
        /// </summary>
        internal PtzSecurity(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.PtzSecurityInfo ptzSecurityInfo)
            :base(serverConfiguration)
        {
            _ptzSecurityInfo = ptzSecurityInfo;
        }
        #endregion
    }
}
