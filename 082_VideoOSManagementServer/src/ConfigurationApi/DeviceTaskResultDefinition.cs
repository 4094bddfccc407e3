/*
 * Builds the Configuration API property arrays that report the result of finished device storage
 * tasks, one builder for a truncate-storage task and one for a move-storage task. Both copy named
 * values out of the task's key/value TaskProperties. When the task succeeded, both first add a
 * path property for the device. That path is resolved by GetDeviceTypeRelation, which loads the
 * device named by the task's "idDevice" value and maps its device type to an item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class DeviceTaskResultDefinition
    {
        /// <summary>
        /// Returns the device path (only on success) followed by five values copied from the task,
        /// in the fixed order idRecorder, target, idStorage, idDevice, deviceName.
        /// </summary>
        internal static VideoOS.ConfigurationAPI.Property[] TruncateDeviceStorageResultProperties(IGeminiRequestContext requestContext, Task task)
        {
            List<VideoOS.ConfigurationAPI.Property> properties = new List<VideoOS.ConfigurationAPI.Property>();

            // On any other status no device lookup is done, so the array starts directly with
            // idRecorder.
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(GetDeviceTypeRelation(requestContext, task, "idDevice").ItemType, task.Target);
                properties.Add(TaskConfigurationApi.GetPath(path));
            }

            // Single with ordinal comparison requires exactly one property with this exact key, so
            // a missing or duplicated key throws InvalidOperationException instead of returning a
            // partial array.
            properties.Add(new VideoOS.ConfigurationAPI.Property("idRecorder", Server.Properties.ConfigurationApiResources.PropertyPathSource, task.TaskProperties.Single(p => p.Key.Equals("idRecorder", StringComparison.Ordinal)).Value));
            properties.Add(new VideoOS.ConfigurationAPI.Property("target", Server.Properties.ConfigurationApiResources.PropertyPathSource, task.TaskProperties.Single(p => p.Key.Equals("target", StringComparison.Ordinal)).Value));
            properties.Add(new VideoOS.ConfigurationAPI.Property("idStorage", Server.Properties.ConfigurationApiResources.PropertyPathSource, task.TaskProperties.Single(p => p.Key.Equals("idStorage", StringComparison.Ordinal)).Value));
            properties.Add(new VideoOS.ConfigurationAPI.Property("idDevice", Server.Properties.ConfigurationApiResources.PropertyPathSource, task.TaskProperties.Single(p => p.Key.Equals("idDevice", StringComparison.Ordinal)).Value));
            properties.Add(new VideoOS.ConfigurationAPI.Property("deviceName", Server.Properties.ConfigurationApiResources.PropertyPathSource, task.TaskProperties.Single(p => p.Key.Equals("deviceName", StringComparison.Ordinal)).Value));

            return properties.ToArray();
        }

        /// <summary>
        /// Same pattern as the truncate builder, but after the optional path it copies only the
        /// target storage id and the moveData value, each under its own display name.
        /// </summary>
        internal static VideoOS.ConfigurationAPI.Property[] MoveDeviceStorageProperties(IGeminiRequestContext requestContext, Task task)
        {
            List<VideoOS.ConfigurationAPI.Property> properties = new List<VideoOS.ConfigurationAPI.Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(GetDeviceTypeRelation(requestContext, task, "idDevice").ItemType, task.Target);
                properties.Add(TaskConfigurationApi.GetPath(path));
            }

            // Both keys must appear exactly once in TaskProperties, or Single throws.
            properties.Add(new VideoOS.ConfigurationAPI.Property("idStorageTarget", Server.Properties.ConfigurationApiResources.PropertyTargetStorage, task.TaskProperties.Single(p => p.Key.Equals("idStorageTarget", StringComparison.Ordinal)).Value));
            properties.Add(new VideoOS.ConfigurationAPI.Property("moveData", Server.Properties.ConfigurationApiResources.PropertyMoveDeviceData, task.TaskProperties.Single(p => p.Key.Equals("moveData", StringComparison.Ordinal)).Value));

            return properties.ToArray();
        }

        /// <summary>
        /// Loads the device whose id is stored under deviceIdKey and returns the first entry in
        /// DeviceTypeRelation.Relations whose DeviceType matches it. The caller uses that entry's
        /// ItemType to build the item path.
        /// </summary>
        private static DeviceTypeRelation GetDeviceTypeRelation(IGeminiRequestContext requestContext, Task task, string deviceIdKey)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            
            if (deviceIdKey == null)
            {
                throw new ArgumentNullException("deviceIdKey");
            }

            // Unlike the builders, this lookup uses FirstOrDefault, so a duplicated key takes the
            // first match rather than throwing.
            string deviceId = task.TaskProperties.FirstOrDefault(f => string.Equals(f.Key, deviceIdKey)).Value;

            Device device = Device.QueryDeviceById(requestContext, deviceId);
            // Failing to resolve the id is reported as a server error, not as a missing-item
            // error.
            if (device == null)
            {
                throw new InternalServerException("Unable to find device");
            }
            // A device type with no entry in Relations also ends in InternalServerException, this
            // time without a message.
            DeviceTypeRelation deviceTypeRelation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == device.DeviceType);
            if (deviceTypeRelation == null)
            {
                throw new InternalServerException();
            }

            return deviceTypeRelation;
        }
    }
}
