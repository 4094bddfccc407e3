using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Cache;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// A cache for storing alarm action items to be executed last in the handling chain.
    /// </summary>
    public sealed class AlarmCache : Cache<IAlarmActionItem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmCache"/> class. 
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="alarmQueueSize">The performance counter for queue size</param>
        public AlarmCache(ILogger logger, IPerformanceCounter alarmQueueSize) : base(alarmQueueSize, logger) { }

        /// <summary>
        /// Overrideable method to determine the name of the specific cache instance.
        /// </summary>
        protected override string CacheName => "Alarm cache";

        /// <summary>
        /// Overrideable method to determine the name of an item on the cache.
        /// </summary>
        protected override string CacheItemName => "Alarm";        
        /// <summary>
        /// Execute alarm item from cache.
        /// </summary>
        /// <param name="items">The items.</param>
        protected override void Write(IEnumerable<IAlarmActionItem> items)
        {
            // Only the first item is executed, which matches a Dequeue that returns batches of
            // exactly one item. First throws when the sequence is empty, and a null sequence is
            // silently ignored.
            items?.First().Execute();
        }

        /// <summary>
        /// Dequeue the first item in the queue.
        /// </summary>
        /// <param name="cache">Cache to dequeue from</param>
        /// <returns>A batch of items from the queue. If the queue is empty then the method should return an empty array, not null.</returns>
        protected override IAlarmActionItem[] Dequeue(CacheQueue<IAlarmActionItem> cache)
        {
            if (cache == null)
            {
                throw new System.ArgumentNullException(nameof(cache));
            }
            // Exactly one item is taken on each call, so alarm actions run one at a time and in
            // queue order.
            return new IAlarmActionItem[] { cache.Dequeue() };
        }
    }
}
