// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.IO;

namespace VideoOS.Diagnostics.Tools.Core.Logger
{
    public enum LogLevel
    {
        Info,
        Warning,
        Error,
        General
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Logger
{
    /// <summary>
    /// The tool's log: one file a run in the temporary folder, and the console in command-line mode.
    /// </summary>
    public static class Logger
    {
        static readonly object Sync = new object();

        public static string LogFilePath { get; private set; }

        public static void CreateLog()
        {
            lock (Sync)
            {
                if (LogFilePath != null) return;
                var folder = Path.Combine(Path.GetTempPath(), "DiagnosticsTool");
                Directory.CreateDirectory(folder);
                LogFilePath = Path.Combine(folder, string.Format("DiagnosticsTool_{0:yyyyMMdd_HHmmss}.log", DateTime.Now));
            }
        }

        public static void LogInfo(string format, params object[] args) { Write(LogLevel.Info, format, args); }
        public static void LogError(string format, params object[] args) { Write(LogLevel.Error, format, args); }
        public static void LogGeneral(string format, params object[] args) { Write(LogLevel.General, format, args); }

        public static void LogToConsole(LogLevel level, string format, params object[] args)
        {
            Write(level, format, args);
            Console.WriteLine("{0}: {1}", level, Format(format, args));
        }

        static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        static void Write(LogLevel level, string format, object[] args)
        {
            CreateLog();
            lock (Sync)
            {
                File.AppendAllText(LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, level, Format(format, args), Environment.NewLine));
            }
        }
    }
}
