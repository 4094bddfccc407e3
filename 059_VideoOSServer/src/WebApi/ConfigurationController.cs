using System;
using System.Web.Http;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
	[RoutePrefix("api/recorders/{serviceid:guid}/configuration")]
	public sealed class ConfigurationController : ApiController
	{
		#region Fields

		private IRecorderCommManager _communicationManager;
        private readonly IWebApiConfig _webApiConfig;

        #endregion

		internal ConfigurationController(IRecorderCommManager communicationManager, IWebApiConfig config)
		{
			this._communicationManager = communicationManager;
            this._webApiConfig = config;
		}

		#region WebApi

		/// <summary>
		///   GetCompleteConfigurationDto received from recording server.
		///   This method is called on request.
		/// </summary>
		/// <param name="serviceId"> Id of a unique device </param>
		/// <param name="model">model containing two version dto to get complete config from</param>
		/// <returns> </returns>
		[HttpGet]
		[Route("complete/{ConfigDto}/{SecurityDto}")]
		public IHttpActionResult Get(Guid serviceId, [FromUri] GetCompleteConfigurationModel model)
		{
            if (model == null)
            {
                return BadRequest();
            }

            // An incompatible recorder is refused before the work slot is taken, so no release is
            // needed on this path.
            bool isConfigurationCompatible;

            try
            {
                isConfigurationCompatible = this._communicationManager.IsConfigurationCompatible(serviceId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            if (!isConfigurationCompatible)
            {
                return BadRequest();
            }

            // Limits concurrent complete-configuration builds. When no slot is free the recorder
            // gets 503 with a retry-after in whole seconds; for example a 90.5 s setting sends 90.
            if (!this._communicationManager.RequestGetCompleteConfigurationWork())
            {
                return new ServiceUnavailableStatusCodeResult((int)this._webApiConfig.SleepBetweenGetCompleteConfigurationReconnection.TotalSeconds, Request);
            }

            // The finally block releases the slot on success, on not-found and on any other
            // exception, so slots are never leaked once acquired.
            try
            {
                return Ok(this._communicationManager.GetCompleteConfigurationDto(serviceId, model.ConfigDto, model.SecurityDto, false));
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }
            finally
            {
                this._communicationManager.ReleaseGetCompleteConfigurationWork();
            }
        }

        /// <summary>
        /// GetCurrentConfigurationVersions
        /// </summary>
        /// <param name="serviceId"> Id of a unique device </param>
        /// <returns> model containing 3 version strings: ConfigurationVersion, SecurityVersion and TokenVersion </returns>
        [HttpGet]
        [Route("currentversions")]
        public IHttpActionResult GetCurrentConfigurationVersions(Guid serviceId)
		{
            VideoOS.Common.Integration.Communication.ConfigurationVersionDto configurationVersions;

            try
            {
                // Only a missing recorder maps to 404; other exceptions propagate to the
                // framework.
                configurationVersions = _communicationManager.GetCurrentConfigurationVersions(serviceId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            CurrentConfigurationVersionsModel currentConfigVersions = new CurrentConfigurationVersionsModel { ConfigVersion = configurationVersions.ConfigVersion, SecurityVersion = configurationVersions.SecurityVersion, TokenVersion = configurationVersions.TokenVersion };

            return Ok(currentConfigVersions);
        }

        /// <summary>
        /// Possibility for the recording servers to set their specific configurations in the management server.
        /// This method is called on request.
        /// </summary>
        /// <param name="serviceId">recorder Id</param>
        /// <param name="model">model with the configurations</param>
        /// <returns> </returns>
        [HttpPost]
		[Route("setrecorderspecificconfiguration")]
        public IHttpActionResult SetRecorderSpecificConfiguration(Guid serviceId, [FromBody]RecorderSpecificConfigurationModel model)
		{
			// Web API leaves a missing or unparsable body as null.
			if (model == null)
			{
				return BadRequest();
			}

			try
			{
				var systemConfigurationDto = new VideoOS.Common.Integration.Communication.SystemConfigurationDto(model.CompileDataSet()) { LastUpdate = model.LastUpdate, NextUpdate = model.NextUpdate };

				var recorderSpecificConfigurationDto = new VideoOS.Common.Integration.Communication.RecorderSpecificConfigurationDto(systemConfigurationDto, model.AdditionalConfiguration);

				var communicationManagerResponse = _communicationManager.SetRecorderSpecificConfiguration(
					serviceId,
					model.RecorderId,
					recorderSpecificConfigurationDto,
					false);

				return Ok(communicationManagerResponse);
			}
			catch (RecorderNotFoundException)
			{
				// An unknown recorder is answered with 200 and NoAction instead of 404, unlike the
				// other endpoints here.
				return Ok(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.NoAction);
			}
		}

        /// <summary>
        /// IsConfigurationCompatible checks whether the management server supports using the web API calls towards recorders to fetch configurations.
        /// This method is called on request.
        /// </summary>
        /// <param name="serviceId"> Id of a unique device </param>
        /// <returns> true if configuration is compatible, otherwise false </returns>
        [HttpGet]
		[Route("compatible")]
		public IHttpActionResult IsConfigurationCompatible(Guid serviceId)
		{
			bool isConfigurationCompatible;

			try
			{
				isConfigurationCompatible = _communicationManager.IsConfigurationCompatible(serviceId);
			}
			catch (RecorderNotFoundException)
			{
				return NotFound();
			}

			// The flag is returned as 200 with a bool body; false is not an error status.
			return Ok(isConfigurationCompatible);
		}

		#endregion
	}
}
