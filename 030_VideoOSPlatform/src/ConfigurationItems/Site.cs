using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Value class used for accessing all common information about a site in the Management Server.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Site : IConfigurationItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the site resides.</param>
        /// <param name="site">ConfigurationItem with all content of the site.</param>
        public Site(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem site)
            : base(serverId, site)
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the site resides.</param>
        /// <param name="path">Path that identifies the site.</param>
        public Site(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the site. Fqid.ServerId and Fqid.Path must be set.</param>
        public Site(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Get the SiteAddressFolder
        /// </summary>
        /// <example>
        /// <code>
        ///    SiteFolder siteFolder = new SiteFolder();
        ///    ICollection&lt;Site&gt; sites = siteFolder.Sites;
        ///    foreach( Item item in sites )
        ///    {
        ///        Site site = item as Site;
        ///        if( item!=null)
        ///        {
        ///            SiteAddressFolder siteAddressFolder = site.SiteAddressFolder;
        ///            foreach( SiteAddressChildItem addressItem in siteAddressFolder.SiteAddressChildItems )
        ///            {
        ///                output.Add(addressItem.DisplayName);
        ///            }
        ///        }
        ///    }
        /// </code>
        /// </example>
        public SiteAddressFolder SiteAddressFolder
        {
            get
            {
                // Returns the first child of this type, or null when there is none; the children
                // are read on every access.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "SiteAddressFolder")
                        return new SiteAddressFolder(ServerId, item);
                }
                return null;
            }
        }

        /// <summary>
        /// Get the SiteFolder
        /// </summary>
        /// <example>
        /// <code>
        /// SiteFolder siteFolder = new SiteFolder();
        /// foreach (Site site in siteFolder.Sites)
        /// {
        ///     log.Log(site.DisplayName);
        /// }
        /// </code>
        /// </example>
        public SiteFolder SiteFolder
        {
            get
            {
                // Returns the first matching child, or null.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "SiteFolder")
                        return new SiteFolder(ServerId, item);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the ID of the Site.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Gets the last modified time for the Site.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // Parsed with the current culture; a missing or unparsable value yields
                // DateTime.MinValue.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime lastModified))
                    return lastModified;

                return DateTime.MinValue;
            }

        }

        /// <summary>
        /// Gets the connection state for the Site.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ConnectionState
        {
            get
            {
                return Wrapper.GetPropertyValue("ConnectionState");
            }

        }

        /// <summary>
        /// Gets version of the Site.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Version
        {
            get
            {
                return Wrapper.GetPropertyValue("Version");
            }

        }

        /// <summary>
        /// Gets service account for the Site
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ServiceAccount
        {
            get
            {
                return Wrapper.GetPropertyValue("ServiceAccount");
            }

        }

        /// <summary>
        /// Gets synchronization status for the site which will be current status of the current synchronizing processing
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int SynchronizationStatus
        {
            get
            {
                string status = Wrapper.GetPropertyValue("SynchronizationStatus");
                // A missing or non-numeric status is reported as 0.
                if (int.TryParse(status, out int _status))
                    return _status;
                return 0;
            }
        }
    }


    /// <summary>
    /// Value class used for accessing all common information about a site address in the Management Server.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SiteAddressChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the site resides.</param>
        /// <param name="siteAddressChildItem">ConfigurationItem with all content of site address.</param>
        /// <param name="parentWrapper">Wrapper of the parent item.</param>
        internal SiteAddressChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem siteAddressChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, siteAddressChildItem, parentWrapper)
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the site address resides.</param>
        /// <param name="path">Path that identifies the site address</param>
        public SiteAddressChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the site address. Fqid.ServerId and Fqid.Path must be set.</param>
        public SiteAddressChildItem(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Gets the url for the site address
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056: UriPropertiesShouldNotBeStrings")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Url
        {
            get
            {
                return Wrapper.GetPropertyValue("Url");
            }

        }

        /// <summary>
        /// The various values for the SiteAddress Type
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> AddressTypeValues
        {
            get
            {
                // Returns the allowed values for AddressType as reported by the wrapper.
                return Wrapper.GetEnumValues("AddressType");
            }

        }

        /// <summary>
        /// Gets type for the site address
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AddressType
        {
            get
            {
                return Wrapper.GetPropertyValue("AddressType");
            }

        }
    }

    /// <summary>
    /// Value class used for accessing all common information about a site adress in the Management Server.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SiteAddressFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SiteAddressFolder resides.</param>
        /// <param name="siteAddressFolder">ConfigurationItem with all content of the SiteAddress.</param>
        public SiteAddressFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem siteAddressFolder)
            : base(serverId, siteAddressFolder)
        {
        }

         
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SiteAddress resides.</param>
        /// <param name="path">Path that identifies the SiteAddressFolder.</param>
        public SiteAddressFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the SiteAddressFolder. Fqid.ServerId and Fqid.Path must be set.</param>
        public SiteAddressFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Gets the child items of the site address.
        /// </summary>
        /// <example>
        /// <code>
        ///    SiteFolder siteFolder = new SiteFolder();
        ///    ICollection&lt;Site&gt; sites = siteFolder.Sites;
        ///    foreach( Item item in sites )
        ///    {
        ///        Site site = item as Site;
        ///        if( item!=null)
        ///        {
        ///            SiteAddressFolder siteAddressFolder = site.SiteAddressFolder;
        ///            foreach( SiteAddressChildItem addressItem in siteAddressFolder.SiteAddressChildItems )
        ///            {
        ///                output.Add(addressItem.DisplayName);
        ///            }
        ///        }
        ///    }
        /// </code>
        /// </example>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<SiteAddressChildItem> SiteAddressChildItems
        {
            get
            {
                // The children are read anew on each access.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();

                System.Collections.Generic.List<SiteAddressChildItem> parent = new System.Collections.Generic.List<SiteAddressChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Only SiteAddress children are kept; each gets this folder's wrapper as its
                    // parent.
                    if (item.ItemType == "SiteAddress")
                        parent.Add(new SiteAddressChildItem(ServerId, item, Wrapper));
                }

                // A new list is returned each time; it is empty if no addresses exist.
                return parent;
            }
        }
    }
    
    /// <summary>
    /// Value class used for accessing all common information about the sites in the Management Server.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SiteFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SiteFolder resides.</param>
        /// <param name="siteFolder">ConfigurationItem with all content of the Site.</param>
        public SiteFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem siteFolder)
            : base(serverId, siteFolder)
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the Site resides.</param>
        /// <param name="path">Path that identifies the SiteFolder.</param>
        public SiteFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the SiteFolder. Fqid.ServerId and Fqid.Path must be set.</param>
        public SiteFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Constructor that always work against the MasterSite
        /// </summary>
        public SiteFolder() : 
            base(EnvironmentManager.Instance.MasterSite.ServerId, "/SiteFolder" )
        { }

        /// <summary>
        /// Gets the child items of the site.
        /// </summary>
        /// <example>
        /// <code>
        /// SiteFolder siteFolder = new SiteFolder();
        /// foreach (Site site in siteFolder.Sites)
        /// {
        ///     output.Add(site.DisplayName);
        /// }
        /// </code>
        /// </example>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<Site> Sites
        {
            get
            {
                // The children are read on each access; the list is not cached.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();

                System.Collections.Generic.List<Site> parent = new System.Collections.Generic.List<Site>();

                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Only children of type Site are included; any other type is skipped.
                    if (item.ItemType == "Site")
                        parent.Add(new Site(ServerId, item));
                }
                return parent;
            }
        }
    }
}
