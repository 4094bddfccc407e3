/*
 * Sends trace output to the bootstrapper engine's log and, when ApplicationService reports debug
 * mode, also appends each message to a per-day text file under the common application data folder.
 * Write forwards to WriteLine, which holds a static lock so lines from every instance and thread
 * are written one at a time. AttachEngine replaces the engine that later writes use.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    public class LogService : TraceListener
    {
        private Engine _engine;

        private static readonly object _syncLock = new object();

        private const string FolderName = "VideoOS";
        /// <summary>
        /// The doubled braces leave a literal {0} placeholder, so a process named Setup yields
        /// Setup_{0}.txt, which WriteLine fills with the current day's date.
        /// </summary>
        private static string FileName = $"{Process.GetCurrentProcess().ProcessName}_{{0}}.txt";
        private const string DateTimeFormat = "yyyy-MM-dd";
        private static readonly int _pid = Process.GetCurrentProcess().Id;
        public LogService(Engine engine)
        {
            _engine = engine;
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            lock (_syncLock)
            {
                // Any failure, such as a missing VideoOS folder, is swallowed so that logging
                // never throws into the caller.
                try
                {
                    _engine.Log(LogLevel.Standard, $"=> {Environment.CurrentManagedThreadId}|[{message}]");
                    if (ApplicationService.IsInDebugMode)
                    {
                        var datetime = DateTime.Now;
                        var datetimeFormatted = datetime.ToString(DateTimeFormat);
                        string fileName = string.Format(FileName, datetimeFormatted);
                        string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), FolderName, fileName);
                        var line = $"{datetime:o}:[{_pid,5}]:[{System.Threading.Thread.CurrentThread.ManagedThreadId,5}]:{message}";
                        // FileShare.ReadWrite lets other processes keep the file open while this
                        // one appends to it.
                        using (FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                        {
                            StreamWriter fileWriter = new StreamWriter(fs);
                            fileWriter.WriteLine(line);
                            fileWriter.Flush();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void AttachEngine(Engine engine)
        {
            _engine = engine;
        }
    }
}
