/*
 * Holds two wrappers. Output is a Device whose OutputAccess getter builds a new OutputSecurity
 * over the record's security part on each call, and OutputSecurity exposes the single Activate
 * flag from that part. Both are created only inside this assembly and keep a reference to the
 * shared ServerConfiguration.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Output - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Output : Device
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.OutputInfo _outputInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Access rights to output
        /// </summary>
        public OutputSecurity OutputAccess
        {
            get { return new OutputSecurity(ServerConfig, _outputInfo.OutputSecurity); }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// The record goes to the Device base as DeviceInfo and is also kept here typed as
        /// OutputInfo.
        /// </summary>
        internal Output(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.OutputInfo outputInfo)
            :base(serverConfiguration, outputInfo)
        {
            _outputInfo = outputInfo;
        }
        #endregion
    }

    /// <summary>
    /// OutputSecurity - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class OutputSecurity : ConfigurationItem
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.OutputSecurityInfo _outputSecurityInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Activate
        /// </summary>
        public bool Activate
        {
            get { return _outputSecurityInfo.Activate; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Stored as given; Activate dereferences it on every read, so it must be non-null by then.
        /// </summary>
        internal OutputSecurity(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.OutputSecurityInfo outputSecurityInfo)
            :base(serverConfiguration)
        {
            _outputSecurityInfo = outputSecurityInfo;
        }
        #endregion
    }
}
