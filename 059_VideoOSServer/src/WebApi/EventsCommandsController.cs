using System;
using System.Web.Http;
using System.Net;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    [RoutePrefix("api/recorders/{serviceid:guid}/commands/events")]
    public sealed class EventsCommandsController : ApiController
    {
        #region Fields

        private IRecorderCommManager _communicationManager;

        #endregion

        internal EventsCommandsController(IRecorderCommManager communicationManager)
        {
            this._communicationManager = communicationManager;
        }

		#region WebApi

		/// <summary>
		///   This method is called on a request to trigger event as global i.e from a recording server towards "ALL" recording servers.
		///   Command will later be sent to clients even if event isn't global.
		///   Command will have to pass all recording servers to check if event is global, before triggering for clients.
		///   Command will also be triggered from RuleCommandsController.
		///   This is a result of the /manualrulestart and /manualruledeactivate.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">GlobalEventModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("triggerglobalevent")]
		public IHttpActionResult TriggerEventAsGlobalCommand(Guid serviceId, [FromBody] GlobalEventModel model)
		{
			if (model == null)
			{
				return BadRequest();
			}

			// TriggerEventDto.CreateTriggerEvent converts the incoming event command before the
			// command is built.
			var response = new VideoOS.Common.Integration.Command.TriggerEventAsGlobalCommand(model.SourceId, TriggerEventDto.CreateTriggerEvent(model.EventCommand))
			{
				Token = model.Token
			};
			// SourceId is assigned again after construction, so it ends up as model.SourceId
			// whatever the constructor stores.
			response.SourceId = model.SourceId;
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
		/// This method is called on a request to trigger event as REMOTE on a remote site, as that site has devices on this server.
		/// Command will also be triggered from RemoteEventsMonitoringTask.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">ActivateUserDefinedEventOnRemoteSiteModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("activateuserdefinedeventonremotesite")]
		public IHttpActionResult ActivateUserDefinedEventOnRemoteSiteCommand(Guid serviceId, [FromBody] ActivateUserDefinedEventOnRemoteSiteModel model)
		{
			if (model == null)
			{
				return BadRequest();
			}

			// The event may be given by name or by ID in a single field and is passed on
			// unchanged.
			var response = new VideoOS.Common.Integration.Command.ActivateUserDefinedEventOnRemoteSiteCommand(model.SiteId, model.UserDefinedEventNameOrId, model.DeviceId)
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
