/*
 * Turns a ConfigurationItem and its loaded subtree into the REST JSON shapes: item bodies, invoke
 * results, task lists, resource lists and property definitions. Item bodies come out two ways with
 * the same field order. Serialize builds strings through CorpJsonBuilder and JsonBuilder, and
 * WriteTo streams through a Newtonsoft JsonWriter; the order is display name, enabled, FQID
 * object, properties, child items, then relations. Children are handled by new serializer
 * instances, so nested output recurses. Folder children are flattened into their parent, and
 * ItemCategory, filters and HasMultipleChildItems choose between an inline object and an array for
 * each child. The "Id" property value is normalized in place and threaded through the property
 * loop, so properties must be written before relations, which may need it for the System self
 * link.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{

    /// <summary>
    /// Wraps one ConfigurationItem and holds no other per-call state. Every output method reads
    /// Item, and the request parameters are passed into each call.
    /// </summary>
    internal class ConfigurationItemSerializer : IConfigurationItemSerializer
    {
        #region Constructors

        /// <summary>
        /// The item is stored as given. Item is read but never replaced, although some methods
        /// change values on it or on its children, such as the Id property value and the category
        /// of Task children.
        /// </summary>
        public ConfigurationItemSerializer(ConfigurationItem item)
        {
            Item = item;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to the static shared instance, so every serializer uses the same converter
        /// unless this one is replaced. Child serializers created inside this class are built with
        /// the constructor and so always start with the shared defaults, not with this instance's
        /// replacement.
        /// </summary>
        internal INameConvert NameConvert { get; set; } = SharedNameConvert;
        /// <summary>
        /// Defaults to the shared static ConfigurationApiManager, in the same way as NameConvert.
        /// </summary>
        internal IConfigurationApiManager ConfigurationApiManager { get; set; } = SharedConfigurationApiManager;

        public ConfigurationItem Item { get; }

        /// <summary>
        /// The id is taken from the item path on every read, so it follows Item.Path rather than
        /// any "Id" property value.
        /// </summary>
        public string Id
        {
            get
            {
                return ConfigurationApi.ConfigurationItemPath.ExtractIdFromPath(Item.Path);
            }
        }

        /// <summary>
        /// "System" is reported as an empty type, and every other type is returned unchanged.
        /// </summary>
        public string ItemType
        {
            get
            {
                if (Item.ItemType == "System")
                    return "";
                return Item.ItemType;
            }
        }

        /// <summary>
        /// Parses Item.Path again on each access, so repeated reads give separate path objects.
        /// </summary>
        internal ConfigurationItemPath Path
        {
            get
            {
                return ConfigurationApi.ConfigurationItemPath.CreatePath(Item.Path);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the JSON for one item as a string. Invoke items leave early for the invoke-result
        /// format. Other items emit fields in the same order as WriteTo, and every field passes
        /// through FilterHandler.IncludeField for the item's resource plural.
        /// </summary>
        public string Serialize(IRestApiRequestParameters restApiRequestParameters)
        {
            // Invoke items return errors only when the type is "InvokeInfo", never include
            // progress-only keys, and use no method id.
            if (Item.ItemType == "InvokeResult" || Item.ItemType == "InvokeInfo")
            {
                return SerializeInvokeResultWithFilter(restApiRequestParameters, null, Item.ItemType == "InvokeInfo", false, out _);
            }

            // The display-name key depends on the item type, so different types can name this
            // field differently.
            var jb = new CorpJsonBuilder();
            var displayNameKey = NameConvert.GetDisplayNameKey(Item.ItemType);
            var resourceName = NameConvert.ItemTypeToResourcePlural(Item.ItemType);

            // The display name is escaped here before it is appended as a key string.
            if (restApiRequestParameters.FilterHandler.IncludeField(resourceName, "displayName"))
            {
                jb.AppendKeyString(displayNameKey, CorpJsonBuilder.FastJsonEscape(Item.DisplayName));
            }
            // Enabled is written as a bare JSON literal, "true" or "false", by lowercasing the
            // .NET bool text.
            if (Item.EnableProperty != null && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "enabled"))
            {
                jb.AppendElement("enabled", Item.EnableProperty.Enabled.ToString().ToLowerInvariant());
            }

            string id = "";

            // The id stays "" unless a property keyed "Id" is serialized. It is then used for the
            // System self link in relations.
            if (Item.Properties != null)
            {
                // Only "DRARIVELItem" gathers its FQID-prefixed properties into one nested "FQID"
                // object. Every other type drops them in the loop below.
                if (Item.ItemType == "DRARIVELItem" && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "FQID"))
                {
                    var fqidJson = new JsonBuilder(false);
                    foreach (var property in Item.Properties)
                    {
                        // Substring(5) drops the four-letter prefix plus one more character. For
                        // example, a key "FQID_ServerId" becomes "ServerId" before field
                        // conversion.
                        if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                            fqidJson.AppendKeyString(NameConvert.PropertyKeyToField("DRARIVELItem", property.Key.Substring(5), false), property.Value);
                    }
                    jb.AppendElement("FQID", fqidJson.ToJson());
                }
                // FQID properties were handled above or are meant to be dropped. Every remaining
                // property is converted to its field name first, so the filter checks the field
                // name a client would see.
                foreach (var property in Item.Properties)
                {
                    if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        continue;

                    var propertyName = NameConvert.PropertyKeyToField(Item.ItemType, property.Key, false);

                    if (restApiRequestParameters.FilterHandler.IncludeField(resourceName, propertyName))
                    {
                        // The id is fed back in each time, so it keeps the last "Id" value met, or
                        // "" if there was none.
                        id = SerializePropertyDirect(jb, id, property, propertyName);
                    }
                }
            }


            // Children are emitted only when the item says they were loaded. An item with
            // ChildrenFilled false emits no child fields even if Children holds entries.
            if (Item.ChildrenFilled && Item.Children != null)
            {
                var childItemArrays = new Dictionary<string, List<string>>();
                foreach (var child in Item.Children)
                {
                    // A child whose type ends in "Folder" is not written itself; its grandchildren
                    // are flattened into this object. "InfoItemFolder" is excluded from this and
                    // goes to SerializeChildItem as a named object.
                    if (child.ItemType.EndsWith("Folder", StringComparison.Ordinal) && !child.ItemType.Equals("InfoItemFolder", StringComparison.Ordinal))
                    {
                        // An unloaded folder adds nothing, not even an empty array.
                        if (child.Children != null && child.ChildrenFilled)
                        {
                            var grandchildItemArrays = new Dictionary<string, List<string>>();
                            foreach (var grandchild in child.Children)
                            {
                                SerializeChildItem(jb, grandchildItemArrays, grandchild, restApiRequestParameters);
                            }

                            // Each grandchild group becomes one array property. The dictionary key
                            // is the name SerializeChildItem chose, and it is passed through
                            // ChildItemTypeToFieldName here.
                            foreach (var childItemArray in grandchildItemArrays)
                            {
                                var cjb = new JsonBuilder(true);
                                foreach (var item in childItemArray.Value)
                                {
                                    cjb.AppendElement(item);
                                }
                                jb.AppendElement(NameConvert.ChildItemTypeToFieldName(childItemArray.Key), cjb.ToJson());
                            }
                        }
                    }
                    else
                    {
                        // This changes the child item itself, so a Task is treated as an inline
                        // child item in this call and in any later use of the same object.
                        if (child.ItemType == "Task")
                            child.ItemCategory = ItemCategories.ChildItem;

                        SerializeChildItem(jb, childItemArrays, child, restApiRequestParameters);
                    }
                }
                // Grouped children are appended only after all inline children, so arrays always
                // follow the single-object child fields in the output.
                foreach (var childItemArray in childItemArrays)
                {
                    var cjb = new JsonBuilder(true);
                    foreach (var item in childItemArray.Value)
                    {
                        cjb.AppendElement(item);
                    }
                    jb.AppendElement(NameConvert.PropertyKeyToField("", childItemArray.Key, false), cjb.ToJson());
                }
            }

            // Relations are skipped for child items and invoke items, and are subject to the
            // "relations" field filter.
            if (Item.ItemCategory != ItemCategories.ChildItem && Item.ItemType != "InvokeInfo" && Item.ItemType != "InvokeResult"
                && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "relations"))
            {
                var itemPath = string.IsNullOrEmpty(Item.Path) ? null : ConfigurationItemPath.CreatePath(Item.Path);
                var itemParentPath = string.IsNullOrEmpty(Item.ParentPath) ? null : ConfigurationItemPath.CreatePath(Item.ParentPath);
                var linkList = new LinkList();

                // Recording servers always link to the System resource under the cached site id,
                // whatever their parent path says.
                if (Item.ItemType == "RecordingServer" || Item.ItemType == "RecordingServerFailover")
                {
                    linkList.Links.Add(new LinkValue("parent", "System", RestApiCache.SiteId.ToString()));
                }
                else
                {
                    // A parent link needs a parent path with an id that differs from the item's
                    // own path. This keeps an item from naming itself as its parent.
                    if (itemParentPath != null && !string.IsNullOrEmpty(itemParentPath.Id) && !Item.Path.Equals(Item.ParentPath))
                    {
                        // A folder parent is not a resource, so the link points at the folder's
                        // owner type with the folder path's id.
                        if (itemParentPath.IsFolder)
                        {
                            linkList.Links.Add(new LinkValue("parent", itemParentPath.ParentItemType, itemParentPath.Id));
                        }
                        else
                        {
                            linkList.Links.Add(new LinkValue("parent", itemParentPath.ItemType, itemParentPath.Id));
                        }
                    }
                }

                // The self link uses the path id when present. Only a System path without an id
                // falls back to the id collected from the "Id" property.
                if (itemPath != null)
                {
                    if (!string.IsNullOrEmpty(itemPath.Id))
                    {
                        linkList.Links.Add(new LinkValue("self", itemPath.ItemType, itemPath.Id));
                    }
                    else if (itemPath.ItemType == "System")
                    {
                        linkList.Links.Add(new LinkValue("self", "System", id));
                    }
                }

                // The relations element is omitted entirely when no link was produced.
                if (linkList.Links.Count() != 0)
                    jb.AppendElement("relations", linkList.Serialize());
            }

            return jb.ToJson();
        }

        /// <summary>
        /// Places one child into the parent JSON. It either appends it at once as a named object or
        /// adds its serialized text to a group in childItemArrays, and the caller later writes each
        /// group as an array.
        /// </summary>
        private void SerializeChildItem(JsonBuilder jb, Dictionary<string, List<string>> childItemArrays, ConfigurationItem child, IRestApiRequestParameters restApiRequestParameters)
        {
            // Info children skip the filter checks below, so they appear whatever FilterHandler
            // allows.
            if (child.ItemType == "InfoItem" || child.ItemType == "InfoItemFolder")
            {
                var childSerializer = new ConfigurationItemSerializer(child);
                if (child.ItemType == "InfoItemFolder")
                {
                    // The folder's display name becomes the property key. For example, "Storage
                    // Details" becomes "storageDetails" before field conversion, and an empty name
                    // uses "infoItemFolder".
                    var infoItemFolderKey = string.IsNullOrEmpty(child.DisplayName) ? "infoItemFolder" : CamelCasify(child.DisplayName);
                    jb.AppendElement(NameConvert.PropertyKeyToField("", infoItemFolderKey, false), childSerializer.Serialize(restApiRequestParameters));
                }
                else
                {
                    // All InfoItem children of one parent share a single group named "array".
                    var infoItemArrayKey = "array";
                    if (!childItemArrays.ContainsKey(infoItemArrayKey))
                        childItemArrays.Add(infoItemArrayKey, new List<string>());
                    childItemArrays[infoItemArrayKey].Add(childSerializer.Serialize(restApiRequestParameters));
                }
            }
            else
            {
                // Child-item categories use the child field name, and other children use their
                // resource plural. This name is also the group key for arrays.
                var fieldName = child.ItemCategory == ItemCategories.ChildItem ? NameConvert.ChildItemTypeToFieldName(child.ItemType) : NameConvert.ItemTypeToResourcePlural(child.ItemType);
                // A plain child resource is written only when FilterHandler.Any() holds.
                // ChildItem-category and Task children pass this gate in all cases.
                if (restApiRequestParameters.FilterHandler.Any() || child.ItemCategory == ItemCategories.ChildItem || child.ItemType == "Task")
                {
                    var childSerializer = new ConfigurationItemSerializer(child);
                    var resourceName = NameConvert.ItemTypeToResourcePlural(child.ItemType);
                    // Once past the gate, a child is written when no filter applies (None) or when
                    // its resource plural is included.
                    if (restApiRequestParameters.FilterHandler.None() || restApiRequestParameters.FilterHandler.IncludeResourceName(resourceName))
                    {
                        // A child item whose type allows only one instance is written inline as an
                        // object. Anything else is grouped, so that several siblings of one type
                        // become one array.
                        if (child.ItemCategory == ItemCategories.ChildItem && !NameConvert.HasMultipleChildItems(child.ItemType))
                        {
                            jb.AppendElement(NameConvert.PropertyKeyToField("", fieldName, false), childSerializer.Serialize(restApiRequestParameters));
                        }
                        else
                        {
                            if (!childItemArrays.ContainsKey(fieldName))
                                childItemArrays.Add(fieldName, new List<string>());
                            childItemArrays[fieldName].Add(childSerializer.Serialize(restApiRequestParameters));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lower-cases the first letter of the first word, upper-cases the first letter of each
        /// later word, and joins the words without spaces. For example, "Storage  Details" becomes
        /// "storageDetails", "Info" becomes "info", and null or "" gives "".
        /// </summary>
        private static string CamelCasify(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            // RemoveEmptyEntries drops empty pieces from repeated spaces, so w[0] below always has
            // a character to read.
            var parts = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var words = parts.Select((w, i) => (i == 0 ? w[0].ToString().ToLower(CultureInfo.InvariantCulture) : w[0].ToString().ToUpper(CultureInfo.InvariantCulture)) + w.Substring(1)).ToArray();
            return string.Join("", words);
        }
        /// <summary>
        /// The invoke-result version of child placement. It uses the raw ItemType as the field and
        /// group key and applies no category or filter checks.
        /// </summary>
        private void SerializeInvokeResultChild(JsonBuilder jb, Dictionary<string, List<string>> childItemArrays, ConfigurationItem child, IRestApiRequestParameters iRestApiRequestParameters)
        {
            // Unlike SerializeChildItem, the name is not passed through ChildItemTypeToFieldName,
            // only through PropertyKeyToField when appended.
            var fieldName = child.ItemType;
            var childSerializer = new ConfigurationItemSerializer(child);
            if (!NameConvert.HasMultipleChildItems(child.ItemType))
            {
                jb.AppendElement(NameConvert.PropertyKeyToField("", fieldName, false), childSerializer.Serialize(iRestApiRequestParameters));
            }
            else
            {
                if (!childItemArrays.ContainsKey(fieldName))
                    childItemArrays.Add(fieldName, new List<string>());
                childItemArrays[fieldName].Add(childSerializer.Serialize(iRestApiRequestParameters));
            }
        }

        private string SerializeProperty(CorpJsonBuilder jb, string id, Property property)
        {
            return SerializeProperty(Item.ItemType, jb, id, property);
        }

        /// <summary>
        /// Takes the field name already computed for filtering, so simple values skip a second name
        /// conversion. Typed values go through the static SerializeProperty, which builds the key
        /// from the item type itself.
        /// </summary>
        private string SerializePropertyDirect(CorpJsonBuilder jb, string id, Property property, string preComputedFieldName)
        {
            // These value types need typed or structured output, so they get no direct append.
            if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider"
                || property.ValueType == "Double"
                || property.ValueType == "Tick"
                || property.ValueType == "Path"
                || property.ValueType == "PathList"
                || property.ValueType == "Array"
                || property.ValueType == "Dictionary")
            {
                return SerializeProperty(Item.ItemType, jb, id, property);
            }

            // An "Id" value is normalized with IdToLower and written back into the property, so
            // the output and any later reader of this item see the normalized form.
            if (property.Key == "Id")
            {
                id = CorpJsonBuilder.IdToLower(property.Value);
                property.Value = id;
            }

            jb.AppendPropertyDirect(preComputedFieldName, property);

            return id;
        }

        /// <summary>
        /// Static and internal so it can run without a serializer instance. It picks a
        /// CorpJsonBuilder append by value type and returns the id, which is updated when the
        /// property key is "Id".
        /// </summary>
        internal static string SerializeProperty(string itemType, CorpJsonBuilder jb, string id, Property property)
        {
            // The id normalization runs before the type switch, so the normalized value is what
            // gets appended.
            if (property.Key == "Id")
            {
                id = CorpJsonBuilder.IdToLower(property.Value);
                property.Value = id;
            }
            if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider")
            {
                jb.AppendPropertyInt(itemType, property.Key, property.Value);
            }
            else if (property.ValueType == "Double")
            {
                jb.AppendPropertyDouble(itemType, property.Key, property.Value);
            }
            else if (property.ValueType == "Tick")
            {
                jb.AppendPropertyTick(itemType, property.Key, property.Value);
            }
            else if (property.ValueType == "Path")
            {
                jb.AppendPropertyPath(property);
            }
            else if (property.ValueType == "PathList")
            {
                jb.AppendPropertyPathList(itemType, property);
            }
            else if (property.ValueType == "Array")
            {
                jb.AppendPropertyArray(itemType, property);
            }
            else if (property.ValueType == "Dictionary")
            {
                jb.AppendPropertyDictionary(itemType, property);
            }
            else
            {
                jb.AppendProperty(itemType, property, null);
            }

            return id;
        }

        /// <summary>
        /// Writes every non-FQID property of the item as a flat object, with no filters, children
        /// or relations.
        /// </summary>
        public string SerializeParameters()
        {
            var jb = new CorpJsonBuilder();
            string methodId = null;
            // A method id is passed to AppendProperty only for InvokeInfo items that list methods,
            // and only the first method is used.
            if (Item.MethodIds != null && Item.MethodIds.Length != 0 && Item.ItemType == "InvokeInfo")
            {
                methodId = Item.MethodIds[0];
            }
            if (Item.Properties != null)
            {
                foreach (var property in Item.Properties)
                {
                    if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        continue;
                    // This switch has no Double branch, so Double values fall through to
                    // AppendProperty along with strings and enums.
                    if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider")
                    {
                        jb.AppendPropertyInt(Item.ItemType, property.Key, property.Value);
                    }
                    else if (property.ValueType == "Tick")
                    {
                        jb.AppendPropertyTick(Item.ItemType, property.Key, property.Value);
                    }
                    else if (property.ValueType == "Path")
                    {
                        jb.AppendPropertyPath(property);
                    }
                    else if (property.ValueType == "PathList")
                    {
                        jb.AppendPropertyPathList(Item.ItemType, property);
                    }
                    else if (property.ValueType == "Array")
                    {
                        jb.AppendPropertyArray(Item.ItemType, property);
                    }
                    else if (property.ValueType == "Dictionary")
                    {
                        jb.AppendPropertyDictionary(Item.ItemType, property);
                    }
                    else
                    {
                        jb.AppendProperty(Item.ItemType, property, methodId);
                    }
                }
            }
            return jb.ToJson();
        }

        /// <summary>
        /// Keys still emitted when the request asks for no data and progress is not requested:
        /// Progress, Path, State and PathList.
        /// </summary>
        private static readonly List<string> _statusKeys = new List<string> { "Progress", "Path", "State", "PathList" };

        /// <summary>
        /// Serializes an invoke item, filtering error and progress-related keys, and reports
        /// through badRequest whether any ErrorCode or ErrorText property exists.
        /// </summary>
        public string SerializeInvokeResultWithFilter(IRestApiRequestParameters restApiRequestParameters, string methodId, bool includeError, bool includeProgress, out bool badRequest)
        {
            var jb = new CorpJsonBuilder();

            // Enabled is emitted only when the item also carries an "Enabled" property.
            if (Item.EnableProperty != null)
            {
                if (Item.Properties.Any(p => p.Key == "Enabled"))
                {
                    jb.AppendElement("enabled", Item.EnableProperty.Enabled.ToString().ToLowerInvariant());
                }
            }
            badRequest = false;
            if (Item.Properties != null)
            {
                foreach (var property in Item.Properties)
                {
                    // badRequest is set before the includeError check, so an error property sets
                    // it even when the error fields are left out of the JSON.
                    if (property.Key == "ErrorCode" || property.Key == "ErrorText")
                    {
                        badRequest = true;
                    }

                    if (!includeError && (property.Key == "ErrorCode" || property.Key == "ErrorText"))
                        continue;
                    // Without includeProgress, "ItemSelection" is always dropped. When NoData is
                    // also set, every key outside _statusKeys is dropped; for example, "State"
                    // stays and "Name" goes.
                    if (!includeProgress && (property.Key == "ItemSelection" || (restApiRequestParameters.NoData && !_statusKeys.Contains(property.Key))))
                        continue;
                    if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        continue;

                    if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider")
                    {
                        jb.AppendPropertyInt(Item.ItemType, property.Key, property.Value);
                    }
                    else if (property.ValueType == "Double")
                    {
                        jb.AppendPropertyDouble(Item.ItemType, property.Key, property.Value);
                    }
                    else if (property.ValueType == "Tick")
                    {
                        jb.AppendPropertyTick(Item.ItemType, property.Key, property.Value);
                    }
                    else if (property.ValueType == "Path" || property.Key == "Path")
                    {
                        // Reached for any value type when the key is "Path", so a path-like result
                        // is shaped as a path even if typed as a string.
                        jb.AppendPropertyPath(property);
                    }
                    else if (property.ValueType == "PathList")
                    {
                        jb.AppendPropertyPathList(Item.ItemType, property);
                    }
                    else if (property.ValueType == "Array")
                    {
                        jb.AppendPropertyArray(Item.ItemType, property);
                    }
                    else if (property.ValueType == "Dictionary")
                    {
                        jb.AppendPropertyDictionary(Item.ItemType, property);
                    }
                    else
                    {
                        jb.AppendProperty(Item.ItemType, property, methodId);
                    }
                }
            }

            // Unlike Serialize, this branch also needs a non-empty Children array. Invoke children
            // are not flattened out of folders.
            if (Item.ChildrenFilled && Item.Children != null && Item.Children.Length != 0)
            {
                var childItemArrays = new Dictionary<string, List<string>>();
                foreach (var child in Item.Children)
                {
                    SerializeInvokeResultChild(jb, childItemArrays, child, restApiRequestParameters);
                }

                // Groups are written after all inline children, as in Serialize.
                foreach (var childItemArray in childItemArrays)
                {
                    var cjb = new JsonBuilder(true);
                    foreach (var item in childItemArray.Value)
                    {
                        cjb.AppendElement(item);
                    }
                    jb.AppendElement(NameConvert.PropertyKeyToField("", childItemArray.Key, false), cjb.ToJson());
                }
            }
            return jb.ToJson();
        }

        /// <summary>
        /// Writes an error into the given builder when the item has ErrorCode or ErrorText and
        /// returns true. If either key repeats, the last value wins, and a missing one is passed as
        /// null.
        /// </summary>
        public bool SerializeInvokeResultErrors(JsonBuilder jsonBuilder)
        {
            string errorCode = null;
            string errorText = null;

            if (Item.Properties != null)
            {
                foreach (var property in Item.Properties)
                {
                    if (property.Key == "ErrorCode")
                    {
                        errorCode = property.Value;
                    }
                    else if (property.Key == "ErrorText")
                    {
                        errorText = property.Value;
                    }
                }
            }

            if (errorCode != null || errorText != null)
            {
                JsonUtilities.ConvertError(errorCode, errorText, jsonBuilder);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the tasks that can be run on the item as an array of id and display-name objects.
        /// Method ids come first, then item-type-specific extra tasks.
        /// </summary>
        public string TaskListInJson()
        {
            var jb = new JsonBuilder(true);
            if (Item.MethodIds != null && Item.MethodIds.Length != 0)
            {
                foreach (var methodId in Item.MethodIds)
                {
                    // Internal methods are left out of the public task list.
                    if (SpecialCases.IsMethodInternal(methodId))
                        continue;
                    var task = NameConvert.MethodIdToTask(methodId);
                    // The display name comes from cached method info. When none is cached, the
                    // task name is reused, so displayName is never null here.
                    var displayName = RestApiCache.GetMethodInfo(methodId)?.DisplayName;
                    if (displayName == null)
                        displayName = task;

                    var jbtask = new JsonBuilder(false);
                    jbtask.AppendKeyString("id", task);
                    jbtask.AppendKeyString("displayName", displayName);
                    jb.AppendElement(jbtask.ToJson());
                }
            }

            // Extra tasks for the item type are added after the method-derived tasks. A definition
            // with no AppliesToItem predicate applies to every item of that type.
            if (Item.ItemType != null)
            {
                if (Utils.ApiGatewayDefinedTasks.AdditionalTasksForItemTypes.TryGetValue(Item.ItemType, out var actionDefinitions))
                {
                    foreach (var action in actionDefinitions)
                    {
                        if (action.AppliesToItem != null && !action.AppliesToItem(Item))
                            continue;
                        var jbtask = new JsonBuilder(false);
                        jbtask.AppendKeyString("id", action.Name);
                        jbtask.AppendKeyString("displayName", action.DisplayName);
                        jb.AppendElement(jbtask.ToJson());
                    }
                }
            }
            return jb.ToJson();
        }

        /// <summary>
        /// Lists the given folders as resource entries, each with a resource type and display name.
        /// </summary>
        public string Resources(IRestApiRequestContext context, ConfigurationItem[] items)
        {
            // When the request does not ask for resources, this returns an empty string rather
            // than an empty JSON array.
            if (!context.RestApiRequestParameters.Resources)
            {
                return "";
            }
            var jb = new JsonBuilder(true);
            for (int idx = 0; idx < items.Length; idx++)
            {
                var folder = items[idx];
                var jbitem = new JsonBuilder(false);
                // Folder item types are mapped through the folder-specific plural conversion, not
                // the one used for items.
                jbitem.AppendKeyString("type", NameConvert.FolderItemTypeToResourcePlural(folder.ItemType));
                jbitem.AppendKeyString("displayName", folder.DisplayName);
                jb.AppendElement(jbitem.ToJson());
            }
            return jb.ToJson();
        }

        /// <summary>
        /// Describes the item's fields rather than their values: settability, translation ids,
        /// options and value type. Child items are described recursively.
        /// </summary>
        public string Definitions(IRestApiRequestContext context, string methodId)
        {
            var jb = new CorpJsonBuilder();

            // Enabled is described only when it has a translation id. It is always marked settable
            // with a "bool" value type.
            if (Item.EnableProperty != null)
            {
                if (!string.IsNullOrEmpty(Item.EnableProperty.TranslationId))
                {
                    var enabledProperty = new CorpJsonBuilder();
                    enabledProperty.AppendPropertyKeyValue(Item.ItemType, "canSet", "true");
                    enabledProperty.AppendPropertyKeyString(Item.ItemType, "translationId", Item.EnableProperty.TranslationId);
                    enabledProperty.AppendKeyString("valueType", "bool");
                    jb.AppendPropertyKeyValue(Item.ItemType, "enabled", enabledProperty.ToJson());
                }
            }

            // Invoke info items have no displayName definition. Every other item gets a read-only
            // one.
            if (Item.ItemType != "InvokeInfo")
            {
                var displayNameProperty = new CorpJsonBuilder();
                displayNameProperty.AppendPropertyKeyValue(Item.ItemType, "canSet", "false");
                displayNameProperty.AppendPropertyKeyString(Item.ItemType, "translationId", "PropertyDisplayName");
                jb.AppendPropertyKeyValue(Item.ItemType, "displayName", displayNameProperty.ToJson());
            }

            if (Item.Properties != null)
            {
                foreach (var property in Item.Properties)
                {
                    if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        continue;
                    // PropertyDefinition supplies canSet, hidden, options and valueType. The
                    // translation keys are added afterwards, so they follow those fields in the
                    // object.
                    var propertyDefinitionJson = PropertyDefinition(context, property);
                    if (!string.IsNullOrEmpty(property.TranslationId))
                    {
                        propertyDefinitionJson.AppendPropertyKeyString(Item.ItemType, "translationId", property.TranslationId);
                    }
                    if (!string.IsNullOrEmpty(property.ToolTipTranslationId))
                    {
                        propertyDefinitionJson.AppendPropertyKeyString(Item.ItemType, "toolTipTranslationId", property.ToolTipTranslationId);
                    }
                    // Uses the overload of PropertyKeyToField that takes a method id, so field
                    // names can depend on the method being described.
                    jb.AppendKeyValue(NameConvert.PropertyKeyToField(Item.ItemType, property.Key, methodId), propertyDefinitionJson.ToJson());
                }
            }

            // Only ChildItem-category children are described. They are grouped by raw item type,
            // and each is described with no method id.
            if (Item.Children != null)
            {
                var childItemArrays = new Dictionary<string, List<string>>();
                foreach (var child in Item.Children)
                {
                    if (child.ItemCategory != ItemCategories.ChildItem)
                        continue;
                    var childSerializer = new ConfigurationItemSerializer(child);
                    if (!childItemArrays.ContainsKey(child.ItemType))
                        childItemArrays.Add(child.ItemType, new List<string>());
                    childItemArrays[child.ItemType].Add(childSerializer.Definitions(context, null));
                }

                // Each group key is mapped to a child field name here, after grouping.
                foreach (var childItemArray in childItemArrays)
                {
                    var fieldName = NameConvert.ChildItemTypeToFieldName(childItemArray.Key);
                    // For single-instance types only the first collected definition is written.
                    // Any extra siblings of that type are not included.
                    if (!NameConvert.HasMultipleChildItems(childItemArray.Key))
                    {
                        jb.AppendKeyValue(NameConvert.PropertyKeyToField("", fieldName, false), childItemArray.Value[0]);
                    }
                    else
                    {
                        var cjb = new JsonBuilder(true);
                        foreach (var item in childItemArray.Value)
                        {
                            cjb.AppendElement(item);
                        }
                        jb.AppendElement(NameConvert.PropertyKeyToField("", fieldName, false), cjb.ToJson());
                    }
                }
            }

            return jb.ToJson();
        }

        /// <summary>
        /// Builds one property's definition. valueType starts as the property's type and can be
        /// overridden by a case below before AddPropertyDefinition writes it last.
        /// </summary>
        private CorpJsonBuilder PropertyDefinition(IRestApiRequestContext context, Property property)
        {
            var propertyJB = new CorpJsonBuilder();
            // canSet is written through the Tick appender with "true" or "false" from the bool.
            propertyJB.AppendPropertyTick(Item.ItemType, "canSet", property.IsSettable.ToString().ToLowerInvariant());
            if (property.UIImportance == UIImportance.Hidden)
            {
                propertyJB.AppendPropertyTick(Item.ItemType, "hidden", "true");
            }

            var valueType = property.ValueType;
            // An enum counts as having translated display values when its first option carries a
            // translation id.
            var hasEnumTranslatedDisplayValues = property.ValueTypeInfos != null && !string.IsNullOrEmpty(property.ValueTypeInfos.FirstOrDefault()?.TranslationId);
            // Options, links and types are described only for settable properties or those
            // translated enums. Read-only properties otherwise get canSet, hidden and valueType
            // only.
            if (property.IsSettable || hasEnumTranslatedDisplayValues)
            {
                if (property.ItemReference)
                {
                    propertyJB.AppendPropertyKeyValue(Item.ItemType, "link", "true");
                }
                // Options are emitted only when ValueTypeInfos is present and either non-empty or
                // the type is Enum, so an Enum with no infos yields an empty options array.
                if (property.ValueTypeInfos != null && (property.ValueTypeInfos.Any() || property.ValueType == "Enum"))
                {
                    switch (property.ValueType)
                    {
                        // Tick, a boolean, has no options to describe.
                        case "Tick":
                            break;
                        case "Double":
                        case "Slider":
                        case "Int":
                            SerializeToCommaSeperatedString(context, property, propertyJB);
                            break;
                        case "Separator":
                            // For simplicity, just check the first item
                            if (property.ValueTypeInfos != null && property.ValueTypeInfos.Length > 0 && property.ValueTypeInfos[0].Name == "PathItemType")
                            {
                                // A separator whose first info is "PathItemType" is reported as a
                                // path list, and its valueType becomes "pathList".
                                valueType = "PathList";
                                SerializePathList(property, propertyJB);
                            }
                            else
                            {
                                var enumJB = SerializeEnum(property);
                                propertyJB.AppendPropertyKeyValue(Item.ItemType, "options", enumJB.ToJson());
                            }

                            break;
                        case "Array":
                            // An array's element type is taken from its "ArrayValueType" info.
                            // Only "String" and "Int" produce a type, and other values are only
                            // traced.
                            valueType = "Array";
                            {
                                var arrayValueType = property.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value ?? "";
                                switch (arrayValueType)
                                {
                                    case "String":
                                        propertyJB.AppendPropertyKeyValue(Item.ItemType, "type", "\"string\"");
                                        break;
                                    case "Int":
                                        propertyJB.AppendPropertyKeyValue(Item.ItemType, "type", "\"int\"");
                                        break;
                                    default:
                                        System.Diagnostics.Trace.WriteLine($"ConfigAPI: Property {property.Key} of type 'Array' have ArrayInfoType: {arrayValueType} - Is not handled");
                                        break;
                                }
                            }

                            break;
                        case "Enum":
                            {
                                var enumJB = SerializeEnum(property);
                                propertyJB.AppendPropertyKeyValue(Item.ItemType, "options", enumJB.ToJson());
                            }
                            break;
                        case "Path":
                            SerializePathList(property, propertyJB);
                            break;
                        case "PathList":
                            SerializePathList(property, propertyJB);
                            break;
                        case "String":
                            System.Diagnostics.Trace.WriteLine($"ConfigAPI: Property of type 'String' should not have any ValueTypeInfo: {property.Key} - May not be handled");
                            SerializeToCommaSeperatedString(context, property, propertyJB);
                            break;
                        default:
                            System.Diagnostics.Trace.WriteLine("Unhandled property valuetypeInfo info: " + property.ValueType);
                            break;
                    }
                }
            }

            // Appended after all options, so valueType is the last key in each definition.
            AddPropertyDefinition(propertyJB, valueType);

            return propertyJB;
        }

        /// <summary>
        /// Maps each ValueTypeInfo to an option object with a value, a display name from the info's
        /// Name, and a translation id when one exists.
        /// </summary>
        private static CorpJsonBuilder SerializeEnum(Property property)
        {
            var optionsJB = new CorpJsonBuilder(true);
            foreach (var valueTypeInfo in property.ValueTypeInfos)
            {
                var optionJB = new CorpJsonBuilder();
                // The option value goes through CheckConvertPath before it is written.
                optionJB.AppendKeyString("value", JsonUtilities.CheckConvertPath(valueTypeInfo.Value));
                optionJB.AppendOptionKeyString("displayName", valueTypeInfo.Name);
                if (!string.IsNullOrEmpty(valueTypeInfo.TranslationId))
                {
                    optionJB.AppendKeyString("translationId", valueTypeInfo.TranslationId);
                }
                optionsJB.AppendElement(optionJB.ToJson());
            }
            return optionsJB;
        }

        /// <summary>
        /// Groups ValueTypeInfos by Name and joins the values of each name with commas. For
        /// example, infos ("Min","0"), ("Max","10"), ("Min","5") give Min "0,5" and Max "10".
        /// </summary>
        private static void SerializeToCommaSeperatedString(IRestApiRequestContext context, Property property, CorpJsonBuilder propertyBuilder)
        {
            // Holds plain joined strings per name, in order of first appearance, despite the
            // variable name.
            Dictionary<string, string> stringBuilders = new Dictionary<string, string>();

            foreach (var valueTypeInfo in property.ValueTypeInfos)
            {
                var value = valueTypeInfo.Value;
                // A value is replaced by its translation only when the request names a language,
                // the info has a translation id and the lookup returns text.
                if (!string.IsNullOrEmpty(context.RestApiRequestParameters.Language) && !string.IsNullOrEmpty(valueTypeInfo.TranslationId))
                {
                    var translatedValue = RestApiCache.GetTranslationString(context, context.RestApiRequestParameters.Language, valueTypeInfo.TranslationId);
                    if (!string.IsNullOrEmpty(translatedValue))
                    {
                        value = translatedValue;
                    }
                }

                // A repeated name appends with a comma. The first occurrence starts the entry with
                // no leading comma.
                if (stringBuilders.ContainsKey(valueTypeInfo.Name))
                {
                    stringBuilders[valueTypeInfo.Name] = stringBuilders[valueTypeInfo.Name] + "," + value;
                }
                else
                {
                    stringBuilders[valueTypeInfo.Name] = value;
                }
            }

            // Each joined entry becomes one option key on the property definition.
            foreach (var kvp in stringBuilders)
            {
                propertyBuilder.AppendOptionKeyString(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Writes the allowed path targets as a "type" field: one resource plural as a string, or
        /// several as a JSON array. "PathAllowAllItemType" also adds "allowAllItems".
        /// </summary>
        private void SerializePathList(Property property, CorpJsonBuilder propertyBuilder)
        {
            if (property.ValueTypeInfos != null)
            {
                string valueString = "";
                string value = "";
                int count = 0;
                foreach (var valueTypeInfo in property.ValueTypeInfos)
                {
                    // This adds the flag and does not stop the loop, so path item types can still
                    // be listed alongside it.
                    if (valueTypeInfo.Name == "PathAllowAllItemType")
                    {
                        propertyBuilder.AppendPropertyKeyValue(Item.ItemType, "allowAllItems", "true");
                    }
                    if (valueTypeInfo.Name == "PathItemType")
                    {
                        // A comma list of item types. Empty pieces such as the one after a
                        // trailing comma are skipped and not counted.
                        foreach (var pathItemType in valueTypeInfo.Value.Split(','))
                        {
                            if (string.IsNullOrEmpty(pathItemType))
                                continue;
                            value = NameConvert.ItemTypeToResourcePlural(pathItemType);
                            // valueString keeps every name with a trailing comma, while value
                            // keeps only the last name, which is used when exactly one was found.
                            valueString += $"\"{value}\",";
                            count++;
                        }
                    }
                }
                // With types "Camera,Hardware" the count is 2 and an array of both resource
                // plurals is written. With zero types the array is empty.
                if (count == 1)
                    propertyBuilder.AppendPropertyKeyString(Item.ItemType, "type", value);
                else
                    propertyBuilder.AppendPropertyKeyValue(Item.ItemType, "type", " [ " + valueString.TrimEnd(',') + " ] ");
            }
        }

        /// <summary>
        /// Writes the REST spelling of the value type as the "valueType" key.
        /// </summary>
        private static void AddPropertyDefinition(JsonBuilder jb, string valueType)
        {
            jb.AppendKeyString("valueType", ConvertValueTypeToRestType(valueType));
        }

        /// <summary>
        /// Maps internal type names to REST names. For example, "Tick" becomes "bool", "DateTime"
        /// becomes "dateTime", "PathList" becomes "pathList", and anything else is lowercased, so
        /// "Int" becomes "int".
        /// </summary>
        private static string ConvertValueTypeToRestType(string valueType)
        {
            switch (valueType)
            {
                case "Tick":
                    return "bool";
                case "DateTime":
                    return "dateTime";
                case "PathList":
                    return "pathList";
                default:
                    return valueType.ToLowerInvariant();
            }
        }

        /// <summary>
        /// The streaming counterpart of Serialize. It writes into an open JsonWriter in the same
        /// field order with real JSON types, and it must leave the writer balanced because children
        /// and arrays call it recursively.
        /// </summary>
        public void WriteTo(JsonWriter writer, IRestApiRequestParameters restApiRequestParameters)
        {
            // Invoke items are written as raw JSON produced by the string builder, using the same
            // arguments as in Serialize.
            if (Item.ItemType == "InvokeResult" || Item.ItemType == "InvokeInfo")
            {
                writer.WriteRawValue(SerializeInvokeResultWithFilter(restApiRequestParameters, null, Item.ItemType == "InvokeInfo", false, out _));
                return;
            }

            // Every path below ends with the WriteEndObject at the end of this method, so the
            // object is always closed.
            writer.WriteStartObject();
            var resourceName = NameConvert.ItemTypeToResourcePlural(Item.ItemType);

            if (restApiRequestParameters.FilterHandler.IncludeField(resourceName, "displayName"))
            {
                var displayNameKey = NameConvert.GetDisplayNameKey(Item.ItemType);
                writer.WritePropertyName(displayNameKey);
                writer.WriteValue(Item.DisplayName);
            }
            if (Item.EnableProperty != null && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "enabled"))
            {
                writer.WritePropertyName("enabled");
                writer.WriteValue(Item.EnableProperty.Enabled);
            }

            // As in Serialize, this id starts empty and is filled only by an "Id" property.
            // WriteRelationsTo needs it afterwards.
            string id = "";
            if (Item.Properties != null)
            {
                // Only "DRARIVELItem" writes a nested FQID object, and FQID properties are skipped
                // by the loop below in every case.
                if (Item.ItemType == "DRARIVELItem" && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "FQID"))
                {
                    writer.WritePropertyName("FQID");
                    writer.WriteStartObject();
                    foreach (var property in Item.Properties)
                    {
                        if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        {
                            // The first five characters are removed, so a key like "FQID_ServerId"
                            // becomes the field for "ServerId".
                            writer.WritePropertyName(NameConvert.PropertyKeyToField("DRARIVELItem", property.Key.Substring(5), false));
                            writer.WriteValue(property.Value);
                        }
                    }

                    writer.WriteEndObject();
                }
                // Field names are computed before filtering, so the filter sees the same name that
                // WritePropertyTo writes for simple values.
                foreach (var property in Item.Properties)
                {
                    if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        continue;
                    var propertyName = NameConvert.PropertyKeyToField(Item.ItemType, property.Key, false);
                    if (restApiRequestParameters.FilterHandler.IncludeField(resourceName, propertyName))
                    {
                        id = WritePropertyTo(writer, id, property, propertyName);
                    }
                }
            }

            // Children are written only for items that report them as loaded.
            if (Item.ChildrenFilled && Item.Children != null)
            {
                WriteChildrenTo(writer, restApiRequestParameters);
            }

            // Same relations rules as Serialize: none for child items or invoke items, and subject
            // to the field filter.
            if (Item.ItemCategory != ItemCategories.ChildItem && Item.ItemType != "InvokeInfo" && Item.ItemType != "InvokeResult"
                && restApiRequestParameters.FilterHandler.IncludeField(resourceName, "relations"))
            {
                WriteRelationsTo(writer, id);
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes one property with a JSON type chosen by its value type and returns the id, which
        /// is updated when the key is "Id".
        /// </summary>
        private string WritePropertyTo(JsonWriter writer, string id, Property property, string fieldName)
        {
            // The normalized id is written back into the property before output, so the property
            // and the returned id agree.
            if (property.Key == "Id")
            {
                id = CorpJsonBuilder.IdToLower(property.Value);
                property.Value = id;
            }

            // Path and PathList properties write their own property names, so they return before
            // the shared WritePropertyName below. A second name would corrupt the writer state.
            if (property.ValueType == "Path")
            {
                WritePropertyPathTo(writer, property);
                return id;
            }

            if (property.ValueType == "PathList")
            {
                WritePropertyPathListTo(writer, property);
                return id;
            }

            // From here on, fieldName is the name the caller filtered on.
            writer.WritePropertyName(fieldName);

            // Integer-like types: empty becomes null, "12" becomes 12, and unparseable text such
            // as "abc" is kept as the string "abc".
            if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider")
            {
                if (string.IsNullOrEmpty(property.Value))
                {
                    writer.WriteNull();
                }
                else if (int.TryParse(property.Value, out var intValue))
                {
                    writer.WriteValue(intValue);
                }
                else
                {
                    writer.WriteValue(property.Value);
                }
            }
            else if (property.ValueType == "Double")
            {
                // Parsing uses the invariant culture, so "1.5" becomes 1.5 whatever the server
                // locale, and "" becomes null.
                if (string.IsNullOrEmpty(property.Value))
                {
                    writer.WriteNull();
                }
                else if (double.TryParse(property.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue))
                {
                    // A parsed NaN is written as null, because JSON has no NaN literal.
                    if (double.IsNaN(doubleValue))
                    {
                        writer.WriteNull();
                    }
                    else
                    {
                        writer.WriteValue(doubleValue);
                    }
                }
                else
                {
                    writer.WriteValue(property.Value);
                }
            }
            else if (property.ValueType == "Tick")
            {
                // bool.TryParse ignores case, so "True" and "true" give true. Any other text,
                // including empty, gives false.
                if (bool.TryParse(property.Value, out var boolValue))
                {
                    writer.WriteValue(boolValue);
                }
                else
                {
                    writer.WriteValue(false);
                }
            }
            else if (property.ValueType == "Array")
            {
                WritePropertyArrayTo(writer, property);
            }
            else if (property.ValueType == "Dictionary")
            {
                WritePropertyDictionaryTo(writer, property);
            }
            else
            {
                // Strings, enums and other types pass through CheckConvertPath before being
                // written as a string value.
                var checkedValue = JsonUtilities.CheckConvertPath(property.Value);
                writer.WriteValue(checkedValue);
            }
            return id;
        }

        /// <summary>
        /// Writes a path property as a type and id object when a target type can be found, or as
        /// the raw string when none can.
        /// </summary>
        private void WritePropertyPathTo(JsonWriter writer, Property property)
        {
            var itemType = "";
            // The empty GUID is the fallback id when the value is blank, a folder, or typed only
            // by ValueTypeInfos.
            var id = Guid.Empty.ToString();
            var path = false;
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                var itemPath = ConfigurationItemPath.CreatePath(property.Value);
                // A non-folder path gives both the type and the id. A folder path is treated like
                // a blank value.
                if (!itemPath.IsFolder)
                {
                    path = true;
                    itemType = itemPath.ItemType;
                    id = itemPath.Id;
                }
            }
            // A "PathItemType" or "PathAllowAllItemType" info overrides the type from the value,
            // and the first matching info wins because of the break.
            if (property.ValueTypeInfos != null)
            {
                foreach (var valueTypeInfo in property.ValueTypeInfos)
                {
                    if (valueTypeInfo.Name == "PathItemType")
                    {
                        itemType = valueTypeInfo.Value;
                        path = true;
                        break;
                    }
                    if (valueTypeInfo.Name == "PathAllowAllItemType")
                    {
                        itemType = "any";
                        path = true;
                        break;
                    }
                }
            }

            // The field name is converted under the path's target type, not under the owning
            // item's type.
            writer.WritePropertyName(NameConvert.PropertyKeyToField(itemType, property.Key, false));

            if (path)
            {
                writer.WriteStartObject();
                // "any" is written as is, and every other type is converted to its resource
                // plural.
                var resourceName = itemType == "any" ? itemType : NameConvert.ItemTypeToResourcePlural(itemType);
                writer.WritePropertyName("type");
                writer.WriteValue(resourceName);
                writer.WritePropertyName("id");
                writer.WriteValue(CorpJsonBuilder.IdToLower(id));
                writer.WriteEndObject();
            }
            else
            {
                writer.WriteValue(property.Value);
            }
        }

        /// <summary>
        /// Writes a path list as an array of type and id objects, one per path in the value.
        /// </summary>
        private void WritePropertyPathListTo(JsonWriter writer, Property property)
        {
            writer.WritePropertyName(NameConvert.PropertyKeyToField(Item.ItemType, property.Key, false));
            writer.WriteStartArray();
            if (!string.IsNullOrWhiteSpace(property.Value))
            {
                // Entries may be separated by commas or semicolons, and empty pieces are skipped.
                // A blank value gives an empty array.
                foreach (var itemPathString in property.Value.Split(',', ';'))
                {
                    if (string.IsNullOrEmpty(itemPathString))
                        continue;
                    var itemPath = ConfigurationItemPath.CreatePath(itemPathString);
                    writer.WriteStartObject();

                    string resourceName;
                    // A type the folder mapping cannot resolve is reported as "Unknown" rather
                    // than failing the whole response.
                    try
                    {
                        resourceName = NameConvert.FolderItemTypeToResourcePlural(itemPath.ItemType);
                    }
                    catch (ResourceNotFoundException)
                    {
                        resourceName = "Unknown";
                    }
                    writer.WritePropertyName("type");
                    writer.WriteValue(resourceName);
                    // The id key is left out for paths that carry no id.
                    if (!string.IsNullOrEmpty(itemPath.Id))
                    {
                        writer.WritePropertyName("id");
                        writer.WriteValue(CorpJsonBuilder.IdToLower(itemPath.Id));
                    }
                    writer.WriteEndObject();
                }
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Writes an array property from ValueArray; a null ValueArray gives JSON null.
        /// </summary>
        private static void WritePropertyArrayTo(JsonWriter writer, Property property)
        {
            if (property.ValueArray == null)
            {
                writer.WriteNull();
                return;
            }
            // The element type comes from the "ArrayValueType" info. Missing info means "" and
            // falls to the default case.
            var arrayValueType = property.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value ?? "";

            writer.WriteStartArray();
            switch (arrayValueType)
            {
                case "String":
                    foreach (var arrayElement in property.ValueArray)
                    {
                        writer.WriteValue(arrayElement);
                    }
                    break;

                // Elements that are not invariant-culture integers are left out, so ["1","x","3"]
                // becomes [1,3].
                case "Int":
                    foreach (var arrayElement in property.ValueArray)
                    {
                        if (int.TryParse(arrayElement, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intValue))
                        {
                            writer.WriteValue(intValue);
                        }
                    }
                    break;

                // Unknown element types are written as strings, the same as the "String" case.
                default:
                    foreach (var arrayElement in property.ValueArray)
                    {
                        writer.WriteValue(arrayElement);
                    }
                    break;
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Writes a dictionary property as an array of key/value objects built from "key;value"
        /// strings in ValueArray.
        /// </summary>
        private static void WritePropertyDictionaryTo(JsonWriter writer, Property property)
        {
            if (property.ValueArray == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteStartArray();
            foreach (var arrayElement in property.ValueArray)
            {
                if (arrayElement == null) continue;
                // Each element must split into exactly two parts. "a;b" becomes
                // {"key":"a","value":"b"}, while "a;b;c" or "ab" is skipped.
                var keyValue = arrayElement.Split(';');

                if (keyValue.Length != 2) continue;
                writer.WriteStartObject();
                writer.WritePropertyName("key");
                writer.WriteValue(keyValue[0]);
                writer.WritePropertyName("value");
                writer.WriteValue(keyValue[1]);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Streams the children of this item using the same rules as the child handling in
        /// Serialize. Folder contents are flattened, single child items are written inline at once,
        /// and grouped children are written as arrays afterwards.
        /// </summary>
        private void WriteChildrenTo(JsonWriter writer, IRestApiRequestParameters restApiRequestParameters)
        {
            var childItemArrays = new Dictionary<string, List<ConfigurationItem>>();
            foreach (var child in Item.Children)
            {
                // Folder children other than "InfoItemFolder" are not written; their loaded
                // grandchildren are placed at this level.
                if (child.ItemType.EndsWith("Folder", StringComparison.Ordinal) && !child.ItemType.Equals("InfoItemFolder", StringComparison.Ordinal))
                {
                    if (child.Children != null && child.ChildrenFilled)
                    {
                        var grandchildItemArrays = new Dictionary<string, List<ConfigurationItem>>();
                        foreach (var grandchild in child.Children)
                        {
                            CollectOrWriteChildItem(writer, grandchildItemArrays, grandchild, restApiRequestParameters);
                        }

                        // Each grandchild group is written as an array named by passing its key
                        // through ChildItemTypeToFieldName. Each element is streamed by a new
                        // serializer.
                        foreach (var childItemArray in grandchildItemArrays)
                        {
                            writer.WritePropertyName(NameConvert.ChildItemTypeToFieldName(childItemArray.Key));
                            writer.WriteStartArray();
                            foreach (var item in childItemArray.Value)
                            {
                                var serializer = new ConfigurationItemSerializer(item);
                                serializer.WriteTo(writer, restApiRequestParameters);
                            }
                            writer.WriteEndArray();
                        }
                    }
                }
                else
                {
                    // This sets the category on the child itself, so Tasks are handled as child
                    // items from here on.
                    if (child.ItemType == "Task")
                        child.ItemCategory = ItemCategories.ChildItem;
                    CollectOrWriteChildItem(writer, childItemArrays, child, restApiRequestParameters);
                }
            }
            // Arrays are written only after every inline child, which matches the order used in
            // Serialize.
            foreach (var childItemArray in childItemArrays)
            {
                writer.WritePropertyName(NameConvert.PropertyKeyToField("", childItemArray.Key, false));
                writer.WriteStartArray();
                foreach (var item in childItemArray.Value)
                {
                    var serializer = new ConfigurationItemSerializer(item);
                    serializer.WriteTo(writer, restApiRequestParameters);
                }
                writer.WriteEndArray();
            }
        }

        /// <summary>
        /// Decides where one child goes. Inline children are written straight to the writer, and
        /// grouped ones are stored as items for the caller to stream later as arrays.
        /// </summary>
        private void CollectOrWriteChildItem(JsonWriter writer, Dictionary<string, List<ConfigurationItem>> childItemArrays, ConfigurationItem child, IRestApiRequestParameters restApiRequestParameters)
        {
            if (child.ItemType == "InfoItem" || child.ItemType == "InfoItemFolder")
            {
                // An info folder becomes a property named from its camel-cased display name, with
                // "infoItemFolder" used when the name is empty.
                if (child.ItemType == "InfoItemFolder")
                {
                    var infoItemFolderKey = string.IsNullOrEmpty(child.DisplayName) ? "infoItemFolder" : CamelCasify(child.DisplayName);
                    writer.WritePropertyName(NameConvert.PropertyKeyToField("", infoItemFolderKey, false));
                    var childSerializer = new ConfigurationItemSerializer(child);
                    childSerializer.WriteTo(writer, restApiRequestParameters);
                }
                else
                {
                    var infoItemArrayKey = "array";
                    // All InfoItem children share the "array" group, and they bypass the filters
                    // below.
                    if (!childItemArrays.TryGetValue(infoItemArrayKey, out var list))
                    {
                        list = new List<ConfigurationItem>();
                        childItemArrays[infoItemArrayKey] = list;
                    }
                    list.Add(child);
                }
            }
            else
            {
                // The group key is the child field name for ChildItem categories and the resource
                // plural for the rest.
                var childTypeName = child.ItemCategory == ItemCategories.ChildItem ? NameConvert.ChildItemTypeToFieldName(child.ItemType) : NameConvert.ItemTypeToResourcePlural(child.ItemType);
                // Ordinary child resources appear only when FilterHandler.Any() holds.
                // ChildItem-category and Task children are considered in every case.
                if (restApiRequestParameters.FilterHandler.Any() || child.ItemCategory == ItemCategories.ChildItem || child.ItemType == "Task")
                {
                    var resourceName = NameConvert.ItemTypeToResourcePlural(child.ItemType);
                    // With no filter every considered child passes. Otherwise its resource plural
                    // must be included.
                    if (restApiRequestParameters.FilterHandler.None() || restApiRequestParameters.FilterHandler.IncludeResourceName(resourceName))
                    {
                        // A single-instance child item is written now as a named object, and
                        // everything else waits in its group.
                        if (child.ItemCategory == ItemCategories.ChildItem && !NameConvert.HasMultipleChildItems(child.ItemType))
                        {
                            writer.WritePropertyName(NameConvert.PropertyKeyToField("", childTypeName, false));
                            var childSerializer = new ConfigurationItemSerializer(child);
                            childSerializer.WriteTo(writer, restApiRequestParameters);
                        }
                        else
                        {
                            // The group list is created on first use, so the order of first
                            // appearance is kept for the arrays.
                            if (!childItemArrays.TryGetValue(childTypeName, out var list))
                            {
                                list = new List<ConfigurationItem>();
                                childItemArrays[childTypeName] = list;
                            }
                            list.Add(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the "relations" object with optional parent and self links. Unlike Serialize, it
        /// converts types to resource plurals and normalizes ids here.
        /// </summary>
        private void WriteRelationsTo(JsonWriter writer, string id)
        {
            var itemPath = string.IsNullOrEmpty(Item.Path) ? null : ConfigurationItemPath.CreatePath(Item.Path);
            var itemParentPath = string.IsNullOrEmpty(Item.ParentPath) ? null : ConfigurationItemPath.CreatePath(Item.ParentPath);
            string parentType = null;
            string parentId = null;
            string selfType = null;
            string selfId = null;

            // Recording servers always point at the System resource with the cached site id.
            if (Item.ItemType == "RecordingServer" || Item.ItemType == "RecordingServerFailover")
            {
                parentType = NameConvert.ItemTypeToResourcePlural("System");
                parentId = CorpJsonBuilder.IdToLower(RestApiCache.SiteId.ToString());
            }
            else if (itemParentPath != null && !string.IsNullOrEmpty(itemParentPath.Id) && !Item.Path.Equals(Item.ParentPath, StringComparison.Ordinal))
            {
                // A folder parent is replaced by the folder's owner type, and the folder path's id
                // is used.
                var itemTypeLinkTo = itemParentPath.IsFolder ? itemParentPath.ParentItemType : itemParentPath.ItemType;
                parentType = NameConvert.ItemTypeToResourcePlural(itemTypeLinkTo);
                parentId = CorpJsonBuilder.IdToLower(itemParentPath.Id);
            }

            // The path id wins. A System path without an id uses the id gathered from the "Id"
            // property, which may still be "".
            if (itemPath != null)
            {
                if (!string.IsNullOrEmpty(itemPath.Id))
                {
                    selfType = NameConvert.ItemTypeToResourcePlural(itemPath.ItemType);
                    selfId = CorpJsonBuilder.IdToLower(itemPath.Id);
                }
                else if (itemPath.ItemType == "System")
                {
                    selfType = NameConvert.ItemTypeToResourcePlural("System");
                    selfId = CorpJsonBuilder.IdToLower(id);
                }
            }
            // Nothing is written when neither link was found, so an item without paths has no
            // relations key.
            if (parentType != null || selfType != null)
            {
                writer.WritePropertyName("relations");
                writer.WriteStartObject();
                if (parentType != null)
                {
                    writer.WritePropertyName("parent");
                    writer.WriteStartObject();
                    writer.WritePropertyName("type");
                    writer.WriteValue(parentType);
                    writer.WritePropertyName("id");
                    writer.WriteValue(parentId);
                    writer.WriteEndObject();
                }
                if (selfType != null)
                {
                    writer.WritePropertyName("self");
                    writer.WriteStartObject();
                    writer.WritePropertyName("type");
                    writer.WriteValue(selfType);
                    writer.WritePropertyName("id");
                    writer.WriteValue(selfId);
                    writer.WriteEndObject();
                }
                writer.WriteEndObject();
            }
        }

        #endregion

        #region Private fields and constants

        /// <summary>
        /// Static fields are set before any instance is built, so the property initializers above
        /// can read them even though they are declared later.
        /// </summary>
        private static readonly INameConvert SharedNameConvert = new NameConvert();
        private static readonly IConfigurationApiManager SharedConfigurationApiManager = new ConfigurationApiManager();

        #endregion
    }
}
