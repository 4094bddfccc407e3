/*
 * Supplies the operations dashboard with cameras, camera groups, servers, server types and
 * reporting settings for one selected server. Camera and group data come from the server
 * configuration reached through the controller manager, while server and server-type data come
 * from state sources fetched through the dashboard communication interface. Localized type names
 * are resolved by a ConfigurableEntitySet that is built with this provider. Every query except the
 * camera lookup by id is scoped by the selected server id, which the ServerId setter can change
 * between calls. Reporting flags are derived from the selected server's major version.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.Common.Interfaces;
using ServerType = VideoOS.UI.Common.WPF.Dashboard.ServerType;
using Camera = VideoOS.UI.Common.WPF.Dashboard.Camera;
using CameraGroup = VideoOS.UI.Common.WPF.Dashboard.CameraGroup;
using Server = VideoOS.UI.Common.WPF.Dashboard.Server;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// DashboardDataProvider implementation used for Operations reporting in the desktop SmartClient.
    /// Provides access to the known server configuration via the controller manager which
    /// is a SmartClient specific way of getting server configuration information.
    /// </summary>
    internal class DashboardDetailsProvider : DashboardDataProviderBase,
        IDashboardDataProviderCommon
    {
        private readonly IConfigurableEntitySet _entitySet;

        [NotNull] private readonly IControllerManager _controllerManager;

        [NotNull] private readonly ISystemDashboardCommunication _dashboardCommunication;

        /// <summary>
        /// Backing value for ServerId; later queries read it on every call, so changing it
        /// redirects all subsequent lookups without rebuilding the provider.
        /// </summary>
        private Guid _selectedServerId;

        /// <summary>
        /// Gets cultureName For the given Smart Client Instance.
        /// </summary>
        public string CultureName => CultureInfo.CurrentUICulture.Name;

        /// <summary>
        /// ServerId.
        /// </summary>
        public Guid ServerId
        {
            get { return _selectedServerId; }
            set { _selectedServerId = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardDetailsProvider"/> class.
        /// </summary>
        /// <param name="controllerManager">Smart client controller manager.</param>
        /// <param name="dashboardCommunication">Dashboard communication interface.</param>
        /// <param name="selectedServerId">Server to dashboard.</param>
        public DashboardDetailsProvider([NotNull] IControllerManager controllerManager,
            [NotNull] ISystemDashboardCommunication dashboardCommunication, Guid selectedServerId)
        {
            // Both dependencies are checked before any field is assigned, so a failed check leaves
            // no partly built instance.
            controllerManager.NullCheck(nameof(controllerManager));
            dashboardCommunication.NullCheck(nameof(dashboardCommunication));

            _controllerManager = controllerManager;
            _dashboardCommunication = dashboardCommunication;
            _selectedServerId = selectedServerId;

            // The entity set receives this provider itself and a new extensions wrapper;
            // GetServerTypes and GetServers rely on it for localized names and configurable
            // entities.
            _entitySet = new ConfigurableEntitySet(
                this,
                new SystemsDashboardExtensionsWrapper());
        }

        /// <summary>Gets a specific camera.
        /// Can be used to check if camera exists.
        /// </summary>
        /// <param name="id">Camera Id.</param>
        /// <param name="currentStates">All current states.</param>
        /// <param name="includeDisabled">Include disabled cameras.</param>
        /// <returns>An instance representing the camera or null if not found.</returns>
        public Camera GetCamera(Guid id, IEnumerable<IState> currentStates, bool includeDisabled)
        {
            // The camera is looked up by id alone, not by the selected server id, and only its
            // device id and name are carried into the dashboard camera.
            var cam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(id);
            if (cam != null)
                return NewCamera(cam.DeviceId, cam.Name, currentStates);
            return null;
        }

        /// <summary>Gets All Camera Group defined on the server.
        /// </summary>
        /// <param name="cameraGroupIds">Camera Group Ids.</param>
        /// <returns>A list with the camera groups found.</returns>
        public IEnumerable<CameraGroup> GetCameraGroups(Guid[] cameraGroupIds)
        {
            var allCameraGroups = new List<CameraGroup>();
            // A null id array means every group is collected; otherwise the array is copied to a
            // list that the lookup shrinks as groups are found, leaving the caller's array
            // unchanged.
            RecursiveCameraGroupLookup(
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetAllCameraGroups(
                    _selectedServerId),
                cameraGroupIds != null ? cameraGroupIds.ToList() : null,
                string.Empty,
                ref allCameraGroups);

            return allCameraGroups;
        }

        /// <summary>Gets all Camera Groups.
        /// </summary>
        /// <param name="cameraGroupCollection">Camera Group collection.</param>
        /// <param name="cameraGroupIds">Camera Group Ids.</param>
        /// <param name="path">Currentpath for a camera group.</param>
        /// <param name="allCameraGroups">Camera Groups Collection.</param>
        /// <returns>true if all camera groups been found else false.</returns>
        private bool RecursiveCameraGroupLookup(List<VideoOS.Shared.ServerAPI.CameraGroup> cameraGroupCollection, List<Guid> cameraGroupIds,
            string path, ref List<CameraGroup> allCameraGroups)
        {
            const string separator = " / ";
            foreach (var cameraGroup in cameraGroupCollection)
            {
                // Top-level groups use their bare name; nested ones append to the parent path, so
                // group "Lobby" under "Building A" gets the path "Building A / Lobby".
                var cameraGroupPath = string.IsNullOrEmpty(path)
                    ? cameraGroup.Name
                    : string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", path, separator, cameraGroup.Name);
                // A group that does not match is not added, but its subgroups are still searched
                // further down.
                if (cameraGroupIds == null || cameraGroupIds.Contains(cameraGroup.GroupId))
                {
                    allCameraGroups.Add(new CameraGroup
                        { Id = cameraGroup.GroupId, Name = cameraGroup.Name, Path = cameraGroupPath });
                    if (cameraGroupIds != null)
                    {
                        // Removing each found id lets the search stop once the last requested
                        // group is found. If an id is listed twice, one removal leaves the count
                        // above zero, so the whole tree is walked.
                        cameraGroupIds.Remove(cameraGroup.GroupId);
                        if (cameraGroupIds.Count == 0)
                        {
                            return true;
                        }
                    }
                }

                // A true result from a nested call means every requested id was found, so it is
                // passed straight up and the remaining siblings at every level are skipped.
                // Example: ids {A, B}; A matches at the top, leaving one; B matches in a child,
                // count hits zero, and both levels return true.
                if (cameraGroup.CameraGroups.Any() && RecursiveCameraGroupLookup(cameraGroup.CameraGroups.ToList(),
                        cameraGroupIds, cameraGroupPath, ref allCameraGroups))
                {
                    return true;
                }
            }

            // False means the tree ran out before all requested ids were found, or no ids were
            // requested; the groups collected so far stay in the list.
            return false;
        }

        /// <summary>Gets All cameras for a given group.
        /// </summary>
        /// <param name="group">The group to get cameras for.</param>
        /// <param name="currentStates">All current states.</param>
        /// <returns>A list with all the cameras in the group.</returns>
        public IEnumerable<Camera> GetCameras(CameraGroup group, IEnumerable<IState> currentStates)
        {
            if (group == null)
                throw new ArgumentNullException("group", @"input parameter for GetCameras was null");
            VideoOS.Shared.ServerAPI.Camera[] devicesContent = null;
            // The "all cameras" grouping is compared by its string form, ignoring case, and is
            // rejected rather than expanded here.
            if (group.Id.ToString().Equals(CameraGroupings.AllCameras.ToString(),
                    StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("GetCameras call does not support AllCameras request");
            // The id is checked through its string form and then rebuilt as a Guid for the
            // configuration lookup, which is scoped to the selected server.
            if (!Guid.TryParse(group.Id.ToString(), out var _))
                throw new InvalidDataException(
                    string.Format(CultureInfo.InvariantCulture, "Could not parse input '{0}' to Guid",
                        group.Id));
            var cameraGroup =
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCameraGroup(
                    _selectedServerId, new Guid(group.Id.ToString()));
            if (cameraGroup != null)
            {
                var cameras = new List<VideoOS.Shared.ServerAPI.Camera>();
                // The cameras for the group are taken from the list returned by this helper, which
                // starts from the empty list passed in.
                cameras = SystemsDashboardExtensions.GetCamerasRecursive(cameraGroup, cameras);
                devicesContent = cameras.ToArray();
            }

            // An unknown group yields null rather than an empty sequence. The Select is lazy, so
            // NewCamera runs only when the caller enumerates the result.
            if (devicesContent != null)
                return devicesContent.Select(d => NewCamera(d.DeviceId, d.Name, currentStates));
            return null;
        }

        /// <summary>Gets a specific server
        /// </summary>
        /// <param name="serverType">Type of server, or category of server.</param>
        /// <param name="currentStates">All current states.</param>
        /// <returns>An instance representing the server or null if not found.</returns>
        public Server GetServer(ServerType serverType, IEnumerable<IState> currentStates)
        {
            var stateSources =
                _dashboardCommunication.GetSystemMonitorStateSourcesByIds(_selectedServerId,
                    new[] { serverType.ServerInstanceId.ToString() });

            // Null or empty sources mean the server is unknown and null is returned.
            if (stateSources == null || stateSources.Count == 0) return null;
            // Single throws if the lookup by one instance id returns more than one source.
            var serverSource = stateSources.Single();
            return NewServer(serverSource.Id, serverSource.Name,
                serverType, currentStates);
        }

        /// <summary>Gets all server types.
        /// </summary>
        /// <returns>A list with all server types.</returns>
        public IEnumerable<ServerType> GetServerTypes()
        {
            // One entity is built per known server type; a type without an id gets Guid.Empty as
            // its type id.
            var entities =
                new List<ConfigurableEntity>(SystemsDashboardExtensions.ServerTypes.Select(s =>
                    new ConfigurableEntity(false)
                    {
                        TypeId = s.ServerTypeId.GetValueOrDefault(Guid.Empty),
                        InstanceId = Guid.Empty,
                        Category = ConfigurableEntityCategory.ServerType,
                        DisplayName = string.Empty,
                        PickerChoice = null
                    })
                );

            // A null reply is treated as no log service sources.
            var logSources = _dashboardCommunication.GetSystemMonitorStateSourcesByTypes(_selectedServerId,
                                 new[] { VideoOS.Common.Services.ServiceTypes.ServiceType_LogService.ToString() }) ??
                             new List<ISystemDashboardStateSource>();
            // When log service sources exist, the legacy log type is dropped; otherwise the newer
            // log type is dropped, so at most one of the two stays listed.
            if (logSources.Any())
            {
                entities.RemoveAll(i => i.TypeId == VideoOS.Common.Services.ServiceTypes.ServiceType_LegacyLogService);
            }
            else
            {
                entities.RemoveAll(i => i.TypeId == VideoOS.Common.Services.ServiceTypes.ServiceType_LogService);
            }

            // A pseudo-entity for the "all servers" grouping is added to the list of types.
            var all = new ConfigurableEntity(false)
            {
                Category = ConfigurableEntityCategory.Server,
                DisplayName = string.Empty,
                InstanceId = Guid.Empty,
                PickerChoice = new PickerChoice(),
                RequiresPicking = false,
                TypeId = ServerGroupings.AllServers
            };

            // Union also drops entities that compare equal. Localized text is looked up against
            // the list without the "all servers" entity, and the query runs lazily when the caller
            // enumerates it.
            var serverTypes = entities.Union(new[] { all }).Select(ts => new
            {
                ts,
                info = _entitySet.GetLocalizedText(entities,
                    ts.TypeId, Guid.Empty)
            }).Select(a =>
                new ServerType
                {
                    Name = a.info.ServerTypeName,
                    PluralName = a.info.CategoryName,
                    ServerInstanceId = Guid.Empty,
                    ServerTypeId = a.ts.TypeId
                });

            return serverTypes;
        }

        /// <summary>Gets the servers for the given server type.
        /// </summary>
        /// <param name="type">The server type.</param>
        /// <param name="currentStates">All current states.</param>
        /// <returns>A list of servers.</returns>
        public IEnumerable<Server> GetServers(ServerType type, IEnumerable<IState> currentStates)
        {
            type.NullCheck(nameof(type));
            var stateSources = new Dictionary<ServerType, List<ISystemDashboardStateSource>>();

            // A set instance id selects that single server; otherwise servers are gathered by
            // type.
            if (type.ServerInstanceId != null && !type.ServerInstanceId.Equals(default(Guid)) &&
                !type.ServerInstanceId.Equals(Guid.Empty))
            {
                // A null reply from the communication interface becomes an empty list, so the type
                // yields no servers.
                stateSources[type] = _dashboardCommunication.GetSystemMonitorStateSourcesByIds(_selectedServerId,
                    new[] { type.ServerInstanceId.ToString() })?.ToList() ?? new List<ISystemDashboardStateSource>();
            }
            else
            {
                var types = new List<ServerType>();
                // The "all servers" grouping expands to every known server type, filtered for log
                // types in the same way as in GetServerTypes.
                if (type.ServerTypeId.Equals(ServerGroupings.AllServers))
                {
                    var serverTypes = SystemsDashboardExtensions.ServerTypes.Select(s => new ServerType
                    {
                        Name = string.Empty,
                        ServerInstanceId = default(Guid),
                        ServerTypeId = s.ServerTypeId
                    });
                    types.AddRange(serverTypes);

                    var logSources = _dashboardCommunication.GetSystemMonitorStateSourcesByTypes(
                                         _selectedServerId,
                                         new[]
                                         {
                                             VideoOS.Common.Services.ServiceTypes.ServiceType_LogService.ToString()
                                         }) ??
                                     new List<ISystemDashboardStateSource>();
                    if (logSources.Any())
                    {
                        types.RemoveAll(i => i.ServerTypeId == VideoOS.Common.Services.ServiceTypes.ServiceType_LegacyLogService);
                    }
                    else
                    {
                        types.RemoveAll(i => i.ServerTypeId == VideoOS.Common.Services.ServiceTypes.ServiceType_LogService);
                    }
                }
                else
                {
                    types.Add(type);
                }

                // Each type is queried separately and keyed in the dictionary by its ServerType
                // instance.
                foreach (var st in types)
                {
                    var sources = _dashboardCommunication.GetSystemMonitorStateSourcesByTypes(_selectedServerId,
                        new[] { st.ServerTypeId.ToString() });
                    stateSources[st] = sources != null ? sources.ToList() : new List<ISystemDashboardStateSource>();
                }
            }

            // The flags are combined so that both server-type and server entities are returned for
            // the name lookup.
            var request = new ConfigurableEntityRequest(ConfigurableEntityCategory.ServerType |
                                                        ConfigurableEntityCategory
                                                            .Server);
            var entities =
                _entitySet.GetConfigurableEntities(request);

            // Each type/source pair becomes one server whose ServerType carries the source id as
            // its instance id. ServerTypeId.Value requires the type id to be set.
            var serverList = stateSources.SelectMany(ts => ts.Value,
                (ts, sm) => new
                {
                    ts,
                    sm
                })
                .Select(a => new
                {
                    a.ts,
                    a.sm,
                    info = _entitySet.GetLocalizedText(entities,
                        a.ts.Key.ServerTypeId.Value, a.sm.Id)
                })
                .Select(a =>
                    NewServer(a.sm.Id, a.sm.Name,
                        new ServerType
                        {
                            Name = a.info.ServerTypeName,
                            PluralName = a.info.CategoryName,
                            ServerInstanceId = a.sm.Id,
                            ServerTypeId = a.ts.Key.ServerTypeId
                        }, currentStates));
            // State sources have already been fetched at this point; localized text and NewServer
            // run only when the result is enumerated.
            return serverList;
        }

        public string ReportServerBaseUrl => GetReportingServerUri();

        bool IDashboardDataProviderCommon.LegacyReportServer => GetReportingServerLegacy();

        bool IDashboardDataProviderCommon.IsFailoverServerReportAvailable => GetIsFailoverServerReportAvailable();

        private string GetReportingServerUri()
        {
            // Only the first registration and its first URI are used; with no registration or no
            // URI the result is null.
            var serviceInfos =
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration
                    .GetServiceRegistrations(_selectedServerId,
                        ReportingType.ReportingContentType.ServiceTypeReportingService);
            if (serviceInfos.Count > 0)
            {
                var reportingService = serviceInfos[0];
                if (reportingService.URIs.Count > 0)
                {
                    var uriString = string.Empty;
                    try
                    {
                        uriString = reportingService.URIs[0];
                        return uriString;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return null;
        }

        private int GetServerMajorVersion()
        {
            // A server with no info, no product info or a major version that does not parse as an
            // integer yields -1.
            var serverInfo =
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(
                    _selectedServerId);
            if (serverInfo != null && serverInfo.ServerProductInfo != null &&
                int.TryParse(serverInfo.ServerProductInfo.MajorVersion, out var serverMajorVersion))
            {
                return serverMajorVersion;
            }

            return -1;
        }

        private bool GetReportingServerLegacy()
        {
            // Example: major version "12" gives legacy true and "13" gives false; -1 from a
            // missing version also counts as legacy.
            if (GetServerMajorVersion() >= 13)
            {
                return false;
            }

            return true;
        }

        private bool GetIsFailoverServerReportAvailable()
        {
            // Major version 21 or higher reports failover reports as available; -1 from a missing
            // version gives false.
            if (GetServerMajorVersion() >= 21)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The token is requested from the controller on every read and is not cached.
        /// </summary>
        public string SecurityToken => _controllerManager.ServerCommandController.GetLoginToken(_selectedServerId);

        /// <summary>
        /// The theme is exposed in its string form.
        /// </summary>
        public string ThemeType => _controllerManager.ThemeController.Theme.ToString();
    }
}
