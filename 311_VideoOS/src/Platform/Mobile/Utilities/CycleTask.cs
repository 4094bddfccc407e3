using System.Threading;

namespace VideoOS.Platform.Mobile.Utilities
{
    /// <summary>
    /// Base for work that repeats on a background loop run by CycleTaskMember. Subclasses supply
    /// TaskFunc and may hook start and stop.
    /// </summary>
    public abstract class CycleTask
    {
        private CycleTaskMember _task; 
       
        public abstract void TaskFunc();

        public virtual void OnTaskStart()
        {
        }
        public virtual void OnTaskStop()
        {
        }

        private void TaskStartFunc() { OnTaskStart();}

        private void TaskStopFunc() { OnTaskStop();}
        
        private void TaskRunFunc() { TaskFunc();}

        /// <summary>
        /// msDelay is handed to CycleTaskMember as the pause between runs. Calling this again
        /// replaces the reference to the earlier task without stopping it.
        /// </summary>
        public void StartTask( int msDelay )
        {
            _task = new CycleTaskMember( new CycleTaskMember.TaskFunction( TaskRunFunc ), 
                new CycleTaskMember.TaskFunction( TaskStartFunc ), new CycleTaskMember.TaskFunction( TaskStopFunc ), msDelay );
            _task.StartTask();
        }

        /// <summary>
        /// Signals the communications thread if it is running that its done. 
        /// </summary>
        public void SignalTaskToStop()
        {
            // Throws NullReferenceException if StartTask has not been called.
            _task.SignalTaskToStop();
        }
        
        /// <summary>
        /// Wait for the communications thread to finish for the length specified or until its done
        /// </summary>
        /// <param name="nTimeOutMs">Timeout in milliseconds</param>
        public void WaitTaskToStop( int nTimeOutMs )
        {
            _task.WaitTaskToStop(nTimeOutMs);
        }
    }
}
