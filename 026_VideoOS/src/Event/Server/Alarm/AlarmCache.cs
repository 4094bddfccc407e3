/*
 * Queues alarm action items and writes them one at a time: Dequeue hands back a single-item array,
 * and Write runs Execute on only the first item it receives, so each write step executes one
 * queued action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Alarm.AlarmActionItems;
using VideoOS.Event.Server.Diagnostics;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Cached queue of Alarm writes to DB
    /// </summary>
    public class AlarmCache : Cache<IAlarmActionItem>
    {
        public AlarmCache() : base(PerformanceCounters.AlarmQueueSize)
        {
        }

        protected override string CacheName
        {
            get { return "Alarm cache"; }
        }

        protected override string CacheItemName
        {
            get { return "Alarm"; }
        }

        protected override void Write(IEnumerable<IAlarmActionItem> items)
        {
            if (items != null)
                items.First().Execute();
        }

        /// <summary>
        /// Throws on a null queue; otherwise takes one item, so the returned array always has
        /// exactly one element, which matches Write running only the first.
        /// </summary>
        protected override IAlarmActionItem[] Dequeue(CacheQueue<IAlarmActionItem> cache)
        {
            if (cache == null)
                throw new ArgumentNullException("cache");
            IAlarmActionItem[] item = new IAlarmActionItem[1];
            item[0] = cache.Dequeue();
            return item;
        }
    }
}
