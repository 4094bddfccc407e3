// Stand-in for the SmartThreadPool library, of which this part holds only the helper types (under
// this namespace): a small working pool with the members that the callers use. Work items wait in
// one queue; worker threads are started on demand up to the maximum and end after the idle timeout
// while more than the minimum run.
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Common.Integration.Threading
{
    /// <summary>
    /// The settings of a <see cref="SmartThreadPool"/>.
    /// </summary>
    public class SmartThreadPoolStartInfo
    {
        public int IdleTimeout { get; set; } = 60 * 1000;

        public int MinWorkerThreads { get; set; }

        public int MaxWorkerThreads { get; set; } = 25;

        public int MaxStackSize { get; set; }

        public ThreadPriority ThreadPriority { get; set; } = ThreadPriority.Normal;
    }

    /// <summary>
    /// A group of work items that can be waited for.
    /// </summary>
    public interface IWorkItemsGroup
    {
        string Name { get; set; }

        bool IsIdle { get; }

        void WaitForIdle();
    }

    /// <summary>
    /// The result of a work item whose callback returns an object.
    /// </summary>
    public interface IWorkItemResult : IWorkItemResult<object>
    {
    }

    /// <summary>
    /// The named base of the pool.
    /// </summary>
    public abstract class WorkItemsGroupBase : IWorkItemsGroup
    {
        public string Name { get; set; }

        public abstract bool IsIdle { get; }

        public abstract void WaitForIdle();
    }

    /// <summary>
    /// A queued callback and its state.
    /// </summary>
    internal sealed class WorkItem
    {
        internal WorkItem(System.Action<object> callback, object state)
        {
            Callback = callback;
            State = state;
        }

        internal System.Action<object> Callback { get; }

        internal object State { get; }
    }

    /// <summary>
    /// The state of an asynchronous task: its id, its key, the data it works on and its result.
    /// </summary>
    public class TaskState
    {
        public TaskState(string taskId, string key, object taskData)
        {
            TaskID = taskId;
            Key = key;
            TaskData = taskData;
        }

        public string TaskID { get; }

        public string Key { get; }

        public object TaskData { get; }

        public TaskResultStatus ResultStatus { get; set; }

        /// <summary>The exception that ended the task, when it failed.</summary>
        public Exception TaskException { get; set; }
    }

    /// <summary>
    /// A thread pool with its own threads.
    /// </summary>
    public class SmartThreadPool : WorkItemsGroupBase, IDisposable
    {
        private readonly SmartThreadPoolStartInfo _startInfo;
        private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
        private readonly ManualResetEvent _idle = new ManualResetEvent(true);
        private int _threads;
        private int _waitingThreads;
        private int _running;
        private readonly HashSet<Thread> _runningThreads = new HashSet<Thread>();
        private bool _disposed;

        public SmartThreadPool()
            : this(new SmartThreadPoolStartInfo())
        {
        }

        public SmartThreadPool(int idleTimeout, int maxWorkerThreads, int minWorkerThreads)
            : this(idleTimeout, maxWorkerThreads, minWorkerThreads, 0)
        {
        }

        public SmartThreadPool(int idleTimeout, int maxWorkerThreads, int minWorkerThreads, int maxStackSize)
            : this(new SmartThreadPoolStartInfo
            {
                IdleTimeout = idleTimeout,
                MaxWorkerThreads = maxWorkerThreads,
                MinWorkerThreads = minWorkerThreads,
                MaxStackSize = maxStackSize
            })
        {
        }

        public SmartThreadPool(SmartThreadPoolStartInfo startInfo)
        {
            if (startInfo.MaxWorkerThreads < 1 || startInfo.MinWorkerThreads > startInfo.MaxWorkerThreads)
            {
                throw new ArgumentOutOfRangeException(nameof(startInfo), "The maximum number of threads must be at least 1 and at least the minimum.");
            }
            _startInfo = startInfo;
        }

        public int MaxThreads
        {
            get { return _startInfo.MaxWorkerThreads; }
        }

        public override bool IsIdle
        {
            get
            {
                lock (_queue)
                {
                    return _queue.Count == 0 && _running == 0;
                }
            }
        }

        public void QueueWorkItem(WorkItemCallback callback, object state)
        {
            Enqueue(new WorkItem(s => callback(s), state));
        }

        public void QueueWorkItem<T>(System.Action<T> callback, T state)
        {
            Enqueue(new WorkItem(s => callback((T)s), state));
        }

        private void Enqueue(WorkItem workItem)
        {
            lock (_queue)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().FullName);
                }
                _queue.Enqueue(workItem);
                _idle.Reset();
                if (_waitingThreads > 0)
                {
                    Monitor.Pulse(_queue);
                }
                else if (_threads < _startInfo.MaxWorkerThreads)
                {
                    _threads++;
                    Thread thread = new Thread(Work, _startInfo.MaxStackSize)
                    {
                        IsBackground = true,
                        Priority = _startInfo.ThreadPriority,
                        Name = Name
                    };
                    thread.Start();
                }
            }
        }

        private void Work()
        {
            while (true)
            {
                WorkItem workItem;
                lock (_queue)
                {
                    while (_queue.Count == 0)
                    {
                        if (_disposed)
                        {
                            _threads--;
                            return;
                        }
                        _waitingThreads++;
                        bool signalled = Monitor.Wait(_queue, _startInfo.IdleTimeout);
                        _waitingThreads--;
                        if (_disposed || (!signalled && _queue.Count == 0 && _threads > _startInfo.MinWorkerThreads))
                        {
                            _threads--;
                            return;
                        }
                    }
                    workItem = _queue.Dequeue();
                    _running++;
                    _runningThreads.Add(Thread.CurrentThread);
                }
                try
                {
                    workItem.Callback(workItem.State);
                }
                catch (Exception)
                {
                    // As in a pool, a failing work item ends only itself.
                }
                finally
                {
                    lock (_queue)
                    {
                        _running--;
                        _runningThreads.Remove(Thread.CurrentThread);
                        if (_queue.Count == 0 && _running == 0)
                        {
                            _idle.Set();
                        }
                    }
                }
            }
        }

        public override void WaitForIdle()
        {
            _idle.WaitOne();
        }

        /// <summary>
        /// Drops the work items that have not started.
        /// </summary>
        public void Cancel()
        {
            lock (_queue)
            {
                _queue.Clear();
                if (_running == 0)
                {
                    _idle.Set();
                }
            }
        }

        /// <summary>
        /// Drops the work items that have not started and, with abortExecution, aborts the ones that are running.
        /// </summary>
        public void Cancel(bool abortExecution)
        {
            Cancel();
            if (abortExecution)
            {
                lock (_queue)
                {
                    foreach (Thread thread in _runningThreads)
                    {
                        thread.Abort();
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (_queue)
            {
                _disposed = true;
                _queue.Clear();
                Monitor.PulseAll(_queue);
            }
        }
    }
}
