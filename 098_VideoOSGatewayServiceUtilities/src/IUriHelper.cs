/*
 * Builds the gateway's public address from IIS bindings and gives the local host name.
 */
using System;

namespace VideoOS.GatewayService.Utilities
{
    public interface IUriHelper
    {
        Uri GetGatewayServiceUri(string webSiteId, bool isSecure, string host);

        string GetHostName();
    }
}
