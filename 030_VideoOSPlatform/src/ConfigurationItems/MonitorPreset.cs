/*
 * Typed view of a monitor preset item. It reads the preset's Id and last-modified time and reads
 * or writes its definition XML, each as a named property on the inherited Wrapper.
 */
using System;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class MonitorPreset : IConfigurationItem
    {
        public MonitorPreset(ServerId serverId, ConfigurationItem monitorPreset) : base(serverId, monitorPreset) {}

        public MonitorPreset(ServerId serverId, string path) : base(serverId, path) {}

        public MonitorPreset(FQID fqid) : base(fqid) {}

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// A value that DateTime.TryParse rejects under the current culture, including a missing
        /// one, comes back as DateTime.MinValue instead of throwing.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                string value = Wrapper.GetPropertyValue("LastModified");
                DateTime returnValue;
                if (DateTime.TryParse(value, out returnValue))
                    return returnValue;
                return DateTime.MinValue;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DefinitionXml
        {
            get
            {
                return Wrapper.GetPropertyValue("DefinitionXml");
            }
            // Stores the string exactly as given, with no XML check here, then sets IsDirty so the
            // wrapper records that a value changed.
            set
            {
                Wrapper.SetPropertyValue("DefinitionXml", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
