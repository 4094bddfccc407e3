/*
 * Receives event-trigger posts under api/commands/events, with both actions marked HttpPost, and
 * forwards each one as a work command to the shared ICommManager. A null body gets 400. Otherwise
 * a command is built from the model, given the model's Token and dispatched with its CallContext,
 * and the reply is 204 with no body.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Web.Http;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// Handles what is based on the /api/commands/events route
    /// </summary>
    [RoutePrefix("api/commands/events")]
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public sealed class EventsController : ApiController
    {
        /// <summary>
        /// Assigned once in the constructor by the controller activator and used by both actions.
        /// </summary>
        private ICommManager _communicationManager;

        internal EventsController(ICommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Handles the TriggerCustomEventBulkCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [HttpPost]
        [Route("triggercustomeventbulk")]
        public IHttpActionResult TriggerCustomEventBulkCommand([FromBody]BulkEventModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The whole bulk model goes to the factory, so the factory decides which events end up
            // in the command.
            var workCommand = TriggerEventCommandPackageDto.CreateCommand(model);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the TriggerEventAsGlobal command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [HttpPost]
        [Route("triggerglobalevent")]
        public IHttpActionResult TriggerEventAsGlobalCommand([FromBody]GlobalEventModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            var eventCommand = model.EventCommand;
            // The model's event command is turned into a trigger event DTO before the global
            // command is built.
            var triggerEvent = TriggerEventDto.CreateTriggerEvent(eventCommand);
            var sourceId = model.SourceId;
            var workCommand = new TriggerEventAsGlobalCommand(sourceId, triggerEvent);
            workCommand.Token = model.Token;
            // SourceId is also passed to the constructor. Setting the property again leaves it
            // equal to the model value, whatever the constructor stored.
            workCommand.SourceId = model.SourceId;

            // The command is dispatched only after both Token and SourceId are set on it.
            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }
    }
}
