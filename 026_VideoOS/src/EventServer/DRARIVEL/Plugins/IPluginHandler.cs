using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.EventServer.DRARIVEL.Plugins
{
    /// <summary>
    /// Loads, initializes and closes the platform plug-ins of the event server, and registers
    /// their integrations with the management server.
    /// </summary>
    public interface IPluginHandler
    {
        void InitializePlugins(bool traceCall = true);

        List<PluginDefinition> GetPlugins();

        void RegisterPluginIntegrations(List<PluginIntegration> pluginIntegrations);

        void InitializePluginsAfterConfigurationReady(bool traceCall = true);

        void ClosePlugins();
    }
}
