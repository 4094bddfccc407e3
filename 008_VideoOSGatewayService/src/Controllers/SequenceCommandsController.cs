/*
 * Handles the single internal GetSequences task for a device. A POST is checked for a bearer
 * token, then its task name and body are validated and a platform user context is resolved. The
 * command executer then produces the sequences, wrapped into the HTTP result by ExecuteCommand.
 * GET is answered with a 400 JSON error.
 */
using Microsoft.AspNetCore.Mvc;

using System;
using System.Net;

using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Data;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Not part of the API. Used internally to handle commands for sequences
    /// </summary>
    [Route("REST/v1/Internal/[controller]/{deviceType}/{deviceId}")]
    [ApiController]
    public class SequenceCommandsController : CommandController
    {
        private Microsoft.Extensions.Logging.ILogger<OutputController> _logger;

        public SequenceCommandsController(IHttpContextUtilities contextUtilities, Microsoft.Extensions.Logging.ILogger<OutputController> logger, ISessionHandler sessionHandler, ICommandExecuter commandExecuter): base(contextUtilities, sessionHandler, commandExecuter)
        {
            _logger = logger;
        }

        /// <summary>
        /// Http GET not supported
        /// </summary>
        [HttpGet()]
        public ActionResult Get()
        {
            return ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Only HTTP POST method is supported on this operation");
        }

        /// <summary>
        /// Executed taks for sequence
        /// </summary>
        /// <param name="authorization">The authorization header. Typically a Bearer token</param>
        [HttpPost()]
        public ActionResult Execute([FromHeader] string authorization, string deviceType, Guid deviceId, string task)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out string token))
            {
                return Unauthorized();
            }

            // The task is matched case-insensitively, so "getsequences" is accepted. Anything
            // else, including null, returns 404 before the body is read or a session is looked up.
            if (!"GetSequences".Equals(task, StringComparison.OrdinalIgnoreCase))
            {
                return ErrorResultBuilder.GetJson(HttpStatusCode.NotFound, "Task not found");
            }

            // The body is parsed into GetSequencesRequestData; when that fails, the error result
            // it produced is returned and no session lookup happens.
            if (!this.TryGetPostData(out GetSequencesRequestData postData, out JsonResult errorResult, new GetSequencesRequestData()))
                return errorResult;

            // The user context is resolved only after the token, task and body have passed, using
            // the HTTP session id and the token.
            if (TryGetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token, out VideoOS.Platform.UserContext context, out JsonResult jsonResult))
            {
                return ExecuteCommand(() => _commandExecuter.ExecuteGetSequences(deviceId, context!, task, postData!));
            }
            else
            {
                return jsonResult;
            }
        }
    }
}
