/*
 * Builds and tracks the WCF hosts for the GisMap command services on top of the HostingService
 * base. Each CreateCommand call makes one command object and exposes it through two ServiceHost
 * instances, one per security mode, and adds both to the list returned by Hosts. Whether
 * ServerHostCreator reports a certificate picks the two modes, and each mode in turn decides the
 * URL scheme, binding, metadata access and endpoint identity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.EventServer.GisMap.WebService
{
	using ServiceHost = System.ServiceModel.ServiceHost;

	public sealed class ServiceHostProvider : HostingService, IServiceHostProvider
	{
		/// <summary>
		/// Receives two hosts per CreateCommand call, in creation order.
		/// </summary>
		private readonly List<ServiceHost> _serviceHosts = new List<ServiceHost>();
		/// <summary>
		/// One entry per CreateCommand call; OpenCommands and CloseCommands walk this list, not the
		/// hosts.
		/// </summary>
		private readonly List<IGisCommandBase> _commands = new List<IGisCommandBase>();

		public override IEnumerable<ServiceHost> Hosts
		{
			get
			{
				return _serviceHosts;
			}
		}

		protected override string LogSuccessMessage
		{
			get
			{
				return "GisMap services started";
            }
        }

        public ServiceHostProvider(ICommunicationServiceHostLog communicationServiceHostLog) : base(communicationServiceHostLog, new CertificateRepository(OemResources.DataDirectory, new FileService(), communicationServiceHostLog), new VideoOS.ServiceHost.EventServer.WebServiceSettings(communicationServiceHostLog))
        {
        }

        public void CreateCommand(Type contractType, Func<IGisCommandBase> commandFactory, string name, WSMessageEncoding encoding)
		{
			contractType.ValidateNotNull("contractType");
			commandFactory.ValidateNotNull("commandFactory");
			name.ValidateNotNull("name");

			// Create command object for the contract class
			IGisCommandBase command = commandFactory();
			_commands.Add(command);

			// With a certificate the pair is Transport and TransportWithMessageCredential, both
			// served over https; without one it is None and Message over http.
			SecurityMode transportSecurityMode = ServerHostCreator.HasCertificate ? SecurityMode.Transport : SecurityMode.None;
			
			SecurityMode nonTransportSecurityMode = ServerHostCreator.HasCertificate ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;

			// Create Service host for each of the security mode
			_serviceHosts.Add(CreateServiceHost(contractType, command, name, transportSecurityMode, encoding));

            // Both hosts share the same command instance, and their base addresses differ only in
            // the final mode segment, e.g. .../MapService/Foo/None and .../MapService/Foo/Message.
            _serviceHosts.Add(CreateServiceHost(contractType, command, name, nonTransportSecurityMode, encoding));
		}

		public void OpenCommands()
		{
			foreach (var serviceHost in _commands)
			{
				serviceHost.Open();
			}
		}

		public void CloseCommands()
		{
			foreach (var serviceHost in _commands)
			{
				serviceHost.Close();
			}
		}

		/// <summary>
		/// A null exception yields an empty message.
		/// </summary>
		protected override string GetLogErrorMessage(Exception exception)
		{
			if (exception != null)
			{
				return string.Format(CultureInfo.InvariantCulture, "Error starting GisMap web services with message: {0}", exception.Message);
			}

			return string.Empty;
		}

		private ServiceHost CreateServiceHost(Type type, IGisCommandBase commandBase, string name, SecurityMode securityMode, WSMessageEncoding encoding)
		{
			Uri baseAddress = CreateBaseAddress(name, securityMode);
			// This constructor hosts the given object as a singleton, so every request on this
			// host is served by the one command instance.
			ServiceHost serviceHost = new ServiceHost(commandBase, baseAddress);

			TimeSpan receiveTimeout = TimeSpan.FromMilliseconds(WebServiceSettings.ReceiveTimeout);
			Binding binding = CreateBinding(WebServiceUtils, securityMode, receiveTimeout, encoding);
			ServiceMetadataBehavior metadataBehavior = WebServiceUtils.CreateServiceMetadataBehavior(securityMode);
			// Metadata GET is enabled on exactly one scheme, matching the base address: https for
			// the two transport modes, http otherwise.
			metadataBehavior.HttpGetEnabled = securityMode != SecurityMode.Transport && securityMode != SecurityMode.TransportWithMessageCredential;
			metadataBehavior.HttpsGetEnabled = securityMode == SecurityMode.Transport || securityMode == SecurityMode.TransportWithMessageCredential;

			AddServiceEndPoint(serviceHost, type, name, binding, baseAddress, securityMode);
			serviceHost.Description.Behaviors.Add(metadataBehavior);

			ServiceThrottlingBehavior throttlingBehavior = WebServiceUtils.CreateServiceThrottlingBehavior();
			serviceHost.Description.Behaviors.Add(throttlingBehavior);

			// Must follow AddServiceEndPoint, since it only touches operations of endpoints
			// already in the description.
			SetMaxItemsInObjectGraph(serviceHost);
			SetAddressFilterModeToPrefix(serviceHost);

			return serviceHost;
		}

		public static Binding CreateBinding(IWebServiceUtils webServiceUtils, SecurityMode securityMode, TimeSpan receiveTimeout, WSMessageEncoding encoding)
		{
			webServiceUtils.ValidateNotNull("webServiceUtils");

			// Transport mode also sets the HTTP client credential type to None; the other three
			// modes return the binding as created, and any other value throws
			// NotSupportedException.
			switch (securityMode)
			{
				case SecurityMode.Transport:
					var transportWSHttpBinding = webServiceUtils.CreateWSHttpBinding(securityMode, receiveTimeout, encoding, 524288000);
					transportWSHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
					return transportWSHttpBinding;

				case SecurityMode.None:
				case SecurityMode.Message:
				case SecurityMode.TransportWithMessageCredential:
					return webServiceUtils.CreateWSHttpBinding(securityMode, receiveTimeout, encoding, 524288000);

				default:
					throw new NotSupportedException("Not supported security mode.");
			}
		}

		private static void SetAddressFilterModeToPrefix(ServiceHost serviceHost)
		{
			ServiceBehaviorAttribute sb = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();

			if (sb == null)
			{
				sb = new ServiceBehaviorAttribute();
			}

			// Address filter is disabled by setting it to Prefix mode
			sb.AddressFilterMode = AddressFilterMode.Prefix;
		}

		private static void SetMaxItemsInObjectGraph(ServiceHost serviceHost)
		{
			foreach (var operation in serviceHost.Description.Endpoints.SelectMany(s => s.Contract.Operations))
			{
				DataContractSerializerOperationBehavior serializerBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();

				if (serializerBehavior != null)
				{
					serializerBehavior.MaxItemsInObjectGraph = WebServiceConstants.MaxItemsInObjectGraph;
				}
			}
		}

		private Uri CreateBaseAddress(string name, SecurityMode securityMode)
		{
			// The scheme uses the same transport test as the metadata settings, and the host part
			// is this machine's name with the configured web service port.
			string scheme = securityMode == SecurityMode.Transport || securityMode == SecurityMode.TransportWithMessageCredential ? "https" : "http";
			return new Uri(Format("{0}://{1}:{2}/MapService/{3}/{4}", scheme, System.Environment.MachineName, WebServiceSettings.WebServicePort, name, securityMode.ToString()));
		}

		private static void AddServiceEndPoint(ServiceHost serviceHost, Type type, string name, Binding binding, Uri baseAddress, SecurityMode securityMode)
		{
			var address = baseAddress;
			ServiceEndpoint seMain = serviceHost.AddServiceEndpoint(type, binding, address);

			// The SPN identity is the name and mode joined by a slash, e.g. Foo/Message, and the
			// new address keeps the same URI while adding that identity.
			string spnIdentity = Format("{0}/{1}", name, securityMode);
			seMain.Address = new EndpointAddress(address, EndpointIdentity.CreateSpnIdentity(spnIdentity));
		}
		
		private static string Format(string formattedString, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, formattedString, args);
		}
	}
}
