/*
 * Receives database and archive posts under api/commands/database and forwards each one as a work
 * command to the shared ICommManager. A null body gets 400. Otherwise the action builds a command
 * in one of three ways: through CommandCreator, through a command constructor, or through the
 * model's own ToCommand. It then copies the model's Token onto the command and dispatches it with
 * the model's CallContext. Each successful path answers 204 with no body, so the HTTP caller never
 * receives a result from the command. The manager, passed in by the controller activator, is the
 * only state.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Web.Http;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Recorder;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Recorder.WebApi
{
    /// <summary>
    /// Handles what is based on the /api/commands/database route
    /// </summary>
    [RoutePrefix("api/commands/database")]
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public sealed class DatabaseController : ApiController
    {
        /// <summary>
        /// Assigned once in the constructor and shared by all four actions.
        /// </summary>
        private ICommManager _communicationManager;

        internal DatabaseController(ICommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Handles the PerformDatabaseOperation command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("databaseoperation")]
        public IHttpActionResult PerformDatabaseOperation([FromBody]DatabaseOperationModel model)
        {
            // An empty or unbindable body arrives as null, and nothing is sent to the manager.
            if (model == null)
            {
                return BadRequest();
            }

            // The operation value in the model is converted to the form CommandCreator expects
            // before the command is built.
            var databaseOperation = VideoOS.Common.Integration.Communication.Internal.DtoConvert.ToDatabaseOperation(model.DatabaseOperation);
            // Missing id lists become empty arrays, so the command never receives null. For
            // example, a null DeviceIds gives Guid[0], and a list of three ids gives a
            // three-element array. TrackIds is handled the same way.
            var deviceIds = model.DeviceIds != null ? model.DeviceIds.ToArray() : new System.Guid[0];
            var trackIds = model.TrackIds != null ? model.TrackIds.ToArray() : new System.Guid[0];
            // The path, archive and device fields are passed through unchanged. Only the operation
            // and the two id lists are converted first.
            var workCommand = VideoOS.Common.Integration.Communication.Internal.CommandCreator.CreateDatabaseOperationCommand(
                databaseOperation,
                model.RecorderId,
                model.StorageId,
                model.ArchiveId,
                model.Path,
                model.NewPath,
                model.ArchiveDefinition,
                model.DeviceId,
                deviceIds,
                trackIds,
                false);
            // The Token is set after creation because the creator does not take it as an argument.
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the ActivateArchiving command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("activatearchiving")]
        public IHttpActionResult ActivateArchiving([FromBody]ActivateArchiveModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The archive storage id is the only value from the model that reaches the command.
            var workCommand = new ActivateArchivingCommand(model.ArchiveStorageId);
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the QueryDeviceEvidenceLockSizesCommand command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("querydeviceevidencelocksizes")]
        public IHttpActionResult QueryDeviceEvidenceLockSizes([FromBody]QueryDeviceEvidenceLockSizesModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The model builds its own command, so ToCommand decides which fields the command
            // carries, not this controller.
            var workCommand = model.ToCommand();
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Handles the EvidenceLockOnOldRecorder2 command
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The result of the HTTP action.
        /// </returns>
        [Route("evidencelockonoldrecorder2")]
        public IHttpActionResult EvidenceLockOnOldRecorder2([FromBody]EvidenceLockOnOldRecorder2Model model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // This works like the evidence lock size query: the model creates the command, and
            // this action only adds the Token and dispatches it.
            var workCommand = model.ToCommand();
            workCommand.Token = model.Token;

            _communicationManager.ProcessCommand(workCommand, model.CallContext);

            return StatusCode(HttpStatusCode.NoContent);
        }
    }
}
