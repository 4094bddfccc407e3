/*
 * Gathers the item type definitions of every server plugin into a table keyed by item type GUID,
 * checking each definition's icons first. Build asks the repository for all plugins, walks each
 * plugin's known item types and adds only the definitions with at least one icon and enough icons
 * in every size. Rejected definitions are logged and skipped, while any exception stops the whole
 * build and is only logged.
 */
using System;
using System.Collections;
using VideoOS.Central.PlugIn;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.DRARIVEL.Plugins;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    class PluginsEventTypesBuilder : IPluginsEventTypesBuilder
    {
        private readonly IPluginServerRepository _pluginRepository;
        /// <summary>
        /// Item type GUID to PlugInItemTypeDefinition; filled only by Build.
        /// </summary>
        private readonly Hashtable _plugInTypes = new Hashtable();

        public PluginsEventTypesBuilder(IPluginServerRepository pluginRepository)
        {
            _pluginRepository = pluginRepository;
        }

        public void Build()
        {
            try
            {
                //Compile PlugInTypes
                var plugins = _pluginRepository.GetAll();
                foreach (var itemPlugInType in plugins)
                {
                    foreach (Guid key in itemPlugInType.GetKnownItemTypes())
                    {
                        PlugInItemTypeDefinition itemPlugInTypeDefinition = itemPlugInType.GetItemTypeDefinition(key);
                        // A MaxIconIndex of 0 or less means the type has no icons at all, so it is
                        // rejected.
                        if (itemPlugInTypeDefinition.MaxIconIndex < 1)
                        {
                            Log.Error("PluginLoad", "A minimum of 1 icon is required");
                            continue;
                        }

                        // Each of the three icon arrays needs at least MaxIconIndex entries; with
                        // MaxIconIndex 3 and only two 16x16 icons the type is rejected.
                        if (itemPlugInTypeDefinition.Icon16x16.Length < itemPlugInTypeDefinition.MaxIconIndex ||
                            itemPlugInTypeDefinition.Icon24x24.Length < itemPlugInTypeDefinition.MaxIconIndex ||
                            itemPlugInTypeDefinition.Icon32x32.Length < itemPlugInTypeDefinition.MaxIconIndex)
                        {
                            Log.Error("PluginLoad",
                                "The defined max iconIndex does not correlate with the number of icons available in the table definition.");
                            continue;
                        }

                        // Hashtable.Add throws on a key already present, so a GUID seen twice,
                        // including on a second Build call, jumps to the catch and leaves all
                        // types not yet processed out of the table.
                        _plugInTypes.Add(key, itemPlugInTypeDefinition);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("BuildPlugInTypes", ex.Message + ex.StackTrace);
            }
        }
    }
}
