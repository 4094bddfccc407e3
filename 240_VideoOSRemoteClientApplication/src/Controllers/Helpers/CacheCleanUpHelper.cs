/*
 * Deletes subdirectories of the GIS map cache folder according to a user option: none, only those
 * unused for more than 30 days, or all. CleanGisMapCache reads the option value and calls
 * DeleteGisMapCacheFiles. That method walks the cache's immediate subdirectories and, for each
 * one, either checks or creates its last.use timestamp file, or deletes the directory outright.
 * Each deletion renames the directory before removing it recursively.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Controllers.Helpers
{
    /// <summary>
    /// Configurable Cach Cleanup Strategies
    /// -------------------------
    /// - DoNothing                   :   Do nothing
    /// - DoLazyCleanup               :   Only deletes dirs that have not been accessed in 30 days
    /// - DoCompleteCleanup           :   Purges entire cache
    /// </summary>

    internal class CacheCleanUpHelper
    {
        #region Public Functions

        #region GisMapCacheCleanUp

        /// <summary>
        /// Strict threshold: a directory is deleted only when its last use is more than 30 days
        /// old, so exactly 30 days keeps it.
        /// </summary>
        public const int MAX_DAYS_SINCE_LAST_USE = 30;

        //retrieve the clean up option from the options pages
        public static EnumOption GetGisMapCacheCleanUpOption()
        {
            // Yields null when the option is not an EnumOption, and CleanGisMapCache then does
            // nothing.
            return Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.GisMapCacheCleanUp) as EnumOption;
        }

        /// <summary>
        /// CleanGisMapCache starts the cleanup process of the Gis Map Cache Files.
        /// </summary>
        public static void CleanGisMapCache(EnumOption gisOption)
        {
            if (gisOption != null)
            {
                switch ((OptionGisMapCacheCleanUp)gisOption.Value)
                {
                    case OptionGisMapCacheCleanUp.Never:
                        // Do Nothing
                        break;
                    case OptionGisMapCacheCleanUp.OnScClose_IfFileNotUsed:
                        DeleteGisMapCacheFiles(true);
                        break;
                    case OptionGisMapCacheCleanUp.OnScClose:
                        DeleteGisMapCacheFiles(false);
                        break;
                }
            }
        }

        private static void DeleteGisMapCacheFiles(bool unusedDirectoriesOnly)
        {
            foreach (string subDir in GisMapCacheSubDirectories)
            {
                // Exceptions are caught inside the loop, so a failure on one directory is logged
                // and the remaining directories are still processed. A malformed last.use file
                // also lands in the general catch and leaves that directory in place.
                try
                {
                    if (unusedDirectoriesOnly)
                    {
                        DateTime lastUse = GetGisMapCacheLastUse(subDir);
                        TimeSpan diff = DateTime.UtcNow - lastUse;
                        // Example: a last.use written 31 days ago gives a 31-day difference, over
                        // the limit, so the directory is deleted. A freshly created last.use gives
                        // about zero and keeps it.
                        if (diff > TimeSpan.FromDays(MAX_DAYS_SINCE_LAST_USE))
                        {
                            SafeDeleteDirectory(subDir);
                        }
                    }
                    else
                    {
                        SafeDeleteDirectory(subDir);
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogError(e, "Could not clean GisMapCache directory. Not authorized. Message : {ExceptionMessage}", e.Message);
                }
                catch (PathTooLongException e)
                {
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogError(e, "Could not clean GisMapCache directory. Path is too long. Message : {ExceptionMessage}", e.Message);
                }
                catch (DirectoryNotFoundException e)
                {
                    // May be deleted by another window or a different VMS client. No problem.
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogError(e, "Could not clean GisMapCache directory. Directory not found. Message : {ExceptionMessage}", e.Message);
                }
                catch (Exception e)
                {
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogError(e, "Could not clean GisMapCache directory. Message : {ExceptionMessage}", e.Message);
                }
            }
        }
        private static void SafeDeleteDirectory(string dir)
        {
            dir = dir.TrimEnd('/', '\\');
            string tmpdir = $"{dir}.deleted";
            // Moving first takes the directory off its original path in one step. If the recursive
            // delete then fails partway, what remains sits under the .deleted name rather than as
            // a partly emptied cache directory.
            Directory.Move(dir, tmpdir);
            Directory.Delete(tmpdir, true);
        }

        /// <summary>
        /// Returns the stored time. When no last.use file exists, it writes the current UTC time
        /// and returns that, so a directory's age is counted from the first check that finds it
        /// without one.
        /// </summary>
        private static DateTime GetGisMapCacheLastUse(string subDir)
        {
            string file = Path.Combine(subDir, "last.use");
            if (File.Exists(file))
            {
                string lastUseStr;
                DateTime lastUse;
                using (StreamReader reader = new StreamReader(file))
                {
                    lastUseStr = reader.ReadToEnd();
                    // The file holds DateTime.ToBinary as an invariant-culture integer, matching
                    // what the write below produces. Parse errors propagate to the caller's catch.
                    lastUse = DateTime.FromBinary(long.Parse(lastUseStr, NumberFormatInfo.InvariantInfo));
                }

                return lastUse;
            }

            DateTime now = DateTime.UtcNow;
            File.WriteAllText(file, now.ToBinary().ToString(NumberFormatInfo.InvariantInfo));
            return now;
        }
        #endregion
        #endregion

        #region Private Properties

        private static string GisMapCacheDirectoryPath
        {
            get
            {
                return ApplicationDataPath.BuildApplicationDataFilePath(GisMapCacheHelpers.GisMapCacheFolderName);
            }

        }

        /// <summary>
        /// Recomputed on each access. A missing cache root gives an empty list, so nothing is
        /// deleted.
        /// </summary>
        private static List<string> GisMapCacheSubDirectories
        {
            get
            {
                if (!Directory.Exists(GisMapCacheDirectoryPath))
                {
                    return new List<string>(); // return empty list
                }
                return Directory.GetDirectories(GisMapCacheDirectoryPath).ToList();
            }


        }

        #endregion
    }
}
