/*
 * Exposes the POST endpoints that turn PTZ session and preset requests into commands for the
 * communication manager. Each action answers 400 if the body is missing. Otherwise it builds the
 * command from the model, copies the model's Token onto it and calls ProcessCommand with the
 * model's CallContext. It then returns 204 No Content and nothing from the command itself. That
 * Token is the value ResponseController later stamps on responses it forwards to the same manager.
 */
using System.Web.Http;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Recorder.WebApi
{
    [RoutePrefix("api/commands/ptz")]
    public sealed class PtzController : ApiController
    {
        private ICommManager _communicationManager;

        /// <summary>
        /// The constructor is internal and needs the manager. Web API's default activator cannot
        /// build this controller, so it relies on the custom IHttpControllerActivator that Startup
        /// installs.
        /// </summary>
        internal PtzController(ICommManager communicationManager) 
        {
            _communicationManager = communicationManager;
        }

        [HttpPost, Route("reservesession")]
        public IHttpActionResult PtzReserveSession([FromBody] PtzReserveSessionModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var command = PtzReserveSessionCommand.Create(model.DeviceId, model.UserToken);
            // The command's result does not come back in this HTTP reply. The token is what ties
            // it to a later response.
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        [HttpPost, Route("releasesession")]
        public IHttpActionResult PtzReleaseSession([FromBody] PtzReleaseSessionModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var command = PtzReleaseSessionCommand.Create(model.DeviceId, model.UserToken);
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        [HttpPost, Route("stopsession")]
        public IHttpActionResult PtzStopSession([FromBody] PtzStopSessionModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var command = PtzStopSessionCommand.Create(model.DeviceId, model.UserToken);
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
        
        [HttpPost, Route("synchronizedevicepresets")]
        public IHttpActionResult SynchronizeDevicePresets([FromBody] SynchronizeDevicePresetsModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Unlike the session commands, this one is built from the recorder Id and device Id,
            // and it carries no user token.
            var command = new SynchronizeDevicePresetsCommand(model.RecorderId, model.DeviceId);
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        [HttpPost, Route("getabsoluteptzposition")]
        public IHttpActionResult GetAbsolutePtzPosition([FromBody] GetAbsolutePtzPositionModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Only the device Id goes into this command, and no user token. The position itself is
            // not returned here, since the action always answers 204.
            var command = GetAbsolutePtzPositionCommand.Create(model.DeviceId);
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
    }
}
