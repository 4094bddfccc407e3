/*
 * Builds the read-only Property descriptors that report a management server's host details,
 * status, version and address through the configuration API. Each static method wraps one value in
 * a Property whose key, ValueType, localized DisplayName and TranslationId are fixed, with
 * IsSettable and ServerValidation both off, so a client can show the value but not change it.
 * Non-string inputs (DateTime, long, Version) go through PropertyTypesHelper.GetValue first,
 * because Property holds its value as text and ValueType tells the client how to read it back. The
 * methods share no state and can be called in any order.
 */
using System;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Configuration.Components;


namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Stateless factory: every call builds a new Property, so a caller may change the object it
    /// gets back without affecting any other caller.
    /// </summary>
    internal static class ManagementServerPropertyDefinition
    {
        /// <summary>
        /// Key of the master-site property, public so other code can find that property by the same
        /// text that MasterSiteAddressPropery uses as its key.
        /// </summary>
        public const string MasterSiteAddress = "MasterSiteAddress";
        /// <summary>
        /// Key shared with IncludeRecordingServerTasksProperty; code reading the tick value back
        /// out of an item should look it up under this constant.
        /// </summary>
        public const string IncludeRecordingServerTasks = "IncludeRecordingServerTasks";
        public static Property ComputerNameProperty(string computerName)
        {
            // The first constructor argument is the key clients use to find the value, while
            // TranslationId names the resource entry behind DisplayName; the two must be renamed
            // together or clients will show one label and look up another.
            return new Property("ComputerName", computerName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerComputerName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerComputerName"
            };
        }

        public static Property DomainNameProperty(string domainName)
        {
            return new Property("DomainName", domainName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerDomainName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerDomainName"
            };
        }

        public static Property LastStatusHandshakeProperty(DateTime lastStatusHandshake)
        {
            // The DateTime becomes text through PropertyTypesHelper.GetValue, and ValueType
            // "DateTime" tells the client to parse it back; the exact text format is whatever that
            // helper produces.
            return new Property("LastStatusHandshake", PropertyTypesHelper.GetValue(lastStatusHandshake))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerLastStatusHandshake,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerLastStatusHandshake"
            };
        }

        public static Property PhysicalMemoryProperty(long physicalMemory)
        {
            // The long is converted to text by the same helper and tagged "Int", so the client
            // reads it as a whole number.
            return new Property("PhysicalMemory", PropertyTypesHelper.GetValue(physicalMemory))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerPhysicalMemory,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerPhysicalMemory"
            };
        }

        public static Property PlatformProperty(string platform)
        {
            return new Property("Platform", platform)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerPlatform,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerPlatform"
            };
        }

        public static Property ProcessorsProperty(long processors)
        {
            return new Property("Processors", PropertyTypesHelper.GetValue(processors))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerProcessors,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerProcessors"
            };
        }

        public static Property ServiceAccountProperty(string serviceAccount)
        {
            return new Property("ServiceAccount", serviceAccount)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerServiceAccount,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerServiceAccount"
            };
        }

        public static Property SynchronizationStatusProperty(long synchronizationStatus)
        {
            // The status goes out as a bare number tagged "Int" with no ValueTypeInfos, so unlike
            // AddressType the client is given no names for the possible codes.
            return new Property("SynchronizationStatus", PropertyTypesHelper.GetValue(synchronizationStatus))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerSynchronizationStatus,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerSynchronizationStatus"
            };
        }


        public static Property MasterSiteAddressPropery(string url)
        {
            // Uses the MasterSiteAddress constant as its key where the other methods write their
            // key inline, so lookups by that constant always find this property.
            return new Property(MasterSiteAddress, url)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerMasterSite,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerMasterSite"
            };
        }

        public static Property VersionProperty(Version version)
        {
            // The Version is turned into text by the helper and tagged "String", so clients
            // receive it as display text rather than as separate version parts.
            return new Property("Version", PropertyTypesHelper.GetValue(version))
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerVersion,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerVersion"
            };
        }

        public static Property TimeZoneProperty(string timeZone)
        {
            // Only TimeZone also sets UIImportance and SortKey, which control where clients place
            // it; its DisplayName and TranslationId come from the general time-zone resource
            // rather than a management-server one.
            return new Property("TimeZone", timeZone)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyGeneralTimeZone,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGeneralTimeZone",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property ServerAddressUrlProperty(string url)
        {
            return new Property("Url", url)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerAddressUrl,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerAddressUrl"
            };
        }

        public static Property ServerAddressTypeProperty(VideoOS.Management.Common.ServerAddressType addressType)
        {
            // The value is the enum member's name, and ValueTypeInfos is filled from the
            // ServerAddressType enum itself, so adding a member to that enum changes the listed
            // choices with no change here.
            return new Property("AddressType", addressType.ToString())
            {
                ValueType = "Enum",
                IsSettable = false,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyManagementServerAddressType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManagementServerAddressType",
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(VideoOS.Management.Common.ServerAddressType))
            };
        }

        public static Property IncludeRecordingServerTasksProperty(bool value)
        {
            // Built by the shared GetTickProperty helper rather than by hand; the bool reaches it
            // as "True" or "False" through ToString.
            var ret = GeneralPropertyDefinitions.GetTickProperty(IncludeRecordingServerTasks, Management.Server.Properties.ConfigurationApiResources.PropertyIncludeRecordingServerTasks, value.ToString(), "PropertyIncludeRecordingServerTasks", true);
            // The tooltip translation key is set on the returned property after the helper has
            // built it.
            ret.ToolTipTranslationId = "PropertyIncludeRecordingServerTasksToolTip";
            return ret;
        }
    }
}
