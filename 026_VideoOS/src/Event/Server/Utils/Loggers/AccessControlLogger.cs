/*
 * Writes a text report of access control door licensing into a logs/AccessControl folder under the
 * root path given once to Init. Each LogSystemLicenses call first prunes older report files, then
 * creates a new file named by the current local time. For every system it writes the name, id and
 * enabled flag, and for enabled systems it adds a padded table of enabled doors with their license
 * status. File-system failures are caught and logged as warnings rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

using Util = VideoOS.Platform.Util.Sort;

namespace VideoOS.Event.Server.Utils.Loggers
{
    internal class AccessControlLogger
    {
        /// <summary>
        /// Upper bound on kept reports; pruning keeps one fewer so that the newly written file
        /// brings the total back to this count.
        /// </summary>
        private const int _maxLogFileCount = 10;
        /// <summary>
        /// Optional suffix accepted by the cleanup pattern: an underscore plus a hyphenated
        /// 8-4-4-4-12 hex identifier, so such files are counted and pruned along with plain
        /// timestamp names.
        /// </summary>
        private const string _guidRegexPattern = "[a-fA-F0-9]{8}(?:-[a-fA-F0-9]{4}){3}-[a-fA-F0-9]{12}";
        /// <summary>
        /// Fields are zero-padded and ordered from year down, so ordinal sorting of file names in
        /// CleanOldLogs matches chronological order.
        /// </summary>
        private const string _logFileDateFormat = "yyyy-MM-dd_HH-mm-ss-ffff";
        private const string _logFileDateRegexPattern = @"\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}-\d{4}";
        private const string _logFileExtension = "txt";

        /// <summary>
        /// Null until Init runs; LogSystemLicenses silently does nothing while it is null.
        /// </summary>
        private static string _logDirectory;

        public static void Init(string rootPath)
        {
            _logDirectory = Path.Combine(rootPath, "logs", "AccessControl");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Suppress all exceptions from file system")]
        public static void LogSystemLicenses(IEnumerable<AccessControlSystemManager> systemManagers)
        {
            if (_logDirectory == null)
                return;

            // Example: with 12 matching reports, CleanOldLogs(9) deletes the 3 oldest, leaving
            // room for the file written below.
            CleanOldLogs(_maxLogFileCount - 1);

            // The name is local time to ten-thousandths of a second plus .txt, so two calls within
            // the same tick produce the same name.
            var fileName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", DateTime.Now.ToString(_logFileDateFormat, DateTimeFormatInfo.InvariantInfo), _logFileExtension);
            var filePath = Path.Combine(_logDirectory, fileName);

            try
            {
                // A name clash means a report for this instant already exists; it is kept rather
                // than overwritten.
                if (File.Exists(filePath))
                {
                    Log.Warning("AccessControlLogger", "Access control license log file already exists. Skipping log.");
                    return;
                }

                if (!Directory.Exists(_logDirectory))
                {
                    Directory.CreateDirectory(_logDirectory);
                }

                // An exception while writing leaves a partly written file behind and is reported
                // by the catch below.
                using (var logFileWriter = new StreamWriter(filePath))
                {
                    foreach (AccessControlSystemManager systemManager in systemManagers)
                    {
                        // AccessControlSystem

                        logFileWriter.WriteLine("Name:    {0}", systemManager.Name);
                        logFileWriter.WriteLine("Id:      {0}", systemManager.Id);
                        logFileWriter.WriteLine("Enabled: {0}", systemManager.Enabled);

                        if (systemManager.Enabled)
                        {
                            // Find and sort door units for output

                            var doors = DoorHelper.GetDoorUnits(systemManager)
                                                  .Where(d => d.Enabled)
                                                  .OrderBy(d => d.Name, Comparer<string>.Create((x, y) => Util.NumericStringCompare(x, y)))
                                                  .ToList();

                            // Systems without enabled doors get no table, only the three heading
                            // lines.
                            if (doors.Any())
                            {
                                // Create format string

                                var maxNameCount = doors.Max(d => d.Name.Length);
                                var maxExternalIdCount = doors.Max(d => d.ExternalId.Length);
                                // Name and external id columns are left-aligned to their longest
                                // values and Id to a fixed 36 characters; e.g. a longest name of
                                // 10 and external id of 6 give "{0,-10}  {1,-36}  {2,-6}  {3}".
                                var format = string.Format(CultureInfo.InvariantCulture, "{{0,-{0}}}  {{1,-36}}  {{2,-{1}}}  {{3}}", maxNameCount, maxExternalIdCount);
                                var header = string.Format(CultureInfo.InvariantCulture, format, "Name", "Id", "External id", "License");

                                // Write header and door array

                                logFileWriter.WriteLine(new string('-', header.Length + 26));
                                logFileWriter.WriteLine(header);
                                logFileWriter.WriteLine(new string('-', header.Length + 26));

                                foreach (var door in doors)
                                {
                                    string license = GetDoorLicenseDescription(door);

                                    logFileWriter.WriteLine(format, door.Name, door.Id, door.ExternalId, license);
                                }
                            }
                        }

                        // Two blank lines separate each system's block, including disabled
                        // systems.
                        logFileWriter.WriteLine();
                        logFileWriter.WriteLine();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Warning("AccessControlLogger", string.Format(CultureInfo.InvariantCulture, "Failed to create access control license log file '{0}'. {1}: {2}", filePath, exception.GetType().Name, exception.Message));
            }
        }

        /// <summary>
        /// Maps the licensed flag and expiration to text: licensed with DateTime.MaxValue reads as
        /// no expiry, unlicensed with DateTime.MinValue reads as plain not licensed, and any other
        /// date is appended as yyyy-MM-dd.
        /// </summary>
        private static string GetDoorLicenseDescription(AccessControlUnit door)
        {
            var expiration = door.LicenseExpiration;

            if (door.Licensed)
            {
                if (expiration == DateTime.MaxValue)
                    return "Licensed";

                return string.Format(CultureInfo.InvariantCulture, "Licensed - expires {0:yyyy-MM-dd}", expiration);
            }

            if (expiration == DateTime.MinValue)
                return "Not licensed";

            return string.Format(CultureInfo.InvariantCulture, "Not licensed - expired {0:yyyy-MM-dd}", expiration);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Suppress all exceptions from file system")]
        private static void CleanOldLogs(int maxCount)
        {
            try
            {
                var dirInfo = new DirectoryInfo(_logDirectory);
                if (dirInfo.Exists)
                {
                    // Matches only names built from the timestamp format, optionally followed by
                    // an underscore and a GUID, then the extension, so unrelated files in the
                    // folder are left alone.
                    var regexPattern = string.Format(CultureInfo.InvariantCulture, @"^{0}(_{1})?.{2}$", _logFileDateRegexPattern, _guidRegexPattern, _logFileExtension);
                    var logFileRegex = new Regex(regexPattern);
                    var files = dirInfo.EnumerateFiles().Where(f => logFileRegex.IsMatch(f.Name)).ToList();

                    if (files.Count > maxCount)
                    {
                        files.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
                        
                        // After the ordinal sort the oldest names come first, so taking Count -
                        // maxCount of them deletes the oldest and keeps the newest maxCount.
                        var deleteFiles = files.Take(files.Count - maxCount);
                        
                        foreach (var file in deleteFiles)
                        {
                            // Each delete is guarded on its own so one file that cannot be removed
                            // does not stop the remaining deletions.
                            try
                            {
                                file.Delete();
                            }
                            catch (Exception exception)
                            {
                                Log.Warning("AccessControlLogger", string.Format(CultureInfo.InvariantCulture, "Failed to delete access control license log file '{0}'. {1}: {2}", file.FullName, exception.GetType().Name, exception.Message));
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A cleanup failure only warns; LogSystemLicenses still goes on to write the new
                // report.
                Log.Warning("AccessControlLogger", string.Format(CultureInfo.InvariantCulture, "Failed to clean access control license log directory '{0}'. {1}: {2}", _logDirectory, exception.GetType().Name, exception.Message));
            }
        }
    }
}
