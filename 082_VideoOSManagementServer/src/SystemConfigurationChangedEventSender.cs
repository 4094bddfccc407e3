/*
 * Batches system-configuration-changed events and posts them to the events REST API. Send appends
 * each change to a locked list and immediately calls the registered handlers. A background task
 * started in the constructor drains the list once a second, builds a free-form event body for each
 * entry, and sends the batch. A failed batch is put back at the front of the list, so the next
 * pass retries it ahead of newer entries. Dispose cancels that loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Common.Integration.Definition;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.Management.Server.ApplicationServices;
using VideoOS.Management.Server.DRARIVEL.Communication.Client;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;

namespace VideoOS.Management.Server
{
    internal class SystemConfigurationChangedEventSender : IDisposable
    {
        private readonly EventsRestApiCommunicationManager _eventsRestApiCommunicationManager;
        /// <summary>
        /// Shared by Send and the background loop; every access happens under _lockObject.
        /// </summary>
        private readonly List<SystemConfigurationChangedEventData> _requestsQueue;
        private readonly object _lockObject = new object();
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Each handler receives the REST resource string, the name and the original EventAction.
        /// Handlers are called synchronously on the thread that calls Send, while this list's lock
        /// is held, so RegisterHandler waits for a notification that is in progress.
        /// </summary>
        private readonly List<Action<string, string, EventAction>> _configurationChangedHandlers = new List<Action<string, string, EventAction>>();

        internal SystemConfigurationChangedEventSender()
        {
            CancellationToken cancellationToken = _cancellationTokenSource.Token;
            _eventsRestApiCommunicationManager = new EventsRestApiCommunicationManager();
            _requestsQueue = new List<SystemConfigurationChangedEventData>();

            // Background loop that flushes the queue once a second until disposed; the result is
            // discarded, and a failed pass in DequeueAndSend puts its events back for the next pass.
            _ = System.Threading.Tasks.Task.Run(async () =>
            {
                // After Dispose cancels the token, Task.Delay throws TaskCanceledException, which
                // ends the task; the task itself is discarded, so nothing observes that exception.
                while (!cancellationToken.IsCancellationRequested)
                {
                    DequeueAndSend();
                    await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
                }
            }, cancellationToken);
        }

        private void DequeueAndSend()
        {
            IEnumerable<SystemConfigurationChangedEventData> requestsQueue;
            lock (_lockObject)
            {
                // The snapshot and clear happen under the lock, so Send can keep adding entries
                // while the network call runs outside it.
                requestsQueue = _requestsQueue.ToList();
                _requestsQueue.Clear();
            }

            // When nothing is queued, no system context is created.
            if (!requestsQueue.Any())
            {
                return;
            }

            try
            {
                using (GeminiRequestContext requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                {
                    // Every body is built on its own task. Reading Result later blocks until that
                    // body is ready, and a failure surfaces as an AggregateException that the
                    // catch below handles.
                    List<Task<PostEventBody>> requestsInternalQueue = requestsQueue.Select(async x => await CreatePostFreeFormEventBodyAsync(requestContext, x)).ToList();

                    _eventsRestApiCommunicationManager.SentEventsToConsumer(requestsInternalQueue.Select(x => x.Result));
                }
            }
            catch (Exception)
            {
                lock (_lockObject)
                {
                    // Putting the batch at index 0 keeps it ahead of entries queued meanwhile and
                    // keeps their order. The batch is retried on every later pass until a send
                    // succeeds.
                    _requestsQueue.InsertRange(0, requestsQueue);
                }
            }
        }

        /// <summary>
        /// Source is the home site id. Time is set when the body is built, not when Send was
        /// called.
        /// </summary>
        private static async Task<PostEventBody> CreatePostFreeFormEventBodyAsync(IGeminiRequestContext requestContext, SystemConfigurationChangedEventData systemConfigurationChangedEventData)
        {
            return await System.Threading.Tasks.Task.Factory.StartNew<PostEventBody>(() =>
            {
                PostFreeFormEventBody postEventBody = new PostFreeFormEventBody
                {
                    Source = GeminiApplicationCore.SiteManager.HomeSiteId.ToString(),
                    Data = new SystemConfigurationChangedEventData
                    {
                        Action = GetActionName(systemConfigurationChangedEventData.Action), // change actions from BuiltIn to 'created, updated, deleted'
                        RelatedItem = systemConfigurationChangedEventData.RelatedItem
                    },
                    Type = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.SystemConfigurationChanged,
                    Time = DateTimeOffset.UtcNow
                };
                return postEventBody;
            });
        }

        /// <summary>
        /// Send stores Added as "Created", so both "Added" and "Created" map to "created", and
        /// "Deleted" maps to "deleted". Any other action string falls through to "updated".
        /// </summary>
        private static string GetActionName(string vmsActionName)
        {
            if (vmsActionName == EventAction.Added.ToString() || vmsActionName == "Created")
            {
                return "created";
            }

            if (vmsActionName == EventAction.Deleted.ToString())
            {
                return "deleted";
            }

            return "updated";
        }

        /// <summary>
        /// This overload includes the parent item in the REST resource. Both public overloads
        /// reduce to a resource string and queue it through the private Send.
        /// </summary>
        internal void Send(Guid objectId, string name, string itemType, Guid parentId, string parentItemType, EventAction action)
        {
            string restResource = new SendEventRestResource(objectId, itemType, parentId, parentItemType).ToString();
            Send(restResource, name, action);
        }

        internal void Send(Guid objectId, string name, string itemType, EventAction action)
        {
            string restResource = new SendEventRestResource(objectId, itemType).ToString();
            Send(restResource, name, action);
        }

        private void Send(string restResource, string name, EventAction action)
        {
            lock (_lockObject)
            {
                // Other actions keep their ToString name, which GetActionName normalises when the
                // body is built.
                _requestsQueue.Add(new SystemConfigurationChangedEventData
                {
                    Action = action == EventAction.Added ? "Created" : action.ToString(),
                    RelatedItem = new SystemConfigurationChangedEventDataRelatedItem
                    {
                        RelatedItemRestResource = restResource,
                        Name = name
                    }
                });
            }

            // Handlers run after _lockObject is released. An exception from a handler reaches the
            // caller of Send, but the event is already queued by then.
            if (_configurationChangedHandlers != null)
            {
                lock (_configurationChangedHandlers)
                {
                    foreach (Action<string, string, EventAction> configurationChangedHandler in _configurationChangedHandlers)
                    {
                        configurationChangedHandler.Invoke(restResource, name, action);
                    }
                }
            }
        }

        public void RegisterHandler(Action<string, string, EventAction> handler)
        {
            lock (_configurationChangedHandlers)
            {
                _configurationChangedHandlers.Add(handler);
            }
        }

        /// <summary>
        /// Only stops the background loop; entries still in the list are not sent.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
        }
    }
}
