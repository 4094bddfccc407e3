using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// DRARIVEL Item Configuration Item - represents a configured DRARIVEL Item
    /// on a VideoOS Recording Server.
    /// </summary>
    [ExcludeFromCodeCoverageAttribute()]
    public class DRARIVELItem : IConfigurationItem, IMIPItem
    {
        /// <summary>
        /// Built once per instance from the wrapper, so the same object is returned on every
        /// Properties read.
        /// </summary>
        private ConfigurationApiProperties _properties;

        /// <summary>
        /// Creates an instance of the DRARIVELItem configuration item.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "drarivel")]
        public DRARIVELItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem drarivelItem)
            : base(serverId, drarivelItem)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Creates an instance of the DRARIVELItem configuration item.
        /// </summary>
        public DRARIVELItem(ServerId serverId, string path)
            : base(serverId, path)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Creates an instance of the DRARIVELItem configuration item.
        /// </summary>
        public DRARIVELItem(ServerId serverId, Guid objectId)
            :
            this(serverId, string.Format(CultureInfo.InvariantCulture, "DRARIVELItem[{0}]", objectId))
        {
        }

        /// <summary>
        /// Returns the DRARIVELItemFolder configuration item that belongs to the DRARIVELItem
        /// configuration item.
        /// </summary>
        public DRARIVELItemFolder DRARIVELItemFolder
        {
            get
            {
                // The child list is fetched on every read; only the first DRARIVELItemFolder child is
                // used, and null is returned if there is none.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] subItems = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in subItems)
                {
                    if (child.ItemType == "DRARIVELItemFolder")
                    {
                        return new DRARIVELItemFolder(ServerId, child);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        public System.Boolean Enabled
        {
            get
            {
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }

            set
            {
                // Setting the value only marks the item dirty; nothing reaches the server until
                // the item is saved.
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.String Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.String GisPoint
        {
            get
            {
                return Wrapper.GetPropertyValue("GisPoint");
            }

            set
            {
                // The value is stored as given, with no format check; the server decides whether
                // it is accepted.
                Wrapper.SetPropertyValue("GisPoint", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.String LastModified
        {
            get
            {
                return Wrapper.GetPropertyValue("LastModified");
            }

            set
            {
                // LastModified is exposed here as raw text and is writable, unlike the parsed,
                // read-only property on MicrophoneGroup.
                Wrapper.SetPropertyValue("LastModified", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Returns a ConfigurationApiProperties configuration item that holds
        /// custom properties added to the DRARIVELItem configuration item.
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                // The first call obtains the parameter wrapper; UserPath must be set on it before
                // the second call runs the task.
                ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("ChangeSecurityPermissions");
                wrapper.SetProperty("UserPath", userPath);
                return new ServerTask(wrapper.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DRARIVELItem", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// No documentation for this generated item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // Returns the prepared task without running it so the caller can set its
                // parameters first.
                return new ChangeSecurityPermissionsServerTask(this.Wrapper.ExecuteMethod("ChangeSecurityPermissions"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DRARIVELItem", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
            }
            return null;
        }
    }
}
