/*
 * Reads or sets a camera's absolute PTZ position. After the token and user context checks, the
 * task chooses between GetPtzAbsolutePosition, which needs no body, and a set that parses
 * SetPtzAbsolutePositionData. The set copies pan, tilt, zoom, speed and the repeat flag into the
 * platform's move command. Both paths run through ExecuteCommand, and a missing or unknown task
 * gives 404.
 */
using Microsoft.AspNetCore.Mvc;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using System;
using VideoOS.Platform;
using System.Net;
using VideoOS.Platform.Messaging;

namespace VideoOS.GatewayService.Controllers
{
    [Route("REST/v1/Internal/CameraCommands/[controller]/{cameraId}")]
    [ApiController]
    public class PtzAbsolutePositionController : CommandController
    {
        /// <summary>
        /// Bound from the query string.
        /// </summary>
        public enum PtzAbsolutePositionTaskName
        {
            GetPtzAbsolutePosition,
            SetPtzAbsolutePosition
        }
        public PtzAbsolutePositionController(IHttpContextUtilities contextUtilities, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) 
            : base(contextUtilities, sessionHandler, commandExecuter)
        { }

        [HttpGet]
        public IActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid cameraId, PtzAbsolutePositionTaskName? task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }

            if (!TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var userContext, out var errorResult))
            {
                return errorResult;
            }

            switch(task)
            {
                // A get reads nothing from the request body.
                case PtzAbsolutePositionTaskName.GetPtzAbsolutePosition:
                    {
                        return ExecuteCommand(() => { return _commandExecuter.GetPtzAbsolutePosition(cameraId, userContext); });
                    }
                case PtzAbsolutePositionTaskName.SetPtzAbsolutePosition:
                    {
                        return ExecuteSetAbsolutePostion(userContext, cameraId);
                    }
                default:
                    break;
            }
            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }

        /// <summary>
        /// Called only for the set task, after the user context is resolved. The body is parsed
        /// here, and its values are copied field by field into PTZMoveAbsoluteCommandData.
        /// </summary>
        private ActionResult ExecuteSetAbsolutePostion(UserContext userContext, Guid cameraId)
        {
            if (TryGetPostData(out SetPtzAbsolutePositionData postData, out var errorResult, new SetPtzAbsolutePositionData()))
            {
                return ExecuteCommand(() => _commandExecuter.SetPtzAbsolutePosition(cameraId, userContext, new PTZMoveAbsoluteCommandData()
                {
                    AllowRepeats = postData.AllowRepeats,
                    Pan = postData.Pan,
                    Speed = postData.Speed,
                    Tilt = postData.Tilt,
                    Zoom = postData.Zoom
                }));
            }
            // This is the 400 that TryGetPostData produced for a missing, malformed or invalid
            // body.
            return errorResult;
        }
    }
}
