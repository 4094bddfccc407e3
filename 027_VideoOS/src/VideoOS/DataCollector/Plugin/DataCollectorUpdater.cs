/*
 * Locates appsettings.json in the install directory and merges the pre-upgrade settings into the
 * newly installed copy. The task's PreRun uses the path lookup to snapshot the old file. After the
 * package is installed, the configurator passes that snapshot back here, and the shared helper
 * writes the merged result to the new file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.Utilities.Security;

namespace VideoOS.DataCollector.Plugin
{
    class DataCollectorUpdater
    {
        private const string AppSettingsFile = "appsettings.json";

        /// <summary>
        /// Does nothing when the new file is absent. Read, parse or merge errors are logged and
        /// swallowed, so the install continues with the file as shipped.
        /// </summary>
        public static void EnsureOldDataCollectorAppSettingsValues(string installDir, JObject oldFileAppsettings)
        {
            var appsettingsFile = GetAppsettingsPathToFile(installDir);
            if (appsettingsFile != null)
            {
                try
                {
                    // Always ensure that the old values settings are in the new appsettings file
                    var newFileJsonContent = File.ReadAllText(appsettingsFile);
                    var newFileAppSettings = JObject.Parse(newFileJsonContent);
                    AppSettingsHelper.EnsureOldAppSettingsValues(oldFileAppsettings, newFileAppSettings, appsettingsFile,AppSettingsFile);

                }
                catch (Exception e)
                {
                    LogManager.Write($"Exception occurred.{Environment.NewLine}Exception: {e}");
                }
            }

        }

        /// <summary>
        /// Returns null instead of a path when the file does not exist. For example, a fresh
        /// install directory gives null, so no snapshot is taken.
        /// </summary>
        public static string GetAppsettingsPathToFile(string installDir)
        {
            var appsettingsFile = Path.Combine(installDir, AppSettingsFile);

            if (!File.Exists(appsettingsFile))
            {
                return null;
            }
            return appsettingsFile;
        }
    }
}
