using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Class representing a <see cref="ConfigurationItem"/> for a FailoverGroup
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FailoverGroup : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroup"/> class to represent an instance of a FailoverGroup on the <see cref="VideoOS.Platform.Messaging.Message.ServerIdCurrent"/> (usually the Recording Server).
        /// </summary>
        /// <param name="serverId">The server id, ususally server id to a recording server.</param>
        /// <param name="failoverGroup">A Configuration item representing a FailoverGroup.</param>
        public FailoverGroup(ServerId serverId, ConfigurationItem failoverGroup) : base(serverId, failoverGroup)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroup"/> class to represent an instance of a FailoverGroup on the <see cref="VideoOS.Platform.Messaging.Message.ServerIdCurrent"/> (usually the Recording Server).
        /// </summary>
        /// <param name="serverId">The server id, ususally server id to a recording server.</param>
        /// <param name="path">The path property for desired FailoverGroup(s).</param>
        public FailoverGroup(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailoverGroup"/> class to represent a Configuration item for a FailoverGroup.
        /// </summary>
        /// <param name="fqid">The FQID of the item.</param>
        public FailoverGroup(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Gets the FailoverRecorderFolder.
        /// </summary>
        /// <value>The FailoverRecorderFolder.</value>
        public FailoverRecorderFolder FailoverRecorderFolder
        {
            get
            {
                // Children are fetched from the wrapper on every read, so each access reflects the
                // server's current state and returns a new wrapper object.
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    // Only the first child of this type is used. Any later children of the same
                    // type are ignored.
                    if (item.ItemType == "FailoverRecorderFolder")
                    {
                        return new FailoverRecorderFolder(ServerId, item);
                    }
                }
                // Returns null when the group has no recorder folder child, so callers must check
                // before using it.
                return null;
            }
        }

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");

        /// <summary>
        /// Gets the Created Date.
        /// </summary>
        /// <value>The Created Date.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                // TryParse uses the current thread culture, so the same stored text can parse
                // differently on machines with other regional settings.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("CreatedDate"), out DateTime time))
                {
                    return time;
                }
                // A missing or unparsable value yields DateTime.MinValue instead of throwing.
                // Callers should treat MinValue as "unknown".
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the Last Modified Date.
        /// </summary>
        /// <value>The Last Modified Date.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // This is parsed with the same culture-dependent rule as CreatedDate.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime time))
                {
                    return time;
                }
                // A missing or unparsable value falls back to MinValue, the same as CreatedDate.
                return DateTime.MinValue;
            }
        }
    }
}
