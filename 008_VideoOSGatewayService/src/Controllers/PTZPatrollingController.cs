/*
 * Starts or stops a PTZ patrol on a camera using a patrolling profile given in the JSON body. The
 * token, user context and body are checked in that order. The body must carry a PatrollingPath
 * reference of type "patrollingProfiles" whose id is a GUID. The task from the query string then
 * picks the activate or deactivate call on the executer, which runs inside ExecuteCommand.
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

namespace VideoOS.GatewayService.Controllers
{
    [Route("REST/v1/Internal/CameraCommands/[controller]/{cameraId}")]
    [ApiController]
    public class PTZPatrollingController : CommandController
    {
        /// <summary>
        /// Bound from the query string; a missing task leads to 404.
        /// </summary>
        public enum PTZPatrollingTaskName
        {
            StartPatrolling,
            StopPatrolling,
        }
        public PTZPatrollingController(IHttpContextUtilities contextUtilities, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) 
            : base(contextUtilities, sessionHandler, commandExecuter)
        { }

        [HttpGet]
        public IActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        [HttpPost]
        public ActionResult Execute([FromHeader] string authorization, Guid cameraId, PTZPatrollingTaskName? task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }

            if (!TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out var userContext, out var errorResult))
            {
                return errorResult;
            }

            // All body failures share one 400: parse errors, a missing PatrollingPath, a type
            // other than exactly "patrollingProfiles" (the comparison is case-sensitive), or an id
            // that is not a GUID. For example, type "patrollingprofiles" is rejected.
            if (!TryGetPostData(out PatrollingPathRequestData postData, out errorResult, new PatrollingPathRequestData()) ||
                postData.PatrollingPath == null || postData.PatrollingPath.type != "patrollingProfiles" || !Guid.TryParse(postData.PatrollingPath.id, out var patrollingProfileId))
            {
                return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Bad request: invalid patrolling profile id");
            }

            // The body is validated before the task, so a request with a bad body and no task gets
            // 400, not 404.
            if (task.HasValue)
            {
                switch (task.GetValueOrDefault())
                {
                    case PTZPatrollingTaskName.StartPatrolling:
                        // Both tasks pass the same profile id; the executer decides what it means
                        // to stop a given profile.
                        return ExecuteCommand(() => _commandExecuter.PTZActivatePatrollingProfile(userContext, cameraId, patrollingProfileId)); 
                    case PTZPatrollingTaskName.StopPatrolling:
                        return ExecuteCommand(() => _commandExecuter.PTZDeactivatePatrollingProfile(userContext, cameraId, patrollingProfileId));
                    default:
                        break;
                }
            }            

            return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
        }
    }
}
