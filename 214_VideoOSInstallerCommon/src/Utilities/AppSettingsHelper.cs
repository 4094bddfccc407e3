/*
 * Carries a user's existing JSON settings into a newer settings layout. The path overload reads
 * and parses both files and passes the trees to the JObject overload, which overlays old values
 * onto the new tree through SetOldValues and writes the indented result. Failures are logged and
 * swallowed, so callers get no signal that nothing was written.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.Installer.Common.Utilities
{
    public static class AppSettingsHelper
    {
        public static void EnsureOldAppSettingsValues(string oldConfigPath, string newConfigPath, string appSettingsFile) 
        {
            try
            {
                var oldAppSettingsContent = File.ReadAllText(oldConfigPath);
                var newAppSettingsContent = File.ReadAllText(newConfigPath);
                JObject oldAppSettings = JObject.Parse(oldAppSettingsContent);
                JObject newAppSettings = JObject.Parse(newAppSettingsContent);
                // oldConfigPath is passed as the destination, so the merged tree overwrites the
                // old file; appSettingsFile only names the file in log text.
                EnsureOldAppSettingsValues(oldAppSettings, newAppSettings, oldConfigPath, appSettingsFile);
            }
            catch (Exception ex)
            {
                Logging.LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Failed during parsing file: {0}. Exception occurred.\r\nException: {1}", 
                                 appSettingsFile, 
                                 ex));
            }
        }



        public static void EnsureOldAppSettingsValues(JObject oldAppSettings, JObject newAppSettings,
            string destinationPath, string appSettingsFile)
        {
            Logging.LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Started exchanging old apsettings values with new ones."));
            
            try

            {
                if (oldAppSettings == null || newAppSettings == null || destinationPath == null || appSettingsFile == null )
                {
                    return;
                }
                SetOldValues(oldAppSettings, newAppSettings);
                File.WriteAllText(destinationPath, newAppSettings.ToString(Formatting.Indented));
            }
            catch (Exception ex)
            {
                Logging.LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Failed to save old values in {0}. Exception occurred.\r\nException: {1}", 
                                 appSettingsFile, 
                                 ex));
            }
        }

        private static void SetOldValues(IJEnumerable<JToken> oldValues, IJEnumerable<JToken> newValues)
        {
            if (oldValues == null || newValues == null)
            {
                return;
            }

            // Tokens are matched by their full JSON path; keys present only in the old tree are
            // not added, and keys only in the new tree keep their new values.
            foreach (JToken oldValue in oldValues)
            {
                var newValue = newValues.FirstOrDefault(j => j.Path == oldValue.Path);
                if (newValue != null)
                {
                    // A JProperty always has its value as a child, so top-level properties recurse
                    // into their values; for example old {"Port":80} against new
                    // {"Port":8080,"Host":"x"} replaces 8080 with 80 and leaves Host.
                    if (oldValue.HasValues)
                    {
                        SetOldValues(oldValue.Children(), newValues.Children());
                    }
                    else if (oldValue.Type == newValue.Type)
                    {
                        // A value is carried over only when the token types match, so an old
                        // string "80" does not replace a new integer 8080.
                        newValue.Replace(oldValue);
                    }
                }
            }
        }
    }
}
