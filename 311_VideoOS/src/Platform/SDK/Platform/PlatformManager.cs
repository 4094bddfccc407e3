/*
 * Copies the untyped plugin definition list from PluginManager into a new typed List of
 * PluginDefinition, preserving order.
 */
using System.Collections.Generic;
using VideoOS.Platform.Client;
using System.Collections;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Platform
{
    internal static class PlatformManager
    {
        public static List<PluginDefinition> PlatformContentTypes()
        {
            ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
            List<PluginDefinition> pluginDefinitionsList = new List<PluginDefinition>();

            // The foreach casts each element, so an entry of another type throws
            // InvalidCastException.
            foreach (PluginDefinition pluginDefinitionTyped in pluginDefinitions)
            {
                pluginDefinitionsList.Add(pluginDefinitionTyped);
            }

            return pluginDefinitionsList;
        }
    }
}
