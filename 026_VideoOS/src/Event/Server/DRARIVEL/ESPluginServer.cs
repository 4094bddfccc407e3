/*
 * Answers item-type queries for one plugin definition. The constructor flattens the definition's
 * item-node tree into one table keyed by item kind, and each query then looks up its node there
 * and reads the node or asks its item manager. A kind not in the table yields a null node, so each
 * query needs a kind that GetKnownItemTypes returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Central.PlugIn;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.EventServer.DRARIVEL.Plugins;
using IPlugInServer = VideoOS.EventServer.DRARIVEL.Plugins.IPlugInServer;

namespace VideoOS.Event.Server.DRARIVEL
{
    internal class ESPluginServer : IPlugInServer
    {
        private readonly PluginDefinition _pluginDefinition;
        /// <summary>
        /// Maps each ItemKind to its ItemNode across every level of the tree; it is filled only in
        /// the constructor.
        /// </summary>
        private readonly Hashtable _itemNodes = new Hashtable();

        public ESPluginServer(PluginDefinition pluginDefinition)
        {
            _pluginDefinition = pluginDefinition;
            BuildItemNodeList(pluginDefinition.ItemNodes, _itemNodes);
        }

        private static void BuildItemNodeList(IEnumerable<ItemNode> itemNodes, IDictionary allNodes)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    // Hashtable.Add throws ArgumentException on a duplicate key, so two nodes with
                    // the same ItemKind anywhere in the tree make construction fail.
                    allNodes.Add(itemNode.ItemKind, itemNode);
                    if (itemNode.ItemNodes != null)
                    {
                        // Depth-first, so a parent is added before its children.
                        BuildItemNodeList(itemNode.ItemNodes, allNodes);
                    }
                }
            }
        }

        public void Init()
        {
            // No implementation needed
        }

        public Guid GetPluginId()
        {
            return _pluginDefinition.Id;
        }

        public IEnumerable<Guid> GetKnownItemTypes()
        {
            // The kinds come out in hash-table order, not tree order.
            return _itemNodes.Values.OfType<ItemNode>().Select(x => x.ItemKind);
        }

        public PlugInItemTypeDefinition GetItemTypeDefinition(Guid type)
        {
            ItemNode itemNode = (ItemNode)_itemNodes[type];

            // Data is null when the node has no icon, because both ESPlugInIcon converters return
            // null for null input.
            var icon = new ESPlugInIcon(itemNode.ItemKind, itemNode.Icon);

            // One image serves all three sizes, which matches MaxIconIndex = 1.
            byte[][] iconData = {icon.Data};

            // TopLevel holds only for nodes whose ParentKind is Guid.Empty.
            return new PlugInItemTypeDefinition
            {
                PlugInGuid = _pluginDefinition.Id,
                Type = itemNode.ItemKind,
                Name = itemNode.Name,
                MaxIconIndex = 1,
                Icon16x16 = iconData,
                Icon24x24 = iconData,
                Icon32x32 = iconData,
                contextMenu = null,
                TopLevel = itemNode.ParentKind == Guid.Empty,
                Visible = itemNode.Selectable,
                StartStopText = "Connect:"
            };
        }

        public IEnumerable<EventType> GetEventTypes(Guid type, CultureInfo culture)
        {
            ItemNode itemNode = (ItemNode)_itemNodes[type];
            IEnumerable<EventType> eventTypeList = itemNode.ItemManager.GetKnownEventTypes(culture);
            // If the culture-aware lookup returns null, each plain state string becomes an
            // EventType with empty IDs. For a non-selectable node, a state "Door open" gets
            // Message "Door open" and DefaultSourceKind Kind.Camera.
            if(eventTypeList == null)
                eventTypeList = itemNode.ItemManager.GetKnownEventTypes().Select(state => new EventType
                {
                    ID = Guid.Empty,
                    GroupID = Guid.Empty,
                    Message = state,
                    SourceKinds = null,
                    DefaultSourceKind = itemNode.Selectable ? itemNode.ItemKind : Kind.Camera
                });

            return eventTypeList;
        }

        public IEnumerable<EventGroup> GetEventTypeGroups(Guid type, CultureInfo culture)
        {
            ItemNode itemNode = (ItemNode)_itemNodes[type];
            return itemNode.ItemManager.GetKnownEventGroups(culture);
        }

        public IEnumerable<StateGroup> GetStateGroups(Guid type, CultureInfo culture)
        {
            ItemNode itemNode = (ItemNode)_itemNodes[type];
            return itemNode.ItemManager.GetKnownStateGroups(culture);
        }
    }
}
