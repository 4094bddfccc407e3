/*
 * Wraps the data a dashboard reads and writes: cameras and camera groups by id or by group, system
 * settings by name, system monitor state sources by ids or types, and all failover servers.
 */
using System;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.Administration.AddIn
{
    public interface IDashboardDataSourceWrapper
    {
        /// <summary>
        /// Returns enabled through an out parameter along with the camera.
        /// </summary>
        Camera GetCameraDevice(Guid id, out bool enabled);
        CameraGroup GetCameraDeviceGroup(Guid id);
        CameraGroup[] GetCameraDeviceGroups();
        Camera[] GetCamerasByDeviceGroups(CameraGroup cameraDeviceGroup, bool onlyEnabled);
        CameraGroup[] GetCameraDeviceGroupsByDeviceGroup(CameraGroup cameraDeviceGroup);
        string GetSystemSetting(string name);
        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids);
        SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types);
        void SetSystemSetting(string name, string value);
        FailoverServer[] GetAllFailoverServers();
    }
}
