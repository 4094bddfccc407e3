/*
 * Bridges the server's task table to its task-processing code. ServerTaskAccessor reads pending
 * and stop-requested tasks for one fixed service id, and writes progress, success, failure, stop
 * and removal through the static TaskHandling calls. Database read failures are logged and turned
 * into empty arrays, so a polling caller simply sees no work. Each write has an Async twin that
 * queues the same call on a long-running task and returns at once. GetDevicePresetsSessionData is
 * a separate session record, looked up by id through SessionDataManager.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Server.Tasks
{
    internal sealed class GetDevicePresetsSessionData : SessionData
    {
        public GetDevicePresetsSessionData() : base(TimeSpan.FromMinutes(5))
        {
        }

        public String PresetXml
        { get; set; }
        public string DeviceId
        { get; set; }

        /// <summary>
        /// The as cast yields null when the record stored under id is some other SessionData type,
        /// so callers must null-check the result.
        /// </summary>
        public static GetDevicePresetsSessionData Query(long id)
        {
            return SessionDataManager.Instance.Query(id) as GetDevicePresetsSessionData;
        }
    }

    internal class ServerTaskAccessor : ITaskAccessor
    {
        /// <summary>
        /// Fixed id of this server service; both queries below pass it to TaskHandling, so they ask
        /// only for tasks under this id.
        /// </summary>
        private static readonly Guid ServerServiceId = new Guid("909749AE-88C4-4780-A381-383D691E98FA");

        private readonly ILogger _logger;

        public ServerTaskAccessor(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _logger = logger;
        }

        /// <summary>
        /// Passes lastSequenceNumber straight to TaskHandling.GetPendingTasks. A DatabaseException
        /// is logged as a warning and yields an empty array rather than null, so a failed read
        /// looks the same to the caller as having no pending tasks.
        /// </summary>
        public ServerTaskDto[] QueryTasks(long lastSequenceNumber)
        {
            try
            {
                return TaskHandling.GetPendingTasks(ServerServiceId, lastSequenceNumber);
            }
            catch (Utilities.Database.DatabaseException ex)
            {
                _logger.LogWarning("GetRecorderTasks() failed. Exception: {Exception}", ex);
                return new ServerTaskDto[] { };
            }
        }

        /// <summary>
        /// Same failure handling as QueryTasks: a database error becomes an empty array after a
        /// warning.
        /// </summary>
        public ServerTaskDto[] QueryStoppingTasks()
        {
            try
            {
                return TaskHandling.GetTasksWithPendingStop(ServerServiceId);
            }
            catch (Utilities.Database.DatabaseException ex)
            {
                _logger.LogWarning("GetTasksWithPendingStop() failed. Exception: {Exception}", ex);
                return new ServerTaskDto[] { };
            }
        }

        public void UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            TaskHandling.UpdateTaskProgress(taskId, percentComplete, details, status, endTime);
        }

        /// <summary>
        /// Fire-and-forget: LongRunning hints the scheduler to use a dedicated thread, and the
        /// method returns before the write happens. Because the Task is discarded, the caller never
        /// sees any exception the write throws; the other Async methods below behave the same way.
        /// </summary>
        public void UpdateTaskProgressAsync(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateTaskProgress(taskId, percentComplete, details, status, endTime);
            }, TaskCreationOptions.LongRunning);
        }

        public void UpdateTaskSucceeded(long taskId, string result)
        {
            // A success is recorded as 100 percent, status Succeeded, with result as the details
            // text and the current UTC time as end time.
            TaskHandling.UpdateTaskProgress(taskId, 100, result, (int)VideoOS.Management.VmoClient.AsyncTaskStatus.Succeeded, DateTime.UtcNow);
        }

        public void UpdateTaskSucceededAsync(long taskId, string result)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateTaskSucceeded(taskId, result);
            }, TaskCreationOptions.LongRunning);
        }

        public void UpdateTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            // Failure is stored like success, but with status Failed and exceptionMessage as the
            // details text.
            TaskHandling.UpdateTaskProgress(taskId, 100, exceptionMessage, (int)VideoOS.Management.VmoClient.AsyncTaskStatus.Failed, DateTime.UtcNow);
        }

        public void UpdateTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateTaskFailed(taskId, description, isFatal, exceptionMessage);
            }, TaskCreationOptions.LongRunning);
        }

        public void UpdateTaskStopped(long taskId)
        {
            TaskHandling.StopTask(taskId);
        }

        public void UpdateTaskStoppedAsync(long taskId)
        {
            Task.Factory.StartNew(() =>
            {
                UpdateTaskStopped(taskId);
            }, TaskCreationOptions.LongRunning);
        }

        public void RemoveTask(long taskId)
        {
            TaskHandling.RemoveTask(taskId);
        }

        public void RemoveTaskAsync(long taskId)
        {
            Task.Factory.StartNew(() =>
            {
                RemoveTask(taskId);
            }, TaskCreationOptions.LongRunning);
        }
    }
}
