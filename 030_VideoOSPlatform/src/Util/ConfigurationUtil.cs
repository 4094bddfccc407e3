using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;


namespace VideoOS.Platform.Util
{
    /// <summary>
    /// General utility methods for reading and writing configurations 
    /// </summary>
    public static class ConfigurationUtil
    {
        /// <summary>
        /// Save configuration. Used in a function specified as ReadConfigurationFromXmlDelegate.
        /// </summary>
        /// <param name="topNode">The top node passed in ReadConfigurationFromXmlDelegate.</param>
        /// <param name="currentItemNode">The current item node passed in ReadConfigurationFromXmlDelegate.</param>
        /// <param name="item">Item that needs to be updated in the current node.</param>
        /// <returns>True if changes were made.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode")]
        public static bool SaveItemConfiguration(XmlNode topNode, XmlNode currentItemNode, Item item)
        {
            if (topNode == null)
                throw new ArgumentException("topNode cannot be null", "topNode"); // NOT LOCALIZABLE

            if (item == null)
                throw new ArgumentException("item cannot be null", "item"); // NOT LOCALIZABLE

            string previousContents = "";
            bool updated = false;

            try
            {
                // only update with valid data
                if (item != null && item.FQID != null && item.FQID.ServerId != null)
                {
                    // Items without an object id are stored under their server's id.
                    Guid id = item.FQID.ObjectId == Guid.Empty ? item.FQID.ServerId.Id : item.FQID.ObjectId;

                    XmlWriter tw;

                    if (currentItemNode != null)
                    {
                        previousContents = currentItemNode.InnerXml;
                        // Old content is cleared before rewriting and kept in previousContents so
                        // a failed write can restore it.
                        currentItemNode.InnerXml = "";
                        tw = currentItemNode.CreateNavigator().AppendChild();
                        WriteItemToXmlWriter(tw, item, id);
                    }
                    else
                    {
                        // New items are appended under Configurations as an element named GUID
                        // plus the kind, matching the lookup in GetItemsForItemKind.
                        tw = topNode.CreateNavigator().SelectSingleNode("Configurations").AppendChild();
                        tw.WriteStartElement("GUID" + item.FQID.Kind.ToString());
                        tw.WriteAttributeString("itemID", id.ToString());
                        WriteItemToXmlWriter(tw, item, id);
                    }
                    tw.Flush();
                    tw.Close();

                    // A new node always counts as a change; an existing one only if its XML text
                    // differs.
                    updated = (currentItemNode == null || (currentItemNode.InnerXml != previousContents));
                }
            }
            catch (Exception ex)
            {
                // restore if previously saved node
                EnvironmentManager.Instance.ExceptionHandler("PluginConfiguration: XmlInvalid - ", ex);

                // An empty previous content is not restored, leaving the node cleared.
                if (currentItemNode != null && !string.IsNullOrEmpty(previousContents))
                    currentItemNode.InnerXml = previousContents;
            }

            return updated;
        }

        private static void WriteItemToXmlWriter(XmlWriter tw, Item item, Guid id)
        {
            tw.WriteElementString("Id", id.ToString());
            tw.WriteElementString("Name", item.Name);
            item.FQID.Serialize(tw);
            if (item.Properties != null && item.Properties.Count > 0)
            {
                tw.WriteStartElement("properties");
                foreach (string key in item.Properties.Keys)
                {
                    tw.WriteStartElement("property");
                    tw.WriteAttributeString("name", key);
                    tw.WriteAttributeString("value", item.Properties[key]);
                    tw.WriteEndElement();
                }
                tw.WriteEndElement();
            }
        }

        /// <summary>
        /// Used in function specified as ReadConfigurationFromXmlDelegate. 
        /// </summary>
        /// <param name="node">The top node passed in ReadConfigurationFromXmlDelegate</param>
        /// <param name="parentItem">ParentItem to include</param>
        /// <param name="kind">Kind of children that are requested</param>
        /// <returns>List of Items of given kind with specified parent that exist in configuration.</returns>
        public static List<Item> GetItemsForItemKind(XmlNode node, Item parentItem, Guid kind)
        {
            try
            {
                List<Item> items = new List<Item>();
                if (kind == Guid.Empty || node == null)
                    return items;
                // Node names are built with Guid.ToString() in the same "D" format as when saving,
                // so the lookup matches.
                XmlNodeList nodelist = node.SelectNodes("Configurations/GUID" + kind.ToString());
                if (nodelist != null)
                    foreach (object n in nodelist)
                    {
                        // A node lacking Name or FQID deserializes to null and then throws on
                        // child.FQID, which ends in the catch and returns null for the whole list.
                        Item child = DeserializeItem((XmlNode)n);
                        if (parentItem == null)
                            items.Add(child);
                        else if (child.FQID.ParentId == parentItem.FQID.ObjectId
                            || child.FQID.ParentId == parentItem.FQID.ServerId.Id)
                            items.Add(child);
                    }
                return items;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("GetItemForItemType", ex);
                // Callers get null, not an empty list, when reading fails.
                return null;
            }
        }

        /// <summary>
        /// Delete Configuration for itemNode
        /// </summary>
        /// <param name="topNode"></param>
        /// <param name="itemNode"></param>
		internal static void DeleteItemConfiguration(XmlNode topNode, XmlNode itemNode)
        {
            try
            {
                if (itemNode != null)
                {
                    XmlNode node = topNode.SelectSingleNode("Configurations");
                    XmlNode childNode = itemNode;
                    // itemNode must be a direct child of Configurations; otherwise RemoveChild
                    // throws and the error is only logged.
                    node.RemoveChild(childNode);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("DeleteItemConfiguration - ", ex);
            }
        }

        /// <summary>
        /// Convenience method for converting stored configuration to an Item
        /// </summary>
        /// <param name="xmlNode">The XmlNode containg the configuration of the item.</param>
        /// <returns>The deserialized item.</returns>
        public static Item DeserializeItem(XmlNode xmlNode)
        {
            if (xmlNode == null)
                return null;

            try
            {
                string name = "";
                XmlNode nameNode = xmlNode.SelectSingleNode("Name");
                XmlNode fqidNode = xmlNode.SelectSingleNode("FQID");
                if (nameNode == null || fqidNode == null)
                    return null;
                name = nameNode.InnerText;
                Item item = new Item(new FQID(fqidNode), name);

                XmlNode propertiesNode = xmlNode.SelectSingleNode("properties");
                if (propertiesNode != null)
                {
                    XmlNodeList propertyNodes = propertiesNode.SelectNodes("property");

                    if (propertyNodes != null)
                        foreach (XmlNode propertyNode in propertyNodes)
                        {
                            // A property element lacking either attribute throws here and the
                            // whole item is dropped.
                            string property = propertyNode.Attributes["name"].Value; // NOT LOCALIZABLE
                            string value = propertyNode.Attributes["value"].Value; // NOT LOCALIZABLE

                            item.Properties[property] = value;
                        }
                }
                return item;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("DeserializeItem", ex);
            }
            return null;
        }

        /// <summary>
        /// Get the parent for ItemNode with Kind set to parentKind. Implement recursively.
        /// </summary>
        /// <param name="itemNodes"></param>
        /// <param name="parentKind"></param>
        /// <returns></returns>
        public static Admin.ItemNode GetParentForItemNode(List<Admin.ItemNode> itemNodes, Guid parentKind)
        {
            // Depth-first: a match at a higher level wins over deeper ones, and siblings are
            // searched in list order.
            foreach (Admin.ItemNode root in itemNodes)
            {
                if (root.ItemKind == parentKind)
                    return root;
                if (root.ItemNodes != null)
                {
                    Admin.ItemNode item = GetParentForItemNode(root.ItemNodes, parentKind);
                    if (item != null)
                        return item;
                }
            }
            return null;
        }
    }
}
