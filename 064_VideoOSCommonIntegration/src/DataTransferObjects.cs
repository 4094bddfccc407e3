using System;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Collection of DataTransferObjects for all manager
	/// </summary>
	[Serializable]
	public class DataTransferObjects
	{
		private Version _version;
		private ServerResponseStatus _serverResponseStatus;
		private ConfigurationManagerDataTransferObject _configurationManagerDto;
		private SecurityManagerDataTransferObject _securityManagerDto;
		private SecurityTokensDataTransferObject _securityTokensDto;

		/// <summary>
		/// Represents the data transported for all manager, to a client
		/// </summary>
		/// <param name="serverResponseStatus">Response status from the service</param>
		/// <param name="configurationManagerDto">Configuration manager Data transfer object</param>
		/// <param name="securityManagerDto">Security manager Data transfer object</param>
		/// <param name="securityTokensDto">TokenIssuer Data transfer object</param>
		public DataTransferObjects(ServerResponseStatus serverResponseStatus, ConfigurationManagerDataTransferObject configurationManagerDto,
			SecurityManagerDataTransferObject securityManagerDto, SecurityTokensDataTransferObject securityTokensDto)
		{
			// The version is set here rather than taken from the caller, so a receiver can check
			// which layout it is reading.
			_version = new Version(1, 0, 0, 0);
			// Each manager object is stored as given with no null check, so a client must allow
			// any of them to be absent.
			_serverResponseStatus = serverResponseStatus;
			_configurationManagerDto = configurationManagerDto;
			_securityManagerDto = securityManagerDto;
			_securityTokensDto = securityTokensDto;
		}

		/// <summary>
		/// Version of the transporter object.
		/// </summary>
		public Version Version { get { return _version; } }
		/// <summary>
		/// Response status from the service
		/// </summary>
		public ServerResponseStatus ServerResponseStatus { get { return _serverResponseStatus; } }
		/// <summary>
		/// Configuration manager Data transfer object
		/// </summary>
		public ConfigurationManagerDataTransferObject ConfigurationManagerDto { get { return _configurationManagerDto; } }
		/// <summary>
		/// Security manager Data transfer object
		/// </summary>
		public SecurityManagerDataTransferObject SecurityManagerDto { get { return _securityManagerDto; } }
		/// <summary>
		/// Security tokens Data transfer object
		/// </summary>
		public SecurityTokensDataTransferObject SecurityTokensDto { get { return _securityTokensDto; } }
	}
}
