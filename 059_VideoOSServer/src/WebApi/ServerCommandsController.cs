using System;
using System.Linq;
using System.Web.Http;
using System.Web.Http.ModelBinding;


using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Exposes methods for sending commands to a Recording Server.
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}/commands")]
    public sealed class ServerCommandsController : ApiController
    {
        /// <summary>
        /// Unlike the other controllers, these actions do not catch RecorderNotFoundException, so
        /// it falls through to the global filter and handler.
        /// </summary>
        private IRecorderCommManager _communicationManager;

        internal ServerCommandsController(IRecorderCommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Executes a command to control an MeltaLio Smart Wall.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="model">Contains the command to execute.</param>
        [HttpPost, Route("videowall")]
        public IHttpActionResult VideoWallCommand(Guid serviceId, [FromBody] VideoWallModel model)
        {
            if(model == null)
            {
                return BadRequest();
            }

            // The transfer value for the operation type is mapped to the command's own enum before
            // the command is built.
            var operationType = DtoConvert.ToVideoWallOperation(model.OperationType);
            Guid videoWallId = model.VideoWallId;
            Guid monitorId = model.MonitorId;
            Guid presetId = model.PresetId;
            Guid viewId = model.ViewId;
            Guid layoutId = model.LayoutId;
            int viewPosition = model.ViewPosition;
            // Null lists stay null instead of becoming empty arrays, so the command can tell an
            // absent list from an empty one.
            var deviceIds = model.DeviceIds?.ToArray();
            var deviceGroupIds = model.DeviceGroupIds?.ToArray();

            // The argument order must match the constructor exactly; most of these are Guids, so a
            // swap still compiles.
            VideoWallCommand command = new VideoWallCommand(operationType, videoWallId, monitorId, presetId, viewId, layoutId, viewPosition, deviceIds, deviceGroupIds, model.MonitorText);
            command.Token = model.Token;

            _communicationManager.ProcessReceivedCommand(serviceId, command);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Set the Matrix view on a specified Matrix.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="model">Contains the command to execute.</param>
        [HttpPost, Route("setmatrixview")]
        public IHttpActionResult SetMatrixView(Guid serviceId, [FromBody] SetMatrixViewModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            Guid matrixId = model.MatrixId;
            // A null DeviceIds stays null here as well.
            var deviceIds = model.DeviceIds?.ToArray();

            SetMatrixViewCommand command = new SetMatrixViewCommand(matrixId, deviceIds);
            command.Token = model.Token;

            _communicationManager.ProcessReceivedCommand(serviceId, command);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Executes a command to send MultiNotification.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="model">Contains the command to send MultiNotification.</param>
        [HttpPost, Route("sendmultinotification")]
        public IHttpActionResult SendMultiNotification(Guid serviceId, [FromBody] SendMultiNotificationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            Guid idNotificationProfile = model.IDNotificationProfile;
            Guid ruleId = model.RuleId;
            Guid eventTypeId = model.EventTypeId;
            Guid triggerId = model.TriggerId;
            Guid recorderId = model.RecorderId;
            // Null source lists stay null and are passed through as they are.
            var sourceIds = model.SourceIds?.ToArray();
            var sourceGroupIds = model.SourceGroupIds?.ToArray();

            // The argument order must match the constructor; five Guid parameters in a row would
            // still compile if swapped.
            SendMultiNotificationCommand command = new SendMultiNotificationCommand(idNotificationProfile, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, model.Time);
            command.Token = model.Token;

            _communicationManager.ProcessReceivedCommand(serviceId, command);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
    }
}
