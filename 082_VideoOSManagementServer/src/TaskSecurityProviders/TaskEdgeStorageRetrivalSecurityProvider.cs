/*
 * Decides who may see or stop edge storage retrieval tasks, each tied to one device through its
 * idDevice property. The device is looked up to find its type, and only cameras, microphones,
 * speakers and metadata devices are handled. For them the caller needs GENERIC_READ and
 * READ_REMOTE_RECORDINGS in the security namespace of that device type. Reading a task whose
 * device is unknown is refused, while stopping a task needs READ_REMOTE_RECORDINGS alone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskEdgeStorageRetrivalSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Returns false when the device id matches no device or when either permission is missing.
        /// Because of the &amp;&amp;, READ_REMOTE_RECORDINGS is only queried after GENERIC_READ
        /// passes. Other device types throw NotImplementedException.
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
            if (device.DeviceType == DeviceType.Camera || device.DeviceType == DeviceType.Microphone || device.DeviceType == DeviceType.Speaker || device.DeviceType == DeviceType.Metadata)
            {
                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                if (!securityManagerService.HasObjectPermission(requestContext, securityNamespace, "GENERIC_READ", deviceId) || !securityManagerService.HasObjectPermission(requestContext, securityNamespace, "READ_REMOTE_RECORDINGS", deviceId))
                {
                    return false;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
            return true;
        }

        /// <summary>
        /// Batch form: resolves all distinct device ids in one query, checks permissions per device
        /// in parallel, then keeps the tasks whose device passed. Example: tasks on devices A, A
        /// and B, where only A passes both checks, return the two A tasks in input order.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // tasks may be enumerated here and is enumerated again below, so the caller's sequence
            // must yield the same items each time.
            List<Task> readableTasks = new List<Task>(Enumerable.Count(tasks));

            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            // Distinct uses the default case-sensitive comparison, while the final match below
            // ignores case.
            IEnumerable<string> uniqueTaskDevices = tasks.Select(t => t.TaskProperties.GetValue("idDevice")).Distinct();

            // A concurrent bag, because the Parallel.For body adds to it from several threads.
            ConcurrentBag<string> allowedDevices = new ConcurrentBag<string>();
            Device[] devices = null;
            using (IDeviceComponent dc = requestContext.CreateDeviceComponent())
            {
                devices = dc.QueryDevicesByIds(uniqueTaskDevices);
            }

            // Devices of any other type are left out of the permission loop. Their tasks are
            // therefore dropped, instead of raising the exception the single-task form throws.
            Device[] camerasAndMicrophoneDevices = devices.Where(d => d.DeviceType == DeviceType.Camera || d.DeviceType == DeviceType.Microphone || d.DeviceType == DeviceType.Speaker || d.DeviceType == DeviceType.Metadata).ToArray();
            System.Threading.Tasks.Parallel.For(0, camerasAndMicrophoneDevices.Length, (i) =>
            {
                Device d = camerasAndMicrophoneDevices[i];
                string deviceId = d.Id;

                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[d.DeviceType].SecurityNamespace;

                if (securityManagerService.HasObjectPermission(requestContext, securityNamespace, "GENERIC_READ", deviceId) && securityManagerService.HasObjectPermission(requestContext, securityNamespace, "READ_REMOTE_RECORDINGS", deviceId))
                {
                    allowedDevices.Add(deviceId);
                }
            });

            foreach (Task task in tasks)
            {
                // Matched case-insensitively by a linear scan of the bag; tasks whose device was
                // not found also fail here.
                if (allowedDevices.Contains(task.TaskProperties.GetValue("idDevice"), StringComparer.OrdinalIgnoreCase))
                {
                    readableTasks.Add(task);
                }
            }

            return readableTasks.ToArray();
        }

        /// <summary>
        /// Throws UnauthorizedAccessException with a resource message when the device is unknown,
        /// then checks both permissions in the device's namespace. Other device types throw
        /// NotImplementedException.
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
            if (device.DeviceType == DeviceType.Camera || device.DeviceType == DeviceType.Microphone || device.DeviceType == DeviceType.Speaker || device.DeviceType == DeviceType.Metadata)
            {
                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                securityManagerService.CheckObjectPermission(requestContext, securityNamespace, "GENERIC_READ", deviceId);
                securityManagerService.CheckObjectPermission(requestContext, securityNamespace, "READ_REMOTE_RECORDINGS", deviceId);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stopping checks only READ_REMOTE_RECORDINGS, so a caller may stop a task without having
        /// GENERIC_READ on its device.
        /// </summary>
        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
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
            if (device.DeviceType == DeviceType.Camera || device.DeviceType == DeviceType.Microphone || device.DeviceType == DeviceType.Speaker || device.DeviceType == DeviceType.Metadata)
            {
                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                securityManagerService.CheckObjectPermission(requestContext, securityNamespace, "READ_REMOTE_RECORDINGS", deviceId);
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
