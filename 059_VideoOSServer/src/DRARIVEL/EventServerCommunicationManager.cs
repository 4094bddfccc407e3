/*
 * Forwards rule-engine traffic to the Event Server over two channels. Action requests are packed
 * into ActionExecutionParams and sent through a lazily created ActionClientCredentials WCF client.
 * Trigger events become REST event bodies posted through a REST client aimed at the API Gateway's
 * rest/v1/ path. That client is created on first access under a lock, and it fetches a bearer
 * token from the token cache whenever the token is missing or within ten seconds of expiry. Send
 * errors are logged rather than rethrown, and a missing gateway registration is logged at most
 * once a minute.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using VideoOS.Event.Server.WebService.Action.Client;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.DRARIVEL.Communication.Client.EventConverter;
using ClientWithBearerToken = VideoOS.EventServer.Communication.EventsRestApiClient.ClientWithBearerToken;

namespace VideoOS.Server.DRARIVEL
{
    using Client = VideoOS.EventServer.Events.RestApi.Client.Client;

    internal sealed class EventServerCommunicationManager : IDisposable, IEventConsumer
    {
        /// <summary>
        /// Serialises creation of _eventClient and its token refresh, so concurrent senders neither
        /// build two clients nor refresh the token twice.
        /// </summary>
        private readonly object _eventClientLock =  new object();
        private ActionClientCredentials _actionClient;
        private bool _disposed;
        private readonly ILogger _logger;
        private Client _eventClient;
        /// <summary>
        /// Expiry of the current bearer token, compared against DateTime.UtcNow. MinValue means no
        /// token has been set yet and forces a refresh.
        /// </summary>
        private DateTime _tokenTimeout = DateTime.MinValue;
        private readonly ITokenCache _tokenCache;
        /// <summary>
        /// Shared by both event paths, so together they write the missing-gateway error at most
        /// once a minute.
        /// </summary>
        private DateTime _lastLogEntryAboutError = DateTime.MinValue;

        /// <summary>
        /// Created on first use. Close and Dispose reset it to null, so the next action request
        /// builds a new client from the current Event Server registration.
        /// </summary>
        private ActionClientCredentials ActionClient
        {
            get
            {
                if (_actionClient is null)
                    _actionClient = new ActionClientCredentials();
                return _actionClient;
            }
        }

        /// <summary>
        /// Returns false when no client exists, since there is nothing to put a token on. Otherwise
        /// it refreshes when the token is empty, was never set, or expires within ten seconds: a
        /// token valid until T is replaced on any access after T minus 10 seconds.
        /// </summary>
        private bool ShouldRefreshEventsClientToken()
        {
            if (_eventClient is null)
                return false;

            if (_eventClient.BearerToken == string.Empty)
                return true;

            if (_tokenTimeout == DateTime.MinValue)
                return true;

            if ((_tokenTimeout.AddSeconds(-10) < DateTime.UtcNow))
                return true;

            return false;
        }

        /// <summary>
        /// Yields null while no gateway is registered. Creating the client resets _tokenTimeout, so
        /// the refresh check below gives the new client a token before it is returned.
        /// </summary>
        private IClient EventClientRest
        {
            get
            {
                lock (_eventClientLock)
                {
                    if (_eventClient == null)
                    {
                        var registeredServer = AbstractEventServerClient.GetGatewayServerRegistration();
                        if (registeredServer is not null && registeredServer.Addresses.Length != 0)
                        {
                            // Joined as plain strings: a registered URL ending in /api/ gives a
                            // base address ending in /api/rest/v1/.
                            var address = registeredServer.Addresses[0].URL + "rest/v1/";

                            _eventClient = new Client(address, new HttpClient());
                            _tokenTimeout = DateTime.MinValue;
                            Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Server.Instance.Logger, "EventsClient created: {Address}", address);
                        }
                    }

                    // Runs on every access, not only after creation, so a long-lived client keeps
                    // receiving fresh tokens. The caller blocks on the async refresh while holding
                    // the lock.
                    if (ShouldRefreshEventsClientToken())
                    {
                        var token = _tokenCache.RefreshToken().GetAwaiter().GetResult();
                        _tokenTimeout = token.ValidTo;
                        _eventClient.BearerToken = token.RawData;
                        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Server.Instance.Logger, "EventsClient token updated");
                    }

                    return _eventClient;
                }
            }
        }

        /// <summary>
        /// The token cache is stored without a null check; it is used only when a REST client
        /// exists and needs a token.
        /// </summary>
        public EventServerCommunicationManager(ILogger logger, ITokenCache tokenCache)
        {
            if (logger is null)
                throw new ArgumentNullException(nameof(logger));
            _tokenCache = tokenCache;
            _logger = logger;
        }

        /// <summary>
        /// Only the action client is closed; the REST client and its token are kept for reuse.
        /// </summary>
        public void Close()
        {
            if (_actionClient is not null)
            {
                _actionClient.Close();
                _actionClient = null;
            }
        }

        /// <summary>
        /// The null checks sit inside the try, so bad arguments end up logged like any other send
        /// error rather than thrown to the caller.
        /// </summary>
        public void ActionExecutionRequest(Guid actionId, string actionName, Guid[] actionTargets, TriggerEvent triggerEvent)
        {
            try
            {
                if (actionTargets is null)
                    throw new ArgumentNullException(nameof(actionTargets));
                if (triggerEvent is null)
                    throw new ArgumentNullException(nameof(triggerEvent));

                _logger.LogInformation("Sending DRARIVEL action execution request Id: {ActionId}, Name: {ActionName} sourceId: {SourceId}, targetCount: {TargetCount}", actionId, actionName, triggerEvent.SourceId, actionTargets.Count());

                var triggerEventData = new TriggerEventData();
                triggerEventData.TriggerEventName = triggerEvent.Name;
                triggerEventData.TriggerEventTime = triggerEvent.Time;
                triggerEventData.TriggerSource = triggerEvent.SourceId;
                triggerEventData.TriggerEventType = triggerEvent.EventTypeId;

                // Only a CustomData entry typed as String is forwarded as the trigger metadata;
                // other entries and other types are not sent with the action.
                if (triggerEvent.MetaData.TryGetValue("CustomData", out var dataMetadata) && dataMetadata.DataType == EventMetaData.DataTypeEnum.String)
                {
                    triggerEventData.Metadata = dataMetadata.Value;
                }

                var actionParamsData = new ActionExecutionParams
                {
                    ActionId = actionId,
                    ActionTargets = actionTargets,
                    TriggerEventData = triggerEventData
                };
                // Runs through the base class Retry with three tries in total, rebuilding a
                // faulted channel between tries before an exception reaches the catch below.
                ActionClient.ExecuteAction(actionParamsData);
            }
            catch (Exception ex)
            {
                Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Error sending DRARIVEL action Id: {ActionId}, Name: {ActionName} ex: {Exception}", actionId, actionName, ex);
            }
        }

        /// <summary>
        /// Same flow as ActionExecutionRequest, with a second target list; both target arrays must
        /// be non-null.
        /// </summary>
        public void Action2ExecutionRequest(Guid actionId, string actionName, Guid[] actionTargets, Guid[] actionTargets2, TriggerEvent triggerEvent)
        {
            try
            {
                if (actionTargets is null)
                    throw new ArgumentNullException(nameof(actionTargets));
                if (actionTargets2 is null)
                    throw new ArgumentNullException(nameof(actionTargets2));
                if (triggerEvent is null)
                    throw new ArgumentNullException(nameof(triggerEvent));

                _logger.LogInformation("Sending DRARIVEL action2 execution request Id: {ActionId}, Name: {ActionName} sourceId: {SourceId}, targetCount: {TargetCount}, target2Count: {Target2Count}", 
                    actionId, actionName, triggerEvent.SourceId, actionTargets.Count(), actionTargets2.Count());

                var triggerEventData = new TriggerEventData();
                triggerEventData.TriggerEventName = triggerEvent.Name;
                triggerEventData.TriggerEventTime = triggerEvent.Time;
                triggerEventData.TriggerSource = triggerEvent.SourceId;
                triggerEventData.TriggerEventType = triggerEvent.EventTypeId;

                if (triggerEvent.MetaData.TryGetValue("CustomData", out var dataMetadata) && dataMetadata.DataType == EventMetaData.DataTypeEnum.String)
                {
                    triggerEventData.Metadata = dataMetadata.Value;
                }

                var actionParamsData = new ActionExecutionParams
                {
                    ActionId = actionId,
                    ActionTargets = actionTargets,
                    ActionTargets2 = actionTargets2,
                    TriggerEventData = triggerEventData
                };
                ActionClient.ExecuteAction(actionParamsData);
            }
            catch (Exception ex)
            {
                Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Error sending DRARIVEL action Id: {ActionId}, Name: {ActionName} ex: {Exception}", actionId, actionName, ex);
            }
        }

        /// <summary>
        /// An empty source gives null. The External marker gives the event type id in its place,
        /// and any other id is sent as its own string.
        /// </summary>
        private static string GetTriggerEventSource(TriggerEvent e)
        {
            if (e.SourceId == Guid.Empty)
                return null;

            if (e.SourceId == SourceGuid.External)
                return e.EventTypeId.ToString();

            return e.SourceId.ToString();
        }

        /// <summary>
        /// Treats an unspecified Kind as already UTC, so ToUniversalTime leaves it unchanged: 10:00
        /// unspecified stays 10:00 UTC, while 10:00 Local at UTC+2 becomes 08:00 UTC.
        /// </summary>
        private static DateTime GetTriggerEventDateTime(TriggerEvent e)
        {
            if (e.Time.Kind == DateTimeKind.Unspecified)
                return DateTime.SpecifyKind(e.Time, DateTimeKind.Utc);
            return e.Time;
        }

        private static DateTime GetTriggerEventDateTimeUTC(TriggerEvent e)
        {
            return GetTriggerEventDateTime(e).ToUniversalTime();
        }

        /// <summary>
        /// Builds an analytics body when parsing found any reference id or any other metadata
        /// entry, and a plain event body otherwise. ToHashSet folds duplicate reference ids into
        /// one entry.
        /// </summary>
        private PostEventBody PostEventBodyFromTriggerEvent(TriggerEvent e)
        {
            var mdParsed = MetaDataParser.ParseMetadata(e.MetaData);
            if (mdParsed.ReferenceIds.Any() || (mdParsed.OtherMetadata != null && mdParsed.OtherMetadata.Any()))
            {
                // Each remaining pair gets a fresh random id, so posting the same event twice
                // produces different object ids. The result is null when parsing returned no
                // dictionary, which leaves Objects null.
                var objects = mdParsed.OtherMetadata?.Select(keyValuePair =>
                                      new AnalyticsObject { Id = Guid.NewGuid(), Name = keyValuePair.Key, Value = keyValuePair.Value });
                var references = mdParsed.ReferenceIds.Select(x => x.ToString());
                var data = new AnalyticsData { References = references.ToHashSet(), Objects = objects?.ToHashSet() };
                return new PostAnalyticsEventBody
                {
                    Type = e.EventTypeId,
                    Source = GetTriggerEventSource(e),
                    Time = GetTriggerEventDateTimeUTC(e),
                    Data = data
                };
            }

            return new PostEventBody
            {
                Type = e.EventTypeId,
                Source = GetTriggerEventSource(e),
                Time = GetTriggerEventDateTimeUTC(e),
            };
        }

        /// <summary>
        /// Posts every event not yet marked as processed by the Event Server in a single bulk call.
        /// If all of them are marked, an empty list is still posted.
        /// </summary>
        private async Task SentEventToConsumerAsync(TriggerEvent[] eventStatus)
        {
            if (eventStatus == null || eventStatus.Length == 0)
            {
                return;
            }

            if (EventClientRest is null)
            {
                //Log once a minute
                if (_lastLogEntryAboutError + TimeSpan.FromMinutes(1) < DateTime.UtcNow)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "EventServerCommunicationManager: Unable to find API Gateway");
                    _lastLogEntryAboutError = DateTime.UtcNow;
                }

                return;
            }

            try
            {
                var events = eventStatus.Where(x => !x.HasBeenProcessedByEventServer)
                    .Select(PostEventBodyFromTriggerEvent).ToList();

                // EventClientRest is read again inside the lambda, so each attempt picks up a
                // refreshed token if the old one is near expiry. The retry count is 2, with a 500
                // ms period.
                var response = await ClientWithBearerToken.WithRetryAsync(async () =>
                    await EventClientRest.Events_PostBulkAsync(events, false),
                    retryCount: 2, retryPeriodMs: 500);

                // Bulk response entries with a status of 400 or above are logged one by one; lower
                // statuses count as delivered.
                foreach (var failure in response.Array.Where(s => s.Status >= 400))
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Failed to send event (in bulk) of type {DataType} from source {DataSource}: {Status}",  failure.Data?.Type, failure.Data?.Source, failure.Status);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, whereas the single-event path logs the whole
                // exception.
                Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Error sending events with exception: {Exception}", ex.Message);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the bulk post finishes. Exceptions raised outside the
        /// async method's try reach the caller wrapped in an AggregateException.
        /// </summary>
        public void SentEventToConsumer(TriggerEvent[] eventStatus)
        {
            if (eventStatus == null || eventStatus.Length == 0)
            {
                return;
            }

            SentEventToConsumerAsync(eventStatus).Wait();
        }

        /// <summary>
        /// A null body throws before anything else. After that, API errors are logged with their
        /// status code and other exceptions are logged in full.
        /// </summary>
        public void SentEventToConsumer(PostEventBody body)
        {
            if (body is null)
                throw new ArgumentNullException(nameof(body));

            if (EventClientRest is null)
            {
                //Log once a minute
                if (_lastLogEntryAboutError + TimeSpan.FromMinutes(1) < DateTime.UtcNow)
                {
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "EventServerCommunicationManager: Unable to find event server");
                    _lastLogEntryAboutError = DateTime.UtcNow;
                }

                return;
            }

            try
            {
                var task = ClientWithBearerToken.WithRetryAsync(async () =>
                    await EventClientRest.Events_PostAsync(body, false).ConfigureAwait(false));
                // Blocks until the post and its retries finish. The inner ConfigureAwait(false)
                // lets the continuation run without the synchronization context that this blocked
                // thread may own.
                task.ConfigureAwait(false).GetAwaiter().GetResult();
            }
            catch (ApiException apiEx)
            {
                Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Failed to send event of type {Type} from source {Source}: {ExceptionStatusCode}", body.Type, body.Source, apiEx.StatusCode);
            }
            catch (Exception ex)
            {
                Microsoft.Extensions.Logging.LoggerExtensions.LogError(_logger, "Error sending event with exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Releases only the action client: it is closed, then disposed. _disposed is set even when
        /// disposing is false, so repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_actionClient is not null)
                    {
                        _actionClient.Close();
                        _actionClient.Dispose();
                        _actionClient = null;
                    }
                }
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
