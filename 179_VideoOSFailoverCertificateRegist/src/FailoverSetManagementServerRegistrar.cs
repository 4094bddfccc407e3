/*
 * Points the failover server at a new management server by writing the address's host and port
 * into the failover config file. The default constructor supplies the OEM failover service name, a
 * three-minute timeout, and concrete file, service-controller and web-request factories. The other
 * constructor lets each of these be injected. The timeout and factories go to the base class,
 * while the file service and OEM resources are kept for Execute to build the settings.
 */
using System;
using System.Xml;
using Failover.UACParts;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Vms.Utilities.Oem;
using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;
namespace VideoOS.Failover.CertificateRegistration
{
	public class FailoverSetManagementServerRegistrar : SetManagementServerRegistrarBase
	{
		/// <summary>
		/// Kept with the resources below so that each Execute call reads and writes the same config
		/// source.
		/// </summary>
		private readonly IFileService _fileService;

		private readonly IFailoverServerResources _oemFailoverResources;

		public FailoverSetManagementServerRegistrar()
			: this(OemResources.Instance.FailoverServer.ServiceName, OemResources.Instance.FailoverServer, new TimeSpan(0, 3, 0), new FileService(), new ServiceControllerFactory(), new WebRequestFactory())
		{
		}

		public FailoverSetManagementServerRegistrar(string serviceName, IFailoverServerResources oemFailoverResources, TimeSpan timeout, IFileService fileService, IServiceControllerFactory serviceControllerFactory, IWebRequestFactory webRequestFactory)
			: base(serviceName, timeout, serviceControllerFactory, webRequestFactory)
		{
			_fileService = fileService;
			_oemFailoverResources = oemFailoverResources;
		}

		protected override Status Execute(Uri newManagementServerAddress)
		{
			if (newManagementServerAddress == null)
			{
				throw new ArgumentNullException("newManagementServerAddress");
			}
			base.Logger?.LogInfo(FormattableString.Invariant($"Updating Server address, setting server host name to: {newManagementServerAddress.Host} and port to: {newManagementServerAddress.Port}. "));
			FailoverConfigSettings failoverConfigSettings = new FailoverConfigSettings(_fileService, _oemFailoverResources);
			failoverConfigSettings.ServerHostName = newManagementServerAddress.Host;
			failoverConfigSettings.ServerPort = newManagementServerAddress.Port;
			// A failed XML save returns a logged error status without the success log. On success,
			// the logged values are read back from the settings object.
			try
			{
				failoverConfigSettings.SaveSettings();
			}
			catch (XmlException)
			{
				string statusMessage = "An error occurred while saving the settings in config file.";
				return LoggedStatus(Status.ErrorStatus(StatusCode.ServerConfigurationSaveUnSuccessful), statusMessage, "FailoverConfigSettings");
			}
			base.Logger?.LogInfo(FormattableString.Invariant($"New hostname and port successfully updated in FailoverConfig to: {failoverConfigSettings.ServerHostName}:{failoverConfigSettings.ServerPort}. "));
			return Status.SuccessStatus();
		}
	}
}
