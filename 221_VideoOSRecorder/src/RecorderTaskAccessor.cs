/*
 * Wraps the recorder's communication manager, reached through the Recorder.Instance singleton, so
 * the shared task framework can query tasks and report their progress, success, failure, stop and
 * removal. Each method forwards its arguments unchanged to the matching manager call inside the
 * same try/catch. OutOfMemoryException propagates, and any other exception is logged as a warning
 * and absorbed. As a result, the two query methods always hand back an array and never null, and
 * the report methods never throw for ordinary failures. No state is kept besides the logger, so
 * calls may come in any order.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Recorder
{
    internal sealed class RecorderTaskAccessor : ITaskAccessor
    {
        /// <summary>
        /// Assigned once by the constructor and used only inside the catch blocks.
        /// </summary>
        private ILogger logger;

        public RecorderTaskAccessor(ILogger logger)
        {
            // The logger is checked up front because every failure path below writes through it,
            // and a null logger there would raise a new exception from inside a catch block.
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            this.logger = logger;
        }

        /// <summary>
        /// lastSequenceNumber is passed straight through to the manager, which decides what it
        /// means. Callers can rely on an array in every non-fatal case, so they can loop over the
        /// result without a null check.
        /// </summary>
        public ServerTaskDto[] QueryTasks(long lastSequenceNumber)
        {
            try
            {
                var res = Recorder.Instance.CommunicationManager.GetRecorderTasks(lastSequenceNumber);
                // A null reply is turned into an empty array so that it looks the same as a reply
                // that contains no tasks.
                if (res == null)
                    res = new ServerTaskDto[0];
                return res;
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown unchanged because the general catch below would
                // otherwise absorb it. Every method in this class repeats this pair of catches.
                throw;
            }
            catch (Exception ex)
            {
                // The failure is only logged. Returning an empty array means the caller cannot
                // tell a failed query apart from one that found no tasks.
                logger.LogWarning("GetRecorderTasks() failed. Exception: {Exception}", ex);
                return new ServerTaskDto[0];
            }
        }

        /// <summary>
        /// Same contract as QueryTasks, but it asks only for tasks that have a stop pending: null
        /// or a failure becomes an empty array.
        /// </summary>
        public ServerTaskDto[] QueryStoppingTasks()
        {
            try
            {
                var res = Recorder.Instance.CommunicationManager.GetRecorderTasksWithPendingStop();
                if (res == null)
                    res = new ServerTaskDto[0];
                return res;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("GetAllStoppingRecorderTasks() failed. Exception: {Exception}", ex);
                return new ServerTaskDto[0];
            }
        }

        /// <summary>
        /// Reports progress for taskId. A failed call is logged and dropped, so the caller gets no
        /// sign that the update did not arrive.
        /// </summary>
        public void UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            try
            {
                Recorder.Instance.CommunicationManager.UpdateRecorderTaskProgress(taskId, percentComplete, details, status, endTime);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("UpdateRecorderTaskProgress() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Calls the manager's Async variant and discards whatever it returns. Only exceptions
        /// thrown while the call is being made reach the catch.
        /// </summary>
        public void UpdateTaskProgressAsync(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            try
            {
                Recorder.Instance.CommunicationManager.UpdateRecorderTaskProgressAsync(taskId, percentComplete, details, status, endTime);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("UpdateRecorderTaskProgressAsync() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Marks taskId as succeeded with the result text. As with every report method here,
        /// failures end in a warning instead of an exception.
        /// </summary>
        public void UpdateTaskSucceeded(long taskId, string result)
        {
            try
            {
                Recorder.Instance.CommunicationManager.RecorderTaskSucceeded(taskId, result);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskSucceeded() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Async counterpart of UpdateTaskSucceeded. Its return value is discarded, as in the other
        /// Async methods.
        /// </summary>
        public void UpdateTaskSucceededAsync(long taskId, string result)
        {
            try
            {
               Recorder.Instance.CommunicationManager.RecorderTaskSucceededAsync(taskId, result);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskSucceededAsync() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Passes the description, the isFatal flag and the exception text through unchanged. The
        /// manager decides what a fatal failure means.
        /// </summary>
        public void UpdateTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            try
            {
                Recorder.Instance.CommunicationManager.RecorderTaskFailed(taskId, description, isFatal, exceptionMessage);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskFailed() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Async counterpart of UpdateTaskFailed, with the same arguments and the same way of
        /// absorbing errors.
        /// </summary>
        public void UpdateTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            try
            {
               Recorder.Instance.CommunicationManager.RecorderTaskFailedAsync(taskId, description, isFatal, exceptionMessage);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskFailedAsync() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Reports that taskId has stopped. Any error is logged and absorbed.
        /// </summary>
        public void UpdateTaskStopped(long taskId)
        {
            try
            {
                Recorder.Instance.CommunicationManager.RecorderTaskStopped(taskId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskStopped() failed. Exception: {Exception}", ex);
            }
        }

        public void UpdateTaskStoppedAsync(long taskId)
        {
            try
            {
               Recorder.Instance.CommunicationManager.RecorderTaskStoppedAsync(taskId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RecorderTaskStoppedAsync() failed. Exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Asks the manager to remove taskId. A failure leaves the task wherever the manager had it
        /// and only produces a warning.
        /// </summary>
        public void RemoveTask(long taskId)
        {
            try
            {
                Recorder.Instance.CommunicationManager.RemoveRecorderTask(taskId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RemoveRecorderTask() failed. Exception: {Exception}", ex);
            }
        }

        public void RemoveTaskAsync(long taskId)
        {
            try
            {
                Recorder.Instance.CommunicationManager.RemoveRecorderTaskAsync(taskId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.LogWarning("RemoveRecorderTaskAsync() failed. Exception: {Exception}", ex);
            }
        }
    }
}
