/*
 * Receives recorder status updates, wraps them as an UpdateRecorderStatusCommand that carries the
 * recorder's token, and hands the command to the communication manager for processing. A null body
 * gives 400, an unknown recorder gives 404, and success gives 204 with no content.
 */
using System;
using System.Web.Http;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.WebApi.Customizations;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    [RoutePrefix("api/recorders/{serviceid:guid}/commands/recorderstatus")]
    public sealed class RecorderStatusCommandsController : ApiController
    {
        // NOTE This is an internal class and only the creation of this class is considered non-breaking.
        //      The remaining methods are part of the external rest API used by all Recorders.

        private IRecorderCommManager _communicationManager;

        /// <summary>
        /// Creating this controller class can only make the assumption that all members of the communication manager interface exists.
        /// That is not true of every constructor in the manager class, but it must be true for the one client that uses this manager.
        /// </summary>
        /// <param name="communicationManager">The communication manager to use</param>
        internal RecorderStatusCommandsController(IRecorderCommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        [HttpPost]
        [Route("update")]
        public IHttpActionResult UpdateRecorderStatus(Guid serviceId, [FromBody] RecorderStatusModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Statuses are converted from the model with ToRecorderStatuses, and the model's Token
            // is copied onto the command so it travels with it to the manager.
            var command = new UpdateRecorderStatusCommand(serviceId, model.Statuses.ToRecorderStatuses())
            {
                Token = model.Token
            };

            try
            {
                // The route serviceId is passed both inside the command and as the target, and a
                // RecorderNotFoundException from the manager becomes 404.
                _communicationManager.ProcessReceivedCommand(serviceId, command);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            // Success returns 204 without a body, unlike the 200 replies of the other recorder
            // controllers.
            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
    }
}
