/*
 * Watches a log folder and tells listeners when a usable log file appears or disappears, and when
 * the newest one changes. The constructor creates the folder if needed and evaluates its contents
 * once. StartObserving then attaches a FileSystemWatcher whose Created and Deleted events for .log
 * files rerun the same evaluation. Each evaluation asks LogHelper for the newest valid log,
 * updates IsLogFileAvailable and raises NewLogFileAvailable when that file differs by name from
 * the last one seen.
 */
using System;
using System.IO;

namespace VideoOS.Event.Server.TrayController.Logs
{
    internal class LogDirectoryObserver : IDisposable
    {
        private FileSystemWatcher _fileSystemWatcher;
        private LogHelper _logHelper;
        private LogDirectory _directory;
        
        private bool _disposed;
        private bool _isLogFileAvailable;

        private LogFile _logFile;

        /// <summary>
        /// Empty default handlers let both events be raised without a null check.
        /// </summary>
        public event EventHandler LogAvailabilityChanged = delegate { };
        public event EventHandler NewLogFileAvailable = delegate { };

        public LogDirectoryObserver(LogDirectory directory)
        {
            _directory = directory;
            _logHelper = new LogHelper(_directory);

            // FileSystemWatcher.Path rejects a folder that does not exist, so the folder is
            // created here before StartObserving uses it.
            if (!Directory.Exists(_directory.FullName))
            {
                Directory.CreateDirectory(_directory.FullName);
            }

            // Sets the initial state; no handler can be attached yet, so nothing found here
            // reaches a listener.
            TargetDirectoryModified(null, null);
        }

        public bool IsLogFileAvailable
        {
            get { return _isLogFileAvailable; }
            private set
            {
                // Raises the event only on a real transition, so repeated scans with the same
                // result stay silent.
                if (value != _isLogFileAvailable)
                {
                    _isLogFileAvailable = value;
                    LogAvailabilityChanged(this, EventArgs.Empty);
                }
            }
        }

        public void StartObserving()
        {
            // No SynchronizingObject is set, so watcher-driven events reach listeners on
            // thread-pool threads; renames and content changes are not watched.
            _fileSystemWatcher = new FileSystemWatcher();
            _fileSystemWatcher.IncludeSubdirectories = false;
            _fileSystemWatcher.Path = _directory.FullName;
            _fileSystemWatcher.Filter = "*.log";
            _fileSystemWatcher.Created += TargetDirectoryModified;
            _fileSystemWatcher.Deleted += TargetDirectoryModified;
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public void StopObserving()
        {
            // Must follow StartObserving, because _fileSystemWatcher is null until then.
            if (_fileSystemWatcher.EnableRaisingEvents)
            {
                _fileSystemWatcher.Created -= TargetDirectoryModified;
                _fileSystemWatcher.Deleted -= TargetDirectoryModified;
                _fileSystemWatcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>
        /// Ignores its arguments, which lets the constructor call it with nulls.
        /// </summary>
        public void TargetDirectoryModified(object sender, FileSystemEventArgs e)
        {
            LogFile lastModifiedLogFile = _logHelper.GetLastModifiedLogFile();
            IsLogFileAvailable = lastModifiedLogFile != null;
            CheckLogFile(lastModifiedLogFile);
        }

        private void CheckLogFile(LogFile logFile)
        {
            // Fires when a file appears where there was none, when it disappears, or when it is
            // replaced by one with another Name. A new LogFile object with the same Name, which
            // every scan creates, does not fire.
            if (((_logFile != null) && (logFile == null)) ||
                ((_logFile == null) && (logFile != null)) ||
                ((_logFile != logFile) && (_logFile.Name != logFile.Name)))
            {
                _logFile = logFile;
                NewLogFileAvailable(this, EventArgs.Empty);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
 
            if (disposing)
            {
                if (_fileSystemWatcher != null)
                {
                    StopObserving();
                }

                _logHelper.Dispose();
                _logHelper = null;

                if (_fileSystemWatcher != null)
                {
                    _fileSystemWatcher.Dispose();
                    _fileSystemWatcher = null;
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
