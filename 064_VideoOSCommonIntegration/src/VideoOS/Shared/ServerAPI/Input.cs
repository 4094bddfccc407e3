/*
 * Holds two wrappers. Input is a Device whose InputAccess getter builds a new InputSecurity over
 * the record's security part on every call, and InputSecurity exposes one access flag from that
 * part.
 */
namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Input - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Input : Device
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.InputInfo _inputInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Access rights to input
        /// </summary>
        public InputSecurity InputAccess
        {
            get { return new InputSecurity(ServerConfig, _inputInfo.InputSecurity); }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// The same record serves as the Device base's DeviceInfo and is kept here typed as
        /// InputInfo for the security lookup.
        /// </summary>
        internal Input(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.InputInfo inputInfo)
            :base(serverConfiguration, inputInfo)
        {
            _inputInfo = inputInfo;
        }
        #endregion
    }

    /// <summary>
    /// InputSecurity - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class InputSecurity : ConfigurationItem
    {
        #region Private fields

        private VideoOS.WebService.Common.ServerCommandService.InputSecurityInfo _inputSecurityInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// ReadInput
        /// </summary>
        public bool InputAccess
        {
            // The public property is named InputAccess, but the value comes from the record's
            // ReadInput field.
            get { return _inputSecurityInfo.ReadInput; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Stored as given; the flag getter dereferences it on each read, so it must be non-null by
        /// then.
        /// </summary>
        internal InputSecurity(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.InputSecurityInfo inputSecurityInfo)
            :base(serverConfiguration)
        {
            _inputSecurityInfo = inputSecurityInfo;
        }
        #endregion
    }
}
