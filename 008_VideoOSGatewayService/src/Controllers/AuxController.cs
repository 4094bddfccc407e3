/*
 * Handles POST requests that switch one auxiliary output of a camera on or off. Each request
 * passes through the same gates in order: a bearer token from the Authorization header, a user
 * context from the session handler, then the JSON body parsed into AuxRequestData with its range
 * check. Only then does the task pick SetAuxOn or SetAuxOff on the shared command executer. That
 * call runs through ExecuteCommand, so executer exceptions come back as JSON error results rather
 * than escaping. A GET always answers 400.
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
    /// <summary>
    /// cameraId comes from the path; task is not in the route template, so it is bound from the
    /// query string.
    /// </summary>
    [Route("REST/v1/Internal/CameraCommands/[controller]/{cameraId}")]
    [ApiController]
    public class AuxController : CommandController
    {
        private ILogger<DriverCommandController> _logger;
        public enum AuxTaskName
        {
            AuxOn,
            AuxOff
        }

        public AuxController(IHttpContextUtilities contextUtilities,
            ILogger<DriverCommandController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) : base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;            
        }

        [HttpGet]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid cameraId, AuxTaskName? task)
        {
            // A missing or malformed Authorization header ends the request with 401 before any
            // session lookup.
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }

            if (!TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var userContext, out var errorResult))
            {
                return errorResult;
            }

            // Any body parse or validation failure returns this single message, and the more
            // detailed errorResult from TryGetPostData is dropped. The range check lets AuxNr
            // values 0 through 8 through, so 9 or -1 return 400.
            if (!TryGetPostData(out AuxRequestData postData, out errorResult, new AuxRequestData()) || postData.AuxNr < 0 || postData.AuxNr > 8)
            {
                return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Bad request: auxiliary number must be between 1 and 8");
            }
            
            // A request without a task skips the switch and falls through to the 404 below.
            if (task.HasValue)
            {
                switch (task.GetValueOrDefault())
                {
                    case AuxTaskName.AuxOn:
                        // The call is wrapped in a lambda so that ExecuteCommand can run it inside
                        // its own try block and turn exceptions into error JSON.
                        return ExecuteCommand(() => { return _commandExecuter.SetAuxOn(userContext, cameraId, postData.AuxNr); });
                    case AuxTaskName.AuxOff:
                        return ExecuteCommand(() => { return _commandExecuter.SetAuxOff(userContext, cameraId, postData.AuxNr); });                    
                    default: break;
                }
            }
            
            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }
    }
}
