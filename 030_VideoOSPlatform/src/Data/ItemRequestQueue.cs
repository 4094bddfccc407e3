/*
 * Throttles work tied to camera, microphone, speaker or metadata items through a multi-level
 * resource queue. Requests are grouped first by site, then by recording server, and limited per
 * server, with a cap on the total in parallel. Enqueue wraps the caller's action in an unstarted
 * Task. The queued input's output action runs that task synchronously once the queue reaches it.
 * Cancelling the token marks the input canceled, so both the processor and the output action skip
 * it. Dispose releases the queue at most once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Util.Queue;

namespace VideoOS.Platform.Data
{
    public sealed class ItemRequestQueue : IDisposable
    {
        //Keeps track on the queue structure of Execute requests
        private readonly MultiLevelResourceQueue<bool> _queue;
        private bool _disposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="totalRequestsInParallel">Maximum number of total Execute requests which can run in parallel.</param>
        /// <param name="sitesInParallel">Maximum number of sites in parallel in first level of queue.</param>
        /// <param name="serversPerSiteInParallel">Maximum number of servers per site in parallel in second level of queue.</param>
        /// <param name="requestsPerServerInParallel">Maximum number of requests per (recording) server in parallel in last level of queue.</param>
        public ItemRequestQueue(int totalRequestsInParallel, int sitesInParallel, int serversPerSiteInParallel, int requestsPerServerInParallel)
        {
            LevelConfiguration siteLevel = new LevelConfiguration(sitesInParallel);
            LevelConfiguration serverLevel = new LevelConfiguration(serversPerSiteInParallel);
            // The key function maps an item to its grouping key for a given level. It returns a
            // site key for siteLevel, a server id for serverLevel, and null for any other level.
            QueueConfiguration queueConfiguration = new QueueConfiguration(totalRequestsInParallel, requestsPerServerInParallel, int.MaxValue,
                (levelConfiguration, o) =>
                {
                    Item recordingServerItem = (Item)o;
                    if (levelConfiguration == siteLevel)
                    {
                        FQID fqid = recordingServerItem.FQID;
                        // Every item on a BLK-typed server shares the single site key "BLK"
                        // without walking parents.
                        if (fqid.ServerId.ServerType == "BLK")
                            return "BLK";
                        // Otherwise climb the FQID parent chain to the XPCO-typed entry and use
                        // its ObjectId. For example, a camera under a recording server under an
                        // XPCO entry groups with every other item under that same entry.
                        while (fqid.ServerId.ServerType != "XPCO")
                        {
                            fqid = fqid.GetParent();
                        }

                        return fqid.ObjectId;
                    }

                    if (levelConfiguration == serverLevel)
                    {
                        // Items are grouped by their own server id, so each recording server gets
                        // its own slot limit.
                        return recordingServerItem.FQID.ServerId.Id;
                    }

                    return null;
                }
                );

            // Site is added before server, matching the first and second levels the constructor
            // parameters describe.
            queueConfiguration.LevelConfigurations.Add(siteLevel);
            queueConfiguration.LevelConfigurations.Add(serverLevel);
            _queue = new MultiLevelResourceQueue<bool>(CreateResourceProcessor, queueConfiguration);

            _queue.ErrorOccurred += (sender, args) =>
            {
                EnvironmentManager.Instance.Log(true, GetType().Name + "-MultiLevelResourceQueue-ErrorOccurred", "MultiLevelResourceQueue signaled ErrorOccurred: {0}", new object[] { args.ErrorMessage });
            };
        }

        public Task Enqueue(Item item, Action action, CancellationToken cancellationToken)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Only these four kinds are accepted; any other kind throws before anything is queued.
            if (item.FQID.Kind != Kind.Camera && item.FQID.Kind != Kind.Microphone && item.FQID.Kind != Kind.Speaker && item.FQID.Kind != Kind.Metadata)
            {
                throw new ArgumentException("Item kind must be of type Camera, Microphone, Speaker or Metadata/>", "item");
            }
            
            // The task is created but not started; only the queue's output action runs it.
            Task mainTask = new Task(action, cancellationToken);

            // Declared before the lambda so the closure can read Canceled on the input assigned
            // below.
            MultiLevelResourceQueueInput<bool> input = null;

            Action<bool> outputAction = data =>
                {
                    if (!input.Canceled)
                    {
                        try
                        {
                            mainTask.RunSynchronously();
                        }
                        catch (InvalidOperationException)
                        {
                            // RunSynchronously throws InvalidOperationException when the token
                            // already canceled the task. Only that case is swallowed; any other
                            // InvalidOperationException is rethrown.
                            if (!mainTask.IsCanceled)
                                throw;
                        }
                    }
                };

            input = new MultiLevelResourceQueueInput<bool>(item, outputAction);
            // An already-requested or later cancellation both set Canceled, so a queued input
            // whose token fires is skipped when reached.
            if (cancellationToken != CancellationToken.None)
            {
                cancellationToken.Register(() =>
                {
                    input.Canceled = true;
                });
                if (cancellationToken.IsCancellationRequested)
                    input.Canceled = true;
            }

            // A canceled input is still queued but skipped when its turn comes; its returned
            // task never runs and completes as canceled through the token.
            _queue.Enqueue(input);

            // The returned task stays pending until the queue reaches the input.
            return mainTask;
        }

        #region IDisposable
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _queue.Dispose();
        }
        #endregion

        /// <summary>
        /// Each input gets a new, stateless processor; the input argument is not used.
        /// </summary>
        private static ResourceProcessor<bool> CreateResourceProcessor(MultiLevelResourceQueueInput<bool> input)
        {
            return new QueueResourceProcessor();
        }

        private class QueueResourceProcessor : ResourceProcessor<bool>
        {
            /// <summary>
            /// Returning false means a processor is never reinitialized, and Initialize does
            /// nothing.
            /// </summary>
            protected override bool ShouldReinitialize(MultiLevelResourceQueueInput<bool> input)
            {
                return false;
            }

            protected override void Initialize(MultiLevelResourceQueueInput<bool> input)
            {
            }
            protected override void ProcessItem(MultiLevelResourceQueueInput<bool> input)
            {
                if (input == null)
                {
                    throw new ArgumentNullException("input");
                }
                if (input.Canceled)
                    return;
                // The bool passed is ignored by the output action, which runs the caller's task
                // synchronously.
                input.OutputAction.Invoke(false);
            }
        }
    }
}
