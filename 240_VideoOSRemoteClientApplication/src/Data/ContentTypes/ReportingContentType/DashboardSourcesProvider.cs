/*
 * Resolves dashboard source identifiers into arrays of camera or server GUIDs for the server held
 * in ServerId. GetCameras turns a camera grouping name plus an instance id into camera device ids,
 * expanding groups recursively through the server configuration. GetServers turns a service type
 * name or an explicit server id into server GUIDs, dispatching to private helpers that read
 * service registrations, recorders or failover servers. Every lookup goes through the controller
 * manager and uses the current server id, so changing ServerId redirects later calls without any
 * reload step, and inputs that match no branch yield null rather than an empty array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.Report;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using CameraGroup = VideoOS.Shared.ServerAPI.CameraGroup;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// This class is support class for Data Sources in Dashboardmodel.
    /// </summary>
    public class DashboardSourcesProvider : IDashboardSourcesProvider
    {
        /// <summary>
        /// Source of every configuration and command lookup below; the constructor checks it for
        /// null before storing it.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;
        private Guid _selectedServerId;

        /// <summary>
        /// Setting this only swaps the id; nothing is cached here, so the next call simply queries
        /// the new server.
        /// </summary>
        public Guid ServerId
        {
            get { return _selectedServerId; }
            set { _selectedServerId = value; }
        }

        public DashboardSourcesProvider(
            [NotNull] IControllerManager controllerManager,
            Guid selectedServerId)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
            _selectedServerId = selectedServerId;
       
        }

        /// <summary>
        /// groupId is compared case-insensitively with grouping names, so "singlecamera" selects
        /// the single-camera branch; AllCameras is rejected outright, and any other value is
        /// treated as a group whose id is instanceId.
        /// </summary>
        public Guid[] GetCameras(string groupId, string instanceId)
        {
            Guid[] cameras = null;
            
            if (groupId.Equals(CameraGroupings.AllCameras.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException($"GetCameras call does not support {CameraGroupings.AllCameras} request");
            }

            if (groupId.Equals(CameraGroupings.SingleCamera.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                // The Guid constructor throws FormatException when instanceId is not a GUID
                // string, so callers must pass a well-formed id here and in the group branch.
                cameras = new Guid[] { new Guid(instanceId) };
            }
            else
            {
                CameraGroup group = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCameraGroup(_selectedServerId, new Guid(instanceId));
                // An unknown group id leaves cameras null, so callers get null instead of an empty
                // array.
                if (group != null)
                {
                    List<Camera> lstCameras = new List<Camera>();
                    // The list is passed in and the returned list is what gets projected, so the
                    // recursive walk collects cameras from nested groups too.
                    lstCameras = group.GetCamerasRecursive(lstCameras);
                    cameras = lstCameras.Select((c) => c.DeviceId).ToArray();
                }
            }
            return cameras;
        }

        public Guid[] GetServers(string serverType, string instanceId)
        {
            Guid[] servers = null;
            // An explicit non-empty GUID in instanceId wins over serverType; an unparsable id or
            // the all-zero GUID falls through to the type checks below, tested in this order.
            if (Guid.TryParse(instanceId, out Guid serverId) && !serverId.Equals(Guid.Empty))
            {
                servers = new Guid[] { serverId };
            }
            else if (VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
              VideoOS.Common.Services.ServiceTypes.ServiceType_LogService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
              VideoOS.Common.Services.ServiceTypes.ServiceType_LicensePlateRecognitionService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
              VideoOS.Common.Services.ServiceTypes.ServiceType_MobileService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
              VideoOS.EventServer.Communication.ServiceTypes.ServiceType_ServiceChannel.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase) ||
              VideoOS.Common.Services.ServiceTypes.ServiceType_GatewayService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                // These service types are resolved by filtering the selected server's service
                // registrations, so only instances registered there are returned.
                servers = GetRegisteredService(serverType);
            }
            else if (VideoOS.Common.Services.ServiceTypes.ServiceType_RecordingService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                servers = GetAllRecorders();
            }
            else if (VideoOS.Common.Services.ServiceTypes.ServiceType_ManagementService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                // A management service request maps to the selected server id itself, with no
                // lookup.
                servers = new Guid[] { _selectedServerId };
            }
            else if (VideoOS.Common.Services.ServiceTypes.ServiceType_FailoverService.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                servers = GetAllFailoverServers();
            }
            else if (ServerGroupings.AllServers.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
            {
                servers = GetAllServers();
            }
            // Null when serverType matched none of the branches.
            return servers;
        }


        /// <summary>
        /// Each registration's Type is turned into a string and compared case-insensitively with
        /// serverType; matching instance ids are collected, giving an empty array when none match.
        /// </summary>
        private Guid[] GetRegisteredService(string serverType)
        {
            List<Guid> instances = new List<Guid>();
            ReadOnlyCollection<ServiceRegistration> services = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(_selectedServerId);
            foreach (ServiceRegistration service in services)
            {
                if (service.Type.ToString().Equals(serverType, StringComparison.OrdinalIgnoreCase))
                {
                    instances.Add(service.Instance);
                }
            }
            return instances.ToArray();
        }

        private Guid[] GetAllRecorders()
        {
            return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorders(_selectedServerId).Select(r => r.RecorderId).ToArray();
        }

        private Guid[] GetAllFailoverServers()
        {
            // Failover servers come from the server command controller rather than the
            // configuration, and disabled ones are dropped.
            return _controllerManager.ServerCommandController.GetFailoverServers(_selectedServerId).Where(f => f.Enabled).Select(r => r.Id).ToArray();
        }

        /// <summary>
        /// Builds the list in a fixed order: recorders, then the selected server, then
        /// registrations whose type matches the AllServers name; duplicates are not removed.
        /// </summary>
        private Guid[] GetAllServers()
        {
            List<Guid> instances = new List<Guid>();
            instances.AddRange(GetAllRecorders());
            instances.Add(_selectedServerId);
            instances.AddRange(GetRegisteredService(ServerGroupings.AllServers.ToString()));
            return instances.ToArray();
        }

        public ReadOnlyCollection<VideoOS.Shared.ServerAPI.ServiceRegistration> AllServices { get; set; }
    }
}
