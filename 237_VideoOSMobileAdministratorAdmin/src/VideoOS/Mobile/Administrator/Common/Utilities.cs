using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.AuditLog;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Administrator.Common.Utilities
{
    /// <summary>
    /// The configuration report of a server item: each setting of a schema under its readable name.
    /// </summary>
    public static class ConfigurationReport
    {
        /// <summary>
        /// Single settings by their name; array entries and id groups by the entry's name and the
        /// setting's. Sensitive settings are left out when personal data is excluded.
        /// </summary>
        public static Dictionary<string, string> GetConfigurationReport(Dictionary<string, string> properties, IPropertiesSchema schema, bool excludePersonalData)
        {
            var report = new Dictionary<string, string>();
            bool Included(Mapping mapping) => !(excludePersonalData && mapping.IsSensitive);

            foreach (var mapping in schema.SingleProperties.Where(Included))
            {
                report[mapping.ReadableName] = mapping.GetValue(properties);
            }

            foreach (var arrayMapping in schema.ArrayProperties)
            {
                int.TryParse(properties.GetValueOrDefault(arrayMapping.PropCountName, "0"), out var count);
                for (int index = 0; index < count; index++)
                {
                    if (arrayMapping.CheckValidity != null && !arrayMapping.CheckValidity(properties, index))
                        continue;
                    var id = properties.GetValueOrDefault(DictionaryHelper.GetParamPerIndexedValue(arrayMapping.PropIdName, index), string.Empty);
                    var entryName = arrayMapping.NameFunc(id);
                    foreach (var mapping in arrayMapping.Mappings.Where(Included))
                    {
                        var key = DictionaryHelper.GetParamPerIndexedValue(mapping.Key, index);
                        if (properties.ContainsKey(key))
                            report[$"{entryName} {index + 1} {mapping.ReadableName}"] = mapping.GetIndexedValue(properties, index);
                    }
                }
            }

            foreach (var groupMapping in schema.IdGroupProperties)
            {
                // Keys read <prefix><id>.<setting>: the group of one id is <prefix><id>.
                var groups = properties.Keys.Where(k => k.StartsWith(groupMapping.KeyPrefix))
                    .Select(k => k.Substring(0, k.IndexOf('.', groupMapping.KeyPrefix.Length) < 0 ? k.Length : k.IndexOf('.', groupMapping.KeyPrefix.Length)))
                    .Distinct();
                foreach (var group in groups)
                {
                    var groupProperties = properties.Where(p => p.Key.StartsWith(group + ".")).ToDictionary(p => p.Key.Substring(group.Length + 1), p => p.Value);
                    if (groupMapping.CheckValidity != null && !groupMapping.CheckValidity(groupProperties))
                        continue;
                    foreach (var mapping in groupMapping.Mappings.Where(Included))
                    {
                        report[$"{groupMapping.NameFunc(group)} {mapping.ReadableName}"] = mapping.GetValue(properties, group + ".");
                    }
                }
            }

            return report;
        }
    }

    /// <summary>
    /// Writes the settings that an edit changed to the audit log.
    /// </summary>
    public static class AuditLogSettings
    {
        /// <summary>
        /// A setting in both reports with another value is a changed setting; one only in the new
        /// report was added, one only in the old report removed.
        /// </summary>
        public static void AuditLog(string serverName, IPropertiesSchema schema, Dictionary<string, string> oldSettings, Dictionary<string, string> newSettings)
        {
            var log = AuditLogManager.GetDefaultLog();
            var oldReport = ConfigurationReport.GetConfigurationReport(oldSettings, schema, false);
            var newReport = ConfigurationReport.GetConfigurationReport(newSettings, schema, false);
            foreach (var setting in newReport)
            {
                if (!oldReport.TryGetValue(setting.Key, out var oldValue))
                    log.AddedItem(serverName, setting.Key, setting.Value);
                else if (oldValue != setting.Value)
                    log.SettingChanged(serverName, setting.Key, oldValue, setting.Value);
            }
            foreach (var setting in oldReport.Where(s => !newReport.ContainsKey(s.Key)))
            {
                log.RemovedItem(serverName, setting.Key, setting.Value);
            }
        }
    }
}
