/*
 * Extension that derives an Event Server's REST services address from its registered addresses by
 * choosing one and moving it one port up.
 */
namespace VideoOS.Management.Server.DRARIVEL.Communication.Client;

using System;
using System.Linq;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Management.Common;

public static class EventServerRestServicesAddressProvider
{
    public static ServerAddress? GetRestServicesAddress(this RegisteredServer registeredServer)
    {
        // A null server, a null address list or an empty one all yield null rather than an
        // exception.
        if (registeredServer == null || registeredServer.Addresses == null || !registeredServer.Addresses.Any())
        {
            return null;
        }

        // An HTTPS address wins over any other; without one, the first address of any scheme is
        // used.
        var eventServerServicesAddress = registeredServer.Addresses.Any(x => x.Scheme == Uri.UriSchemeHttps) ? registeredServer.Addresses.FirstOrDefault(x => x.Scheme == Uri.UriSchemeHttps) : registeredServer.Addresses.FirstOrDefault();

        var uriBuilder = new Uri(eventServerServicesAddress!.URL);
        // The port is raised by one, e.g. a URL on port 443 comes back on port 444.
        uriBuilder = uriBuilder.SetPort(uriBuilder.Port + 1);
        eventServerServicesAddress.URL = uriBuilder.ToString();

        return eventServerServicesAddress;
    }
}
