using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Central.Util;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Controls a cycle task without the need of inheriting the class
    /// </summary>
    public sealed class CycleTaskMember : IDisposable
    {
        private Task _task;
        private CancellationTokenSource _cancelTokenSource;
        private readonly ManualResetEvent _tmpEvent = new ManualResetEvent(false);
        private readonly TimeSpan _cycleTime;
        /// <summary>
        /// After HasMoreWorkToDo, the loop pauses only about 1 ms before the next call.
        /// </summary>
        private readonly TimeSpan _cycleTimeWhenHasMoreWork = TimeSpan.FromMilliseconds(1);

        private readonly Func<TaskFuncResult> _onTaskFunc;
        private readonly Action _onTaskStart;
        private readonly Action _onTaskStop;

        /// <summary>
        /// Initializes a new and default cycle task.
        /// </summary>
        /// <param name="taskFunc">Task func.</param>
        public CycleTaskMember(Func<TaskFuncResult> taskFunc)
            : this(taskFunc, null, null, TimeSpan.FromMilliseconds(10))
        { }

        /// <summary>
        /// Initializes an instance of the CycleTask class.
        /// </summary>
        /// <param name="taskFunc">Task func</param>
        /// <param name="taskStart">Task start method</param>
        /// <param name="taskStop">Task stop method</param>
        /// <param name="cycleTime">Delay until next execution of the task func to reduce CPU usage</param>
        public CycleTaskMember(Func<TaskFuncResult> taskFunc, Action taskStart, Action taskStop, TimeSpan cycleTime)
        {
            _onTaskFunc = taskFunc;
            _onTaskStart = taskStart;
            _onTaskStop = taskStop;
            _cycleTime = cycleTime;
        }

        /// <summary>
        /// Initializes a new and default cycle task.
        /// </summary>
        /// <param name="taskFunc">Task func.</param>
        public CycleTaskMember(Action taskFunc)
            : this(taskFunc.ToFunOfTaskFuncResult())
        {
        }

        /// <summary>
        /// Returns true if task is cycling
        /// </summary>
        public bool IsCycling { get; private set; }

        /// <summary>
        /// Starts the task.
        /// </summary>
        public void StartTask()
        {
            if (IsCycling)
                return;

            // A zero timeout only checks for the old task; a running one is not awaited, and its
            // token source is disposed.
            if (_task != null)
                WaitTaskToStop(TimeSpan.Zero /*just check if it stopped*/, false);

            IsCycling = true;
            _cancelTokenSource = new CancellationTokenSource();
            // LongRunning gives the loop its own thread instead of holding a pool thread.
            _task = new Task(ActionFunction, _cancelTokenSource.Token, TaskCreationOptions.LongRunning);
            _task.Start();
        }

        /// <summary>
        /// Signal the task to stop (ore rather: Stop cycle and exit run method).
        /// Task must responed to <see cref="IsCycling" /> (cycle) or cancellation token.
        /// </summary>
        public void SignalTaskToStop()
        {
            // The loop sees this only after the current task func call and wait end, so stopping
            // can take up to one cycle time.
            IsCycling = false;
        }

        /// <summary>
        /// Wait for task to stop.
        /// </summary>
        /// <param name="waitTimeOut">Max time to wait for task to stop.</param>
        /// <param name="cancelTaskOnTimeout">If <c>true</c> call <see cref="CancellationTokenSource.Cancel()"/> and
        /// wait again before returning. Task must responed to <see cref="IsCycling" /> (cycle) or cancellation token.</param>
        /// <returns><c>true</c> if task is stopped (otherwise failed with timeout - which should be avoided.)
        /// If cancelTaskOnTimeout is specified and cancellation fails a new <see cref="StartTask"/> will attemp to
        /// stop and wait for the current task to stop before starting a new task.</returns>
        public bool WaitTaskToStop(TimeSpan waitTimeOut, bool cancelTaskOnTimeout = false)
        {
            var hasStopped = true;
            // Wait rethrows if the task faulted, but ActionFunction catches everything, so this
            // only times out or succeeds.
            if (_task != null && !_task.Wait(waitTimeOut))
            {
                if (cancelTaskOnTimeout)
                {
                    try
                    {
                        _cancelTokenSource?.Cancel(); // cancel task - caller should veto cancel by checking IsCancellationRequested
                        hasStopped = _task.Wait(waitTimeOut);
                    }
                    catch { }
                }
            }

            _cancelTokenSource?.Dispose();
            _cancelTokenSource = null;
            return hasStopped;
        }

        private void ActionFunction()
        {
            try
            {
                Thread.CurrentThread.Name = Name;
                _onTaskStart?.Invoke();

                try
                {
                    while (IsCycling && Task.CurrentId == _task.Id)
                    {
                        // The event is never set, so WaitOne works only as a sleep of the chosen
                        // length.
                        var cycleTime = _onTaskFunc() == TaskFuncResult.HasMoreWorkToDo ? _cycleTimeWhenHasMoreWork : _cycleTime;
                        _tmpEvent.WaitOne(cycleTime);
                    }
                }
                finally
                {
                    // Stop callback runs on a normal exit and also when the func throws.
                    _onTaskStop?.Invoke();
                }
            }
            catch
            {
                if (Task.CurrentId == _task.Id)
                    IsCycling = false;
            }
        }

        public string Name { get; set; }

        public void Dispose()
        {
            SignalTaskToStop();
            // The task may still be inside WaitOne when the event is disposed; the resulting
            // exception is swallowed by ActionFunction.
            _tmpEvent.Dispose();
        }
    }

    public static class ActionExtensions
    {
        public static Func<TaskFuncResult> ToFunOfTaskFuncResult(this Action action)
        {
            // Adapted actions always report idle, so they run once per cycle time.
            return () => { action(); return TaskFuncResult.SleepForaWhile; };
        }
    }
}
