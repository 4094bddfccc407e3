/*
 * Builds WCF clients for the management server's security service and exposes them through
 * ISecurityServiceClient. The static factory assembles the endpoint URL, an SPN identity, a
 * WSHttpBinding with one timeout for every phase, Windows credentials and chain-trust validation
 * of the service certificate. The wrapper factory looks up the address, port and credentials for a
 * server id in the server configuration, requests a client with a fixed timeout and wraps it.
 * Callers then see only open, close, abort, state and the permission query.
 */
using System;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Security;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Events.Domain;
using VideoOS.Event.Server.Communication;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Event.Server.Utils;
using VideoOS.Central.Util;
using VideoOS.Platform;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.Utils
{
    internal class SecurityServiceClientFactory
    {
        internal static SecurityServiceClient CreateSecurityServiceClient(string address, int port, NetworkCredential networkCredentials, int timeout)
        {
            // The URL is the address and port followed by the fixed path; for example, port 8080
            // gives ":8080/ManagementServer/SecurityService.svc".
            var securityServiceEndpointAddress =
                new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/ManagementServer/SecurityService.svc", address, port));

            // The expected service identity is an SPN computed from the same URI the client
            // connects to.
            var endpointAddress = new EndpointAddress(securityServiceEndpointAddress, EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(securityServiceEndpointAddress)));
            // The one timeout, in milliseconds, applies to open, close, send, receive and
            // reliable-session inactivity, so 30000 gives 30 seconds for each. The message and
            // buffer pool limits are raised to int.MaxValue.
            var wsHttpBinding = new WSHttpBinding
            {
                CloseTimeout = TimeSpan.FromMilliseconds(timeout),
                OpenTimeout = TimeSpan.FromMilliseconds(timeout),
                ReceiveTimeout = TimeSpan.FromMilliseconds(timeout),
                SendTimeout = TimeSpan.FromMilliseconds(timeout),
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                ReliableSession =
                {
                    InactivityTimeout =
                        TimeSpan.FromMilliseconds(timeout)
                }
            };

            var securityServiceClient = new SecurityServiceClient(wsHttpBinding, endpointAddress);
            securityServiceClient.ClientCredentials.Windows.ClientCredential = networkCredentials;
            securityServiceClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new X509ServiceCertificateAuthentication { CertificateValidationMode = X509CertificateValidationMode.ChainTrust };

            return securityServiceClient;
        }
    }

    public class SecurityServiceClientFactoryWrapper : ISecurityServiceClientFactory
    {
        private const int SINGLE_ITEM_INITIAL_TIMEOUT = 30000;

        public ISecurityServiceClient GetSecurityServiceClient(Guid serverId)
        {
            ConfigHost configHost = ServerConfigManager.Instance.GetConfigHost(serverId);
            // The as-cast yields null when the config host's credentials are not a
            // NetworkCredential, and that null is passed on to the client.
            NetworkCredential credentials = configHost.CreateCredentials() as NetworkCredential;

            // A new client is created on every call, and nothing is cached. The caller controls
            // its lifetime through Open, Close or Abort on the returned wrapper.
            SecurityServiceClient securityServiceClient =
                SecurityServiceClientFactory.CreateSecurityServiceClient(configHost.Address, configHost.Port, credentials, SINGLE_ITEM_INITIAL_TIMEOUT);

            return new SecurityServiceClientWrapper(securityServiceClient);
        }

        public SecurityServiceClient CreateSecurityServiceClient(string address, int port, NetworkCredential networkCredentials, int timeout)
        {
            return SecurityServiceClientFactory.CreateSecurityServiceClient(address, port, networkCredentials, timeout);
        }
    }

    internal sealed class SecurityServiceClientWrapper : ISecurityServiceClient
    {
        private readonly SecurityServiceClient _securityServiceClient;

        internal SecurityServiceClientWrapper(SecurityServiceClient securityServiceClient)
        {
            _securityServiceClient = securityServiceClient;
        }

        public CommunicationState State => _securityServiceClient.State;

        public void Abort()
        {
            _securityServiceClient.Abort();
        }

        public void Close()
        {
            _securityServiceClient.Close();
        }

        public bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
        {
            return _securityServiceClient.HasPermissionByObjectList(namespaceId, identity, actionId, objectList);
        }

        public void Open()
        {
            _securityServiceClient.Open();
        }
    }
}
