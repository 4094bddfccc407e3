using System;
using System.ServiceModel;
using VideoOS.EventServer.Communication;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Services
{
    /// <summary>
    /// Creates the bindings of the map and status services: a basic HTTP binding for the token and older services, a
    /// WS HTTP binding with Windows message security for the credentials services.
    /// </summary>
    internal interface IHttpBindingFactory
    {
        BasicHttpBinding CreateHttpBinding(string url, int sendTimeoutMilliseconds = 0);

        WSHttpBinding CreateHttpBindingCredentials(string url, int sendTimeoutMilliseconds = 0);
    }

    /// <summary>
    /// The bindings of the event server's own clients (203's <see cref="BindingFactory"/>), with transport security when
    /// the service address is https and the given send timeout (0 keeps the binding's default).
    /// </summary>
    internal class HttpBindingFactory : IHttpBindingFactory
    {
        public BasicHttpBinding CreateHttpBinding(string url, int sendTimeoutMilliseconds = 0)
        {
            BasicHttpBinding binding = BindingFactory.CreateBasicHttpBindingToken();
            if (IsHttps(url))
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            SetSendTimeout(binding, sendTimeoutMilliseconds);
            return binding;
        }

        public WSHttpBinding CreateHttpBindingCredentials(string url, int sendTimeoutMilliseconds = 0)
        {
            WSHttpBinding binding = BindingFactory.CreateWSHttpBindingCredentials();
            if (IsHttps(url))
            {
                binding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            }
            SetSendTimeout(binding, sendTimeoutMilliseconds);
            return binding;
        }

        private static bool IsHttps(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.Scheme == Uri.UriSchemeHttps;
        }

        private static void SetSendTimeout(System.ServiceModel.Channels.Binding binding, int sendTimeoutMilliseconds)
        {
            if (sendTimeoutMilliseconds > 0)
            {
                binding.SendTimeout = TimeSpan.FromMilliseconds(sendTimeoutMilliseconds);
            }
        }
    }
}
