/*
 * Writes timestamped debug lines to a daily log file under the common application data folder and
 * prunes old files. DebugLog serializes callers with a lock and builds today's file name from a
 * prefix and the date. When that name changes, it first deletes files older than the keep period
 * and then appends. The folder and the prefix come from environment options, with built-in
 * defaults as fallback.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace VideoOS.Platform.SDK.Platform
{
    class Logger
    {
        private static string _currentFileName = "";
        private static int _dayToKeepLog = 30;

        private static bool _configFilePathInitialized = false;
        private static string _configFilePath = "";
        private static object _lockObject = new object();
        private static string company = "Contoso";

        /// <returns>Name only</returns>
        private static string BuildFileName(System.DateTime date, string FirstName, string Ext)
        {
            // For example, 5 March 2024 with prefix DRARIVEL gives "DRARIVEL20240305.log".
            string datestr = string.Format("{0:yyyyMMdd}", date); 
            return FirstName + datestr + "." + Ext;
        }


        internal static string ConfigurationPath
        {
            get
            {
                // A changed CompanyNameFolder option is noticed on each access and rebuilds the
                // cached path.
                string s = EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("CompanyNameFolder") ? EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"] : company;
                if (!_configFilePathInitialized || company != s)
                {
                    company = s;
                    _configFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), company + "\\PRIBEZO");
                    _configFilePathInitialized = true;
                }
                return _configFilePath;
            }
        }

        private static void DebugLogLocation(string path, params string[] LogLine)
        {
            try
            {
                // Each call opens, appends to and closes the file, and any I/O failure drops the
                // lines silently.
                using (StreamWriter sw = File.AppendText(path))
                {
                    foreach (string line in LogLine)
                    {
                        System.DateTime now = System.DateTime.Now;
                        sw.WriteLine(now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line);
                        Trace.WriteLine("DRARIVEL: " + line);
                    }
                    sw.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DebugLog(params string[] LogLine)
        {
            lock (_lockObject)
            {
                string currentFileName = BuildFileName(System.DateTime.Now, LogFilePrefix, "log");
                // Cleanup runs only when the day's file name differs from the last one used, which
                // includes the very first call because the stored name starts empty.
                if (currentFileName != _currentFileName)
                {
                    CheckDeleteLogFiles();
                    _currentFileName = currentFileName;
                }

                try
                {
                    if (!Directory.Exists(ConfigurationPath))
                    {
                        Directory.CreateDirectory(ConfigurationPath);
                    }
                }
                catch (Exception)
                {
                }
                // Errors from creating the directory are ignored above, so a failed write here is
                // then swallowed by DebugLogLocation.
                DebugLogLocation(Path.Combine(ConfigurationPath, currentFileName), LogLine);
            }
        }

        public Logger()
        {
        }

        private static void CheckDeleteLogFiles()
        {
            try
            {
                // Names sort by date because the date part is yyyyMMdd. For example, on 20240305
                // the cutoff is DRARIVEL20240204.log, so DRARIVEL20240203.log is deleted and the
                // cutoff day's file is kept.
                string oldFile = BuildFileName(System.DateTime.Now - TimeSpan.FromDays(_dayToKeepLog), LogFilePrefix, "log");
                foreach (string file in Directory.GetFiles(ConfigurationPath))
                {
                    string f = Path.GetFileName(file);
                    // Only files starting with the current prefix are considered, and a file that
                    // fails to delete is skipped.
                    if (f.StartsWith(LogFilePrefix) && f.CompareTo(oldFile) < 0)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Unable to delete old log files:" + e.Message);
            }
        }

        private static string LogFilePrefix
        {
            get
            {
                string res;
                // The LogPrefix option overrides the default prefix for both file naming and
                // cleanup.
                if (EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("LogPrefix", out res))
                    return res;
                return "DRARIVEL";
            }
        }
    }
}
