/*
 * Holds the queue limits: how many group queues, processors per group queue and requests may run
 * at once, and the idle times in milliseconds before cleanup. Each value is set once in the
 * constructor.
 */
namespace VideoOS.Platform.Util.Queue.Limits
{
    internal class ConfiguredLimits
    {
        internal virtual int MaxConcurrentGroupQueues { get; }

        internal virtual int MaxConcurrentProcessorsInGroupQueue { get; }

        internal virtual int MaxConcurrentRequests { get; }

        /// <summary>
        /// ResourceProcessor waits this long for a restart while idle, then requests its own
        /// shutdown.
        /// </summary>
        internal virtual int MaxIdleTimeMillisBeforeResourceProcessorCleanup { get; }
        internal virtual int MaxIdleTimeMillisBeforeGroupQueueCleanup { get; }

        /// <summary>
        /// The two idle-time arguments come in the opposite order to the properties, so swapping
        /// them silently mixes up the timeouts.
        /// </summary>
        public ConfiguredLimits(int maxConcurrentGroupQueues, int maxConcurrentProcessorsInGroupQueue, int maxConcurrentRequests, int maxIdleTimeMillisBeforeGroupQueueCleanup, int maxIdleTimeMillisBeforeResourceProcessorCleanup)
        {
            MaxConcurrentGroupQueues = maxConcurrentGroupQueues;
            MaxConcurrentProcessorsInGroupQueue = maxConcurrentProcessorsInGroupQueue;
            MaxConcurrentRequests = maxConcurrentRequests;
            MaxIdleTimeMillisBeforeGroupQueueCleanup = maxIdleTimeMillisBeforeGroupQueueCleanup;
            MaxIdleTimeMillisBeforeResourceProcessorCleanup = maxIdleTimeMillisBeforeResourceProcessorCleanup;
        }
    }
}
