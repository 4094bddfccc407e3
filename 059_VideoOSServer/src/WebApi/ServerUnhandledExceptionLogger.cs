/*
 * Serves as Web API's exception logger and writes each unhandled exception to the given ILogger.
 * NotSupportedByLegacyRecorderException is logged at Debug level because it is expected; all other
 * exceptions are logged at Information. A null context or exception is ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Web.Http.ExceptionHandling;

using Microsoft.Extensions.Logging;

using VideoOS.Server.RecorderCommunication;
using VideoOS.Common.Integration;

namespace VideoOS.Server.WebApi
{
    internal sealed class ServerUnhandledExceptionLogger : ExceptionLogger
    {
        public ServerUnhandledExceptionLogger(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            Logger = logger;
        }

        private ILogger Logger { get; set; }

        public override void Log(ExceptionLoggerContext context)
        {
            // Web API may call this with no exception attached; such calls are dropped without
            // logging.
            if (context != null && context.Exception != null)
            {
                if (context.Exception is NotSupportedByLegacyRecorderException)
                {
                    // Special case. We expect this and is not an issue. Log with low logging level (debug or trace).
                    Logger.LogDebug("The operation is not supported for legacy recording servers: {Exception}", context.Exception);
                }
                else
                {
                    Logger.LogInformation("An unhandled exception occurred : {Exception}", context.Exception);
                }
            }
        }
    }
}
