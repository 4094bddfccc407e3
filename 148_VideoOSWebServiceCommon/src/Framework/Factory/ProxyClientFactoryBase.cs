/*
 * Creates WCF channels for the OAuth modes. The URL scheme picks secure or unsecure OAuth, the
 * helper supplies the binding and address, and the endpoint is configured before the channel is
 * made. Callers own the returned channel.
 */
using System;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common.Framework.Factory;

public abstract class ProxyClientFactoryBase
{
    public static T CreateService<T>(Uri serverUrl, string namespaceName, ITokenCache tokenCache)
    {
        // The default timeout is one minute.
        return CreateService<T>(serverUrl, namespaceName, tokenCache, TimeSpan.FromMinutes(1));
    }

    public static T CreateService<T>(Uri serverUrl, string namespaceName, ITokenCache tokenCache, TimeSpan timeout)
    {

        // Only the scheme is checked: https gives OAuthSecure, and any other scheme, such as http,
        // gives OAuthUnsecure.
        var authenticationType = serverUrl.Scheme == Uri.UriSchemeHttps
            ? ServerAuthentication.OAuthSecure
            : ServerAuthentication.OAuthUnsecure;
        return CreateServiceOAuth<T>(serverUrl, namespaceName, tokenCache, authenticationType, null, null, timeout);
    }

    private static T CreateServiceOAuth<T>(Uri serverUrl, string namespaceName, ITokenCache tokenCache, ServerAuthentication authenticationType, string userName, string password, TimeSpan timeout)
    {
        var binding = ManagementServerWcfHelper.GetBinding(authenticationType, namespaceName, timeout);
        var serverAddress = ManagementServerWcfHelper.GetEndpointAddress(authenticationType, serverUrl);

        var channelFactory = new ChannelFactory<T>(binding, serverAddress);
        // This must come before CreateChannel, because endpoint behaviours added afterwards are
        // not applied. A null tokenCache throws here.
        ManagementServerWcfHelper.ConfigureEndpoint(authenticationType, channelFactory.Endpoint, tokenCache);
        // The factory is not kept; the channel is the only handle returned.
        return channelFactory.CreateChannel();
    }
}
