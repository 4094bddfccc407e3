using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.RuleAction;
using VideoOS.Platform.Util;
using VideoOS.Administration.Client.Properties;
using EventType = VideoOS.Common.Integration.Configuration.EventType;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Provides handling on DRARIVEL item formats
    /// </summary>
    public static class DRARIVELItemFormatHelper
    {
        #region DRARIVEL Items/Groups
        /// <summary>
        /// Kind of access control event sources; FormatDRARIVELGroup treats FQIDs of this kind
        /// specially.
        /// </summary>
        private static readonly Guid AccessControlEventSourceKind = new Guid("6D3BDB33-D913-470F-8784-3DD4EE94DB8C");

        /// <summary>
        /// Format a DRARIVEL Item in a readable way
        /// </summary>
        /// <param name="fqid">FQID</param>
        /// <returns>Formatted DRARIVEL Item</returns>
        public static DRARIVELItemInfo FormatDRARIVELItem(string fqid)
        {
            // Null or empty input is logged and yields null rather than throwing.
            if (!String.IsNullOrEmpty(fqid))
            {
                try
                {
                    // The string is parsed as FQID XML; malformed XML raises XmlException, which
                    // is logged and turns into a null result.
                    FQID itemFQID = new FQID(fqid);
                    ItemNode itemNode = PluginManager.GetItemNode(itemFQID.Kind);
                    if (itemNode != null && itemNode.ItemManager != null)
                    {
                        Item item = itemNode.ItemManager.GetItem(itemFQID);
                        if (item != null)
                        {
                            // Falls back to the item node's icon when the item has none; either is
                            // scaled to 16x16.
                            if (item.Icon != null)
                                return new DRARIVELItemInfo(item.Name, Get16x16Image(item.Icon));
                            else
                                return new DRARIVELItemInfo(item.Name, Get16x16Image(itemNode.Icon));
                        }
                    }
                }
                catch (XmlException)
                {
                    EnvironmentManager.Instance.Log(true, "FormatDRARIVELItem", "FQID serialization failed. Formatting failed");
                }

            }
            else
                EnvironmentManager.Instance.Log(true, "FormatDRARIVELItem", "FQID is not set");
            return null;
        }

        /// <summary>
        /// Format a DRARIVEL Group in a readable way
        /// </summary>
        /// <param name="fqidXml">FQID in XML format</param>
        /// <param name="groupKind">Kind of the Group</param>
        /// <returns>Formatted DRARIVEL Group</returns>
        public static DRARIVELItemInfo FormatDRARIVELGroup(string fqidXml, Guid groupKind)
        {
            if (!String.IsNullOrEmpty(fqidXml))
            {
                try
                {
                    var fqid = new FQID(fqidXml);

                    // Format arguments are {0} = group node plural name and {1} = item name; the
                    // access control format shows only the item name.
                    string FORMAT;
                    Guid itemNodeKind;

                    // Why Access Control is handled differently:
                    // First: we cannot get the item, we never know the source id, second
                    // we get info, that Data source was deleted. by its id. So only access control node could be shown
                    if (fqid.Kind == AccessControlEventSourceKind)
                    {
                        FORMAT = "{1}";
                        itemNodeKind = AccessControlEventSourceKind;
                    }
                    else
                    {
                        FORMAT = ClientResources.DRARIVELItemFolder;
                        itemNodeKind = fqid.Kind;
                    }

                    ItemNode itemNode = PluginManager.GetItemNode(itemNodeKind);
                    if (itemNode != null)
                    {
                        // A system-defined folder with an empty object ID is the top node, so it
                        // is named from the node's plural name without looking up an item.
                        if (fqid.FolderType == FolderType.SystemDefined && fqid.ObjectId == Guid.Empty)
                            return new DRARIVELItemInfo(string.Format(CultureInfo.CurrentCulture, ClientResources.DRARIVELTopNode, itemNode.NameMultiple), null);

                        if (itemNode.ItemManager != null)
                        {
                            Item item = itemNode.ItemManager.GetItem(fqid);
                            // groupKind only provides the group name; the item itself is resolved
                            // through itemNodeKind.
                            ItemNode groupNode = PluginManager.GetItemNode(groupKind);
                            if (item != null && groupNode != null)
                                return new DRARIVELItemInfo(string.Format(CultureInfo.CurrentCulture, FORMAT, groupNode.NameMultiple,
                                    item.Name), null);
                        }
                    }
                }
                catch (XmlException)
                {
                    EnvironmentManager.Instance.Log(true, "FormatDRARIVELGroup", "FQID serialization failed. Formatting failed");
                }
            }
            else
                EnvironmentManager.Instance.Log(true, "FormatDRARIVELGroup", "FQID is not set");
            return null;
        }
        #endregion

        #region DRARIVEL Action
        /// <summary>
        /// Format a DRARIVEL action in a readable way
        /// </summary>
        /// <param name="actionId">Action ID</param>
        /// <param name="pluginId">DRARIVEL plugin ID</param>
        /// <returns>Formatted action</returns>
        public static DRARIVELActionInfo FormatDRARIVELAction(Guid actionId, Guid pluginId)
        {
            // Returns null when the plugin, its ActionManager, its action list or the matching
            // action is missing.
            PluginDefinition pluginDefinition = PluginManager.GetPluginDefinition(pluginId);
            if (pluginDefinition != null && pluginDefinition.ActionManager != null)
            {
                Collection<ActionDefinition> actions = pluginDefinition.ActionManager.GetActionDefinitions();
                if (actions != null)
                {
                    foreach (ActionDefinition action in actions)
                    {
                        if (action.Id.Equals(actionId))
                        {
                            //  create two strings for display
                            //  the actions input string could be null, so compensate for that
                            string actionInput = (action.ActionItemKind != null) ? action.ActionItemKind.DefaultText : "";
                            string actionOutput = (action.ActionItemKind2 != null) ? action.ActionItemKind2.DefaultText : "";

                            return new DRARIVELActionInfo(action.SelectionText, action.DescriptionText, actionInput, actionOutput);
                        }
                    }

                }
            }
            return null;
        }
        #endregion

        #region DRARIVEL Events
        /// <summary>
        /// Convert a PluginId to a formatted DRARIVEL Event with an icon
        /// </summary>
        /// <param name="id">Plugin ID</param>
        /// <param name="defaultName">Name used when the plugin is not found</param>
        /// <returns>Formatted DRARIVEL Event</returns>
        public static DRARIVELEventInfo FormatPluginName(Guid id, string defaultName)
        {
            // Unknown plugins fall back to the supplied name and the generic plugin icon from the
            // shared image list.
            PluginDefinition pluginDefinition = PluginManager.GetPluginDefinition(id);
            if (pluginDefinition != null)
                return new DRARIVELEventInfo(pluginDefinition.SharedNodeName, pluginDefinition.Icon);
            else
                return new DRARIVELEventInfo(defaultName, VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.PluginIx]);
        }

        /// <summary>
        /// Return the formatted event message corresponding to an event type
        /// </summary>
        /// <param name="eventType">Event type</param>
        /// <returns>Formatted event (or name if not found)</returns>
        public static DRARIVELEventInfo FormatDRARIVELEventType(EventType eventType)
        {
            // A null event type is reported as ArgumentException, not ArgumentNullException.
            if (eventType == null)
                throw new ArgumentException("EventType is null");

            Guid generatorPluginId;
            // GeneratorId is a string; when it is not a GUID or the plugin or DRARIVEL event is not
            // found, the event type's own Name is returned.
            if (Guid.TryParse(eventType.GeneratorId, out generatorPluginId))
            {
                PluginDefinition pluginDefinition = PluginManager.GetPluginDefinition(generatorPluginId);
                if (pluginDefinition != null)
                {
                    VideoOS.Platform.Data.EventType drarivelEventType = DRARIVELEventLookupHelper.LookupEventType(eventType.ID, pluginDefinition);
                    if (drarivelEventType != null)
                    {
                        Guid eventgroupId;
                        // A parseable group ID lets the live group name replace the stored one;
                        // FormatDRARIVELEventGroup falls back to the stored GeneratorGroupName, so
                        // eventGroup is never null.
                        if (Guid.TryParse(eventType.Definition.GeneratorGroupId, out eventgroupId))
                        {
                            // display parent node in the name
                            DRARIVELEventInfo eventGroup = FormatDRARIVELEventGroup(eventgroupId, eventType.Definition.GeneratorGroupName, generatorPluginId);
                            return new DRARIVELEventInfo(CreateEventName(drarivelEventType.Message, eventGroup.Name));
                        }
                        else
                            return new DRARIVELEventInfo(CreateEventName(drarivelEventType.Message, eventType.Definition.GeneratorGroupName));
                    }
                }
            }
            return new DRARIVELEventInfo(eventType.Name);
        }

        /// <summary>
        /// Return the formatted event message corresponding to an event type
        /// </summary>
        /// <param name="eventType">Event type</param>
        /// <param name="parentName">Name of the parent node</param>
        /// <returns>Formatted event (or name if not found)</returns>
        public static DRARIVELEventInfo FormatDRARIVELEventType(EventType eventType, string parentName)
        {
            if (eventType == null)
                throw new ArgumentException("EventType is null");

            Guid generatorPluginId;
            if (Guid.TryParse(eventType.GeneratorId, out generatorPluginId))
            {
                PluginDefinition pluginDefinition = PluginManager.GetPluginDefinition(generatorPluginId);
                if (pluginDefinition != null)
                {
                    VideoOS.Platform.Data.EventType drarivelEventType = DRARIVELEventLookupHelper.LookupEventType(eventType.ID, pluginDefinition);
                    if (drarivelEventType != null)
                    {
                        return new DRARIVELEventInfo(CreateEventName(drarivelEventType.Message, parentName));
                    }
                }
            }
            return new DRARIVELEventInfo(eventType.Name);
        }

        /// <summary>
        /// Format a DRARIVEL Event Group
        /// </summary>
        /// <param name="groupId">Event group ID</param>
        /// <param name="defaultName">Default event group name</param>
        /// <param name="pluginId">DRARIVEL plugin ID</param>
        /// <returns>Formatted DRARIVEL Event Group</returns>
        public static DRARIVELEventInfo FormatDRARIVELEventGroup(Guid groupId, string defaultName, Guid pluginId)
        {
            PluginDefinition pluginDefinition = PluginManager.GetPluginDefinition(pluginId);
            if (pluginDefinition != null)
            {
                EventGroup eventGroup = DRARIVELEventLookupHelper.LookupEventGroup(groupId, pluginDefinition);
                if (eventGroup != null)
                {
                    return new DRARIVELEventInfo(eventGroup.Name);
                }
            }
            return new DRARIVELEventInfo(defaultName);
        }
        #endregion

        /// <summary>
        /// An empty or null parent name leaves the message as is; otherwise both are combined
        /// through the DRARIVELEventType_Format resource.
        /// </summary>
        private static string CreateEventName(string eventName, string parentName)
        {
            if (!string.IsNullOrEmpty(parentName))
            {
                return string.Format(CultureInfo.CurrentUICulture, ClientResources.DRARIVELEventType_Format, eventName, parentName);
            }
            return eventName;
        }

        private static Image Get16x16Image(Image image)
        {
            if (image != null)
            {
                // Icons already 16x16 are returned as the same instance; any other size gets a new
                // Bitmap that the caller owns.
                if (image.Width == 16 && image.Height == 16)
                    return image;
                else
                    return new Bitmap(image, 16, 16);
            }
            return null;
        }
    }

    /// <summary>
    /// Container class that is a token for a DRARIVEL item that is formated in a readable format
    /// </summary>
    public class DRARIVELItemInfo
    {
        /// <summary>
        /// Gets the formatted DRARIVEL Item icon
        /// </summary>
        public Image Icon { get; private set; }
        /// <summary>
        /// Gets the formatted DRARIVEL Item name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELItemInfo"/> class.
        /// </summary>
        /// <param name="name">Formatted DRARIVEL item name</param>
        /// <param name="icon">DRARIVEL item 16x16 icon</param>
        public DRARIVELItemInfo(string name, Image icon)
        {
            Name = name;
            Icon = icon;
        }
    }
}
