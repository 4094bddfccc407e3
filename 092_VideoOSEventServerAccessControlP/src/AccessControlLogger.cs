/*
 * Writes one timestamped text file per call, listing each access control system's name, id and
 * enabled flag. Enabled systems also get a column-aligned table of their enabled doors and license
 * state. Before writing, CleanOldLogs prunes older matching files so that, with the new file, no
 * more than ten are kept unless a deletion fails. If a file with the generated name already
 * exists, the call writes nothing and only logs a warning. File system failures are caught and
 * reported through the injected ILogger instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Infrastructure;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    /// <summary>
    /// Writes a log file about licensing for the current installation
    /// </summary>
    internal sealed class AccessControlLogger
    {
        /// <summary>
        /// Upper bound on matching log files after a write; LogSystemLicenses cleans down to one
        /// less to leave room for the new file.
        /// </summary>
        private const int _maxLogFileCount = 10;
        /// <summary>
        /// Eight hex digits, three groups of four, then twelve; used only as an optional file name
        /// suffix during cleanup, so names ending in an underscore and a GUID are pruned too.
        /// </summary>
        private const string _guidRegexPattern = "[a-fA-F0-9]{8}(?:-[a-fA-F0-9]{4}){3}-[a-fA-F0-9]{12}";
        /// <summary>
        /// Every field is zero padded and runs from year down to the fraction, so an ordinal sort
        /// of these names is also a chronological sort; the regex below must stay in step with this
        /// format.
        /// </summary>
        private const string _logFileDateFormat = "yyyy-MM-dd_HH-mm-ss-ffff";
        private const string _logFileDateRegexPattern = @"\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}-\d{4}";
        private const string _logFileExtension = "txt";

        private readonly ILogger _logger;
        private string _logDirectory;

        internal AccessControlLogger(string rootPath, ILogger logger)
        {
            _logDirectory = Path.Combine(rootPath, "logs", "AccessControl");
            _logger = logger;
        }

        public void LogSystemLicenses(IEnumerable<AccessControlSystemManager> systemManagers)
        {
            if (_logDirectory == null)
            {
                return;
            }

            // Cleaning to nine first means the file written next brings the count back to ten.
            CleanOldLogs(_maxLogFileCount - 1);

            // Uses local time with the invariant culture, so the digits and separators do not
            // depend on regional settings; two calls in the same ten-thousandth of a second
            // produce the same name, which the existence check below handles.
            var fileName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", DateTime.Now.ToString(_logFileDateFormat, DateTimeFormatInfo.InvariantInfo), _logFileExtension);
            var filePath = Path.Combine(_logDirectory, fileName);

            try
            {
                if (!File.Exists(filePath))
                {
                    if (!Directory.Exists(_logDirectory))
                    {
                        Directory.CreateDirectory(_logDirectory);
                    }

                    using (var s = new StreamWriter(filePath))
                    {
                        foreach (var systemManager in systemManagers)
                        {
                            s.WriteLine("Name:    {0}", systemManager.Name);
                            s.WriteLine("Id:      {0}", systemManager.Id);
                            s.WriteLine("Enabled: {0}", systemManager.Enabled);

                            if (systemManager.Enabled)
                            {
                                // Only enabled doors are listed, ordered by name through
                                // Sort.NumericStringCompare.
                                var doors = systemManager.GetDoorUnits().Where(d => d.Enabled).OrderBy(d => d.Name, Comparer<string>.Create((x, y) => Sort.NumericStringCompare(x, y))).ToList();
                                if (doors.Count > 0)
                                {
                                    var maxNameLength = doors.Max(d => d.Name.Length);
                                    var maxExternalIdLength = doors.Max(d => d.ExternalId.Length);
                                    // Doubled braces escape to literal placeholders; with a
                                    // longest name of 12 and a longest external id of 8 this
                                    // yields "{0,-12}  {1,-36}  {2,-8}  {3}", with Id at a fixed
                                    // width.
                                    var rowFormat = string.Format(CultureInfo.InvariantCulture, "{{0,-{0}}}  {{1,-36}}  {{2,-{1}}}  {{3}}", maxNameLength, maxExternalIdLength);

                                    var dataHeader = string.Format(CultureInfo.InvariantCulture, rowFormat, "Name", "Id", "External id", "License");
                                    s.WriteLine(new string('-', dataHeader.Length + 26));
                                    s.WriteLine(dataHeader);
                                    s.WriteLine(new string('-', dataHeader.Length + 26));

                                    foreach (var door in doors)
                                    {
                                        var licenseDescription = GetDoorLicenseDescription(door);
                                        s.WriteLine(rowFormat, door.Name, door.Id, door.ExternalId, licenseDescription);
                                    }
                                }
                            }

                            // Two blank lines separate one system's block from the next.
                            s.WriteLine();
                            s.WriteLine();
                        }
                    }
                }
                else
                {
                    _logger.LogWarning("Access control license log file already exists. Skipping log.");
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to create access control license log file '{0}'. {1}: {2}", filePath, ex.GetType().Name, ex.Message));
            }
        }

        /// <summary>
        /// DateTime.MaxValue on a licensed door and DateTime.MinValue on an unlicensed one are
        /// printed without a date, giving four possible texts.
        /// </summary>
        private static string GetDoorLicenseDescription(AccessControlUnit door)
        {
            var expiration = door.LicenseExpiration;
            return door.Licensed ?
                expiration == DateTime.MaxValue ? "Licensed" : string.Format(CultureInfo.InvariantCulture, "Licensed - expires {0:yyyy-MM-dd}", expiration)
                : expiration == DateTime.MinValue ? "Not licensed" : string.Format(CultureInfo.InvariantCulture, "Not licensed - expired {0:yyyy-MM-dd}", expiration);
        }

        private void CleanOldLogs(int maxCount)
        {
            try
            {
                var logDirectoryInfo = new DirectoryInfo(_logDirectory);
                if (logDirectoryInfo.Exists)
                {
                    // Matches the date stamp, an optional underscore and GUID, then the extension;
                    // other files in the directory are never touched.
                    var logFileRegexPattern = string.Format(CultureInfo.InvariantCulture, "^{0}(_{1})?.{2}$", _logFileDateRegexPattern, _guidRegexPattern, _logFileExtension);
                    var logFileRegex = new Regex(logFileRegexPattern);
                    var logFiles = logDirectoryInfo.EnumerateFiles().Where(f => logFileRegex.IsMatch(f.Name)).ToList();

                    if (logFiles.Count > maxCount)
                    {
                        // Ordinal order puts the oldest first, so taking the first Count minus
                        // maxCount deletes the oldest; for example, 12 files with maxCount 9
                        // removes 3.
                        logFiles.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));

                        foreach (var logFile in logFiles.Take(logFiles.Count - maxCount))
                        {
                            // Each deletion has its own try, so one locked file does not stop the
                            // rest from being removed.
                            try
                            {
                                logFile.Delete();
                            }
                            catch (Exception ex)
                            {
                                _logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to delete access control license log file '{0}'. {1}: {2}", logFile.FullName, ex.GetType().Name, ex.Message));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(string.Format(CultureInfo.InvariantCulture, "Failed to clean access control license log directory '{0}'. {1}: {2}", _logDirectory, ex.GetType().Name, ex.Message));
            }
        }
    }
}
