using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PRIBEZO representation of the MetadataGroup configuration item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MetadataGroup : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataGroup"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="metadataGroup">The MetadataGroup root object returned from the Configuration API.</param>
        public MetadataGroup(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem metadataGroup) : base(serverId, metadataGroup)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataGroup"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="path">The path to this item in the Configuration API.</param>
        public MetadataGroup(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataGroup"/> class.
        /// </summary>
        /// <param name="fqid">The FQID which identifies the item</param>
        public MetadataGroup(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Gets the metadata folder.
        /// </summary>
        /// <value>The metadata folder.</value>
        public MetadataFolder MetadataFolder
        {
            get
            {
                // The first child with ItemType exactly "MetadataFolder" wins, and a new wrapper
                // is built on each read.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "MetadataFolder")
                    {
                        return new MetadataFolder(ServerId, configurationItem);
                    }
                }
                // Null when the group has no such child, so callers must check.
                return null;
            }
        }

        /// <summary>
        /// Gets the metadata group folder.
        /// </summary>
        /// <value>The metadata group folder.</value>
        public MetadataGroupFolder MetadataGroupFolder
        {
            get
            {
                // This is the same first-match lookup for "MetadataGroupFolder", returning null
                // when absent.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in Wrapper.Children())
                {
                    if (configurationItem.ItemType == "MetadataGroupFolder")
                    {
                        return new MetadataGroupFolder(ServerId, configurationItem);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Gets the last modified.
        /// </summary>
        /// <value>The last modified.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // The text is parsed with the current thread culture. Missing or unparsable text
                // gives DateTime.MinValue, which stands for "unknown", not a real time.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime value))
                    return value;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the built in.
        /// </summary>
        /// <value>The built in.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
            get {
                // This flag is read-only. Only text that bool.TryParse accepts as true (any case,
                // surrounding spaces ignored) gives true, so a missing value reads as false.
                string rt = Wrapper.GetPropertyValue("BuiltIn");
                bool value = false;
                if (bool.TryParse(rt, out value))
                    return value;
                return false;
            }
        }
    }
}
