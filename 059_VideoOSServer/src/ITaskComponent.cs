using System;

namespace VideoOS.Server
{
    /// <summary>
    /// Server task data access component.
    /// </summary>
    internal interface ITaskComponent : IDisposable
    {
        /// <summary>
        /// Creates a task.
        /// </summary>
        /// <param name="type">The task type.</param>
        /// <param name="serviceId">The service id.</param>
        /// <param name="data">The task data.</param>
        /// <param name="percentComplete">The percentage completed.</param>
        /// <param name="startTime">The start time.</param>
        /// <returns>The id of the created task.</returns>
        long CreateTask(string type, Guid serviceId, string data, int percentComplete, DateTime startTime);

        /// <summary>
        /// Gets the pending tasks.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="sequenceNumber">Get tasks added since sequenceNumber.</param>
        /// <returns>An array of raw server tasks.</returns>
        TaskHandling.RawServerTask[] GetPendingTasks(Guid serviceId, long sequenceNumber);

        /// <summary>
        /// Gets the tasks of the specified type.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="type">The task type.</param>
        /// <returns>An array of raw server tasks.</returns>
        TaskHandling.RawServerTask[] GetTasksByType(Guid serviceId, string type);

        /// <summary>
        /// Gets the tasks with a pending stop.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <returns>An array of raw server tasks.</returns>
        TaskHandling.RawServerTask[] GetTasksWithPendingStop(Guid serviceId);

        /// <summary>
        /// Removes the task.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        void RemoveTask(long taskId);

        /// <summary>
        /// Removes the tasks of the specified devices.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        void RemoveTasksByDeviceIds(Guid[] deviceIds);

        /// <summary>
        /// Stops the task.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <returns>The result of the stop request.</returns>
        string StopTask(long taskId);

        /// <summary>
        /// Updates the task progress.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="percentComplete">The percentage completed.</param>
        /// <param name="details">The details.</param>
        /// <param name="status">The status.</param>
        /// <param name="endTime">The end time.</param>
        /// <returns>The result of the update.</returns>
        string UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
    }
}
