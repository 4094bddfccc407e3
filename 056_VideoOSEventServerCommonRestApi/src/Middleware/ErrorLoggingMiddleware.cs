using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.Common.RestApi.Middleware
{
	/// <summary>
	/// Logs exceptions.
	/// </summary>
	public class ErrorLoggingMiddleware : IMiddleware
	{
		private readonly ILogger _logger;

		/// <summary>
		/// Create an ErrorLoggingMiddleware object.
		/// </summary>
		/// <param name="logger">The logger used when an exception occurs.</param>
		public ErrorLoggingMiddleware(ILogger logger)
		{
			_logger = logger;
		}

		/// <inheritdoc/>
		public async Task InvokeAsync(HttpContext context, RequestDelegate next)
		{
			try
			{
				// Only logs: the exception is rethrown so outer handlers still choose the
				// response.
				await next(context);
			}
			catch (Exception ex)
			{
				_logger.LogError($"An internal server error has occurred: {ex}");
				throw;
			}
		}
	}
}
