using System;

namespace VideoOS.Utilities.BulkProcessing
{
    /// <summary>
    /// The Task Factory provides a simple way to implement parallel execution which can be unit tested.    
    /// </summary>
    public interface ITaskFactory
    {
        /// <summary>
        /// Starts a task
        /// </summary>
        /// <param name="action">The action to run</param>
        void StartTask(Action action);
    }
}
