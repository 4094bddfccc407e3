/*
 * Gives access to the alarms REST client through a generic communication manager, which builds the
 * client from the given server's first address plus the alarms path and attaches a bearer token
 * from the supplied cache.
 */
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.Server.DRARIVEL.Communication.Client;

using VideoOS.EventServer.Alarms.RestApi.Client;
using Microsoft.Extensions.Logging;

public class AlarmsRestApiCommunicationManager
{
    private readonly RestApiCommunicationManager<IClient, Client> _communicationManager;

    public AlarmsRestApiCommunicationManager(ITokenCache tokenCache, RegisteredServer gatewayServerAddress, ILogger logger)
    {
        _communicationManager = new RestApiCommunicationManager<IClient, Client>((address, httpClient) => new Client(address, httpClient), tokenCache, gatewayServerAddress, logger, "rest/alarms/v1/");
    }

    public IClient AlarmsClientRest => _communicationManager.RestClient;
}
