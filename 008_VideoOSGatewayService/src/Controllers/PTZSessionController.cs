/*
 * Dispatches PTZ session tasks for one camera. A POST carrying a bearer token and a task name is
 * authenticated, resolved to a platform user context, then routed to the matching session call on
 * the shared command executer. ExecuteCommand turns that call into the HTTP result. GET is
 * answered with a 400 JSON error. The checks run in a fixed order: a request without a token is
 * rejected before any session lookup, and a failed lookup returns before any command runs.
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
    /// Manages sessions between client and server ptz station for ptz camera
    /// </summary>
    [Route("REST/v1/Internal/CameraCommands/[controller]/{cameraId}")]
    [ApiController]
    public class PTZSessionController : CommandController
    {
        /// <summary>
        /// Task names accepted by Execute; each value maps to exactly one command executer call in
        /// its switch.
        /// </summary>
        public enum SessionTaskName
        {
            ReservePtzSession,
            ReleasePtzSession,
            ExtendPtzSession,
            GetPtzSessionInfo
        }

        public PTZSessionController(IHttpContextUtilities contextUtilities, ISessionHandler sessionHandler, ICommandExecuter commandExecuter): base(contextUtilities, sessionHandler, commandExecuter)
        {
        }

        /// <summary>
        /// Http GET not supported
        /// </summary>
        [HttpGet()]
        public IActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        /// <summary>
        /// Executes a specific PTZ command.
        /// </summary>
        /// <param name="authorization">The authorization header. Typically a Bearer token</param>
        /// <param name="cameraId">The camera ID.</param>
        /// <param name="task">The task name.</param>
        /// <returns>ActionResult</returns>
        [HttpPost()]
        public ActionResult Execute([FromHeader] string? authorization, Guid cameraId, SessionTaskName? task)
        {
            // Authentication comes first, so a request without a bearer token gets a plain 401 and
            // no session or command work is done.
            if (!_contextUtilites.GetBearerToken(authorization, out string token))
            {
                return Unauthorized();
            }

            // The user context is found from the HTTP session id together with the token; on
            // failure the JSON error prepared by TryGetUserContext is returned unchanged.
            if (!(TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out UserContext? userContext, out JsonResult jsonError)))
            {
                return jsonError;
            }

            if (task != null)
            {
                switch (task)
                {
                    case SessionTaskName.ReservePtzSession:
                        return ExecuteCommand(() => _commandExecuter.PTZReserve(userContext, cameraId));
                    case SessionTaskName.ReleasePtzSession:
                        return ExecuteCommand(() => _commandExecuter.PTZRelease(userContext, cameraId));
                    case SessionTaskName.ExtendPtzSession:
                        return ExecuteCommand(() => _commandExecuter.PTZExtend(userContext, cameraId));
                    case SessionTaskName.GetPtzSessionInfo:
                        return ExecuteCommand(() => _commandExecuter.PTZGetSessionInfo(userContext, cameraId));
                }
            }

            // Reached when task is null or matches no case, giving a 404 JSON error.
            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }
    }
}
