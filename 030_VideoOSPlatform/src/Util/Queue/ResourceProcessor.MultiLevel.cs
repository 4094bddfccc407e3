namespace VideoOS.Platform.Util.Queue
{
    using System;

    /// <summary>
    /// Processes the requests of one node of a <see cref="MultiLevelResourceQueue{TOutput}"/>, one at
    /// a time. A processor is kept between requests, so state set up by <see cref="Initialize"/>
    /// (e.g. a connection) is reused until <see cref="ShouldReinitialize"/> asks for a new one or a
    /// request fails.
    /// </summary>
    internal abstract class ResourceProcessor<TOutput> : IDisposable
    {
        private bool _initialized;

        /// <summary>
        /// True while no request is being processed.
        /// </summary>
        public bool Idle { get; private set; } = true;

        /// <summary>
        /// When the processor last finished a request (UTC).
        /// </summary>
        internal DateTime IdleSinceUtc { get; private set; } = DateTime.UtcNow;

        protected abstract bool ShouldReinitialize(MultiLevelResourceQueueInput<TOutput> input);

        protected abstract void Initialize(MultiLevelResourceQueueInput<TOutput> input);

        protected abstract void ProcessItem(MultiLevelResourceQueueInput<TOutput> input);

        internal void MarkBusy()
        {
            Idle = false;
        }

        /// <summary>
        /// Processes one request on the calling thread. An exception leaves the processor to be
        /// initialized again before the next request, and is passed on.
        /// </summary>
        internal void Process(MultiLevelResourceQueueInput<TOutput> input)
        {
            try
            {
                if (!_initialized || ShouldReinitialize(input))
                {
                    _initialized = false;
                    Initialize(input);
                    _initialized = true;
                }
                ProcessItem(input);
            }
            catch
            {
                _initialized = false;
                throw;
            }
            finally
            {
                IdleSinceUtc = DateTime.UtcNow;
                Idle = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
