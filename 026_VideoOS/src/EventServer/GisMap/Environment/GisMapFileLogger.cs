/*
 * Routes the map module's file logging to the event server's static Log, with one override per
 * level and the origin, text and optional exception passed through unchanged. Initialize installs
 * a single shared instance if none exists yet.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using VideoOS.EventServer.GisMap.Interface;

    public class GisMapFileLogger : FileLogger
    {
        public static void Initialize()
        {
            if (Instance == null)
                Instance = new GisMapFileLogger();
        }

        public override void Info(object origin, string text)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Info(origin, text);
        }

        public override void Warning(object origin, string text)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Warning(origin, text);
        }

        public override void Error(object origin, string text)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Error(origin, text);
        }

        /// <summary>
        /// The exception overloads of Error and Debug keep the exception as a separate argument
        /// rather than folding it into the text.
        /// </summary>
        public override void Error(object origin, string text, System.Exception error)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Error(origin, text, error);
        }

        public override void Debug(object origin, string text)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Debug(origin, text);
        }

        public override void Debug(object origin, string text, System.Exception error)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Debug(origin, text, error);
        }
    }
}
