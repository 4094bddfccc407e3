/*
 * Writes debug and error entries to the platform log when an environment instance exists, or
 * otherwise to a daily text file. LogDebug passes an entry on only when its priority is at or
 * below LogLevel.Instance.Level, and LogException uses that same level to decide how much
 * exception detail to keep. Every path ends in Log, which hands the entry to WriteLogEntry on a
 * background thread, where a shared lock lets only one entry be written at a time.
 */
using System;
using System.IO;
using VideoOS.Platform;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    /// <summary>
    /// Logger encapsulates the Calbevia SDK logging/tracing as well as file logging functionality.
    /// </summary>
    public static partial class Logger
    {
        /// The Log_Name identifies the Log using Name exactly
        public static string Log_Name = "AlarmMatrix";

        /// <summary>
        /// Shared by all background writes so that concurrent appends to the same file do not
        /// overlap.
        /// </summary>
        public static object _writeEntryLock = new object();

        public static void LogDebug(int Priority, string nameofClass, string nameofMethod)
        {
            if (Priority <= LogLevel.Instance.Level) //Filter if priority isn't high enough
                Log(nameofClass, false, nameofMethod, "");
        }

        public static void LogDebug(int Priority, string NameOfClass, string NameOfMethod, string Message)
        {
            if (Priority <= LogLevel.Instance.Level) //Filter if priority isn't high enough
                Log(NameOfClass, false, NameOfMethod, Message);
        }

        /// <summary>
        /// The message delegate runs only after the priority check passes, so costly text is never
        /// built for entries that are filtered out.
        /// </summary>
        public static void LogDebug(int Priority, string NameOfClass, string NameOfMethod, Func<string> GenerateMessageFunc)
        {
            if (Priority <= LogLevel.Instance.Level) //Filter if priority isn't high enough
                Log(NameOfClass, false, NameOfMethod, GenerateMessageFunc());
        }

        public static void LogException(string nameofClass, string nameofMethod, Exception ex)
        {
            // At level 2 or below only ex.Message is kept; above that level, ex.ToString() adds
            // the exception type, inner exceptions and stack trace.
            LogError(nameofClass, nameofMethod, (LogLevel.Instance.Level <= 2 ? ex.Message : ex.ToString()));
        }

        public static void LogException(string nameofClass, string nameofMethod, string msg, Exception ex)
        {
            LogError(nameofClass, nameofMethod, msg + (LogLevel.Instance.Level <= 2 ? ex.Message : ex.ToString()));
        }

        public static void LogError(string nameofClass, string nameofMethod, string msg)
        {
            Log(nameofClass, true, nameofMethod, msg);
        }

        public static void Log(string nameofClass, bool isError, string nameofMethod, string msg)
        {
            // BeginInvoke returns at once and the write runs on a pool thread, so entries may be
            // stored out of call order. Because EndInvoke is never called, the caller never sees a
            // failure inside WriteLogEntry.
            new WriteLogEntryDelegate(WriteLogEntry).BeginInvoke(nameofClass, isError, nameofMethod, msg, null, null);
        }

        delegate void WriteLogEntryDelegate(string NameOfClass, bool IsError, string NameOfMethod, string Message);
        public static void WriteLogEntry(string NameOfClass, bool IsError, string NameOfMethod, string Message)
        {
            lock (_writeEntryLock)
            {
                // Uses the SDK log when an environment exists. Otherwise it appends to a daily
                // file under CommonApplicationData\Calbevia\PRIBEZO, with the date as yyyyMMdd in
                // the file name.
                if (VideoOS.Platform.EnvironmentManager.Instance != null)
                {
                    VideoOS.Platform.EnvironmentManager.Instance.Log(NameOfClass, IsError, Log_Name, String.Format(" {0}: {1}", NameOfMethod ?? String.Empty, Message ?? String.Empty), null);
                }
                else
                {
                    var moment = DateTime.Now;
                    var _logFileFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Calbevia\PRIBEZO";
                    if (!Directory.Exists(_logFileFolder))
                        Directory.CreateDirectory(_logFileFolder);

                    // Each line holds the timestamp, Error or Debug, Log_Name, the class in
                    // parentheses, the method and the message, and ends with CRLF.
                    File.AppendAllText(String.Format(@"{0}\AlarmMatrix{1}.log", _logFileFolder, moment.ToString("yyyyMMdd")),
                                            String.Format("{0} {1}: {2} ({3}): {4}: {5}\r\n", moment.ToString("dd-MM-yyyy HH:mm:ss"), IsError ? "Error" : "Debug", Log_Name, NameOfClass, NameOfMethod, Message));
                }
            }
        }

    }
}
