using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The ConfigurationApi for handling the config api path for parent/child
    /// relationship for Sites
    /// </summary>
    [EntityName("ConfigAPISite")]
    [EntityName("ConfigAPISiteFolder")]
    [EntityName("ConfigAPISiteAddressFolder")]
    class SiteConfigurationApi : SiteConfigurationApiObjectBase
    {
        /// <summary>
        /// A null repository falls back to the shared default repository in the base class; the
        /// public constructor relies on this.
        /// </summary>
        internal SiteConfigurationApi(ISiteRepository repository) : base(repository)
        { }

        /// <summary>
        /// Create a SiteInformation 
        /// </summary>
        public SiteConfigurationApi()
            : this(null)
        { }

        /// <summary>
        /// Get an array of ConfigurationItems that are direct children the given path.
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the parent path for the query.</param>
        /// <returns>Collection of ConfigurationItems that are children to the given path.</returns>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext,
                                                          ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // ThrowIfPathInvalid permits an empty id only for folders under "System", which is why
            // the folder branch below may see an empty id.
            ThrowIfPathInvalid(path);
            // Kept separately because the site branch below uses the item id both to look up the
            // site and to build the folders' parent path.
            var parentId = path.Id;
            if (path.IsFolder)
            {

                var id = path.Id;
                // A top-level folder has no site id, so the local server's id is used in its
                // place. For example, the system "SiteFolder" lists the local server's slave
                // sites.
                if (String.IsNullOrEmpty(path.Id)) id = Repository.GetServerInformation(requestContext).Id;

                // a site folder holds the slave sites
                if (path.ItemType == "SiteFolder")
                {
                    var slaveSites = Repository.QuerySlaveSites(requestContext, id);
                    List<ConfigurationItem> sites = new List<ConfigurationItem>();
                    foreach(var site in slaveSites)
                    {
                        sites.Add(ConvertToSiteInformation(path, site));
                    }
                    return sites.ToArray();
                }

                // a site address folder holds the addresses of the site
                if (path.ItemType == "SiteAddressFolder")
                {
                    // The site is read here without a null check or catch, unlike the item branch
                    // below, so repository failures pass through to the caller.
                    var site = Repository.QuerySite(requestContext, id);
                    var addresses = new List<ConfigurationItem>();
                    // Addresses are numbered from 1 in enumeration order, and that number becomes
                    // the address item's id. Reordering the addresses renumbers their paths.
                    var count = 0;
                    foreach (var a in site.Addresses)
                    {
                        count++;
                        var configurationItem = ConvertToConfigurationItem(path, a, count);
                        addresses.Add(configurationItem);
                    }
                    return addresses.ToArray();
                }
                // Any other folder type under a valid parent has no handler and is reported as not
                // found.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            // a site - the children are its folders, nothing more is available
            try
            {
                // The lookup serves only as an existence check; the returned site is not used. Any
                // exception from it is turned into PathNotFound by the catch below.
                var site = Repository.QuerySite(requestContext, parentId);
                ConfigurationItemPath parentPath = ConfigurationItemPath.CreateItemPath(path.ItemType, parentId);
                // A site's children are always exactly its two folders, in this order: sub-sites,
                // then addresses.
                return new[]
                    {
                        GroupConfigurationItemFactory.CreateFolderItem("SiteFolder", parentPath),
                        GroupConfigurationItemFactory.CreateFolderItem("SiteAddressFolder", parentPath)
                    };
            }
            catch (Exception)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Get a ConfigurationItem for the given path
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the path of the item</param>
        /// <returns>Create and return populated ConfigurationItem for the given path</returns>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);
            var id = path.Id;
            if (path.IsFolder) // creates fake items for the folders
            {
                // Top-level folders need no lookup and are reported directly under the system
                // path.
                if (String.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, ConfigurationItemPath.CreateSystemPath());
                }
                try
                {
                    // This confirms that the owning site exists before a folder item is made for
                    // it. Any failure, including an unknown id, becomes PathNotFound.
                    Repository.QuerySite(requestContext, id);
                    ConfigurationItemPath parent = ConfigurationItemPath.CreateItemPath(path.ParentItemType, id);
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parent);
                }
                catch (Exception)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }
            Site site;
            try
            {
                // Both a thrown error and a null result from the lookup end in the same
                // PathNotFound fault.
                site = Repository.QuerySite(requestContext, path.Id);
            }
            catch (Exception)
            {
                site = null;
            }
            if (site == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            // By default a site sits in the system "SiteFolder". Only a site whose master is a
            // site other than the home site is placed in that master site's "SiteFolder", so the
            // home site's direct children appear at the top level.
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateSystemFolderPath("SiteFolder");
            // This queries the home site each time it runs, but only when MasterSiteId is
            // non-empty, because of the short-circuit.
            if (!string.IsNullOrEmpty(site.MasterSiteId) && site.MasterSiteId != Repository.QueryHomeSite(requestContext).Id)
            {
                parentPath = ConfigurationItemPath.CreateFolderPath("Site", site.MasterSiteId, "SiteFolder");
            }
            return ConvertToSiteInformation(parentPath, site);
        }

        /// <summary>
        /// Invoke the method on the path for the provided ConfigurationItem (i.e. commit)
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <param name="methodId">The name/id of the method to invokde</param>
        /// <returns>The create/updated ConfigurationItem</returns>
        public override ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // "ChangeSecurityPermissions" is the only method accepted. Any other name raises
            // ArgumentException, not NotSupportedException.
            if (methodId == null)
                throw new ArgumentNullException("methodId");
            if (methodId == "ChangeSecurityPermissions")
            {
                return InvokeSecurityMethod(requestContext, item, path, methodId);
            }

            throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
        }

        /// <summary>
        /// A folder under "System" may carry any id, including an empty one. A folder under "Site"
        /// needs a GUID id. Any other parent type, and any item path without a GUID id, is
        /// rejected. All comparisons are case-sensitive.
        /// </summary>
        internal static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (path.ParentItemType == "System")
                {
                    // it's ok.
                }
                else if (!string.Equals(path.ParentItemType, "Site", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
                else
                {
                    if (!path.Id.IsGuid())
                    {
                        throw new PathInvalidException("Invalid id. Path: " + path.Text);
                    }
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        // the DirectionHorizontal indicates that Site (or SlaveSites) is horizontal from machine (which would be vertical)
        private static ConfigurationItem ConvertToSiteInformation(ConfigurationItemPath parentPath, Site site)
        {
            // The path always uses the item type "Site", whatever type the request used, so
            // results are consistent across entity names.
            ConfigurationItemPath configurationItemPath = ConfigurationItemPath.CreateItemPath("Site", site.Id);

            var configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "Site";
            configurationItem.UIHint = UIHints.DirectionHorizontal;
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.DisplayName = site.Name;
            // A null parent gives an empty ParentPath text instead of an exception.
            configurationItem.ParentPath = parentPath == null ? "" : parentPath.Text;
            configurationItem.Path = configurationItemPath.Text;
            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(site.Id));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(site.Description, false));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(site.LastModified));
            properties.Add(SitePropertyDefinition.ConnectionState(site.ConnectionState));
            // The Version constructor throws when site.Version is not in major.minor form, and
            // that exception escapes from GetItem and GetChildItems.
            properties.Add(ManagementServerPropertyDefinition.VersionProperty(new Version(site.Version)));
            properties.Add(ManagementServerPropertyDefinition.ServiceAccountProperty(site.ServiceAccount));
            properties.Add(ManagementServerPropertyDefinition.SynchronizationStatusProperty(site.SynchronizationStatus));
            configurationItem.Properties = properties.ToArray();
            configurationItem.MethodIds = new string[] { "ChangeSecurityPermissions" };
            // Children are filled here with the same two folders that GetChildItems returns for a
            // site, so clients need not ask again. Both places must change together.
            configurationItem.ChildrenFilled = true;

            configurationItem.Children = new[]
            {
                GroupConfigurationItemFactory.CreateFolderItem("SiteFolder", configurationItemPath),
                GroupConfigurationItemFactory.CreateFolderItem("SiteAddressFolder", configurationItemPath)
            };
            return configurationItem;
        }

        private static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, Management.Common.ServerAddress addresses, int index)
        {
            // The address path holds only the 1-based index and not the site id, so addresses of
            // different sites share paths such as index "1". Their ParentPath is what tells them
            // apart.
            ConfigurationItemPathBuilder pathBuilder = new ConfigurationItemPathBuilder("SiteAddress", index.ToString(CultureInfo.InvariantCulture));
            ConfigurationItemPath path = pathBuilder.CreatePath();

            var configurationItem = new ConfigurationItem()
            {
                ItemCategory = ItemCategories.ChildItem,
                ItemType = "SiteAddress",
                UIHint = UIHints.DirectionHorizontal
            };

            var properties = new List<Property>();
            properties.Add(ManagementServerPropertyDefinition.ServerAddressUrlProperty(addresses.URL));
            properties.Add(ManagementServerPropertyDefinition.ServerAddressTypeProperty(addresses.Type));
            configurationItem.DisplayName = addresses.URL;
            configurationItem.Properties = properties.ToArray();
            configurationItem.Path = path.Text;
            configurationItem.ParentPath = parentPath.Text;

            return configurationItem;
        }

    }

    abstract class SiteConfigurationApiObjectBase : SecurityConfigurationApi, IConfigurationApiSupport
    {
        /// <summary>
        /// No actions are excluded for the "Site" type. The empty list still has to exist for
        /// "Site" to be present in the dictionary.
        /// </summary>
        private static Dictionary<string, List<string>> _actionsToExclude = new Dictionary<string, List<string>>
        {
            { "Site", new List<string>() }
        };

        protected ISiteRepository Repository { get; private set; }

        protected SiteConfigurationApiObjectBase(ISiteRepository repository)
        {
            // The default repository forwards every call to the static Site and ServerInformation
            // queries.
            Repository = repository ?? DefaultRepository.Instance;
        }

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        /// <summary>
        /// Setting items is not supported
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
                                      ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public abstract ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId);

        /// <summary>
        ///  Validating items is not supported
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
                                           ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        // if true - means only allow to set permission on role itself, not on any other objects in the configuration tree
        public override bool SetSecurityOnRoleOnly()
        {
            // Returning true limits permission changes to the role itself, not to other objects in
            // the configuration tree.
            return true;
        }

        private class DefaultRepository : ISiteRepository
        {
            public readonly static ISiteRepository Instance = new DefaultRepository();

            private DefaultRepository()
            { }

            public Site[] QuerySlaveSites(IGeminiRequestContext requestContext)
            {
                return Site.QuerySlaveSites(requestContext);
            }

            public Site[] QuerySlaveSites(IGeminiRequestContext requestContext, string parentId)
            {
                return Site.QuerySlaveSites(requestContext, parentId);
            }

            public Site QuerySite(IGeminiRequestContext requestContext, string id)
            {
                return Site.QuerySite(requestContext, id);
            }

            public Site QueryHomeSite(IGeminiRequestContext requestContext)
            {
                return Site.QueryHomeSite(requestContext);
            }

            public ServerInformation GetServerInformation(IGeminiRequestContext requestContext)
            {
                return ServerInformation.GetServerInformation(requestContext);
            }
        }

        protected override Dictionary<string, List<string>> ItemTypeActionsToExclude => _actionsToExclude;
    }

    /// <summary>
    /// Helper for Site PropertyDefinition
    /// </summary>
    public static class SitePropertyDefinition
    {
        /// <summary>
        /// Create a Property for ConnectionState from a SiteState
        /// </summary>
        /// <param name="state">Connection state</param>
        /// <returns></returns>
        public static Property ConnectionState(SiteState state)
        {
            return new Property(PropertySiteConnectionState, state.ToString())
            {
                ValueType = ValueTypes.StringType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertySiteConnectionState,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySiteConnectionState",
                ToolTipTranslationId = "",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The list of addresses for the Site
        /// </summary>
        /// <param name="serverAddresses">The array of Management.Common.ServerAddress</param>
        /// <returns></returns>
        public static Property AddressList(Management.Common.ServerAddress[] serverAddresses)
        {
            // Only a null array is rejected. An empty array gives an empty string.
            if(serverAddresses == null)
            {
                throw new ArgumentNullException("serverAddresses");
            }

            var combinedList = "";
            foreach(var line in serverAddresses)
            {
                // Each URL is followed by a comma, and the final Trim removes the trailing one.
                // For example, "a" and "b" become "a,b". Commas at the start or end of the URLs
                // themselves are also stripped by the Trim.
                combinedList = combinedList + line.URL + ",";
            }

            combinedList = combinedList.Trim(new char[] { ',' });

            return new Property(PropertySiteAddressList, combinedList)
            {
                ValueType = ValueTypes.StringType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertySiteAddressList,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertySiteAddressList",
                ToolTipTranslationId = "",
                UIImportance = UIImportance.Default,
                SortKey = 100

            };
        }
        
        /// <summary>
        /// Use to show the status of the Site
        /// </summary>
        public const string PropertySiteConnectionState = "ConnectionState";
        /// <summary>
        /// Use to list the addresses of the Site
        /// </summary>
        public const string PropertySiteAddressList = "AddressList";
    }
}
