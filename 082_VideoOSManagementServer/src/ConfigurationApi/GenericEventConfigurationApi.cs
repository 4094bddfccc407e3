/*
 * Exposes generic events through the configuration API: listing and reading them as
 * ConfigurationItems under a folder beneath the System path, validating and saving edits, and
 * adding or removing them through a two-step invoke flow. Each event is stored as a DRARIVELItem
 * of GenericKind whose string Properties dictionary holds the data source id, expression,
 * expression type, a derived regular expression and priority. Each event created here is paired
 * with a UserDefinedEvent "shadow" whose id is stored under ShadowIdKey; it is created on add,
 * renamed on set and deleted on remove. SetItem, ValidateItem and AddGenericEvent all pass their
 * input through ValidateItemInternal, which parses the incoming properties, checks the data source
 * and the name, and turns ArgumentExceptions into validation results where it can.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.Helpers;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;
using VideoOS.Rules;
using VideoOS.Utilities;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIGenericEvent")]
    [EntityName("ConfigAPIGenericEventFolder")]
    internal class GenericEventConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region Constants

        public static Guid GenericPluginId = new Guid("ff9de88e-45f2-4b1e-a551-30ad84e25102");
        /// <summary>
        /// Kind tag of the stored items: GetItems filters on it and new items carry it in their
        /// FQID, so listing and duplicate checks find the events created by AddGenericEvent.
        /// </summary>
        public static Guid GenericKind = new Guid("d4d19c01-03f2-4ac6-9d2b-5356b5de62f1");
        /// <summary>
        /// Keys into the stored item's Properties dictionary; DataSource, Expression,
        /// ExpressionType and Priority are also the keys read from incoming ConfigurationItem
        /// properties.
        /// </summary>
        public static string ShadowIdKey = "ShadowId";
        public static string DataSourceKey = "DataSource";
        public static string ExpressionKey = "Expression";
        public static string ExpressionTypeKey = "ExpressionType";
        public static string RegularExpressionKey = "RegularExpression";
        public static string PriorityKey = "Priority";

        #endregion
        /// <summary>
        /// Cached management server id; Guid.Empty means it has not been resolved yet.
        /// </summary>
        private Guid _serverId = Guid.Empty;


        /// <summary>
        /// Resolves the id lazily on first use. A failed TryParse leaves the field at Guid.Empty,
        /// so the next call tries again and writes another trace line.
        /// </summary>
        private Guid ManagementServerId(IGeminiRequestContext requestContext)
        {
            if (_serverId == Guid.Empty)
            {
                if (!Guid.TryParse(ServerInformation.GetServerInformation(requestContext).Id, out _serverId))
                    Trace.WriteLine("GenericEventConfiguration: No Mgt Server Id ?");
            }
            return _serverId;
        }

        /// <summary>
        /// Applies an edited ConfigurationItem to an existing stored event and returns the item as
        /// re-read from storage.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
                throw new NotSupportedException();

            if (item.ItemType != "GenericEvent")
                throw new ArgumentException("Unknown ItemType", "item");

            bool enabled;
            string name;
            Guid dataSourceId;
            int expressionType;
            string expression;
            int priority;
            string regularExpression;
            // Validation runs before the stored item is loaded or changed, so a failed result
            // returns with nothing written. Passing the path id lets the event keep its own name
            // without counting as a duplicate of itself.
            ValidateResult result = ValidateItemInternal(requestContext, item, new Guid(path.Id), out enabled, out name, out dataSourceId, out expressionType, out expression, out priority, out regularExpression);
            if (!result.ValidatedOk)
                return result;

            // RegularExpression is rewritten together with the expression it is computed from.
            Item genericItem = DRARIVELItem.GetItem(requestContext, new Guid(path.Id));
            genericItem.Enabled = enabled;
            genericItem.Name = name;
            genericItem.Properties[DataSourceKey] = dataSourceId.ToString();
            genericItem.Properties[ExpressionTypeKey] = expressionType.ToString(CultureInfo.InvariantCulture);
            genericItem.Properties[ExpressionKey] = expression;
            genericItem.Properties[RegularExpressionKey] = regularExpression;
            genericItem.Properties[PriorityKey] = priority.ToString(CultureInfo.InvariantCulture);

            // The shadow is renamed before the item is saved so its name follows the event's name;
            // UpdateShadow does nothing when no shadow with that id exists.
            string shadowId = genericItem.Properties[ShadowIdKey];
            UpdateShadow(requestContext, new Guid(shadowId), name);
            DRARIVELItem.SaveItem(requestContext, genericItem);

            // The returned item is built from the saved Item rather than the input, so values
            // appear as stored, for example priority as an invariant-culture string.
            ConfigurationItem resultItem = ConvertToGenericEventConfigurationItem(requestContext, parentPath, genericItem);
            result = new ValidateResult();
            result.ValidatedOk = true;
            result.ResultItem = resultItem;
            return result;
        }

        /// <summary>
        /// Runs the same checks as SetItem without writing anything.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder || item.ItemType != "GenericEvent")
                throw new NotSupportedException();

            // Checking existence first makes an unknown id fail as path-not-found instead of
            // producing a validation result.
            if (DRARIVELItem.GetItem(requestContext, new Guid(path.Id)) == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            bool enabled;
            string name;
            Guid dataSourceId;
            int expressionType;
            string expression;
            int priority;
            string regularExpression;
            return ValidateItemInternal(requestContext, item, new Guid(path.Id), out enabled, out name, out dataSourceId, out expressionType, out expression, out priority, out regularExpression);
        }

        /// <summary>
        /// Shared parser and validator. Outputs are set first so they are assigned on every path,
        /// including the early throw and the error result from the catch.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, Guid id, out bool enabled, out string name, out Guid dataSourceId, out int expressionType, out string expression, out int priority, out string regularExpression)
        {
            // When item.Properties is null only the enabled flag is read; name stays null and is
            // still handed to the duplicate-name check below.
            enabled = false;
            name = null;
            dataSourceId = Guid.Empty;
            expressionType = 0;
            expression = "";
            priority = 99;
            regularExpression = "";

            try
            {
                if (item.ItemType != "GenericEvent" && item.ItemType != "InvokeInfo")
                    throw new NotSupportedException();

                enabled = item.EnableProperty.Enabled;
                if (item.Properties != null)
                {
                    string dataSource = GetStringValue(item.Properties, DataSourceKey, "");
                    expression = GetStringValue(item.Properties, ExpressionKey, "");
                    expressionType = GetIntValue(item.Properties, ExpressionTypeKey, 0);
                    // A missing Priority property gives 1, replacing the initial 99.
                    priority = GetIntValue(item.Properties, PriorityKey, 1);

                    // The data source value is path text; it must name a GenericEventDataSource
                    // item whose id is a GUID and which QueryDataSource can find, and only the
                    // bare GUID is kept for storage.
                    ConfigurationItemPath dataSourcePath = ConfigurationItemPath.CreatePath(dataSource);
                    if (dataSourcePath.ItemType != "GenericEventDataSource")
                        throw new ArgumentException("DataSourceId not correct", "dataSourceId");
                    if (!Guid.TryParse(dataSourcePath.Id, out dataSourceId))
                        throw new ArgumentException("DataSourceId not found", "dataSourceId");
                    if (GenericEventDataSource.QueryDataSource(requestContext, dataSourceId) == null)
                        throw new ArgumentException("Data source not found");

                    name = GetStringValue(item.Properties, "Name", "");
                    // Converted last, so data source errors are reported before expression errors.
                    regularExpression = ConvertToRegularExpression(expressionType, expression);
                }

                // Runs whether or not properties were supplied.
                ThrowIfDuplicateName(requestContext, name, id);

                ValidateResult result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = item;
                return result;
            }
            catch (ArgumentException e)
            {
                // ErrorHelper maps the exception to a result tied to the offending properties;
                // when it returns null the original exception is rethrown to the caller.
                ValidateResult errorResult = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (errorResult != null)
                    return errorResult;
                throw;
            }
        }

        /// <summary>
        /// A non-folder path has no children and yields an empty array; the folder path lists every
        /// stored item of GenericKind.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (!path.IsFolder)
                return new ConfigurationItem[0];

            List<Item> genericItems = DRARIVELItem.GetItems(requestContext, GenericKind);
            List<ConfigurationItem> result = new List<ConfigurationItem>();
            foreach (Item genericItem in genericItems)
            {
                result.Add(ConvertToGenericEventConfigurationItem(requestContext, path, genericItem));
            }
            return result.ToArray();
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // The folder item is always placed under the system path, matching the parent check in
            // ThrowIfPathInvalid.
            if (path.IsFolder)
                return GroupConfigurationItemFactory.CreateFolderItem("GenericEventFolder", ConfigurationItemPath.CreateSystemPath());

            if (path.ItemType != "GenericEvent")
                throw new ConfigurationFaultException.PathNotFoundException();

            Item genericItem = DRARIVELItem.GetItem(requestContext, new Guid(path.Id));
            if (genericItem == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // Only the item path is passed in, so the parent folder path is rebuilt from the
            // system path.
            ConfigurationItemPathBuilder builder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "GenericEventFolder");
            ConfigurationItemPath parentPath = builder.CreatePath();
            return ConvertToGenericEventConfigurationItem(requestContext, parentPath, genericItem);
        }

        /// <summary>
        /// Two-phase invocation: called with an ordinary item, each method returns an InvokeInfo
        /// form describing its inputs; called again with that filled-in InvokeInfo, it performs the
        /// add or remove.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // The requested method must be one the item advertises; items from
            // ConvertToGenericEventConfigurationItem advertise none.
            if (!item.MethodIds.Contains(method))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");

            bool isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                case "AddGenericEvent":
                    if (!isInvokeInfo)
                        return CreateInvokeInfoAddGenericEvent(requestContext, item, method);
                    return AddGenericEvent(requestContext, item, path);
                case "RemoveGenericEvent":
                    if (!isInvokeInfo)
                        return CreateInvokeInfoRemoveGenericEvent(item, GetChildItems(requestContext, path), method);
                    return RemoveGenericEvent(requestContext, item, path);
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        /// <summary>
        /// Input form for adding: name, data source (offered from the current data sources),
        /// expression, expression type and priority. The defaults "0" and "1" match the fallbacks
        /// used when stored items are read back.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddGenericEvent(IGeminiRequestContext requestContext, ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = "InvokeInfo";
            invokeInfo.UIHint = "DirectionVertical";
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddGenericEvent;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(true, true);
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[]
            {
                GeneralPropertyDefinitions.GetNameProperty(""),
                GenericEventProperties.DataSourceProperty("", true, GenericEventDataSource.QueryDataSources(requestContext)),
                GenericEventProperties.ExpressionProperty("", true),
                GenericEventProperties.ExpressionTypeProperty("0", true),
                GenericEventProperties.PriorityProperty("1", true)
            };
            return invokeInfo;
        }

        /// <summary>
        /// Input form for removal, built by MethodTypesHelper as a selection among the given
        /// members.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoRemoveGenericEvent(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveGenericEvent, "PropertyRemoveGenericEvent", ConfigurationApiResources.PropertyRemoveGenericEvent, item, members);
        }

        /// <summary>
        /// Second phase of AddGenericEvent: validates the form, stores a new event with its shadow
        /// and returns an invoke result pointing at the new item.
        /// </summary>
        private ConfigurationItem AddGenericEvent(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            bool enabled;
            string name;
            Guid dataSourceId;
            int expressionType;
            string expression;
            int priority;
            string regularExpression;
            // A fresh GUID as the id means no stored item is excluded from the duplicate-name
            // check.
            ValidateResult result = ValidateItemInternal(requestContext, item, Guid.NewGuid(), out enabled, out name, out dataSourceId, out expressionType, out expression, out priority, out regularExpression);
            if (!result.ValidatedOk)
            {
                // Only the first error text is surfaced, with a generic fallback when there are no
                // error results.
                string errorText = "Incorrect properties";
                if (result.ErrorResults != null && result.ErrorResults.Length != 0)
                    errorText = result.ErrorResults[0].ErrorText;
                throw new PropertyInvalidException(errorText, "item");
            }

            try
            {
                // Repeats the name check so a duplicate raises PropertyInvalidException instead of
                // an ArgumentException.
                ThrowIfDuplicateName(requestContext, name, Guid.Empty);
            }
            catch (ArgumentException ex)
            {
                throw new PropertyInvalidException(ex.Message);
            }

            try
            {
                // The new item gets a fresh object id and GenericKind, so GetItems and the
                // duplicate check will see it.
                Item genericItem = new Item(new FQID(new ServerId("XPCO", "localhost", 80, ManagementServerId(requestContext)), Guid.Empty, Guid.NewGuid(), FolderType.No, GenericKind), name);
                genericItem.Enabled = enabled;
                genericItem.Properties[DataSourceKey] = dataSourceId.ToString();
                genericItem.Properties[ExpressionKey] = expression;
                genericItem.Properties[ExpressionTypeKey] = expressionType.ToString(CultureInfo.InvariantCulture);
                genericItem.Properties[RegularExpressionKey] = regularExpression;
                genericItem.Properties[PriorityKey] = priority.ToString(CultureInfo.InvariantCulture);

                // The shadow is created first so its id can be stored in the item before the
                // single save.
                Guid shadowId = CreateShadow(requestContext, name);
                genericItem.Properties[ShadowIdKey] = shadowId.ToString();
                DRARIVELItem.SaveItem(requestContext, genericItem);

                ConfigurationItem resultItem = ConvertToGenericEventConfigurationItem(requestContext, path, genericItem);
                return MethodTypesHelper.CreateInvokeResult(resultItem, resultItem.Path, "Result", "Success", true, Array.Empty<Property>());
            }
            catch (Exception ex)
            {
                // Any failure while building or saving the item is reported as
                // PropertyInvalidException carrying the original message.
                throw new PropertyInvalidException(ex.Message);
            }
        }

        private ConfigurationItem RemoveGenericEvent(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            // The event to delete is the one selected in the InvokeInfo form, not the path being
            // invoked on.
            ConfigurationItemPath selectionPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                Guid id = new Guid(selectionPath.Id);
                Item genericItem = DRARIVELItem.GetItem(requestContext, id);
                if (genericItem == null)
                    throw new ConfigurationFaultException.PathNotFoundException(selectionPath.Text);

                // The shadow is removed before the item, and only when the item has a shadow id
                // stored.
                if (genericItem.Properties.ContainsKey(ShadowIdKey))
                    DeleteShadow(requestContext, genericItem.Properties[ShadowIdKey]);

                DRARIVELItem.Delete(requestContext, genericItem);
            }
            catch (RemoveNonExistingDRARIVELItemException)
            {
                // A concurrent or repeated delete surfaces as path-not-found for the selected
                // path.
                throw new ConfigurationFaultException.PathNotFoundException(selectionPath.Text);
            }
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// A shadow that is already gone is ignored, so a missing shadow does not block removing
        /// its event.
        /// </summary>
        private static void DeleteShadow(IGeminiRequestContext requestContext, string shadowId)
        {
            try
            {
                UserDefinedEvent.DeleteUserDefinedEvent(requestContext, shadowId);
            }
            catch (UserDefinedEventNotFoundException)
            {
            }
        }

        private static void UpdateShadow(IGeminiRequestContext requestContext, Guid shadowId, string name)
        {
            UserDefinedEvent shadow = UserDefinedEvent.QueryUserDefinedEvent(requestContext, shadowId.ToString());
            if (shadow != null)
            {
                shadow.Name = name;
                UserDefinedEvent.UpdateUserDefinedEvent(requestContext, shadow);
            }
        }

        /// <summary>
        /// Creates a "Generic" subtype UserDefinedEvent with the event's name and returns its new
        /// id for storage under ShadowIdKey.
        /// </summary>
        private static Guid CreateShadow(IGeminiRequestContext requestContext, string name)
        {
            Guid shadowId = Guid.NewGuid();
            UserDefinedEvent shadow = new UserDefinedEvent { Name = name, Id = shadowId.ToString(), Subtype = "Generic" };
            UserDefinedEvent.CreateUserDefinedEvent(requestContext, shadow);
            return shadowId;
        }

        /// <summary>
        /// Folder paths must sit under System; item paths must carry a GUID id, which lets later
        /// code call new Guid(path.Id) without a format error.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            else if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Checks the name's form, then rejects it if any other stored event has exactly the same
        /// name (ordinal, case-sensitive). Example: renaming A to "Door" fails if B is named
        /// "Door", but saving A with its own name passes because A's id is skipped.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, Guid objectId)
        {
            Validation.CheckName(name, "Name", false);
            foreach (Item genericItem in DRARIVELItem.GetItems(requestContext, GenericKind))
            {
                if (genericItem.FQID.ObjectId != objectId && genericItem.Name == name)
                    throw new ArgumentException("Duplicate name");
            }
        }

        /// <summary>
        /// Turns the user expression into the stored regular expression. Types 0 and 1 go through
        /// the rule tree, type 1 as a match expression with its finishing step, and type 2 stores
        /// the text unchanged. Example: type 2 with "abc" returns "abc"; type 3 throws.
        /// </summary>
        private static string ConvertToRegularExpression(int expressionType, string expression)
        {
            switch (expressionType)
            {
                case 0:
                case 1:
                    // Any failure, including an empty expression, becomes ArgumentException so
                    // ValidateItemInternal can report it as a validation error.
                    try
                    {
                        if (string.IsNullOrEmpty(expression))
                            throw new ArgumentNullException("expression");

                        bool match = expressionType == 1;
                        string result = GenericEventRules.BuildGenericEventRuleTree(expression).GetExpression(match);
                        if (match)
                            result = GenericEventRules.FinishMatchExpression(result);
                        return result;
                    }
                    catch (Exception)
                    {
                        throw new ArgumentException("Invalid expression", "expression");
                    }
                case 2:
                    return expression;
                default:
                    throw new ArgumentException("ExpressionType must be between 0..2", "expressionType");
            }
        }

        /// <summary>
        /// Builds the API view of a stored item: path from its object id, the property list from
        /// its Properties dictionary with defaults for missing keys, and a last-modified value.
        /// </summary>
        private static ConfigurationItem ConvertToGenericEventConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, Item genericItem)
        {
            ConfigurationItem configurationItem = new ConfigurationItem
            {
                ItemType = "GenericEvent",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = genericItem.Name,
                ParentPath = parentPath.Text
            };
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, genericItem.FQID.ObjectId.ToString()).Text;
            configurationItem.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(genericItem.Enabled, true);

            List<Property> properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(genericItem.FQID.ObjectId.ToString()));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(genericItem.Name, true));
            // Storage holds the bare data source GUID; it is wrapped back into a
            // GenericEventDataSource path, the inverse of the parsing in ValidateItemInternal.
            string dataSourcePath = ConfigurationItemPath.CreateItemPath("GenericEventDataSource", GetValue(genericItem.Properties, DataSourceKey, "")).Text;
            properties.Add(GenericEventProperties.DataSourceProperty(dataSourcePath, true, GenericEventDataSource.QueryDataSources(requestContext)));
            properties.Add(GenericEventProperties.ExpressionProperty(GetValue(genericItem.Properties, ExpressionKey, ""), true));
            properties.Add(GenericEventProperties.ExpressionTypeProperty(GetValue(genericItem.Properties, ExpressionTypeKey, "0"), true));
            properties.Add(GenericEventProperties.PriorityProperty(GetValue(genericItem.Properties, PriorityKey, "1"), true));
            properties.Add(GenericEventProperties.ShadowIdProperty(GetValue(genericItem.Properties, ShadowIdKey, "")));

            string lastModifiedText = "";
            DateTime lastModified = DateTime.UtcNow;
            // With no LastModified key the current UTC time is reported; a value that cannot be
            // parsed only writes a trace line.
            if (genericItem.Properties.TryGetValue("LastModified", out lastModifiedText) &&
                !DateTime.TryParse(lastModifiedText, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out lastModified))
            {
                Trace.WriteLine("GenericEventConfigurationApi: Unable to parse LastModified:" + lastModifiedText);
            }
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(lastModified));

            configurationItem.Properties = properties.ToArray();
            List<string> methodIds = new List<string>();
            // Returned items advertise no methods.
            configurationItem.MethodIds = methodIds.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// Dictionary lookup with a fallback for missing keys.
        /// </summary>
        private static string GetValue(Dictionary<string, string> properties, string key, string defaultValue)
        {
            if (properties.ContainsKey(key))
                return properties[key];
            return defaultValue;
        }

        /// <summary>
        /// Returns the first property with the key, or the default when there is none.
        /// </summary>
        private static string GetStringValue(Property[] properties, string key, string defaultValue)
        {
            Property property = properties.FirstOrDefault(p => p.Key == key);
            if (property != null)
                return property.Value;
            return defaultValue;
        }

        /// <summary>
        /// Parses an integer property and enforces the limits it carries. Example: ValueType "Int"
        /// with MinValue 1 and MaxValue 10 and value "12" throws "Value too big".
        /// </summary>
        private static int GetIntValue(Property[] properties, string key, int defaultValue)
        {
            Property property = properties.FirstOrDefault(p => p.Key == key);
            int value = defaultValue;
            // Limits are checked only when the value parsed and the property carries
            // ValueTypeInfos; a property without them is accepted without any range check.
            if (property != null && int.TryParse(property.Value, out value) && property.ValueTypeInfos != null)
            {
                if (property.ValueType == "Int")
                {
                    foreach (ValueTypeInfo info in property.ValueTypeInfos)
                    {
                        int limit = int.Parse(info.Value, CultureInfo.InvariantCulture);
                        if (info.Name == "MinValue" && value < limit)
                            throw new ArgumentException("Value too small in " + key);
                        if (info.Name == "MaxValue" && value > limit)
                            throw new ArgumentException("Value too big in " + key);
                    }
                }
                // For enums the raw text must equal one of the listed values exactly, compared as
                // strings.
                if (property.ValueType == "Enum")
                {
                    bool found = false;
                    foreach (ValueTypeInfo info in property.ValueTypeInfos)
                    {
                        if (info.Value == property.Value)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        throw new ArgumentException("Value not in valid list " + key);
                }
            }
            return value;
        }
    }
}
