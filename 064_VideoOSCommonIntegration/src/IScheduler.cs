using System;
using System.Linq;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Scheduler to start tasks at specific times.
    /// </summary>
    public interface IScheduler
    {
        /// <summary>
        /// Whether or not always use separate threads for running tasks.
        /// </summary>
        bool AlwaysUseSeparateThreads { get; set; }

        /// <summary>
        /// Cancel all scheduled tasks.
        /// </summary>
        void CancelAllTasks();

        /// <summary>
        /// Cancel scheduled task.
        /// </summary>
        /// <param name="taskId">Scheduled task id.</param>
        /// <returns>Task that was canceled.</returns>
        ISchedulable CancelTask(Guid taskId);

        /// <summary>
        /// Find scheduled task.
        /// </summary>
        /// <param name="taskId">Scheduled task id.</param>
        /// <returns>Task that was found.</returns>
        ISchedulable FindTask(Guid taskId);

        /// <summary>
        /// Get all scheduled tasks.
        /// </summary>
        /// <returns>Infomration about all tasks.</returns>
        TaskInfo[] GetAllScheduledTasks();

        /// <summary>
        /// Schedule tasks to be executed at a specific time
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="utcTime">Utc time to execute.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, DateTime utcTime);

        /// <summary>
        /// Schedule tasks to be executed with a delay from now.
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="delay">Number of milliseconds to delay before execution.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, long delay);

        /// <summary>
        /// Schedule tasks to be executed with a delay from now.
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="delay">Timespan to delay before execution.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, TimeSpan delay);

        /// <summary>
        /// Schedule tasks to be executed at a specific time, and specific task id.
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="utcTime">Utc time to execute.</param>
        /// <param name="taskId">Specific task id to use.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, DateTime utcTime, Guid taskId);

        /// <summary>
        /// Schedule tasks to be executed with a delay from now, and specific task id.
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="delay">Number of milliseconds to delay before execution.</param>
        /// <param name="taskId">Specific task id to use.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, long delay, Guid taskId);

        /// <summary>
        /// Schedule tasks to be executed with a delay from now.
        /// </summary>
        /// <param name="task">Task to execute,</param>
        /// <param name="delay">Timespan to delay before execution.</param>
        /// <param name="taskId">Specific task id to use.</param>
        /// <returns>Scheduled task id.</returns>
        Guid ScheduleTask(ISchedulable task, TimeSpan delay, Guid taskId);
    }
}
