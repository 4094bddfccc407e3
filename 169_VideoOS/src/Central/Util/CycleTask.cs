/*
 * Lets a subclass run periodic work by overriding TaskFunc and the optional start and stop hooks.
 * StartTask wraps these in a CycleTaskMember with a 10 ms cycle. The stop, wait and dispose calls
 * forward to that member, so StartTask must run before them.
 */
using System;

namespace VideoOS.Central.Util
{
    public abstract class CycleTask : IDisposable
    {
        private CycleTaskMember _taskMember;

        /// <summary>
        /// Returning HasMoreWorkToDo makes the member call again after 1 ms instead of waiting the
        /// 10 ms cycle.
        /// </summary>
        public abstract TaskFuncResult TaskFunc();
        public virtual void OnTaskStart() { }
        /// <summary>
        /// Runs on the task thread after the loop ends, even when TaskFunc throws.
        /// </summary>
        public virtual void OnTaskStop() { }

        private void TaskStartFunc()
        {
            OnTaskStart();
        }

        private void TaskStopFunc()
        {
            OnTaskStop();
        }

        private TaskFuncResult TaskRunFunc()
        {
            return TaskFunc();
        }

        public void StartTask()
        {
            // Each start stops and disposes the previous member before making a new one.
            if (_taskMember != null)
            {
                _taskMember.SignalTaskToStop();
                _taskMember.Dispose();
            }
            _taskMember = new CycleTaskMember(TaskRunFunc, TaskStartFunc, TaskStopFunc,
                TimeSpan.FromMilliseconds(10));
            _taskMember.StartTask();
        }

        public void SignalTaskToStop()
        {
            // Only clears the cycling flag, so the loop exits after its current pass.
            _taskMember.SignalTaskToStop();
        }

        public void WaitTaskToStop(TimeSpan waitTimeOut, bool cancelOnTimeout)
        {
            _taskMember.WaitTaskToStop(waitTimeOut, cancelOnTimeout);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (!bDisposing)
                return;
            _taskMember.Dispose();
        }
    }
}
