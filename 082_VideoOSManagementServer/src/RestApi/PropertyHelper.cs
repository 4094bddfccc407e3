/*
 * Applies the JSON body of a REST API request to a ConfigurationItem's properties, and to its
 * child items where the body nests them. UpdateProperties walks the top-level JSON elements and
 * converts each field name to a property key through the shared NameConvert. It then dispatches on
 * the element kind. Strings, numbers, booleans and nulls go to the string SetPropertyValue
 * overload. Objects and arrays go to the ElementList overload, which turns resource links of the
 * form {type, id} into configuration item paths. Lists that match no property are applied
 * recursively to child items grouped by item type. Writes to read-only properties are accepted
 * only when they leave the value unchanged.
 */
namespace VideoOS.Management.Server.RestApi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using ConfigurationApi;
    using ConfigurationAPI;
    using Platform.JsonHandling;
    using Platform.Proxy.RestApi;

    public static class PropertyHelper
    {
        /// <summary>
        /// Maximum value for a path used on the Rest API (not the full ItemPath as configuration API)
        /// </summary>
        private const int MaxRestApiPathSize = 100;

        /// <summary>
        /// Pairs of (first method id, property key) that CountRequiredSettableProperties leaves out
        /// of the required count. Tuple equality is value-based, so a newly built Tuple finds a
        /// matching entry.
        /// </summary>
        private static readonly HashSet<Tuple<string, string>> OptionalProperties =
            new HashSet<Tuple<string, string>>
            {
                new Tuple<string, string>("ClearView", "ClientId"),
                new Tuple<string, string>("ClearViewItem", "ClientId"),
                new Tuple<string, string>("ApplyViewToView", "ClientId"),
                new Tuple<string, string>("LoadTasks", "TaskType"),
                new Tuple<string, string>("LoadTasks", "IncludeRecordingServerTasks")
            };

        /// <summary>
        /// Shared by every method in this class for all name mapping, so replacing it through the
        /// internal setter changes how field names, plural resource names and property keys are
        /// resolved everywhere here.
        /// </summary>
        internal static INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// Counts settable properties, skipping those listed in OptionalProperties for the item's
        /// first method id. For MethodIds ["LoadTasks"] with settable TaskType and Name, the result
        /// is 1. An item with no method ids counts every settable property, and null Properties
        /// gives 0.
        /// </summary>
        public static int CountRequiredSettableProperties(ConfigurationItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            var cnt = 0;
            if (item.Properties != null)
            {
                foreach (var prop in item.Properties)
                {
                    if (prop.IsSettable)
                    {
                        // Only the first method id is consulted, even when the item has several.
                        if (item.MethodIds.Length == 0 || !OptionalProperties.Contains(new Tuple<string, string>(item.MethodIds.First(), prop.Key)))
                        {
                            cnt++;
                        }
                    }
                }
            }

            return cnt;
        }

        /// <summary>
        /// Updates properties in a ConfigurationItem from body (content) of a REST API method
        /// </summary>
        /// <param name="item">the affected ConfigurationItem</param>
        /// <param name="jsonElement">the JSON elements which are use to update properties in ConfigurationItem (and optionally on child items)</param>
        /// <param name="listMustMatch">indicates whether list must match ConfigurationItems exactly or whether it is just a subset </param>
        /// <param name="optionalProperty">indicates that properties not found on the ConfigurationItem are skipped instead of being created (creating changes the ConfigurationItem)</param>
        /// <param name="noCasing">don't attempt to convert key pascal casing</param>
        /// <returns>List of properties keys that was successfully updated primary by means of the Configuration API property key name (value-type Property).</returns>
        /// <remarks>The PATCH/PUT form (item and body only) takes the body as a subset of the item's lists, and unknown keys become
        /// properties, so that the Configuration API's validation of the update answers for them.</remarks>
        public static Collection<string> UpdateProperties(ConfigurationItem item, ElementList jsonElement, bool listMustMatch = false, bool optionalProperty = false, bool noCasing = false)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (jsonElement == null)
            {
                throw new ArgumentNullException(nameof(jsonElement));
            }

            // Children are grouped by ItemType once, so that a list element matching no property
            // can be applied to every child of the type it names.
            var itemsTypes = new Dictionary<string, List<ConfigurationItem>>();
            if (item.Children != null)
            {
                foreach (var childItem in item.Children)
                {
                    if (!itemsTypes.ContainsKey(childItem.ItemType))
                    {
                        itemsTypes[childItem.ItemType] = new List<ConfigurationItem>();
                    }

                    itemsTypes[childItem.ItemType].Add(childItem);
                }
            }

            var updatedKey = new Collection<string>();
            foreach (var subEl in jsonElement.Elements)
            {
                // Private fields are skipped entirely and never reported as updated.
                if (SpecialCases.IsPropertyRestApiPrivate(subEl.Key))
                {
                    continue;
                }

                // The conversion gets the item type and method ids, so the same JSON field can map
                // to different keys for different items or methods.
                var key = NameConvert.FieldToPropertyKeyNameConvert(item.ItemType, item.MethodIds, subEl.Key);
                // An FQID object is spread into "FQID.<member>" properties and is not added to the
                // returned keys.
                if (key == "FQID")
                {
                    FillFqid(item, subEl);
                    continue;
                }

                // For InvokeInfo, state and errorText are ignored on input.
                if (item.ItemType == "InvokeInfo")
                {
                    if (key == "state" || key == "errorText")
                    {
                        continue;
                    }
                }

                // The element kinds are tested in the order below, and an element matching none of
                // them is skipped without error.
                var stringEl = subEl as StringElement;
                var intEl = subEl as IntElement;
                var boolEl = subEl as BooleanElement;
                var listEl = subEl as ElementList;
                var nullEl = subEl as NullElement;
                var floatEl = subEl as DoubleElement;

                if (stringEl != null)
                {
                    var val = stringEl.Value;
                    var updated = SetPropertyValue(item, key, val, optionalProperty, noCasing);
                    if (updated != null)
                    {
                        updatedKey.Add(updated);
                    }
                    continue;
                }

                if (intEl != null)
                {
                    var val = intEl.Value;
                    var updated = SetPropertyValue(item, key, val, optionalProperty, noCasing);
                    if (updated != null)
                    {
                        updatedKey.Add(updated);
                    }
                    continue;
                }

                if (floatEl != null)
                {
                    var val = floatEl.Value;
                    var updated = SetPropertyValue(item, key, val, optionalProperty, noCasing);
                    if (updated != null)
                    {
                        updatedKey.Add(updated);
                    }
                    continue;
                }

                if (boolEl != null)
                {
                    // Here "enabled" is reported only when the value really changes. Without an
                    // EnableProperty it falls through to the string path, where bool.ToString
                    // gives "True" or "False", which bool.TryParse accepts.
                    if (key == "enabled" && item.EnableProperty != null)
                    {
                        if (item.EnableProperty.Enabled != boolEl.Value)
                        {
                            updatedKey.Add(key);
                            item.EnableProperty.Enabled = boolEl.Value;
                        }
                    }
                    else
                    {
                        var updated = SetPropertyValue(item, key, boolEl.Value.ToString(), optionalProperty, noCasing);
                        if (updated != null)
                        {
                            updatedKey.Add(updated);
                        }
                    }
                    continue;
                }

                if (nullEl != null)
                {
                    // A JSON null is passed on as a null string. For an Int property it is stored
                    // as an empty string.
                    var updated = SetPropertyValue(item, key, null, optionalProperty, noCasing);
                    if (updated != null)
                    {
                        updatedKey.Add(updated);
                    }
                    continue;
                }

                if (listEl != null)
                {
                    if (key == "relations")
                    {
                        //skip
                    }
                    else
                    {

                        string updated;
                        // The list is tried as a property first (path, path list, array or
                        // ItemSelection). Only when no property matches is it treated as a group
                        // of child items.
                        if (SetPropertyValue(item, key, listEl, out updated))
                        {
                            updatedKey.Add(updated);
                        }
                        else if (!item.ChildrenFilled || item.Children == null)
                        {
                            if (listMustMatch)
                            {
                                throw new PropertyException(subEl.Key, "Element group not found");
                            }
                        }
                        else
                        {
                            var updatedNoProp = false;
                            var arrayIndex = 0;
                            // The JSON key is taken as a plural resource name. An unknown child
                            // type throws even when listMustMatch is false.
                            var itemType = NameConvert.ResourcePluralToItemType(key);

                            if (!itemsTypes.ContainsKey(itemType))
                            {
                                throw new PropertyException(subEl.Key, "Element group not found");
                            }

                            foreach (var childItem in itemsTypes[itemType])
                            {
                                // For an array, element i updates the i-th child of that type.
                                // With 3 children and 2 array elements only the first two children
                                // change, and array elements beyond the child count are ignored. A
                                // single object instead updates every child of the type.
                                if (listEl.TokenType == TokenType.ArrayStart && arrayIndex >= listEl.Elements.Count)
                                {
                                    break;
                                }

                                ElementList subEl1;
                                if (listEl.TokenType == TokenType.ArrayStart)
                                {
                                    // An array element that is not an object becomes null here,
                                    // and the recursive call then throws ArgumentNullException.
                                    subEl1 = listEl.Elements.ElementAt(arrayIndex) as ElementList;
                                }
                                else
                                {
                                    subEl1 = listEl;
                                }

                                UpdateProperties(childItem, subEl1, listMustMatch, optionalProperty);
                                // The list's JSON key is added once per updated child, so it can
                                // appear several times in the result.
                                updatedKey.Add(subEl.Key);
                                updatedNoProp = true;
                                arrayIndex++;
                            }

                            // Children of this type exist whenever the type was found, so this
                            // throws only for an empty array under listMustMatch.
                            if (!updatedNoProp && listMustMatch)
                            {
                                throw new PropertyException(subEl.Key, "Element group not found");
                            }
                        }
                    }
                }
            }

            return updatedKey;
        }

        /// <summary>
        /// Each member of an FQID object becomes a property named "FQID." plus the converted member
        /// name, with casing kept. A non-object FQID value is ignored, and the keys returned by
        /// SetPropertyValue are discarded.
        /// </summary>
        private static void FillFqid(ConfigurationItem item, IElement element)
        {
            var el = element as ElementList;
            if (el != null)
            {
                foreach (var subEl in el.Elements)
                {
                    SetPropertyValue(item, "FQID." + NameConvert.PropertyFieldToKey(item.ItemType, subEl.Key, true), el.GetStringElementValue(subEl.Key), false, true);
                }
            }
        }

        /// <summary>
        /// Returns the property key that was applied, or null when nothing was applied (an unknown
        /// key with optional set, or a read-only id field). The keys "enabled" and "displayName"
        /// are handled before any property lookup, except on InvokeInfo items.
        /// </summary>
        private static string SetPropertyValue(ConfigurationItem item, string key, string value, bool optional, bool noCasing)
        {
            if (item.ItemType != "InvokeInfo" && key == "enabled")
            {
                bool b;
                // bool.TryParse accepts "true" or "False" in any casing, and the key is reported
                // even when the item has no EnableProperty.
                if (bool.TryParse(value, out b))
                {
                    if (item.EnableProperty != null)
                    {
                        item.EnableProperty.Enabled = b;
                    }
                    return key;
                }

                // DRARIVEL Items can have arbitrary strings
                if (item.ItemType == "DRARIVELItem" && item.EnableProperty != null)
                {
                    // Values other than Yes or No leave Enabled as it was but still report the
                    // key.
                    if (string.Compare("Yes", value, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        item.EnableProperty.Enabled = true;
                    }

                    if (string.Compare("No", value, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        item.EnableProperty.Enabled = false;
                    }

                    return key;
                }

                // Any other non-boolean string on "enabled" is rejected.
                throw new PropertyException(key, "property value not boolean");
            }

            if (item.ItemType != "InvokeInfo" && key == "displayName")
            {
                item.DisplayName = value;
                return key;
            }

            string key1;
            var itemProperty = LookupProperty(item, key, out key1);
            if (itemProperty == null)
            {
                // With optional set, unknown keys are skipped. Otherwise the key is appended as a
                // new property under the converted name, and the array is rebuilt because
                // Properties is a fixed-size array.
                if (optional)
                {
                    return null;
                }

                var tempList = item.Properties == null
                    ? new List<Property>()
                    : item.Properties.ToList();

                tempList.Add(new Property(NameConvert.PropertyFieldToKey(item.ItemType, key1, noCasing), value));
                item.Properties = tempList.ToArray();
                return key1;
            }

            if (itemProperty.IsSettable)
            {
                // Enum input is matched to the declared values ignoring case and replaced by the
                // declared spelling, so "auto" is stored as "Auto" when "Auto" is a declared
                // value. Unmatched values are stored as given.
                if (itemProperty.ValueType == "Enum")
                {
                    if (itemProperty.ValueTypeInfos != null)
                    {
                        foreach (var valueInfo in itemProperty.ValueTypeInfos)
                        {
                            if (string.Compare(valueInfo.Value, value, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                //take upper casing from enum always (REST API is case match)
                                value = valueInfo.Value;
                                break;
                            }
                        }
                    }
                }

                if (value == null && itemProperty.ValueType == "Int")
                {
                    itemProperty.Value = string.Empty;
                }
                else
                {
                    // A settable string such as "cameras/<id>" is stored as a configuration item
                    // path. A null passes through unchanged.
                    itemProperty.Value = CheckForResourceLinkToPath(value);
                }
            }
            else
            {
                // A read-only property accepts input only when it equals the current value. The
                // comparison is ordinal, except for Tick properties, which compare ignoring case.
                var comparison = StringComparison.Ordinal;
                if (string.Compare("id", itemProperty.Key, StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare("appointmentRootId", itemProperty.Key, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // ignore id fields when not settable, this is normal for some REST APIs
                    // appointmentRootId can be null
                    return null;
                }

                if (itemProperty.ValueType == "Tick")
                {
                    comparison = StringComparison.OrdinalIgnoreCase;
                }

                // The input is converted from a possible "type/id" link before comparing, so a
                // link naming the stored path counts as unchanged.
                if (string.Compare(itemProperty.Value, CheckForResourceLinkToPath(value), comparison) != 0)
                {
                    throw new Management.Server.ConfigurationApi.PropertyInvalidException("Property cannot be changed: " + itemProperty.Key, key1);
                }
            }

            return key1;
        }

        /// <summary>
        /// Unlike the string overload, this compares ignoring case for every read-only property. An
        /// equal value is a no-op, and any other value throws.
        /// </summary>
        private static void SetIfAllowed(Property property, string key, string newValue)
        {
            if (property.IsSettable)
            {
                property.Value = newValue;
            }
            else
            {
                if (string.Compare(property.Value, newValue, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new Management.Server.ConfigurationApi.PropertyInvalidException("Property cannot be changed: " + property.Key, key);
                }
            }
        }

        /// <summary>
        /// Returns false only when no property matches, which lets the caller fall back to child
        /// items. Otherwise it returns true, or throws for a value type it cannot take.
        /// </summary>
        private static bool SetPropertyValue(ConfigurationItem item, string key, ElementList element, out string propertyKey)
        {
            var itemProperty = LookupProperty(item, key, out propertyKey);
            if (itemProperty != null)
            {
                var pType = itemProperty.ValueType;
                // A Separator whose first type info is PathItemType holds several paths, so it is
                // handled as a PathList.
                if (pType == "Separator" &&
                    itemProperty.ValueTypeInfos != null &&
                    itemProperty.ValueTypeInfos.Length > 0 &&
                    itemProperty.ValueTypeInfos[0].Name == "PathItemType")
                {
                    pType = "PathList";
                }

                if (pType == "Path")
                {
                    SetIfAllowed(itemProperty, key, ResourceLinkToPath(key, element));
                    return true;
                }

                if (pType == "PathList")
                {
                    var pathList = string.Empty;
                    // Each entry must be an object, and empty objects are skipped. Two links give
                    // "pathA;pathB;", which the Trim below turns into "pathA;pathB".
                    foreach (var innerEl in element.Elements)
                    {
                        var innerList = innerEl as ElementList;
                        if (innerList == null)
                        {
                            throw new ArgumentException("RestAPI: invalid JSON format");
                        }

                        if (innerList.Elements.Count != 0)
                        {
                            pathList = pathList + ResourceLinkToPath(itemProperty.Key, innerList) + ";";
                        }
                    }

                    SetIfAllowed(itemProperty, key, pathList.Trim(';'));
                    return true;
                }

                // An Array property takes elements of its declared ArrayValueType. Elements of
                // other kinds are dropped by OfType. An unrecognised ArrayValueType falls through
                // to the checks below.
                if (pType == "Array")
                {
                    if (!itemProperty.IsSettable)
                    {
                        throw new Management.Server.ConfigurationApi.PropertyInvalidException("Property cannot be changed: " + itemProperty.Key, key);
                    }

                    var arrayValueType = itemProperty.ValueTypeInfos?.FirstOrDefault(vti => vti.Name == "ArrayValueType")?.Value;
                    if (arrayValueType == "String")
                    {
                        itemProperty.ValueArray = element.Elements.OfType<StringElement>().Select(e => e.Value).ToArray();
                        return true;
                    }

                    if (arrayValueType == "Int")
                    {
                        itemProperty.ValueArray = element.Elements.OfType<IntElement>().Select(e => e.Value).ToArray();
                        return true;
                    }

                    if (arrayValueType == "Path")
                    {
                        var paths = new List<string>();
                        foreach (var innerEl in element.Elements)
                        {
                            // Path arrays accept raw path strings and resource-link objects, in
                            // any mix.
                            if (innerEl is StringElement)
                            {
                                paths.Add(((StringElement)innerEl).Value);
                            }

                            if (innerEl is ElementList)
                            {
                                paths.Add(ResourceLinkToPath(itemProperty.Key, (ElementList)innerEl));
                            }
                        }

                        itemProperty.ValueArray = paths.ToArray();
                        return true;
                    }
                }

                if (itemProperty.Key == "ItemSelection")
                {
                    SetIfAllowed(itemProperty, key, ResourceLinkToPath(key, element));
                    return true;
                }

                // Any other value type that receives a JSON object or array ends here.
                throw new InternalServerErrorException("RestAPI: multilevel property not handled: " + key + ", ValueType:" + itemProperty.ValueType);
            }
            return false;
        }

        /// <summary>
        /// Accepts an object of at most two members with a string "type". With one member, or with
        /// no usable "id", the result is a folder path "/" plus the folder item type. Otherwise an
        /// item path is built from the item type and the id. For example, {"type":"cameras"} gives
        /// the folder path.
        /// </summary>
        private static string ResourceLinkToPath(string key, ElementList resourceLink)
        {
            if (resourceLink == null || resourceLink.Elements.Count > 2)
            {
                throw new ArgumentException(key + " field format error, " + (resourceLink == null ? "NULL" : "ElementCount=" + resourceLink.Elements.Count.ToString(CultureInfo.InvariantCulture)));
            }

            var resourceLinkTypeEl = resourceLink.Element("type") as StringElement;
            if (resourceLinkTypeEl == null)
            {
                throw new ArgumentException("type invalid in pathList");
            }

            // This is computed before the count check, but it is used only when an id is present.
            var itemType = NameConvert.ResourcePluralToItemType(resourceLinkTypeEl.Value);

            // construct "type/" - just pointing to a HW without using id
            if (resourceLink.Elements.Count == 1)
            {
                return "/" + NameConvert.ResourcePluralToFolderItemType(resourceLinkTypeEl.Value);
            }

            var resourceLinkIdEl = resourceLink.Element("id") as StringElement;
            if (resourceLinkIdEl == null || string.IsNullOrEmpty(resourceLinkIdEl.Value))
            {
                return "/" + NameConvert.ResourcePluralToFolderItemType(resourceLinkTypeEl.Value);
            }

            return ConfigurationItemPath.CreateItemPath(itemType, resourceLinkIdEl.Value).Text;
        }

        /// <summary>
        /// Checks if value is an encoded resource link that can be converted to an path
        /// <remarks>
        /// Used to keep REST API encoded identifiers 
        /// </remarks>
        /// </summary>
        private static string CheckForResourceLinkToPath(string resourceLink)
        {
            if (string.IsNullOrEmpty(resourceLink))
            {
                return resourceLink;
            }

            if (resourceLink.Length > MaxRestApiPathSize)
            {
                return resourceLink;
            }

            if (!char.IsLetter(resourceLink[0]))
            {
                return resourceLink;
            }

            // Only a value with exactly two segments, such as "cameras/<id>", can convert, and
            // only when the first segment is a known plural resource name, since the lookup with
            // false gives null otherwise. "a/b/c", or a value starting with "/", is returned
            // unchanged.
            var paths = resourceLink.Split('/');
            if (paths.Length == 2)
            {
                var configAPIItemType = NameConvert.ResourcePluralToItemType(paths[0], false);
                if (configAPIItemType != null)
                {
                    return ConfigurationItemPath.CreateItemPath(configAPIItemType, paths[1]).Text;
                }
            }

            return resourceLink;
        }

        /// <summary>
        /// propertyKey starts as fieldName, so a caller adding a new property still gets a key. The
        /// first property whose key equals the converted name ignoring case, or contains it as a
        /// "/name/" segment, wins. A field converting to "X" matches "x" or "Parent/X/Sub".
        /// </summary>
        private static Property LookupProperty(ConfigurationItem item, string fieldName, out string propertyKey)
        {
            propertyKey = fieldName;
            if (item.Properties == null)
            {
                return null;
            }

            var clientFieldName = NameConvert.PropertyFieldToKey(item.ItemType, fieldName, false);
            var propNameSearch = "/" + clientFieldName + "/";
            foreach (var prop in item.Properties)
            {
                if (string.Compare(prop.Key, clientFieldName, StringComparison.OrdinalIgnoreCase) == 0 ||
                    (prop.Key.Contains(propNameSearch)))
                {
                    propertyKey = prop.Key;
                    return prop;
                }
            }

            return null;
        }
    }
}
