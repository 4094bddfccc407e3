namespace VideoOS.Platform.Util.Queue
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using VideoOS.Platform.Util.Performance;

    /// <summary>
    /// Multilevel resource queue which levels about.
    /// The topmost level is level 1, and a request is first enqueued in this level.
    /// For each request enqueued, a ResourceProcessor is created for handling the request.
    /// If too many RPs are created, resulting in higher than configured
    /// throughput capacity, the requests are processed in level 2, by reusing already
    /// instantiated RPs which have finished processing their requests.
    /// Furthermore, congestion-handling can be specified in subsequent levels.
    /// The last level may configure RP's to discard packages if above samples-per-second
    /// thresholds are reached.
    /// TOutput is responsible for knowing whether or not this is the case.
    /// For how the throughput capacity is configured,
    /// see the constructor requirements of LevelConfigurationBase.
    /// ResourceProcessors are also removed after a certain configurable amount of time,
    /// with the limit being the configured TimeConstants.MaxIdleTimeMillis.
    /// When requested time is up, the ResourceProcessor is killed, resulting in a clean up
    /// of its executing thread instance.
    /// Dead locks: As long as requests are added to the queue faster than the
    /// the configured max throughput rate, the top level queue will not process requests
    /// quicker than new requests can be accepted, resulting in a dead lock, but
    /// the situation can easily be avoided. All it takes is:
    /// - Choose a proper throughput capacity
    /// - Configure any subsequent queues to contine queuing after top queue throughput
    ///   capacity has been reached, or preferably... configure subsequent queues
    ///   to discard frames after some congestion point, ensuring a lower bandwidth.
    /// </summary>
    internal class MultiLevelResourceQueue<TOutput> : IDisposable
    {
        internal readonly LimitManager _limitManager;
        private readonly LevelQueue<TOutput> _rootQueue;
        private bool _disposed;

        internal event EventHandler<MultiLevelResourceQueueErrorOccurredEventArgs<TOutput>> ErrorOccurred;

        internal delegate ResourceProcessor<TOutput> IResourceProcessorFactory(
            MultiLevelResourceQueueInput<TOutput> input);

        public int Count => _rootQueue.Count;

        public bool Inactive => !_rootQueue.HasChildren;

        private readonly object _disposedLock = new object();
        /// <summary>
        /// Argument names passed below are property paths, not parameter names, which is why the
        /// analyzer warning is suppressed.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public MultiLevelResourceQueue(IResourceProcessorFactory resourceProcessorFactory, QueueConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (configuration.LevelConfigurations == null)
            {
                throw new ArgumentNullException(nameof(configuration.LevelConfigurations));
            }

            // An empty level list is rejected: the root queue needs at least one configured level
            // below it.
            if (configuration.LevelConfigurations.Count < 1)
            {
                throw new ArgumentException("At least one level configuration must be supplied", nameof(configuration.LevelConfigurations));
            }

            if (resourceProcessorFactory == null)
            {
                throw new ArgumentNullException(nameof(resourceProcessorFactory));
            }

            // The limit manager is built first because the root queue takes it as a constructor
            // argument and shares it for limit checks.
            _limitManager = new LimitManager(configuration);
            // The root level uses a shared configuration whose limit is int.MaxValue, so every
            // request is accepted at the top and limits apply from the configured levels on.
            _rootQueue = new LevelQueue<TOutput>(this, _limitManager, resourceProcessorFactory, configuration,
                    QueueConfiguration.RootLevelConfiguration, null, true);
        }

        // The very entrance point from the feeder of input:
        public void Enqueue(MultiLevelResourceQueueInput<TOutput> input)
        {
            _rootQueue.Enqueue(input);
        }

        /// <summary>
        /// Discard all requests currently waiting in the queue.
        /// </summary>
        public void Clear()
        {
            _rootQueue.Clear();
        }

        #region IDisposable impl
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The unlocked check lets repeat calls return cheaply; the check under the lock
            // ensures only one caller proceeds to dispose.
            if (_disposed || !disposing)
            {
                return;
            }

            lock (_disposedLock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
            }

            // The root queue is disposed before the limit manager it was handed, so the queue
            // never outlives the manager it relies on.
            _rootQueue.Dispose();
            _limitManager.Dispose();
        }

        #endregion

        internal void NotifyError(MultiLevelResourceQueueInput<TOutput> input, string errorMessage, Exception exception)
        {
            // Raised on the calling thread with no handler isolation; an exception thrown by a
            // subscriber propagates back to the caller.
            ErrorOccurred?.Invoke(this, new MultiLevelResourceQueueErrorOccurredEventArgs<TOutput>(input, errorMessage, exception));
        }

        #region Diagnostics

        /// <summary>
        /// Each access builds a new snapshot; the values do not update afterwards.
        /// </summary>
        public IMultiLevelResourceQueueDiagnostics Diagnostics => new MultiLevelResourceQueueDiagnostics(this);

        private class MultiLevelResourceQueueDiagnostics : IMultiLevelResourceQueueDiagnostics
        {
            public int MaxConcurrentRequests { get; }
            public int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }
            public int ConcurrentRequests { get; }
            public int ActiveResourceProcessors { get; }
            public int IdleResourceProcessors { get; }
            public int ResourceProcessors { get; }
            public int RequestsInQueue { get; }

            public MultiLevelResourceQueueDiagnostics(MultiLevelResourceQueue<TOutput> queue)
            {
                MaxConcurrentRequests = queue._limitManager.Configuration.MaxConcurrentRequests;
                MaxIdleTimeMillisBeforeResourceProcessorCleanup = queue._limitManager.Configuration.MaxIdleTimeMillisBeforeResourceProcessorCleanup;
                ConcurrentRequests = queue._limitManager.ConcurrentRequests;

                // Read once so the active, idle and total counts below all come from the same
                // list.
                var resourceProcessors = queue.ResourceProcessors;
                ActiveResourceProcessors = resourceProcessors.Count(p => !p.Idle);
                // Idle is derived as total minus active, so the two always add up to the total
                // within one snapshot.
                IdleResourceProcessors = resourceProcessors.Count - ActiveResourceProcessors;
                ResourceProcessors = resourceProcessors.Count;
                RequestsInQueue = queue.Count;
            }

        }

        /// <summary>
        /// <see cref="List{T}"/> to avoid exceptions from modification of the collection.
        /// </summary>
        public List<ResourceProcessor<TOutput>> ResourceProcessors
        {
            get { return _rootQueue.ResourceProcessors; }
        }
        #endregion
    }
}
