using System;
using System.Linq;
using System.Net;
using System.Web.Http;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    [RoutePrefix("api/recorders/{serviceid:guid}/commands/database")]
    public sealed class DatabaseCommandsController : ApiController
    {
        #region Fields

        private IRecorderCommManager _communicationManager;

        #endregion

        internal DatabaseCommandsController(IRecorderCommManager communicationManager)
        {
            this._communicationManager = communicationManager;
        }

		#region WebApi

		/// <summary>
		/// This method is called on a request from recorder to report media status. 
		/// Command will also be triggered from ReportMediaStatusDbTask.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">ReportMediaStatusModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("reportmediastatus")]
		public IHttpActionResult ReportMediaStatusCommand(Guid serviceId, [FromBody] ReportMediaStatusModel model)
		{
			// Every handler here rejects a missing body with 400 before building a command.
			if (model == null)
			{
				return BadRequest();
			}

			// A missing MediaStatus or TrackStatus list becomes an empty array, so the command
			// never holds null lists.
			var status = model.MediaStatus != null
				? model.MediaStatus.Select(mediaStatus => new VideoOS.Common.Integration.Command.MediaStatusEntry2(mediaStatus.DeviceId, mediaStatus.MediaRetentionTime)).ToArray()
				: new MediaStatusEntry2[0];

			var trackStatuses = model.TrackStatus != null
				? model.TrackStatus.Select(trackStatus => new VideoOS.Common.Integration.Command.TrackStatusEntry(trackStatus.TrackId, trackStatus.MediaTime)).ToArray()
				: new TrackStatusEntry[0];

			// The token from the request is copied onto the command so the manager can match it to
			// the sender.
			var response = new VideoOS.Common.Integration.Command.ReportMediaStatusCommand(status.ToArray(), trackStatuses.ToArray()) { Token = model.Token };

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			// Success returns 204 with no body; the command's outcome is not reported back to the
			// recorder.
			return StatusCode(HttpStatusCode.NoContent);
		}

		/// <summary>
		/// This method is called on a request from recorder. Data will be reported when recorder has committed the data.
		/// Command will also be triggered from ReportMediaCommittedToDatabaseTask.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">ReportMediaCommittedToDatabaseModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("reportmediacommittedtodatabase")]
		public IHttpActionResult ReportMediaCommittedToDatabaseCommand(Guid serviceId, [FromBody] ReportMediaCommittedToDatabaseModel model)
		{
			if (model == null) return BadRequest();

			var response = new ReportMediaCommittedToDatabaseCommand(model.DeviceId, model.StartTime, model.EndTime) { Token = model.Token };

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(HttpStatusCode.NoContent);
		}

		/// <summary>
		/// This method is called on a request from recorder to report devices have manual recording state. 
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">ReportManualRecordingStateModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("reportmanualrecordingstate")]
		public IHttpActionResult ReportManualRecordingStateCommand(Guid serviceId, [FromBody] ReportManualRecordingStateModel model)
		{
			if (model == null)
			{
				return BadRequest();
			}

			var response = new ReportManualRecordingStateCommand(model.DeviceId, model.IsManualRecording) { Token = model.Token };

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(HttpStatusCode.NoContent);
		}

        /// <summary>
        /// This method is called on a request from a recording server to add one or more bookmarks on devices/cameras belonging to that recording server.
        /// Command will also be triggered from AddBookmarkTask.
        /// </summary>
        /// <param name="serviceId"> Id of a unique device </param>
        /// <param name="model">AddBookmarkModel</param>
        /// <returns></returns>
        [HttpPost]
        [Route("addbookmark")]
        public IHttpActionResult AddBookmarkCommand(Guid serviceId, [FromBody] AddBookmarkModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // DeviceIds may be null, and then null is passed to the command instead of an empty
            // array.
            var response = new AddBookmarkCommand(model.DeviceIds?.ToArray(), model.Header, model.Description,
                model.TimeTrigged, model.TimeBefore, model.TimeAfter) {Token = model.Token};

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(HttpStatusCode.NoContent);
		}

        /// <summary>
        /// This method is called on a request from a recording server to activate archiving. 
        /// Command will also be triggered from ActivateArchivingTask.
        /// </summary>
        /// <param name="serviceId"> Id of a unique device </param>
        /// <param name="model">ActivateArchivingModel</param>
        /// <returns></returns>
        [HttpPost]
        [Route("activatearchiving")]
        public IHttpActionResult ActivateArchivingCommand(Guid serviceId, [FromBody] ActivateArchivingModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var response = new ActivateArchivingCommand(model.ArchiveStorageId)
            {
                Token = model.Token
            };

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(HttpStatusCode.NoContent);
		}

        /// <summary>
        /// This method is called on a request from a recording server when a running Edge backup job has updated.
        /// Command will also be triggered from EdgeJobUpdatedDbTask.
        /// </summary>
        /// <param name="serviceId"> Id of a unique device </param>
        /// <param name="model">EdgeJobUpdatedModel</param>
        /// <returns></returns>
        [HttpPost]
        [Route("edgejobupdated")]
        public IHttpActionResult EdgeJobUpdatedCommand(Guid serviceId, [FromBody] EdgeJobUpdatedModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var response = new EdgeJobUpdatedCommand(model.DeviceId, model.StartTime, model.EndTime)
            {
                Token = model.Token
            };

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, response);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(HttpStatusCode.NoContent);
		}
		#endregion
	}
}
