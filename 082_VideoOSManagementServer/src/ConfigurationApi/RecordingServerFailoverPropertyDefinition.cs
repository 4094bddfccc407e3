/*
 * Builds the property objects for the recording server failover item. The two group properties are
 * enums offering "not used" plus one entry per failover group. Each entry's key is a FailoverGroup
 * item path, and the label is the group name. The hot standby property offers "not used" plus each
 * selectable server as a FailoverRecorder item path. These are the value formats that validation
 * parses back. The port is a plain settable integer property.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class RecordingServerFailoverPropertyDefinition
    {
        /// <summary>
        /// The same keys are used by validation to find the submitted properties, so renaming one
        /// breaks reading that property back.
        /// </summary>
        public const string PropertyPrimaryFailoverGroupKey = "PrimaryFailoverGroup";
        public const string PropertySecondaryFailoverGroupKey = "SecondaryFailoverGroup";
        public const string PropertyHotStandbyKey = "HotStandby";
        public const string PropertyFailoverPortKey = "FailoverPort";

        public static Property PrimaryFailoverGroupProperty(string value, FailoverServerInformation failoverInfo)
        {
            var options = new Dictionary<string, string>();
            // "Not used" is the FailoverGroup path holding the empty GUID, which is the id
            // validation treats as no group.
            options.Add(ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, Guid.Empty.ToString()).Text, ConfigurationApiResources.GroupNotUsed);
            foreach (var failoverGroup in failoverInfo.FailoverGroups)
            {
                // Dictionary.Add throws on a repeated key, so each group's path text must be
                // unique.
                options.Add(ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, failoverGroup.Id).Text, failoverGroup.Name);
            }

            // The stored id is wrapped in a FailoverGroup path, so a stored empty GUID selects the
            // "not used" option.
            return GeneralPropertyDefinitions.GetEnumProperty(PropertyPrimaryFailoverGroupKey, ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, value).Text, ConfigurationApiResources.PropertyPrimaryFailoverGroup, "PropertyPrimaryFailoverGroup", "", options);
        }

        public static Property SecondaryFailoverGroupProperty(string value, FailoverServerInformation failoverInfo)
        {
            var options = new Dictionary<string, string>();
            options.Add(ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, Guid.Empty.ToString()).Text, ConfigurationApiResources.GroupNotUsed);
            foreach (var failoverGroup in failoverInfo.FailoverGroups)
            {
                options.Add(ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, failoverGroup.Id).Text, failoverGroup.Name);
            }

            return GeneralPropertyDefinitions.GetEnumProperty(PropertySecondaryFailoverGroupKey, ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverGroup, value).Text, ConfigurationApiResources.PropertySecondaryFailoverGroup, "PropertySecondaryFailoverGroup", "", options);
        }

        public static Property HotStandbyProperty(FailoverServerInformation failoverInfo)
        {
            var options = new Dictionary<string, string>();
            // Here "not used" is the empty string, not an empty-GUID path, because validation
            // treats an empty hot standby value as none.
            options.Add(string.Empty, ConfigurationApiResources.GroupNotUsed);
            string value;

            // The unused list includes the server already assigned to this recorder, so the
            // current value always appears among the options.
            foreach (var unassignedFailoverServer in failoverInfo.UnusedFailoverServers)
            {
                options.Add(ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverRecorder, unassignedFailoverServer.Id).Text, unassignedFailoverServer.Name);
            }

            // With no assigned server the value stays empty and so selects "not used".
            value = string.Empty;

            if (failoverInfo.HotStandbyForCurrent != null)
            {
                value = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.FailoverRecorder, failoverInfo.HotStandbyForCurrent.Id).Text;
            }

            return GeneralPropertyDefinitions.GetEnumProperty(PropertyHotStandbyKey, value, ConfigurationApiResources.PropertyHotStandby, "PropertyHotStandby", "", options);
        }

        public static Property FailoverPortProperty(int value)
        {
            // ServerValidation is false; the 1..65535 range is checked only when the item is
            // validated or saved.
            return new Property(PropertyFailoverPortKey, PropertyTypesHelper.GetValue(value))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFailoverPort,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFailoverPort",
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
        }
    }
}
