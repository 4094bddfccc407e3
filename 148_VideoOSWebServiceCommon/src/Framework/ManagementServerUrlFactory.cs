/*
 * Builds Management Server service URLs from a host, port and service name. For a service name X,
 * the OAuth path is ManagementServer/XOAuth.svc and the legacy path is ManagementServer/X.svc.
 * useHttps picks the scheme.
 */
using System;

namespace VideoOS.WebService.Common.Framework;

internal class ManagementServerUrlFactory
{
    public static Uri OauthEndpoint(string hostName, int port, string serviceName, bool useHttps)
    {
        UriBuilder uriBuilder = new UriBuilder(useHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port, "ManagementServer/" + serviceName + "OAuth.svc");
        return uriBuilder.Uri;
    }

    public static Uri LegacyEndpoint(string hostName, int port, string serviceName, bool useHttps)
    {
        UriBuilder uriBuilder = new UriBuilder(useHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port, "ManagementServer/" + serviceName + ".svc");
        return uriBuilder.Uri;
    }
}
