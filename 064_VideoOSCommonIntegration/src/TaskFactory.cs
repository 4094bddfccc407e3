using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Implements ITaskFactory to create tasks
    /// </summary>
    public class TaskFactory : ITaskFactory 
    {
        /// <summary>
        /// Starts a new task working on the supplied delegate
        /// </summary>
        /// <param name="action">The work to perform in the new task.</param>
        public void StartTask(Action action)
        {
            // The task is not returned or awaited, so exceptions are observed only inside the
            // action itself.
            Task.Run(action);
        }
    }
}
