/*
 * Plugin contract: switched by IsEnabled, configured from an XML string, given single frames or
 * frame arrays, and raising PluginEvent.
 */
using System;
using VideoOS.Common.Plugins;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Integration.Plugins
{
    public interface IPlugin
    {
        bool IsEnabled { get; set; }

        void SetConfiguration(string xmlConfig);

        void ProcessFrame(IFrame frame);

        void AddMetadataDelayed(IFrame[] frames);

        event EventHandler<PluginEventArgs> PluginEvent;
    }
}
