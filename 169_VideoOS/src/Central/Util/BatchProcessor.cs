using System;
using System.Collections.Concurrent;
using VideoOS.EventServer.Util;
using System.Collections.Generic;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Generic processor that buffers items in a queue. Defining a maximum number of processed
    /// items and a minimum cycle time.
    /// </summary>
    /// <typeparam name="T">Generic type that is stored in the queue</typeparam>
    public sealed class BatchProcessor<T> :IDisposable
    {
        private readonly Func<IEnumerable<T>, bool> _batchProcessor;
        private readonly int _maxNumberOfProcessedItems;

        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();

        private CycleTaskMember _cycleTaskMember;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchProcessor{T}"/> class.
        /// </summary>
        /// <param name="batchProcessor">Method that does the actual batch processing. Return <c>false</c> to keep item in queue.</param>
        /// <param name="batchTime">The minimum cycle time between processing.</param>
        /// <param name="maxNumberOfProcessedItems">The maximum number of processed items in a cycle.</param>
        // ReSharper disable once UnusedMember.Global
        public BatchProcessor(Func<IEnumerable<T>, bool> batchProcessor, TimeSpan batchTime, int maxNumberOfProcessedItems = 15)
        {
            // The cycle time applies only when idle or when the processor returns false; after a
            // successful batch the next cycle runs about 1 ms later.
            _cycleTaskMember = new CycleTaskMember(OnCycle, null, null, batchTime);
            _batchProcessor = batchProcessor ?? throw new ArgumentNullException(nameof(batchProcessor));
            _maxNumberOfProcessedItems = maxNumberOfProcessedItems;
        }

        private TaskFuncResult OnCycle()
        {
            var processItems = new List<T>();
            // At most this many items per cycle; with 40 queued and the default of 15, three
            // cycles handle 15, 15 and 10.
            while (processItems.Count < _maxNumberOfProcessedItems && _queue.TryDequeue(out var item))
                processItems.Add(item);

            if (processItems.Count == 0)
                return TaskFuncResult.SleepForaWhile;

            var done = _batchProcessor(processItems);

            if (done)
                return TaskFuncResult.HasMoreWorkToDo;

            // A failed batch is put back at the tail, behind items enqueued meanwhile, so ordering
            // is not kept across retries.
            processItems.ForEach(itm => _queue.Enqueue(itm));

            return TaskFuncResult.SleepForaWhile;
        }

        /// <summary>
        /// Start the task
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void Start()
        {
            _cycleTaskMember.StartTask();
        }

        /// <summary>
        /// Signals the cycle task to stop.
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void Stop()
        {
            _cycleTaskMember.SignalTaskToStop();
        }

        /// <summary>
        /// Closes and disposes the cycle task.
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void Close()
        {
            // Dispose only signals the stop and does not wait, so a batch already running may
            // still complete.
            _cycleTaskMember?.Dispose();
            _cycleTaskMember = null;
        }

        /// <summary>
        /// Puts an item in the end of the queue.
        /// </summary>
        /// <param name="item">The item.</param>
        // ReSharper disable once UnusedMember.Global
        public void Enqueue(T item)
        {
            _queue.Enqueue(item);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
