/*
 * Maps a NotSupportedByLegacyRecorderException from any controller action to a bare 400 Bad
 * Request. For any other exception Response stays unset, so Web API's normal handling continues.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;

using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    internal sealed class ServerExceptionFilter : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext actionExecutedContext)
        {
            if (actionExecutedContext == null)
            {
                throw new ArgumentNullException("actionExecutedContext");
            }

            if(actionExecutedContext.Exception is NotSupportedByLegacyRecorderException)
            {
                // The response carries no body.
                actionExecutedContext.Response = new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }
    }
}
