/*
 * Wraps the rest of the request pipeline and turns selected exceptions into responses. A failed
 * user validation becomes a forbid result from the authentication handler. Argument and format
 * errors are logged with the request path, query and stack trace, then answered with status 400
 * and a JSON body keyed by the exception type. Exceptions of any other type pass through
 * unhandled.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.EventServer.Common.RestApi.Middleware
{
	/// <summary>
	/// Exception handler translating exceptions to HTTP status codes.
	/// </summary>
	public class ExceptionToStatusMiddleware : IMiddleware
	{
		/// <inheritdoc/>
		public async Task InvokeAsync(HttpContext context, RequestDelegate next)
		{
			try
			{
				await next(context);
			}
			catch (UserValidationException)
			{
				await context.ForbidAsync();
			}
			catch (ArgumentNullException ex)
			{
				// ArgumentNullException is caught ahead of ArgumentException, its base class, so
				// its body reads {"ArgumentNullException": message} rather than the general key.
				context.Response.ContentType = "application/json";
				context.Response.StatusCode = 400; // Bad Request
				Log.Error("MiddleWare", "ArgumentNullException, Bad Request: " + context.Request.Path +
										" " + context.Request?.QueryString + "\n" + ex.Message + "\n" + ex.StackTrace);
				await context.Response.WriteAsync(JsonConvert.SerializeObject(new { ArgumentNullException = ex.Message }));
			}
			catch (ArgumentException ex)
			{
				// Any other ArgumentException subtype, such as ArgumentOutOfRangeException, lands
				// in this branch.
				context.Response.ContentType = "application/json";
				context.Response.StatusCode = 400; // Bad Request
				Log.Error("MiddleWare", "ArgumentException, Bad Request: " + context.Request.Path +
										" " + context.Request?.QueryString + "\n" + ex.Message + "\n" + ex.StackTrace);
				await context.Response.WriteAsync(JsonConvert.SerializeObject(new { ArgumentException = ex.Message }));
			}
			catch (FormatException ex)
			{
				context.Response.ContentType = "application/json";
				context.Response.StatusCode = 400; // Bad Request
				Log.Error("MiddleWare", "FormatException, Bad Request: " + context.Request.Path +
										" " + context.Request?.QueryString + "\n" + ex.Message + "\n" + ex.StackTrace);
				await context.Response.WriteAsync(JsonConvert.SerializeObject(new { FormatException = ex.Message }));
			}
		}
	}
}
