/*
 * Bundles a server response status with configuration, security-manager and security-token
 * payloads into one serializable object marked with a format version. The constructor stores each
 * argument as given, with no null checks, and read-only properties expose them, so a null argument
 * simply yields a null property.
 */
using System;
using System.Security;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Security;

namespace VideoOS.Shared
{
    /// <summary>
    /// DataTransferObjects, used with SOAP web service.
    /// </summary>
    [Serializable()]
    public class DataTransferObjects
    {
        private Version _version;
        private ServerResponseStatus _serverResponseStatus;
        private ConfigurationManagerDataTransferObject _configurationManagerDto;
        private SecurityManagerDataTransferObject _securityManagerDto;
        private SecurityTokensDataTransferObject _securityTokensDto;

        /// <summary>
        /// Create new DataTransferObject
        /// </summary>
        public DataTransferObjects(ServerResponseStatus serverResponseStatus, ConfigurationManagerDataTransferObject configurationManagerDto, SecurityManagerDataTransferObject securityManagerDto, SecurityTokensDataTransferObject securityTokensDto)
        {
            _version = new Version(1, 0, 0, 0);
            _serverResponseStatus = serverResponseStatus;
            _configurationManagerDto = configurationManagerDto;
            _securityManagerDto = securityManagerDto;
            _securityTokensDto = securityTokensDto;
        }

        /// <summary>
        /// All five properties are getter-only, so after construction this class offers no way to
        /// replace the values.
        /// </summary>
        public System.Version Version => _version;

        public ServerResponseStatus ServerResponseStatus => _serverResponseStatus;

        public VideoOS.Shared.Configuration.ConfigurationManagerDataTransferObject ConfigurationManagerDto => _configurationManagerDto;

        public VideoOS.Shared.Security.SecurityManagerDataTransferObject SecurityManagerDto => _securityManagerDto;

        public VideoOS.Shared.Security.SecurityTokensDataTransferObject SecurityTokensDto => _securityTokensDto;
    }
}
