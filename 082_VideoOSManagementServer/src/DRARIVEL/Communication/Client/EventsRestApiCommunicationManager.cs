/*
 * Sends bulk events to the Event Server over REST. The inner communication manager is built lazily
 * on first use: the first registered Event Server is looked up, its REST services address is
 * derived, and that address replaces the server's address list so the manager's client targets it.
 * When no server or address exists, the client stays null and sending is skipped with a trace
 * message. Creation is then attempted again on the next access.
 */
namespace VideoOS.Management.Server.DRARIVEL.Communication.Client;

using VideoOS.EventServer.Events.RestApi.Client;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using VideoOS.Common.Services;
using ClientWithBearerToken = VideoOS.EventServer.Communication.EventsRestApiClient.ClientWithBearerToken;

public class EventsRestApiCommunicationManager
{
    private RestApiCommunicationManager<IClient, Client> _communicationManager;
    private readonly ILogger _logger;

    private RestApiCommunicationManager<IClient, Client>? CommunicationManager
    {
        get
        {
            // A null result is not cached, so a later call tries again and can pick up an Event
            // Server registered after the first attempt.
            if (_communicationManager == null)
            {
                _communicationManager = CreateCommunicationManager();
            }

            return _communicationManager;
        }
    }

    public EventsRestApiCommunicationManager()
    {
        _logger = DebugLogging.LoggerFactory.CreateLogger("EventServerCommunication");
    }

    public IClient? EventsClientRest => CommunicationManager?.RestClient;

    public void SentEventsToConsumer(IEnumerable<PostEventBody> bodies)
    {
        if (bodies == null) throw new ArgumentNullException(nameof(bodies));

        if (EventsClientRest == null)
        {
            Trace.WriteLine("EventsRestApiCommunicationManager: Event Server offline - SentEventsToConsumer call ignored");
            return;
        }

        try
        {
            // Blocks the caller until the bulk post finishes; each read of EventsClientRest goes
            // through the manager's RestClient, which may renew the token first. Any failure from
            // the post is logged and swallowed, so send errors do not reach the caller.
            ClientWithBearerToken.WithRetryAsync(async () => await EventsClientRest.Events_PostBulkAsync(bodies, false).ConfigureAwait(false)).ConfigureAwait(false).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            _logger.LogError("Error sending events Type: ex: {Exception}", ex);
        }
    }

    private RestApiCommunicationManager<IClient, Client> CreateCommunicationManager()
    {
        RegisteredServer registeredServer;
        using (var requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
        {
            // Only the first Event Server registration of that service type is used.
            registeredServer = RegisteredServer.QueryRegisteredServersByType(requestContext, ServiceTypes.ServiceType_EventServerService).FirstOrDefault();
            if (registeredServer == null)
            {
                _logger.LogInformation("No registered instance of Event Server.");
                return null;
            }

            var restApiServicesHttpsEndpoint = registeredServer.GetRestServicesAddress();
            if (restApiServicesHttpsEndpoint == null)
            {
                _logger.LogInformation("Event server has not any registered address.");
                return null;
            }

            restApiServicesHttpsEndpoint.URL = $"{restApiServicesHttpsEndpoint.URL}";
            // The client is built from the first address, so that must be the REST endpoint.
            registeredServer.Addresses = new[] { restApiServicesHttpsEndpoint };
        }

        // The events client uses the Management Server's token cache and the events v1 path
        // appended to the rewritten address.
        return new RestApiCommunicationManager<
            IClient,
            Client>(
            (address, httpClient) => new Client(address, httpClient),
            TokenCacheService.ManagementServerTokenCacheInstance,
            registeredServer,
            _logger,
            "rest/events/v1/");
    }
}
