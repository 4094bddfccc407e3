/*
 * Creates the tray controller's logger and, through a LogManager event, points its file target at
 * a path under the data directory. That path is exposed through the logger's LogFilePath.
 */
using System.Globalization;
using System.IO;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.TrayController.KeyManagement.Log
{
    internal sealed class EventServerTrayControllerLogExtProvider : ILogExtProvider
    {
        [NotNull]
        private readonly string _logDirectory;

        [NotNull]
        private readonly string _logName;

        private string _logFile;

        public EventServerTrayControllerLogExtProvider([NotNull]string logDirectory, [NotNull]string logName)
        {
            logDirectory.NullCheck();
            logName.NullCheck();

            _logDirectory = logDirectory;
            _logName = logName;

            // Subscribed before GetLogger so that the handler is already attached if creating that
            // logger raises the event.
            LogManager.ModifyLogParameter += LogManagerOnModifyLogParameter;

            var log = LogManager.GetLogger(_logName);
            // The lambda reads _logFile on every call, so LogFilePath returns null until the
            // handler has set it.
            Logger = new EventServerTrayControllerLogExt(log, () => _logFile);
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "Log started: {0}", _logName));
        }

        public ILogExt Logger { get; }

        private void LogManagerOnModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs e)
        {
            if (e.LogType != "File" || (e.Key != "Filename" && e.Key !="Archive"))
            {
                return;
            }

            // For example, directory "Logs" and name "Tray" give DataDirectory\Logs\Tray.log.
            // Writing it to e.Value replaces the file name the log manager was going to use.
            if (e.Key == "Filename" && e.LogName == _logName)
            {
                _logFile = Path.Combine(OemResources.DataDirectory, _logDirectory, _logName + ".log");
                e.Value = _logFile;
            }
        }
    }
}
