/*
 * Provides an ILogger extension that writes a route's timing at Debug level through a delegate
 * built once in the static constructor.
 */
using System;
using Microsoft.Extensions.Logging;

namespace VideoOS.IdentityServer
{
	public static class LogMessages
	{
		private static readonly Action<ILogger, string, string, long, Exception> RoutePerformance;

		static LogMessages()
		{
			// The placeholders bind in order to the three type arguments, and the EventId is the
			// default one.
			RoutePerformance = LoggerMessage.Define<string, string, long>(LogLevel.Debug, new EventId(), "Measured {RouteName} {Method} took {ElapsedMilliseconds} ms.");
		}

		public static void LogRoutePerformance(this ILogger logger, string pageName, string method, long elapsedMilliseconds)
		{
			RoutePerformance(logger, pageName, method, elapsedMilliseconds, null);
		}
	}
}
