using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Runs a task function over and over on its own long-running task until it is signalled to
    /// stop, pausing the cycle time between runs (about 1 ms when the function reports
    /// HasMoreWorkToDo).
    /// </summary>
    public sealed class CycleTaskMember : IDisposable
    {
        private static readonly TimeSpan CycleTimeWhenHasMoreWork = TimeSpan.FromMilliseconds(1);

        private readonly Func<TaskFuncResult> _onTaskFunc;
        private readonly Action _onTaskStart;
        private readonly Action _onTaskStop;
        private readonly TimeSpan _cycleTime;
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private CancellationTokenSource _cancelTokenSource;
        private Task _task;

        /// <param name="taskFunc">Called once per cycle.</param>
        /// <param name="taskStart">Called on the task before the first cycle; may be null.</param>
        /// <param name="taskStop">Called on the task after the last cycle; may be null.</param>
        /// <param name="cycleTimeMs">Pause between cycles in milliseconds.</param>
        public CycleTaskMember(Func<TaskFuncResult> taskFunc, Action taskStart, Action taskStop, int cycleTimeMs)
        {
            _onTaskFunc = taskFunc;
            _onTaskStart = taskStart;
            _onTaskStop = taskStop;
            _cycleTime = TimeSpan.FromMilliseconds(cycleTimeMs);
        }

        /// <summary>
        /// For a task function that does not report whether more work is waiting: it always
        /// pauses the cycle time.
        /// </summary>
        public CycleTaskMember(Action taskFunc, Action taskStart, Action taskStop, int cycleTimeMs)
            : this(() => { taskFunc(); return TaskFuncResult.SleepForaWhile; }, taskStart, taskStop, cycleTimeMs)
        {
        }

        public string Name { get; set; }

        /// <summary>
        /// True from StartTask until SignalTaskToStop, or until the task ends on an exception.
        /// </summary>
        public bool IsCycling { get; private set; }

        public void StartTask()
        {
            if (IsCycling)
                return;

            IsCycling = true;
            _stopEvent.Reset();
            _cancelTokenSource = new CancellationTokenSource();
            _task = new Task(Run, _cancelTokenSource.Token, TaskCreationOptions.LongRunning);
            _task.Start();
        }

        /// <summary>
        /// Ends the cycling; the current run of the task function is not interrupted.
        /// </summary>
        public void SignalTaskToStop()
        {
            IsCycling = false;
            _stopEvent.Set();
        }

        /// <summary>
        /// Waits up to timeoutMs for the task to end; on a timeout with cancelTaskOnTimeout set,
        /// cancels its token and waits once more. Returns true when the task has ended.
        /// </summary>
        public bool WaitTaskToStop(int timeoutMs, bool cancelTaskOnTimeout = false)
        {
            var hasStopped = true;
            if (_task != null && !_task.Wait(timeoutMs))
            {
                hasStopped = false;
                if (cancelTaskOnTimeout)
                {
                    _cancelTokenSource?.Cancel();
                    hasStopped = _task.Wait(timeoutMs);
                }
            }
            return hasStopped;
        }

        private void Run()
        {
            try
            {
                _onTaskStart?.Invoke();
                try
                {
                    while (IsCycling && !_cancelTokenSource.IsCancellationRequested && Task.CurrentId == _task.Id)
                    {
                        var cycleTime = _onTaskFunc() == TaskFuncResult.HasMoreWorkToDo ? CycleTimeWhenHasMoreWork : _cycleTime;
                        _stopEvent.WaitOne(cycleTime);
                    }
                }
                finally
                {
                    _onTaskStop?.Invoke();
                }
            }
            catch (Exception exception)
            {
                if (Task.CurrentId == _task.Id)
                    IsCycling = false;
                Log.Logger.Instance.Log(Log.LogContent.Error, "CycleTaskMember." + Name, exception.Message);
            }
        }

        public void Dispose()
        {
            SignalTaskToStop();
            WaitTaskToStop((int)_cycleTime.TotalMilliseconds + 1000);
            _cancelTokenSource?.Dispose();
        }
    }
}
