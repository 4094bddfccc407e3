/*
 * Builds a WCF client for the OAuth server command endpoint under a management server address. The
 * binding's transport security depends on whether that address uses HTTPS, and an endpoint
 * behavior attaches the access token to calls. TryLoginToCorporate uses it inside a using block.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.Installer.Common.Utilities
{
    internal class ServerCommandServiceClientHelper : WcfServiceHelper
    {
        public static ServerCommandService.ServerCommandServiceClient CreateClient(Uri managementServerAddress, string accessToken)
        {
            var endpointAddress = new Uri(managementServerAddress, "ManagementServer/ServerCommandServiceOAuth.svc");
            Binding binding = GetOAuthBinding(endpointAddress.Scheme == Uri.UriSchemeHttps);
            EndpointAddress address = GetEndpointAddress(endpointAddress);

            var client = new ServerCommandService.ServerCommandServiceClient(binding, address);
            client.Endpoint.Behaviors.Add(new AddTokenBehavior(accessToken));

            return client;
        }
    }
}
