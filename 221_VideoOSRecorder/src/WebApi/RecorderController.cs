/*
 * Turns recorder-level requests into commands for the communication manager, or into direct calls
 * on the recorder's task manager. The command actions follow one pattern. A null body gives 400.
 * Otherwise the model is converted, the Token is copied, and ProcessCommand runs with the
 * CallContext before a 204 reply. ProcessPendingTasks skips the manager and acts on the Recorder
 * singleton at once.
 */
using System;
using System.Linq;
using System.Web.Http;

using RecorderCore;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Recorder.WebApi
{
    [RoutePrefix("api/commands/recorder")]
    public sealed class RecorderController : ApiController
    {
        private ICommManager _communicationManager;

        internal RecorderController(ICommManager communicationManager) 
        {
            _communicationManager = communicationManager;
        }

        [HttpPost, Route("performfilesystemoperation")]
        public IHttpActionResult PerformFileSystemOperation([FromBody] PerformFileSystemOperationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The wire-model enums are mapped to server-side types before CommandCreator builds
            // the file system command.
            var serverType = DtoConvert.ToServerFileSystemServerType(model.ServerType);
            var operation = DtoConvert.ToServerFileSystemOperation(model.Operation);

            var command = CommandCreator.CreateServerFileSystemOperationCommand(model.ServerId, serverType, operation, model.Path);
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        [HttpPost, Route("attach")]
        public IHttpActionResult RecorderAttach([FromBody] RecorderAttachModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            var command = new RecorderAttachCommand();
            command.Token = model.Token;
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// This action takes no body, so it has no null check. It only prompts the task manager and
        /// returns 204.
        /// </summary>
        [HttpPost, Route("processpendingtasks")]
        public IHttpActionResult ProcessPendingTasks()
        {
            // First the task manager checks for newly available tasks, then for tasks that should
            // stop.
            Recorder.Instance.TaskManager.CheckForTasksAvailable();
            Recorder.Instance.TaskManager.CheckForStoppingTasks();

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// No verb attribute is given, and the method name does not start with an HTTP verb. Web
        /// API's convention therefore binds this action to POST.
        /// </summary>
        [Route("executeruleactions")]
        public IHttpActionResult ExecuteRuleActionsCommand([FromBody] ExecuteRuleActionsModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Each incoming DTO is turned into a request by CreateRuleActionExecutionRequest, then
            // mapped to the new rules type with Boundary.ToNew into the same slot i. An empty list
            // gives an empty array.
            var requests = model.RuleActionExecutionRequest.ToArray();
            var evaluationRequests = new VideoOS.Rules.Interfaces.RuleActionExecutionRequest[requests.Length];

            for (int i = 0; i < model.RuleActionExecutionRequest.Count(); i++)
            {
                var actionExecutionRequest = requests[i];
                evaluationRequests[i] = VideoOS.Rules.Boundary.ToNew(RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(actionExecutionRequest));
            }

            // The new-type requests are mapped back with Boundary.ToOld, because the command takes
            // the old type. The sender's UTC time is carried over along with the token.
            var command = new ExecuteRuleActionsCommand(model.SourceId, Array.ConvertAll(evaluationRequests, r => VideoOS.Rules.Boundary.ToOld(r)))
            {
                Token = model.Token,
                SenderUtcTime = model.SenderUtcTime
            };
            _communicationManager.ProcessCommand(command, model.CallContext);

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
    }
}
