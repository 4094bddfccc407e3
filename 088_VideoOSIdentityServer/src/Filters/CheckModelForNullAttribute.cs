/*
 * Stops an action before it runs when any bound action argument is null, and answers 400 with the
 * names of the null arguments.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace VideoOS.IdentityServer.Filters
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class CheckModelForNullAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            string[] nullableParams = context.ActionArguments.Where(pair => pair.Value == null)
                .Select(pair => pair.Key).ToArray();

            if (nullableParams.Any())
            {
                // Setting Result short-circuits the action. For null arguments a and b the body
                // reads "The arguments (a, b) cannot be null".
                context.Result = new BadRequestObjectResult($"The arguments ({string.Join(", ", nullableParams)}) cannot be null");
            }
        }
    }
}
