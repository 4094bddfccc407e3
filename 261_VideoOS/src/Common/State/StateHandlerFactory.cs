using System;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Common.State
{
    /// <summary>
    /// Creates a started <see cref="StateHandler"/> for a management server: with the identity token
    /// cache of an OAuth login, or with the login's authentication type and credential. The caller
    /// stops it.
    /// </summary>
    public class StateHandlerFactory
    {
        public IStateHandler StartNewStateHandler(Uri serverUri, ITokenCache tokenCache, ILogger logger)
        {
            return Start(new StateHandler(serverUri, tokenCache, new LoggerAdapter(logger)));
        }

        public IStateHandler StartNewStateHandler(Uri serverUri, int authenticationType, NetworkCredential credential, ILogger logger)
        {
            return Start(new StateHandler(serverUri, authenticationType, credential, new LoggerAdapter(logger)));
        }

        private static IStateHandler Start(IStateHandler stateHandler)
        {
            stateHandler.Start();
            return stateHandler;
        }

        /// <summary>Writes the handler's messages to the caller's logger.</summary>
        private class LoggerAdapter : VideoOS.Utilities.Diagnostics.Logging.ILogger
        {
            private readonly ILogger _logger;

            public LoggerAdapter(ILogger logger)
            {
                _logger = logger;
            }

            public void Log(bool isError, string text)
            {
                if (isError)
                {
                    _logger.LogError(text);
                }
                else
                {
                    _logger.LogInformation(text);
                }
            }
        }
    }
}
