/*
 * Base controller that adds a BadRequest overload reporting one validation error under a named
 * key, as used for invalid source filters.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    public abstract class ControllerBaseExt : ControllerBase
    {
        protected ObjectResult BadRequest(string key, string reason)
        {
            var modelState = new ModelStateDictionary();
            modelState.AddModelError(key, reason);
            return BadRequest(modelState);
        }
    }
}
