/*
 * Receives configuration posts under api/commands/configuration and turns each one into a recorder
 * work command for the shared ICommManager. Each action answers a null body with 400. Otherwise it
 * builds a DTO or command from the posted model, copies the model's Token onto the command, passes
 * it with the model's CallContext to ProcessCommand, and answers 204 with no body. The manager is
 * the only state, and it is supplied once through the internal constructor. Callers learn only
 * that the request was dispatched, because no action returns anything the command produces.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Web.Http;

using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// Handles what is based on the /api/commands/configuration route
    /// </summary>
    [RoutePrefix("api/commands/configuration")]
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public sealed class ConfigurationController : ApiController
    {
        /// <summary>
        /// Command sink shared by all four actions. It is assigned only in the constructor, so
        /// every action relies on it being set.
        /// </summary>
        private ICommManager _communicationManager;

        /// <summary>
        /// Internal, so instances come from the recorder's controller activator, which passes in
        /// the communication manager.
        /// </summary>
        internal ConfigurationController(ICommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }
        /// <summary>
        /// Handles the ReplaceHardware command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("replacehardware")]
        public IHttpActionResult ReplaceHardware([FromBody]SystemConfigurationModel model)
        {
            // The model is null when the body is empty or could not be bound to the model type,
            // and then nothing is dispatched.
            if (model == null)
            {
                return BadRequest();
            }

            // The DTO is built only from the compiled data set, so the LastUpdate and NextUpdate
            // values have to be copied across separately below.
            var systemConfigurationDto = new SystemConfigurationDto(model.CompileDataSet());
            systemConfigurationDto.LastUpdate = model.LastUpdate;
            systemConfigurationDto.NextUpdate = model.NextUpdate;

            var workCommand = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfigurationDto);
            // The Token must be on the command before it is handed to the manager, because the
            // manager receives no other copy of it.
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            // 204 is returned as soon as ProcessCommand returns, and no result from the command
            // comes back in this response.
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the UpdateSystemConfiguration command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("update")]
        public IHttpActionResult UpdateSystemConfiguration([FromBody]SystemConfigurationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var systemConfigurationDto = new SystemConfigurationDto(model.CompileDataSet());
            systemConfigurationDto.LastUpdate = model.LastUpdate;
            systemConfigurationDto.NextUpdate = model.NextUpdate;

            // The DTO is built the same way as in ReplaceHardware and only the command type
            // differs, so the two routes differ in how the command is handled, not in the payload.
            var workCommand = new UpdateSystemConfigurationCommand(systemConfigurationDto);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the UpdateSecurityConfiguration command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("securityupdate")]
        public IHttpActionResult UpdateSecurityConfiguration([FromBody]SecurityConfigurationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Security configuration follows the same pattern of compiling the data set and then
            // copying the timestamps, using the security DTO type.
            var securityConfigurationDto = new SecurityConfigurationDto(model.CompileDataSet());
            securityConfigurationDto.LastUpdate = model.LastUpdate;
            securityConfigurationDto.NextUpdate = model.NextUpdate;

            var workCommand = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the UpdateUserSecurityTokens command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("securityupdatetokens")]
        public IHttpActionResult UpdateUserSecurityTokens([FromBody]SecurityUserTokensModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Unlike the other actions, this one takes the tokens DTO straight from the model,
            // with no compile step and no timestamps.
            var workCommand = new UpdateUserSecurityTokensCommand(model.SecurityTokensDto);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

    }
}
