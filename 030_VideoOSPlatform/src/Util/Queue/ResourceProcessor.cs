using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Util.Queue.Limits;

namespace VideoOS.Platform.Util.Queue
{
    /// <summary>
    /// This class is the context class in the Command pattern.
    /// Command pattern: http://en.wikipedia.org/wiki/Command_pattern
    /// </summary>
    internal abstract class ResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput> : IResourceProcessor<TGroupIdentifier, TResourceIdentifier, TOutput>, IDisposable
    {
        // Start processing when first item arrives - keep processing queue items keyed to resource until either something forces the processing to be stopped or the internal queue is empty


        #region instance variables

        /// <summary>
        /// Lock for setting the varibles <see cref="_requireInitialization"/>, <see cref="Idle"/>, <see cref="_shutdownRequested"/> and <see cref="_restartRequested"/>. And to wait on the restart.
        /// To avoid dead lock between these varibles should always be set an read within the lock block.
        /// </summary>
        private readonly object _idleMonitorLock = new object();

        private readonly LimitManager _limitManager;

        /// <summary>
        /// The event that is fired when an item has been processed.
        /// </summary>
        public event EventHandler Done;

        /// <summary>
        /// The event that is fired when the resource processor is shutdown.
        /// </summary>
        public event EventHandler ShutdownComplete;

        private readonly AutoResetEvent _shutdownEvent = new AutoResetEvent(false);
        private bool _shutdown;
        private bool _shutdownRequested;

        /// <summary>
        /// A value indicating if the shutdown has been requested.
        /// </summary>
        public bool ShuttingDown
        {
            get { return _shutdownRequested; }
        }

        private bool _requireInitialization = true;
        private bool _restartRequested;

        private bool _started;

        private readonly AutoResetEvent _restartMonitor = new AutoResetEvent(false);

        /// <summary>
        /// The item to process. This object can be replaced when new items arrives to this resource processor. If <see cref="ProcessRequest"/> is processing, the old object will be used to finish the process.
        /// </summary>
        public IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> ActiveInput { get; private set; }

        /// <summary>
        /// The identifier that the resource processor is working on. No two resource processsor can be handeling the samme identity.
        /// </summary>
        public TResourceIdentifier Identifier
        {
            get
            {
                return ActiveInput.Input.ResourceIdentifier;
            }
        }

        /// <summary>
        /// A value indicating if this resource processor is idle; not working on any item.
        /// </summary>
        public bool Idle { get; private set; }

        private readonly object _disposedLock = new object();
        private bool _disposed;

        #endregion

        #region constructors and finalizer

        /// <summary>
        /// When a resource processor is created the first item is provided.
        /// </summary>
        /// <param name="queueItem">The queue item to process.</param>
        /// <param name="limitManager">The limit manager to keep track of limited resources.</param>
        protected ResourceProcessor(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> queueItem, LimitManager limitManager)
        {
            ActiveInput = queueItem;
            _limitManager = limitManager;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Runs on its own long-running task until a shutdown is requested. Each pass processes the
        /// current input, marks the processor idle, then waits up to the configured idle time for a
        /// restart. If it is still idle after the wait, it ends itself.
        /// </summary>
        private void ProcessRequest()
        {
            try
            {
                while (!_shutdownRequested)
                {
                    // Cleared at the top of each pass so Restart can queue the next item once this
                    // pass goes idle again.
                    _restartRequested = false;

                    try
                    {
                        if (!ActiveInput.Canceled)
                        {
                            var inititalized = true;
                            if (_requireInitialization)
                            {
                                // A failed initialization is retried on the next pass, because
                                // _requireInitialization stays true.
                                inititalized = SafeInitialize();
                                if (inititalized)
                                {
                                    _requireInitialization = false;
                                }
                            }

                            if (inititalized)
                            {
                                // A failed or throwing process forces reinitialization before the
                                // next item. A canceled item counts as success here, so it does
                                // not force a reset.
                                _requireInitialization = !SafeProcessQueueItem(!ActiveInput.Canceled);
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when processing throws. It clears the finished input and sets
                        // Idle before Done fires, so handlers already see the processor as
                        // restartable.
                        ActiveInput.Input = null;
                        lock (_idleMonitorLock)
                        {
                            Idle = true;
                        }
                        OnDone();
                    }

                    bool signalShutdown;
                    lock (_idleMonitorLock)
                    {
                        // When a shutdown was already requested there is no wait, and the loop
                        // exits straight away.
                        signalShutdown = !_shutdownRequested;
                    }
                    if (signalShutdown)
                    {
                        // Restart and Shutdown both set this event, which cuts the wait short. A
                        // timeout with no restart leaves Idle true, and that ends the loop.
                        _restartMonitor.WaitOne(_limitManager.ConfiguredLimits.MaxIdleTimeMillisBeforeResourceProcessorCleanup);
                        lock (_idleMonitorLock)
                        {
                            // Restart sets Idle to false under the same lock, so a restart that
                            // lands during the timeout keeps the processor alive.
                            if (Idle)
                            {
                                _shutdownRequested = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Close always runs exactly once, however the loop ended, including after an
                // exception.
                SafeClose();
                _shutdown = true;
                // ShutdownComplete is raised on another task, so handlers that dispose or replace
                // this processor cannot block or re-enter the loop's thread.
                Task.Factory.StartNew(() =>
                {
                    var done = ShutdownComplete;
                    if (done != null)
                    {
                        done(this, EventArgs.Empty);
                    }
                });
                // Releases Dispose, which waits on this event after forcing a shutdown.
                _shutdownEvent.Set();
            }
        }

        /// <summary>
        /// Called when an item has been completely processed.
        /// The <see cref="Done"/> event is fired - override to perform additional work on this event.
        /// </summary>
        protected virtual void OnDone()
        {
            var done = Done;
            if (done != null)
            {
                done(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Exceptions from Initialize are swallowed and reported as a false return, so the worker
        /// loop keeps running.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Resource processor should not die because of external error")]
        [HandleProcessCorruptedStateExceptions]
        private bool SafeInitialize()
        {
            try
            {
                return Initialize();
            }
            catch
            {
                // Do nothing
            }
            return false;
        }

        /// <summary>
        /// With processItem false, nothing is processed and the result still counts as success, so
        /// no reinitialization follows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Resource processor should not die because of external error")]
        [HandleProcessCorruptedStateExceptions]
        private bool SafeProcessQueueItem(bool processItem)
        {
            try
            {
                if (processItem)
                {
                    return ProcessQueueItem();
                }
                return true;
            }
            catch
            {
                // Do nothing
            }
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Resource processor should not die because of external error")]
        [HandleProcessCorruptedStateExceptions]
        private void SafeClose()
        {
            try
            {
                Close();
            }
            catch
            {
                // Do nothing
            }
        }

        // May be called multiple times to reinitialize 
        protected virtual bool Initialize()
        {
            return true;
        }

        // Called after initialize (or restart) and before close
        protected virtual bool ProcessQueueItem()
        {
            return true;
        }



        protected virtual void Close()
        {
        }

        #endregion

        /// <summary>
        /// Starts the internal looping method to process the items from the input queue.
        /// </summary>
        public void Start()
        {
            // This first check runs without the lock and is repeated inside it, so Start takes
            // effect once even when called concurrently.
            if (_started)
            {
                return;
            }
            lock (_idleMonitorLock)
            {
                if (_started)
                {
                    return;
                }
                _started = true;
                // Idle is set to false before the loop starts, so neither Restart nor a non-forced
                // Shutdown can act before the first item is processed.
                Idle = false;
            }
            // Do not block for admin purposes, start on a different thread
            Task.Factory.StartNew(ProcessRequest, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Restarts the processing of the specified queue item, if this resource processor is not shutting down, or is getting shut down.
        /// </summary>
        /// <param name="otherQueueItem">The queue item to process.</param>
        /// <param name="resetRequired">True if initialization of the resource eventhough this resource processor has been handling this queue item earlier.</param>
        /// <returns>True if the resource processor is restarted. False if the restart could not be provided, because this resource processor is shutting down, or is getting shut down.</returns>
        public bool Restart(IGroupedQueueItem<TGroupIdentifier, TResourceIdentifier, TOutput> otherQueueItem, bool resetRequired)
        {
            // This check runs without the lock and is repeated inside it. A restart is accepted
            // only while the loop is idle and waiting.
            if (!_started || _restartRequested || _shutdownRequested || _shutdown)
                return false;
            lock (_idleMonitorLock)
            {
                if (!Idle || !_started || _restartRequested || _shutdownRequested || _shutdown) // we are not idle - we therefore cannot restart - new items can still be put into the queue
                    return false;
                ActiveInput = otherQueueItem;
                // The OR keeps a pending reinitialization even when the caller passes false.
                _requireInitialization |= resetRequired;
                _restartRequested = true;
                Idle = false;
            }
            // Wakes the idle wait in ProcessRequest so the new input is processed at once.
            _restartMonitor.Set();
            return true;
        }

        /// <summary>
        /// Request the resource processor to shutdown. 
        /// If the resource processor has already been shut downed or is in the process of shutting down, this method does nothing, but return;
        /// </summary>
        /// <param name="forceShutdown">True if the thread should always terminate no matter if the queue is empty.</param>
        /// <returns>True if the resource processor is shutting down. False if it is already shutting down.</returns>
        public bool Shutdown(bool forceShutdown)
        {
            if (_shutdown)
            {
                return false;
            }

            // A forced shutdown goes ahead even if a shutdown is already requested, so it can
            // still wake the idle wait.
            if (!forceShutdown && _shutdownRequested)
            {
                return false;
            }
            lock (_idleMonitorLock)
            {
                if (_shutdown)
                {
                    return false;
                }

                if (!forceShutdown)
                {
                    // A non-forced shutdown only applies to an idle processor. A busy one stops by
                    // itself after its idle timeout.
                    if (!Idle || _shutdownRequested)
                    {
                        return false;
                    }
                }
                _shutdownRequested = true;
                // Wakes the idle wait so the loop sees the request without sitting out the full
                // timeout.
                _restartMonitor.Set();
            }
            return true;
        }

        #region disposal of resources
        /// <summary>
        /// Dispoase one time usage resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performes the dispoase operation. Override to dispose reasources not covered by this implementation.
        /// </summary>
        /// <param name="disposing">True if this is a disposal, and not a finalization.</param>
        protected virtual void Dispose(bool disposing)
        {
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
            // Blocks until the loop has run Close, so the events are not disposed while the loop
            // still uses them.
            if (_started)
            {
                Shutdown(true);
                _shutdownEvent.WaitOne();
            }

            _restartMonitor.Dispose();
            _shutdownEvent.Dispose();

            // Will be garbage collected
            ActiveInput = null;
        }
        #endregion
    }
}
