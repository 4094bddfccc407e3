/*
 * Translates names between the Configuration API and the REST API: item types to and from plural
 * resource names and folder item types, property keys to and from REST field names, and method ids
 * to add/remove method ids and task names. Most lookups run over the static tables at the end of
 * the class, chiefly the Resources list, which is scanned linearly so that the first match wins.
 * Several conversions chain. ResourcePluralToItemType falls back to ChildFieldNameToItemType, and
 * ResourcePluralToSingular builds on ResourcePluralToItemType and FirstLower.
 * ConfigApiPathToResource and FolderItemTypeToResourcePlural strip a "Folder" suffix before
 * calling ItemTypeToResourcePlural. The tables are static, so every instance shares them, and
 * unknown names either throw ResourceNotFoundException or pass through unchanged, depending on the
 * method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// Helper methods to covert field names between RestApi and Configuration.
    /// </summary>
    internal class NameConvert : INameConvert
    {
        /// <summary>
        /// Tag groups for resources. GetTagFromResource returns a member's name as a string via
        /// ToString, so renaming a member changes the tag text that callers see.
        /// </summary>
        public enum TagGroups
        {
            Core,  // all "core" tasks that are mandatory
            Grouping, // device grouping tasks
            Events,   // event configuration tasks
            VAP,    // virtual access points and other optional building blocks
            Storage,  // storage configuration tasks
            DeviceConfig, // device configuration tasks
            Rule,    // rule configuration tasks
            Role,    // role configuration tasks
            Security,   // security configuration tasks (e.g. instantiating roles is not part of Role tasks
            Client,    // client configuration tasks
            RecordingServer,  // recording server configuration tasks
            WebRTC, // WebRTC configuration tasks
        }

        /// <summary>
        /// Gets displayName/name key
        /// </summary>
        public string GetDisplayNameKey(string itemType)
        {
            // Only item types listed in ItemTypeDisplayNameKey get a different key, so "User"
            // gives "name". Any other type, e.g. "Camera", falls through to "displayName".
            if (ItemTypeDisplayNameKey.TryGetValue(itemType, out var name))
                return name;

            return "displayName";
        }

        /// <summary>
        /// Suggest what valid root folder to use for post
        /// </summary>
        public string SupportRootFolderSuggest(string itemType)
        {
            // Precondition: call this only for item types where SupportRootFolder returned false.
            // For any other key the Dictionary indexer throws KeyNotFoundException. For example,
            // "PtzPreset" gives "cameras".
            return ItemTypesWithNoRootFolderSupport[itemType];
        }

        /// <summary>
        /// Check if the resource supports post to {root folder}
        /// </summary>
        public bool SupportRootFolder(string itemType)
        {
            // A type supports posting to the root folder exactly when it is absent from
            // ItemTypesWithNoRootFolderSupport. Adding a key there both disables root-folder posts
            // and supplies the suggestion that SupportRootFolderSuggest returns.
            return !ItemTypesWithNoRootFolderSupport.ContainsKey(itemType);
        }

        /// <summary>
        /// Returns true if resource only supports 4th level POST
        /// </summary>
        public bool OnlyFourthLevelPostSupported(string itemType)
        {
            // The set holds only "PtzPreset", so this is true for that exact, case-sensitive item
            // type alone.
            return ItemTypesWithOnlyFourthLevelPostSupport.Contains(itemType);
        }

        /// <summary>
        /// Support itemTypes
        /// </summary>
        public List<string> UnderstoodItemTypes
        {
            // Builds a new list in table order on every call, so callers can change the result
            // without touching the shared table.
            get { return Resources.Select(r => r.ItemType).ToList(); }
        }

        /// <inheritdoc />
        public string ResourcePluralToItemType(string resourceName) => ResourcePluralToItemType(resourceName, true);
        /// <inheritdoc />
        public string ResourcePluralToItemType(string resourceName, bool throwForInvalid)
        {
            // First pass: a case-insensitive match on the plural name, e.g. "Cameras" or "cameras"
            // gives "Camera".
            var recur = Resources.FirstOrDefault(r => r.ResourceNamePlural.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
            if (recur != null)
                return recur.ItemType;

            // Second pass accepts a singular by appending "s": "camera" becomes "cameras" and
            // matches "Camera".
            var tempName = resourceName + "s";
            recur = Resources.FirstOrDefault(r => r.ResourceNamePlural.Equals(tempName, StringComparison.OrdinalIgnoreCase));
            if (recur != null)
                return recur.ItemType;

            // A name starting with the exact lowercase prefix "clientProfile" that missed the
            // table gets its first letter upper-cased, e.g. "clientProfileFoo" gives
            // "ClientProfileFoo". Names such as "clientProfileLive" were already matched by the
            // first pass.
            if (resourceName.StartsWith("clientProfile", StringComparison.Ordinal))
                return 'C' + resourceName.Substring(1);

            // Last resort: the child field names, then a case-sensitive plural scan. The helper
            // returns its input unchanged when nothing matches, so equality with the input is the
            // not-found signal. For example, "generalSettings" gives "DeviceDriverSettings".
            var name = ChildFieldNameToItemType(resourceName);
            if (name != resourceName)
                return name;

            // With throwForInvalid false the method returns null instead, which
            // ResourcePluralToSingular relies on to detect unknown names.
            if (throwForInvalid)
                throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName), null);
            return null;
        }

        /// <inheritdoc />
        public string ResourcePluralToSingular(string resourceName)
        {
            // Known names are rebuilt from the item type, e.g. "cameras" gives "camera" and
            // "drarivelItems" gives "drarivelItem".
            var type = ResourcePluralToItemType(resourceName, false);
            // Unknown names fall back to TrimEnd, which strips every trailing 's', not just one,
            // e.g. "foos" gives "foo".
            if (type == null)
                return resourceName.TrimEnd('s');
            return FirstLower(type);
        }

        /// <inheritdoc />
        public virtual ResourceEntry GetResourcePlural(string resourceName)
        {
            // Unlike ResourcePluralToItemType, there is no singular or child-field fallback. Only
            // a case-insensitive exact plural match returns an entry, and anything else throws.
            var recur = Resources.FirstOrDefault(r => r.ResourceNamePlural.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
            if (recur != null)
                return recur;
            throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName), null);
        }

        /// <inheritdoc />
        public string ResourcePluralToFolderItemType(string resourceName)
        {
            // Uses the same two-pass lookup as ResourcePluralToItemType but returns the folder
            // type. The ClientProfile sub-resources such as "clientProfileLive" give
            // "ClientProfile" here.
            var recur = Resources.FirstOrDefault(r => r.ResourceNamePlural.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
            if (recur != null)
                return recur.ItemTypeFolder;

            var tempName = resourceName + "s";
            recur = Resources.FirstOrDefault(r => r.ResourceNamePlural.Equals(tempName, StringComparison.OrdinalIgnoreCase));
            if (recur != null)
                return recur.ItemTypeFolder;

            // There is no child-field fallback in this method, so names that miss both passes
            // always throw.
            throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName), null);
        }

        /// <inheritdoc />
        public string FolderItemTypeToResourcePlural(string folderItemType)
        {
            // A null or empty folder type means the top level and maps to "sites".
            if (string.IsNullOrEmpty(folderItemType))
                return "sites";

            // Strips a case-sensitive "Folder" suffix (6 characters): "CameraFolder" becomes
            // "Camera" and then "cameras". Because of this stripping, "InfoItemFolder" resolves
            // via "InfoItem" to "infoItems", not through the InfoItemFolder special case in
            // ItemTypeToResourcePlural.
            var itemType = folderItemType.EndsWith("Folder", StringComparison.Ordinal) ? folderItemType.Substring(0, folderItemType.Length - 6) : folderItemType;
            return ItemTypeToResourcePlural(itemType);
        }

        /// <summary>
        /// Translate the Configuration API ResourceType (ItemType) to Rest API
        /// </summary>
        /// <param name="itemType">ConfigurationItem.Path(child: a.ItemType / folder: a.ParentItemType) or inner folder here.ParentItemType</param>
        /// <returns>Resource name plural ready to be used with BaseUri</returns>
        public string ItemTypeToResourcePlural(string itemType)
        {
            // Empty, null and "System" all resolve to "sites" before the table is searched.
            if (string.IsNullOrEmpty(itemType) || itemType == "System")
                return "sites";
            // Checked before the table scan because "InfoItemFolder" is not an item type in
            // Resources and has its own resource name.
            if (itemType == "InfoItemFolder") // Exception
                return "itemInfoFolder";

            // Exact, case-sensitive match on the item type, where the first entry in list order
            // wins. For example, "Hardware" gives "hardware" and "DeviceDriverSettings" gives
            // "settings".
            var recur = Resources.FirstOrDefault(r => r.ItemType == itemType);
            if (recur != null)
                return recur.ResourceNamePlural;
            // Unknown item types throw rather than producing a guessed name.
            throw new ResourceNotFoundException("Unknown ItemType: " + itemType, null);
        }

        /// <summary>
        /// Unlike the plural lookup, the singular is not taken from Resources. Apart from the two
        /// special cases it is the item type with a lowered first letter. "Camera" gives "camera",
        /// and "DeviceDriverSettings" gives "deviceDriverSettings" even though its plural is
        /// "settings".
        /// </summary>
        public string ItemTypeToResourceSingular(string itemType)
        {
            if (string.IsNullOrEmpty(itemType) || itemType == "System")
                return "site";
            if (itemType == "InfoItemFolder") // Exception
                return "itemInfoFolder";

            return FirstLower(itemType);
        }

        ///<summary>
        /// Converts first letter to lower case but handles 'DRARIVEL'
        ///</summary>
        public static string FirstLower(string str)
        {
            // Returning early keeps the Substring calls below from running on an empty string,
            // where Substring(0, 1) would throw.
            if (str.Length == 0)
                return str;
            // Lower-cases the whole "DRARIVEL" prefix, e.g. "DRARIVELItem" gives "drarivelItem" rather than
            // "drariVelItem". Any other prefix matching "drarivel" case-insensitively is lower-cased the
            // same way.
            if (str.StartsWith("drarivel", StringComparison.OrdinalIgnoreCase))
                return str.Substring(0, 3).ToLowerInvariant() + str.Substring(3);
            // The default case lowers exactly one character: "Camera" gives "camera" and "PTZ"
            // gives "pTZ".
            return str.Substring(0, 1).ToLowerInvariant() + str.Substring(1);
        }

        /// <summary>
        /// Special: For some itemTypes need to know based on the method used
        /// </summary>
        public string PropertyKeyToField(string itemType, string key, string methodId)
        {
            // For AddDeviceGroup, the parameter names GroupName and GroupDescription are renamed
            // to Name and Description before casing, so they are cased like ordinary Name and
            // Description keys. FieldToPropertyKeyNameConvert performs the reverse step.
            if ((methodId != null) && (methodId == "AddDeviceGroup"))
            {
                if (key == "GroupName")
                    key = "Name";
                if (key == "GroupDescription")
                    key = "Description";
            }
            // Casing is suppressed only for AddDRARIVELItem; every other method, including a null
            // methodId, passes false.
            return PropertyKeyToField(itemType, key, methodId == "AddDRARIVELItem");
        }

        /// <summary>
        /// Fields used for AddDeviceGroup
        /// </summary>
        public string FieldToPropertyKeyNameConvert(string itemType, string[] methodIds, string key)
        {
            // Reverses the AddDeviceGroup renaming, but only for the "InvokeInfo" item type and
            // only when the first method id, not any later one, is AddDeviceGroup. Fields are
            // matched in lower case, e.g. "name" gives "GroupName".
            if ((itemType == "InvokeInfo") && (methodIds != null) && (methodIds.Length > 0) && (methodIds[0] == "AddDeviceGroup"))
            {
                if (key == "name")
                    return "GroupName";
                if (key == "description")
                    return "GroupDescription";
            }
            // Every other key is returned as given; this method applies no casing conversion.
            return key;
        }

        /// <summary>
        /// Converts a Configuration API property key to a REST field name. Whether casing applies
        /// at all is decided by RestApiConvert.CaseProperty.
        /// </summary>
        public string PropertyKeyToField(string itemType, string key, bool noCasing)
        {
            if (itemType == null)
                throw new ArgumentNullException(nameof(itemType));

            // When CaseProperty declines, the key is returned untouched. This check comes before
            // the empty-key check, so an empty key only throws when casing would have been
            // applied.
            if (!RestApiConvert.CaseProperty(itemType, key, noCasing))
                return key;
            
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));

            // For these settings-style item types, a key can be a setting path rather than a plain
            // name.
            if ((itemType == "DeviceDriverSettings") || 
                (itemType == "PTZ") || 
                (itemType == "Stream") ||
                (itemType == "HardwareDriverSettings") || 
                (itemType == "HardwarePtzDeviceSetting"))
            {
                // Keys containing '.', ':' or '/' are examined, but only '/' splits them. A key
                // with three or more '/'-separated parts is reduced to its second part, e.g.
                // "a/b/c" becomes "b". Keys such as "x.y" or "a/b" are kept whole.
                if (key.Contains('.') || key.Contains(':') || key.Contains('/'))
                {
                    var parts = key.Split('/');
                    if (parts.Length > 2) // 3 level deep setting group
                        key = parts[1];
                }
            }

            // Known acronyms are lowered as a whole: "PTZType" gives "ptzType", "HTTPPort" gives
            // "httpPort" and "AACBitrate" gives "aacBitrate". These checks run before the
            // all-upper-case test, so "PTZ" itself becomes "ptz".
            if (key.StartsWith("PTZ", StringComparison.Ordinal))
                return "ptz" + key.Substring(3);
            if (key.StartsWith("HTTP", StringComparison.Ordinal))
                return "http" + key.Substring(4);
            if (key.StartsWith("AAC", StringComparison.Ordinal))
                return "aac" + key.Substring(3);
            // Keys with no lower-case ASCII letter, such as "FPS" or "H264", are kept as they are.
            if (IsAllUpperCase(key))
                return key;
            // Every other key gets its first character lowered with the invariant culture, e.g.
            // "FrameRate" gives "frameRate".
            return (key[0].ToString() ?? "").ToLower(CultureInfo.InvariantCulture) + key.Substring(1);
        }

        private static bool IsAllUpperCase(string key)
        {
            // Matches when the key holds no character from a to z. Digits, punctuation and
            // non-ASCII letters pass, and an empty string also matches.
            return Regex.IsMatch(key, "^[^a-z]*$");
        }

        /// <inheritdoc />
        public string PropertyFieldToKey(string itemType, string field, bool noCasingOfDRARIVELItems)
        {
            // The axis names "pan", "tilt" and "zoom" are returned as they are, before
            // CaseProperty is even consulted.
            if (field == "pan" || field == "tilt" || field == "zoom")
                return field;

            // Same casing gate as PropertyKeyToField, with the flag passed straight through.
            if (!RestApiConvert.CaseProperty(itemType, field, noCasingOfDRARIVELItems))
                return field;

            // Inverse of the acronym rules in PropertyKeyToField: "ptzType" gives "PTZType",
            // "httpPort" gives "HTTPPort" and "aacBitrate" gives "AACBitrate".
            if (field.StartsWith("ptz", StringComparison.Ordinal))
                return "PTZ" + field.Substring(3);
            if (field.StartsWith("http", StringComparison.Ordinal))
                return "HTTP" + field.Substring(4);
            if (field.StartsWith("aac", StringComparison.Ordinal))
                return "AAC" + field.Substring(3);
            // Otherwise the first character is upper-cased, e.g. "frameRate" gives "FrameRate".
            // All-upper-case keys like "FPS" survive the round trip unchanged. The '/' path
            // reduction in PropertyKeyToField has no counterpart here.
            return (field[0].ToString() ?? "").ToUpper(CultureInfo.InvariantCulture) + field.Substring(1);
        }

        /// <summary>
        /// Determines add methodId based on list of methodIds
        /// </summary>
        public string GetAddMethodId(string[] methodIds, string itemType)
        {
            // A null list gives null without building any candidate names.
            if (methodIds != null)
            {
                // "SaveSearches" method ids use the singular form, so the candidate becomes
                // "AddSaveSearch".
                if (itemType == "SaveSearches")
                    itemType = "SaveSearch";

                string addMethodId;
                // BasicOwnerInformation uses the shortened method id "AddBasicOwnerInfo".
                if (itemType == "BasicOwnerInformation")
                    addMethodId = "AddBasicOwnerInfo";
                else
                    addMethodId = "Add" + itemType;

                // The methodIds are not consistently named
                string otherAdd1 = "MethodIdAdd" + itemType;
                // The two device-group ids are accepted whatever the item type is.
                string otherAdd2 = "AddDeviceGroup"; 
                string otherAdd3 = "AddDeviceGroupMember"; 
                
                // Method ids are checked in list order with ordinal, case-sensitive comparison,
                // and the first one matching any candidate wins. For example, "Camera" with
                // ["GetSettings", "AddCamera"] gives "AddCamera".
                foreach (string m in methodIds)
                {
                    if (m == addMethodId || m == otherAdd1 || m == otherAdd2 || m == otherAdd3)
                        return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines remove methodId based on list of methodIds
        /// </summary>
        public string GetRemoveMethodId(string[] methodIds, string itemType)
        {
            // Applies the same item-type normalization as GetAddMethodId.
            if (itemType == "SaveSearches")
                itemType = "SaveSearch";

            string removeMethodId;
            if (itemType == "BasicOwnerInformation")
                removeMethodId = "RemoveBasicOwnerInfo";
            else
                removeMethodId = "Remove" + itemType;

            // Both the "Remove" and "Delete" prefixes are accepted for the item's own method id.
            string deleteMethodId = "Delete" + itemType;

            string otherRemove1 = "RemoveDeviceGroup";
            string otherRemove2 = "RemoveDeviceGroupMember";

            if (methodIds != null)
            {
                foreach (string m in methodIds)
                {
                    // Direct matches and the device-group ids return immediately, in list order.
                    if (m == removeMethodId || m == deleteMethodId || m == otherRemove1 || m == otherRemove2)
                        return m;
                    // A "MethodId" prefix is matched case-insensitively and stripped, and the rest
                    // must equal the remove or delete id exactly. For example, for "Camera",
                    // "MethodIdDeleteCamera" is returned as is.
                    if (m.StartsWith("MethodId", StringComparison.OrdinalIgnoreCase))
                    {
                        if (m.Substring("MethodId".Length) == removeMethodId ||
                            m.Substring("MethodId".Length) == deleteMethodId)
                            return m;
                    }
                }
            }

            // Returns null when there is no match or the list is null.
            return null;
        }

        /// <summary>
        /// Translate ConfigurationApi path to a resource target. Resource target is what is used to access it when using RestApi
        /// </summary>
        public string ConfigApiPathToResource(string path)
        {
            // The short form returns only the plural resource name, with no leading slash or id.
            return ConfigApiPathToResource(path, false);
        }

        /// <summary>
        /// Translate ConfigurationApi path to a resource target (Resource target is what is used to access it when using RestApi)
        /// </summary>
        /// <param name="configApiPath"></param>
        /// <param name="full">Include Config API path</param>
        public string ConfigApiPathToResource(string configApiPath, bool full)
        {
            // ConfigurationItemPath parses the path string, and its Id, ItemType, ParentItemType
            // and IsFolder drive the rest of the conversion.
            var path = new ConfigApi.ConfigurationItemPath(configApiPath);
            string id = path.Id;
            string itemType = path.ItemType;
            // Folder paths carry a folder item type, and stripping the suffix case-insensitively
            // lets "CameraFolder" resolve to "cameras".
            if (itemType.EndsWith("Folder", StringComparison.OrdinalIgnoreCase))
                itemType = itemType.Substring(0, itemType.Length - "Folder".Length);
            // "System" becomes empty, and ItemTypeToResourcePlural maps both to "sites".
            if (itemType == "System")
                itemType = "";
            string resource = ItemTypeToResourcePlural(itemType);
            if (!full)
                return resource;
            // A folder at the top level or under System gives "/cameras". A folder under another
            // item gives "hardware/{Id}/cameras", built from the parent type's plural, which is
            // not suffix-stripped. A non-folder item gives "/cameras/{Id}".
            if (path.IsFolder)
            {
                if (string.IsNullOrEmpty(path.ParentItemType) || path.ParentItemType == "System")
                    return "/" + resource;
                else
                    return ItemTypeToResourcePlural(path.ParentItemType) + "/" + id + "/" + resource;
            }
            else
                return "/" + resource + "/" + id;
        }

        /// <summary>
        /// Child field plural name is deviates from the field plural name
        /// </summary>
        public string ChildItemTypeToFieldName(string childItemType)
        {
            // Only the item types in ChildItemTypeNames have a child field name different from
            // their own name, e.g. "DeviceDriverSettings" gives "generalSettings". Any other type
            // is returned unchanged.
            string name;
            if (ChildItemTypeNames.TryGetValue(childItemType, out name))
                return name;
            return childItemType;
        }

        /// <summary>
        /// Child field plural name is deviates from the field plural name
        /// </summary>
        public string ChildFieldNameToItemType(string childFieldName)
        {
            // Reverse lookup, first over the dictionary values and then over Resources.
            foreach (var childItemType in ChildItemTypeNames)
            {
                if (childItemType.Value == childFieldName)
                    return childItemType.Key;
            }

            // A case-sensitive plural match, or a plural equal to the field name plus "s", e.g.
            // "camera" gives "Camera". The first entry in list order wins.
            foreach (var childItemType in Resources)
            {
                if (childItemType.ResourceNamePlural == childFieldName ||
                    childItemType.ResourceNamePlural == childFieldName + "s")
                    return childItemType.ItemType;
            }
            // Returning the input unchanged signals "not found"; ResourcePluralToItemType detects
            // this by comparing the result with its input.
            return childFieldName;
        }

        /// <summary>
        /// Maps a method id to its task name
        /// </summary>
        public string MethodIdToTask(string methodId)
        {
            string taskNameName;
            // Method ids without a mapping are their own task name.
            if (MethodToTasks.TryGetValue(methodId, out taskNameName))
                return taskNameName;
            return methodId;
        }

        public string TaskToMethodId(string task)
        {
            // Linear reverse search over the values, returning the first match in enumeration
            // order; unknown tasks pass through unchanged.
            foreach (var method in MethodToTasks)
            {
                if (method.Value == task)
                    return method.Key;
            }
            return task;
        }

        public static string GetTagFromResource(string resourcePath)
        {
            // Only the first '/'-separated segment counts, so "cameras/{id}/streams" gives the tag
            // of "cameras", "DeviceConfig". A path starting with '/' has an empty first segment
            // and gives null.
            var resources = resourcePath.Split('/');
            var resource = resources[0];
            // Resources without a tag entry, such as "viewItems", give null, and the lookup is
            // case-sensitive.
            if (ResourcePluralTags.ContainsKey(resource))
                return ResourcePluralTags[resource].ToString();
            return null;
        }

        public bool HasMultipleChildItems(string itemType)
        {
            // Exact, case-sensitive list search.
            return _multipleChildItemTypes.Contains(itemType);
        }

        /// <summary>
        /// Item types for which HasMultipleChildItems returns true. The list is internal, static
        /// and not readonly, so every instance shares it.
        /// </summary>
        internal static List<string> _multipleChildItemTypes = new List<string>
            {
                "DeviceDriverSettings", "Stream", "Claim", "SystemAddress", "HardwareDeviceEvent", "SiteAddress",
                "ViewItem", "PatrollingEntry", "TimeProfileAppointmentRoot", "TimeProfileAppointmentVariance",
                "TimeProfileAppointmentRecur", "LicenseInstalledProduct", "LicenseOverviewAll", "LicenseDetail",
                "LicenseFeature", "HardwareDeviceEvent", "Task", "PtzPreset", "HardwarePtzDeviceSetting", "User",
                "Camera", "Microphone", "Metadata", "Speaker", "Output", "InputEvent"
            };

        /// <summary>
        /// The central table, where each entry links an item type, its folder item type and the
        /// plural REST resource name. Lookups scan it with FirstOrDefault, so for a repeated key
        /// the earliest entry wins and order matters. The ClientProfile sub-resources use
        /// "ClientProfile" as their folder type.
        /// </summary>
        private static readonly List<ResourceEntry> Resources = new List<ResourceEntry>
        {
            new ResourceEntry("AccessControlGroup", "AccessControlGroupFolder", "accessControlGroups"),
            new ResourceEntry("AccessControlSystem", "AccessControlSystemFolder", "accessControlSystems"),
            new ResourceEntry("AccessControlUnit", "AccessControlUnitFolder", "accessControlUnits"),
            new ResourceEntry("AccessControlRuleGroup", "", "accessControlRuleGroups"),
            new ResourceEntry("AlarmDefinition", "AlarmDefinitionFolder", "alarmDefinitions"),
            new ResourceEntry("AnalyticsEvent", "AnalyticsEventFolder", "analyticsEvents"),
            new ResourceEntry("ArchiveStorage", "ArchiveStorageFolder", "archiveStorages"),
            new ResourceEntry("ArchiveStorageInformation", "ArchiveStorageInformationFolder", "archiveStorageInformation"),  
            new ResourceEntry("ArchiveSchedule", "ArchiveScheduleFolder", "archiveSchedules"),
            new ResourceEntry("AudioMessage", "AudioMessageFolder", "audioMessages"),
            new ResourceEntry("BasicUser", "BasicUserFolder", "basicUsers"),
            new ResourceEntry("BasicOwnerInformation", "BasicOwnerInformationFolder", "owner"),
            new ResourceEntry("Camera", "CameraFolder", "cameras"),
            new ResourceEntry("CameraGroup", "CameraGroupFolder", "cameraGroups"),
            new ResourceEntry("Claim", "ClaimFolder", "claims"),
            new ResourceEntry("RegisteredClaim", "RegisteredClaimFolder", "registeredClaims"),
            new ResourceEntry("ClientSettings", "ClientSettingsFolder", "clientSettings"),
            new ResourceEntry("ClientProfile", "ClientProfileFolder", "clientProfiles"),
            new ResourceEntry("ClientProfileAccessControl", "ClientProfile", "clientProfileAccessControl"),             
            new ResourceEntry("ClientProfileAdvanced", "ClientProfile", "clientProfileAdvanced"),                   
            new ResourceEntry("ClientProfileAlarmManager", "ClientProfile", "clientProfileAlarmManager"),
            new ResourceEntry("ClientProfileExport", "ClientProfile", "clientProfileExport"),
            new ResourceEntry("ClientProfileGeneral", "ClientProfile", "clientProfileGeneral"),
            new ResourceEntry("ClientProfileGisMap", "ClientProfile", "clientProfileGisMap"),
            new ResourceEntry("ClientProfileLive", "ClientProfile", "clientProfileLive"),
            new ResourceEntry("ClientProfilePlayback", "ClientProfile", "clientProfilePlayback"),
            new ResourceEntry("ClientProfileSetup", "ClientProfile", "clientProfileSetup"),
            new ResourceEntry("ClientProfileTimeline", "ClientProfile", "clientProfileTimeline"),
            new ResourceEntry("ClientProfileViewLayouts", "ClientProfile", "clientProfileViewLayouts"),
            new ResourceEntry("Compressor", "CompressorFolder", "compressors"),
            new ResourceEntry("CustomProperties", "CustomPropertiesFolder", "customProperties"),
            new ResourceEntry("CustomSettingGlobal", "", "customSettingGlobal"),
            new ResourceEntry("CustomSettingUser", "", "customSettingUser"),
            new ResourceEntry("DeviceDriverSettings", "DeviceDriverSettingsFolder", "settings"),
            new ResourceEntry("FailoverGroup", "FailoverGroupFolder", "failoverGroups"),
            new ResourceEntry("FailoverRecorder", "FailoverRecorderFolder", "failoverRecorders"),
            new ResourceEntry("EventTypeGroup", "EventTypeGroupFolder", "eventTypeGroups"),
            new ResourceEntry("EventType", "EventTypeFolder", "eventTypes"),
            new ResourceEntry("EvidenceLockProfile", "EvidenceLockProfileFolder", "evidenceLockProfiles"),
            new ResourceEntry("External", "ExternalFolder", "externals"),
            new ResourceEntry("FindSaveSearches", "", "findSaveSearches"),
            new ResourceEntry("FisheyeLens", "FisheyeLensFolder", "fisheyeLens"),
            new ResourceEntry("GenericEvent", "GenericEventFolder", "genericEvents"),
            new ResourceEntry("GenericEventDataSource", "GenericEventDataSourceFolder", "genericEventDataSources"),
            new ResourceEntry("GisMapLocation", "GisMapLocationFolder", "gisMapLocations"),
            new ResourceEntry("Hardware", "HardwareFolder", "hardware"),
            new ResourceEntry("HardwareDriver", "HardwareDriverFolder", "hardwareDrivers"),
            new ResourceEntry("HardwareDeviceEvent", "HardwareDeviceEventFolder", "hardwareDeviceEvents"),
            new ResourceEntry("HardwareDriverSettings", "HardwareDriverSettingsFolder", "hardwareDriverSettings"),
            new ResourceEntry("HardwarePtzSettings", "HardwarePtzSettingsFolder", "hardwarePtzSettings"),
            new ResourceEntry("HardwarePtzDeviceSetting", "HardwarePtzDeviceSettingFolder", "hardwarePtzDeviceSettings"),
            new ResourceEntry("InfoItem", "InfoItemFolder", "infoItems"),
            new ResourceEntry("InputEvent", "InputEventFolder", "inputEvents"),
            new ResourceEntry("InputEventGroup", "InputEventGroupFolder", "inputEventGroups"),
            new ResourceEntry("Layout", "LayoutFolder", "layouts"),
            new ResourceEntry("LayoutGroup", "LayoutGroupFolder", "layoutGroups"),
            new ResourceEntry("LprMatchList", "LprMatchListFolder", "lprMatchLists"),
            new ResourceEntry("LicenseInformation", "LicenseInformationFolder", "licenseInformations"),
            new ResourceEntry("LicenseInstalledProduct", "LicenseInstalledProductFolder", "licenseInstalledProducts"),
            new ResourceEntry("LicenseOverviewAll", "LicenseOverviewAllFolder", "licenseOverviewAll"),
            new ResourceEntry("LicenseDetail", "LicenseDetailFolder", "licenseDetails"),
            new ResourceEntry("LicenseFeature", "", "licenseProperties"),
            new ResourceEntry("LoginProvider", "LoginProviderFolder", "loginProviders"),
            new ResourceEntry("MailNotificationProfile", "MailNotificationProfileFolder", "mailNotificationProfiles"),
            new ResourceEntry("Matrix", "MatrixFolder", "matrix"),
            new ResourceEntry("Metadata", "MetadataFolder", "metadata"),
            new ResourceEntry("MetadataGroup", "MetadataGroupFolder", "metadataGroups"),
            new ResourceEntry("Microphone", "MicrophoneFolder", "microphones"),
            new ResourceEntry("MicrophoneGroup", "MicrophoneGroupFolder", "microphoneGroups"),
            new ResourceEntry("DRARIVELKind", "DRARIVELKindFolder", "drarivelKinds"),
            new ResourceEntry("DRARIVELItem","DRARIVELItemFolder", "drarivelItems"),
            new ResourceEntry("MotionDetection", "MotionDetectionFolder", "motionDetections"),
            new ResourceEntry("", "", "sites"),
            new ResourceEntry("Monitor", "MonitorFolder", "monitors"),
            new ResourceEntry("MonitorPreset", "MonitorPresetFolder", "monitorPresets"),
            new ResourceEntry("Output", "OutputFolder", "outputs"),
            new ResourceEntry("OutputGroup", "OutputGroupFolder", "outputGroups"),
            new ResourceEntry("PatrollingProfile", "PatrollingProfileFolder", "patrollingProfiles"),
            new ResourceEntry("PatrollingEntry", "PatrollingEntryFolder", "patrollingEntry"),
            new ResourceEntry("PtzPreset", "PtzPresetFolder", "ptzPresets"),
            new ResourceEntry("PTZ", "", "ptz"),
            new ResourceEntry("PTZSessionTimeout", "PTZSessionTimeoutFolder", "ptzSessionTimeouts"),
            new ResourceEntry("PrivacyProtection", "PrivacyProtectionFolder", "privacyProtections"),
            new ResourceEntry("RecordingServerFailover", "RecordingServerFailoverFolder", "recordingServerFailovers"),
            new ResourceEntry("RecordingServer", "RecordingServerFolder", "recordingServers"),
            new ResourceEntry("RecordingServerMulticast", "RecordingServerMulticastFolder", "recordingServerMulticasts"),
            new ResourceEntry("Role", "RoleFolder", "roles"),
            new ResourceEntry("Rule", "RuleFolder", "rules"),
            new ResourceEntry("SaveSearches", "SaveSearchesFolder", "saveSearches"),
            new ResourceEntry("Server", "ServerFolder", "servers"),
            new ResourceEntry("Speaker", "SpeakerFolder", "speakers"),
            new ResourceEntry("Storage", "StorageFolder", "storages"),
            new ResourceEntry("StorageInformation", "StorageInformationFolder", "storageInformation"),
            new ResourceEntry("Site", "SiteFolder", "childSites"),
            new ResourceEntry("SiteAddress", "SiteAddressFolder", "siteAddresses"),
            new ResourceEntry("StateGroup", "StateGroupFolder", "stateGroups"),
            new ResourceEntry("Stream", "StreamFolder", "streams"),
            new ResourceEntry("SpeakerGroup", "SpeakerGroupFolder", "speakerGroups"),
            new ResourceEntry("SystemAddress", "SystemAddressFolder", "systemAddresses"),
            new ResourceEntry("Task", "TaskFolder", "tasks"),
            new ResourceEntry("TimeProfile", "TimeProfileFolder", "timeProfiles"),
            new ResourceEntry("TimeProfileAppointmentRoot", "", "timeProfileAppointmentRoot"),
            new ResourceEntry("TimeProfileAppointmentRecur", "", "timeProfileAppointmentRecur"),
            new ResourceEntry("TimeProfileAppointmentVariance", "", "timeProfileAppointmentVariance"),
            new ResourceEntry("TimeProfileSunclock", "", "timeProfileSunclock"),
            new ResourceEntry("ToolOption", "ToolOptionFolder", "toolOptions"),
            new ResourceEntry("Unknown", "", "unknown"),
            new ResourceEntry("User", "UserFolder", "users"),
            new ResourceEntry("UserDefinedEvent", "UserDefinedEventFolder", "userDefinedEvents"),
            new ResourceEntry("VideoWall", "VideoWallFolder", "videoWalls"),
            new ResourceEntry("VideoWallPreset", "VideoWallPresetFolder", "videoWallPresets"),
            new ResourceEntry("View", "ViewFolder", "views"),
            new ResourceEntry("ViewItem", "ViewItemFolder", "viewItems"),
            new ResourceEntry("ViewGroup", "ViewGroupFolder", "viewGroups")
        };

        /// <summary>
        /// Keys are item types that cannot be posted to a root folder, and each value is the parent
        /// resource that SupportRootFolderSuggest returns, e.g. "Layout" to "layoutGroups" and
        /// "Stream" to "cameras". Lookups are case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, string> ItemTypesWithNoRootFolderSupport = new Dictionary<string, string>
            {
                {"Layout" , "layoutGroups"},
                {"HardwareDriver" , "recordingServers"},
                {"Storage" , "recordingServers"},
                {"ArchiveStorage" , "recordingServers"},
                {"VideoWallPreset" , "videoWalls"},
                {"FindSaveSearches" , "saveSearches"},
                {"User" , "roles"},
                {"Claim" , "roles"},
                {"RegisteredClaim" , "loginProviders"},
                {"PtzPreset" , "cameras"},
                {"ClientSettings" , "cameras"},
                {"settings" , "cameras"},
                {"Stream" , "cameras"},
                {"PtzPresets" , "cameras"},
                {"MotionDetection" , "cameras"},
                {"PrivacyProtection" , "cameras"},
                {"CustomProperties" , "cameras"},
                {"HardwareDeviceEvent" , "cameras"},
                {"CustomSettingGlobal" , ""},
                {"CustomSettingUser" , ""},
                {"LicenseFeature", ""}
            };

        /// <summary>
        /// Read by OnlyFourthLevelPostSupported.
        /// </summary>
        private static readonly HashSet<string> ItemTypesWithOnlyFourthLevelPostSupport = new HashSet<string>
            {
                "PtzPreset"
            };

        /// <summary>
        /// Maps a plural resource name, meaning the first path segment, to the tag group that
        /// GetTagFromResource reports. Keys must match the ResourceNamePlural spelling exactly,
        /// case included.
        /// </summary>
        private static readonly Dictionary<string, TagGroups> ResourcePluralTags = new Dictionary<string, TagGroups>
        {
            {"childSites", TagGroups.Core},
            {"registeredClaims", TagGroups.Core},
            {"licenseInformations", TagGroups.Core},
            {"licenseInstalledProducts", TagGroups.Core},
            {"licenseOverviewAll", TagGroups.Core},
            {"licenseDetails", TagGroups.Core},
            {"licenseProperties", TagGroups.Core},
            {"loginProviders", TagGroups.Core},
            {"owner", TagGroups.Core},
            {"matrix", TagGroups.Core},
            {"patrollingProfiles", TagGroups.Core},
            {"sites", TagGroups.Core},
            {"siteAddresses", TagGroups.Core},
            {"systemAddresses", TagGroups.Core},
            {"tasks", TagGroups.Core},
            {"toolOptions", TagGroups.Core},
            {"translations", TagGroups.Core},
            {"infoItems", TagGroups.Core},
            {"compressors", TagGroups.Core},
            {"mailNotificationProfiles", TagGroups.Core},
            {"servers", TagGroups.Core},

            {"clientSettings", TagGroups.Client},
            {"clientProfiles", TagGroups.Client},
            {"gisMapLocations", TagGroups.Client},
            {"layouts", TagGroups.Client},
            {"layoutGroups", TagGroups.Client},
            {"monitors", TagGroups.Client},
            {"monitorPresets", TagGroups.Client},
            {"saveSearches", TagGroups.Client},
            {"findSaveSearches", TagGroups.Client},
            {"fisheyeLens", TagGroups.Client},
            {"videoWalls", TagGroups.Client},
            {"videoWallPresets", TagGroups.Client},
            {"views", TagGroups.Client},
            {"viewGroups", TagGroups.Client},
            {"customSettingGlobal", TagGroups.Client},
            {"customSettingUser", TagGroups.Client},
            {"evidenceLockProfiles", TagGroups.Client},

            {"cameras", TagGroups.DeviceConfig},
            {"customProperties", TagGroups.DeviceConfig},
            {"hardware", TagGroups.DeviceConfig},
            {"hardwareDriverSettings", TagGroups.DeviceConfig},
            {"hardwareDeviceEvents", TagGroups.DeviceConfig},
            {"hardwarePtzSettings", TagGroups.DeviceConfig},
            {"hardwarePtzDeviceSettings", TagGroups.DeviceConfig},
            {"inputEvents", TagGroups.DeviceConfig},
            {"metadata", TagGroups.DeviceConfig},
            {"microphones", TagGroups.DeviceConfig},
            {"motionDetections", TagGroups.DeviceConfig},
            {"outputs", TagGroups.DeviceConfig},
            {"ptzPresets", TagGroups.DeviceConfig},
            {"privacyProtections", TagGroups.DeviceConfig},
            {"settings", TagGroups.DeviceConfig},
            {"speakers", TagGroups.DeviceConfig},
            {"streams", TagGroups.DeviceConfig},

            {"analyticsEvents", TagGroups.Events},
            {"externals", TagGroups.Events},
            {"genericEvents", TagGroups.Events},
            {"genericEventDataSources", TagGroups.Events},
            {"userDefinedEvents", TagGroups.Events},
            {"eventTypeGroups", TagGroups.Events},
            {"eventTypes", TagGroups.Events},
            {"stateGroups", TagGroups.Events},

            {"cameraGroups", TagGroups.Grouping},
            {"inputEventGroups", TagGroups.Grouping},
            {"metadataGroups", TagGroups.Grouping},
            {"microphoneGroups", TagGroups.Grouping},
            {"outputGroups", TagGroups.Grouping},
            {"speakerGroups", TagGroups.Grouping},

            {"basicUsers", TagGroups.Security},
            {"claims", TagGroups.Security},
            {"roles", TagGroups.Security},
            {"users", TagGroups.Security},

            {"rules", TagGroups.Rule},
            {"audioMessages", TagGroups.Rule},
            {"timeProfiles", TagGroups.Rule},

            {"failoverGroups", TagGroups.RecordingServer},
            {"failoverRecorders", TagGroups.RecordingServer},
            {"hardwareDrivers", TagGroups.RecordingServer},
            {"recordingServers", TagGroups.RecordingServer},
            {"recordingServerFailovers", TagGroups.RecordingServer},
            {"recordingServerMulticasts", TagGroups.RecordingServer},
            {"archiveSchedules", TagGroups.RecordingServer},
            {"archiveStorages", TagGroups.RecordingServer},
            {"archiveStorageInformation", TagGroups.RecordingServer},
            {"storages", TagGroups.RecordingServer},
            {"storageInformation", TagGroups.RecordingServer},

            {"accessControlGroups", TagGroups.VAP},
            {"accessControlSystems", TagGroups.VAP},
            {"accessControlUnits", TagGroups.VAP},
            {"alarmDefinitions", TagGroups.VAP},
            {"lprMatchLists", TagGroups.VAP},
            {"drarivelKinds", TagGroups.VAP},
            {"drarivelItems", TagGroups.VAP}
        };

        /// <summary>
        /// Item types whose child field name differs from the item type. The table is used in both
        /// directions, so its values must stay unique for ChildFieldNameToItemType to be
        /// unambiguous.
        /// </summary>
        private static readonly Dictionary<string, string> ChildItemTypeNames = new Dictionary<string, string>
        {
            {"DeviceDriverSettings", "generalSettings"},
            {"PTZ", "ptz"},
            {"PTZSettings", "ptzSettings"},
            {"PTZSessionTimeout", "ptzSessionTimeout"}
        };

        /// <summary>
        /// Method id to task name, read by MethodIdToTask and in reverse by TaskToMethodId. Values
        /// must stay unique for the reverse lookup to be well defined.
        /// </summary>
        private static readonly Dictionary<string, string> MethodToTasks = new Dictionary<string, string>
        {
            { "GetDevicesUsingStorage", "GetAnyUsingStorage" },
            { "GetOtherDevicesWithMediaOnRecorder", "GetOtherWithMediaOnRecorder" },
            { "ChangeDeviceRecordingStorage", "ChangeRecordingStorage" }
        };

        /// <summary>
        /// Item types whose display-name property key is not "displayName", read by
        /// GetDisplayNameKey.
        /// </summary>
        private static readonly Dictionary<string, string> ItemTypeDisplayNameKey = new Dictionary<string, string>
        {
            { "User", "name" }
        };

    }
}
