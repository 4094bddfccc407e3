/*
 * Event data that ties a plugin's event to the device and plugin that raised it.
 */
using System;

using VideoOS.Common.Integration.Plugins;
using PluginEventArgs = VideoOS.Common.Plugins.PluginEventArgs;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PipelinePluginEventArgs : EventArgs
    {
        public Guid DeviceId { get; private set; }
        public Guid PluginId { get; private set; }
        public PluginEventArgs PluginEventArgs { get; private set; }

        /// <summary>
        /// The two-argument form leaves PluginEventArgs null, so handlers must allow for a missing
        /// inner event.
        /// </summary>
        public PipelinePluginEventArgs(Guid deviceId, Guid pluginId)
            : this(deviceId, pluginId, null)
        {
        }

        public PipelinePluginEventArgs(Guid deviceId, Guid pluginId, PluginEventArgs pluginEventArgs)
        {
            DeviceId = deviceId;
            PluginId = pluginId;
            PluginEventArgs = pluginEventArgs;
        }
    }
}
