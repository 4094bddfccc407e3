// Stand-in for ParallelExtensionsExtras, which no registry serves: a task scheduler that runs the
// tasks queued on it on the thread pool, never more than a given number of them at once, in the
// order they were queued; GetCompletion tells when all that was queued so far has run.
using System.Collections.Generic;
using System.Linq;

namespace System.Threading.Tasks.Schedulers
{
    /// <summary>Runs queued tasks on the thread pool with at most <see cref="MaximumConcurrencyLevel"/> running at once.</summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly int _maxDegreeOfParallelism;
        private int _runningWorkers;
        private TaskCompletionSource<bool> _idle = CompletedSource();

        // Set on a thread while it is one of this scheduler's workers.
        [ThreadStatic]
        private static bool _isWorkerThread;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            if (maxDegreeOfParallelism < 1)
                throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            _maxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        public sealed override int MaximumConcurrencyLevel => _maxDegreeOfParallelism;

        /// <summary>
        /// A task that completes once no task queued on this scheduler is waiting or running
        /// (already completed when the scheduler is idle).
        /// </summary>
        public Task GetCompletion
        {
            get
            {
                lock (_tasks)
                    return _idle.Task;
            }
        }

        private static TaskCompletionSource<bool> CompletedSource()
        {
            var source = new TaskCompletionSource<bool>();
            source.SetResult(true);
            return source;
        }

        protected sealed override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(task);
                if (_idle.Task.IsCompleted)
                    _idle = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (_runningWorkers >= _maxDegreeOfParallelism)
                    return;
                _runningWorkers++;
            }
            ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueuedTasks(), null);
        }

        // One worker: takes queued tasks until none is left, then stops.
        private void RunQueuedTasks()
        {
            _isWorkerThread = true;
            try
            {
                RunUntilEmpty();
            }
            finally
            {
                _isWorkerThread = false;
            }
        }

        private void RunUntilEmpty()
        {
            while (true)
            {
                Task next;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        _runningWorkers--;
                        if (_runningWorkers == 0)
                            _idle.TrySetResult(true);
                        return;
                    }
                    next = _tasks.First.Value;
                    _tasks.RemoveFirst();
                }
                TryExecuteTask(next);
            }
        }

        protected sealed override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // Inline only on one of this scheduler's workers, so the limit holds.
            if (!_isWorkerThread)
                return false;
            if (taskWasPreviouslyQueued && !TryDequeue(task))
                return false;
            return TryExecuteTask(task);
        }

        protected sealed override bool TryDequeue(Task task)
        {
            lock (_tasks)
                return _tasks.Remove(task);
        }

        protected sealed override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_tasks)
                return _tasks.ToArray();
        }
    }
}
