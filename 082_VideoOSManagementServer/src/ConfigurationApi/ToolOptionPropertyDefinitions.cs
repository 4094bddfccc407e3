/*
 * Builds configuration-API Property definitions for tool options, each keyed by one of the string
 * constants declared at the top. Every getter takes its display name from
 * ConfigurationApiResources under the name "ToolOption_" + key and uses that same string as the
 * translation id. It then delegates to GeneralPropertyDefinitions and adds a tooltip translation
 * id, a settable flag or extra value-type infos to the returned Property.
 * GetNetworkListRangeProperty reuses GetStringProperty and turns the result into a string array
 * property. The class keeps no state, so the getters can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Items;
using VideoOS.Management.Server.Export;
using VideoOS.Management.Server.Export.AutoIdentifyReplace;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Static holder of option keys and Property factories; nothing here stores values, it only
    /// shapes how options are described to the caller.
    /// </summary>
    internal static class ToolOptionPropertyDefinitions
    {
        #region Item Type Keys

        /// <summary>
        /// Each key's value is also the suffix of its resource name ("ToolOption_" + key), so
        /// changing a value changes which display name is looked up.
        /// </summary>
        internal const string PtzManualSessionTimeoutSec = "PtzManualSessionTimeoutSec";
        internal const string PausePatrollingTimeoutSec = "PausePatrollingTimeoutSec";
        internal const string PtzReservedSessionTimeoutSec = "PtzReservedSessionTimeoutSec";
        internal const string PtzUseDefaultPresetAsPtzHome = "PtzUseDefaultPresetAsPtzHome";
        internal const string DeviceErrorTimeoutSec = "DeviceErrorTimeoutSec";

        /// <summary>
        /// System, audit and rule log keys follow the same pattern; SystemLogLevel is meant for the
        /// combo built by GetLogLevelProperty.
        /// </summary>
        internal const string SystemLogEnabled = "SystemLogEnabled";
        internal const string SystemDaysToKeep = "SystemDaysToKeep";
        internal const string SystemLogLevel = "SystemLogLevel";

        internal const string AuditLogEnabled = "AuditLogEnabled";
        internal const string AuditDaysToKeep = "AuditDaysToKeep";
        internal const string AuditUserAccessLogging = "AuditUserAccessLogging";
        internal const string AuditPlaybackSequenceLogLength = "AuditPlaybackSequenceLogLength";
        internal const string AuditRecordsSeenBeforeLogging = "AuditRecordsSeenBeforeLogging";

        internal const string RuleLogEnabled = "RuleLogEnabled";
        internal const string RuleDaysToKeep = "RuleDaysToKeep";

        /// <summary>
        /// Bookmark, usage-data and SMTP keys are plain option keys with no special handling in
        /// this class.
        /// </summary>
        internal const string BookmarkIdPrefix = "BookmarkIdPrefix";
        internal const string BookmarkPreTime = "BookmarkPreTime";
        internal const string BookmarkPostTime = "BookmarkPostTime";

        internal const string CollectUsageDataEnabled = "CollectUsageDataEnabled";
        internal const string CollectTelemetryEnabled = "CollectTelemetryEnabled";

        internal const string SmtpSender = "SmtpSender";
        internal const string SmtpServer = "SmtpServer";
        internal const string SmtpPort = "SmtpPort";
        internal const string SmtpUseSsl = "SmtpUseSsl";
        internal const string SmtpLogOn = "SmtpLogOn";
        internal const string SmtpUsername = "SmtpUsername";
        internal const string SmtpPassword = "SmtpPassword";

        /// <summary>
        /// NetworkRangeList is the kind of key that GetNetworkListRangeProperty turns into an
        /// editable string list.
        /// </summary>
        internal const string NetworkRangeList = "NetworkRangeList";

        internal const string ServerRecorderIPv6Comm = "ServerRecorderIPv6Comm";
        internal const string ServerLanAddress = "ServerLanAddress";
        internal const string ServerWanAddress = "ServerWanAddress";

        /// <summary>
        /// Unlike the other constants, the value differs from the field name. It is passed as the
        /// only element of the string array given to GetPathProperty in GetAviCodecProperty.
        /// </summary>
        internal const string AviGenerationCompressor = "Compressor";
        #endregion

        #region Property definition getters

        // Int with tooltip
        internal static Property GetIntProperty(string key, string value, string toolTipId, bool settable = true)
        {
            // ResourceManager.GetString returns null when no resource has that name, so a key
            // without a "ToolOption_" entry yields a null display name.
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // The final argument is true only for a non-empty value; a null or "" value is passed
            // as false.
            var property = GeneralPropertyDefinitions.GetIntProperty(key,
                rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture),
                value,
                "ToolOption_" + key,
                !string.IsNullOrEmpty(value));
            property.ToolTipTranslationId = toolTipId;
            property.IsSettable = settable;
            return property;
        }

        // Range Int with tooltip
        internal static Property GetRangeIntProperty(string key, string value, string toolTipId, int min, int max, bool isSettable)
        {
            // Same construction as GetIntProperty, with a min/max range added afterwards.
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            var property = GeneralPropertyDefinitions.GetIntProperty(key,
                rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture),
                value,
                "ToolOption_" + key,
                !string.IsNullOrEmpty(value));
            property.ToolTipTranslationId = toolTipId;
            property.IsSettable = isSettable;
            // Assigning a new array replaces any ValueTypeInfos set by GetIntProperty. Bounds are
            // written with the invariant culture, so min 0 and max 3600 become "0" and "3600"
            // whatever the server culture.
            property.ValueTypeInfos = new[]
                                      {
                                          new ValueTypeInfo
                                          {
                                              Name = "MinValue",
                                              Value = min.ToString(CultureInfo.InvariantCulture)
                                          },
                                          new ValueTypeInfo
                                          {
                                              Name = "MaxValue",
                                              Value = max.ToString(CultureInfo.InvariantCulture)
                                          }
                                      };

            return property;
        }

        // String with tooltip
        internal static Property GetStringProperty(string key, string value, string toolTipId, bool settable = true)
        {
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // Argument order differs from GetIntProperty (value comes before the display name),
            // and the final flag is always true, even for an empty value.
            var property = GeneralPropertyDefinitions.GetStringProperty(key,
                value,
                rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture),
                "ToolOption_" + key,
                true);
            property.ToolTipTranslationId = toolTipId;
            property.IsSettable = settable;
            return property;
        }

        // Tick with tooltip
        internal static Property GetTickProperty(string key, string value, string toolTipId, bool settable)
        {
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // The null-conditional keeps a missing resource as a null name instead of throwing.
            // Otherwise the "{OemClientName}" placeholder in the text is replaced by the smart
            // client name from OemResources.
            var name = rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture)?.Replace("{OemClientName}", OemResources.Instance.SmartClient.ClientName);
            // Here the settable flag goes into GetTickProperty itself rather than being assigned
            // after construction as in the int and string getters.
            var property = GeneralPropertyDefinitions.GetTickProperty(key, name, value, "ToolOption_" + key, settable);
            property.ToolTipTranslationId = toolTipId;
            return property;
        }

        // Combo with tooltip
        internal static Property GetLogLevelProperty(string key, string value, string toolTipId)
        {
            // Keys are the stored values "0" to "3" and the texts are the localized labels; "0"
            // carries the "All" label.
            var options = new Dictionary<string, string>
                          {
                              {"0", Server.Properties.ConfigurationApiResources.ToolOption_LogLevelAll},
                              {"1", Server.Properties.ConfigurationApiResources.ToolOption_LogLevel1},
                              {"2", Server.Properties.ConfigurationApiResources.ToolOption_LogLevel2},
                              {"3", Server.Properties.ConfigurationApiResources.ToolOption_LogLevel3}
                          };

            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // The tooltip id is handed to GetEnumProperty directly instead of being set on the
            // result.
            return GeneralPropertyDefinitions.GetEnumProperty(key, value, rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture), "ToolOption_" + key, toolTipId, options);
        }

        // Combo with tooltip
        internal static Property GetDeviceErrorTimeoutSecProperty(string value, string toolTipId)
        {
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // Keys and labels are the same seconds values, so the choices are 0, 5, 10, 15, 30,
            // 45, 60, 120 and 300 seconds.
            var options = new Dictionary<string, string>
                          {
                              {"0", "0"},
                              {"5", "5"},
                              {"10", "10"},
                              {"15", "15"},
                              {"30", "30"},
                              {"45", "45"},
                              {"60", "60"},
                              {"120", "120"},
                              {"300", "300"},
                          };
            // This GetString call passes no culture, so it uses the current UI culture, unlike the
            // other getters, which ask for the invariant one.
            return GeneralPropertyDefinitions.GetEnumProperty(DeviceErrorTimeoutSec, value, rm.GetString("ToolOption_" + DeviceErrorTimeoutSec), "ToolOption_" + DeviceErrorTimeoutSec, toolTipId, options);
        }

        // Editable List with tooltip
        internal static Property GetNetworkListRangeProperty(string key, string[] valueArray, string tooltipId)
        {
            // Starts from a settable string property with an empty value; the real entries live in
            // ValueArray.
            var property = GetStringProperty(key, "", tooltipId, true);
            // Switching ValueType to "Array" and adding the ArrayValueType info of "String" makes
            // the property a list of strings rather than a single string.
            property.ValueType = "Array";
            property.ValueArray = valueArray;
            property.ValueTypeInfos = new[]
                                      {
                                          new ValueTypeInfo
                                          {
                                              Name = "ArrayValueType",
                                              Value = "String"
                                          }
                                      };
            return property;
        }

        // Path with tooltip
        internal static Property GetAviCodecProperty(string key, string currentValue, string toolTipId)
        {
            var rm = Properties.ConfigurationApiResources.ResourceManager;
            // The current value is passed as the path. The Compressor key is the single entry of
            // the string array argument, and the final flag is always true.
            Property property = GeneralPropertyDefinitions.GetPathProperty(key, rm.GetString("ToolOption_" + key, CultureInfo.InvariantCulture), currentValue, new []{AviGenerationCompressor}, "ToolOption_" + key, true);
            property.ToolTipTranslationId = toolTipId;
            return property;
        }

        #endregion // Property definition getters
    }
}
