using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Exposes methods for executing Recording Server tasks.
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}/tasks")]
    public sealed class TaskController : ApiController
    {
        /// <summary>
        /// Set once by the internal constructor; the activator registered in Startup supplies it.
        /// </summary>
        private IRecorderCommManager _communicationManager;

        internal TaskController(IRecorderCommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Shows the progress of a task that is performed by a Recording Server.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="taskId">The Id of the Recording Server task.</param>
        /// <param name="model">Contains information about the progress of the task.</param>
        [HttpPatch, Route("{taskid:long}/updateprogress")]
        public IHttpActionResult UpdateRecorderTaskProgress(Guid serviceId, long taskId, [FromBody] UpdateRecorderTaskProgressModel model)
        {
            // Progress reports need a body; without one the request gets 400.
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                // Percent, status and end time are taken from the caller unchanged, with no range
                // check here.
                _communicationManager.UpdateRecorderTaskProgress(serviceId, taskId, model.PercentComplete, model.Details, model.Status, model.EndTime);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }
            catch (Utilities.Database.DatabaseException)
            {
                // Database failures become 500, so the recorder sees the update as failed instead
                // of lost.
                return InternalServerError();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Shows that a task performed by a Recording Server has succeeded.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="taskId">The Id of the Recording Server task.</param>
        /// <param name="model">Contains information about the progress of the task.</param>
        [HttpPost, Route("{taskid:long}/success")]
        public IHttpActionResult RecorderTaskSuccess(Guid serviceId, long taskId, [FromBody] RecorderTaskSuccessModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                // Success is written as 100 percent with status Succeeded, using this server's UTC
                // clock rather than a time from the caller.
                _communicationManager.UpdateRecorderTaskProgress(serviceId, taskId, 100, model.Result, (int)VideoOS.Management.VmoClient.AsyncTaskStatus.Succeeded, DateTime.UtcNow);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Shows that a task performed by a Recording Server has stopped.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="taskId">The Id of the Recording Server task.</param>
        [HttpPatch, Route("{taskid:long}/stopped")]
        public IHttpActionResult RecorderTaskStopped(Guid serviceId, long taskId)
        {
            // No body is needed; stopping is identified only by the route values.
            try
            {
                _communicationManager.StopRecorderTask(serviceId, taskId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }
            catch (Utilities.Database.DatabaseException)
            {
                return InternalServerError();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Shows that a task performed by a Recording Server has failed.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="taskId">The Id of the Recording Server task.</param>
        /// <param name="model">Contains information about the failure.</param>
        [HttpPatch, Route("{taskid:long}/failed")]
        public IHttpActionResult RecorderTaskFailed(Guid serviceId, long taskId, [FromBody] RecorderTaskFailedModel model)
        {
            // The failure message goes into the details column, so a body is required.
            if (model == null)
            {
                return BadRequest();
            }

            // Unlike progress and stop, database errors are not caught here and go on to the
            // global handler.
            try
            {
                // Hardcode write percentage 100 - failures are always finals
                _communicationManager.UpdateRecorderTaskProgress(serviceId, taskId, 100, model.ExceptionMessage, (int)VideoOS.Management.VmoClient.AsyncTaskStatus.Failed, DateTime.UtcNow);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Removes a specific Recording Server task from the list of tasks for a Recording Server.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="taskId">The Id of the Recording Server task.</param>
        [HttpPatch, Route("{taskid:long}/remove")]
        public IHttpActionResult RemoveRecorderTask(Guid serviceId, long taskId)
        {
            // The route is PATCH although the task is removed; clients must use that verb.
            try
            {
                _communicationManager.RemoveRecorderTask(serviceId, taskId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }
            catch (Utilities.Database.DatabaseException)
            {
                return InternalServerError();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Gets a list of Recording Server tasks.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="previousSequenceNumber">The last sequence number of the task request.</param>
        /// <returns><see cref="RecorderTaskModel"/> containing a list of tasks to be performed by the Recording Server. Tasks are named differently in Management Client and the PRIBEZO.
        /// In Management Client a task will be called an action.</returns>
        [HttpGet, Route("{previoussequencenumber:long}/recordertasks")]
        public IHttpActionResult GetRecorderTasks(Guid serviceId, long previousSequenceNumber)
        {
            // Stays null if the manager returns null; the loop below treats that as no tasks.
            ServerTaskDto[] taskSet = null;

            try
            {
                // previousSequenceNumber lets the recorder ask only for tasks it has not yet
                // received.
                taskSet = _communicationManager.GetRecorderTasks(serviceId, previousSequenceNumber);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            // Always returns a list, possibly empty, never null, so clients need no null check.
            List<TaskModel> taskModelList = new List<TaskModel>();
            if (taskSet != null)
            {
                foreach (var serverTaskDto in taskSet)
                {
                    var taskModel = new TaskModel(serverTaskDto);
                    taskModelList.Add(taskModel);
                }
            }

            return Ok(new RecorderTaskModel
            {
                Tasks = taskModelList
            });
        }

        /// <summary>
        /// Gets a list of Recording Server tasks that be stopped.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <returns><see cref="RecorderTaskModel"/> containing a list of tasks to be stopped at the Recording Server. Tasks are named differently in Management Client and the PRIBEZO.
        /// In Management Client a task will be called an action.</returns>
        [HttpGet, Route("recordertaskspendingstop")]
        public IHttpActionResult GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            // Tasks the server has marked for stopping; the recorder is expected to stop them and
            // report back through the stopped route.
            ServerTaskDto[] taskSet = null;

            try
            {
                taskSet = _communicationManager.GetRecorderTasksWithPendingStop(serviceId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            // Empty list when there is nothing to stop, never null.
            List<TaskModel> taskModelList = new List<TaskModel>();
            if (taskSet != null)
            {
                foreach (var serverTaskDto in taskSet)
                {
                    var taskModel = new TaskModel(serverTaskDto);
                    taskModelList.Add(taskModel);
                }
            }

            return Ok(new RecorderTaskModel
            {
                Tasks = taskModelList
            });
        }
    }
}
