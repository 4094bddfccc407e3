using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    /// <summary>
    /// What the log server client factories share: the address of a named service of the log
    /// server (from the site's service registrations, or below a given log server address) and the
    /// bindings of its plain (Windows credential) and token services.
    /// </summary>
    internal abstract class LogServiceClientFactoryBase<T> : IClientFactory<T> where T : ICommunicationObject
    {
        protected ILog Logger { get; }

        protected LogServiceClientFactoryBase(ILog logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public abstract T Create();

        /// <summary>
        /// The address of the service below the log server registered for the site. The token
        /// services (insecure) take the server's http address, the others its https address; a
        /// server registered with one scheme only is used as registered.
        /// </summary>
        protected static EndpointAddress LookupServerAddress(IEnvironmentWrapper environmentWrapper, string serviceName, bool insecure)
        {
            if (environmentWrapper == null)
            {
                throw new DRARIVELEnvironmentNotInitializedException();
            }

            string[] uris;
            try
            {
                uris = environmentWrapper.GetRegisteredServiceUriInfo(VideoOS.Platform.Configuration.LogServiceType)
                    .SelectMany(info => (IEnumerable<string>)info.UriArray ?? Enumerable.Empty<string>())
                    .ToArray();
            }
            catch (Exception e) when (!(e is CommunicationServiceException))
            {
                throw new CommunicationServiceException(CommunicationExceptionMessage.FailedToObtainRegisteredServices);
            }

            if (uris.Length == 0)
            {
                throw new CommunicationServiceException(CommunicationExceptionMessage.LogServerNotRegistered);
            }

            string scheme = insecure ? Uri.UriSchemeHttp : Uri.UriSchemeHttps;
            string uri = uris.FirstOrDefault(u => u.StartsWith(scheme + "://", StringComparison.OrdinalIgnoreCase)) ?? uris[0];
            if (!Uri.TryCreate(uri, UriKind.Absolute, out var logServerUri))
            {
                throw new CommunicationServiceException(CommunicationExceptionMessage.InvalidLogServerAddress);
            }

            return LookupServerAddress(logServerUri, serviceName, insecure);
        }

        /// <summary>
        /// The address of the service below the given log server address, for example
        /// http://host:22337/LogServer/ and "LogReaderToken" give http://host:22337/LogServer/LogReaderToken.
        /// </summary>
        protected static EndpointAddress LookupServerAddress(Uri logServerUri, string serviceName, bool insecure)
        {
            if (logServerUri == null || !logServerUri.IsAbsoluteUri)
            {
                throw new CommunicationServiceException(CommunicationExceptionMessage.InvalidLogServerAddress);
            }

            var builder = new UriBuilder(logServerUri);
            builder.Path = builder.Path.TrimEnd('/') + "/" + serviceName;
            return new EndpointAddress(builder.Uri);
        }

        /// <summary>
        /// WS-HTTP with Windows message credentials, as the log server hosts its services; https
        /// addresses add transport security.
        /// </summary>
        protected static Binding GetBinding(LogServiceClientBindingParameters bindingParameters)
        {
            var binding = new WSHttpBinding(SecurityMode.Message)
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                OpenTimeout = bindingParameters.OpenTimeout,
                CloseTimeout = bindingParameters.CloseTimeout,
                SendTimeout = bindingParameters.SendTimeout,
                ReceiveTimeout = bindingParameters.ReceiveTimeout,
            };
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            return binding;
        }

        /// <summary>
        /// The token services carry the token in each call, so the channel itself is plain HTTP.
        /// </summary>
        protected static Binding GetTokenBinding()
        {
            var parameters = ConfigSettings.LogReaderServiceClientBindingParameters;
            return new BasicHttpBinding(BasicHttpSecurityMode.None)
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                OpenTimeout = parameters.OpenTimeout,
                CloseTimeout = parameters.CloseTimeout,
                SendTimeout = parameters.SendTimeout,
                ReceiveTimeout = parameters.ReceiveTimeout,
            };
        }

        /// <summary>
        /// Lets every operation of the endpoint carry the largest object graphs the server sends.
        /// </summary>
        protected static void UpdateEndPoint(ServiceEndpoint endpoint)
        {
            foreach (var operation in endpoint.Contract.Operations)
            {
                var serializerBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (serializerBehavior != null)
                {
                    serializerBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
        }
    }
}
