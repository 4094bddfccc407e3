using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// This class defines operations that are available on CameraGroup.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CameraGroup : IConfigurationItem
    {
        /// <summary>
        /// This wrapper can be built from a fetched item, a configuration path or an FQID, and all
        /// three defer to the base class.
        /// </summary>
        public CameraGroup(ServerId serverId, ConfigurationItem cameraGroup) : base(serverId, cameraGroup)
        {}

        public CameraGroup(ServerId serverId, string path) : base(serverId, path)
        {}

        public CameraGroup(FQID fqid) : base(fqid)
        {}

        /// <summary>
        /// Get CameraFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType CameraFolder are found.
        /// </value>
        public CameraFolder CameraFolder
        {
            get
            {
                // Children are walked again on every read. The first CameraFolder child is used,
                // and the result is null when there is none.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "CameraFolder")
                    {
                        return new CameraFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get CameraGroupFolder (singular) under this item
        /// </summary>
        /// <value>
        /// Returns null if no child items with ItemType CameraGroupFolder are found.
        /// </value>
        public CameraGroupFolder CameraGroupFolder
        {
            get
            {
                // This takes the first CameraGroupFolder child, or null when there is none. A new
                // wrapper is built on every read.
                foreach (var child in Wrapper.Children())
                {
                    if (child.ItemType == "CameraGroupFolder")
                    {
                        return new CameraGroupFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get property 'Id'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Get property 'LastModified'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime t = DateTime.MinValue;
                // A failed parse leaves t at DateTime.MinValue, so a missing or unreadable value
                // returns MinValue. The current culture applies.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out t))
                    return t;
                return t;
            }
        }

        /// <summary>
        /// Get property 'BuiltIn'
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool BuiltIn
        {
            get
            {
                string s = Wrapper.GetPropertyValue("BuiltIn");
                bool i = false;
                // A missing or unreadable value reads as false, the same as a group that is not
                // built in.
                if (bool.TryParse(s, out i))
                    return i;
                else
                    return false;
            }
        }

    }
}
