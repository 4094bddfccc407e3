using System;
using System.Collections.Generic;
using System.Net.Http;
using VideoOS.Management.Server.RestApi;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The runtime host of the web application: it creates the request contexts and holds one
    /// instance of each server service, started on first use and stopped with the host.
    /// </summary>
    internal sealed class GeminiApplicationHost : IDisposable
    {
        private readonly Dictionary<Type, IGeminiServerService> _services = new Dictionary<Type, IGeminiServerService>();

        public Guid InstanceId { get; } = Guid.NewGuid();

        internal TService GetService<TService>(GeminiRequestContext requestContext) where TService : class, IGeminiServerService
        {
            lock (_services)
            {
                IGeminiServerService service;
                if (!_services.TryGetValue(typeof(TService), out service))
                {
                    service = (IGeminiServerService)Activator.CreateInstance(typeof(TService), true);
                    service.StartService(requestContext);
                    _services.Add(typeof(TService), service);
                }
                return (TService)service;
            }
        }

        public GeminiRequestContext CreateSystemContext()
        {
            return new GeminiRequestContext(this, RequestContextType.SystemContext);
        }

        public GeminiRequestContext CreateContext(RequestContextType requestContextType, HostRequestType hostRequestType, HttpRequestMessage httpRequest)
        {
            if (requestContextType == RequestContextType.SystemContext)
                return CreateSystemContext();
            if (hostRequestType == HostRequestType.RestApi)
                return new RestApiRequestContext(this, httpRequest);
            return new WcfRequestContext(this);
        }

        public void Dispose()
        {
            lock (_services)
            {
                using (GeminiRequestContext requestContext = CreateSystemContext())
                {
                    foreach (IGeminiServerService service in _services.Values)
                        service.StopService(requestContext);
                }
                _services.Clear();
            }
        }
    }

    /// <summary>
    /// The context of a WCF call: the user from the call's access token, the addresses from
    /// the ASP.NET request that carries it.
    /// </summary>
    internal sealed class WcfRequestContext : GeminiRequestContext
    {
        internal WcfRequestContext(GeminiApplicationHost applicationHost) : base(applicationHost, RequestContextType.UserContext)
        {
            SetAuthenticationPropertiesUsingAccessToken();
            var request = System.Web.HttpContext.Current?.Request;
            if (request != null)
            {
                RemotePort = request.ServerVariables["REMOTE_PORT"];
                RemoteIPAddress = request.ServerVariables["REMOTE_ADDR"];
                LocalIPAddress = request.ServerVariables["LOCAL_ADDR"];
            }
        }
    }
}
