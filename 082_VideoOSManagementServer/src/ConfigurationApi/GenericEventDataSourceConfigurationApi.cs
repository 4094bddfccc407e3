/*
 * Serves generic event data sources through the configuration API: it reads them, lists them,
 * validates them, updates them, adds them and removes them, and converts between stored
 * GenericEventDataSource objects and ConfigurationItem records. Updates and adds share one path.
 * ValidateDataSourceItemInternal reads each setting from the item's properties, with a default
 * when a key is absent, checks the name and the allowed-address lists, and hands back the parsed
 * values. A GenericEventDataSource is then built from those values and saved. InvokeMethod works
 * in two calls: a first call with an ordinary item returns an InvokeInfo template, and a second
 * call carrying that InvokeInfo item performs the add or remove. The property keys below are
 * shared with GenericEventDataSourceProperties, whose factories create the properties these
 * readers look up.
 */
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIGenericEventDataSource")]
    [EntityName("ConfigAPIGenericEventDataSourceFolder")]
    internal class GenericEventDataSourceConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Property keys used both when writing properties and when reading them back; lookups
        /// compare with ==, which is ordinal, so a key must match exactly, including case.
        /// </summary>
        public static string DataSourcePortKey = "DataSourcePort";
        public static string DataSourceSeparatorKey = "DataSourceSeparator";
        public static string DataSourceEncodingKey = "DataSourceEncoding";
        public static string DataSourceLogKey = "DataSourceLog";
        public static string DataSourceEchoKey = "DataSourceEcho";
        public static string DataSourceAllowedKey = "DataSourceAllowed";
        public static string DataSourceAllowed6Key = "DataSourceAllowed6";
        public static string DataSourceProtocolKey = "DataSourceProtocol";
        public static string DataSourceAddressFamilyKey = "DataSourceAddressFamily";

        /// <summary>
        /// Updates an existing data source from a full item. A validation failure comes back as a
        /// non-OK result rather than an exception, while a folder path or another item type throws.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            if (item.ItemType == ConfigurationItemTypes.GenericEventDataSource)
            {
                Guid objectId = new Guid(path.Id);
                string name;
                string protocol;
                string family;
                int port;
                byte[] separator;
                int encoding;
                bool log;
                string echo;
                string allowed;
                string allowed6;
                bool enabled;
                // The out values are only used when validation succeeds; on failure they still
                // hold defaults or partly read values.
                ValidateResult validateResult = ValidateDataSourceItemInternal(requestContext, item, objectId, out name, out protocol, out family, out port, out separator, out encoding, out log, out echo, out allowed, out allowed6, out enabled);
                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }
                var systemDataSource = new GenericEventDataSource(name, objectId, protocol, family, port, separator, encoding, log, echo, allowed, allowed6, enabled);

                // The saved object reuses the Guid from the path, so this replaces the stored
                // record with that id.
                GenericEventDataSource.SaveDataSource(requestContext, systemDataSource);

                validateResult = new ValidateResult();
                // Re-queries the store after saving so the returned item reflects what was
                // persisted, with the parent path the caller supplied.
                validateResult.ResultItem = ConvertToGenericEventDataSourceConfigurationItem(parentPath, GenericEventDataSource.QueryDataSource(requestContext, objectId));
                validateResult.ValidatedOk = true;
                return validateResult;
            }
            // Reached for a non-folder path whose item is not a GenericEventDataSource, for
            // example an InvokeInfo item.
            throw new ArgumentException("Unknown ItemType", nameof(item));
        }

        /// <summary>
        /// Runs the same checks as SetItem without saving, but first requires that a data source
        /// with the path's Guid already exists, throwing PathNotFoundException otherwise. The
        /// parsed out values are discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (!path.IsFolder && item.ItemType == ConfigurationItemTypes.GenericEventDataSource)
            {
                Guid objectId = new Guid(path.Id);
                if (GenericEventDataSource.QueryDataSource(requestContext, objectId) == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                string name;
                string protocol;
                string family;
                int port;
                byte[] separator;
                int encoding;
                bool log;
                string echo;
                string allowed;
                string allowed6;
                bool enabled;
                return ValidateDataSourceItemInternal(requestContext, item, objectId, out name, out protocol, out family, out port, out separator, out encoding, out log, out echo, out allowed, out allowed6, out enabled);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses and checks every setting of a data source item. Each out value is preset to a
        /// default so that it is assigned on every return path, including the error result built in
        /// the catch. These defaults match the add template, except for echo, which defaults to
        /// Full here while the template offers None. Any ArgumentException raised while reading or
        /// checking is turned into a ValidateResult when ErrorHelper can map it; otherwise it is
        /// rethrown.
        /// </summary>
        private static ValidateResult ValidateDataSourceItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, Guid guid,
                                                                out string name, out string protocol, out string family, out int port,
                                                                out byte[] separator, out int encoding, out bool log, out string echo,
                                                                out string allowed, out string allowed6, out bool enabled)
        {
            name = null;
            protocol = "Both";
            family = "Both";
            port = 1240;
            separator = new byte[0];
            encoding = 1252;
            log = false;
            echo = "Full";
            allowed = "";
            allowed6 = "";
            enabled = true;

            try
            {
                // InvokeInfo is accepted because the second step of the add wizard submits the
                // InvokeInfo template, not a GenericEventDataSource item.
                if (item.ItemType == ConfigurationItemTypes.GenericEventDataSource || item.ItemType == ConfigurationItemTypes.InvokeInfo)
                {
                    if (item.Properties != null)
                    {
                        // If no Name property is present, name stays null and is passed as null to
                        // the name checks.
                        item.Properties.TryGetPropertyValue("Name", out name);
                    }
                    protocol = GetStringValue(item.Properties, DataSourceProtocolKey, "Both");
                    family = GetStringValue(item.Properties, DataSourceAddressFamilyKey, "Both");
                    // GetIntValue falls back to the default only when the key is absent. It throws
                    // ArgumentException for values outside bounds or not in the listed enum
                    // values, and the catch below handles that.
                    port = GetIntValue(item.Properties, DataSourcePortKey, 1240);
                    separator = GetSeparator(item.Properties, DataSourceSeparatorKey);
                    encoding = GetIntValue(item.Properties, DataSourceEncodingKey, 1252);
                    log = GetBoolValue(item.Properties, DataSourceLogKey, false);
                    echo = GetStringValue(item.Properties, DataSourceEchoKey, "Full");
                    allowed = GetStringValue(item.Properties, DataSourceAllowedKey, "");
                    allowed6 = GetStringValue(item.Properties, DataSourceAllowed6Key, "");
                    // Enabled comes from the item's EnableProperty, not from the Properties array.
                    enabled = item.EnableProperty.Enabled;

                    // The item's own Guid is excluded from the duplicate check, so saving an
                    // unchanged name passes. For an add, the new Guid matches no stored source.
                    ThrowIfDuplicateDataSourceName(requestContext, name, guid);

                    // The first list may hold only IPv4 addresses and the second only IPv6
                    // addresses.
                    ValidateIPAddress(allowed, true);
                    ValidateIPAddress(allowed6, false);

                    ValidateResult result = new ValidateResult();
                    result.ValidatedOk = true;
                    // The result carries the submitted item unchanged, not a normalized copy.
                    result.ResultItem = item;
                    return result;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (ArgumentException e)
            {
                // Converts the caught ArgumentException into field-level errors against the item's
                // properties when the helper can. NotSupportedException is not an
                // ArgumentException, so it passes straight through.
                ValidateResult res = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (res != null)
                    return res;
                throw;
            }
        }

        /// <summary>
        /// Only the folder has children, so a folder path returns one item per stored data source,
        /// each parented to the given path. A data source path returns an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                var items = new List<ConfigurationItem>();

                foreach (var systemDataSource in GenericEventDataSource.QueryDataSources(requestContext))
                {
                    items.Add(ConvertToGenericEventDataSourceConfigurationItem(path, systemDataSource));
                }

                return items.ToArray();
            }
            return new ConfigurationItem[0];
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The folder is always placed directly under the system path.
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationItemTypes.GenericEventDataSourceFolder, ConfigurationItemPath.CreateSystemPath());
            }
            else
            {
                if (path.ItemType == ConfigurationItemTypes.GenericEventDataSource)
                {
                    // ThrowIfPathInvalid has already checked that Id passes IsGuid, so this Guid
                    // construction is not expected to fail on format.
                    GenericEventDataSource system = GenericEventDataSource.QueryDataSource(requestContext, new Guid(path.Id));
                    if (system == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }

                    // Rebuilds the parent as system/folder rather than trusting any parent in the
                    // request, so the returned ParentPath is always the canonical folder path.
                    ConfigurationItemPathBuilder parentPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.GenericEventDataSourceFolder);
                    return ConvertToGenericEventDataSourceConfigurationItem(parentPathBuilder.CreatePath(), system);
                }
                // A non-folder path of any other item type is reported as not found, without path
                // text.
                throw new ConfigurationFaultException.PathNotFoundException();
            }
        }

        /// <summary>
        /// Dispatches the wizard methods. The method name must appear in the submitted item's
        /// MethodIds. Each method is two-step: a non-InvokeInfo item returns the form to fill in,
        /// and an InvokeInfo item performs the action.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!item.MethodIds.Contains(method))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), nameof(method));
            }

            bool receivedInfoItem = item.ItemType == ConfigurationItemTypes.InvokeInfo;

            switch (method)
            {
                case "AddGenericEventDataSource":
                    if (!receivedInfoItem)
                    {
                        return CreateInvokeInfoAddGenericEventDataSource(item, method);
                    }
                    return AddGenericEventDataSource(requestContext, item, path);

                case "RemoveGenericEventDataSource":
                    if (!receivedInfoItem)
                    {
                        // The selection list comes from GetChildItems, so it holds data sources
                        // only when the path is the folder path and is empty otherwise.
                        return CreateInvokeInfoRemoveGenericEventDataSource(item, GetChildItems(requestContext, path), method);
                    }
                    return RemoveGenericEventDataSource(requestContext, item, path);
            }
            // Reached when the item lists a method id that is neither of the two handled here.
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), nameof(method));
        }

        /// <summary>
        /// Builds the add form. It has every setting at its default, an empty name, Enabled on, and
        /// no Id property. MethodIds holds only this method, so the submitted form passes the
        /// MethodIds check in InvokeMethod on the second call.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddGenericEventDataSource(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = ConfigurationItemTypes.InvokeInfo;
            invokeInfo.UIHint = UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddGenericEventDataSource;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(true, true);
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[] {
                GeneralPropertyDefinitions.GetNameProperty(""),
                GenericEventDataSourceProperties.PortProperty(1240),
                GenericEventDataSourceProperties.SeparatorProperty(new byte[0]),
                GenericEventDataSourceProperties.EncodingProperty(1252),
                GenericEventDataSourceProperties.LogProperty(false),
                GenericEventDataSourceProperties.EchoProperty(GenericEventDataSourceProperties.PropertyEchoKeyNone),
                GenericEventDataSourceProperties.AllowedProperty(""),
                GenericEventDataSourceProperties.Allowed6Property(""),
                GenericEventDataSourceProperties.ProtocolProperty("Both"),
                GenericEventDataSourceProperties.AddressFamilyProperty("Both")
            };
            return invokeInfo;
        }

        private static ConfigurationItem CreateInvokeInfoRemoveGenericEventDataSource(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // Produces a member-selection form over the given members.
            // RemoveGenericEventDataSource reads the chosen member back from the submitted item.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveGenericEventDataSource, "PropertyRemoveGenericEventDataSource", ConfigurationApiResources.PropertyRemoveGenericEventDataSource, item, members);
        }

        /// <summary>
        /// Second step of the add wizard. It validates the submitted form, saves a new data source
        /// under a freshly generated Guid, and returns an invoke result pointing at the new item's
        /// path.
        /// </summary>
        private static ConfigurationItem AddGenericEventDataSource(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // The path must be the folder, directly under System; any other parent is rejected
            // before anything is created.
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The Guid is generated before validation so the duplicate-name check has an id to
            // exclude; since it is new, no stored source is excluded.
            Guid objectId = Guid.NewGuid();
            string name;
            string protocol;
            string family;
            int port;
            byte[] separator;
            int encoding;
            bool log;
            string echo;
            string allowed;
            string allowed6;
            bool enabled;

            ValidateResult validateResult = ValidateDataSourceItemInternal(requestContext, item, objectId, out name, out protocol,
                                                out family, out port, out separator, out encoding, out log, out echo, out allowed, out allowed6, out enabled);
            if (!validateResult.ValidatedOk)
            {
                string errorMessage = "Unable to validate";
                // Unlike SetItem, a validation failure here is thrown as an ArgumentException
                // carrying the first error's text, or "Unable to validate" when there are no error
                // entries.
                if (validateResult.ErrorResults != null && validateResult.ErrorResults.Length > 0)
                    errorMessage = validateResult.ErrorResults[0].ErrorText;

                throw new ArgumentException(errorMessage, nameof(item));
            }
            var systemDataSource = new GenericEventDataSource(name, objectId, protocol, family, port, separator, encoding, log, echo, allowed, allowed6, enabled);

            GenericEventDataSource.SaveDataSource(requestContext, systemDataSource);

            // The invoke path (the folder) becomes the new item's ParentPath.
            var clientItem = ConvertToGenericEventDataSourceConfigurationItem(path, systemDataSource);
            return MethodTypesHelper.CreateInvokeResult(clientItem, clientItem.Path);
        }

        /// <summary>
        /// Second step of the remove wizard. It deletes the data source that was chosen on the
        /// selection form and returns the submitted item stripped of properties and children.
        /// </summary>
        private static ConfigurationItem RemoveGenericEventDataSource(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The target comes from the selection made on the form, not from the path argument,
            // which only has to be the folder.
            ConfigurationItemPath objectToDeletePath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                GenericEventDataSource.DeleteDataSource(requestContext, new Guid(objectToDeletePath.Id));
            }
            // RemoveNonExistingDRARIVELItemException means PathNotFoundException on IConfigurationApiSupport level
            catch (RemoveNonExistingDRARIVELItemException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(objectToDeletePath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Enforces the path shapes accepted by this API. A folder path must sit directly under
        /// System, and an item path must carry an Id that passes IsGuid, so the later new
        /// Guid(path.Id) calls get a valid format.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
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

        /// <summary>
        /// Runs Validation.CheckName first, then rejects the name if any other stored source
        /// already uses it. The comparison is ordinal and case-sensitive, so "Door" and "door" can
        /// coexist. The thrown ArgumentException is turned into a ValidateResult by the caller's
        /// catch.
        /// </summary>
        private static void ThrowIfDuplicateDataSourceName(IGeminiRequestContext requestContext, string name, Guid objectId)
        {
            Validation.CheckName(name, "Name");

            foreach (var dataSource in GenericEventDataSource.QueryDataSources(requestContext))
            {
                if (dataSource.Id != objectId && dataSource.Name == name)
                {
                    throw new ArgumentException("Duplicate name");
                }
            }
        }

        /// <summary>
        /// Converts a stored data source into a client item. Its path is built from the item type
        /// and the Guid string, and its parent path is the one given. The Id and Name properties
        /// are followed by the settable properties, in the same form that
        /// ValidateDataSourceItemInternal reads back.
        /// </summary>
        private static ConfigurationItem ConvertToGenericEventDataSourceConfigurationItem(ConfigurationItemPath parentPath, GenericEventDataSource dataSource)
        {
            var clientitem = new ConfigurationItem();
            clientitem.ItemType = ConfigurationItemTypes.GenericEventDataSource;
            clientitem.UIHint = UIHints.DirectionHorizontal;
            clientitem.ItemCategory = ItemCategories.Item;
            clientitem.DisplayName = dataSource.Name;
            clientitem.ParentPath = parentPath.Text;
            clientitem.Path = ConfigurationItemPath.CreateItemPath(clientitem.ItemType, dataSource.Id.ToString()).Text;
            clientitem.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(dataSource.Enabled, true);

            List<Property> properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(dataSource.Id.ToString()));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(dataSource.Name, true));
            properties.Add(GenericEventDataSourceProperties.PortProperty(dataSource.Port));
            properties.Add(GenericEventDataSourceProperties.SeparatorProperty(dataSource.Separator));
            properties.Add(GenericEventDataSourceProperties.EncodingProperty(dataSource.Encoding));
            properties.Add(GenericEventDataSourceProperties.LogProperty(dataSource.Log));
            properties.Add(GenericEventDataSourceProperties.EchoProperty(dataSource.Echo));
            properties.Add(GenericEventDataSourceProperties.AllowedProperty(dataSource.Allowed));
            properties.Add(GenericEventDataSourceProperties.Allowed6Property(dataSource.Allowed6));
            properties.Add(GenericEventDataSourceProperties.ProtocolProperty(dataSource.Protocol));
            properties.Add(GenericEventDataSourceProperties.AddressFamilyProperty(dataSource.AddressFamily));
            clientitem.Properties = properties.ToArray();

            // Data source items expose no method ids; add and remove are invoked through the
            // folder's wizard.
            List<string> methods = new List<string>();
            clientitem.MethodIds = methods.ToArray();
            return clientitem;
        }

        // Common method to retrieve string value for key
        private static string GetStringValue(Property[] properties, string key, string defaultValue)
        {
            // The first property with a matching key wins, so later duplicates are ignored. A
            // present key returns its Value as is, even when that is null or empty; the default
            // applies only when the key is missing, e.g. no DataSourceProtocol gives "Both".
            var prop = properties.FirstOrDefault(p => p.Key == key);
            if (prop != null)
            {
                return prop.Value;
            }
            return defaultValue;
        }

        // Common method to retrieve bool value for key
        private static bool GetBoolValue(Property[] properties, string key, bool defaultValue)
        {
            // A present key is parsed with bool.TryParse, which ignores case and surrounding
            // whitespace. Text that fails to parse sets val to false, not to the default: "yes"
            // gives false even when the default is true.
            var prop = properties.FirstOrDefault(p => p.Key == key);
            var val = defaultValue;
            if (prop != null)
            {
                bool.TryParse(prop.Value, out val);
                return val;
            }
            return val;
        }

        // Common method to retrieve int value for key
        private static int GetIntValue(Property[] properties, string key, int defaultValue)
        {
            // A present key is parsed with int.TryParse under the current culture. Unparseable
            // text leaves val as 0 rather than the default. A parsed value is then checked against
            // the property's own ValueTypeInfos: for IntType, a MaxValue entry of 65535 makes
            // "70000" throw "Value too big in DataSourcePort". For EnumType, the raw text must
            // equal one of the listed values.
            var prop = properties.FirstOrDefault(p => p.Key == key);
            var val = defaultValue;
            if (prop != null)
            {
                if (int.TryParse(prop.Value, out val))
                {
                    if (prop.ValueTypeInfos != null && prop.ValueType == ValueTypes.IntType)
                    {
                        foreach (var range in prop.ValueTypeInfos)
                        {
                            // Every entry is parsed before its name is checked, so each Value in
                            // an IntType property's ValueTypeInfos must be an integer string, not
                            // only the MinValue and MaxValue entries.
                            int intRangeValue = int.Parse(range.Value, CultureInfo.InvariantCulture);
                            if (range.Name == "MinValue" && val < intRangeValue)
                            {
                                throw new ArgumentException("Value too small in " + key);
                            }
                            if (range.Name == "MaxValue" && val > intRangeValue)
                            {
                                throw new ArgumentException("Value too big in " + key);
                            }
                        }
                    }
                    if (prop.ValueTypeInfos != null && prop.ValueType == ValueTypes.EnumType)
                    {
                        bool found = false;
                        foreach (var range in prop.ValueTypeInfos)
                        {
                            if (range.Value == prop.Value)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            throw new ArgumentException("Value not in valid list " + key);
                        }
                    }
                }
            }
            return val;
        }

        // Common method to retrieve byte[] value for key
        private static byte[] GetSeparator(Property[] properties, string key)
        {
            // Parses a comma-separated list of decimal byte values into a byte array, the reverse
            // of SeparatorProperty. A token that is not a valid byte becomes 0 instead of failing:
            // "13,10" gives {13,10}, "13,x" gives {13,0}, and "13,,10" gives {13,0,10}. A missing
            // key or an empty value gives an empty array.
            var prop = properties.FirstOrDefault(p => p.Key == key);

            if (prop != null)
            {
                if (!string.IsNullOrEmpty(prop.Value))
                {
                    var strBytes = prop.Value.Split(new[] { ',' });
                    var separator = new byte[strBytes.Length];
                    int ix = 0;
                    byte b = 0;
                    foreach (var str in strBytes)
                    {
                        if (byte.TryParse(str, out b))
                        {
                            separator[ix] = b;
                        }
                        else
                        {
                            separator[ix] = 0;
                        }
                        ix++;
                    }
                    return separator;
                }
            }
            return new byte[0];
        }

        private static void ValidateIPAddress(string list, bool ipv4)
        {
            if (string.IsNullOrEmpty(list))
                return;
            var ipStrings = list.Split(';');
            foreach (var ipString in ipStrings)
            {
                System.Net.IPAddress ip;
                if (!System.Net.IPAddress.TryParse(ipString, out ip))
                {
                    throw new ArgumentException("Invalid Address format");
                }
                if (ipv4)
                {
                    if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                        throw new ArgumentException("Invalid IPv4 Address");
                }
                else
                {
                    if (ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
                        throw new ArgumentException("Invalid IPv6 Address");
                }
            }
        }
    }
}
