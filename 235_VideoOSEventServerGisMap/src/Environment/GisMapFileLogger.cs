/*
 * Routes log text from map code to a Microsoft.Extensions.Logging ILogger through a process-wide
 * Instance. Initialize creates Instance on its first call only. Later calls are ignored even when
 * they pass a different logger, and Instance is null until the first call.
 */
using System;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.GisMap.Environment
{
    public class GisMapFileLogger
    {
        private readonly ILogger _logger;
        
        public static GisMapFileLogger Instance { get; protected set; }

        public GisMapFileLogger(ILogger logger)
        {
            _logger = logger;
        }
        
        public static void Initialize(ILogger logger)
        {
            if (Instance != null)
            {
                return;
            }

            Instance = new GisMapFileLogger(logger);
        }

        public void Info(object origin, string text)
        {
            // Text is passed as the message template, so any braces in it are read as
            // placeholders.
            _logger.LogInformation(text);
        }

        public void Warning(object origin, string text)
        {
            _logger.LogWarning(text);
        }

        public virtual void Error(object origin, string text)
        {
            _logger.LogError(text);
        }
        
        public virtual void Error(object origin, string text, Exception error)
        {
            // The exception goes in as its own argument, so providers record it apart from the
            // message.
            _logger.LogError(error, text);
        }

        public void Debug(object origin, string text)
        {
            _logger.LogDebug(text);
        }

        public void Debug(object origin, string text, Exception error)
        {
            _logger.LogDebug(error, text);
        }
    }
}
