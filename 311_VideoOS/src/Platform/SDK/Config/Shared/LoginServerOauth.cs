/*
 * Supplies the OAuth flavour of the login server connection by overriding LoginServerSvc hooks.
 * CalculateServiceUrl points requests at the OAuth command service path. GetBinding builds an
 * OAuth binding from the configured timeout. CreateClient wires a ServerCommandServiceClient with
 * an SPN identity, certificate validation, token-cache endpoint configuration and a raised
 * serializer object-graph limit.
 */
using System;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Config.Shared
{
    internal class LoginServerOauth : LoginServerSvc, ILoginServer
    {
        private const string CommandServiceOAuthPath = "ManagementServer/ServerCommandServiceOAuth.svc";

        public LoginServerOauth(UserContext userContext, ISystemInfo systemInfo)
            : base(userContext, systemInfo)
        {
        }

        /// <summary>
        /// Empty override: the NetworkCredential is never copied onto the WCF ClientCredentials.
        /// </summary>
        internal override void SetCredentials(ClientCredentials clientCredentials, NetworkCredential nc)
        {
        }

        /// <summary>
        /// Keeps scheme, host and port from the given URI, replaces the whole path with the OAuth
        /// service path, and drops any query or fragment.
        /// </summary>
        internal override Uri CalculateServiceUrl(Uri uri)
        {
            return new UriBuilder(uri.Scheme, uri.DnsSafeHost, uri.Port, CommandServiceOAuthPath).Uri;
        }

        /// <summary>
        /// Plain HTTP is allowed but logged. The client's endpoint identity is an SPN built from
        /// the URI.
        /// </summary>
        internal override ServerCommandServiceClient CreateClient(Uri uri, Binding binding, IDrarivelTokenCache drarivelTokenCache)
        {
            if (uri.Scheme == Uri.UriSchemeHttp)
            {
                EnvironmentManager.Instance.Log(false, "LoginServerOauth.CreateClient", "Creating an HTTP client using uri: " + uri.ToString());
            }

            var identity = new SpnEndpointIdentity(SpnFactory.GetSpn(uri));
            var client = new ServerCommandServiceClient(binding, new EndpointAddress(uri, identity));
            ManagementServerWcfHelper.SetupCertificateValidation(client);

            ManagementServerWcfHelper.ConfigureEndpoint(client.Endpoint, drarivelTokenCache);

            // Raises MaxItemsInObjectGraph to int.MaxValue on each operation that uses the
            // DataContractSerializer, so large responses are not cut off by the default graph
            // limit. Operations with another serializer behaviour are left alone.
            foreach (var op in client.Endpoint.Contract.Operations)
            {
                var dataContractBehavior =
                    op.Behaviors[typeof(DataContractSerializerOperationBehavior)] as
                        DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            return client;
        }

        internal override Binding GetBinding(Uri uri)
        {
            // A configured timeout of 0 means the helper's default timeouts are used. Any other
            // value is applied to all four timeout arguments alike.
            if (Environment.Properties.LoginServerSvcTimeoutInSeconds == 0)
            {
                return ManagementServerWcfHelper.GetOAuthBinding(uri.Scheme == Uri.UriSchemeHttps);
            }
            var timeSpan = TimeSpan.FromSeconds(Environment.Properties.LoginServerSvcTimeoutInSeconds);
            return ManagementServerWcfHelper.GetOAuthBinding(uri.Scheme == Uri.UriSchemeHttps, timeSpan, timeSpan, timeSpan, timeSpan);
        }
    }
}
