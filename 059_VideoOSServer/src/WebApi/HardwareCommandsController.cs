using System;
using System.Web.Http;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

using HardwareCommand = VideoOS.Common.Integration.Command;

namespace VideoOS.Server.WebApi
{
	[RoutePrefix("api/recorders/{serviceid:guid}/commands/hardware")]
	public sealed class HardwareCommandsController : ApiController
	{
		#region Fields

		private IRecorderCommManager _communicationManager;

        #endregion

        internal HardwareCommandsController(IRecorderCommManager communicationManager)
        {
            this._communicationManager = communicationManager;
        }

 		#region WebApi

		/// <summary>
		/// This method is called on a request from a recording server when a read only setting has been changed with a driver. 
		/// Command will also be triggered from UpdateReadOnlySettingsTask.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">UpdateHardwareReadOnlySettingsModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("updatereadonlysettings")]
		public IHttpActionResult UpdateReadOnlySettings(Guid serviceId, [FromBody] UpdateHardwareReadOnlySettingsModel model)
		{
			if (model == null)
			{
				return BadRequest();
			}

			// The changed settings are sent on as XML text and are not parsed here.
			var serverResponse = new HardwareCommand.UpdateHardwareReadOnlySettingsCommand(model.HardwareId, model.UpdatedSettingsXml)
			{
				Token = model.Token
			};

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, serverResponse);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(System.Net.HttpStatusCode.NoContent);
		}

		/// <summary>
		/// This method is called on a request from a recording server when the driver version of a device has changed. 
		/// Command will also be triggered from UpdateHardwareDriverTask.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">UpdateHardwareDriverModel</param>
		/// <returns></returns>
		[HttpPost]
		[Route("updatedriver")]
		public IHttpActionResult UpdateDriver(Guid serviceId, [FromBody]UpdateHardwareDriverModel model)
		{
			if (model == null)
			{
				return BadRequest();
			}
			// The model is compiled into a data set and wrapped with its update times before the
			// driver-change command is sent.
			var systemConfigurationDto = new SystemConfigurationDto(model.CompileDataSet()) { LastUpdate = model.LastUpdate, NextUpdate = model.NextUpdate };
			var serverResponse = new HardwareCommand.UpdateHardwareDriverCommand(systemConfigurationDto)
			{
				Token = model.Token
			};

			try
			{
				_communicationManager.ProcessReceivedCommand(serviceId, serverResponse);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}
			return StatusCode(System.Net.HttpStatusCode.NoContent);
		}
		#endregion
	}
}
