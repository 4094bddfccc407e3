/*
 * Starts or stops manual recording on one device. A POST carrying a bearer token and a task name
 * is authenticated and resolved to a platform user context. It is then dispatched through
 * ExecuteCommand to the command executer's StartRecording or StopRecording. GET is answered with a
 * 400 JSON error, and a missing or unmatched task with a 404.
 */
using Microsoft.AspNetCore.Mvc;

using System;
using System.Net;

using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using VideoOS.Platform;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Command for start/stop manual recording
    /// </summary>
    [Route("REST/v1/Internal/[controller]/{deviceId}")]
    [ApiController]
    public class StartStopRecordingController : CommandController
    {
        /// <summary>
        /// Task names accepted by Execute. A value without a matching case in its switch falls
        /// through to the 404 result.
        /// </summary>
        public enum StartStopTaskName
        {
            StartRecording,
            StopRecording,
        }

        private Microsoft.Extensions.Logging.ILogger<DriverCommandController> _logger;

        public StartStopRecordingController(IHttpContextUtilities contextUtilities, Microsoft.Extensions.Logging.ILogger<DriverCommandController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) : base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;
        }
    
        /// <summary>
        /// Not supported. Returns an error message.
        /// </summary>
        [HttpGet()]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        /// <param name="authorization">The authorization header. Typically a Bearer token</param>
        /// <param name="deviceId">Id of device/camera</param>
        /// <param name="task">The task name.</param>
        /// <returns>ActionResult</returns>
        [HttpPost()]
        public ActionResult Execute([FromHeader] string? authorization, Guid deviceId, StartStopTaskName? task)
        {
            // The token check precedes the session lookup, so a request without a bearer token
            // gets a plain 401 and never reaches the executer.
            if (!_contextUtilites.GetBearerToken(authorization, out string token))
            {
                return Unauthorized();
            }

            // The user context comes from the HTTP session id plus the token; on failure, the
            // result built by TryGetUserContext is returned unchanged.
            if (!(TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out UserContext? userContext, out JsonResult jsonError)))
            {
                return jsonError;
            }

            // A null task skips the switch and ends in the 404 below.
            if (task != null)
            {
                switch (task)
                {
                    case StartStopTaskName.StartRecording:
                        return ExecuteCommand(() => _commandExecuter.StartRecording(userContext, deviceId));
                    case StartStopTaskName.StopRecording:
                        return ExecuteCommand(() => _commandExecuter.StopRecording(userContext, deviceId));
                }
            }

            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }
    }
}
