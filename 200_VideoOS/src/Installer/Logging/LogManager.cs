using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace VideoOS.Installer.Logging
{
    /// <summary>
    /// The installer's log. Every entry goes to the trace source "VideoOS.Installer", so the
    /// application configuration can add listeners to it; the log file set by SetLogFilename is
    /// one of them. Until a file is set, entries reach only the configured listeners.
    /// </summary>
    public static class LogManager
    {
        private static readonly object _lock = new object();
        private static readonly TraceSource _source = new TraceSource("VideoOS.Installer", SourceLevels.All);
        private static string _logFilename = Path.Combine(Path.GetTempPath(), "Installer.log");
        private static TraceListener _fileListener;
        private static ILogger _innerLog = new InstallerLog();

        /// <summary>
        /// The path of the running installer program, written at the top of the log by Init.
        /// </summary>
        public static string ApplicationPath { get; set; }

        /// <summary>
        /// The log as an ILogger, for components that log through Microsoft.Extensions.Logging.
        /// </summary>
        public static ILogger InnerLog
        {
            get { return _innerLog; }
        }

        /// <summary>
        /// Sets the log instance that InnerLog hands out.
        /// </summary>
        public static void SetLogInstance(InstallerLog log)
        {
            _innerLog = log;
        }

        /// <summary>
        /// Starts the log of a run: entries also go to the console (unless
        /// ConsoleTraceListener.DisableConsoleLogging is set), and the program and its version are
        /// written first.
        /// </summary>
        public static void Init()
        {
            lock (_lock)
            {
                if (!_source.Listeners.OfType<ConsoleTraceListener>().Any())
                {
                    _source.Listeners.Add(new ConsoleTraceListener());
                }
            }
            string version = string.IsNullOrEmpty(ApplicationPath) || !File.Exists(ApplicationPath)
                ? string.Empty
                : FileVersionInfo.GetVersionInfo(ApplicationPath).FileVersion;
            Write(string.Format(CultureInfo.InvariantCulture, "Installer {0} {1} started", ApplicationPath, version));
        }

        /// <summary>
        /// Gets the full path of the log file.
        /// </summary>
        public static string GetLogFilename()
        {
            return _logFilename;
        }

        /// <summary>
        /// Writes the log to the given file from now on, appending to it; the folder is created
        /// when missing.
        /// </summary>
        public static void SetLogFilename(string filename)
        {
            lock (_lock)
            {
                if (_fileListener != null)
                {
                    _source.Listeners.Remove(_fileListener);
                    _fileListener.Close();
                    _fileListener = null;
                }
                _logFilename = Path.GetFullPath(filename);
                Directory.CreateDirectory(Path.GetDirectoryName(_logFilename));
                _fileListener = new LogFileTraceListener(_logFilename);
                _source.Listeners.Add(_fileListener);
            }
        }

        /// <summary>
        /// Gets the folder where MSI logs are written: the folder of the log file.
        /// </summary>
        public static string GetMsiLogPath()
        {
            return Path.GetDirectoryName(_logFilename);
        }

        public static void Write(string message)
        {
            Write(message, TraceEventType.Information);
        }

        public static void Write(string message, TraceEventType severity)
        {
            Write(message, null, severity);
        }

        /// <summary>
        /// Writes the message, with the details (a stack trace, for example) on the lines after it.
        /// </summary>
        public static void Write(string message, string details, TraceEventType severity)
        {
            if (!string.IsNullOrEmpty(details))
            {
                message = message + Environment.NewLine + details;
            }
            lock (_lock)
            {
                _source.TraceEvent(severity, 0, message);
                _source.Flush();
            }
        }

        /// <summary>
        /// Writes the exception's type and message as an error, with its stack trace.
        /// </summary>
        public static void Write(Exception exception)
        {
            Write(exception.TypeAndMessage(), exception.StackTrace, TraceEventType.Error);
        }

        /// <summary>
        /// Writes one line per entry: local time, severity and message.
        /// </summary>
        private sealed class LogFileTraceListener : TextWriterTraceListener
        {
            public LogFileTraceListener(string filename)
                : base(new StreamWriter(new FileStream(filename, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true })
            {
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1}: {2}", DateTime.Now, eventType, message));
            }
        }
    }
}
