/*
 * Routes server log records into one shared, queue-based BaseLogger. Log and LogState build entry
 * objects stamped with UTC time and enqueue them only while the logger runs. The start and stop
 * lines are written straight to the stream by callbacks that the logger itself fires.
 * InitFromConfigSettings reads the settings dictionary, records the log folder in the registry,
 * and then starts or closes the logger. OnSeparatorChange keeps the format strings of both entry
 * types in step with the logger's separator, which GetTextFromStrings also uses when joining text
 * pieces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.SDK.Portable.Version;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Windows.Log;
using System.IO;

namespace VideoOS.Mobile.Server.Service.Logging
{
    public class SystemLog
    {
        /// <summary>
        /// Single logger shared by every entry type; the entry classes format their dates through
        /// it, and the separator given here is also the one GetTextFromStrings places between
        /// joined text pieces.
        /// </summary>
        public static readonly BaseLogger Logger = new BaseLogger
            {
                DaysToKeepLog = 3,
                FilePrefix = "MobileServer",
                FileSufix = "log",
                OnSeparatorChange = OnSeparatorChange,
                Separator = ";",
                OnNewDayLog = NewDayLog,
                OnLogEnd = LogClose,
            };

        /// <summary>
        /// Last path written to the registry; because it starts empty, the first non-empty path
        /// passed in is always written.
        /// </summary>
        private static string _oldLogPath = "";

        public static void Log(string channelID, Command command, string text = "")
        {
            if (Logger.IsRunning())
            {
                // The entry waits in a queue, so a new Command holding only name, type, result and
                // error string is built; later changes to those properties on the caller's Command
                // do not alter the queued entry.
                var entry = new SystemLogEntry
                {
                    Command = new Command { CommandName = command.CommandName, CommandType = command.CommandType, CommandResult = command.CommandResult, ErrorString = command.ErrorString }, 
                    DateTime = DateTime.UtcNow,
                    ChannelID = channelID,
                    Text = text,
                };
                Logger.Enqueue(entry);
            }
        }

        public static void Log(string channelID, Command command, IEnumerable<string> texts = null)
        {
            // Null texts become an empty string, so this overload ends in the same entry as
            // passing the text directly.
            var text = GetTextFromStrings(texts);
            Log(channelID, command, text);
        }

        internal static string GetTextFromStrings(IEnumerable<string> texts = null)
        {
            var text = "";
            if (texts != null)
            {
                var separator = false;
                var sb = new StringBuilder();

                // The separator goes before every element but the first, e.g. ["a","b","c"] with
                // ";" gives "a;b;c"; an empty sequence leaves text empty.
                foreach (var s in texts)
                {
                    if (separator)
                    {
                        sb.Append(Logger.Separator);
                    }
                    sb.Append(s);
                    separator = true;
                }
                text = sb.ToString();
            }
            return text;
        }

        internal static void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            try
            {
                var loggingEnabled = true;
                var savedDays = 3;
                var savedLogPath = DirectoryHelper.BuildCommonApplicationDataFilePath("Logs\\", "Contoso Mobile Server", "Contoso");
                // When settings are present, all three keys must exist and the day count must
                // parse; a missing key or a bad number throws, is logged below, and leaves both
                // registry and logger untouched. Only the exact text True enables logging.
                if (settings != null)
                {
                    loggingEnabled = settings["LoggingEnabled"] == "True";
                    savedDays = Convert.ToInt32(settings["LoggingDaysToKeep"]);
                    savedLogPath = settings["LoggingFilePath"];
                }
                // The folder is recorded in the registry even when logging ends up disabled.
                WriteLogPathToRegistry(savedLogPath);

                Logger.DaysToKeepLog = savedDays;
                Logger.LoggingEnabled = loggingEnabled;
                if (loggingEnabled)
                {
                    Logger.LogInit(savedLogPath);
                }
                else
                {
                    Logger.Close();
                }
            }
            catch (Exception ex)
            {
                Windows.Log.Log.Error("SystemLog.InitFromConfigSettings", ex.Message);
            }
        }

        internal static void WriteLogPathToRegistry(string logPath)
        {
            if (logPath != String.Empty)
            {
                try
                {
                    // The cached path is updated before the write, so a path whose write threw is
                    // not attempted again by a later call with the same value.
                    if (_oldLogPath != logPath)
                    {
                        _oldLogPath = logPath;
                        var registryWriter = RegistryHelper.GetRegistry();
                        registryWriter.Write("LogFolder", logPath);
                    }
                }
                catch (Exception ex)
                {
                    Windows.Log.Log.Error("SystemLog.WriteLogPathToRegistry", ex.Message);
                }
            }
        }

        public static void LogStateOk(string state, string text = "")
        {
            LogState(state, Command.CommandResultTypes.Ok, "", text, Guid.Empty);
        }

        public static void LogStateError(string state, string error, string text = "")
        {
            LogState(state, Command.CommandResultTypes.Error, error, text, Guid.Empty);
        }

        public static void LogState(string state, Command.CommandResultTypes result, string error, string text, Guid id = new Guid())
        {
            if (Logger.IsRunning())
            {
                var entry = new SystemLogSystemEntry
                {
                    DateTime = DateTime.UtcNow,
                    ID = id,
                    Error = error,
                    Result = result,
                    State = state,
                    Text = text
                };
                Logger.Enqueue(entry);
            }
        }

        internal static void NewDayLog(StreamWriter stream)
        {
            var vendor = new SystemLogSystemEntry
            {
                DateTime = DateTime.UtcNow,
                ID = Guid.Empty,
                Error = "",
                Result = Command.CommandResultTypes.Ok,
                State = "Starting",
                Text = "Version: " + Constants.ServerVersion
            };
            stream.WriteLine(vendor.GetLogEntry());
        }

        internal static void LogClose(StreamWriter stream)
        {
            var vendor = new SystemLogSystemEntry
            {
                DateTime = DateTime.UtcNow,
                ID = Guid.Empty,
                Error = "",
                Result = Command.CommandResultTypes.Ok,
                State = "Stopping",
            };
            // Text is left null, which String.Format writes as an empty last column.
            stream.WriteLine(vendor.GetLogEntry());
        }

        internal static void OnSeparatorChange(string separator)
        {
            SystemLogEntry.OnSeparatorChange(separator);
            SystemLogSystemEntry.OnSeparatorChange(separator);
        }

    }

}
