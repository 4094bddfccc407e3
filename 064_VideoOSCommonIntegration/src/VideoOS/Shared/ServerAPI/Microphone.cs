/*
 * Microphone device that adds only access rights to the common Device data; MicrophoneAccess wraps
 * the record's MicrophoneSecurity part in a new object on every call.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Microphone - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Microphone : Device
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.MicrophoneInfo _microphoneInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Access rights to the microphone
        /// </summary>
        public MicrophoneSecurity MicrophoneAccess
        {
            get { return new MicrophoneSecurity(ServerConfig, _microphoneInfo.MicrophoneSecurity); }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// One record feeds both the Device base, as DeviceInfo, and this class, typed as
        /// MicrophoneInfo.
        /// </summary>
        internal Microphone(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.MicrophoneInfo microphoneInfo)
            :base(serverConfiguration, microphoneInfo)
        {
            _microphoneInfo = microphoneInfo;
        }
        #endregion
    }
}
