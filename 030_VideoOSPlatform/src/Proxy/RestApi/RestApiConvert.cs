/*
 * Converts between the Configuration API item model (ConfigurationItem, Property,
 * ConfigurationItemPath) and the JSON resources of the REST protocol, in both directions. Inbound,
 * ConvertToConfigurationItem reads a resource together with its tasks and definitions. It builds
 * the item's path and parent path from "relations", its method ids from the tasks, child items
 * from nested objects and arrays of objects (recursively), and typed properties from the scalar
 * and link fields. Outbound, ConvertConfigurationItemToJson walks the properties and child items
 * back into JSON, grouping children of the same type into arrays and recursing into each child.
 * All name mapping goes through one shared static INameConvert, and the static field lists only
 * hold lookup data.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Proxy.RestApi;
using VideoOS.Platform.Proxy.RestApi.ConfigApiRelated;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// Stateless static converter: every member is static, and the only shared state is the name
    /// converter and the fixed lookup collections below, which the shown code only reads.
    /// </summary>
    internal class RestApiConvert
    {
        /// <summary>
        /// Single converter shared by every call. It maps resource names, plural resource names,
        /// child field names, folder types and property keys to and from item types, so both
        /// conversion directions depend on it for consistent naming.
        /// </summary>
        private static INameConvert _nameConvert = new NameConvert();
        /// <summary>
        /// Fields that CaseProperty still capitalizes for DRARIVELItem and no-casing calls.
        /// Contains on a Collection is case-sensitive, which is why both the lower- and upper-case
        /// spelling of each name is listed.
        /// </summary>
        private static readonly Collection<string> isInvokeField = new Collection<string> { "Path", "path", "State", "state", "ErrorText", "errorText" };
        /// <summary>
        /// Field names that ShouldBeInProperties rejects, so ConstructProperties never turns them
        /// into Property entries, except "displayName" for User items. When such a field holds an
        /// object or an array of objects, ConstructChildItems still picks it up as a child item,
        /// because that method does not consult this list.
        /// </summary>
        private static List<string> _excludeFields = new List<string>
        {
            // already handled separately
            "enabled",
            "displayName",
            "relations",
            
            "stream",
            "hardwareDeviceEvent",
            "generalSettings",
            "hardwarePtzDeviceSetting",
            "timeProfileAppointmentRoot",
            "timeProfileAppointmentRecur",
            "timeProfileAppointmentVariance",
            "patrollingEntry",
            "viewItem"
        };

        /// <summary>
        /// Property keys that SerializeProperty never writes back to JSON. The match is exact and
        /// case-sensitive, so it applies to the capitalized keys that FieldToKey produces, for
        /// example "DisplayName" coming from a User's "displayName" field.
        /// </summary>
        private static Collection<string> _alwaysReadOnlyFields = new Collection<string>
        {
            "DisplayName",
            "CreateDate"
        };

        // methods that has been split into atomic methods to be able to handle record mechanism correctly in the server
        private static Collection<string> _methodsToBeHandledWithPost = new Collection<string>
        {            
            "AddBasicOwnerInfo",
            "RemoveBasicOwnerInfo",
            "AddDeviceGroupMember",
            "RemoveDeviceGroupMember",
            "AddPtzPreset",
            "RemovePtzPreset",
            "AddRoleMember",
            "RemoveRoleMember",
            "AddPatrollingEntry",
            "RemovePatrollingEntry",
            "AddAppointment",
            "RemoveAppointment",
            "AddRecurringAppointment",
            "RemoveRecurringAppointment",
            "AddStream",
            "RemoveStream"
        };

        #region Convert ConfigPath to Rest Path

        /// <summary>
        /// Builds "&lt;resource&gt;/&lt;id&gt;" from a configuration path string. The item type
        /// goes through ConvertItemTypeToResource, which uses the folder mapping when the type ends
        /// in "Folder". The id is appended exactly as ConfigurationItemPath parsed it.
        /// </summary>
        internal static string ConvertConfigPathToRestPath(string configPathString)
        {
            ConfigurationItemPath configPath = new ConfigurationItemPath(configPathString);
            bool isFolder = configPath.IsFolder;
            return ConvertItemTypeToResource(configPath.ItemType) + "/" + configPath.Id;
        }

        #endregion

        #region Convert Rest JSON result into ConfigurationItem

        /// <summary>
        /// Entry point for turning one REST resource into a ConfigurationItem. Three inputs shape
        /// the result: fromInvoke, whether "relations" is present, and whether relations has a
        /// parent. Tasks become MethodIds, nested objects become Children, and the remaining fields
        /// become Properties typed by the matching entry in definitions.
        /// </summary>
        internal static ConfigurationItem ConvertToConfigurationItem(JsonObject resource, string callerItemType, JsonObject tasks, JsonObject definitions, bool fromInvoke)
        {
            ConfigurationItemPath configPath = new ConfigurationItemPath("");
            // Default parent path, for example "/CameraFolder" when callerItemType is "Camera". It
            // is kept for invoke results and relation-less resources, and is replaced only when
            // relations.parent exists.
            string folderPath = "/" + callerItemType + "Folder";
            string itemType = "";
            string id = "";
            bool isChild = false;

            if (!fromInvoke)
            {
                JsonObject relations = resource.GetChild("relations");
                // A resource without "relations" is treated as a child item. Its type is the
                // caller type with a trailing "Folder" removed, its path stays empty, and id stays
                // empty, so ConstructProperties adds no synthetic Id.
                if (relations == null)
                {
                    isChild = true;
                    itemType = TrimFolder(callerItemType); // Probably a somewhat risky assumption - we want folder type anyway
                }
                else
                {
                    JsonObject self = relations.GetChild("self");
                    JsonObject parent = relations.GetChild("parent");

                    // When relations is present, its "self" entry is read without a null check.
                    // Its type is mapped by ConvertResourceToItemType and its id is kept as text
                    // for the path and for the Id property.
                    itemType = ConvertResourceToItemType(self.GetString("type"));
                    id = self.GetString("id");
                    Guid checkGuid;
                    // A Guid id uses the typed ConfigurationItemPath constructor. Any other id is
                    // wrapped textually, so item type "X" with id "abc" gives the path built from
                    // "X[abc]".
                    if (Guid.TryParse(id, out checkGuid))
                    {
                        configPath = new ConfigurationItemPath(itemType, checkGuid);
                    }
                    else
                    {
                        configPath = new ConfigurationItemPath(itemType + "[" + id + "]");
                    }
                    if (parent != null)
                    {
                        string parentItemType = ConvertResourceToItemType(parent.GetString("type"));
                        string parentId = parent.GetString("id");
                        // The parent id goes through new Guid, which throws FormatException when
                        // the id is not a Guid. The parent path plus this item's type gives the
                        // folder under the parent, and that folder becomes ParentPath.
                        var folderConfigPath = new ConfigurationItemPath(new ConfigurationItemPath(parentItemType, new Guid(parentId)), itemType);
                        folderPath = folderConfigPath.Path;
                    }
                }
            }
            else
            {
                // Invoke results take the caller's type as is; the path and id stay empty and the
                // parent path keeps the default folder.
                itemType = callerItemType;
            }

            var methodIds = TasksToMethodIds(tasks);

            // The lower-case "enabled" is tried first and "Enabled" second. EnableProperty is
            // created only when one of them yields a bool; otherwise it is null and the item shows
            // no enable state.
            bool? enabled = resource.GetBool("enabled");
            if (!enabled.HasValue)
            {
                enabled = resource.GetBool("Enabled");
            }
            EnablePropertyInfo enableProperty = enabled.HasValue ? new EnablePropertyInfo { DisplayName = "Enabled", Enabled = enabled.Value, UIToFollowEnabled = true } : null;

            // Children are built before the result object. ChildrenFilled is true only when at
            // least one non-path object or array element produced a child item.
            ConfigurationItem[] childItems = ConstructChildItems(resource, definitions, folderPath);

            // ItemType falls back to "System" when itemType is empty. Note that
            // ConstructProperties below still receives the raw, possibly empty itemType, so the
            // fallback does not affect key casing.
            return new ConfigurationItem
            {
                ItemType = !String.IsNullOrEmpty(itemType) ? itemType : "System",
                Path = configPath.Path,
                DisplayName = resource.GetString("displayName"),
                ItemCategory = isChild ? "ChildItem" : "Item",
                ChildrenFilled = childItems.Length > 0,
                Children = childItems,
                EnableProperty = enableProperty,
                MethodIds = methodIds,
                ParentPath = folderPath,
                Properties = ConstructProperties(itemType, id, resource, definitions),
                SortKey = 100,
                UIHint = string.Empty,
                ServerCookie = null // Server cookie handled in "state" property
            };
        }

        /// <summary>
        /// Walks every field of the resource once. Scalar fields and link-like objects become
        /// Property entries, typed and keyed via the definitions. An "FQID" object is flattened
        /// into read-only "FQID.&lt;Name&gt;" properties. Other objects are left to
        /// ConstructChildItems. An Id property is appended when the resource itself has no id
        /// field.
        /// </summary>
        private static Property[] ConstructProperties(string itemType, string id, JsonObject resource, JsonObject definitions)
        {
            var properties = new List<Property>();
            bool hasIdProperty = false;

            // User items get a read-only "Name" property copied from displayName, placed first in
            // the list, in addition to the "DisplayName" property that ShouldBeInProperties allows
            // for users.
            if (itemType == "User")
            {
                // SecurityAttributeEnum.Name
                properties.Add(ConstructNameFromDisplayName(resource));
            }

            foreach (string field in resource.GetPropertyNames())
            {
                // Only the exact spellings "id" and "Id" count. Any other casing is treated as an
                // ordinary field, and a synthetic Id may then be added as well.
                if (field == "id" || field == "Id") // Might want to support the lower case differently
                {
                    hasIdProperty = true;
                }

                var resourceType = resource.GetType(field);
                var isPath = IsPathOrPathList(resource.GetChild(field), definitions?.GetChild(field));

                // The "enabled" field is serialized with a lower case "e". Previously the items had a property called "Enabled" that was independent of the EnableProperty
                if (ShouldBeInProperties(itemType, field) && resourceType != "Object" | isPath)
                {
                    // The condition above reads as ShouldBeInProperties && ((type != "Object") |
                    // isPath), because | binds tighter than &&. So non-excluded scalars, arrays
                    // and path-shaped objects land here, while plain objects fall through to the
                    // else branch.
                    var property = new Property
                    {
                        Key = FieldToKey(itemType, field, itemType == "DRARIVELItem"),
                        DisplayName = field,
                        ValueTypeInfos = GetValueTypeInfos(field, definitions)
                    };

                    // Defaults and definition metadata are set first. SetValuefrom runs afterwards
                    // and, for enum and separator values, replaces the ValueTypeInfos set just
                    // above with path-converted options.
                    SetDefinitionFields(property, field, definitions);
                    SetValuefrom(itemType, property, field, resource, definitions, isPath);
                    properties.Add(property);
                }
                else
                {
                    // FQID sub-fields become read-only properties with a capitalized name, so
                    // {"kind":...} becomes key "FQID.Kind". ConvertConfigurationItemToJson detects
                    // "FQID.Kind" and rebuilds the nested FQID object from these keys.
                    if (field == "FQID")
                    {
                        JsonObject child = resource.GetChild(field);
                        foreach (string name in child.GetPropertyNames())
                        {
                            string casedName = UpperCaseFirst(name);
                            var property = new Property
                            {
                                Key = "FQID." + casedName,
                                DisplayName = casedName,
                                IsSettable = false,
                                SortKey = 100,
                                ToolTipTranslationId = null,
                                UIImportance = (UIImportance.Default),
                                Value = child.GetString(name)
                            };
                            properties.Add(property);
                        }
                    }
                }
            }

            // The synthetic Id is added only when the resource had no id field and an id was known
            // from relations.self. Child items and invoke results pass no id, so they never get
            // one.
            if (!hasIdProperty && !string.IsNullOrEmpty(id))
            {
                properties.Add(ConstructIdProperty(id));
            }

            return properties.ToArray();
        }

        /// <summary>
        /// Read-only Id property holding the raw id text from relations.self.
        /// </summary>
        private static Property ConstructIdProperty(string id)
        {
            return new Property
            {
                Key = "Id",
                DisplayName = "Id",
                IsSettable = false,
                UIImportance = (UIImportance.Default),
                Value = id
            };
        }

        /// <summary>
        /// Read-only Name for User items, taken from displayName; when displayName is missing the
        /// value is whatever GetString returns.
        /// </summary>
        private static Property ConstructNameFromDisplayName(JsonObject resource)
        {
            return new Property
            {
                Key = "Name",
                DisplayName = "Name",
                IsSettable = false,
                UIImportance = (UIImportance.Default),
                Value = resource.GetString("displayName")
            };
        }

        /// <summary>
        /// Collects child items from two sources. The first is every object-typed field other than
        /// "relations" and "FQID". The second is every element of a field that holds an array of
        /// objects. Both go through the single-child overload, which returns null for path-shaped
        /// values, so links are kept as properties rather than children.
        /// </summary>
        private static ConfigurationItem[] ConstructChildItems(JsonObject resource, JsonObject definitions, string parentPath)
        {
            var childItems = new List<ConfigurationItem>();
            foreach (string field in resource.GetPropertyNames())
            {
                if (resource.GetType(field) == "Object" && field != "relations" && field != "FQID")
                {
                    JsonObject childDefinition = definitions?.GetChild(field);
                    ConfigurationItem childItem = ConstructChildItems(field, parentPath, resource.GetChild(field), childDefinition);
                    if (childItem != null)
                    {
                        childItems.Add(childItem);
                    }
                }
                if (resource.GetChild(field).IsArrayOfObjects)
                {
                    JsonObject childArray = resource.GetChild(field);
                    JsonObject childArrayDefinition = definitions?.GetChild(field);

                    int childArrayIndex = 0;
                    // When the definition for an array field is itself an array, elements are
                    // paired with definitions by position, so child 0 uses definition 0 and child
                    // 1 uses definition 1. Otherwise every element shares the one definition, or
                    // null.
                    bool isArray = childArrayDefinition?.IsArray ?? false;
                    foreach (JsonObject child in childArray.GetChildren())
                    {
                        JsonObject childDefinition;
                        if (isArray)
                        {
                            childDefinition = childArrayDefinition.GetChildAt(childArrayIndex++);
                        }
                        else
                        {
                            childDefinition = childArrayDefinition;
                        }

                        ConfigurationItem childItem = ConstructChildItems(field, parentPath, child, childDefinition);
                        if (childItem != null)
                        {
                            childItems.Add(childItem);
                        }
                    }
                }
            }
            return childItems.ToArray();
        }

        /// <summary>
        /// A value counts as a path when it has exactly two members, "id" and "type", both
        /// non-empty, such as {"type":"...","id":"..."}. It also counts as a path when its
        /// definition carries "link": true. A three-member object with an extra field fails the
        /// first test.
        /// </summary>
        private static bool IsPathOrPathList(JsonObject property, JsonObject definition)
        {
            if (property.GetPropertyNames().Count == 2 && !String.IsNullOrEmpty(property.GetString("id")) && !String.IsNullOrEmpty(property.GetString("type")))
            {
                return true;
            }

            if (definition != null)
            {
                bool? assList = definition.GetBool("link");
                if (assList.HasValue && assList.Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one child item from a nested object. Path-shaped objects return null. The item
        /// type comes from the field name via ChildFieldNameToItemType and is capitalized by
        /// FieldToKey. The child's own children are built recursively with this child's path as
        /// their parent path, and it gets no method ids and no synthetic Id.
        /// </summary>
        private static ConfigurationItem ConstructChildItems(string fieldName, string parentPath, JsonObject child, JsonObject definitions)
        {
            if (IsPathOrPathList(child, definitions))
                return null; // Do not make child items out of a path - such as "owner" "deviceTasks"
            
            bool? enabled = child.GetBool("enabled");
            if (!enabled.HasValue)
            {
                enabled = child.GetBool("Enabled");
            }
            EnablePropertyInfo enableProperty = enabled.HasValue ? new EnablePropertyInfo { DisplayName = "Enabled", Enabled = enabled.Value, UIToFollowEnabled = true } : null;

            var id = child.GetString("id");
            // FieldToKey with an empty item type and no-casing false always capitalizes unless the
            // name parses as a Guid, so a mapped type "fooBar" becomes "FooBar".
            var itemType = FieldToKey("", _nameConvert.ChildFieldNameToItemType(fieldName), false);
            // A child with an id gets "Type[id]", for example "FooBar[7]". A child without an id
            // reuses the parent path, so its own children report that same parent path.
            var path = id == null ? parentPath : itemType + "[" + id + "]";
            return new ConfigurationItem
            {
                ItemType = itemType,
                Path = path,
                DisplayName = child.GetString("displayName"),
                ItemCategory = "ChildItem",
                ChildrenFilled = true,
                Children = ConstructChildItems(child, definitions, path),
                EnableProperty = enableProperty,
                MethodIds = new string[0],
                ParentPath = parentPath,
                Properties = ConstructProperties(itemType, null, child, definitions),
                SortKey = 100,
                UIHint = string.Empty,
                ServerCookie = null
            };
        }

        /// <summary>
        /// Convert the fieldname to the equivalent key
        /// </summary>
        /// <param name="itemType">VideoOS.Platform.ConfigurationItems.ItemType as string</param>
        /// <param name="field">json property name</param>
        /// <param name="noCasingOfDRARIVELItems">No casing should be other than was given from server</param>
        /// <returns>the converted fieldName</returns>
        private static string FieldToKey(string itemType, string field, bool noCasingOfDRARIVELItems)
        {
            // The CustomProperties and original item itemtypes are from REST and are already in the correct format
            if (CaseProperty(itemType, field, noCasingOfDRARIVELItems))
                return field.Substring(0, 1).ToUpperInvariant() + field.Substring(1);

            // no need to case
            return field;
        }

        /// <summary>
        /// Decides whether FieldToKey capitalizes a field. For example, ("Camera", "name", false)
        /// returns true and gives "Name". ("DRARIVELItem", "path", true) returns true, since path
        /// is an invoke field. ("DRARIVELItem", "fooBar", true) returns false and keeps "fooBar".
        /// ("CustomProperties", "path", false) returns false.
        /// </summary>
        internal static bool CaseProperty(string itemType, string field, bool noCasingOfDRARIVELItems)
        {
            // && binds tighter than ||, so CustomProperties is never cased. DRARIVELItem fields, or any
            // field when noCasingOfDRARIVELItems is set, keep the server casing unless they are Path,
            // State or ErrorText. Fields that parse as a Guid are never cased.
            if (itemType == "CustomProperties" ||
                (itemType == "DRARIVELItem" | noCasingOfDRARIVELItems) && !IsInvokeField(field))
            {
                return false;
            }

            Guid checkGuid;
            // Guid-shaped field names are kept verbatim, since capitalizing their first hex digit
            // would change the key text.
            if (Guid.TryParse(field, out checkGuid))
            {
                return false;
            }

            // Default for the others:
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive lookup in isInvokeField.
        /// </summary>
        private static bool IsInvokeField(string field)
        {
            return isInvokeField.Contains(field);
        }

        /// <summary>
        /// Set the fields with default values from definitions
        /// </summary>
        /// <param name="property"></param>
        /// <param name="field"></param>
        /// <param name="definitions"></param>
        private static void SetDefinitionFields(Property property, string field, JsonObject definitions)
        {
            // Every property starts from the same defaults, so a field with no definition is
            // read-only, not an item reference, and has empty translation ids.
            property.UIImportance = UIImportance.Default;
            property.SortKey = 100;
            property.ItemReference = false; // default
            property.IsSettable = false; // default to false - some definitions might set this to true if valid
            property.TranslationId = string.Empty;
            property.ToolTipTranslationId = string.Empty;

            if (definitions != null)
            {
                JsonObject definition;
                definition = definitions.GetChild(field);

                if (definition != null)
                {
                    // The prefix test ignores case, so both "path" and "pathList" value types mark
                    // the property as an item reference.
                    var valueType = definition.GetString("valueType");
                    if (valueType != null && valueType.StartsWith("Path", StringComparison.OrdinalIgnoreCase))
                        property.ItemReference = true;

                    // Only an explicit "canSet": true in the definition makes the property
                    // settable; a missing or non-bool value leaves it false.
                    property.IsSettable = definition.GetBool("canSet") ?? false;

                    property.TranslationId = definition.GetString("translationId");
                    property.ToolTipTranslationId = definition.GetString("toolTipTranslationId");
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static ValueTypeInfo[] GetValueTypeInfos(string field, JsonObject definitions)
        {
            // Null definitions give null, while a missing definition for the field gives an empty
            // array. Callers therefore see the two cases differently.
            if (definitions == null) return null;
            var valueTypeInfo = new List<ValueTypeInfo>();

            // Data server has weird display name on the User
            string valueType = "";
            JsonObject definition = definitions.GetChild(field);
            if (definition == null)
            {
                // A "name" field without its own definition borrows the displayName definition and
                // is forced to "string". The switch adds nothing for string, so the result is
                // still an empty array.
                if (field == "name")
                {
                    definition = definitions.GetChild("displayName");
                    valueType = "string";
                }

                if (definition == null)
                    return valueTypeInfo.ToArray();
            }
            else
                valueType = definition.GetString("valueType");

            switch (valueType)
            {
                // Enum options are copied as displayName/value/translationId triples with raw
                // values. For enum-typed values, SetValuefrom later overwrites this list with
                // BuildValueTypeEnum, whose values are path-converted.
                case "enum":
                    JsonObject optionsArray = definition.GetChild("options");
                    if (optionsArray != null && optionsArray.IsArray)
                    {
                        foreach (JsonObject option in optionsArray.GetChildren())
                        {
                            var displayName = option.GetString("displayName");
                            var value = option.GetString("value");
                            var translationId = option.GetString("translationId");
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = displayName,
                                Value = value,
                                TranslationId = translationId
                            });
                        }
                    }
                    break;
                case "int":
                case "double":
                case "slider":
                    {
                        // The bound keys are read with capitalized names ("MinValue", "MaxValue",
                        // "StepValue"). Each one is added only when non-empty and is kept as the
                        // definition's text, with no numeric parsing.
                        var minValueString = definition.GetString("MinValue");
                        if (!String.IsNullOrEmpty(minValueString))
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = "MinValue",
                                Value = minValueString
                            });
                        var maxValueString = definition.GetString("MaxValue");
                        if (!String.IsNullOrEmpty(maxValueString))
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = "MaxValue",
                                Value = maxValueString
                            });
                        var stepValueString = definition.GetString("StepValue");
                        if (!String.IsNullOrEmpty(stepValueString))
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = "StepValue",
                                Value = stepValueString
                            });
                    }
                    break;
                case "path":
                    {
                        // A single-type path definition yields one info named "Path". Its value is
                        // the mapped item type followed by Guid.Empty in brackets, and nothing is
                        // added when "type" is empty.
                        var type = definition.GetString("type");
                        if (!String.IsNullOrEmpty(type))
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = "Path",
                                Value = _nameConvert.ResourcePluralToItemType(type) + "[" + Guid.Empty.ToString() + "]"
                            });
                    }
                    break;
                case "pathList":
                    // A pathList definition lists its allowed types as an array. Each entry gives
                    // one info named after the mapped item type, with the same bracketed
                    // Guid.Empty value form as the single path case.
                    JsonObject typeArray = definition.GetChild("type");
                    if (typeArray != null && typeArray.IsArray)
                    {
                        foreach (JsonObject type in typeArray.GetChildren())
                        {
                            string typeString = _nameConvert.ResourcePluralToItemType(type.Value);
                            valueTypeInfo.Add(new ValueTypeInfo
                            {
                                Name = typeString,
                                Value = typeString + "[" + Guid.Empty.ToString() + "]"
                            });
                        }
                    }
                    break;
                case "array":
                    // The element type of an array is reported capitalized. UpperCaseFirst turns a
                    // missing type into an empty string instead of failing.
                    var arrayType = definition.GetString("type");

                    valueTypeInfo.Add(new ValueTypeInfo
                        {
                            Name = "ArrayValueType",
                            Value = UpperCaseFirst(arrayType)
                        });
                    break;
                case "string":
                case "dateTime":
                case "time":
                case "bool":
                case "separator":
                case "progress":
                    break;
                default:
                    break;
            }
            return valueTypeInfo.ToArray();
        }

        /// <summary>
        /// Set the correct value and valuetype from the property and definition
        /// </summary>
        /// <param name="callerItemType"></param>
        /// <param name="property"></param>
        /// <param name="field"></param>
        /// <param name="resource"></param>
        /// <param name="definitions"></param>
        /// <param name="isPath"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static void SetValuefrom(string callerItemType, Property property, string field, JsonObject resource, JsonObject definitions, bool isPath)
        {
            // The type starts as the JSON type of the value and is replaced by the definition's
            // valueType when one exists. That is why the switch matches both lower-case definition
            // names ("string", "int") and capitalized JSON type names ("String", "Integer",
            // "Object").
            var type = resource.GetType(field);
            if (definitions != null)
            {
                // For InvokeInfo the "path" field is forced to the path case regardless of its
                // definition.
                if (callerItemType == "InvokeInfo" && field == "path")
                {
                    // This is a little bit cheating since we know that values on InvokeInfo are either strings or a special "path" case
                    type = "path"; 
                }
                else
                {
                    var definition = definitions.GetChild(field);
                    if (definition != null)
                        type = definition.GetString("valueType");
                }
            }

            // A string whose definition marks it as a link is handled as a path. In the path case
            // the object has no "type", so the raw string is kept as the value.
            if (type == "string" && isPath) type = "path";
            switch (type)
            {
                case "string":
                case "String":
                    property.Value = resource.GetString(field);
                    property.ValueType = "String";
                    break;
                case "bool":
                case "Bool":
                case "Boolean":
                    // GetBool gives a nullable bool. Its ToString yields "True" or "False", or an
                    // empty string when the field has no bool value.
                    property.Value = (resource.GetBool(field)).ToString();
                    property.ValueType = "Tick";
                    break;
                case "int":
                case "Integer":
                    // A missing integer leaves Value null here, whereas the slider and progress
                    // cases below fall back to "0".
                    property.Value = resource.GetInteger(field)?.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    property.ValueType = "Int";
                    break;
                case "slider":
                    var sliderValue = resource.GetInteger(field);
                    if (sliderValue.HasValue)
                        property.Value = sliderValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    else
                        property.Value = "0";
                    property.ValueType = "Slider";
                    break;
                case "double":
                    // Invariant culture keeps the decimal point fixed, so 1.5 is stored as "1.5"
                    // on every machine.
                    property.Value = (resource.GetDouble(field)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    property.ValueType = "Double";
                    break;
                case "array":
                case "Array":
                    // Array elements are flattened to strings. An object with type and id becomes
                    // "ItemType[id]", an object with only a type becomes the item type, and a
                    // scalar is kept as text. Objects with no type are dropped. For example
                    // ["a","b"] gives Value "a;b", or "a,b" when the field is "related", and
                    // ValueArray ["a","b"].
                    Collection<JsonObject> arrayItems = resource.GetChild(field).GetChildren();

                    List<string> items = new List<string>();
                    foreach (JsonObject item in arrayItems)
                    {
                        if (item.IsObject)
                        {
                            var checkType = item.GetString("type");
                            var checkId = item.GetString("id");
                            if (!String.IsNullOrEmpty(checkType) && !String.IsNullOrEmpty(checkId))
                                items.Add(_nameConvert.ResourcePluralToItemType(checkType) + "[" + checkId + "]");
                            else if (!String.IsNullOrEmpty(checkType))
                                items.Add(_nameConvert.ResourcePluralToItemType(checkType) ?? "");
                        }
                        else items.Add(item.Value);
                    }

                    property.Value = String.Join(ArraySeperator(field), items); 
                    property.ValueArray = items.ToArray();
                    property.ValueType = "Array";
                    break;
                case "time":
                case "Time":
                    property.Value = resource.GetTime(field);
                    property.ValueType = "Time";
                    break;
                case "dateTime":
                case "Date":  
                    property.Value = resource.GetDateTime(field);
                    property.ValueType = "DateTime";
                    break;
                case "path":
                    // For a path object with a type, the id gives "ItemType[id]", and a missing id
                    // gives "/" plus the type's folder. Without a type the field is read as a
                    // plain string.
                    JsonObject pathField = resource.GetChild(field);
                    var resourceType = pathField.GetString("type");
                    var resourceId = pathField.GetString("id");
                    if (String.IsNullOrEmpty(resourceType))
                    {
                        property.Value = resource.GetString(field);
                        property.ValueType = "Path";
                    }
                    else
                    {
                        var entry = _nameConvert.GetResourcePlural(resourceType);
                        var path = String.IsNullOrEmpty(resourceId) ? "/" + entry.ItemTypeFolder : entry.ItemType + "[" + resourceId + "]";
                        property.Value = path;
                        property.ValueType = "Path";
                    }                
                    break;
                case "pathList":
                    // Each element is mapped the same way as a single path, and the results are
                    // joined with ArraySeperator. A non-array value leaves an empty string.
                    JsonObject pathListField = resource.GetChild(field);
                    var strPathList = new StringBuilder();
                    bool first = true;
                    if (pathListField.IsArray)
                    {
                        foreach (JsonObject pathFor in pathListField.GetChildren())
                        {
                            var resourceTypeFor = pathFor.GetString("type");
                            var resourceIdFor = pathFor.GetString("id");
                            var entryFor = _nameConvert.GetResourcePlural(resourceTypeFor);
                            var pathStringFor = String.IsNullOrEmpty(resourceIdFor) ? "/" + entryFor.ItemTypeFolder : entryFor.ItemType + "[" + resourceIdFor + "]";
                            strPathList.Append((first ? "" : ArraySeperator(field)) + pathStringFor);
                            first = false;
                        }
                    }
                    property.Value = strPathList.ToString();
                    property.ValueType = "PathList";
                    break;
                case "separator":
                    property.Value = resource.GetString(field);
                    property.ValueType = "Separator";
                    // Separator and enum values get their option list from BuildValueTypeEnum,
                    // replacing the list GetValueTypeInfos set, so option values and the enum's
                    // own value go through the same path conversion.
                    property.ValueTypeInfos = BuildValueTypeEnum(field, definitions);
                    break;
                case "enum":
                    // The enum value passes through CheckForPathConvert, so a value like
                    // "<plural>/<guid>" matches the converted option values built just below.
                    property.Value = CheckForPathConvert(resource.GetString(field));
                    property.ValueType = "Enum";
                    property.ValueTypeInfos = BuildValueTypeEnum(field, definitions);
                    break;
                case "Object":
                    //should always be a path type until we start using this rest api for others then MS Clients
                    JsonObject objField = resource.GetChild(field);
                    var objId = objField.GetString("id");
                    var objType = ConvertResourceToItemType(objField.GetString("type"));
                    property.Value = new ConfigurationItemPath(objType, objId).Path;
                    property.ValueType = "Path";
                    break;
                case "progress":
                    // A missing progress value is shown as "0", the same fallback as slider.
                    var progressValue = resource.GetInteger(field);
                    if (progressValue.HasValue)
                        property.Value = progressValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    else
                        property.Value = "0";
                    property.ValueType = "Progress";
                    break;
                // Unknown value types leave Value and ValueType unset on the property.
                default:
                    break;
            }
        }
        /// <summary>
        /// Capitalizes the first character with the invariant culture; null or empty input gives an
        /// empty string.
        /// </summary>
        private static string UpperCaseFirst(string name)
        {
            if (String.IsNullOrEmpty(name))
                return String.Empty;
            return name.Substring(0, 1).ToUpperInvariant() + name.Substring(1);
        }

        /// <summary>
        /// Lets displayName through only for User items; every other name on _excludeFields is
        /// rejected, and all other fields pass.
        /// </summary>
        private static bool ShouldBeInProperties(string itemType, string field)
        {
            if (itemType == "User" && field == "displayName")
            {
                return true; // only allow displayName on users
            }

            // exclude those already handled prior to calling this method
            return !_excludeFields.Contains(field);
        }

        /// <summary>
        /// Convert the tasks into a set of MethodIds
        /// </summary>
        /// <param name="tasks"></param>
        /// <returns>The id attribute from each task</returns>
        internal static string[] TasksToMethodIds(JsonObject tasks)
        {
            // Null tasks give an empty array. Otherwise each task's "id" is taken in order,
            // duplicates included.
            if (tasks == null)
                return new string[0];

            List<string> methodIds = new List<string>();
            foreach (JsonObject task in tasks.GetChildren())
            {
                methodIds.Add(task.GetString("id"));
            }

            return methodIds.ToArray();
        }

        /// <summary>
        /// The child field mapping is tried first; if it leaves the name unchanged, the name is
        /// treated as a plural resource name and mapped to an item type.
        /// </summary>
        internal static string ConvertResourceToItemType(string resourceName)
        {
            //child items
            string singular = _nameConvert.ChildFieldNameToItemType(resourceName);
            if (singular != resourceName) return singular; //found childitem

            return _nameConvert.ResourcePluralToItemType(singular);
        }
        internal static string ConvertItemTypeToResource(string itemType)
        {
            // The suffix test is ordinal and case-sensitive, so only an exact "Folder" ending
            // selects the folder mapping.
            if (itemType.EndsWith("Folder", StringComparison.Ordinal))
                return _nameConvert.FolderItemTypeToResourcePlural(itemType);
            return _nameConvert.ItemTypeToResourcePlural(itemType);
        }

        internal static string FolderConvertItemTypeToResource(string itemType)
        {
            return _nameConvert.FolderItemTypeToResourcePlural(itemType);
        }

        /// <summary>
        /// Requires a "Folder" suffix in any casing and throws ArgumentException otherwise. It
        /// strips the six characters of that suffix and maps the rest with the folder mapping, so
        /// "CameraFolder" is mapped as "Camera".
        /// </summary>
        internal static string ConvertItemTypeToResourceSkipFolder(string itemType)
        {
            if (!itemType.EndsWith("Folder", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Folder expected", "itemType");
            return FolderConvertItemTypeToResource(itemType.Substring(0, itemType.Length - 6));
        }

        #endregion

        /// <summary>
        /// Convert a ConfigurationItem to the JSON string REST protocol.
        ///
        /// OBS: This function is generic and does not depend on HTTP methods like PUT, POST, PATCH. If this is required they need be set in other function.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="noData">Used by Clients to avoid data for testing special errors</param>
        /// <param name="createProperties">Ignore properties - the value is calculated from returned json - an general issue with the writing of .Net (can be solved in code)</param>
        /// <param name="isDRARIVELItem">Set in case of DRARIVELItem</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        internal static string ConvertConfigurationItemToJson(ConfigurationItem item, bool noData, bool createProperties = true, bool isDRARIVELItem = false)
        {
            // Builds the JSON object for one item. It writes enabled, then the rebuilt FQID, then
            // properties, then children: single children as fields and repeated child types as
            // arrays. Each child goes through this method again.
            var jb = new ConfigApiRelatedJsonBuilder(false);
            if (createProperties)
            {
                // hierachy -> Child->Propaty -> Enabled
                if (item.EnableProperty != null)
                {
                    // bool.ToString gives "True" or "False"; lower-casing turns it into a JSON
                    // literal, which is why CA1308 is suppressed.
                    jb.AppendElement("enabled", item.EnableProperty.Enabled.ToString().ToLowerInvariant());
                }

                if (item.Properties != null)
                {
                    // Support FQID in DRARIVELItems
                    if (item.Properties.FirstOrDefault(p => p.Key == "FQID.Kind") != null)
                    {
                        // Collects every key starting with "FQID", strips the five-character
                        // "FQID." prefix, maps each name back with DRARIVELItem rules, and nests
                        // the values under "FQID". This reverses the flattening done in
                        // ConstructProperties.
                        ConfigApiRelatedJsonBuilder fqid = new ConfigApiRelatedJsonBuilder(false);
                        foreach (Property property in item.Properties)
                        {
                            if (property.Key.StartsWith("FQID", StringComparison.Ordinal))
                            {
                                fqid.AppendKeyString(_nameConvert.PropertyKeyToField("DRARIVELItem", property.Key.Substring(5), false), property.Value);
                            }
                        }

                        jb.AppendElement("FQID", fqid.ToJson());
                    }

                    // FQID keys were written above and are skipped here. For InvokeInfo, State,
                    // ErrorText and ErrorCode are left out of the request. The isDRARIVELItem flag
                    // replaces the item type for key mapping.
                    foreach (Property property in item.Properties)
                    {
                        if (!property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        {
                            // Handled on server-side - including the special casing
                            // We do not want to send these for InvokeInfo since they can manipulate the results and change errors to succeed
                            if (item.ItemType != "InvokeInfo" ||
                                (property.Key != "State" && property.Key != "ErrorText" && property.Key != "ErrorCode"))
                                SerializeProperty(isDRARIVELItem ? "DRARIVELItem" : item.ItemType,jb, property);
                        }
                    }
                }

                // Children are serialized only when the first child is not a folder; the other
                // children are not checked for this.
                if (item.ChildrenFilled && item.Children != null && item.Children.Length > 0 &&
                    !item.Children[0].ItemType.EndsWith("Folder", StringComparison.Ordinal))
                {
                    // identify child elements that should be handled as an array
                    Dictionary<string, int> childTypeCount = new Dictionary<string, int>();
                    // First pass counts ChildItem children per item type, so that the second pass
                    // knows whether a type occurs once (a plain field) or several times (an
                    // array).
                    foreach (ConfigurationItem child in item.Children)
                    {
                        if (child.ItemCategory == ItemCategories.ChildItem)
                        {
                            if (!childTypeCount.ContainsKey(child.ItemType))
                            {
                                childTypeCount.Add(child.ItemType, 0);
                            }
                            childTypeCount[child.ItemType]++;
                        }
                    }

                    // setup child arrays of same childtype
                    Dictionary<string, List<string>> childItemArrays = new Dictionary<string, List<string>>();
                    // Single-occurrence children are written directly. Repeated types are
                    // collected into childItemArrays and emitted after all other fields.
                    foreach (ConfigurationItem child in item.Children)
                    {
                        SerializeChildItem(jb, childTypeCount, childItemArrays, child, noData);
                    }

                    // setup childs with single instance of childtype
                    foreach (KeyValuePair<string, List<string>> childItemsWithArray in childItemArrays)
                    {
                        // Each repeated child type becomes one array field whose name is mapped
                        // from the child field name; the elements are the child JSON strings in
                        // their original order.
                        ConfigApiRelatedJsonBuilder jba = new ConfigApiRelatedJsonBuilder(true);
                        foreach (string childItemJson in childItemsWithArray.Value)
                        {
                            jba.AppendElement(childItemJson);
                        }
                        jb.AppendElement(_nameConvert.PropertyKeyToField("", childItemsWithArray.Key, false), jba.ToJson());
                    }
                }
            }
            return jb.ToJson();
        }

        #region Helper methods
        /// <summary>
        /// Post-handled methods are never treated as removes, so "RemoveStream" gives false.
        /// Otherwise any id starting with "Remove" or "Delete" (ordinal, case-sensitive) gives
        /// true, such as "RemoveFoo" or "DeleteFoo".
        /// </summary>
        internal static bool IsRemoveMethod(string methodId)
        {
            if (MethodToBeHandledWithPost(methodId))
                return false;

            if (methodId.StartsWith("Remove", StringComparison.Ordinal))
                return true;
            if (methodId.StartsWith("Delete", StringComparison.Ordinal))
                return true;
            return false;
        }

        /// <summary>
        /// Post-handled methods are never treated as adds. For item type "FooFolder" the folder
        /// suffix is trimmed, so "AddFoo" and "MethodIdAddFoo" match. This is a prefix test, so
        /// "AddFooBar" matches as well.
        /// </summary>
        internal static bool IsAddMethod(string itemType, string methodId)
        {
            if (MethodToBeHandledWithPost(methodId))
                return false;

            // Add and check for also "MethodIdAdd" which is used by offramp
            string sanitizedItemType = TrimFolder(itemType);
            if (methodId.StartsWith("Add" + sanitizedItemType, StringComparison.Ordinal))
                return true;
            if (methodId.StartsWith("MethodIdAdd" + sanitizedItemType, StringComparison.Ordinal))
                return true;
            return false;
        }

        /// <summary>
        /// Removes an exact, case-sensitive "Folder" suffix; other strings are returned unchanged.
        /// </summary>
        internal static string TrimFolder(string itemType)
        {
            if (itemType.EndsWith("Folder", StringComparison.Ordinal))
                return itemType.Substring(0, itemType.Length - 6);
            return itemType;
        }

        /// <summary>
        /// Dispatches on ValueType. Int, Progress and Slider are written as integers, Tick as a
        /// bool, Path, PathList and Array through their own builders, and Enum after converting
        /// configuration paths back. Everything else, including Double, Time and DateTime, is sent
        /// as a string value.
        /// </summary>
        private static void SerializeProperty(string itemType, ConfigApiRelatedJsonBuilder jb, Property property)
        {
            if (_alwaysReadOnlyFields.Contains(property.Key))
            {
                return;
            }

            if (property.ValueType == "Int" || property.ValueType == "Progress" || property.ValueType == "Slider")
            {
                jb.AppendPropertyInt(itemType, property.Key, property.Value);
            }
            else if (property.ValueType == "Tick")
            {
                jb.AppendPropertyTick(itemType, property.Key, property.Value);
            }
            else if (property.ValueType == "Path")
            {
                ConfigApiRelatedJsonBuilder.AppendPropertyPath(jb, property);
            }
            else if (property.ValueType == "PathList")
            {
                ConfigApiRelatedJsonBuilder.AppendPropertyPathList(jb, itemType, property);
            }
            else if (property.ValueType == "Array")
            {
                ConfigApiRelatedJsonBuilder.AppendPropertyArray(jb, itemType, property);
            }
            else if (property.ValueType == "Enum")
            {
                jb.AppendPropertyKeyStringValue(itemType, property.Key, JsonConvertUtilities.CheckConvertPath(property.Value));
            }

            // all other types is sent as strings - may need to be split into base types to support values better
            else
            {
                jb.AppendPropertyKeyStringValue(itemType, property.Key, property.Value);
            }
        }

        /// <summary>
        /// Only ChildItem children are written; other categories are skipped. The count for the
        /// child's type must already be in childTypeCount, since it is read without a check.
        /// Children are serialized with default arguments, so a DRARIVELItem parent does not pass
        /// its casing rules down.
        /// </summary>
        private static void SerializeChildItem(ConfigApiRelatedJsonBuilder jb, Dictionary<string, int> childTypeCount, Dictionary<string, List<string>> childItemArrays, ConfigurationItem child, bool noData)
        {
            if (child.ItemCategory == ItemCategories.ChildItem)
            {
                string childTypeName = _nameConvert.ChildItemTypeToFieldName(child.ItemType);

                if (childTypeCount[child.ItemType] == 1)
                {
                    jb.AppendElement(_nameConvert.PropertyKeyToField("", childTypeName, false),
                        ConvertConfigurationItemToJson(child, noData));
                }
                else
                {
                    if (!childItemArrays.ContainsKey(childTypeName))
                    {
                        childItemArrays.Add(childTypeName, new List<string>());
                    }
                    childItemArrays[childTypeName].Add(ConvertConfigurationItemToJson(child, noData));
                }
            }
        }

        // ---- Handling of valuetype info list

        private static ValueTypeInfo[] BuildValueTypeEnum(string field, JsonObject definitions)
        {
            // Same option extraction as the enum branch of GetValueTypeInfos, but each option
            // value goes through CheckForPathConvert. Missing definitions or options give an empty
            // array.
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();
            if (definitions != null)
            {
                var definition = definitions.GetChild(field);
  
                if (definition != null)
                {
                    JsonObject optionsArray = definition.GetChild("options");
                    if (optionsArray != null && optionsArray.IsArray)
                    {
                        foreach (JsonObject option in optionsArray.GetChildren())
                        {
                            valueTypes.Add(new ValueTypeInfo
                            {
                                Name = option.GetString("displayName"),
                                Value = CheckForPathConvert(option.GetString("value")),
                                TranslationId = option.GetString("translationId")
                            });
                        }
                    }
                }
            }
            return valueTypes.ToArray();
        }

        /// <summary>
        /// Turns "&lt;plural&gt;/&lt;guid&gt;" into a configuration item path. Anything else is
        /// returned unchanged: more or fewer slashes, an unknown plural, or a non-Guid second part.
        /// For example "a/b/c" splits into three parts and stays as is.
        /// </summary>
        private static string CheckForPathConvert(string resourcePath)
        {
            if (String.IsNullOrEmpty(resourcePath))
                return resourcePath;
            var paths = resourcePath.Split(new char[] { '/' });
            if (paths.Length == 2)
            {
                var itemType = _nameConvert.ResourcePluralToItemType(paths[0], false);
                Guid id;
                if (itemType != null && Guid.TryParse(paths[1], out id))
                    return new ConfigurationItemPath(itemType, id).Path;

            }
            return resourcePath; // Of no conversion is possible
        }
        #endregion
        #region Class

        /// <summary>
        /// "related" values are joined with commas; every other array or path-list field is joined
        /// with semicolons.
        /// </summary>
        private static string ArraySeperator(string field)
        {
            if (field == "related")
                return ",";
            return ";";
        }

        /// <summary>
        /// Exact, case-sensitive membership test in the list of methods sent as POST, which
        /// IsAddMethod and IsRemoveMethod check first.
        /// </summary>
        private static bool MethodToBeHandledWithPost(string methodId)
        {
            return _methodsToBeHandledWithPost.Contains(methodId);
        }
        #endregion
    }
}
