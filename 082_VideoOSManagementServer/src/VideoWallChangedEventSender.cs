/*
 * Batches video wall change notifications and forwards them to the event server as free-form
 * events through its REST API client. Send only queues a record under a lock. A background loop
 * started in the constructor wakes about once a second, takes the whole queue as a snapshot,
 * builds one event body per record and hands the batch to the communication manager. Dispose
 * cancels the loop, after which nothing more is taken from the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.Management.Server.DRARIVEL.Communication.Client;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;

namespace VideoOS.Management.Server
{
    internal class VideoWallChangedEventSender : IDisposable
    {
        private readonly EventsRestApiCommunicationManager _eventsRestApiCommunicationManager;

        /// <summary>
        /// Guards _requestsQueue, which Send fills from callers' threads while the background loop
        /// drains it.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly List<VideoWallChangedEventData> _requestsQueue;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        internal VideoWallChangedEventSender()
        {
            var cancellationToken = _cancellationTokenSource.Token;
            _eventsRestApiCommunicationManager = new EventsRestApiCommunicationManager();
            _requestsQueue = new List<VideoWallChangedEventData>();
 
            // The loop ends when Dispose cancels the token; System.Threading.Tasks.Task.Delay then throws a cancellation
            // exception inside the task, which nothing observes.
            System.Threading.Tasks.Task.Run(
                async () =>
                    {
                        while (!cancellationToken.IsCancellationRequested)
                        {
                            try
                            {
                                DequeueAndSend();
                            }
                            catch (Exception)
                            {
                                // A failed cycle must not stop later cycles.
                            }
                            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
                        }
                    }, cancellationToken);
        }

        /// <summary>
        /// Copying and clearing under the lock keeps Send's wait short, and each queued record is
        /// taken by exactly one cycle; records added afterwards wait for the next cycle. A failure
        /// later in the cycle loses that snapshot, because it has already left the queue.
        /// </summary>
        private void DequeueAndSend()
        {
            IEnumerable<VideoWallChangedEventData> requests;
            lock (_lockObject)
            {
                requests = _requestsQueue.ToList();
                _requestsQueue.Clear();
            }

            if (!requests.Any()) return;

            // One system request context serves the whole batch. The blocking Result calls inside
            // the using block make sure every event body is finished before the context is
            // disposed.
            using (var requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
            {
                var eventsToSend = requests
                    .Select(async x => await CreatePostFreeFormEventBodyAsync(requestContext, x))
                    .ToList();

                // Reading Result blocks until each body is built, and rethrows a build failure as
                // AggregateException, which the loop's catch absorbs.
                _eventsRestApiCommunicationManager.SentEventsToConsumer(eventsToSend.Select(x => x.Result));
            }
        }

        /// <summary>
        /// Builds the body on a thread-pool task. Added maps to "created", Deleted to "deleted" and
        /// any other action to "updated". Smart walls get a user-defined folder type and everything
        /// else none. View item details are fetched only for views; other kinds get an empty list.
        /// Time is the moment the body is built, not the moment Send ran.
        /// </summary>
        private static async Task<PostEventBody> CreatePostFreeFormEventBodyAsync(
            IGeminiRequestContext requestContext,
            VideoWallChangedEventData videoWallChangedEventData)
        {
            return await System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                return new PostFreeFormEventBody
                {
                    Source = GeminiApplicationCore.SiteManager.HomeSiteId.ToString(),
                    Type = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.SmartWallChanged,
                    Data = new SmartWallEventChangedData
                    {
                        Action = videoWallChangedEventData.Action == EventAction.Added ? "created" : videoWallChangedEventData.Action == EventAction.Deleted ? "deleted" : "updated",
                        RelatedItem = new SmartWallChangedEventDataRelatedItem
                        {
                            Id = videoWallChangedEventData.ObjectId,
                            ParentId = videoWallChangedEventData.ObjectParentId,
                            Kind = videoWallChangedEventData.ObjectType,
                            FolderType = videoWallChangedEventData.ObjectType == Kind.SmartWall ? FolderType.UserDefined : FolderType.No,
                            ViewItemInformation =
                                videoWallChangedEventData.ObjectType == Kind.View
                                    ? ViewItemsInformationProvider.GetViewItemsInformation(requestContext, videoWallChangedEventData.ObjectId)
                                    : Enumerable.Empty<VideoOS.Platform.Messaging.ViewItemInformation>()
                        }
                    },
                    Time = DateTimeOffset.UtcNow
                };
            });
        }

        /// <summary>
        /// Only enqueues the record. Duplicates are not merged, so each one goes out as its own
        /// event.
        /// </summary>
        internal void Send(Guid objectId, Guid objectParentId, Guid objectType, EventAction action)
        {
            lock (_lockObject)
            {
                _requestsQueue.Add(new VideoWallChangedEventData
                {
                    Action = action,
                    ObjectId = objectId,
                    ObjectParentId = objectParentId,
                    ObjectType = objectType
                });
            }
        }

        /// <summary>
        /// Cancelling ends the loop after its current wait; a cycle already running still finishes.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
        }

        private class VideoWallChangedEventData
        {
            public Guid ObjectId { get; set; }
            public Guid ObjectParentId { get; set; }
            public Guid ObjectType { get; set; }
            public EventAction Action { get; set; }
        }
    }
}
