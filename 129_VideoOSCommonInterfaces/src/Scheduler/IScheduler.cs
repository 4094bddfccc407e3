using System;

namespace VideoOS.Common.Interfaces.Scheduler
{
    /// <summary>
    /// Interface for scheduling and managing tasks that execute at specific times or after delays.
    /// The scheduler allows you to schedule tasks to run at a specific point in time (DateTime)
    /// or after a delay (from current time), with options to control thread execution behavior.
    /// </summary>
    public interface IScheduler
    {
        /// <summary>
        /// Gets or sets a value indicating whether to always use separate threads for scheduled tasks.
        /// When true, all scheduled tasks will run in separate threads rather than potentially
        /// sharing threads. This can be useful for long-running or blocking tasks.
        /// </summary>
        bool AlwaysUseSeparateThreads { get; set; }

        /// <summary>
        /// Cancels all scheduled tasks that have not yet been executed.
        /// Any tasks currently pending execution will be removed from the scheduler.
        /// Tasks that are already executing will continue until completion.
        /// </summary>
        void CancelAllTasks();

        /// <summary>
        /// Cancels a specific scheduled task by its unique identifier.
        /// If the task has not yet been executed, it will be removed from the scheduler.
        /// Tasks that are already executing cannot be cancelled by this method.
        /// </summary>
        /// <param name="taskId">The unique identifier of the task to cancel.</param>
        /// <returns>The task that was cancelled, or null if the task was not found or already executed.</returns>
        ISchedulable CancelTask(Guid taskId);

        /// <summary>
        /// Finds a scheduled task by its unique identifier.
        /// This allows you to check if a task is still scheduled and retrieve it for inspection.
        /// </summary>
        /// <param name="taskId">The unique identifier of the task to find.</param>
        /// <returns>The task with the specified ID, or null if not found.</returns>
        ISchedulable FindTask(Guid taskId);

        /// <summary>
        /// Gets information about all currently scheduled tasks.
        /// Returns metadata about tasks that are pending execution, including their
        /// scheduled execution times and identifiers.
        /// </summary>
        /// <returns>An array of TaskInfo objects containing information about all scheduled tasks.</returns>
        TaskInfo[] GetAllScheduledTasks();

        /// <summary>
        /// Schedules a task to execute at a specific point in time.
        /// A new unique task identifier will be automatically generated for this task.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="utcTime">The UTC time at which the task should be executed.</param>
        /// <returns>A unique identifier for the scheduled task.</returns>
        Guid ScheduleTask(ISchedulable task, DateTime utcTime);

        /// <summary>
        /// Schedules a task to execute after a delay from the current time.
        /// A new unique task identifier will be automatically generated for this task.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="delay">The delay in milliseconds from the current time.</param>
        /// <returns>A unique identifier for the scheduled task.</returns>
        Guid ScheduleTask(ISchedulable task, Int64 delay);

        /// <summary>
        /// Schedules a task to execute after a TimeSpan delay from the current time.
        /// A new unique task identifier will be automatically generated for this task.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="delay">The delay as a TimeSpan from the current time.</param>
        /// <returns>A unique identifier for the scheduled task.</returns>
        Guid ScheduleTask(ISchedulable task, System.TimeSpan delay);

        /// <summary>
        /// Schedules a task to execute at a specific point in time with a specified task ID.
        /// If a task with the same ID already exists, it may be replaced.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="utcTime">The UTC time at which the task should be executed.</param>
        /// <param name="taskId">The unique identifier to assign to this task.</param>
        /// <returns>The task identifier (same as the provided taskId parameter).</returns>
        Guid ScheduleTask(ISchedulable task, DateTime utcTime, Guid taskId);

        /// <summary>
        /// Schedules a task to execute after a delay from current time with a specified task ID.
        /// If a task with the same ID already exists, it may be replaced.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="delay">The delay in milliseconds from the current time.</param>
        /// <param name="taskId">The unique identifier to assign to this task.</param>
        /// <returns>The task identifier (same as the provided taskId parameter).</returns>
        Guid ScheduleTask(ISchedulable task, Int64 delay, Guid taskId);

        /// <summary>
        /// Schedules a task to execute after a TimeSpan delay from the current time with a specified task ID.
        /// If a task with the same ID already exists, it may be replaced.
        /// </summary>
        /// <param name="task">The task to execute. Must implement ISchedulable.</param>
        /// <param name="delay">The delay as a TimeSpan from the current time.</param>
        /// <param name="taskId">The unique identifier to assign to this task.</param>
        /// <returns>The task identifier (same as the provided taskId parameter).</returns>
        Guid ScheduleTask(ISchedulable task, System.TimeSpan delay, Guid taskId);
    }
}
