/*
 * Sets up the failover server's HTTP.sys endpoint for certificate registration and records the
 * encryption choice in the failover config. The default constructor supplies a file service and
 * the OEM failover resources. These feed an HttpSysSettingsFactory built from the failover API app
 * id, the REST API port read from the config file and the service name. The last constructor
 * allows a factory to be injected. ModifyConfiguration stores the encryption flag and certificate
 * thumbprint and returns a logged status.
 */
using System.Xml;
using Failover.UACParts;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Utilities.Windows.Http;
using VideoOS.Vms.Utilities.Oem;
namespace VideoOS.Failover.CertificateRegistration
{
	public class FailoverServerEndpointRegistrar : HttpSysServerEndpointRegistrationBase
	{
		public FailoverServerEndpointRegistrar()
			: this(new FileService(), OemResources.Instance.FailoverServer)
		{
		}

		public FailoverServerEndpointRegistrar(IFileService fileService, IFailoverServerResources oemFailoverResources)
			: this(new HttpSysSettingsFactory(WellKnownAppIds.FailoverApiService, new FailoverConfigSettings(fileService, oemFailoverResources).RestAPIPort, oemFailoverResources.ServiceName), oemFailoverResources.ServiceName)
		{
		}

		public FailoverServerEndpointRegistrar(IHttpSysSettingsFactory httpSysSettingsFactory, string serviceName)
			: base(httpSysSettingsFactory, serviceName)
		{
		}

		/// <summary>
		/// Builds its settings from a new FileService and the OEM failover resources, not from any
		/// constructor argument. Both values are written in a single save.
		/// </summary>
		protected override Status ModifyConfiguration(bool encryptionEnabled, string thumbprint)
		{
			FailoverConfigSettings failoverConfigSettings = new FailoverConfigSettings(new FileService(), OemResources.Instance.FailoverServer);
			failoverConfigSettings.EncryptionEnabled = encryptionEnabled;
			failoverConfigSettings.ServerCertificateHash = thumbprint;
			// Only an XmlException becomes the save-failure status. Any other exception propagates
			// to the caller.
			try
			{
				failoverConfigSettings.SaveSettings();
			}
			catch (XmlException)
			{
				string statusMessage = "An error occurred while updating failover 'SecureCommunicationEnabled' value.";
				return LoggedStatus(Status.ErrorStatus(StatusCode.ServerConfigurationSaveUnSuccessful), statusMessage, "ModifyConfiguration");
			}
			return LoggedStatus(Status.ErrorStatus(StatusCode.Success), "Updated failover 'SecureCommunicationEnabled' value.", "ModifyConfiguration");
		}
	}
}
