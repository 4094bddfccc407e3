/*
 * Folder wrapper whose one property lists the folder's children of type "MonitorPreset" as
 * MonitorPreset objects.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class MonitorPresetFolder : IConfigurationItem
    {
        public MonitorPresetFolder(ServerId serverId, ConfigurationItem monitorPresetFolder) : base(serverId, monitorPresetFolder) {}

        public MonitorPresetFolder(ServerId serverId, string path) : base(serverId, path) {}

        public MonitorPresetFolder(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Each read queries Children() again and builds fresh MonitorPreset objects. Children of
        /// other types are ignored, and when nothing matches the result is an empty list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<MonitorPreset> MonitorPresets
        {
            get
            {
                ConfigurationItem[] children = Wrapper.Children();
                List<MonitorPreset> list = new List<MonitorPreset>();
                foreach (ConfigurationItem item in children)
                {
                    if (item.ItemType == "MonitorPreset")
                    {
                        list.Add(new MonitorPreset(ServerId, item));
                    }
                }
                return list;
            }
        }
    }
}
