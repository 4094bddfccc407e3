using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Controls;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using InvalidArgumentException = VideoOS.Management.VmoClient.InvalidArgumentException;
using VmsClientApp = VideoOS.Administration.Client.App;
using VmsClientStaticApp = VideoOS.Administration.Client.StaticApp;
using CommonServiceTypes = VideoOS.Common.Services.ServiceTypes;
using WellKnownDevicesGroupIds = VideoOS.Common.Integration.Configuration.WellKnownDevicesGroupIds;
using Dashboard = VideoOS.UI.Common.WPF.Dashboard;
using CommonIntegrationConfiguration = VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.Client;
using ConnectionManager = VideoOS.Administration.Client.ConnectionManager;
using PerformanceStateRuleConfigType = VideoOS.UI.Common.WPF.Dashboard.PerformanceStateRuleConfigType;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    ///   Static class defined for complying with StyleCop rules that lists
    ///   extension methods, such as all methods called off of SystemDashboardConfiguration.
    ///   The reason for not putting it directly in SystemDashboardConfiguration is twofold,
    ///   1. the extension methods are used for drawing the dashboard and should be in
    ///   the same assembly in VmsAddInClientCore and 2. This assembly cannot modify
    ///   VmsAddInClientCore because it is used by Export Wizard.
    /// </summary>
    public static class SystemsDashboardExtensions
    {
        private static IEnumerable<Dashboard.ServerType> _serverTypes;

        private static IEnumerable<Dashboard.ServerType> _serverGroupings;

        private static IEnumerable<Dashboard.ServerType> _cameraGroupings;

        /// <summary>
        ///   List of FieldInfo for objects in ServerTypes
        /// </summary>
        private static readonly FieldInfo[] ServerTypeFields = typeof(CommonServiceTypes).GetFields(BindingFlags.Public | BindingFlags.Static);

        /// <summary>
        ///   List of FieldInfo for objects in ServerGroupings
        /// </summary>
        private static readonly FieldInfo[] ServerGroupingTypeFields = typeof(ServerGroupings).GetFields(BindingFlags.Public | BindingFlags.Static);

        /// <summary>
        /// Adds the AllCameras field to the public static fields of CameraGroupings. Union drops
        /// duplicate FieldInfo entries, so each field appears once. The result is an array because
        /// SingleCameraType and SingleCameraGroupType search it by field name.
        /// </summary>
        private static readonly FieldInfo[] CameraGroupingTypeFields = typeof(CameraGroupings)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Union(new List<FieldInfo>
            {
                typeof(WellKnownDevicesGroupIds).GetField("AllCameras"),
            }).ToArray();

        /// <summary>
        /// This initializer reads SingleCameraType, which reads CameraGroupingTypeFields. Static
        /// fields initialize in textual order, so this field must stay below
        /// CameraGroupingTypeFields. If it moves above, the getter sees a null array and type
        /// initialization fails.
        /// </summary>
        internal static readonly Guid[] TypesThatRequireNonNullInstanceId =
            new[]
            {
                SingleCameraType,
                CommonIntegrationConfiguration.CameraGroupings.SingleCameraGroup,
            };

        /// <summary>
        /// The keys of this map define SupportedServiceTypes, and the values supply the flags
        /// combined in SupportedServerTypes.
        /// </summary>
        private static readonly Dictionary<Guid, ServerTreeSupportedServers>
            RuleServiceTypeToServerTreeSupportedServers =
            new Dictionary<Guid, ServerTreeSupportedServers>
            {
                { CommonServiceTypes.ServiceType_ManagementService, ServerTreeSupportedServers.ManagementServer },
                { CommonServiceTypes.ServiceType_RecordingService, ServerTreeSupportedServers.RecordingServer },
                { CommonServiceTypes.ServiceType_FailoverService, ServerTreeSupportedServers.FailoverServer },
                { CommonServiceTypes.ServiceType_EventServerService, ServerTreeSupportedServers.EventServer },
                {
                    CommonServiceTypes.ServiceType_LicensePlateRecognitionService, ServerTreeSupportedServers.LicensePlateRecognitionServer
                },
                { CommonServiceTypes.ServiceType_LogService, ServerTreeSupportedServers.LogServer },
                { CommonServiceTypes.ServiceType_MobileService, ServerTreeSupportedServers.MobileServer },
                { CommonServiceTypes.ServiceType_GatewayService, ServerTreeSupportedServers.GatewayService }
            };

        /// <summary>
        /// Lazy defaults to thread-safe creation, so the entity set is built once, on first use of
        /// EntitySet, and shared afterwards.
        /// </summary>
        private static readonly Lazy<ConfigurableEntitySetBase> ConfigurableEntitySet =
            new Lazy<ConfigurableEntitySetBase>(() => new ConfigurableEntitySet(new DashboardDataProvider(), new SystemsDashboardExtensionsWrapper()));

        /// <summary>
        ///   Gets the list of server types the Dashboard can
        ///   display.
        /// </summary>
        /// <value>The server types.</value>
        public static IEnumerable<Dashboard.ServerType> ServerTypes
        {
            get
            {
                // The cached value is the deferred Select query, not a list. Each enumeration
                // re-reads the field values and creates new ServerType objects, so reference
                // equality between two enumerations never holds. The cache is unsynchronized, so
                // concurrent first calls may each build the query, which is harmless because the
                // queries are equal.
                return _serverTypes ?? (_serverTypes =
                           ServerTypeFields.Select(
                               f =>
                                   new Dashboard.ServerType
                                   {
                                       Name = f.Name,
                                       ServerInstanceId = Guid.Empty,
                                       ServerTypeId = (Guid?)f.GetValue(null)
                                   }
                               )
                    );
            }
        }
        
        /// <summary>
        ///   Gets the server groupings that the Dashboard can display
        /// </summary>
        /// <value>The server groupings.</value>
        public static IEnumerable<Dashboard.ServerType> ServerGroupings
        {
            get
            {
                // Built the same way as ServerTypes, so the same deferred-query and caching rules
                // apply.
                return _serverGroupings ?? (_serverGroupings =
                    ServerGroupingTypeFields.Select(
                        f =>
                            new Dashboard.ServerType
                            {
                                Name = f.Name,
                                ServerInstanceId = Guid.Empty,
                                ServerTypeId = (Guid?)f.GetValue(null)
                            }
                        )
                    );
            }
        }

        /// <summary>
        ///   Gets the camera groupings that the Dashboard can display
        /// </summary>
        /// <value>The camera groupings.</value>
        public static IEnumerable<Dashboard.ServerType> CameraGroupings
        {
            get
            {
                // Built the same way as ServerTypes, so the same deferred-query and caching rules
                // apply.
                return _cameraGroupings ?? (_cameraGroupings =
                           CameraGroupingTypeFields.Select(
                               f =>
                                   new Dashboard.ServerType
                                   {
                                       Name = f.Name,
                                       ServerInstanceId = Guid.Empty,
                                       ServerTypeId = (Guid?)f.GetValue(null)
                                   }
                               )
                    );
            }
        }

        /// <summary>
        ///   Determines if the indicated type represents
        ///   one of the server types/groupings the DashBoard can display.
        /// </summary>
        public static bool IsServer(string tileServiceType)
        {
            // The match is on the Guid's string form, which uses the default "D" format (lowercase
            // hex with hyphens), compared case-insensitively. So "ABCD…" and "abcd…" both match,
            // but braces or the "N" format never do.
            if (ServerGroupings.Union(ServerTypes).Any(sg => sg.ServerTypeId.ToString()
                                                              .Equals(tileServiceType, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///   Determines if the indicated type represents
        ///   one of the Camera groupings Dhasboard can display
        /// </summary>
        public static bool IsCamera(string tileServiceType)
        {
            // The result is true if either the groupings or the well-known AllCameras id match. A
            // null tileServiceType gets past the lambda, because Equals(null) is false, but then
            // throws at the second Equals call. Callers must therefore pass a non-null string.
            if (!CameraGroupings.Any(cg => cg.ServerTypeId.ToString()
                                            .Equals(tileServiceType, StringComparison.OrdinalIgnoreCase))
                && !tileServiceType.Equals(WellKnownDevicesGroupIds.AllCameras.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        ///   Determines if the indicated singleSourceType needs a non-null instance id
        /// </summary>
        public static bool RequiresSingleSourceIdToBeNonNull(Guid stateSourceType)
        {
            // Only SingleCamera and SingleCameraGroup require an instance id, so tiles of those
            // types must name a specific camera or group.
            return TypesThatRequireNonNullInstanceId.Any(g => g.Equals(stateSourceType));
        }

        /// <summary>
        ///   Utility routine wrapping the static
        /// </summary>
        public static bool IsServer(this SystemDashboardConfiguration systemDashboardConfiguration)
        {
            // Throws before the static overload runs, so a null configuration never reaches the
            // string comparison.
            systemDashboardConfiguration.NullCheck(nameof(systemDashboardConfiguration));
            return IsServer(systemDashboardConfiguration.StateSourceType);
        }

        /// <summary>
        ///   Utility routine wrapping the static
        /// </summary>
        public static bool IsCamera(this SystemDashboardConfiguration systemDashboardConfiguration)
        {
            // Throws before the static overload runs, so a null configuration never reaches the
            // string comparison.
            systemDashboardConfiguration.NullCheck(nameof(systemDashboardConfiguration));
            return IsCamera(systemDashboardConfiguration.StateSourceType);
        }

        /// <summary>
        /// Returns the available server types
        /// </summary>
        public static IEnumerable<Dashboard.ServerType> AllServerTypes => ServerTypes;

        /// <summary>
        ///   Return the camera type for a single camera
        /// </summary>
        public static Guid SingleCameraType
        {
            // Single throws unless exactly one field named "SingleCamera" exists, so renaming that
            // field breaks this getter and the static initializer above.
            get { return (Guid)CameraGroupingTypeFields.Single(c => c.Name.Equals("SingleCamera")).GetValue(null); }
        }

        /// <summary>
        ///   Return the camera type for a single camera group
        /// </summary>
        public static Guid SingleCameraGroupType
        {
            // Single throws unless exactly one field named "SingleCameraGroup" exists.
            get { return (Guid)CameraGroupingTypeFields.Single(c => c.Name.Equals("SingleCameraGroup")).GetValue(null); }
        }

        /// <summary>
        ///   Return the server type for all servers
        /// </summary>
        public static Guid AllServersType
        {
            // Single throws unless exactly one field named "AllServers" exists in ServerGroupings.
            get { return (Guid)ServerGroupingTypeFields.Single(s => s.Name.Equals("AllServers")).GetValue(null); }
        }

        /// <summary>
        ///   Given a report server string, construct a URL that
        ///   the browser accepts
        /// </summary>
        /// <returns>
        ///   a valid URL the web browser can use to access the server
        /// </returns>
        public static string GetReportServerUrl()
        {
            foreach (RegisteredServer registeredServer in VmsClientStaticApp.App.ServerManager.OfflineConfigurationManager.RegisteredServers.Values)
            {
                if (registeredServer.Type != CommonServiceTypes.ServiceType_ReportService)
                {
                    continue;
                }

                // An Internal (discovery) address is preferred, and an External address is used only when no
                // Internal address is registered.
                var addressType = registeredServer.Addresses.FirstOrDefault(a => a.Type == ServerAddressType.Internal)
                    ?? registeredServer.Addresses.FirstOrDefault(a => a.Type == ServerAddressType.External);
                var serverAddress = addressType;
                // A report server without a usable address ends the whole search with an empty
                // string. Any later registered report servers are not tried.
                if (serverAddress == null)
                {
                    VmsClientApp.Logger.LogWarning("No valid address found for the registered report server.");
                    return string.Empty;
                }

                var machineAddress = VmsClientStaticApp.App.HomeSiteConnectionInfo.ServerAddress;
                Uri uri;
                try
                {
                    // A malformed URL only skips this server, so the next registered report server
                    // is still tried.
                    uri = new Uri(serverAddress.URL);
                }
                catch (UriFormatException ex)
                {
                    VmsClientApp.Logger.LogWarning("The address of the registered report server invalid. Error: {0}", ex);
                    continue;
                }

                var builder = new UriBuilder(uri) { Host = machineAddress.Host };
                var ssrsUrl = builder.Uri.AbsoluteUri;
                if (!string.IsNullOrWhiteSpace(ssrsUrl))
                {
                    return ssrsUrl;
                }
            }
            // This point is reached when no report server is registered, or when every one of them
            // had an unparsable URL.
            VmsClientApp.Logger.LogWarning("ReportServerUrl is not defined.");
            return string.Empty;
        }

        /// <summary>
        ///   Return the light theme type
        /// </summary>
        public static string ThemeType
        {
            get
            {
                // A fixed value; the dashboard is always given the light theme.
                return "Light";
            }
        }

        /// <summary>
        ///   Return the security token if present, otherwise return emtpy string
        /// </summary>
        public static string SecurityToken
        {
            get
            {
                // Yields an empty string rather than null when there is no connection manager or
                // no token, so callers can concatenate the result directly.
                return ConnectionManager.Instance?.Token != null ? ConnectionManager.Instance.Token.Value : string.Empty;
            }
        }

        /// <summary>
        ///   Return the current user language selection of the culture
        /// </summary>
        public static string CurrentCultureName
        {
            get
            {
                // Yields an empty string when the app, its settings or the culture name is
                // missing.
                return VmsClientStaticApp.App?.Settings?.CurrentCultureSpecName ?? string.Empty;
            }
        }

        /// <summary>
        /// Returns the service types supported by the Kipling client.
        /// Check "SystemMonitorDashboard\\DashboardConfigurationForm.cs" for usage.
        /// </summary>
        /// <returns>List of supported <c>Guid</c> types.</returns>
        public static IEnumerable<Guid> SupportedServiceTypes() => RuleServiceTypeToServerTreeSupportedServers.Keys.ToList();

        /// <summary>
        /// Return the service types supported by tha VMS Client.
        /// </summary>
        /// <returns>The flagged list of supported serverTrees.</returns>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">Thrown if illegal <c>serviceType</c> guid is provided as input.</exception>
        public static ServerTreeSupportedServers SupportedServerTypes()
        {
            // DataCollector is always included, whatever the rule service types are. Each mapped
            // type is ORed in, so the result is a flag set.
            var supportedServerTypes = ServerTreeSupportedServers.DataCollector;
            foreach (Guid serviceType in PerformanceRuleServiceTypes.RuleServiceTypes)
            {
                // Every performance rule service type must have an entry in
                // RuleServiceTypeToServerTreeSupportedServers. Adding a rule type without a
                // mapping makes this method throw.
                if (!RuleServiceTypeToServerTreeSupportedServers.TryGetValue(serviceType, out var serverGroupType))
                {
                    throw new InvalidArgumentException($"Undefined mapping between performance rule service type and server tree supported servers. Offending GUID was : {serviceType.ToString()}");
                }

                supportedServerTypes |= serverGroupType;
            }
            return supportedServerTypes;
        }

        /// <summary>
        /// Get camera guids from input string in xml format
        ///
        /// Return null if no device guids exist in input <see cref="SourcesHelper"/>
        /// </summary>
        /// <param name="xmlFromPickerDialog">string with device xml from "DashboardConfigurationForm".</param>
        /// <returns>Return Guids array if there exist device Guids in the DeviceTreeSelectedValue.</returns>
        public static Guid[] GetDeviceGuids(string xmlFromPickerDialog)
        {
            var sourcesHelper = RuleXmlHelper.SourceXmlToLists(xmlFromPickerDialog);
            // Throws when the XML yields no helper. A helper with no devices passes this check,
            // and its SourceListAsGuids is returned as is.
            sourcesHelper.NullCheck(nameof(sourcesHelper));
            return sourcesHelper.SourceListAsGuids;
        }

        /// <summary>
        /// Get camera group guids from input string in xml format
        ///
        /// Return null if no camera group guids exist in input <see cref="SourcesHelper"/>
        /// </summary>
        /// <param name="xmlFromPickerDialog">string with group xml from "DashboardConfigurationForm".</param>
        /// <returns>Return Guids array if there exist group Guids in the DeviceTreeSelectedValue.</returns>
        public static Guid[] GetGroupGuids(string xmlFromPickerDialog)
        {
            var sourcesHelper = RuleXmlHelper.SourceXmlToLists(xmlFromPickerDialog);
            // Throws when the XML yields no helper. A helper with no groups passes this check, and
            // its GroupListAsGuids is returned as is.
            sourcesHelper.NullCheck(nameof(sourcesHelper));
            return sourcesHelper.GroupListAsGuids;
        }

        /// <summary>
        /// Takes an integer value and returnes the corresponding <see cref="PerformanceStateRuleConfigType"/>
        /// display name.
        /// <param name="eventSourceId">Represents the <see cref="PerformanceStateRuleConfigType"/> value in int type.</param>
        /// <returns>Returns a DisplayName corresponding to the <see cref="PerformanceStateRuleConfigType"/> value in int type.</returns>
        /// </summary>
        public static string GetDisplayName(int eventSourceId)
        {
            // Any id not listed here, including new PerformanceStateRuleConfigType values, maps to Undetermined
            // rather than throwing.
            switch (eventSourceId)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                    return SystemMonitorResources.CpuUsage;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                    return SystemMonitorResources.MemoryAvailabele;
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    return SystemMonitorResources.FreeSpace;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return SystemMonitorResources.RetentionTime;
                case PerformanceStateRuleConfigType.CameraLiveFps:
                    return SystemMonitorResources.LiveFPS;
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                    return SystemMonitorResources.RecordingFPS;
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                    return SystemMonitorResources.UsedSpace;
                case PerformanceStateRuleConfigType.GPUDecoding:
                    return SystemMonitorResources.GPUDecoding;
                case PerformanceStateRuleConfigType.GPUMemory:
                    return SystemMonitorResources.GPUMemory;
                case PerformanceStateRuleConfigType.GPURendering:
                    return SystemMonitorResources.GPURendering;

                default:
                    return SystemMonitorResources.Undetermined;
            }
        }

        /// <summary>
        ///   Given the state source type type in string (which will either be a
        ///   server or a camera string GUID), return the display name
        /// </summary>
        public static string LookupCategoryName(String stateSourceType,
            IEnumerable<IConfigurableEntity> entitySet)
        {
            // Uses the same case-insensitive "D"-format Guid string match as IsServer and
            // IsCamera.
            var tileServiceT = entitySet.FirstOrDefault(
                s => s.TypeId.ToString().Equals(stateSourceType, StringComparison.OrdinalIgnoreCase));
            // Throws when no entity has the requested type id, so callers never receive a null
            // display name.
            tileServiceT.NullCheck(nameof(tileServiceT));

            return tileServiceT.DisplayName;
        }

        /// <summary>
        ///   Given the system dashboard configuration type in string (which will either be a
        ///   server or a camera string GUID), return the display name
        /// </summary>
        public static string LookupCategoryName(SystemDashboardConfiguration dashboardConfiguration,
            IEnumerable<IConfigurableEntity> entitySet)
        {
            dashboardConfiguration.NullCheck(nameof(dashboardConfiguration));
            return LookupCategoryName(dashboardConfiguration.StateSourceType, entitySet);
        }

        /// <summary>
        ///   Utility routine to determine if the entity category is one of the
        ///   camera types listed in ConfigurableEntityCategory
        /// </summary>
        public static bool IsCameraCategory(this ConfigurableEntityCategory configurableEntityCategory)
        {
            // Returns true if any one of the three flags is fully set, so combined categories also
            // count as camera categories.
            if (((configurableEntityCategory & ConfigurableEntityCategory.CameraGroup) == ConfigurableEntityCategory.CameraGroup)
                || ((configurableEntityCategory & ConfigurableEntityCategory.CameraGroup) == ConfigurableEntityCategory.CameraGroup)
                || ((configurableEntityCategory & ConfigurableEntityCategory.AllCameras) == ConfigurableEntityCategory.AllCameras))
            {
                return true;
            }
            return false;
        }

        // Return the configuration of entities used for configuring the Dashboard.
        public static ConfigurableEntitySetBase EntitySet => ConfigurableEntitySet.Value;
    }
}
