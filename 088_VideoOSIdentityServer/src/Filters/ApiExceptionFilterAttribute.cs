/*
 * Turns an ApiException thrown by an action into an HTTP response that carries an error body and
 * the exception's own status code. Any other exception is left alone, so later filters or
 * middleware handle it.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Collections.Generic;
using VideoOS.IdentityServer.Exceptions;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Filters
{
    public class ApiExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            if (!(context.Exception is ApiException apiException))
            {
                return;
            }

            // When no ErrorResponse is attached, a one-entry ErrorResponse is built from the
            // exception message, so the body has the same shape in both cases.
            var objectResult = apiException.ErrorResponse != null ?
                new ObjectResult(apiException.ErrorResponse) :
                new ObjectResult(new ErrorResponse(new List<ApiError>
                {
                    new() { Description = apiException.Message }
                }));

            objectResult.StatusCode = apiException.StatusCode;
            context.Result = objectResult;
        }
    }
}
