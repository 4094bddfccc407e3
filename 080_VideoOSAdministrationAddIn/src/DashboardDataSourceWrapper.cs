/*
 * Wraps the management client for a dashboard: it looks up cameras, camera groups, failover
 * servers, system settings and system monitor state sources, and turns the client's device objects
 * into the dashboard's own Camera and CameraGroup types. Every read goes through HandledVmoAccess
 * and takes its Result; only the private constructor sets the single client field. The group
 * methods work as a chain: top-level groups get their own name as their path, and each child group
 * found through a parent's CameraGroup gets that parent's Path with " / " and its own name added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.Administration.AddIn
{
    public class DashboardDataSourceWrapper : IDashboardDataSourceWrapper
    {
        private readonly VmoClient _vmoClient;

        public DashboardDataSourceWrapper()
            : this(Client.StaticApp.App.VmoClient)
        { }

        private DashboardDataSourceWrapper(VmoClient vmoClient)
        {
            _vmoClient = vmoClient;
        }

        public Camera GetCameraDevice(Guid id, out bool enabled)
        {
            // The camera counts as enabled only when the device and its hardware are both enabled;
            // a null lookup gives false, and Convert then returns null.
            var result = (CameraDevice)HandledVmoAccess.Instance.VmoAccess<CameraDevice>(() => _vmoClient.Repositories.GetObjectById<CameraDevice>(id)).Result;
            enabled = (result != null) && result.Enabled && result.Hardware.Enabled;
            return Convert(result);
        }

        public CameraGroup[] GetCameraDeviceGroups()
        {
            var result = new List<CameraGroup>();
            // Top-level groups have no parent, so each group's Path is just its Name.
            foreach (var g in (CameraDeviceGroupCollection)HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.ManagementServer.DeviceGroupSection.CameraDeviceGroups).Result)
                result.Add(Convert(g, parentPath: null));
            return result.ToArray();
        }

        public CameraGroup GetCameraDeviceGroup(Guid id)
        {
            var result = (CameraDeviceGroup)HandledVmoAccess.Instance.VmoAccess<CameraDeviceGroup>(() => _vmoClient.Repositories.GetObjectById<CameraDeviceGroup>(id)).Result;
            return Convert(result, parentPath: null);
        }

        public Camera[] GetCamerasByDeviceGroups(CameraGroup cameraDeviceGroup, bool onlyEnabled)
        {
            if (null == cameraDeviceGroup)
                return null;
            // The dashboard group is looked up again by its Id so that the live member list can be
            // read.
            var group = HandledVmoAccess.Instance.VmoAccess<CameraDeviceGroup>((() => _vmoClient.Repositories.GetObjectById<CameraDeviceGroup>((Guid)cameraDeviceGroup.Id))).Result;
            if (null == group)
                return null;
            var result = new List<Camera>();
            foreach (var camera in (CameraDeviceCollection)HandledVmoAccess.Instance.VmoAccess(() => group.CameraDeviceMembers).Result)
            {
                // Because of short-circuiting, the hardware flag is read only when filtering is on
                // and the camera itself is enabled; with onlyEnabled false, every member is
                // returned.
                if (!onlyEnabled || (camera.Enabled && HandledVmoAccess.Instance.VmoAccess(() => camera.Hardware.Enabled).Result))
                    result.Add(Convert(camera));
            }
            return result.ToArray();
        }

        public CameraGroup[] GetCameraDeviceGroupsByDeviceGroup(CameraGroup cameraDeviceGroup)
        {
            if (null == cameraDeviceGroup)
                return null;
            var group = (CameraDeviceGroup)HandledVmoAccess.Instance.VmoAccess<CameraDeviceGroup>(() => _vmoClient.Repositories.GetObjectById<CameraDeviceGroup>((Guid)cameraDeviceGroup.Id)).Result;
            if (null == group)
                return null;
            var result = new List<CameraGroup>();
            foreach (var g in (CameraDeviceGroupCollection)HandledVmoAccess.Instance.VmoAccess(() => group.CameraDeviceGroupMembers).Result)
                result.Add(Convert(g, cameraDeviceGroup.Path));
            return result.ToArray();
        }

        public string GetSystemSetting(string name)
        {
            return HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.ManagementServer.GetSystemSetting(name)).Result;
        }

        public SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            var result = HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.ManagementServer.QuerySystemMonitorStateSourcesByIds(ids)).Result;
            return result;
        }

        public SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            var result = HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.ManagementServer.QuerySystemMonitorStateSourcesByTypes(types)).Result;
            return result;
        }

        public FailoverServer[] GetAllFailoverServers()
        {
            var fos = new List<FailoverServer>();
            // The fixed parent id limits the lookup to one failover group; the query only copies
            // the returned servers, in order, into the array.
            var serverIds =
                from s in HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.Repositories.GetObjectsByParentId<FailoverServerGroup, FailoverServer>(new Guid("D7BF5260-0B76-45F3-B920-9A4CC56D6CD5"), false))
                            .Result
                select s;
            foreach(var f in serverIds)
            {
                fos.Add(f);
            }
            return fos.ToArray();
        }

        /// <summary>
        /// Builds the display path: with parentPath "Site A" and a group named "Lobby", Path is
        /// "Site A / Lobby"; with a null or empty parentPath it is "Lobby".
        /// </summary>
        static CameraGroup Convert(CameraDeviceGroup cameraDeviceGroup, string parentPath)
        {
            if (null == cameraDeviceGroup)
                return null;
            var separator = " / ";
            var path = string.IsNullOrEmpty(parentPath) ? cameraDeviceGroup.Name : string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", parentPath, separator, cameraDeviceGroup.Name);
            var result = new CameraGroup
            {
                Id = cameraDeviceGroup.Id,
                Name = cameraDeviceGroup.Name,
                Path = path
            };
            return result;
        }

        static Camera Convert(CameraDevice cameraDevice)
        {
            if (null == cameraDevice)
                return null;
            var result = new Camera
            {
                Id = cameraDevice.Id,
                Name = cameraDevice.Name
            };
            return result;
        }

        public void SetSystemSetting(string name, string value)
        {
            // The access result is ignored, so the caller gets no sign of whether the write
            // succeeded.
            HandledVmoAccess.Instance.VmoAccess(() => _vmoClient.ManagementServer.SetSystemSetting(name, value));
        }

    }
}
