using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util.Svc;
using ServiceEndpoint = System.ServiceModel.Description.ServiceEndpoint;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Registers services with, and looks them up in, the service registration service of a
    /// management server. Lookups are cached for ten minutes per server (see <see cref="ServiceUtilCache"/>).
    /// </summary>
    public static class ServiceUtil
    {
        private const string ServiceRegistrationServicePath = "ManagementServer/ServiceRegistrationService.svc";

        private static readonly Dictionary<Guid, ServiceRegistrationApiSvcDecorator> _clients = new Dictionary<Guid, ServiceRegistrationApiSvcDecorator>();

        /// <summary>
        /// All services registered on the server, with the credentials of the login to it.
        /// </summary>
        public static List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId)
        {
            return GetRegisteredServiceUriInfo(serverId, null);
        }

        /// <summary>
        /// All services registered on the server.
        /// </summary>
        public static List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId, NetworkCredential networkCredential)
        {
            if (serverId == null)
                throw new ArgumentNullException(nameof(serverId));
            List<ServiceURIInfo> result = ServiceUtilCache.GetServiceUriInfoList(serverId);
            if (result != null)
                return result;
            IServiceRegistration client = GetClient(serverId, networkCredential);
            result = client.GetServices().Select(service => new ServiceURIInfo
            {
                Type = service.type,
                Instance = service.instance,
                UriArray = service.uri != null ? new List<string>(service.uri) : new List<string>(),
                Name = service.name,
                Description = service.description,
                Trusted = service.trusted,
                ServiceData = client.GetServiceData(service.instance),
                Endpoints = service.ServiceEndpoints
            }).ToList();
            ServiceUtilCache.StoreServiceUriInfoList(serverId, result);
            return result;
        }

        /// <summary>
        /// The services of one type registered on the server, with the credentials of the login to it.
        /// </summary>
        public static List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId)
        {
            return GetRegisteredServiceUriInfo(serviceType, serverId, null);
        }

        /// <summary>
        /// The services of one type registered on the server.
        /// </summary>
        public static List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId, NetworkCredential networkCredential)
        {
            return GetRegisteredServiceUriInfo(serverId, networkCredential).Where(info => info.Type == serviceType).ToList();
        }

        /// <summary>
        /// Registers a service instance at the given address.
        /// </summary>
        public static void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData)
        {
            RegisterServiceUri(serviceType, serverId, instance, null, uri, name, description, customData, null);
        }

        /// <summary>
        /// Registers a service instance at the given address, with the endpoints it offers there.
        /// </summary>
        public static void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData, List<RegistrationServiceEndpoint> endpoints)
        {
            RegisterServiceUri(serviceType, serverId, instance, null, uri, name, description, customData, endpoints);
        }

        /// <summary>
        /// Registers a service instance at the given address, logging on with the given credentials.
        /// </summary>
        public static void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, NetworkCredential networkCredential, Uri uri, string name, string description, string customData)
        {
            RegisterServiceUri(serviceType, serverId, instance, networkCredential, uri, name, description, customData, null);
        }

        private static void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, NetworkCredential networkCredential, Uri uri, string name, string description, string customData, List<RegistrationServiceEndpoint> endpoints)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            IServiceRegistration client = GetClient(serverId, networkCredential);
            var uris = new ArrayOfString(new[] { uri.ToString() });
            if (endpoints == null)
            {
                client.RegisterService(serviceType, instance, uris, name, description, customData);
            }
            else
            {
                var definitions = new ArrayOfEndpointDefinition(endpoints);
                client.RegisterServiceWithEndpoints(serviceType, instance, uris, name, description, customData, EndpointDefinitions.GetAsXml(definitions.ToArray()));
            }
            ServiceUtilCache.Flush(serverId);
        }

        /// <summary>
        /// Removes the registration of a service instance.
        /// </summary>
        public static void UnRegisterServiceUri(ServerId serverId, Guid instance)
        {
            UnRegisterServiceUri(serverId, instance, null);
        }

        /// <summary>
        /// Removes the registration of a service instance, logging on with the given credentials.
        /// </summary>
        public static void UnRegisterServiceUri(ServerId serverId, Guid instance, NetworkCredential networkCredential)
        {
            GetClient(serverId, networkCredential).UnregisterService(instance);
            ServiceUtilCache.Flush(serverId);
        }

        /// <summary>
        /// Forgets all lookups, so the next one asks the servers again.
        /// </summary>
        public static void FlushCache()
        {
            ServiceUtilCache.Flush();
        }

        /// <summary>
        /// Closes the connections to the servers.
        /// </summary>
        public static void Close()
        {
            lock (_clients)
            {
                foreach (var client in _clients.Values)
                    client.Dispose();
                _clients.Clear();
            }
            ServiceUtilCache.Flush();
        }

        /// <summary>
        /// One connection a server, logged on with the given credentials or those of the login to
        /// the server.
        /// </summary>
        private static IServiceRegistration GetClient(ServerId serverId, NetworkCredential networkCredential)
        {
            lock (_clients)
            {
                ServiceRegistrationApiSvcDecorator client;
                if (!_clients.TryGetValue(serverId.Id, out client))
                {
                    LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
                    ICredentials credentials = networkCredential ?? (ICredentials)loginSettings?.CredentialCache ?? loginSettings?.NetworkCredential;
                    client = new ServiceRegistrationApiSvcDecorator
                    {
                        Url = new UriBuilder(serverId.ServerScheme, serverId.ServerHostname, serverId.Serverport, ServiceRegistrationServicePath).Uri.ToString(),
                        Credentials = credentials,
                        IsBasicUser = networkCredential == null && loginSettings != null && loginSettings.IsBasicUser
                    };
                    _clients[serverId.Id] = client;
                }
                return client;
            }
        }

        /// <summary>
        /// Adds the token of a login as bearer token to every request of a WCF client.
        /// </summary>
        public class AddTokenBehavior : IEndpointBehavior, IClientMessageInspector
        {
            private readonly LoginSettings _loginSettings;

            public AddTokenBehavior(LoginSettings loginSettings)
            {
                _loginSettings = loginSettings;
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.ClientMessageInspectors.Add(this);
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            }

            public void Validate(ServiceEndpoint endpoint)
            {
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                // The token is read at each request, so a renewed token is used at once.
                object property;
                HttpRequestMessageProperty httpRequest;
                if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
                {
                    httpRequest = (HttpRequestMessageProperty)property;
                }
                else
                {
                    httpRequest = new HttpRequestMessageProperty();
                    request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
                }
                httpRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + _loginSettings.Token;
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }
    }
}
