/*
 * Reads and updates per-device recorder plugin records, opening and disposing one recorder plugin
 * data component per call. The queries return enabled plugins of a plugin type, either for all
 * devices or for one device, and check no permission. The fisheye update first requires
 * GENERIC_WRITE on the camera, then stores the settings and logs the change session with the
 * caller's account and address.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A plugin dedicated to a particular device for recording and playback
    /// </summary>
    public sealed class DeviceRecorderPlugin
    {
        /// <summary>
        /// ID of device configured recorder plugin
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Id of the recorder plugin
        /// </summary>
        public Guid RecorderPluginId { get; set; }

        /// <summary>
        /// Recorder plugin fisheye specific settings
        /// </summary>
        public string Settings { get; set; }

        internal static IEnumerable<DeviceRecorderPlugin> QueryEnabledPluginsByType(IGeminiRequestContext requestContext, Guid pluginTypeId)
        {
            using (IDeviceRecorderPluginDataComponent component = requestContext.CreateDeviceRecorderPluginDataComponent())
            {
                return component.QueryEnabledPluginsByType(pluginTypeId);
            }
        }

        internal static DeviceRecorderPlugin QueryEnabledPluginsByTypeAndId(IGeminiRequestContext requestContext, Guid pluginTypeId, Guid deviceId)
        {
            using (IDeviceRecorderPluginDataComponent component = requestContext.CreateDeviceRecorderPluginDataComponent())
            {
                return component.QueryEnabledPluginsByTypeAndId(pluginTypeId, deviceId);
            }
        }

        /// <summary>
        /// A failed permission check throws before anything is stored. The session id ties the
        /// stored change to the log entry written afterwards.
        /// </summary>
        internal static void UpdateDeviceFisheyeSettings(IGeminiRequestContext requestContext, Guid deviceId, string settings, bool enabled)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.Camera,
                    "GENERIC_WRITE", deviceId.ToString());

            Guid sessionId = Guid.NewGuid();
            using (IDeviceRecorderPluginDataComponent component = requestContext.CreateDeviceRecorderPluginDataComponent())
            {
                component.UpdateDeviceFisheyeSettings(deviceId, settings, enabled, sessionId);
            }
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }
    }
}
