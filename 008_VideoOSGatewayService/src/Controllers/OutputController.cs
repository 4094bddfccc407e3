/*
 * Runs commands on an output device, chosen by the task in the query string. The task name is
 * parsed against OutputTaskType by name. GetState is then routed to GetOutputState, and every
 * other task goes to ExecuteOutput with the parsed type. As in the other command controllers, the
 * token is checked first and the user context second. Errors from the executer come back through
 * ExecuteCommand.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using VideoOS.Platform;

namespace VideoOS.GatewayService.Controllers
{
    [Route("REST/v1/Internal/OutputCommands/[controller]/{outputId}")]
    [ApiController]
    public class OutputController : CommandController
    {        
        /// <summary>
        /// Each name must also exist in OutputTaskType, because Execute parses these names into
        /// that enum.
        /// </summary>
        public enum SupportedTasks
        {
            Trigger,
            Activate,
            Deactivate,
            GetState
        }

        private ILogger<OutputController> _logger;

        public OutputController(IHttpContextUtilities contextUtilities, ILogger<OutputController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) 
            : base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;            
        }

        [HttpGet]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid outputId, SupportedTasks? task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }            

            // The task name is matched against OutputTaskType case-insensitively; for example,
            // SupportedTasks.Activate gives the text "Activate". A name without a match returns
            // 404 before the session is touched. GetState must pass this parse too before it is
            // handled separately below.
            if (!Enum.TryParse(typeof(OutputTaskType), task.ToString(), true, out var taskResult))
            {   
                return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
            }

            OutputTaskType taskToExecute = (OutputTaskType)taskResult;
            if (TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var context, out var errorResult))
            {
                // GetState reads the output's state, so taskToExecute plays no part in this
                // branch.
                if (task == SupportedTasks.GetState)
                {
                    return ExecuteCommand(() => _commandExecuter.GetOutputState(context, outputId));
                }

                // Outputs supports 'Activate', 'Deactivate' & 'Trigger' + 'GetState'.
                return ExecuteCommand(() => _commandExecuter.ExecuteOutput(outputId, context, taskToExecute));
            }            

            return errorResult;
        }
    }
}
