/*
 * Controls read access to a device-moving task whose idDevice property names the device. The
 * device is looked up through a device component, and the caller needs GENERIC_READ on it in the
 * security namespace of its device type. CanRead returns false when the device is missing or the
 * permission is lacking, while CheckRead throws instead. The list overload filters with CanRead.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    class TaskUpgradeTo40MoveDeviceSecurityProvider : ITaskSecurityProvider
    {
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            Device device;
            var services = requestContext.GetSecurityManagerService();
            string deviceId = task.TaskProperties.GetValue("idDevice");

            // The component is disposed as soon as the device has been read, before any permission
            // call.
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                device = deviceComponent.QueryDeviceById(deviceId);
            }
            // An unknown device id means the task cannot be read.
            if (device == null)
            {
                return false;
            }

            if (device.DeviceType == DeviceType.Camera
                || device.DeviceType == DeviceType.Microphone
                || device.DeviceType == DeviceType.Speaker
                || device.DeviceType == DeviceType.Metadata)
            {
                // The namespace depends on the device type and is looked up in
                // DeviceTypeDictionary, so the same GENERIC_READ right is checked in a different
                // namespace for each type.
                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;

                if (!services.HasObjectPermission(requestContext, securityNamespace, "GENERIC_READ", deviceId))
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

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            Device device;
            var services = requestContext.GetSecurityManagerService();
            string deviceId = task.TaskProperties.GetValue("idDevice");

            using (var deviceComponent = requestContext.CreateDeviceComponent())
            {
                device = deviceComponent.QueryDeviceById(deviceId);
            }
            if (device == null)
            {
                // A missing device is reported as UnauthorizedAccessException with a resource
                // message, not as a not-found error.
                throw new UnauthorizedAccessException(VideoOS.Management.Server.Properties.VmoResources.VMO61008);
            }

            if (device.DeviceType == DeviceType.Camera
                || device.DeviceType == DeviceType.Microphone
                || device.DeviceType == DeviceType.Speaker
                || device.DeviceType == DeviceType.Metadata)
            {
                Guid securityNamespace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                // A denial is whatever CheckObjectPermission raises.
                services.CheckObjectPermission(requestContext, securityNamespace, "GENERIC_READ", deviceId);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The tasks that the single-task check lets the caller read.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // The filter is lazy: each task triggers its own device lookup and permission check
            // when enumerated, and again on each enumeration.
            return tasks.Where(task => ((ITaskSecurityProvider)this).CanRead(requestContext, task));
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            // Stopping these tasks is not supported through this provider.
            throw new System.NotSupportedException();
        }
    }
}
