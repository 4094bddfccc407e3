using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders
{
    /// <summary>
    /// Reads the item kinds of a plug-in's item node tree, at every depth, for the rule item
    /// providers that follow configuration changes of those kinds.
    /// </summary>
    internal static class PluginItemsHelper
    {
        internal static IEnumerable<Guid> GetItemKinds(PluginDefinition pluginDefinition)
        {
            var itemKinds = new List<Guid>();
            if (pluginDefinition != null && pluginDefinition.ItemNodes != null)
            {
                AddItemKinds(pluginDefinition.ItemNodes, itemKinds);
            }
            return itemKinds;
        }

        private static void AddItemKinds(IEnumerable<ItemNode> itemNodes, List<Guid> itemKinds)
        {
            foreach (var itemNode in itemNodes)
            {
                if (itemNode != null)
                {
                    itemKinds.Add(itemNode.ItemKind);
                    if (itemNode.ItemNodes != null)
                    {
                        AddItemKinds(itemNode.ItemNodes, itemKinds);
                    }
                }
            }
        }
    }
}
