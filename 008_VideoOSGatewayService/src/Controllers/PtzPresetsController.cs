/*
 * Sends a PTZ camera to a stored preset. The route has no path parameters, so cameraId, ptzId and
 * task are taken from request values such as the query string. Only the task "goto" is accepted,
 * compared without regard to case. The preset's ptzId goes to ExecutePtzGoto under the caller's
 * user context.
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
    [Route("REST/v1/Internal/CameraCommands/[controller]")]
    public class PtzPresetsController  : CommandController
    {
        private ILogger<PtzPresetsController> _logger;
        public PtzPresetsController(IHttpContextUtilities contextUtilities, ILogger<PtzPresetsController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) : base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;            
        }

        [HttpGet]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid cameraId, Guid ptzId, string task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }
            
            // "goto", "GoTo" and "GOTO" all pass; any other task gives 404 before the session is
            // consulted.
            if (!task.Equals("goto", StringComparison.OrdinalIgnoreCase))
            {
                return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
            }

            if (TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var context, out var errorResult))
            {                
                // Only the preset id and the user context reach the executer.
                return ExecuteCommand(() => _commandExecuter.ExecutePtzGoto(ptzId, context));
            }

            return errorResult;
        }
    }
}
