/*
 * Disposable contract that queries enabled device recorder plugins by plugin type, optionally
 * narrowed to one device, and writes one device's fisheye settings and enabled flag.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface IDeviceRecorderPluginDataComponent : System.IDisposable
    {
        IEnumerable<DeviceRecorderPlugin> QueryEnabledPluginsByType(Guid pluginTypeId);
        DeviceRecorderPlugin QueryEnabledPluginsByTypeAndId(Guid pluginTypeId, Guid deviceId);
        void UpdateDeviceFisheyeSettings(Guid deviceId, string settings, bool enabled, Guid sessionId);
    }
}
