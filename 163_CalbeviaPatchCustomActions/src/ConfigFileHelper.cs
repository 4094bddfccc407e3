/*
 * Sets one appSettings entry in a .config file at a given path, adding the key when it is absent
 * and overwriting it when present. Every failure, including a missing file, is traced and returned
 * as false instead of being thrown.
 */
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace Calbevia.Patch.CustomActions
{
    class ConfigFileHelper
    {
        public bool TryUpdateConfig(string configFilePath, string key, string value)
        {
            try
            {
                // The throw is inside the try, so a missing file ends in the catch below and the
                // method returns false.
                if (!File.Exists(configFilePath))
                {
                    throw new FileNotFoundException("Config file not found.", configFilePath);
                }

                var configFileMap = new ExeConfigurationFileMap
                {
                    ExeConfigFilename = configFilePath
                };

                var config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

                if (config.AppSettings.Settings[key] == null)
                {
                    // Key not found: add it
                    config.AppSettings.Settings.Add(key, value);
                }
                else
                {
                    // Key found: update its value
                    config.AppSettings.Settings[key].Value = value;
                }

                // Modified mode writes back only the changed settings. RefreshSection makes the
                // next appSettings read in this process reload from disk.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
                return true;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(string.Format("Error updating config: {0}", ex));
                return false;
            }
        }
    }
}
