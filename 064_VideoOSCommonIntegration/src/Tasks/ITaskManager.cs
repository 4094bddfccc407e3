using System.Threading;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.Tasks
{
    /// <summary>
    /// The task management interface. Controls the main thread used for periodically checking
    /// for new tasks, and start assigned tasks.
    /// </summary>
    public interface ITaskManager
    {
        /// <summary>
        /// Has any running tasks (or are still within the 'safe zone' of the last task completed/aborted).
        /// </summary>
        bool HasRunningTasks { get; }

        /// <summary>
        /// The wait handle used to signal the 'Stop' event.
        /// </summary>
        WaitHandle StopEvent { get; }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        ILog Logger { get; }

        /// <summary>
        /// Start the task manager thread that will periodically (and at startup) check the
        /// task queue for new tasks.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the task manager checking the task queue for new tasks, and the abort all
        /// running tasks.
        /// </summary>
        void Stop();

        /// <summary>
        /// Check the task queue for tasks that have been stopped.
        /// </summary>
        void CheckForStoppingTasks();

        /// <summary>
        /// Check the task queue for new tasks that have been assigned to this server.
        /// </summary>
        void CheckForTasksAvailable();
    }
}
