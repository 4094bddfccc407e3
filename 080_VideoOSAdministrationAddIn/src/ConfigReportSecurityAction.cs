/*
 * Builds the ordered list of columns for one device's security section of a configuration report,
 * where each column has a heading, a width and a legacy attribute key for its permission.
 * GetSecurityActionConfig first maps every requested setting to a legacy attribute within the
 * device type's security namespace. It then adds a device-name column and, for recordable devices,
 * a limit-playback column. Each requested setting that passes the license check then gets a width
 * from CheckSecuritySetting and a heading from the namespace's action definitions. Settings with
 * no width rule or no matching action produce no column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// One report column: its heading, relative width and legacy attribute key, set once in the
    /// constructor.
    /// </summary>
    internal class ConfigReportSecurityAction
    {
        public string Header { get; private set; }
        /// <summary>
        /// Relative column width; the code here uses only 1, 3 and 5.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Legacy security attribute key for the column. It is empty for the device-name column,
        /// empty when the setting has no mapping, and null when the device type has no security
        /// namespace.
        /// </summary>
        public string BuildInDeviceSecurity { get; private set; }

        public ConfigReportSecurityAction(string header, string buildInDeviceSecurity, int width)
        {
            Header = header;
            Width = width;
            BuildInDeviceSecurity = buildInDeviceSecurity;
        }


        public static List<ConfigReportSecurityAction>
            GetSecurityActionConfig(SecurityNamespaceInfo securityNamespaceInfo, ConfigurationDevice deviceType, params string[] securitySettings)
        {
            List<ConfigReportSecurityAction> validSecurityActions = new List<ConfigReportSecurityAction>();
            LegacySecurityAttributeMapper legacySecurityAttributeMapper = new LegacySecurityAttributeMapper();

            // Filled for every requested setting before any column is built, so the indexer in
            // CheckSecuritySetting always finds its key; a repeated setting just overwrites its
            // entry with the same value.
            Dictionary<string, string> buildInSecurityAction = new Dictionary<string, string>();
            foreach (string securitySetting in securitySettings)
            {
                buildInSecurityAction[securitySetting] =
                    GetBuildInSecurityAction(deviceType, securitySetting, legacySecurityAttributeMapper);
            }

            string deviceTypeName =
                GetDeviceTypeName(deviceType);

            // Only the device types that GetDeviceTypeName handles get a leading name column,
            // which has width 5 and no attribute.
            if (!String.IsNullOrEmpty(deviceTypeName))
            {
                validSecurityActions.Add(new ConfigReportSecurityAction(deviceTypeName, String.Empty, 5));
            }

            string limitPlaybackSecurityAction =
                GetLimitPlaybackBuildInSecurityAction(deviceType);

            // Camera, metadata, microphone and speaker get a limit-playback column of width 3;
            // input and output get none because their lookup returns an empty string.
            if (!String.IsNullOrEmpty(limitPlaybackSecurityAction))
            {
                validSecurityActions.Add(new ConfigReportSecurityAction(ConfigReportResources.LimitPlayback,
                    limitPlaybackSecurityAction, 3));
            }

            // Iterates the parameters as given, so the columns follow the caller's order, and a
            // setting passed twice yields two columns.
            foreach (string securitySetting in securitySettings)
            {
                if (IsFeatureLicensed(securitySetting))
                {
                    CheckSecuritySetting(securityNamespaceInfo, validSecurityActions, buildInSecurityAction, securitySetting);
                }
            }

            return validSecurityActions;
        }

        /// <summary>
        /// Adds at most one column for the setting, and the dictionary must already hold the
        /// setting as a key.
        /// </summary>
        private static void CheckSecuritySetting(SecurityNamespaceInfo securityNamespaceInfo, List<ConfigReportSecurityAction> validSecurityActions, Dictionary<string, string> buildInSecurityAction, string securitySetting)
        {
            int width;
            switch (securitySetting)
            {
                case "LIVE":
                case "VIEW_LIVE":
                case "PLAYBACK":
                    // Example: when the time-controlled access feature is licensed, a LIVE column
                    // is 3 wide, otherwise 1.
                    width = StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights") ? 3 : 1;
                    break;
                case "GENERIC_READ":
                case "READ_SEQUENCES":
                case "SMARTSEARCH":
                case "EXPORT":
                case "LISTEN_RESTRICTED_LIVE":
                case "VIEW_RESTRICTED_LIVE":
                case "PLAYBACK_RESTRICTED_RECORDINGS":
                case "READ_RESTRICTIONS":
                case "CREATE_RESTRICTIONS":
                case "DELETE_RESTRICTIONS":
                case "START_MANUAL_RECORDING":
                case "STOP_MANUAL_RECORDING":
                case "READ_BOOKMARKS":
                case "EDIT_BOOKMARKS":
                case "CREATE_BOOKMARKS":
                case "DELETE_BOOKMARKS":
                case "CREATE_EVIDENCE_LOCK":
                case "DELETE_EVIDENCE_LOCK":
                case "READ_EVIDENCE_LOCK":
                case "AUX_COMMANDS":
                case "ACTIVATE":
                    width = 1;
                    break;
                case "LISTEN":
                    width = 3;
                    break;
                // Settings not listed here, including any differently cased name, are dropped
                // without a column.
                default:
                    return;
            }

            string actionDisplayName = GetActionDisplayName(securityNamespaceInfo, securitySetting);
            // A null display name means the device namespace defines no action of that name, so no
            // column is added.
            if (actionDisplayName != null)
            {
                validSecurityActions.Add(new ConfigReportSecurityAction(actionDisplayName, buildInSecurityAction[securitySetting], width));
            }
        }

        /// <summary>
        /// Returns the legacy attribute key for the limit-playback column; the empty string for
        /// other device types tells the caller to skip that column.
        /// </summary>
        private static string GetLimitPlaybackBuildInSecurityAction(ConfigurationDevice deviceType)
        {
            switch (deviceType)
            {
                case ConfigurationDevice.Camera:
                    return "DEVICERECORDEDBROWSE";
                case ConfigurationDevice.Metadata:
                    return "DEVICEMETADATARECORDEDBROWSE";
                case ConfigurationDevice.Microphone:
                    return "DEVICEMICRECORDEDBROWSE";
                case ConfigurationDevice.Speaker:
                    return "DEVICESPEAKERRECORDEDBROWSE";
                default:
                    return string.Empty;
            }
        }

        private static string GetDeviceTypeName(ConfigurationDevice deviceType)
        {
            switch (deviceType)
            {
                case ConfigurationDevice.Camera:
                    return ConfigReportResources.CameraName;
                case ConfigurationDevice.Metadata:
                    return ConfigReportResources.MetadataName;
                case ConfigurationDevice.Microphone:
                    return ConfigReportResources.MicrophoneName;
                case ConfigurationDevice.Speaker:
                    return ConfigReportResources.SpeakerName;
                case ConfigurationDevice.Input:
                    return ConfigReportResources.InputName;
                case ConfigurationDevice.Output:
                    return ConfigReportResources.OutputName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gates the evidence-lock and remote-recording settings on their license features; every
        /// other setting counts as licensed.
        /// </summary>
        private static bool IsFeatureLicensed(string securitySetting)
        {
            switch (securitySetting)
            {
                case "CREATE_EVIDENCE_LOCK":
                case "DELETE_EVIDENCE_LOCK":
                case "READ_EVIDENCE_LOCK":
                    return StaticApp.App.FeatureManager.IsFeatureLicensed("EvidenceLock");
                case "READ_REMOTE_RECORDINGS":
                    return StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage");
                default:
                    return true;
            }
        }

        /// <summary>
        /// Resolves the security namespace for the device type, then asks the mapper for the
        /// setting's legacy attribute within that namespace.
        /// </summary>
        private static string GetBuildInSecurityAction(ConfigurationDevice deviceType, string securitySetting, LegacySecurityAttributeMapper legacySecurityAttributeMapper)
        {
            Guid securityNamespaceId;

            switch (deviceType)
            {
                case ConfigurationDevice.Camera:
                    securityNamespaceId = SecurityNamespaceIdentifier.Camera;
                    break;
                case ConfigurationDevice.Microphone:
                    securityNamespaceId = SecurityNamespaceIdentifier.Microphone;
                    break;
                case ConfigurationDevice.Speaker:
                    securityNamespaceId = SecurityNamespaceIdentifier.Speaker;
                    break;
                case ConfigurationDevice.Metadata:
                    securityNamespaceId = SecurityNamespaceIdentifier.Metadata;
                    break;
                case ConfigurationDevice.Input:
                    securityNamespaceId = SecurityNamespaceIdentifier.Input;
                    break;
                case ConfigurationDevice.Output:
                    securityNamespaceId = SecurityNamespaceIdentifier.Output;
                    break;
                default:
                    // Unsupported device types yield null rather than an empty string, so that
                    // null flows into the dictionary and from there into any column built for the
                    // setting.
                    return null;
            }

            LegacySecurityActionInformation securityActionInfo = legacySecurityAttributeMapper.GetSecurityActionInformation(securityNamespaceId, securitySetting);
            
            // A setting with no legacy mapping in the namespace yields an empty string.
            return securityActionInfo is null
                ? string.Empty
                : securityActionInfo.LegacySecurityAttribute;
        }

        /// <summary>
        /// Returns the display name of the first action whose Name equals the setting in a
        /// case-sensitive ordinal comparison, or null when none matches.
        /// </summary>
        public static string GetActionDisplayName(SecurityNamespaceInfo deviceNamespaceInfo, string securityAction)
        {
            if (deviceNamespaceInfo is null)
            {
                throw new ArgumentNullException(nameof(deviceNamespaceInfo));
            }

            if (securityAction is null)
            {
                throw new ArgumentNullException(nameof(securityAction));
            }

            ActionDefinition action = deviceNamespaceInfo.Actions.FirstOrDefault(f => f.Name.Equals(securityAction));
            return action?.DisplayName;
        }
    }
}
