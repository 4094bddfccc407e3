// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// Export passes each member's name to EventLog, so these names must match the event log names
    /// on the machine.
    /// </summary>
    public enum EventViewerLog
    {
        Application,
        Security,
        Setup,
        System
    }

    /// <summary>
    /// The values are single bits that MinidumpCreator.Create passes unchanged as
    /// MiniDumpWriteDump's dump type, so for example WithDataSegs | WithHandleData gives 5.
    /// </summary>
    public enum MiniDumpType
    {
        [Description("Normal")] Normal = 0x0,
        [Description("With data segments")] WithDataSegs = 0x1,
        [Description("With full memory")] WithFullMemory = 0x2,
        [Description("With handle data")] WithHandleData = 0x4
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>The logs of the installed products, picked by their last write time.</summary>
    public class LogCollector
    {
        /// <summary>
        /// One shared instance holds the choices set by the UI, and ZipArchiveCreator reads them
        /// when it builds the archive.
        /// </summary>
        public static LogCollector Instance { get; } = new LogCollector();

        /// <summary>The folder the products log to (setting LogFolder, else the common application data's VideoOS).</summary>
        public string LogFolder { get; set; } = ConfigurationManager.AppSettings["LogFolder"]
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "VideoOS");

        public bool IncludeLogs { get; set; }
        public bool OneDayCollection { get; set; }
        public bool OneWeekCollection { get; set; }
        public bool TwoWeekCollection { get; set; }
        public bool OneMonthCollection { get; set; }
        public bool IncludeMinidumpFiles { get; set; }
        /// <summary>
        /// Both bounds are inclusive and are compared with the files' local last-write time. Left
        /// at their defaults both are DateTime.MinValue and no file passes the filter, so set them
        /// before Collect.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>Copies the .log files (and .dmp files when asked) written between the dates.</summary>
        public void Collect(string targetFolder)
        {
            // A missing log folder is not an error; nothing is copied.
            if (!IncludeLogs || !Directory.Exists(LogFolder)) return;
            // All subfolders are searched, and each file's path relative to LogFolder is kept in
            // the target.
            foreach (var file in Directory.EnumerateFiles(LogFolder, "*", SearchOption.AllDirectories))
            {
                var extension = Path.GetExtension(file).ToLowerInvariant();
                // The extension is lower-cased first, so App.LOG counts. .txt files are taken as
                // well as .log, and .dmp files only when IncludeMinidumpFiles is set.
                if (extension != ".log" && extension != ".txt" && !(IncludeMinidumpFiles && extension == ".dmp")) continue;
                var written = File.GetLastWriteTime(file);
                // A file written exactly at EndDate is kept; one written a second later is
                // skipped.
                if (written < StartDate || written > EndDate) continue;
                // With LogFolder C:\Data, the file C:\Data\Mobile\a.log becomes
                // <target>\Logs\Mobile\a.log. The leading separator is trimmed because
                // Path.Combine would otherwise treat the rest as rooted and drop the target
                // folder.
                var target = Path.Combine(targetFolder, "Logs", file.Substring(LogFolder.Length).TrimStart(Path.DirectorySeparatorChar, '/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwrite is on, so collecting again into the same folder replaces earlier
                // copies.
                File.Copy(file, target, true);
            }
        }

        /// <summary>
        /// Clears only the flags; LogFolder, StartDate and EndDate keep their values.
        /// </summary>
        public void Reset()
        {
            IncludeLogs = OneDayCollection = OneWeekCollection = TwoWeekCollection = OneMonthCollection = IncludeMinidumpFiles = false;
        }
    }

    /// <summary>The Windows event logs of a collection.</summary>
    public class EventViewerExporter
    {
        public static EventViewerExporter Instance { get; } = new EventViewerExporter();

        /// <summary>
        /// Filled by the caller. Export applies Distinct, so adding System twice still writes it
        /// once.
        /// </summary>
        public List<EventViewerLog> LogsToExport { get; } = new List<EventViewerLog>();
        public bool IncludeEventViewer { get; set; }

        /// <summary>Writes each chosen event log's entries to a text file.</summary>
        public void Export(string targetFolder)
        {
            if (!IncludeEventViewer) return;
            var folder = Path.Combine(targetFolder, "EventLogs");
            Directory.CreateDirectory(folder);
            foreach (var log in LogsToExport.Distinct())
            {
                try
                {
                    // Each entry becomes one tab-separated line: time in the sortable "u" format,
                    // entry type, source and message. A message that contains line breaks spreads
                    // over several lines of the file.
                    using (var eventLog = new EventLog(log.ToString()))
                        File.WriteAllLines(Path.Combine(folder, log + ".txt"),
                            eventLog.Entries.Cast<EventLogEntry>().Select(en => string.Format("{0:u}\t{1}\t{2}\t{3}", en.TimeGenerated, en.EntryType, en.Source, en.Message)));
                }
                catch (Exception ex)
                {
                    // A log that cannot be read is logged and the loop goes on with the next one,
                    // so one failure does not stop the export.
                    Logger.Logger.LogError("Unable to export the {0} event log: {1}", log, ex.Message);
                }
            }
        }

        public void Reset()
        {
            LogsToExport.Clear();
            IncludeEventViewer = false;
        }
    }

    /// <summary>Memory dumps of chosen processes (Windows' dbghelp).</summary>
    public class MinidumpCreator
    {
        public static MinidumpCreator Instance { get; } = new MinidumpCreator();

        public MiniDumpType MiniDumpType { get; set; }
        /// <summary>
        /// Reset assigns a new list instead of clearing this one, so a list a caller handed in is
        /// never emptied by Reset.
        /// </summary>
        public List<Process> Processes { get; set; } = new List<Process>();
        public bool IncludeMinidump { get; set; }

        /// <summary>The processes of the list's selected items (processes, or their names).</summary>
        public List<Process> GetSelectedProcesses(IList selectedItems)
        {
            var result = new List<Process>();
            // Items may be Process objects or names. A name adds every running process of that
            // name, which may be none, and null items are skipped.
            foreach (var item in selectedItems)
            {
                if (item is Process process) result.Add(process);
                else if (item != null) result.AddRange(Process.GetProcessesByName(item.ToString()));
            }
            return result;
        }

        /// <summary>
        /// Declared with SetLastError so that Marshal.GetLastWin32Error can give the reason after a
        /// false return.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("dbghelp.dll", SetLastError = true)]
        static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, Microsoft.Win32.SafeHandles.SafeFileHandle hFile, int dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        public void Create(string targetFolder)
        {
            if (!IncludeMinidump) return;
            var folder = Path.Combine(targetFolder, "Minidumps");
            Directory.CreateDirectory(folder);
            foreach (var process in Processes)
            {
                try
                {
                    // The file name joins the process name and id, so notepad with id 1234 gives
                    // notepad_1234.dmp and two processes of one name do not collide.
                    // process.Handle needs access to the process.
                    using (var file = File.Create(Path.Combine(folder, string.Format("{0}_{1}.dmp", process.ProcessName, process.Id))))
                        MiniDumpWriteDump(process.Handle, process.Id, file.SafeFileHandle, (int)MiniDumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
                catch (Exception ex)
                {
                    // A process that cannot be opened or dumped is logged, and the loop goes on
                    // with the rest.
                    Logger.Logger.LogError("Unable to dump {0}: {1}", process.ProcessName, ex.Message);
                }
            }
        }

        public void Reset()
        {
            Processes = new List<Process>();
            IncludeMinidump = false;
        }
    }

    /// <summary>The database backup or table export of a collection.</summary>
    public class DatabaseCreator
    {
        public static DatabaseCreator Instance { get; } = new DatabaseCreator();

        public bool IncludeDatabaseBackup { get; set; }
        public bool ExportDatabaseTables { get; set; }

        public void Create(string targetFolder)
        {
            // Either flag triggers one export; IncludeDatabaseBackup goes as the second argument,
            // so with only ExportDatabaseTables set that argument is false.
            if (IncludeDatabaseBackup || ExportDatabaseTables)
                DatabaseManager.Instance.Export(Path.Combine(targetFolder, "Database"), IncludeDatabaseBackup);
        }

        public void Reset()
        {
            IncludeDatabaseBackup = ExportDatabaseTables = false;
        }
    }

    /// <summary>Gathers the chosen pieces in the temporary folder and zips them.</summary>
    public class ZipArchiveCreator
    {
        public static ZipArchiveCreator Instance { get; } = new ZipArchiveCreator();

        /// <summary>
        /// ZipSavePath joins this folder with ZipFileName, so ZipFileName has to be set before
        /// CreateArchive.
        /// </summary>
        public string ZipFileFolder { get; set; } = Path.GetTempPath();
        public string ZipFileName { get; set; }
        public string MSCNumber { get; set; }
        public string ZipSavePath => Path.Combine(ZipFileFolder, ZipFileName ?? string.Empty);

        /// <summary>
        /// Steps run in this order: clean and recreate the temp folder, save each system-data
        /// entry's configuration, copy logs, event logs, minidumps and database output, copy the
        /// extra files, then zip the whole folder. Cleaning first keeps files from an earlier
        /// collection out of the new archive.
        /// </summary>
        public void CreateArchive()
        {
            var folder = IOManager.Instance.TempFolder;
            IOManager.Instance.CleanTempFolder();
            Directory.CreateDirectory(folder);

            // ToList takes a snapshot of the pairs before any Collect runs.
            foreach (var pair in GlobalSystemData.Instance.ToList())
            {
                pair.Value.Collect();
                ConfigurationWriter.SaveConfiguration(pair.Value, pair.Key, folder, out _);
            }
            LogCollector.Instance.Collect(folder);
            EventViewerExporter.Instance.Export(folder);
            MinidumpCreator.Instance.Create(folder);
            DatabaseCreator.Instance.Create(folder);
            // Extra files keep only their name under AdditionalFiles; with overwrite on, the last
            // of two files with the same name is the one kept.
            foreach (var file in FileManager.Instance.Files.ToList())
            {
                Directory.CreateDirectory(Path.Combine(folder, "AdditionalFiles"));
                File.Copy(file.FullName, Path.Combine(folder, "AdditionalFiles", file.Name), true);
            }

            // ZipFile.CreateFromDirectory throws when the archive already exists, so an older
            // archive of the same name is deleted first.
            if (File.Exists(ZipSavePath)) File.Delete(ZipSavePath);
            ZipFile.CreateFromDirectory(folder, ZipSavePath);
            Logger.Logger.LogInfo("Collection written to {0}", ZipSavePath);
        }

        /// <summary>
        /// ZipFileFolder keeps its value.
        /// </summary>
        public void Reset()
        {
            ZipFileName = null;
            MSCNumber = null;
        }
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>Uploads a collection to the support FTP server under its case number.</summary>
    public class FTPManager
    {
        /// <summary>
        /// One shared instance; set Username, Password, FtpAddress and MSCNumber on it before
        /// calling UploadToFtp.
        /// </summary>
        public static FTPManager Instance { get; } = new FTPManager();

        /// <summary>The FTP servers offered, from the FtpAddresses setting (separated by ';').</summary>
        public static List<string> FtpAddresses { get; } = (ConfigurationManager.AppSettings["FtpAddresses"] ?? string.Empty)
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public string Username { get; set; }
        public SecureString Password { get; set; }
        public Uri FtpAddress { get; set; }
        public string MSCNumber { get; set; }

        /// <summary>
        /// An index outside the list, such as -1 for no selection, gives an empty string instead of
        /// throwing.
        /// </summary>
        public static string GetFtpAddress(int index)
        {
            return index >= 0 && index < FtpAddresses.Count ? FtpAddresses[index] : string.Empty;
        }

        /// <summary>A case number is a non-empty run of letters, digits and dashes.</summary>
        public static bool ValidateMSCNumber(string mscNumber)
        {
            // Null counts as empty and surrounding spaces are trimmed: " ab-12 " passes, while "ab
            // 12" and "ab/12" fail. char.IsLetterOrDigit also accepts non-ASCII letters and
            // digits.
            var text = (mscNumber ?? string.Empty).Trim();
            return text.Length > 0 && text.All(c => char.IsLetterOrDigit(c) || c == '-');
        }

        public void UploadToFtp(string filePath)
        {
            try
            {
                // Relative URI resolution applies here: an FtpAddress whose path ends in a slash
                // keeps its last segment, while one without the slash has that segment replaced by
                // the case number.
                var target = new Uri(FtpAddress, string.Format("{0}/{1}", MSCNumber, Path.GetFileName(filePath)));
                var request = (FtpWebRequest)WebRequest.Create(target);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(Username, Password);
                // The whole file is streamed into the request body. No directory is created on the
                // server, so the case folder has to exist there already.
                using (var source = File.OpenRead(filePath))
                using (var stream = request.GetRequestStream())
                    source.CopyTo(stream);
                // GetResponse completes the transfer and turns a server rejection into a
                // WebException; the response itself is disposed unread.
                using (request.GetResponse()) { }
                NotificationService.Instance.NewMessage("Upload completed", "The collection was uploaded.", MessageType.UploadSucceeded);
            }
            catch (WebException ex) when ((ex.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.NotLoggedIn)
            {
                // Reached only when the server answers NotLoggedIn (530); every other failure goes
                // to the general handler below.
                NotificationService.Instance.NewMessage("Upload failed", "The FTP server refused the username or password.", MessageType.UploadFailedWrongCredentials);
            }
            catch (Exception ex)
            {
                // The log gets the full exception, while the notification carries only its
                // message.
                Logger.Logger.LogError("Upload to FTP failed: {0}", ex);
                NotificationService.Instance.NewMessage("Upload failed", ex.Message, MessageType.UploadFailed);
            }
        }
    }
}
