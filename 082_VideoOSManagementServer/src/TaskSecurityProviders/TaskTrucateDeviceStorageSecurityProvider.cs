/*
 * Gates device storage truncation tasks by the recording server that owns each task's device. The
 * caller needs ADMIN_STORAGE on that server in the recording server namespace. The device named by
 * idDevice is looked up to find its RecordingServerId, and stopping is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskTrucateDeviceStorageSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Batch form, run eagerly: resolves all devices in one query, groups them by recording
        /// server, and asks once per server. It then adds the tasks of every device on a permitted
        /// server. Example: devices d1 and d2 on R1 and d3 on R2, with permission on R1 only,
        /// returns the d1 and d2 tasks.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();

            string[] devices = tasks.Select(t => t.TaskProperties.GetValue("idDevice")).ToArray();
            Device[] allDevices = null;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                allDevices = deviceComponent.QueryDevicesByIds(devices);
            }

            // Results come out grouped by server and device, not in input order, and tasks whose
            // device is not found are dropped.
            var devicesPerRecordingServer = allDevices.GroupBy(d => d.RecordingServerId);
            var readableTasks = new List<Task>(devices.Length);

            foreach (var devicesPerRecordingServerGroup in devicesPerRecordingServer)
            {
                string recorderId = devicesPerRecordingServerGroup.Key;
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recorderId))
                {
                    foreach (var device in devicesPerRecordingServerGroup)
                    {
                        // Device ids are compared ignoring case, and the task list is scanned once
                        // per permitted device.
                        var selectedTasks = tasks.Where(t => string.Equals(device.Id, t.TaskProperties.GetValue("idDevice"), StringComparison.OrdinalIgnoreCase));
                        readableTasks.AddRange(selectedTasks);
                    }
                }
            }

            return readableTasks;
        }

        /// <summary>
        /// An unknown device gives false; otherwise the answer is the ADMIN_STORAGE check on the
        /// device's recording server.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string deviceId = task.TaskProperties.GetValue("idDevice");
            Device device = null;
            using (IDeviceComponent dc = requestContext.CreateDeviceComponent())
            {
                device = dc.QueryDeviceById(deviceId);
            }
            if (device == null)
            {
                return false;
            }
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", device.RecordingServerId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An unknown device throws UnauthorizedAccessException with a resource message before any
        /// permission check.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string deviceId = task.TaskProperties.GetValue("idDevice");
            Device device = null;
            using (IDeviceComponent dc = requestContext.CreateDeviceComponent())
            {
                device = dc.QueryDeviceById(deviceId);
            }
            if (device == null)
            {
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", device.RecordingServerId);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new NotSupportedException();
        }
    }
}
