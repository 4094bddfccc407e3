using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The ConfigurationApi for handling the config api path for parent/child
    /// relationship for servers
    /// </summary>
    [EntityName("ConfigAPIServer")]
    [EntityName("ConfigAPIServerFolder")]
    class ServerConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Only registered servers whose type is in this set are listed under the server folder.
        /// Every other registered service type is left out of GetChildItems.
        /// </summary>
        private HashSet<Guid> SupportedServers = new HashSet<Guid>
        {
            VideoOS.Common.Services.ServiceTypes.ServiceType_LogService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService,
            VideoOS.Common.Services.ServiceTypes.ServiceType_MobileService
        };

        /// <summary>
        /// Get an array of ConfigurationItems that are direct children the given path.
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the parent path for the query.</param>
        /// <returns>Collection of ConfigurationItems that are children to the given path.</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {

            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // Validation comes first. For item paths it ensures the id is a GUID, which the Guid
            // constructor in GetItem depends on.
            ThrowIfPathInvalid(path);

            // A single server has no children in this tree. Only the folder lists servers, so an
            // item path gives an empty array, not an error.
            if (!path.IsFolder)
                return Array.Empty<ConfigurationItem>();

            // The query is filtered by type before conversion. Each item gets the folder path as
            // its parent and the fixed item type "Server".
            var registeredServers = RegisteredServer.QueryAllRegisteredServers(requestContext, false)
                .Where(s => SupportedServers.Contains(s.Type))
                .Select(s => ConvertToConfigurationItem(path, s, "Server"));
           
            return registeredServers.ToArray();
        }

        /// <summary>
        /// Get a ConfigurationItem for the given path
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the path of the item</param>
        /// <returns>Create and return populated ConfigurationItem for the given path</returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);
            
            if (path.IsFolder)
            {
                // The server folder always hangs directly under the system path, which
                // ThrowIfPathInvalid has already enforced.
                return GroupConfigurationItemFactory.CreateFolderItem("ServerFolder",
                                                                      ConfigurationItemPath.CreateSystemPath());
            }
            // The id was checked as a GUID above, so this constructor does not throw for format.
            // An unknown id gives null and a PathNotFoundException.
            RegisteredServer registeredServer =
                RegisteredServer.QueryRegisteredServer(requestContext, new Guid(path.Id));
            if (registeredServer == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            // The parent is always the system-level "ServerFolder", whatever parent the caller's
            // path implied.
            ConfigurationItemPathBuilder builder =
                new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(),
                                                 "ServerFolder");
            // The item type comes from the requested path, not a constant. A caller using a
            // different item type gets that type echoed back in the result.
            return ConvertToConfigurationItem(builder.CreatePath(), registeredServer, path.ItemType);
        }

        /// <summary>
        /// Invoke the method on the path for the provided ConfigurationItem (i.e. commit)
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <param name="method">The name/id of the method to invokde</param>
        /// <returns>The create/updated ConfigurationItem</returns>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
                                              ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create/update item in the underlying storage (i.e. commit)
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <returns>The create/updated ConfigurationItem</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
                                      ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///  Validate the given ConfigurationItem
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <returns>ValidateResult describing validation result and possibly mutated ConfigurationItem</returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
                                           ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // assume valid
            return new ValidateResult() { ValidatedOk = true, ResultItem = item };
        }

        /// <summary>
        /// Builds a read-only item for one registered server. Its path is built from the item type
        /// plus the server's id, and all properties are not settable.
        /// </summary>
        private static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath,
                                                                    RegisteredServer registeredServer, string itemType)
        {
            var configurationItem = new ConfigurationItem()
            {
                ItemType = itemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = registeredServer.Name,
                UIHint = "",
                ParentPath = parentPath.Text
            };
            // The path is derived from ItemType and IDServer, so the same server always maps to
            // the same path text.
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, registeredServer.IDServer.ToString()).Text;

            var properties = new List<Property>()
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(registeredServer.IDServer),
                GeneralPropertyDefinitions.GetNameProperty(registeredServer.Name, false),
                GeneralPropertyDefinitions.GetDescriptionProperty(registeredServer.Description, false),
                ServerPropertyDefinitions.AddressesProperty(registeredServer.Addresses.Select(a => a.URL)),
                ServerPropertyDefinitions.TypeProperty(registeredServer.Type)
            };
            configurationItem.Properties = properties.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// A folder path must sit directly under "System", compared case-sensitively. An item path
        /// must carry a GUID id; its parent is not checked.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System",
                                   StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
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
    }

    internal static class ServerPropertyDefinitions
    {
        internal const string AddressesKey = "Addresses";
        /// <summary>
        /// Exposes the server's URLs as a read-only string array. The element type is declared
        /// through ValueTypeInfos so clients can read the array.
        /// </summary>
        public static Property AddressesProperty(IEnumerable<string> addresses)
        {
            // ToArray fixes the addresses at call time, so the deferred Select from the caller is
            // evaluated once here.
            var property = new Property(AddressesKey, addresses.ToArray())
            {
                ValueType = ValueTypes.Array,
                IsSettable = false,
                ItemReference = false,
                DisplayName = ConfigurationApiResources.PropertyServerAddresses,
                ServerValidation = false,
                TranslationId = "PropertyServerAddresses",
                ToolTipTranslationId = "PropertyServerAddressesToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo
                    {
                        Name = ValueTypeInfoNames.ArrayValueType,
                        Value = ValueTypes.StringType
                    }
                }
            };
            return property;
        }

        internal const string TypeKey = "Type";
        public static Property TypeProperty(Guid type)
        {
            // The type GUID is sent as its string form rather than as a GUID-typed value.
            return new Property(TypeKey, type.ToString())
            {
                ValueType = ValueTypes.StringType,
                IsSettable = false,
                ItemReference = false,
                DisplayName = ConfigurationApiResources.PropertyServerType,
                ServerValidation = false,
                TranslationId = "PropertyServerType",
                ToolTipTranslationId = "PropertyServerTypeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
        }
    }
}
