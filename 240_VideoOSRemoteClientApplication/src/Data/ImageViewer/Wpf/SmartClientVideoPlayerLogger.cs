/*
 * Adapts the video player's LoggerBase to the application's logging by sending each level to the
 * logger named ClientLogger. The logger is looked up again on every call. If that lookup returns
 * null, the null-conditional call drops the message.
 */
using VideoOS.Diagnostics.Logging;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Diagnostics.Logging.Loggers;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    internal class SmartClientVideoPlayerLogger : LoggerBase
    {
        public override void LogDebug(string message)
        {
            LogManager.GetLogger("ClientLogger")?.LogDebug(message);
        }

        public override void LogInfo(string message)
        {
            LogManager.GetLogger("ClientLogger")?.LogInfo(message);
        }

        public override void LogWarning(string message)
        {
            LogManager.GetLogger("ClientLogger")?.LogWarning(message);
        }

        public override void LogError(string message)
        {
            LogManager.GetLogger("ClientLogger")?.LogError(message);
        }
    }
}
