/*
 * Builds and owns the WCF host that exposes one shared CommunicationService instance. The
 * constructor picks the transport once. With a certificate reported by the base class, it creates
 * an HTTPS host on the configured web service port with transport security. Otherwise it creates a
 * net.tcp host whose port is derived from the event server's registered address.
 * CommunicationServiceManager calls Open, polls IsOpen and calls Close, and builds a new instance
 * whenever the host stops being opened, since a WCF host cannot be reopened once closed or
 * faulted.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.EventServer.Messages.SoapApi
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Creates a server host
    /// </summary>
    internal sealed class CommunicationWebService : ServerHostCreator
    {
        private readonly System.ServiceModel.ServiceHost _serviceHost;
        private readonly IMessageBroker _messageBroker;
        private readonly VmoTokenValidation _tokenValidation;

        /// <summary>
        /// Local port number
        /// </summary>
        private int _port = 22333;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationWebService" /> class.
        /// </summary>
        public CommunicationWebService(ICommunicationServiceHostLog communicationServiceHostLog, 
            VmoTokenValidation tokenValidation, IMessageBroker messageBroker)
            : base(new CertificateRepository(OemResources.DataDirectory, new VideoOS.Common.EnvironmentServices.FileService(), communicationServiceHostLog), new WebServiceSettings(communicationServiceHostLog))
        {
            _tokenValidation = tokenValidation;
            _messageBroker = messageBroker;

            // HasCertificate comes from the base class, which was given a certificate repository
            // in the data directory; a certificate added later is used only when the manager
            // builds a new instance.
            if (HasCertificate)
            {
                _serviceHost = CreateCertificateHost();
            }
            else
            {
                _serviceHost = CreateNoCertificateHost();
            }
        }

        public void Open()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Open();

                // A tick is 100 ns, so 10 × 100000 ticks is 1,000,000 ticks or 0.1 s; the wait
                // ends early once the host leaves Opening, and a host still opening afterwards
                // reads as not open to the manager.
                long stop = DateTime.Now.Ticks + 10 * 100000; // ~ 0.1 second
                while (DateTime.Now.Ticks < stop && _serviceHost.State == CommunicationState.Opening)
                {
                    System.Threading.Thread.Sleep(5);
                }
            }
        }

        public bool IsOpen
        {
            get
            {
                // False before Open and while the host is opening, closing, closed or faulted.
                return _serviceHost != null && _serviceHost.State == CommunicationState.Opened;
            }
        }

        public ICommunicationService Instance
        {
            get
            {
                // Returns the object the host was constructed with, seen through its contract.
                return _serviceHost.SingletonInstance as ICommunicationService;
            }
        }

        public void Close()
        {
            try
            {
                if (_serviceHost != null)
                {
                    // A faulted WCF host throws on a graceful Close, so it is aborted instead; any
                    // error is logged and swallowed so the manager's loop keeps going.
                    if (_serviceHost.State == CommunicationState.Faulted)
                    {
                        _serviceHost.Abort();
                    }
                    else
                    {
                        _serviceHost.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("WebService: Error stopping service: ", ex);
            }
        }

        /// <summary>
        /// Creates the net.tcp service host used when no certificate is available.
        /// </summary>
        private System.ServiceModel.ServiceHost CreateNoCertificateHost()
        {
            var registeredServiceUriInfoList = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, Configuration.Instance.ServerFQID.ServerId);
            // Throws when the event server has no registered URI, and the manager treats this as a
            // startup failure and retries later.
            if (registeredServiceUriInfoList.Count == 0 || registeredServiceUriInfoList[0].UriArray.Count == 0)
            {
                throw new DRARIVELException("Event server not found in registered services");
            }
            var uriInfo = registeredServiceUriInfoList[0];
            if (uriInfo.UriArray.Count > 0)
            {
                // The service takes the registered port plus two: for example, 22331 gives 22333,
                // while a zero port falls back to 22333 itself.
                _port = new Uri(uriInfo.UriArray[0]).Port;
                if (_port == 0)
                {
                    _port = 22333;
                }
                else
                {
                    _port += 2;
                }
            }
            string uri = $"net.tcp://{Environment.MachineName}:{_port}/CommunicationService";
            EnvironmentManager.Instance.Log(false, "CommunicationService:URL", uri, null);
            Uri adr = new Uri(uri);

            System.ServiceModel.ServiceHost serviceHost = new System.ServiceModel.ServiceHost(new CommunicationService(_tokenValidation, _messageBroker), new Uri[] { adr });

            NetTcpBinding binding = new NetTcpBinding();
            // This binding applies no transport or message security, and callers are checked only
            // by token in CommunicationService.
            binding.Security.Mode = SecurityMode.None;
            binding.TransactionFlow = false;
            binding.TransactionProtocol = TransactionProtocol.Default;
            // Uses streamed transfer and up to 1010 connections, with 10 MB (10,485,760 bytes)
            // limits on received messages, buffers and string content.
            binding.TransferMode = TransferMode.Streamed;
            binding.MaxConnections = 1010;
            binding.ReaderQuotas.MaxStringContentLength = 10485760;
            binding.MaxReceivedMessageSize = 10485760;
            binding.MaxBufferSize = 10485760;
            binding.MaxBufferPoolSize = 10485760;
            serviceHost.AddServiceEndpoint(typeof(ICommunicationService), binding, adr);
            var behavior = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>() ?? new ServiceBehaviorAttribute();

            // The host was given a ready-made instance, which WCF accepts only with
            // InstanceContextMode.Single; Multiple lets concurrent calls run on that one object,
            // whose fields are readonly references.
            behavior.InstanceContextMode = InstanceContextMode.Single;
            behavior.ConcurrencyMode = ConcurrencyMode.Multiple;

            return serviceHost;
        }

        private System.ServiceModel.ServiceHost CreateCertificateHost()
        {
            // Uses the base class's web service port and places the service under the Central
            // path.
            Uri address = new Uri(string.Format("https://{0}:{1}/Central/CommunicationService", Environment.MachineName, WebServiceSettings.WebServicePort));

            System.ServiceModel.ServiceHost serviceHost = new System.ServiceModel.ServiceHost(new CommunicationService(_tokenValidation, _messageBroker), new Uri[] { address });
            var binding = WebServiceUtils.CreateBasicHttpBinding(ReceiveTimeout, 10485760 /* 10MB */);
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            var endpoint = serviceHost.AddServiceEndpoint(typeof(ICommunicationService), binding, address);
            // The endpoint address is re-created with an SPN identity named CommunicationService
            // attached.
            endpoint.Address = new EndpointAddress(address,
                EndpointIdentity.CreateSpnIdentity("CommunicationService"));

            var metadataBehavior = WebServiceUtils.CreateServiceMetadataBehavior(SecurityMode.Transport);
            // Metadata is published over HTTPS only.
            metadataBehavior.HttpsGetEnabled = true;
            metadataBehavior.HttpGetEnabled = false;
            serviceHost.Description.Behaviors.Add(metadataBehavior);

            ServiceThrottlingBehavior throttle = WebServiceUtils.CreateServiceThrottlingBehavior();

            serviceHost.Description.Behaviors.Add(throttle);

            SetMaxItemsInObjectGraph(serviceHost);

            var behavior = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>() ?? new ServiceBehaviorAttribute();

            behavior.InstanceContextMode = InstanceContextMode.Single;
            behavior.ConcurrencyMode = ConcurrencyMode.Multiple;

            return serviceHost;
        }
    }
}
