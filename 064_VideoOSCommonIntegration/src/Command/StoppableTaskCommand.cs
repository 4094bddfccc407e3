using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Task command with ability to handle a Stop request
    /// </summary>
    public abstract class StoppableTaskCommand : TaskCommandBase
    {
        /// <summary>
        /// Is raised when the task is requested to stop (through StopTask) the first time.
        /// </summary>
        public event EventHandler<StoppableTaskCommandEventArgs> TaskStopped;
        
        /// <summary>
        /// Gets a value indicating whether the task is in the process of being requested to stop (i.e. StopTask was called).
        /// </summary>
        /// <seealso cref="StopTask"/>
        public bool Stopping { get; private set; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taskXml">Task description in xml format</param>
        /// <param name="stopping">Set this to true to signal that the task has already been requested to stop;
        /// false if it has not been requested to stop</param>
        protected StoppableTaskCommand(string taskXml, bool stopping)
            : base(taskXml)
        {
            // If this is true, StopTask does nothing and TaskStopped is never raised for this
            // instance.
            Stopping = stopping;
        }

        /// <summary>
        /// Called to Stop the task
        /// </summary>
        public void StopTask()
        {
            // This guard makes TaskStopped fire at most once, and later calls to StopTask do
            // nothing.
            if(!Stopping)
            {
                // Stopping is set before the handlers run, so a handler that calls StopTask again
                // does not raise the event a second time.
                Stopping = true;
                // Copying the delegate to a local means an unsubscribe between the null check and
                // the call cannot leave a null to invoke.
                EventHandler<StoppableTaskCommandEventArgs> handler = TaskStopped;
                
                if(handler != null)
                    handler(this, new StoppableTaskCommandEventArgs(TaskId));                
            }
        }
    }
}
