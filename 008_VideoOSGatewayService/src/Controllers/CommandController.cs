/*
 * Serves as the base for the command controllers and holds the session handler and command
 * executer they share. Derived actions call three helpers in a fixed order. TryGetUserContext
 * first resolves the caller's user context from the session. TryGetPostData then deserializes and
 * validates the JSON body. ExecuteCommand finally runs the command and turns its Response or its
 * exception into a JSON result. Each Try helper reports failure through a ready-made JsonResult,
 * which the caller returns unchanged.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.GatewayService.Session;
using VideoOS.Platform;

namespace VideoOS.GatewayService.Controllers
{
    public class CommandController : VideoOSBaseController
    {   
        /// <summary>
        /// Set once by the constructor and read by derived controllers to resolve user contexts.
        /// </summary>
        protected ISessionHandler _sessionHandler;

        /// <summary>
        /// Every derived action sends its device command through this executer.
        /// </summary>
        protected ICommandExecuter _commandExecuter;

        public CommandController(IHttpContextUtilities contextUtilities, ISessionHandler sessionHandler, ICommandExecuter commandExecuter) : base(contextUtilities)
        {
            _sessionHandler = sessionHandler;
            _commandExecuter = commandExecuter;
        }

        /// <summary>
        /// Gets a Drarivel Platform User Context wrapper for the specified sessionId that is verified with the supplied token.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="token"></param>
        /// <param name="userContext"></param>
        /// <param name="errorResult"></param>
        /// <returns></returns>
        protected bool TryGetUserContext(string sessionId, string token, out UserContext userContext, out JsonResult errorResult)
        {
            try
            {
                userContext = _sessionHandler.GetUserContext(_contextUtilites.GetHttpContextSessionId(HttpContext), token);
                errorResult = null;
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // Only UnauthorizedAccessException is turned into a 401 result; any other
                // exception from the session handler propagates to the calling action.
                errorResult = ErrorResultBuilder.GetJson(HttpStatusCode.Unauthorized, "Token validation failed");
                userContext = null;
                return false;
            }
        }
        /// <summary>
        /// The parameters instance is never read for values; it only travels into the error JSON as
        /// an example of the expected body shape.
        /// </summary>
        internal bool TryGetPostData<T>(out T postData, out JsonResult errorResult, T parameters) where T : class
        {
            string body = _contextUtilites.GetDataFromBody(Request);
            try
            {
                postData = JsonConvert.DeserializeObject<T>(body);

                // A body holding the JSON literal null deserializes to null, so it is thrown here
                // to reach the same missing-parameters error as a body that does not fit the shape
                // of T.
                if (postData == null)
                {
                    throw new JsonSerializationException();
                }
            }
            catch (JsonSerializationException e)
            {
                // A JsonSerializationException means the JSON is well formed but doesn't fit T;
                // its message is appended to the 400 text.
                errorResult = ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Bad request: parameters missing - " + e.Message, "99999", parameters);
                postData = null;
                return false;
            }
            catch (JsonReaderException)
            {
                // A JsonReaderException means the body isn't valid JSON at all, so the 400 carries
                // no parser detail.
                errorResult = ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, "Bad request: invalid parameter value", parameters);
                postData = null;
                return false;
            }

            // Data-annotation validation runs on the deserialized object. Every model-state error
            // message is flattened into one array for the 400 response, which echoes the rejected
            // object.
            if (!TryValidateModel(postData, nameof(T)))
            {
                string[] errors = ModelState.Values.SelectMany(v => v.Errors.Select(b => b.ErrorMessage)).ToArray();
                errorResult = ErrorResultBuilder.GetJson(HttpStatusCode.BadRequest, errors, postData);
                postData = null;
                return false;
            }

            errorResult = null;
            return true;
        }
        /// <summary>
        /// Executes a function, built to perform a command.
        /// <para>Intended to move logic from controller to here</para>
        /// </summary>
        /// <param name="commandExecutorFunction">The function that performs the command and returns a Response object</param>
        /// <returns></returns>
        protected ActionResult ExecuteCommand(Func<Response> commandExecutorFunction)
        {
            try
            {
                // CommandResult turns the executer's Response into the success JSON.
                return CommandResult.GetJson(commandExecutorFunction());
            }
            catch (Exception e)
            {
                // Status mapping: PathNotFoundDRARIVELException gives 404 and any other exception
                // gives 400. If the inner exception is a WCF CommunicationException, the status
                // becomes 504 whatever the outer type was.
                HttpStatusCode httpStatusCode = e is PathNotFoundDRARIVELException ? HttpStatusCode.NotFound : HttpStatusCode.BadRequest;
                if (e.InnerException is System.ServiceModel.CommunicationException)
                {
                    httpStatusCode = HttpStatusCode.GatewayTimeout;
                }
                return ErrorResultBuilder.GetJson(httpStatusCode, e.Message);
            }
        }
    }
}
