namespace VideoOS.Management.Server
{
    using System;
    
    using VideoOS.Common.Integration;
    using VideoOS.Management.Common;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// This service manages a queue of <see cref="T:PluginEventInfo"/> objects waiting to be processed.
    /// It is the responsibility of the caller to place events into this queue.
    /// </summary>
    internal class SystemMonitorEventQueueService : IGeminiServerService, ISystemMonitorEventQueueService, IDisposable
    {
        /// <summary>
        /// This is the queue of events to be processed.  If it is null, then the service is not running.
        /// </summary>
        private static BulkProcessor<PluginEventInfo> _eventQueue;

        /// <summary>
        /// Get the queue of system monitor events to be processed.
        /// </summary>
        public BulkProcessor<PluginEventInfo> EventQueue
        {
            get { return _eventQueue; }
        }

        /// <summary>
        /// Start the service thread.
        /// </summary>
        /// <param name="requestContext">The system request context we'll use to process events.</param>
        public void StartService(IGeminiRequestContext requestContext)
        {
            // if (_eventQueue != null), then our service thread is already running, just return
            if (_eventQueue != null)
            {
                return;
            }

            // The queue is static, so every instance shares it. A start while it already exists is
            // a no-op.
            _eventQueue = new BulkProcessor<PluginEventInfo>(
                SystemMonitorEvent.ProcessQueuedEvents,
                FailedProcessedEvents,
                1000);
        }

        private void FailedProcessedEvents(Exception ex, PluginEventInfo[] failedEvents)
        {
            // An empty or null batch logs nothing.
            if (failedEvents != null && failedEvents.Length > 0)
            {
                GeminiTrace.Error(TraceType.General, "Failed to sent {0} system monitor event to server.", failedEvents.Length);
                // The specific message adds context; the exception itself is still traced below.
                if (ex is RecordingServerCommunicationException)
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                }
                else if (ex is ManagementServerServiceUnavailableException)
                {
                    GeminiTrace.Error(TraceType.Configuration, "Unable to connect to the Management Server service.");
                    GeminiTrace.TraceException(ex);
                }

                GeminiTrace.TraceException(ex);
            }
        }

        /// <summary>
        /// Stop the service and release the thread.
        /// </summary>
        /// <param name="requestContext">The system request context.</param>
        public void StopService(IGeminiRequestContext requestContext)
        {
            if (_eventQueue != null)
            {
                // Close runs before the field is cleared, so a later start builds a fresh queue.
                _eventQueue.Close();
                _eventQueue = null; // if the service is started again, the thread will be restarted.
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose the system monitor event queue.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">True if managed objects should be disposed, false if only unmanaged objects should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The shared static queue is disposed once; later calls see null and do nothing.
            if (disposing && _eventQueue != null)
            {
                _eventQueue.Dispose();
                _eventQueue = null;
            }
        }
        
        #endregion
    }
}
