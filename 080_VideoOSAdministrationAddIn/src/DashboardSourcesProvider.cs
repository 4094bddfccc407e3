/*
 * Turns a dashboard's server-type or camera-group selection, plus an optional instance id, into
 * the list of server or camera Guids it stands for. Server types are checked in order against the
 * known service types: registered services, recorders, failover servers, the management server, or
 * all servers together. A null result means no match, or, for cameras, all cameras. Reads from the
 * shared configuration manager are made under static locks, one for each kind of collection, so
 * calls that touch the same collection are serialized across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.WpfControls;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Common.Services;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    public class DashboardSourcesProvider : IDashboardSourcesProvider
    {
        /// <summary>
        /// These locks are static, so they are shared by every provider instance, and each one
        /// guards reads of just one configuration collection.
        /// </summary>
        private static readonly object ConfigurationLockDevices = new object();
        private static readonly object ConfigurationLockRecorders = new object();
        private static readonly object ConfigurationLockRegServers = new object();

        public Guid[] GetServers(string serverType, string instanceId)
        {
            Guid[] serversResult = null;
            // A parseable, non-empty instance id wins over serverType, and the result is that
            // single id whatever type was asked for.
            if (Guid.TryParse(instanceId, out Guid sid) && !sid.Equals(Guid.Empty))
            {
                serversResult = new Guid[] { sid };
            }
            else if (ServiceTypes.ServiceType_EventServerService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
                    ServiceTypes.ServiceType_LogService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
                    ServiceTypes.ServiceType_LicensePlateRecognitionService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
                    ServiceTypes.ServiceType_MobileService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
                    ServiceTypes.ServiceType_GatewayService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                serversResult = GetRegisteredService(serverType);
            }
            else if (ServiceTypes.ServiceType_RecordingService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                serversResult = GetAllRecorders();
            }
            else if (ServiceTypes.ServiceType_FailoverService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                serversResult = ConfigurationLookupHelper.GetAllFailoverServers().Select(s => s.Id).ToArray();
            }
            else if (ServiceTypes.ServiceType_ManagementService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                serversResult = new Guid[] { HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.VmoClient.ManagementServer.Id).Result };
            }
            else if (VideoOS.Common.Integration.Configuration.ServerGroupings.AllServers.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                serversResult = GetAllServers();
            }
            // Stays null when serverType matches none of the known types.
            return serversResult;
        }

        /// <summary>
        /// Merges the enabled recorders, the management server id and every enabled registered
        /// server, in that order.
        /// </summary>
        private static Guid[] GetAllServers()
        {
            var servers = new List<Guid>();
            servers.AddRange(GetAllRecorders());
            servers.Add(HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.VmoClient.ManagementServer.Id).Result);
            servers.AddRange(GetRegisteredService(ServerGroupings.AllServers.ToString()));
            return servers.ToArray();
        }

        private static Guid[] GetAllRecorders()
        {
            var allRecorders = new List<Guid>();
            lock (ConfigurationLockRecorders)
            {
                // Reads the live Values of the recorder collection while holding the lock, so
                // other locked reads cannot run during the enumeration.
                var recordersResult = HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders.Values);
                // A failed access leaves the list empty, so callers get an empty array instead of
                // null.
                if (recordersResult.Success)
                {
                    foreach (Recorder recorder in recordersResult.Result)
                    {
                        if (recorder.Enabled)
                        {
                            allRecorders.Add(recorder.ID);
                        }
                    }
                }
            }
            return allRecorders.ToArray();
        }
        private static Guid[] GetRegisteredService(string serverType)
        {
            var services = new List<Guid>();
            lock (ConfigurationLockRegServers)
            {
                var regServsResult = HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values);
                if (regServsResult.Success)
                {
                    foreach (RegisteredServer service in regServsResult.Result)
                    {
                        if (service.Enabled)
                        {
                            // The AllServers grouping matches every enabled registered server,
                            // whatever its type.
                            if (serverType.Equals(service.Type.ToString(), StringComparison.OrdinalIgnoreCase) ||
                                serverType.Equals(ServerGroupings.AllServers.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                services.Add(service.IDServer);
                            }
                        }
                    }
                }
            }
            return services.ToArray();
        }

        public Guid[] GetCameras(string groupId, string instanceId)
        {
            Guid[] result = null;
            if (WellKnownDevicesGroupIds.AllCameras.ToString().Equals(groupId, StringComparison.OrdinalIgnoreCase))
            {
                // Null here means no filter, meaning all cameras, rather than an empty selection.
                result = null;
            }
            else if (CameraGroupings.SingleCamera.ToString().Equals(groupId, StringComparison.OrdinalIgnoreCase))
            {
                // new Guid throws if instanceId is not a valid Guid string, and nothing here
                // catches that.
                result = new Guid[] { new Guid(instanceId) };
            }
            else
            {
                // For any other grouping, instanceId is used as the device group id.
                result = GetCameras(instanceId);
            }
            return result;
        }

        /// <summary>
        /// Walks the group and all of its nested groups depth-first, using an explicit stack; the
        /// HashSet keeps a camera that appears in several groups from being listed twice.
        /// </summary>
        private static Guid[] GetCameras(string groupId)
        {
            var cameras = new HashSet<Guid>();
            var deviceGroups = new Stack<DeviceGroup>();
            lock (ConfigurationLockDevices)
            {
                try
                {
                    var groupResult = HandledVmoAccess.Instance.VmoAccess(() => Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.FindDeviceGroupByDeviceGroupId(new Guid(groupId)));
                    if (groupResult.Success)
                    {
                        // If the lookup fails, the stack stays empty and the method returns an
                        // empty array, not null.
                        deviceGroups.Push(groupResult.Result);
                    }
                    while (deviceGroups.Count > 0)
                    {
                        var g = deviceGroups.Pop();
                        // A device is kept only when it is a camera and both it and its hardware
                        // are enabled.
                        foreach (var device in g.Devices.Where(d => (d.Enabled && d.IPHardware.Enabled && RegisteredDeviceType.IsCamera(d.DeviceType))))
                        {
                            cameras.Add(device.ID);
                        }
                        foreach (var group in g.DeviceGroups)
                        {
                            deviceGroups.Push(group);
                        }
                    }
                    return cameras.ToArray();
                }
                catch (ConfigurationItemNotFoundException)
                {
                    // Both handlers return null, so the caller cannot tell a missing group from an
                    // empty one.
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
