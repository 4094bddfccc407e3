using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Tasks
{
    /// <summary>
    /// Provides remote access to the tasks in the task queue (for the local recording server).
    /// </summary>
    public interface ITaskAccessor
    {
        /// <summary>
        /// Query for tasks that have been assigned to the recording server to execute since the specified sequence number.
        /// </summary>
        /// <param name="lastSequenceNumber">The last task sequence number known to the recording server (pass 0 at initial startup).</param>
        /// <returns>An array containing the new recording server tasks - or an empty array if there are no new tasks.</returns>
        ServerTaskDto[] QueryTasks(long lastSequenceNumber);

        /// <summary>
        /// Query for tasks that have been requested to stopped by the Management Server.
        /// </summary>
        /// <returns>An array containing tasks requested to stopped - or an empty array if returned in this method.</returns>
        ServerTaskDto[] QueryStoppingTasks();

        /// <summary>
        /// Update the progress status of an assigned task. Also used to update the status to "Running" when the task is started.
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="percentComplete">The percent complete of the task (a value between 0 and 100).</param>
        /// <param name="details">Progress details/description.</param>
        /// <param name="status">
        /// The status as defined by <see cref="VideoOS.Common.Integration.Communication.TaskStatus"/>.
        /// </param>
        /// <param name="endTime">
        /// Use <see cref="DateTime.MinValue"/> for tasks currently running - or the time when the task completed if it has completed.
        /// </param>
        void UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);

        /// <summary>
        /// Update the progress status of an assigned task. Also used to update the status to "Running" when the task is started. 
        /// Completion is performed asynchronously.
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="percentComplete">The percent complete of the task (a value between 0 and 100).</param>
        /// <param name="details">Progress details/description.</param>
        /// <param name="status">
        /// The status as defined by <see cref="VideoOS.Common.Integration.Communication.TaskStatus"/>.
        /// </param>
        /// <param name="endTime">
        /// Use <see cref="DateTime.MinValue"/> for tasks currently running - or the time when the task completed if it has completed.
        /// </param>
        void UpdateTaskProgressAsync(long taskId, int percentComplete, string details, int status, DateTime endTime);

        /// <summary>
        /// Update a task succeeded and provide optional results (for specified task ID).
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="result">Results in string format (optional).</param>
        void UpdateTaskSucceeded(long taskId, string result);

        /// <summary>
        /// Update a task succeeded and provide optional results (for specified task ID).
        /// Completion is performed asynchronously.
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="result">Results in string format (optional).</param>
        void UpdateTaskSucceededAsync(long taskId, string result);

        /// <summary>
        /// Update a task as failed and provide optional error information (for specified task ID).
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="description">The short description of the task error, if available.</param>
        /// <param name="isFatal">True if the task failure is fatal. This will prevent that the task is retried.</param>
        /// <param name="exceptionMessage">The full details of an exception for debugging purpose, if available..</param>
        void UpdateTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);

        /// <summary>
        /// Update a task as failed and provide optional error information (for specified task ID).
        /// Completion is performed asynchronously.
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        /// <param name="description">The short description of the task error, if available.</param>
        /// <param name="isFatal">True if the task failure is fatal. This will prevent that the task is retried.</param>
        /// <param name="exceptionMessage">The full details of an exception for debugging purpose, if available..</param>
        void UpdateTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage);

        /// <summary>
        /// Update task as stopped (for specified task ID).
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        void UpdateTaskStopped(long taskId);

        /// <summary>
        /// Update task as stopped (for specified task ID).
        /// Completion is performed asynchronously.
        /// </summary>
        /// <param name="taskId">The ID of the task to update.</param>
        void UpdateTaskStoppedAsync(long taskId);

        /// <summary>
        /// Remove a task from the database (for specified task ID).
        /// </summary>
        /// <param name="taskId">The ID of the task to remove.</param>
        void RemoveTask(long taskId);

        /// <summary>
        /// Remove a task from the database (for specified task ID).
        /// Completion is performed asynchronously.
        /// </summary>
        /// <param name="taskId">The ID of the task to remove.</param>
        void RemoveTaskAsync(long taskId);
    }
}
