using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type Storage from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StorageInformation : IConfigurationItem
    {
        /// <summary>
        /// Create a StorageInformation configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="storage">Configuration item retrieved from another item</param>
        public StorageInformation(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem storage) : base(serverId, storage)
        {
        }

        /// <summary>
        /// Create a StorageInformation configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StorageInformation(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a StorageInformation configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StorageInformation(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// From Info: Whether there are any tables with data, that was not completed in last update
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AnyTablesWithData
        {
            // The value is returned as the raw string from the server and is not parsed into a
            // bool.
            get { return Wrapper.GetPropertyValue("AnyTablesWithData"); }
        }

        /// <summary>
        /// From Info: When this information was last updated
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastUpdated
        {
            get
            {
                DateTime d;
                // TryParse uses the current culture, so a date string written in another culture
                // may fail to parse or may parse differently.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastUpdated"), out d))
                    return d;
                // DateTime.MinValue stands for a missing or unparsable value, so callers should
                // treat it as "unknown" rather than as a real time.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// From Info: The total amount in bytes that is allocated and contains data
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int LockedUsedSpaceProperty
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("LockedUsedSpaceProperty");
                Int32 iValue = 0;
                // Anything that is not a valid Int32 gives 0, including a value above
                // Int32.MaxValue (about 2 GB in bytes), so 0 cannot be told apart from a failed
                // parse.
                if (Int32.TryParse(stringValue, out iValue))
                    return iValue;
                return 0;
            }
        }

        /// <summary>
        /// From Info: The total amount in bytes that is allocated and contains data
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int UsedSpace
        {
            get
            {
                string stringValue = Wrapper.GetPropertyValue("UsedSpace");
                // Same fallback as above: an empty, non-numeric or overflowing value reads as 0.
                Int32 iValue = 0;
                if (Int32.TryParse(stringValue, out iValue))
                    return iValue;
                return 0;
            }
        }
    }
}
