/*
 * Translates names between the Configuration API and the REST API: item types and folder types to
 * plural resource names and back, property keys to JSON field names and back, method ids to task
 * names, and Configuration API paths to REST paths. A static table of ResourceEntry rows drives
 * most lookups. Smaller static dictionaries cover parent resources, documentation tags, child
 * field names, task aliases and display-name keys. Lookups by plural resource name ignore case,
 * while lookups by item type are ordinal and case-sensitive. Several lookups fall back to the
 * input name when nothing matches, and others throw ResourceNotFoundException, which is declared
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    /// <summary>
    /// One row of the resource table, linking a Configuration API item type, its folder item type
    /// and the REST plural resource name. Empty strings stand for a missing item type or folder, as
    /// in the "sites" row.
    /// </summary>
    internal class ResourceEntry
    {
        public string ItemType { get; }
        /// <summary>
        /// Returned by ResourcePluralToFolderItemType. It is empty for rows without a folder, such
        /// as "ptz". It is "ClientProfile" rather than a folder name for the ClientProfile* rows.
        /// </summary>
        public string ItemTypeFolder { get; }
        /// <summary>
        /// Compared case-insensitively by ResourcePluralToItemType, GetResourcePlural and
        /// ResourcePluralToFolderItemType, but with ordinal equality by ChildFieldNameToItemType.
        /// </summary>
        public string ResourceNamePlural { get; }

        /// <summary>
        /// Stores the three values as given, with no validation, so empty strings are accepted as
        /// real values.
        /// </summary>
        public ResourceEntry(string itemType, string itemTypeFolder, string resourceNamePlural)
        {
            ItemType = itemType;
            ItemTypeFolder = itemTypeFolder;
            ResourceNamePlural = resourceNamePlural;
        }
    }

    /// <summary>
    /// All lookup state is static and shared by every instance, so instances differ in nothing and
    /// need no setup or call order. Only _multipleChildItemTypes is not readonly.
    /// </summary>
    internal class NameConvert : INameConvert
    {
        //add new Resource here, and the path will be supported in the RestApi interface
        private static readonly List<ResourceEntry> Resources = new List<ResourceEntry>
        {
            new ResourceEntry("AccessControlSystem", "AccessControlSystemFolder", "accessControlSystems"),
            new ResourceEntry("AccessControlUnit", "AccessControlUnitFolder", "accessControlUnits"),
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
            new ResourceEntry("CustomProperties", "CustomPropertiesFolder", "customProperties"),
            new ResourceEntry("CustomSettingGlobal", "", "customSettingGlobal"),
            new ResourceEntry("CustomSettingUser", "", "customSettingUser"),
            new ResourceEntry("DeviceDriverSettings", "DeviceDriverSettingsFolder", "settings"),
            new ResourceEntry("FailoverGroup", "FailoverGroupFolder", "failoverGroups"),
            new ResourceEntry("FailoverRecorder", "FailoverRecorderFolder", "failoverRecorders"),
            new ResourceEntry("EventTypeGroup", "EventTypeGroupFolder", "eventTypeGroups"),
            new ResourceEntry("EventType", "EventTypeFolder", "eventTypes"),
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
            new ResourceEntry("LoginProvider", "LoginProviderFolder", "loginProviders"),
            new ResourceEntry("Matrix", "MatrixFolder", "matrix"),
            new ResourceEntry("Metadata", "MetadataFolder", "metadata"),
            new ResourceEntry("MetadataGroup", "MetadataGroupFolder", "metadataGroups"),
            new ResourceEntry("Microphone", "MicrophoneFolder", "microphones"),
            new ResourceEntry("MicrophoneGroup", "MicrophoneGroupFolder", "microphoneGroups"),
            new ResourceEntry("DRARIVELKind", "DRARIVELKindFolder", "drarivelKinds"),
            new ResourceEntry("DRARIVELItem", "DRARIVELItemFolder", "drarivelItems"),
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
            new ResourceEntry("ViewGroup", "ViewGroupFolder", "viewGroups"),
        };

        //add new items, where the folder is not in the root if whole system, Can only NET some above end points to be auto generated     
        private static readonly Dictionary<string, string> ItemTypesWithNoRootFolderSupport = new Dictionary<string, string>
        {
            {"Layout", "layoutGroups"},
            {"HardwareDriver", "recordingServers"},
            {"Storage", "recordingServers"},
            {"ArchiveStorage", "recordingServers"},
            {"VideoWallPreset", "videoWalls"},
            {"FindSaveSearches", "SaveSearches"},
            {"User", "roles"},
            {"Claim", "roles"},
            {"RegisteredClaim", "loginProviders"},
            {"PtzPreset", "cameras"},
            {"ClientSettings", "cameras"},
            {"settings", "cameras"},
            {"Stream", "cameras"},
            {"PtzPresets", "cameras"},
            {"MotionDetection", "cameras"},
            {"PrivacyProtection", "cameras"},
            {"CustomProperties", "cameras"},
            {"HardwareDeviceEvent", "cameras"},
            {"CustomSettingGlobal", ""},
            {"CustomSettingUser", ""},
        };

        /// <summary>
        /// The enum member names are the tag strings returned by GetTagFromResource through
        /// ToString. Storage and WebRTC are not assigned to any resource in ResourcePluralTags, so
        /// that method never returns them.
        /// </summary>
        public enum TagGroups
        {
            Core,
            Grouping,
            Events,
            VAP,
            Storage,
            DeviceConfig,
            Rule,
            Role,
            Client,
            RecordingServer,
            WebRTC
        }

        /// <summary>
        /// Maps the first segment of a resource path to a documentation tag; keys are matched
        /// case-sensitively. A duplicate key would throw when the type initializes, so each plural
        /// may appear only once. Plurals missing here, such as "ptz" or "unknown", give a null tag.
        /// </summary>
        private static readonly Dictionary<string, TagGroups> ResourcePluralTags = new Dictionary<string, TagGroups>
        {
            {"childSites", TagGroups.Core },
            {"registeredClaims", TagGroups.Core },
            {"licenseInformations", TagGroups.Core },
            {"licenseInstalledProducts", TagGroups.Core },
            {"licenseOverviewAll", TagGroups.Core },
            {"licenseDetails", TagGroups.Core },
            {"loginProviders", TagGroups.Core },
            {"owner", TagGroups.Core },
            {"matrix", TagGroups.Core },
            {"patrollingProfiles", TagGroups.Core },
            {"sites", TagGroups.Core },
            {"siteAddresses", TagGroups.Core },
            {"systemAddresses", TagGroups.Core },
            {"tasks", TagGroups.Core },
            {"toolOptions", TagGroups.Core },
            {"translations", TagGroups.Core },
            {"infoItems", TagGroups.Core },

            {"clientSettings", TagGroups.Client },
            {"clientProfiles", TagGroups.Client },
            {"gisMapLocations", TagGroups.Client },
            {"layouts", TagGroups.Client },
            {"layoutGroups", TagGroups.Client },
            {"monitors", TagGroups.Client },
            {"monitorPresets", TagGroups.Client },
            {"saveSearches", TagGroups.Client },
            {"findSaveSearches", TagGroups.Client },
            {"videoWalls", TagGroups.Client },
            {"videoWallPresets", TagGroups.Client },
            {"views", TagGroups.Client },
            {"viewGroups", TagGroups.Client },
            {"customSettingGlobal", TagGroups.Client },
            {"customSettingUser", TagGroups.Client },

            {"cameras", TagGroups.DeviceConfig },
            {"customProperties", TagGroups.DeviceConfig },
            {"hardware", TagGroups.DeviceConfig },
            {"hardwareDriverSettings", TagGroups.DeviceConfig },
            {"hardwareDeviceEvents", TagGroups.DeviceConfig },
            {"hardwarePtzSettings", TagGroups.DeviceConfig },
            {"hardwarePtzDeviceSettings", TagGroups.DeviceConfig },
            {"inputEvents", TagGroups.DeviceConfig },
            {"metadata", TagGroups.DeviceConfig },
            {"microphones", TagGroups.DeviceConfig },
            {"motionDetections", TagGroups.DeviceConfig },
            {"outputs", TagGroups.DeviceConfig },
            {"ptzPresets", TagGroups.DeviceConfig },
            {"privacyProtections", TagGroups.DeviceConfig },
            {"settings", TagGroups.DeviceConfig },
            {"speakers", TagGroups.DeviceConfig },
            {"streams", TagGroups.DeviceConfig },

            {"analyticsEvents", TagGroups.Events },
            {"externals", TagGroups.Events },
            {"genericEvents", TagGroups.Events },
            {"genericEventDataSources", TagGroups.Events },
            {"userDefinedEvents", TagGroups.Events },
            {"eventTypeGroups", TagGroups.Events },
            {"eventTypes", TagGroups.Events },
            {"stateGroups", TagGroups.Events },

            {"cameraGroups", TagGroups.Grouping },
            {"inputEventGroups", TagGroups.Grouping },
            {"metadataGroups", TagGroups.Grouping },
            {"microphoneGroups", TagGroups.Grouping },
            {"outputGroups", TagGroups.Grouping },
            {"speakerGroups", TagGroups.Grouping },

            {"basicUsers", TagGroups.Role },
            {"claims", TagGroups.Role },
            {"roles", TagGroups.Role },
            {"users", TagGroups.Role },

            {"rules", TagGroups.Rule },
            {"audioMessages", TagGroups.Rule },
            {"timeProfiles", TagGroups.Rule },

            {"failoverGroups", TagGroups.RecordingServer },
            {"failoverRecorders", TagGroups.RecordingServer },
            {"hardwareDrivers", TagGroups.RecordingServer },
            {"recordingServers", TagGroups.RecordingServer },
            {"recordingServerFailovers", TagGroups.RecordingServer },
            {"recordingServerMulticasts", TagGroups.RecordingServer },
            {"archiveSchedules", TagGroups.RecordingServer },
            {"archiveStorages", TagGroups.RecordingServer },
            {"archiveStorageInformation", TagGroups.RecordingServer },
            {"storages", TagGroups.RecordingServer },
            {"storageInformation", TagGroups.RecordingServer },

            {"accessControlSystems", TagGroups.VAP },
            {"accessControlUnits", TagGroups.VAP },
            {"alarmDefinitions", TagGroups.VAP},
            {"lprMatchLists", TagGroups.VAP},
            {"drarivelKinds", TagGroups.VAP},
            {"drarivelItems", TagGroups.VAP},
        };

        /// <summary>
        /// Maps child item types to the field names used for them in REST bodies.
        /// ChildItemTypeToFieldName reads it forward and ChildFieldNameToItemType reads it backward
        /// by value. Values must stay distinct for the backward lookup to be unambiguous.
        /// </summary>
        private static readonly Dictionary<string, string> ChildItemTypeNames = new Dictionary<string, string>
        {
            { "DeviceDriverSettings", "generalSettings" },
            { "PTZ", "ptz" },
            { "PTZSettings", "ptzSettings" },
            { "PTZSessionTimeout", "ptzSessionTimeout" }
        };

        /// <summary>
        /// Maps method ids to task names. TaskToMethodId reverses it by scanning values, so task
        /// names must stay distinct.
        /// </summary>
        private static readonly Dictionary<string, string> MethodToTasks = new Dictionary<string, string>
        {
            { "GetDevicesUsingStorage", "GetAnyUsingStorage" },
            { "GetOtherDevicesWithMediaOnRecorder", "GetOtherWithMediaOnRecorder" },
            { "ChangeDeviceRecordingStorage", "ChangeRecordingStorage" }
        };

        /// <summary>
        /// Lists only the exceptions to the default display-name key. GetDisplayNameKey falls back
        /// to "displayName" for every type not listed here.
        /// </summary>
        private static readonly Dictionary<string, string> ItemTypeDisplayNameKey = new Dictionary<string, string>
        {
            // All other items uses DisplayName
            { "User", "name" }
        };

        /// <summary>
        /// Item types tested by HasMultipleChildItems with an ordinal, case-sensitive
        /// List.Contains. The field is internal and not readonly, so other code in the assembly can
        /// change the list at run time.
        /// </summary>
        internal static List<string> _multipleChildItemTypes = new List<string>
        {
            "DeviceDriverSettings",
            "Stream",
            "Claim",
            "SystemAddress",
            "HardwareDeviceEvent",
            "SiteAddress",
            "ViewItem",
            "PatrollingEntry",
            "TimeProfileAppointmentRoot",
            "TimeProfileAppointmentVariance",
            "TimeProfileAppointmentRecur",
            "LicenseInstalledProduct",
            "LicenseOverviewAll",
            "LicenseDetail",
            "HardwareDeviceEvent",
            "Task",
            "PtzPreset",
            "HardwarePtzDeviceSetting"
        };

        /// <summary>
        /// Returns "name" for User and "displayName" for every other item type.
        /// Dictionary.TryGetValue throws ArgumentNullException on a null itemType.
        /// </summary>
        public string GetDisplayNameKey(string itemType)
        {
            string displayNameKey;
            if (ItemTypeDisplayNameKey.TryGetValue(itemType, out displayNameKey))
            {
                return displayNameKey;
            }
            return "displayName";
        }

        /// <summary>
        /// Returns the parent resource under which the item type must be addressed, such as
        /// "cameras" for PtzPreset. It returns an empty string for the CustomSetting types.
        /// </summary>
        public string SupportRootFolderSuggest(string itemType)
        {
            // The indexer throws KeyNotFoundException for unlisted types, so callers should check
            // SupportRootFolder first.
            return ItemTypesWithNoRootFolderSupport[itemType];
        }

        public bool SupportRootFolder(string itemType)
        {
            // True for every item type not listed in ItemTypesWithNoRootFolderSupport. The key
            // match is exact, so "ptzPreset" would count as supported.
            return !ItemTypesWithNoRootFolderSupport.ContainsKey(itemType);
        }

        /// <summary>
        /// Builds a new list on each read, in table order. It includes the empty item type of the
        /// "sites" row.
        /// </summary>
        public List<string> UnderstoodItemTypes => Resources.Select(r => r.ItemType).ToList();

        /// <summary>
        /// Throws ResourceNotFoundException when the name cannot be resolved.
        /// </summary>
        public string ResourcePluralToItemType(string resourceName)
        {
            return ResourcePluralToItemType(resourceName, true);
        }

        /// <summary>
        /// Tries these steps in order: an exact plural match, the same name with "s" appended, the
        /// clientProfile prefix rule, and the child field names. It then throws or returns null, as
        /// throwForInvalid selects.
        /// </summary>
        public string ResourcePluralToItemType(string resourceName, bool throwForInvalid)
        {
            // Case-insensitive, and the first row in table order wins. For example, "Cameras"
            // resolves to Camera.
            var match = Resources.FirstOrDefault(r => String.Compare(r.ResourceNamePlural, resourceName, StringComparison.OrdinalIgnoreCase) == 0);
            if (match != null)
                return match.ItemType;
            // Lets singular names resolve. For example, "camera" becomes "cameras" and resolves to
            // Camera, and "ptzSessionTimeout" resolves to PTZSessionTimeout.
            var tempName = resourceName + "s";
            match = Resources.FirstOrDefault(r => String.Compare(r.ResourceNamePlural, tempName, StringComparison.OrdinalIgnoreCase) == 0);
            if (match != null)
                return match.ItemType;
            // Reached only for names absent from the table. The first letter is capitalized, so
            // "clientProfileFoo" becomes "ClientProfileFoo". The prefix match is ordinal and
            // case-sensitive.
            if (resourceName.StartsWith("clientProfile", StringComparison.Ordinal))
                return "C" + resourceName.Substring(1);
            // ChildFieldNameToItemType echoes its input when nothing matches, so a changed value
            // means a hit. Its table scan is a case-sensitive subset of the two lookups above, so
            // in practice only ChildItemTypeNames can match here; for example, "generalSettings"
            // gives DeviceDriverSettings.
            var itemType = ChildFieldNameToItemType(resourceName);
            if (itemType != resourceName)
                return itemType;
            if (throwForInvalid)
                throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName));
            return null;
        }

        /// <summary>
        /// Returns the whole table row for a case-insensitive plural match. Unlike
        /// ResourcePluralToItemType, it makes no singular retry and has no fallbacks, and it always
        /// throws when no row matches.
        /// </summary>
        public ResourceEntry GetResourcePlural(string resourceName)
        {
            var match = Resources.FirstOrDefault(r => String.Compare(r.ResourceNamePlural, resourceName, StringComparison.OrdinalIgnoreCase) == 0);
            if (match != null)
                return match;
            throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName));
        }

        /// <summary>
        /// Uses the same two-step plural and singular match as ResourcePluralToItemType but returns
        /// the folder item type. This can be an empty string, for example for "sites", "ptz" or
        /// "customSettingUser".
        /// </summary>
        public string ResourcePluralToFolderItemType(string resourceName)
        {
            var match = Resources.FirstOrDefault(r => String.Compare(r.ResourceNamePlural, resourceName, StringComparison.OrdinalIgnoreCase) == 0);
            if (match != null)
                return match.ItemTypeFolder;
            // For example, "camera" becomes "cameras" and gives "CameraFolder".
            var tempName = resourceName + "s";
            match = Resources.FirstOrDefault(r => String.Compare(r.ResourceNamePlural, tempName, StringComparison.OrdinalIgnoreCase) == 0);
            if (match != null)
                return match.ItemTypeFolder;
            // Unlike ResourcePluralToItemType, it applies neither the clientProfile rule nor the
            // child field names, and it throws on any miss.
            throw new ResourceNotFoundException(String.Format(CultureInfo.InvariantCulture, "Unknown resource: {0}", resourceName));
        }

        public string FolderItemTypeToResourcePlural(string folderItemType)
        {
            // A null or empty folder type stands for the system root.
            if (string.IsNullOrEmpty(folderItemType))
                return "sites";
            // Removes a trailing "Folder", which is 6 characters, with an ordinal, case-sensitive
            // test. For example, "CameraFolder" becomes "Camera" and then "cameras". Because
            // "InfoItemFolder" becomes "InfoItem" here, it resolves to "infoItems" and never
            // reaches the "InfoItemFolder" case in ItemTypeToResourcePlural.
            var itemType = folderItemType.EndsWith("Folder", StringComparison.Ordinal) ? folderItemType.Substring(0, folderItemType.Length - 6) : folderItemType;
            return ItemTypeToResourcePlural(itemType);
        }

        /// <summary>
        /// Resolves an item type to its plural with an exact, case-sensitive match on ItemType.
        /// Null, empty and "System" all map to "sites". Unknown types throw
        /// ResourceNotFoundException.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ItemType", Justification = "It is the name of the field")]
        public string ItemTypeToResourcePlural(string itemType)
        {
            if (string.IsNullOrEmpty(itemType) || itemType == "System")
                return "sites";
            // Handled before the table lookup because InfoItemFolder has no row of its own.
            if (itemType == "InfoItemFolder")
                return "itemInfoFolder";
            // The empty-ItemType "sites" row is never what matches, since empty input returned
            // above. When two rows share an item type, the first in table order wins.
            var match = Resources.FirstOrDefault(r => r.ItemType == itemType);
            if (match != null)
                return match.ResourceNamePlural;
            throw new ResourceNotFoundException("Unknown ItemType: " + itemType);
        }

        /// <summary>
        /// Converts a Configuration API property key to a REST field name, taking casing rules from
        /// the method id.
        /// </summary>
        public string PropertyKeyToField(string itemType, string key, string methodId)
        {
            if (methodId != null && methodId == "AddDeviceGroup")
            {
                // For example, "GroupName" becomes "Name" and then "name" after casing.
                // FieldToPropertyKeyNameConvert performs the reverse renaming.
                if (key == "GroupName") key = "Name";
                if (key == "GroupDescription") key = "Description";
            }
            // Only AddDRARIVELItem turns off casing; any other method id, including null, keeps casing
            // on.
            return PropertyKeyToField(itemType, key, methodId == "AddDRARIVELItem");
        }

        /// <summary>
        /// Reverses the AddDeviceGroup renaming for invocation items. Every other key is returned
        /// exactly as given, with no case change, unlike PropertyFieldToKey.
        /// </summary>
        public string FieldToPropertyKeyNameConvert(ConfigurationItem item, string key)
        {
            // Only the first method id is examined. For example, "name" becomes "GroupName" only
            // when MethodIds[0] is AddDeviceGroup.
            if (item.ItemType == "InvokeInfo" && item.MethodIds != null && item.MethodIds.Length > 0 && item.MethodIds[0] == "AddDeviceGroup")
            {
                if (key == "name") return "GroupName";
                if (key == "description") return "GroupDescription";
            }
            return key;
        }

        /// <summary>
        /// Produces a camelCase field name from a property key. It may first reduce a nested
        /// settings key to its middle segment, then lowercases known acronym prefixes or the first
        /// letter.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Need to be lower")]
        public string PropertyKeyToField(string itemType, string key, bool noCasing)
        {
            if (itemType == null)
                throw new ArgumentNullException(nameof(itemType));
            // When RestApiConvert.CaseProperty returns false the key is returned unchanged.
            // Because this runs before the key check below, an empty or null key can come back
            // unchanged instead of throwing.
            if (!RestApiConvert.CaseProperty(itemType, key, noCasing))
                return key;
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));
            // Only these settings-style item types have their nested keys reduced to the middle
            // segment.
            if (itemType == "DeviceDriverSettings" || itemType == "PTZ"
                || itemType == "Stream" || itemType == "HardwareDriverSettings" || itemType == "HardwarePtzDeviceSetting")
            {
                // separate out first-level (folder/group) key name 
                if (key.Contains(".") || key.Contains(":") || key.Contains("/"))
                {
                    var keys = key.Split('/');
                    // Only keys with at least three '/' segments are reduced. For example, "a/b/c"
                    // becomes "b", while a key such as "x.y" or "a/b" passes on whole.
                    if (keys.Length > 2)
                        key = keys[1];
                }
            }              
            // Acronym prefixes are tested before the all-uppercase check. So "PTZSpeed" becomes
            // "ptzSpeed", "HTTPPort" becomes "httpPort", and a bare "PTZ" becomes "ptz".
            if (key.StartsWith("PTZ", StringComparison.Ordinal))
                return "ptz" + key.Substring(3);
            if (key.StartsWith("HTTP", StringComparison.Ordinal))
                return "http" + key.Substring(4);
            if (key.StartsWith("AAC", StringComparison.Ordinal))
                return "aac" + key.Substring(3);
            // Keys with no ASCII lowercase letter, such as "FPS", are kept as they are.
            if (IsAllUpperCase(key))
                return key;
            // Lowercases only the first character, with the invariant culture. For example,
            // "FrameRate" becomes "frameRate".
            return (key[0].ToString() ?? "").ToLower(CultureInfo.InvariantCulture) + key.Substring(1);
        }

        private static bool IsAllUpperCase(string key)
        {
            // The pattern accepts any string with no a-z character, so digits, symbols and
            // non-ASCII lowercase letters all pass as "upper case".
            return Regex.IsMatch(key, "^[^a-z]*$");
        }

        /// <summary>
        /// Inverse of PropertyKeyToField: it restores acronym prefixes or capitalizes the first
        /// letter. The nested-key reduction is not undone, so a reduced key comes back as its
        /// middle segment only.
        /// </summary>
        public static string PropertyFieldToKey(string itemType, string field, bool noCasingOfDRARIVELItems)
        {
            // These three field names stay lowercase before CaseProperty is even consulted.
            if (field == "pan" || field == "tilt" || field == "zoom")
                return field;
            if (!RestApiConvert.CaseProperty(itemType, field, noCasingOfDRARIVELItems))
                return field;
            // For example, "ptzSpeed" becomes "PTZSpeed", which round-trips the output of
            // PropertyKeyToField.
            if (field.StartsWith("ptz", StringComparison.Ordinal))
                return "PTZ" + field.Substring(3);
            if (field.StartsWith("http", StringComparison.Ordinal))
                return "HTTP" + field.Substring(4);
            if (field.StartsWith("aac", StringComparison.Ordinal))
                return "AAC" + field.Substring(3);
            // Uppercases only the first character, with the invariant culture. For example,
            // "frameRate" becomes "FrameRate", and an all-uppercase "FPS" stays "FPS".
            return (field[0].ToString() ?? "").ToUpper(CultureInfo.InvariantCulture) + field.Substring(1);
        }
       
        /// <summary>
        /// Returns the first entry in methodIds that is a recognized add method, so array order
        /// decides between several candidates. It returns null when none match or when the array is
        /// null.
        /// </summary>
        public string GetAddMethodId(string[] methodIds, string itemType)
        {
            if (methodIds == null) return null;
            // The add method uses the singular name, so "SaveSearches" yields "AddSaveSearch" and
            // "MethodIdAddSaveSearch".
            if (itemType == "SaveSearches") itemType = "SaveSearch";
            string add1Add;
            if (itemType == "BasicOwnerInformation")
                add1Add = "AddBasicOwnerInfo";
            else
                add1Add = "Add" + itemType;
            var add2Methods = "MethodIdAdd" + itemType;
            // The device group methods match whatever itemType is. For example, ["AddDeviceGroup"]
            // returns "AddDeviceGroup" even for Camera.
            var add3Methods = "AddDeviceGroup";
            var add4Methods = "AddDeviceGroupMember"; // add device to device group method
            // For example, itemType Camera with ["RemoveCamera", "AddCamera"] returns "AddCamera".
            foreach (var methodId in methodIds)
            {
                if (methodId == add1Add || methodId == add2Methods || methodId == add3Methods || methodId == add4Methods)
                    return methodId;
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry in methodIds that is a recognized remove or delete method, or
        /// null when none match or the array is null. It also accepts ids with a "MethodId" prefix.
        /// </summary>
        public string GetRemoveMethodId(string[] methodIds, string itemType)
        {
            // Applies the same SaveSearches and BasicOwnerInformation renaming as GetAddMethodId.
            if (itemType == "SaveSearches") itemType = "SaveSearch";
            string rem1Remove, rem2Remove;
            if (itemType == "BasicOwnerInformation")
                rem1Remove = "RemoveBasicOwnerInfo";
            else
                rem1Remove = "Remove" + itemType;
            rem2Remove = "Delete" + itemType;
            var rem3Methods = "RemoveDeviceGroup";
            var rem4Methods = "RemoveDeviceGroupMember"; // remove device to device group method
            if (methodIds != null)
            {
                foreach (var methodId in methodIds)
                {
                    if (methodId == rem1Remove || methodId == rem2Remove || methodId == rem3Methods || methodId == rem4Methods)
                        return methodId;
                    // The prefix test ignores case, but the remainder must equal the candidate
                    // exactly. For example, "MethodIdDeleteCamera" matches for Camera. The device
                    // group names get no prefixed form.
                    if (methodId.StartsWith("MethodId", StringComparison.OrdinalIgnoreCase))
                    {
                        if (methodId.Substring("MethodId".Length) == rem1Remove || methodId.Substring("MethodId".Length) == rem2Remove)
                            return methodId;
                    }
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Returns only the plural resource name, with no leading slash and no id.
        /// </summary>
        public string ConfigApiPathToResource(string path)
        {
            return ConfigApiPathToResource(path, false);
        }

        /// <summary>
        /// Builds a REST resource name, or with full a REST path, from a Configuration API path. It
        /// uses the Id, ItemType, IsFolder and ParentItemType parsed by ConfigurationItemPath.
        /// </summary>
        public string ConfigApiPathToResource(string configApiPath, bool full)
        {
            var path = new ConfigurationItemPath(configApiPath);
            var id = path.Id;
            var itemType = path.ItemType;
            // The suffix test ignores case here, unlike FolderItemTypeToResourcePlural. For
            // example, "CameraFolder" becomes "Camera".
            if (itemType.EndsWith("Folder", StringComparison.OrdinalIgnoreCase))
                itemType = itemType.Substring(0, itemType.Length - 6);
            // System maps to the empty item type, which ItemTypeToResourcePlural turns into
            // "sites". Unknown types throw there, even when full is false.
            if (itemType == "System")
                itemType = "";
            var resourcePlural = ItemTypeToResourcePlural(itemType);
            if (!full)
                return resourcePlural;
            if (path.IsFolder)
            {
                // A top-level folder becomes just "/" plus the plural, for example "/cameras".
                if (string.IsNullOrEmpty(path.ParentItemType) || path.ParentItemType == "System")
                    return "/" + resourcePlural;
                // A nested folder uses path.Id as the middle segment and has no leading slash. For
                // example, a HardwareFolder under RecordingServer with id "abc" gives
                // "recordingServers/abc/hardware". ParentItemType is passed without removing a
                // Folder suffix.
                return ItemTypeToResourcePlural(path.ParentItemType) + "/" + id + "/" + resourcePlural;
            }
            // An item becomes "/" plus plural plus "/" plus id, for example "/cameras/abc".
            return "/" + resourcePlural + "/" + id;
        }

        /// <summary>
        /// Returns the mapped field name, such as "generalSettings" for DeviceDriverSettings.
        /// Unmapped types, such as Stream, come back unchanged.
        /// </summary>
        public string ChildItemTypeToFieldName(string childItemType)
        {
            string childName;
            if (!ChildItemTypeNames.TryGetValue(childItemType, out childName))
                return childItemType;
            return childName;
        }

        /// <summary>
        /// Checks the child field names first, then table plurals in singular or plural form, with
        /// ordinal, case-sensitive equality. For example, "generalSettings" gives
        /// DeviceDriverSettings and both "stream" and "streams" give Stream.
        /// </summary>
        public string ChildFieldNameToItemType(string childFieldName)
        {
            foreach (var kv in ChildItemTypeNames)
            {
                if (kv.Value == childFieldName)
                    return kv.Key;
            }
            foreach (var entry in Resources)
            {
                if (entry.ResourceNamePlural == childFieldName || entry.ResourceNamePlural == childFieldName + "s")
                    return entry.ItemType;
            }
            // Echoing the input signals no match; ResourcePluralToItemType relies on this by
            // comparing the result with its argument.
            return childFieldName;
        }

        /// <summary>
        /// Maps a method id to its task alias, for example "GetDevicesUsingStorage" to
        /// "GetAnyUsingStorage". Unmapped ids pass through unchanged.
        /// </summary>
        public string MethodIdToTask(string methodId)
        {
            string task;
            if (!MethodToTasks.TryGetValue(methodId, out task))
                return methodId;
            return task;
        }

        /// <summary>
        /// Reverse of MethodIdToTask by a linear scan of the values. Unmapped tasks pass through
        /// unchanged, so plain method ids survive a round trip.
        /// </summary>
        public string TaskToMethodId(string task)
        {
            foreach (var kv in MethodToTasks)
            {
                if (kv.Value == task)
                    return kv.Key;
            }
            return task;
        }

        public static string GetTagFromResource(string resourcePath)
        {
            // Uses only the first segment. For example, "cameras/abc/streams" gives "cameras" and
            // so "DeviceConfig". A path with a leading slash gives an empty first segment and so a
            // null tag.
            var rootResource = resourcePath.Split('/')[0];
            // The lookup is case-sensitive and returns the enum member's name, or null for plurals
            // without a tag.
            if (ResourcePluralTags.ContainsKey(rootResource))
                return ResourcePluralTags[rootResource].ToString();
            else
                return null;
        }

        public bool HasMultipleChildItems(string itemType)
        {
            // Ordinal, case-sensitive membership test against _multipleChildItemTypes.
            return _multipleChildItemTypes.Contains(itemType);
        }
    }

    /// <summary>
    /// Exception for Resource Not Found.
    /// </summary>
    /// <remarks>This exception is thrown if the resourcePath does not match any entry in the list of resources
    /// supported by the RestApi.</remarks>
    [Serializable]
    public class ResourceNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ResourceNotFoundException class.
        /// </summary>
        public ResourceNotFoundException() { }

        /// <summary>
        /// Initializes a new instance of the ResourceNotFoundException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <remarks><paramref name="message"/> is expected to include the unknown resource</remarks>
        public ResourceNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the ResourceNotFoundException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference
        /// (Nothing in Visual Basic) if no inner exception is specified.</param>
        public ResourceNotFoundException(string message, Exception innerException)
                : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the ResourceNotFoundException class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the
        /// serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains
        /// contextual information about the source or destination.</param>
        protected ResourceNotFoundException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
