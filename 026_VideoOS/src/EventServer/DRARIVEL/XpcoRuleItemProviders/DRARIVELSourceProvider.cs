/*
 * Builds the list of event sources a plugin offers to rules, and signals when that list should be
 * rebuilt. GetEventSources first computes the active kinds, meaning those that any event type or
 * action can target. It then walks the plugin's item node tree depth first, passing down the chain
 * of ancestor nodes. For each node of an active kind, AddSources emits a source for the whole
 * kind, sources grouping it under each ancestor item, and one source per concrete item. A
 * registered message receiver raises ConfigurationChange for changes to the plugin's item kinds
 * between Start and Close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.EventServer.DRARIVEL.Plugins;

namespace VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal class DRARIVELSourceProvider : ISourceProvider, IConfiguration
    {
        /// <summary>
        /// Handle returned by RegisterReceiver, kept so Close can unregister the same receiver;
        /// Start must run first.
        /// </summary>
        private object _messageReciever;

        public event EventHandler ConfigurationChange = delegate { };
        
        private readonly PluginDefinition _pluginDefinition;
        private readonly IPluginsEventTypesProvider _pluginsEventTypesProvider;
        private readonly HashSet<Guid> _itemKinds;

        internal DRARIVELSourceProvider(PluginDefinition pluginDefinition, IPluginsEventTypesProvider pluginsEventTypesProvider)
        {
            _pluginDefinition = pluginDefinition;
            _pluginsEventTypesProvider = pluginsEventTypesProvider;

            _itemKinds = new HashSet<Guid>();
            foreach (var itemKind in PluginItemsHelper.GetItemKinds(pluginDefinition))
            {
                _itemKinds.Add(itemKind);
            }
        }

        public Guid Id
        {
            get { return _pluginDefinition.Id; }
        }

        public string Name
        {
            get { return _pluginDefinition.Name; }
        }

        public bool ConfigurationCanChangeWhileOffline { get { return true; } }

        public void Start()
        {
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(DRARIVELConfigurationChange, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
        }

        
        public IEnumerable<EventSource> GetEventSources()
        {
            var activeKinds = GetActiveKinds();
            var eventSources = new List<EventSource>();

            // A null ItemNodes list yields an empty result.
            if (_pluginDefinition != null && _pluginDefinition.ItemNodes != null)
            {
                foreach (var itemNode in _pluginDefinition.ItemNodes)
                {
                    // Each root node starts with an empty ancestor path.
                    BuildSourcesRecursive(itemNode, new List<ItemNode>(), activeKinds, eventSources);
                }
            }

            return eventSources;
        }

        /// <summary>
        /// Visits a node and all its descendants; parents holds the path from the root to the
        /// node's parent, outermost first. A node whose kind is not active adds nothing, but its
        /// children are still visited, so an inactive container can hold active kinds below it.
        /// </summary>
        private static void BuildSourcesRecursive(ItemNode itemNode, IEnumerable<ItemNode> parents,
            HashSet<Guid> activeSources, List<EventSource> eventSources)
        {
            if (itemNode != null)
            {
                if (activeSources.Contains(itemNode.ItemKind))
                {
                    AddSources(itemNode, parents, eventSources);
                }

                if (itemNode.ItemNodes != null)
                {
                    foreach (var item in itemNode.ItemNodes)
                    {
                        // Appending the current node builds a fresh sequence per branch, so
                        // siblings never see each other in their ancestor path.
                        BuildSourcesRecursive(item, parents.Concat(new List<ItemNode> { itemNode }), activeSources, eventSources);
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds sources at three levels. Example: with ancestors Server then Controller and node
        /// Door, it adds "All Doors" for the kind, "All Doors on S1" for each server, "All Doors on
        /// C1" for each controller found under those servers, and finally each door under those
        /// controllers.
        /// </summary>
        private static void AddSources(ItemNode itemNode, IEnumerable<ItemNode> parents, List<EventSource> eventSources)
        {
            // The kind-wide source uses an FQID that carries only the item kind, with empty ids
            // and a server id built from fixed values.
            var kindFqid = new FQID(new ServerId("XP", "", 0, Guid.Empty), Guid.Empty, Guid.Empty, FolderType.No, itemNode.ItemKind);
            eventSources.Add(new EventSource(kindFqid, "All " + itemNode.NameMultiple, true, itemNode.ItemKind, true));
            ItemNode curItemNode = null;
            List<Item> items = null;

            // Ancestors whose ItemManager is null are skipped, but curItemNode still ends up as
            // the last ancestor in the path.
            foreach (var parentItemNode in parents)
            {
                curItemNode = parentItemNode;
                if (curItemNode.ItemManager != null)
                {
                    List<Item> curItems;
                    if (items != null)
                    {
                        // find child items of parent items
                        curItems = new List<Item>();
                        foreach (var parentItem in items)
                        {
                            var childItems = curItemNode.ItemManager.GetItems(parentItem);
                            curItems.AddRange(childItems);
                            foreach (var item in childItems)
                            {
                                var name = "All " + itemNode.NameMultiple + " on " + item.Name;
                                eventSources.Add(new EventSource(item.FQID, name, Guid.Empty, true, itemNode.ItemKind, false));
                            }
                        }
                    }
                    else
                    {
                        // first time in this loop, find all items for item kind
                        curItems = curItemNode.ItemManager.GetItems();
                        // A null result leaves items null, so the next ancestor is treated as a
                        // first level again and lists all its items.
                        if (curItems != null)
                        {
                            foreach (var item in curItems)
                            {
                                var name = "All " + itemNode.NameMultiple + " on " + item.Name;
                                eventSources.Add(new EventSource(item.FQID, name, Guid.Empty, true, itemNode.ItemKind, false));
                            }
                        }
                    }
                    
                    // save current list for the next round
                    items = curItems;
                }
            }

            // Concrete items are read from the node's own ItemManager under each item of the
            // deepest ancestor level, and none are added if that level returned null. If the last
            // ancestor has no ItemManager, the no-parent branch runs and lists every item of the
            // kind.
            if (curItemNode != null && curItemNode.ItemManager != null)
            {
                // find sub items for all parents and itemNode
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        var subItems = itemNode.ItemManager.GetItems(item);
                        foreach (var subItem in subItems)
                        {
                            eventSources.Add(new EventSource(subItem.FQID, subItem.Name, Guid.Empty, false, itemNode.ItemKind, false));
                        }
                    }
                }
            }
            else
            {
                // itemNode has no parents, add sources for everything
                var sources = itemNode.ItemManager.GetItems();
                if (sources != null)
                {
                    foreach (var source in sources)
                    {
                        eventSources.Add(new EventSource(source.FQID, source.Name, Guid.Empty, false, itemNode.ItemKind, false));
                    }
                }
            }
        }

        private HashSet<Guid> GetActiveKinds()
        {
            // Union of every kind an event type can fire from, with the HashSet dropping
            // duplicates. An event type contributes its SourceKinds list when present, otherwise
            // its DefaultSourceKind unless that is Guid.Empty, otherwise nothing.
            var activeKinds = new HashSet<Guid>(_pluginsEventTypesProvider.GetEventTypes(_pluginDefinition)
                .SelectMany(e =>
                    e.SourceKinds ??
                    (e.DefaultSourceKind != Guid.Empty ?
                        new List<Guid> { e.DefaultSourceKind } :
                        new List<Guid>())));
            // Adds both action item kind slots, each only when the slot and its kind list are
            // non-null.
            if (_pluginDefinition.ActionManager != null)
            {
                var actions = _pluginDefinition.ActionManager.GetActionDefinitions();
                if (actions != null)
                {
                    foreach (var action in actions)
                    {
                        if (action.ActionItemKind != null && action.ActionItemKind.ItemKinds != null)
                        {
                            foreach (var itemKind in action.ActionItemKind.ItemKinds)
                            {
                                activeKinds.Add(itemKind);
                            }
                        }

                        if (action.ActionItemKind2 != null && action.ActionItemKind2.ItemKinds != null)
                        {
                            foreach (var itemKind in action.ActionItemKind2.ItemKinds)
                            {
                                activeKinds.Add(itemKind);
                            }
                        }
                    }
                }
            }

            return activeKinds;
        }

        private object DRARIVELConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Access control server changes are ignored, and only the plugin's own item kinds
            // raise ConfigurationChange; null is always returned.
            if (message.RelatedFQID.Kind != AccessControlKind.AccessControlServerKind &&
                _itemKinds.Contains(message.RelatedFQID.Kind))
            {
                Log.Debug(this, String.Format(CultureInfo.InvariantCulture, "{0} configuration changed. Updating event source rule items.", Name));
                ConfigurationChange.Invoke(this, EventArgs.Empty);
            }
            return null;
        }
    }
}
