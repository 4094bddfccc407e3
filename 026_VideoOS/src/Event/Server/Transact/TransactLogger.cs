/*
 * Adapts the Transact ILog interface to the Event Server's static Log class: each method forwards
 * origin, text and exception unchanged to the Log call of the same level. While tracing, Log names
 * the calling method from one stack frame up, so exception-free entries that arrive this way carry
 * these forwarding methods' names.
 */
using System;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Event.Server.Transact
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Dummy class, which only exist to bind the Transact logger to the Event Server logger
    /// </summary>
    internal class TransactLogger : ILog
    {
        public void Debug(object origin, string text, Exception exception)
        {
            Log.Debug(origin, text, exception);
        }
        public void Debug(object origin, string text)
        {
            Log.Debug(origin, text);
        }
        public void Error(object origin, string text, Exception exception)
        {
            Log.Error(origin, text, exception);
        }
        public void Error(object origin, string text)
        {
            Log.Error(origin, text);
        }
        public void Info(object origin, string text)
        {
            Log.Info(origin, text);
        }
    }
}
