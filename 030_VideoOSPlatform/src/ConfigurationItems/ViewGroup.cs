using System;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents a configuration object in the ViewGroup folder
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ViewGroup : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroup" /> class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="viewGroup">The configuration item.</param>
        public ViewGroup(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem viewGroup) : base(serverId, viewGroup) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroup" /> class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">The unique path for this item in the configuration.</param>
        public ViewGroup(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroup" /> class.
        /// </summary>
        /// <param name="fqid"></param>
        public ViewGroup(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Child ViewFolder
        /// </summary>
        public ViewFolder ViewFolder
        {
            // Each read walks the children again and builds a new ViewFolder, so callers should
            // hold the result rather than re-read it in a loop.
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem member in Wrapper.Children())
                {
                    // Only the first child of type "ViewFolder" is returned; any later ones are
                    // ignored.
                    if (member.ItemType == "ViewFolder")
                        return new ViewFolder(ServerId, member);
                }

                // Null means no child of that type exists, so callers must check before use.
                return null;
            }
        }

        /// <summary>
        /// Child ViewGroupFolder
        /// </summary>
        public ViewGroupFolder ViewGroupFolder
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem member in Wrapper.Children())
                {
                    // The match is an exact, case-sensitive string compare on the item type; only
                    // the first match is wrapped.
                    if (member.ItemType == "ViewGroupFolder")
                        return new ViewGroupFolder(ServerId, member);
                }

                return null;
            }
        }

        /// <summary>
        /// Unique id for current ViewGroup.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Returns date and time of last modification. This is not current time, but the time used by the last update.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime lastModified;
                // A missing or unparseable value gives DateTime.MinValue rather than an exception,
                // so MinValue stands for "unknown". Parsing uses the current culture.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out lastModified))
                    return lastModified;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Contains the current UI definition for the current ViewGroup
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ViewGroupDataXml
        {
            get
            {
                return Wrapper.GetPropertyValue("ViewGroupDataXml");
            }
            set
            {
                // Setting the value only marks the wrapper dirty; nothing reaches the server until
                // the item is saved through the base class.
                Wrapper.SetPropertyValue("ViewGroupDataXml", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Changes the security permissions.
        /// </summary>
        /// <param name="userPath">The user path.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeSecurityPermissions(string userPath)
        {
            try
            {
                // This is a two-step call. The first ExecuteMethod returns a task wrapper whose
                // parameters are filled in, and the second call on that wrapper actually runs the
                // method.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangeSecurityPermissions", null);
                wrapper.SetProperty("UserPath", userPath);
                // UserPath must be set before the second ExecuteMethod, or the server runs the
                // method without it.
                return new ServerTask(wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is caught and logged. The method then returns null, so a
                // null result means the call could not be made, and any other exception
                // propagates.
                EnvironmentManager.Instance.Log(false, "ViewGroup", "Unable to call method 'ChangeSecurityPermissions':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Changes the security permissions.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions()
        {
            try
            {
                // This returns the unexecuted task wrapper so the caller can set parameters and
                // run it.
                return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ViewGroup", "Unable to call method 'ChangeSecurityPermissions':" + e.Message);
            }
            return null;
        }
    }
}
