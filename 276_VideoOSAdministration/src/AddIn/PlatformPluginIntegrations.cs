/*
 * Collects the installed plug-ins that are not excluded from registration and reports them to the
 * management server as management-server integrations, keyed by an id derived from the machine
 * name. Nothing is sent when no plug-in qualifies or when the connection has no token, and a
 * server communication failure is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Administration.Client;
using VideoOS.Platform.Util;
using VideoOS.Platform;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.AddIn
{
    public static class PlatformPluginIntegrations
    {
        /// <summary>
        ///     Register all plug-ins installed as plugin integrations onto the management server.
        /// </summary>
        public static void Register()
        {
            var allPlugins = PluginManager.GetPluginDefinitions();
            var pluginIntegrations = new List<PluginIntegration>();
            foreach (PluginDefinition plugin in allPlugins)
            {
                if (!PluginManager.ShouldBeExcludedFromRegistration(plugin.Id))
                {
                    // Every integration is sent with registration not allowed, whatever the
                    // plug-in reports.
                    pluginIntegrations.Add(new PluginIntegration
                    {
                        IntegrationId = plugin.Id,
                        IntegrationVersion = plugin.VersionString,
                        IntegrationName = plugin.Name,
                        ManufacturerName = plugin.Manufacturer,
                        AllowIntegrationRegistration = false
                    });
                }
            }

            if (!pluginIntegrations.Any())
            {
                return;
            }

            // The token is dereferenced below, so a missing or null token ends the call before any
            // server request.
            if (ConnectionManager.Instance.Token == null || ConnectionManager.Instance.Token.IsNull)
            {
                return;
            }

            try
            {
                StaticApp.App.ServerManager.RegisterPluginIntegrations(ConnectionManager.Instance.Token.Value, GetMachineInstanceId(), IntegrationType.ManagementServer, pluginIntegrations.ToArray());
            }
            catch (ServerCommunicationException)
            {
                // server might not be fully up, could register the plug-ins again if connection is lost
            }
        }

        private static string GetMachineInstanceId()
        {
            // The machine name's hash code, written as invariant-culture decimal digits, which
            // include a leading minus sign when the hash is negative.
            return Environment.MachineName.GetHashCode().ToString(CultureInfo.InvariantCulture);
        }
    }
}
