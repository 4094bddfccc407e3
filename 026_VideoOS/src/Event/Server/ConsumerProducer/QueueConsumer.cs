/*
 * Runs a pool of worker threads that take actions from the shared static queue and run them. A
 * monitor thread resizes the pool once per interval from the queue length per thread. The interval
 * and the minimum and maximum thread counts come from app settings and fall back to 100 ms, 2 and
 * 100. Workers and the monitor block on the shared OnHold event when there is no work, and
 * producers set that event when they enqueue. Start must run before Stop, because Stop aborts the
 * monitor thread that Start creates.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Threading;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.ConsumerProducer
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public interface IQueueConsumer
    {
        void Start();
        
        void Stop();
    }

    public class ThreadInfo
    {
        public Thread Thread { get; }

        public ThreadInfo(Thread thread)
        {
            Thread = thread;
        }
    }

    public class QueueConsumer : QueueManager<Action>, IQueueConsumer
    {
        private bool _monitorExitRequested = false;
        private bool _allExitRequested = false;
        private int  _threadNumber = 0;
        /// <summary>
        /// Highest pool size seen since construction.
        /// </summary>
        private int _maxThreadsReached = 0;

        /// <summary>
        /// Per-worker exit flag. RemoveThreads sets the flag and drops the worker from
        /// _consumerThreads, and the worker removes its own entry in WorkComplete when its loop
        /// ends.
        /// </summary>
        private readonly Dictionary<ThreadInfo, bool> _exitRequested = new Dictionary<ThreadInfo, bool>();
        private readonly List<ThreadInfo> _consumerThreads;
        private Thread _monitor;
        /// <summary>
        /// The lock is static, so every instance shares it, in the same way that every instance
        /// shares the queue and event in QueueManager.
        /// </summary>
        private static readonly object PadLock = new object();

        /// <summary>
        /// These defaults apply when the matching app setting is missing or is not an integer.
        /// </summary>
        private int MonitorInterval { get; } = 100;
        private int MaxThreads { get; } = 100;
        private int MinThreads { get; } = 2;

        public QueueConsumer()
        {
            _consumerThreads = new List<ThreadInfo>();

            var monitorInterval = ConfigurationManager.AppSettings["PCP_MONITOR_INTERVAL"];
            var minThreads = ConfigurationManager.AppSettings["PCP_MIN_THREADS"];
            var maxThreads = ConfigurationManager.AppSettings["PCP_MAX_THREADS"];

            // Each setting replaces its default only when int.TryParse succeeds.
            if (int.TryParse(monitorInterval, out var intMonitorInterval)) MonitorInterval = intMonitorInterval;
            if (int.TryParse(minThreads, out var intMinThreads)) MinThreads = intMinThreads;
            if (int.TryParse(maxThreads, out var intMaxThreads)) MaxThreads = intMaxThreads;
        }

        public void Start()
        {
            _monitor = new Thread(MonitorWorker) { Name = "PCP::Consumer Thread Monitor" };
            _monitor.Start();
        }

        /// <summary>
        /// Order matters here. The monitor's loop flag is set first, then every worker is flagged
        /// to exit and the monitor is aborted. Setting OnHold last wakes workers blocked in WaitOne
        /// so they can see the exit flags, and the event stays set afterwards.
        /// </summary>
        public void Stop()
        {
            _monitorExitRequested = true;
            RemoveThreads();
            _monitor.Abort();

            OnHold.Set();
        }
        
        /// <summary>
        /// Adds one worker unless MaxThreads workers already exist, and does so under PadLock so
        /// the count check and the list insert cannot interleave with RemoveThreads.
        /// </summary>
        void AddConsumerThread()
        {
            lock (PadLock)
            {
                if (_consumerThreads.Count >= MaxThreads) return;

                var thread = new Thread(ConsumerWorker);

                // The name is a running serial padded to five digits, then the pool index. For
                // example, with _threadNumber at 4 and three existing threads the name is
                // "00005#3".
                thread.Name = $"{++_threadNumber:D5}#{_consumerThreads.Count}";

                var threadInfo = new ThreadInfo(thread);
                _consumerThreads.Add(threadInfo);
                _exitRequested.Add(threadInfo, false);

                Log.Info(this, string.Format(CultureInfo.InvariantCulture, "PCP:: Thread[{0}] Added", threadInfo.Thread.Name));
                thread.Start(threadInfo);

                _maxThreadsReached = Math.Max(_maxThreadsReached, _consumerThreads.Count);
            }
        }

        /// <summary>
        /// Makes at most one pool change per tick. With 7 queued actions and 3 threads, 7/3 = 2.33
        /// &gt; 2, so a worker is added. With 2 actions, 4 threads and a minimum of 2, 2/4 = 0.5
        /// &lt; 1, so one worker is removed.
        /// </summary>
        void MonitorWorker()
        {
            Log.Info(this, string.Format("PCP:: Monitoring Thread Started: Min/Max Threads: {0}/{1}, Monitor Interval: {2}"
                , MinThreads, MaxThreads, MonitorInterval));

            while (!_monitorExitRequested)
            {
                Thread.Sleep(MonitorInterval);

                var currentThreads = _consumerThreads.Count;

                // Math.Max keeps the divisor at least 1, so an empty pool does not divide by zero.
                var actionsPerThread = (float)Queue.Count / Math.Max(1, currentThreads);

                if (Queue.Count > 0 && currentThreads == 0)
                {
                    AddConsumerThread();
                }
                else if (actionsPerThread > 2)
                {
                    AddConsumerThread();
                }
                else if (actionsPerThread < 1 && currentThreads > MinThreads)
                {
                    RemoveThreads(1);
                }

                // When idle at or below the minimum, the monitor pulses OnHold to release waiting
                // workers, resets it, and then blocks until a producer or Stop sets it again.
                if (Queue.Count == 0 && currentThreads <= MinThreads)
                {
                    OnHold.Set();
                    OnHold.Reset();
                    OnHold.WaitOne();
                }
            }
        }

        private void WorkComplete(ThreadInfo threadInfo)
        {
            lock (PadLock)
            {
                _exitRequested.Remove(threadInfo);
            }
        }

        private bool IsExitRequested(ThreadInfo threadInfo)
        {
            lock (PadLock)
            {
                return _exitRequested[threadInfo];
            }
        }

        /// <summary>
        /// An exception thrown by any action is logged and ends this worker's loop. The finally
        /// block always removes the worker's exit-flag entry.
        /// </summary>
        private void ConsumerWorker(object userState)
        {
            if (!(userState is ThreadInfo)) return;

            var threadInfo = userState as ThreadInfo;

            try
            {
                while (!IsExitRequested(threadInfo))
                {
                    // _allExitRequested is set only by RemoveThreads called with no argument, and
                    // it stops every worker, including workers whose own flag is still false.
                    if (_allExitRequested) break;

                    if (Queue.TryDequeue(out Action action))
                    {
                        action();
                    }
                    else
                    {
                        // With an empty queue the worker blocks until OnHold is set.
                        OnHold.WaitOne();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error:: Thread[{0}]: {1}"
                    , threadInfo.Thread.Name, ex.ToString()));
            }
            finally
            {
                WorkComplete(threadInfo);
            }
        }

        /// <summary>
        /// An r of -1 means remove all workers and also raises the global exit flag. Otherwise the
        /// newest r workers are removed from the end of the list; for example, with 5 workers and r
        /// = 1, index 4 goes. Removal only flags a worker, and the worker stops after its current
        /// action.
        /// </summary>
        private void RemoveThreads(int r = -1)
        {
            lock (PadLock)
            {
                var currentThreads = _consumerThreads.Count;

                if (r == -1)
                {
                    _allExitRequested = true;
                    r = currentThreads;
                }

                for (var i = 0; i < r; i++)
                {
                    var threadInfo = _consumerThreads[currentThreads - i - 1];

                    _exitRequested[threadInfo] = true;
                    _consumerThreads.Remove(threadInfo);

                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "PCP:: Thread[{0}] Removed", threadInfo.Thread.Name));
                }
            }
        }
    }
}
