/*
 * Catches InvalidDiscriminatorException from later middleware and answers with 400 and a JSON body
 * that maps the key datatype to a one-item error list, giving {"datatype":["Invalid discriminator
 * value."]}.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;


namespace VideoOS.EventServer.Events.RestApi.Middleware
{
    public class InvalidDiscriminatorToStatusMiddleware : IMiddleware
    {
        public static readonly string[] InvalidDiscriminatorValue = {"Invalid discriminator value."};

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context);
            }
            catch (InvalidDiscriminatorException)
            {
                // Status and content type must be set before WriteAsync, because headers are sent
                // with the first body write.
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                context.Response.ContentType = "application/json";
                await context.Response.WriteAsync(
                    JsonConvert.SerializeObject(
                        new Dictionary<string, string[]> { {"datatype", InvalidDiscriminatorValue } }));
            }
        }
    }
}
