using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Refuses a call whose model fails its validation (Required, RequiredNonemptyGuid and the
    /// like) with 400 and the validation errors, before the action runs. The REST startups of the
    /// server, the recorder and the failover server install it for every action.
    /// </summary>
    public sealed class ValidateModelAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (!actionContext.ModelState.IsValid)
            {
                actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.BadRequest, actionContext.ModelState);
            }
        }
    }
}
