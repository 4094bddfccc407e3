using System;
using System.Linq;
using System.Web.Http;


using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Exposes methods for sending commands to a Recording Server related to the Rule Engine.
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}/commands/rule")]
    public sealed class RuleCommandsController : ApiController
    {
        /// <summary>
        /// Set once by the internal constructor; every action forwards to this manager and maps
        /// RecorderNotFoundException to 404.
        /// </summary>
        private IRecorderCommManager _communicationManager;

        /// <summary>
        /// Internal, so Web API cannot build this controller by itself; the activator registered in
        /// Startup supplies the manager.
        /// </summary>
        internal RuleCommandsController(IRecorderCommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Executes a list of rule actions.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="model">Contains the rule actions to execute.</param>
        [HttpPost, Route("executeruleactions")]
        public IHttpActionResult ExecuteRuleActionsCommand(Guid serviceId, [FromBody] ExecuteRuleActionsModel model)
        {
            // A missing or unparseable body binds to null; reject it before any field is read.
            if (model == null)
            {
                return BadRequest();
            }

            // Materialize once so the array length and the indexed reads below come from the same
            // snapshot of the request list.
            var dtos = model.RuleActionExecutionRequest.ToArray();
            var rulesToExecute = new VideoOS.Common.Integration.Rule.RuleActionExecutionRequest[dtos.Length];

            // The bound is recounted from the source sequence on each pass; it must stay equal to
            // dtos.Length or the index leaves the array.
            for (int i = 0; i < model.RuleActionExecutionRequest.Count<RuleActionExecutionRequestDto>(); i++)
            {
                var dto = dtos[i];
                rulesToExecute[i] = RuleActionExecutionRequestDto.CreateRuleActionExecutionRequest(dto);
            }

            // Token and SenderUtcTime travel with the command so the receiving side can check the
            // caller and the send time.
            ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(model.SourceId, rulesToExecute)
            {
                Token = model.Token,
                SenderUtcTime = model.SenderUtcTime
            };

            try
            {
                // Only RecorderNotFoundException is mapped here; any other exception reaches the
                // exception filter and logger.
                _communicationManager.ProcessReceivedCommand(serviceId, command);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            // Success carries no body, so 204 rather than 200.
            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Executes a a DRARIVEL action.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server from where the rule was triggered.</param>
        /// <param name="model">Contains the DRARIVEL action to execute.</param>
        [HttpPost, Route("executemipaction")]
        public IHttpActionResult ExecuteDrarivelActionCommand(Guid serviceId, [FromBody] DrarivelActionModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Targets is materialized into an array for the command; the trigger event is
            // converted from its transfer form first.
            DRARIVELActionExecuteCommand command = new DRARIVELActionExecuteCommand(model.ActionId, model.ActionName, model.Targets.ToArray(), VideoOS.Common.Integration.Communication.TriggerEventDto.CreateTriggerEvent(model.TriggerEvent))
            {
                Token = model.Token
            };

            try
            {
                _communicationManager.ProcessReceivedCommand(serviceId, command);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Executes a a DRARIVEL action that have two set of actions that can be triggered.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server from where the rule was triggered.</param>
        /// <param name="model">Contains the DRARIVEL action to execute.</param>
        [HttpPost, Route("executemipaction2")]
        public IHttpActionResult ExecuteDrarivelAction2Command(Guid serviceId, [FromBody] DrarivelAction2Model model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Same as the single DRARIVEL action, but with a second target list for the alternate set
            // of actions.
            DRARIVELAction2ExecuteCommand command = new DRARIVELAction2ExecuteCommand(model.ActionId, model.ActionName, model.Targets.ToArray(), model.Targets2.ToArray(), VideoOS.Common.Integration.Communication.TriggerEventDto.CreateTriggerEvent(model.TriggerEvent))
            {
                Token = model.Token
            };

            try
            {
                _communicationManager.ProcessReceivedCommand(serviceId, command);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }
    }
}
