using System;
using System.Globalization;
using System.IO;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Server.Admin
{
    /// <exclude/>
    public class NullLogger : IServerAdminLog
    {
        /// <exclude/>
        public bool Enable { get => true;  set { } }

        /// <exclude/>
        public string FilePath { get => ""; }

        /// <exclude/>
        public void WriteDebugLog(string log)
        {
        }

        /// <exclude/>
        public bool IsDebugEnabled => true;

        /// <exclude/>
        public bool IsInfoEnabled => true;

        /// <exclude/>
        public bool IsWarningEnabled => true;

        /// <exclude/>
        public bool IsErrorEnabled => true;

        /// <exclude/>
        public void Flush()
        {
        }

        /// <exclude/>
        public void LogDebug(string entry)
        {
        }

        /// <exclude/>
        public void LogDebug(string entryFormat, params object[] args)
        {
        }

        /// <exclude/>
        public void LogError(string entry)
        {
        }

        /// <exclude/>
        public void LogError(string entryFormat, params object[] args)
        {
        }

        /// <exclude/>
        public void LogInfo(string entry)
        {
        }

        /// <exclude/>
        public void LogInfo(string entryFormat, params object[] args)
        {
        }

        /// <exclude/>
        public void LogWarning(string entry)
        {
        }

        /// <exclude/>
        public void LogWarning(string entryFormat, params object[] args)
        {
        }
    }

    /// <summary>
    /// Helper class for ServerAdmin operations to output logging information
    /// </summary>
    public class LogComponent : IServerAdminLog
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LogComponent"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enable; otherwise, <c>false</c>.
        /// </value>
        public bool Enable { get; set; }

        /// <summary>
        /// Gets the log's file path.
        /// </summary>
        /// <value>
        /// The path to the file log will be written to.
        /// </value>
        public string FilePath { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogComponent"/> class.
        /// </summary>
        public LogComponent(string filePath)
        {
            // A new logger starts enabled. Every level property below mirrors Enable, so switching
            // it off silences all levels at once.
            Enable = true;
            FilePath = filePath;
        }

        /// <exclude/>
        public void WriteDebugLog(string log)
        {
            // When disabled, nothing reaches the console or the file.
            if (!Enable)
            {
                return;
            }

            // The timestamp uses the invariant "G" pattern, so entries look the same on every
            // machine culture.
            string str = string.Format(CultureInfo.InvariantCulture, Components.LogComponent_Resources.DebugOutput, DateTime.Now.ToString("G", CultureInfo.InvariantCulture), log);
            Console.WriteLine(str);

            // A null or empty path means the entry goes to the console only.
            if (!string.IsNullOrEmpty(FilePath))
            {
                // The file is opened in append mode and closed again for every entry, so it is not
                // held open between entries.
                using (var logFileStreamWriter = File.AppendText(FilePath))
                {
                    logFileStreamWriter.WriteLine(str);
                    logFileStreamWriter.Flush();
                }
            }
        }

        /// <inheritdoc ref="ILog.IsDebugEnabled" />
        public bool IsDebugEnabled => Enable;

        /// <inheritdoc ref="ILog.IsInfoEnabled" />
        public bool IsInfoEnabled => Enable;

        /// <inheritdoc ref="ILog.IsWarningEnabled" />
        public bool IsWarningEnabled => Enable;

        /// <inheritdoc ref="ILog.IsErrorEnabled" />
        public bool IsErrorEnabled => Enable;

        /// <inheritdoc ref="ILog.LogDebug(string)" />
        public void LogDebug(string entry)
        {
            WriteDebugLog(entry);
        }

        /// <inheritdoc ref="ILog.LogDebug(string, object[])" />
        public void LogDebug(string entryFormat, params object[] args)
        {
            // Formatting happens before the Enable check, so a bad format string throws even when
            // logging is off.
            LogDebug(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <inheritdoc ref="ILog.LogInfo(string)" />
        public void LogInfo(string entry)
        {
            // Info, warning and error all go through the same writer and format, and the level is
            // not recorded in the entry.
            WriteDebugLog(entry);
        }

        /// <inheritdoc ref="ILog.LogInfo(string, object[])" />
        public void LogInfo(string entryFormat, params object[] args)
        {
            LogInfo(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <inheritdoc ref="ILog.LogWarning(string)" />
        public void LogWarning(string entry)
        {
            WriteDebugLog(entry);
        }

        /// <inheritdoc ref="ILog.LogWarning(string, object[])" />
        public void LogWarning(string entryFormat, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <inheritdoc ref="ILog.LogError(string)" />
        public void LogError(string entry)
        {
            WriteDebugLog(entry);
        }

        /// <inheritdoc ref="ILog.LogError(string, object[])" />
        public void LogError(string entryFormat, params object[] args)
        {
            LogError(string.Format(CultureInfo.InvariantCulture, entryFormat, args));
        }

        /// <inheritdoc ref="ILog.Flush" />
        public void Flush()
        {
        }
    }
}
