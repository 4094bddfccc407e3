using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// A collection of all configuration that an external process needs to 
    /// communicate with the system
    /// </summary>
    [Serializable]
    public sealed class CompleteConfigurationDto
    {
        /// <summary>
        /// All fields are set only in the constructor, and the properties have no setters. The
        /// bundle stays fixed once it is built, but the objects it holds are not copied.
        /// </summary>
        private ServerResponseStatusDto serverResponseStatus;
        private SystemConfigurationDto systemConfigurationDto;
        private SecurityConfigurationDto securityConfigurationDto;
        private SecurityTokenCollectionDto securityTokensDto;

        /// <summary>
        /// Packs the response status, the configuration and security datasets, and the tokens into
        /// one object. No argument is checked, so any of them may be null.
        /// </summary>
        public CompleteConfigurationDto(
            ServerResponseStatusDto serverResponseStatus,
            SystemConfigurationDto systemConfigurationDto,
            SecurityConfigurationDto securityConfigurationDto,
            SecurityTokenCollectionDto securityTokensDto
            )
        {
            this.serverResponseStatus = serverResponseStatus;
            this.systemConfigurationDto = systemConfigurationDto;
            this.securityConfigurationDto = securityConfigurationDto;
            this.securityTokensDto = securityTokensDto;
        }

        /// <summary>
        /// The server response status
        /// </summary>
        public ServerResponseStatusDto ServerResponseStatus
        {
            // DebuggerStepThrough lets the debugger skip these simple getters.
            [DebuggerStepThrough]
            get { return serverResponseStatus; }
        }

        /// <summary>
        /// The system configuration DTO
        /// </summary>
        public SystemConfigurationDto SystemConfigurationDto
        {
            [DebuggerStepThrough]
            get { return systemConfigurationDto; }
        }

        /// <summary>
        /// The security configuration DTO
        /// </summary>
        public SecurityConfigurationDto SecurityConfigurationDto
        {
            [DebuggerStepThrough]
            get { return securityConfigurationDto; }
        }

        /// <summary>
        /// The security tokens DTO
        /// </summary>
        public SecurityTokenCollectionDto SecurityTokensDto
        {
            [DebuggerStepThrough]
            get { return securityTokensDto; }
        }
    }
}
