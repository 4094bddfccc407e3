/*
 * Turns client state into flat string-to-string dictionaries for telemetry events: profile
 * options, workspace usage, session start details, evidence-lock filters and evidence-lock
 * creation. The Build methods are static and keep no state. Callers pass in the option manager,
 * view, workroom or system objects and get a new dictionary back, except the filter method, which
 * writes into a dictionary the caller owns. Values are formatted with the invariant culture or
 * fixed format strings, so the same state gives the same text on any locale. Private helpers
 * reduce options to "True"/"False" and map workspace ids to readable labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.RemoteClient.Application.Components.EvidenceLock;
using VideoOS.Shared.Telemetry;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// Builds up properties for Telemetry events in client.
    /// </summary>
    public static class TelemetryBuilder
    {
        ///<summary>
        /// Defines a timespan when time is added to string.
        ///</summary>
        public const string TimeSpanToStringFormat = "c";

        ///<summary>
        /// Defines a general format when value is added to string.
        ///</summary>
        public const string ToStringFormat = "G";

        /// <summary>
        /// Gets profile properties from smart client.
        /// </summary>
        /// <param name="optionManager"></param>
        /// <returns>Properties as dictionary.</returns>
        public static IDictionary<string, string> BuildSmartClientProfileProperties(IOptionManager optionManager)
        {
            // The fixed keys only record whether each map-related option is set or available, as
            // "True" or "False", and never the option text itself. Add below throws on a duplicate
            // key, so these names must not equal any OptionId name.
            var scProfileProperties = new Dictionary<string, string>
            {
                { "Calbevia Map Service", EnumOptionToBoolString(optionManager, OptionId.CalbeviaMapService) },
                { "OpenStreetMap server", StringOptionToBoolString(optionManager, OptionId.OpenStreetMapServer) },
                { "Bing Maps Key", SecretStringOptionToBoolString(optionManager, OptionId.BingMapsKey) },
                { "Client Id for Google Maps", SecretStringOptionToBoolString(optionManager, OptionId.GoogleMapsClientId) },
                { "Private key for Google Maps", SecretStringOptionToBoolString(optionManager, OptionId.GoogleMapsPrivateKey) },
                { "URL signing secret for Google Maps", SecretStringOptionToBoolString(optionManager, OptionId.GoogleMapsSecret) }
            };

            // Every OptionId value is visited. Option kinds other than enum, integer and string
            // hit continue, so they add neither a value entry nor a _ServerLocked entry.
            foreach (OptionId optionId in Enum.GetValues(typeof(OptionId)))
            {
                var option = optionManager.GetOption(optionId);
                // The "G" format renders the enum member's name, so an OptionId member named X
                // gives the keys "X" and "X_ServerLocked".
                var key = optionId.ToString(ToStringFormat);
                switch (option)
                {
                    case EnumOption enumOption:
                        scProfileProperties.Add(key, enumOption.Value.ToString(ToStringFormat));
                        break;
                    case IntegerOption integerOption:
                        scProfileProperties.Add(key, integerOption.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case StringOption stringOption:
                        // String options report only "Is set" or "Not set", so the stored text is
                        // never sent; an empty string counts as not set.
                        scProfileProperties.Add(key, string.IsNullOrEmpty(stringOption.Value) ? "Not set" : "Is set");
                        break;
                    default:
                        continue;
                }
                // Derived from the option's ReadOnly flag, and reached only after one of the three
                // cases above has added the value entry.
                scProfileProperties.Add(key + "_ServerLocked", (!option.ReadOnly).ToString(CultureInfo.InvariantCulture));
            }
            return scProfileProperties;
        }

        /// <summary>
        /// Gets workspace content properties.
        /// </summary>
        /// <param name="contentStartTime"></param>
        /// <param name="viewToAnalyze"></param>
        /// <param name="workroom"></param>
        /// <returns></returns>
        public static (string, IDictionary<string, string>) BuildWorkspaceContentProperties(DateTime contentStartTime, View viewToAnalyze, IWorkroom workroom)
        {
            // The workspace label is returned beside the dictionary rather than inside it, so the
            // caller receives it separately.
            var (contentType, isInternalWorkspace) = GetWorkspaceInfo(workroom);

            // Elapsed time is measured against DateTime.UtcNow, so contentStartTime must be a UTC
            // time. A start 90.5 seconds ago gives "90.5" under the "G" format.
            var workspaceContentProperties = new Dictionary<string, string>
            {
                { $"Seconds spent in workspace", (DateTime.UtcNow - contentStartTime).TotalSeconds.ToString(ToStringFormat, CultureInfo.InvariantCulture)},
                { $"Workspace ID", workroom.WorkSpaceItem.Id.ToString() },
                { $"Is internal workspace", isInternalWorkspace.ToString()},
                { $"Workspace content count", viewToAnalyze.ViewItems.Count.ToString(CultureInfo.InvariantCulture)}
            };

            // Per-type counts are merged with the indexer, so a count key that equals a fixed key
            // replaces it instead of throwing. For example, two items of type TypeA and one of
            // TypeB add "TypeA count" = "2" and "TypeB count" = "1".
            var contentTypesCount = GetContentTypesCount(viewToAnalyze.ViewItems);
            foreach (var contentType1 in contentTypesCount)
            {
                workspaceContentProperties[contentType1.Key] = contentType1.Value.ToString(CultureInfo.InvariantCulture);
            }

            return (contentType, workspaceContentProperties);
        }

        /// <summary>
        /// Gets session started properties.
        /// </summary>
        /// <param name="systemInformation"></param>
        /// <param name="sCTelemetrySpecifics"></param>
        /// <returns>Properties as dictionary.</returns>
        public static IDictionary<string, string> BuildSessionStartedProperties(ISystemInformation systemInformation, ISCTelemetrySpecifics sCTelemetrySpecifics)
        {

            // The application name depends only on the login server type: Corporate gives "Smart
            // Client", and any other value gives "Smart Client Player".
            var sessionStartedProperties = new Dictionary<string, string>
            {
                // Application name
                {
                    "Application name",
                    systemInformation.LoginSettings.ServerType.Equals(ServerTypes.Corporate)
                        ? "Smart Client"
                        : "Smart Client Player"
                },
                
                // Client version:
                {"Smart Client version", sCTelemetrySpecifics.ProductDisplayVersion},
                
                // OS name
                {"Operating system name", sCTelemetrySpecifics.OSFullName},

                // Main screen resolution
                {"Primary screen resolution", sCTelemetrySpecifics.Resolution},

                // Culture
                {"Current culture", CultureInfo.CurrentCulture.Name},

                // Number of screens
                {"Number of monitors", sCTelemetrySpecifics.NumberOfMonitors},
                
                // Product SKU
                {"Product SKU", sCTelemetrySpecifics.SKU},

                // Product SLC
                {"Product SLC", sCTelemetrySpecifics.SLC},

                // Application language
                {"Application language", ApplicationSettings.ApplicationLanguage}
            };

            // Hardware entries are added with Add, so a HWInfo key equal to one of the fixed keys
            // above would throw ArgumentException. The keys produced by
            // SCTelemetrySpecifics.HWInfo do not overlap them.
            foreach (var keyValuePair in sCTelemetrySpecifics.HWInfo())
            {
                sessionStartedProperties.Add(keyValuePair.Key, keyValuePair.Value);
            }

            //Management Server Version
            sessionStartedProperties["Management Server version"] =
                systemInformation?.ServerConfiguration?.MasterServerInfo?.ServerVersion?.ToString();

            // The Management Server version entry set just above holds null when any object in the
            // chain is missing. It uses the indexer, so it cannot clash with an earlier key.
            return sessionStartedProperties;
        }

        /// <summary>
        /// Adds filter properties to the <paramref name="telemetryProperties"/> parameter.
        /// </summary>
        /// <param name="telemetryProperties">Properties as dictionary.</param>
        /// <param name="isSearchTextUsed">Flag that indicates the usage of search text.</param>
        /// <param name="users">User used for filtering.</param>
        /// <param name="searchDevices">Search devices used for filtering.</param>
        public static void BuildEvidenceLockFilterProperties(IDictionary<string, string> telemetryProperties, bool isSearchTextUsed, ICollection<string> users, ICollection<Camera> searchDevices)
        {
            // Only usage is recorded, never the search text or user names. "Users" is "Only me"
            // when exactly one user is selected and "All" for zero or several. "Cameras" is "All"
            // when the device list is empty and "Custom" otherwise.
            telemetryProperties["Search text"] = isSearchTextUsed.ToString(CultureInfo.InvariantCulture);
            telemetryProperties["Users"] = users.Count == 1 ? "Only me" : "All";
            telemetryProperties["Cameras"] = searchDevices.Count == 0 ? "All" : "Custom";
        }

        /// <summary>
        /// This method returns the difference between two dictionaries.
        /// </summary>
        /// <param name="dict1">First dictionary to compare.</param>
        /// <param name="dict2">Second dictionary to compare.</param>
        /// <returns>The difference between two dictionaries.</returns>
        public static IDictionary<string, string> GetPartialDiffBetweenDictionaries(Dictionary<string, string> dict1,
            Dictionary<string, string> dict2)
        {
            // Except compares whole key/value pairs, so the result holds the dict1 entries whose
            // key is absent from dict2 or whose value differs; entries found only in dict2 are not
            // reported. Example: {a:1, b:2} against {a:1, b:3, c:4} gives {b:2}. ToDictionary
            // cannot meet duplicate keys, because all keys come from one dictionary.
            return dict1.Except(dict2).ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Gets properties for evidence lock creation.
        /// </summary>
        /// <param name="headline"></param>
        /// <param name="description"></param>
        /// <param name="duration"></param>
        /// <param name="retentionExpiry"></param>
        /// <param name="retentionOption"></param>
        /// <param name="deviceCollection"></param>
        /// <returns>Properties as dictionary.</returns>
        public static IDictionary<string, string> BuildEvidenceCreatedProperties(string headline, string description, TimeSpan duration, TimeSpan retentionExpiry,
            IRetentionOption retentionOption, ICollection<DeviceViewModel> deviceCollection)
        {
            // Headline and description are reduced to whether they hold non-whitespace text. The
            // "c" TimeSpan format gives, for example, "01:30:00" for 90 minutes and "1.02:00:00"
            // for 26 hours.
            var evidenceLockProperties = new Dictionary<string, string>
            {
                { "Headline", (!string.IsNullOrWhiteSpace(headline)).ToString(CultureInfo.InvariantCulture) },
                { "Description", (!string.IsNullOrWhiteSpace(description)).ToString(CultureInfo.InvariantCulture) },
                { "Duration", duration.ToString(TimeSpanToStringFormat, CultureInfo.InvariantCulture) },
                { "Keep evidence option", retentionOption.RetentionOptionType.ToString() },
                { "Keep evidence duration", retentionExpiry.ToString(TimeSpanToStringFormat, CultureInfo.InvariantCulture) },
                { "Devices count", deviceCollection.Count.ToString(CultureInfo.InvariantCulture) }
            };
            return evidenceLockProperties;
        }

        /// <summary>
        /// Returns "True" only when the option exists as a SecretStringOption with non-whitespace
        /// text; a missing option or one of another type gives "False".
        /// </summary>
        private static string SecretStringOptionToBoolString(IOptionManager optionManager, OptionId optionId)
        {
            if (optionManager.GetOption(optionId) is SecretStringOption secretOption)
            {
                return (!string.IsNullOrWhiteSpace(secretOption.Value)).ToString();
            }
            return false.ToString();
        }
        /// <summary>
        /// Follows the same rule for a plain StringOption: whitespace-only text counts as not set.
        /// </summary>
        private static string StringOptionToBoolString(IOptionManager optionManager, OptionId optionId)
        {
            if (optionManager.GetOption(optionId) is StringOption option)
            {
                return (!string.IsNullOrWhiteSpace(option.Value)).ToString();
            }
            return false.ToString();
        }

        /// <summary>
        /// The enum value is cast to OptionAvailable, so "True" means the option holds
        /// OptionAvailable.Available. Any other value, or a non-enum option, gives "False".
        /// </summary>
        private static string EnumOptionToBoolString(IOptionManager optionManager, OptionId optionId)
        {
            if (optionManager.GetOption(optionId) is EnumOption option)
            {
                return ((OptionAvailable)option.Value == OptionAvailable.Available).ToString();
            }
            return false.ToString();
        }

        /// <summary>
        /// Defaults to the workspace id as the label with the internal flag false, so custom
        /// workspaces are reported by id. The shared view id is split by mode into Live and
        /// Playback; in any other mode it falls through the remaining checks and keeps its id
        /// label. Each other known id maps to one fixed label and is marked internal.
        /// </summary>
        private static (string, bool) GetWorkspaceInfo(IWorkroom workroom)
        {
            var contentType = workroom.WorkSpaceItem.Id.ToString();
            var isInternalWorkspace = false;
            var workSpace = workroom.WorkSpaceItem;

            if (workSpace.Id == WorkSpaceController.WsViewId && workSpace.WorkSpaceMode == WorkSpaceMode.Live)
            {
                contentType = "Live";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.WsViewId && workSpace.WorkSpaceMode == WorkSpaceMode.Playback)
            {
                contentType = "Playback";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.WsExportWorkSpaceId)
            {
                contentType = "Export";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.WsCentralizedSearchId)
            {
                contentType = "Search";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.WsReportingId)
            {
                contentType = "System Monitor";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.AccessControlWorkSpaceId)
            {
                contentType = "Access Control";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.LPRWorkSpaceId)
            {
                contentType = "LPR";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.TransactWorkSpaceId)
            {
                contentType = "Transact";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.AlarmManagementWorkSpaceId)
            {
                contentType = "Alarms";
                isInternalWorkspace = true;
            }
            else if (workSpace.Id == WorkSpaceController.IncidentManagerWorkSpaceId)
            {
                contentType = "Incident Manager";
                isInternalWorkspace = true;
            }

            return (contentType, isInternalWorkspace);
        }

        /// <summary>
        /// Counts view items by runtime type name, so a derived item type is counted separately
        /// from its base type.
        /// </summary>
        private static IDictionary<string, int> GetContentTypesCount(ConfigurationItemList configurationItemList)
        {
            var contentTypesCount = new Dictionary<string, int>();
            foreach (var configurationItem in configurationItemList)
            {
                var contentType = string.Format(CultureInfo.InvariantCulture,"{0} count", configurationItem.GetType().Name);

                // TryGetValue leaves currentValue at 0 for a type not seen yet, so the first item
                // of a type stores 1 and each later one adds 1.
                contentTypesCount.TryGetValue(contentType, out var currentValue);
                contentTypesCount[contentType] = currentValue + 1;
            }
            return contentTypesCount;
        }
    }
}
