using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared
{
    /// <summary>
    /// Overwrite this class to create your own View data serialization and deserialization.
    /// With no overwrite it will work as the default implementation.
    /// </summary>
    public class ViewGroupSerializationController
    {
        private enum GetXmlNodeByIdType { group, view }
        private Dictionary<Guid, IViewGroup> _viewGroups = new Dictionary<Guid, IViewGroup>();

        /// <summary>
        /// Uses list of IViewGroups to keep track of shared and private groups and views.
        /// </summary>
        /// <param name="viewGroups">
        /// Must make sure this list is complete.
        /// </param>
        public ViewGroupSerializationController(List<IViewGroup> viewGroups)
        {
            // Dictionary.Add throws on a duplicate workspace id, so two view groups with the same
            // Id make construction fail rather than one silently replacing the other.
            foreach (IViewGroup vg in viewGroups)
            {
                _viewGroups.Add(vg.ViewGroupInfo.Id, vg);
            }
        }

        /// <summary>
        /// Returns collection of ViewGroups (Workspaces), which is saved in the configuration.
        /// Should return one or more complete ViewGroups data attached to the configuration item.
        /// </summary>
        public virtual IList<ViewGroupData> GetViewGroups()
        {
            List<ViewGroupData> viewGroupsList = new List<ViewGroupData>();
            // Only the id, name and read-only flag are taken from each workspace; the XML text is
            // left empty and the timestamp is DateTime.MinValue, so callers must fetch groups and
            // views separately.
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                viewGroupsList.Add(new ViewGroupData(
                    viewGroup.ViewGroupInfo.Id,
                    viewGroup.ViewGroupInfo.Name,
                    string.Empty,
                    viewGroup.ViewGroupInfo.ReadOnly,
                    DateTime.MinValue));
            }
            return viewGroupsList;
        }

        /// <summary>
        /// Get the subgoup (children) to the group specified.
        /// If groupId is a referenced workspace all subgroup descriptions will be returned.
        /// Else all content from the parent and decendents will be searched for groups with the id specified.
        /// If found the groups subgroup descriptions will be returned.
        /// </summary>
        public virtual IList<GroupData> GetSubGroups(Guid groupId)
        {
            List<GroupData> groups = new List<GroupData>();
            GroupData childData;
            // A workspace id is matched first, so its top-level groups are listed directly; any
            // other id is searched for as a nested group inside every workspace.
            if (_viewGroups.ContainsKey(groupId))
            {
                IViewGroup viewGroup = _viewGroups[groupId];
                if (viewGroup.ViewGroupData.ViewGroupDataXml != null)
                {
                    XmlNodeList groupsNodes = viewGroup.ViewGroupData.ViewGroupDataXml.SelectNodes("groups/group");
                    foreach (XmlNode child in groupsNodes)
                    {
                        // The node is cloned before its nested groups and views are stripped, so
                        // the stored workspace XML keeps its children and only the returned
                        // description is flattened.
                        XmlNode childData1 = child.Clone();
                        XmlNode subsubgroups = childData1.SelectSingleNode("groups");
                        XmlNode subviews = childData1.SelectSingleNode("views");
                        if (subsubgroups != null)
                            childData1.RemoveChild(subsubgroups);
                        if (subviews != null)
                            childData1.RemoveChild(subviews);
                        XmlAttribute idAttribute = childData1.Attributes["id"];
                        // A group element without an id attribute, or with an id that is not a
                        // GUID, throws here.
                        childData = new GroupData(new Guid(idAttribute.Value), childData1.OuterXml);
                        groups.Add(childData);
                    }
                }
            }
            else
            {
                foreach (IViewGroup viewGroup in _viewGroups.Values)
                {
                    XmlNode xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupId, true);
                    if (xmlNode != null)
                    {
                        XmlNodeList groupsNodes = xmlNode.SelectNodes("groups/group");
                        foreach (XmlNode child in groupsNodes)
                        {
                            XmlNode childData1 = child.Clone();
                            XmlNode subsubgroups = childData1.SelectSingleNode("groups");
                            XmlNode subviews = childData1.SelectSingleNode("views");
                            if (subsubgroups != null)
                                childData1.RemoveChild(subsubgroups);
                            if (subviews != null)
                                childData1.RemoveChild(subviews);
                            XmlAttribute idAttribute = childData1.Attributes["id"];
                            childData = new GroupData(new Guid(idAttribute.Value), childData1.OuterXml);
                            groups.Add(childData);
                        }
                        // Searching stops at the first workspace holding the group, so if the same
                        // group id appears in several workspaces only the first one found is used.
                        break;
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Returns view data object containing all information about the views in the group specified.
        /// </summary>
        public virtual IList<ViewData> GetViews(Guid groupId)
        {
            List<ViewData> views = new List<ViewData>();
            ViewData viewData;
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupId, true);
                if (xmlNode != null)
                {
                    XmlNodeList viewList = xmlNode.SelectNodes("views/view");
                    foreach (XmlNode node in viewList)
                    {
                        XmlNode viewItem = node.Clone();
                        // A view without a viewitems element is skipped entirely and does not
                        // appear in the result.
                        XmlNode viewItems = viewItem.SelectSingleNode("viewitems");
                        if (viewItems != null)
                        {
                            viewItem.RemoveChild(viewItems);
                            XmlAttribute idAttribute = viewItem.Attributes["id"];
                            List<ViewItemData> viewItemDataList = new List<ViewItemData>();

                            foreach (XmlNode child in viewItems.ChildNodes)
                            {
                                // Only element children become view items; whitespace, text and
                                // comment nodes inside viewitems are ignored.
                                if (child.NodeType == XmlNodeType.Element)
                                {
                                    XmlAttribute cameraIdAttribute = child.Attributes["id"];
                                    ViewItemData viewItemData = new ViewItemData(new Guid(cameraIdAttribute.Value), child.OuterXml);
                                    viewItemDataList.Add(viewItemData);
                                }
                            }

                            viewData = new ViewData(new Guid(idAttribute.Value), viewItem.OuterXml, viewItemDataList);
                            views.Add(viewData);
                        }
                    }
                    break;
                }
            }
            return views;
        }
        /// <summary>
        /// Called to create a new View in an existing group.
        /// Should update the configuration item with the IViewGroup returned.
        /// </summary>
        /// <returns>
        /// Returns null if group not found OR
        /// the parent IViewGroup containing the new view.
        /// </returns>
        public virtual IViewGroup CreateView(Guid groupId, ViewData viewData)
        {
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupId, true);
                if (xmlNode != null)
                {
                    XmlNode viewsNode = xmlNode.SelectSingleNode("views");
                    if (viewsNode == null)
                    {
                        viewsNode = xmlNode.OwnerDocument.CreateElement("views");
                        xmlNode.AppendChild(viewsNode);
                    }
                    // Appending to InnerXml re-parses the whole views content, so viewData.Xml
                    // must be a well-formed fragment or an XmlException is thrown after the views
                    // element may already have been added.
                    viewsNode.InnerXml += viewData.Xml;

                    // A shallow search is enough because the new view was just appended as a
                    // direct child of views; if the view XML lacks a matching id attribute,
                    // destinationNode is null and the next step throws.
                    XmlNode destinationNode = GetViewNodeById(viewsNode, viewData.Id, false);
                    //Merge ViewItems in Xml object 
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("<viewitems>");
                    foreach (ViewItemData viewItemData in viewData.ViewItems)
                        sb.Append(viewItemData.Xml);
                    sb.Append("</viewitems>");
                    sb.Append(destinationNode.InnerXml);
                    // The view items are placed before the view's existing inner content, so the
                    // stored view has viewitems as its first child.
                    destinationNode.InnerXml = sb.ToString();
                    return viewGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// Create group under the group specified with groupId, and groups descriptions in groupData.
        /// </summary>
        /// <returns>
        /// Returns null if groupId not found OR
        /// the parent IViewGroup containing the new group.
        /// </returns>
        public virtual IViewGroup CreateGroup(Guid groupId, GroupData groupData)
        {
            XmlNode xmlNode = null;
            IViewGroup usedViewGroup = null;
            if (_viewGroups.ContainsKey(groupId))
            {
                IViewGroup viewGroup = _viewGroups[groupId];
                // A workspace with no XML yet is given an empty skeleton with groups and
                // properties, so a first group can be added to it.
                if (viewGroup.ViewGroupData.ViewGroupDataXml == null)
                {
                    string emptyXml = "<viewgroup xmlns=\"\"><groups /><properties /></viewgroup>";
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(emptyXml);
                    viewGroup.ViewGroupData.ViewGroupDataXml = xmlDoc.FirstChild;
                }
                xmlNode = viewGroup.ViewGroupData.ViewGroupDataXml;
                usedViewGroup = viewGroup;
            }
            else
            {
                foreach (IViewGroup viewGroup in _viewGroups.Values)
                {
                    xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupId, true);
                    if (xmlNode != null)
                    {
                        usedViewGroup = viewGroup;
                        break;
                    }
                }
            }
            if (xmlNode != null)
            {
                XmlNode groupsNode = xmlNode.SelectSingleNode("groups");
                if (groupsNode == null)
                {
                    groupsNode = xmlNode.OwnerDocument.CreateElement("groups");
                    xmlNode.AppendChild(groupsNode);
                }
                groupsNode.InnerXml += groupData.Xml;

                XmlNode destinationNode = GetViewGroupNodeById(groupsNode, groupData.Id, false);
                // Every new group gets empty groups and views children first, so later CreateGroup
                // and CreateView calls on it find the containers they expect.
                destinationNode.InnerXml = "<groups /><views />" + destinationNode.InnerXml;
                return usedViewGroup;
            }
            return null;
        }

        /// <summary>
        /// Modifies the group already in the configuration.
        /// Should update the configuration item with the IViewGroup returned.
        /// </summary>
        /// <returns>
        /// Returns null if group not found OR
        /// the parent IViewGroup containing the modified group.
        /// </returns>
        public virtual IViewGroup UpdateGroup(GroupData groupData)
        {
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupData.Id, true);
                if (xmlNode != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(groupData.Xml);
                    XmlNode newAttributesNode = doc.FirstChild;

                    XmlElement copyOfXmlNode = xmlNode.OwnerDocument.CreateElement("group");
                    // Only the attributes of the incoming group are used; its child elements are
                    // kept from the existing node, so UpdateGroup renames or re-flags a group
                    // without touching its views or subgroups.
                    foreach (XmlAttribute attribute in newAttributesNode.Attributes)
                    {
                        XmlAttribute newAttribute = xmlNode.OwnerDocument.CreateAttribute(attribute.Name);
                        newAttribute.Value = attribute.Value;

                        copyOfXmlNode.Attributes.Append(newAttribute);
                    }
                    XmlNode viewGroupProperties = xmlNode.SelectSingleNode("properties");
                    XmlNode subViews = xmlNode.SelectSingleNode("views");
                    XmlNode subGroups = xmlNode.SelectSingleNode("groups");
                    System.Text.StringBuilder newXml = new System.Text.StringBuilder();
                    if (subViews != null)
                        newXml.Append(subViews.OuterXml);
                    if (subGroups != null)
                        newXml.Append(subGroups.OuterXml);
                    // The new element has no children at this point, so this appends nothing; the
                    // order written is views, groups, then properties.
                    newXml.Append(copyOfXmlNode.InnerXml);
                    if (viewGroupProperties != null)
                        newXml.Append(viewGroupProperties.OuterXml);
                    copyOfXmlNode.InnerXml = newXml.ToString();
                    // Replacing the node in its parent keeps the group at the same position; a
                    // group with no parent, such as a document root, would throw here.
                    xmlNode.ParentNode.ReplaceChild(copyOfXmlNode, xmlNode);
                    return viewGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// Modifies the view specified by viewData.
        /// Should update the configuration item with the returned parent IViewGroup.
        /// </summary>
        /// <returns>
        /// Returns null if view not found OR
        /// the parent IViewGroup containing the modified view.
        /// </returns>
        public virtual IViewGroup UpdateView(ViewData viewData)
        {
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, viewData.Id, true);
                if (xmlNode != null)
                {
                    // Update xmlNode
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(viewData.Xml);
                    XmlNode newAttributesNode = doc.FirstChild;
                    XmlElement copyOfXmlNode = xmlNode.OwnerDocument.CreateElement("view");
                    foreach (XmlAttribute attribute in newAttributesNode.Attributes)
                    {
                        XmlAttribute newAttribute = xmlNode.OwnerDocument.CreateAttribute(attribute.Name);
                        newAttribute.Value = attribute.Value;
                        copyOfXmlNode.Attributes.Append(newAttribute);
                    }
                    // Merge ViewItems to Xml object and set it as innerXml
                    System.Text.StringBuilder newXml = new System.Text.StringBuilder();
                    newXml.Append("<viewitems>");
                    foreach (ViewItemData viewItemData in viewData.ViewItems)
                        newXml.Append(viewItemData.Xml);
                    newXml.Append("</viewitems>");
                    // Unlike UpdateGroup, the view's content comes from the incoming XML, so the
                    // old view items and children are fully replaced by viewData.
                    newXml.Append(doc.FirstChild.InnerXml);
                    copyOfXmlNode.InnerXml = newXml.ToString();
                    xmlNode.ParentNode.ReplaceChild(copyOfXmlNode, xmlNode);
                    return viewGroup;
                }
            }
            return null;
        }
        /// <summary>
        /// Deletes the view with viewId.
        /// Should update the configuration item with the returned parent IViewGroup.
        /// </summary>
        /// <returns>
        /// Returns null if view not found OR
        /// the parent IViewGroup that contained the deleted view.
        /// </returns>
        public virtual IViewGroup DeleteView(Guid viewId)
        {
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, viewId, true);
                if (xmlNode != null)
                {
                    XmlNode parentNode = xmlNode.ParentNode;
                    // Removing the node also drops all its view items; the workspace is only
                    // changed in memory until the caller saves the returned IViewGroup.
                    parentNode.RemoveChild(xmlNode);
                    return viewGroup;
                }
            }
            return null;
        }
        /// <summary>
        /// Deletes the group with groupId.
        /// Should update the configuration item with the returned parent IViewGroup.
        /// </summary>
        /// <returns>
        /// Returns null if group not found OR
        /// the parent IViewGroup that contained the deleted group.
        /// </returns>
        public virtual IViewGroup DeleteGroup(Guid groupId)
        {
            foreach (IViewGroup viewGroup in _viewGroups.Values)
            {
                XmlNode xmlNode = GetViewGroupNodeById(viewGroup.ViewGroupData.ViewGroupDataXml, groupId, true);
                if (xmlNode != null)
                {
                    XmlNode parentNode = xmlNode.ParentNode;
                    // Deleting a group also removes every nested group and view below it.
                    parentNode.RemoveChild(xmlNode);
                    return viewGroup;
                }
            }
            return null;
        }

        private XmlNode GetViewGroupNodeById(XmlNode viewGroupDataXml, Guid id, bool deepSearch)
        {
            return GetXmlNodeById(viewGroupDataXml, id, deepSearch, GetXmlNodeByIdType.group);
        }
        private XmlNode GetViewNodeById(XmlNode viewGroupDataXml, Guid id, bool deepSearch)
        {
            return GetXmlNodeById(viewGroupDataXml, id, deepSearch, GetXmlNodeByIdType.view);
        }
        private XmlNode GetXmlNodeById(XmlNode dataXml, Guid id, bool deepSearch, GetXmlNodeByIdType getXmlNodeByIdType)
        {
            if (dataXml == null)
                return null;
            // Guid.ToString gives lower-case hex in the "D" format, so a stored id in any other
            // case or format is not matched by this first query.
            string xmlPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}[@id='{2}']", deepSearch ? "//" : string.Empty, getXmlNodeByIdType.ToString(), id.ToString());
            XmlNode xmlNode = dataXml.SelectSingleNode(xmlPath);
            if (xmlNode == null)
            {
                xmlPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}[@id='{2}']", deepSearch ? "//" : string.Empty, getXmlNodeByIdType.ToString(), id.ToString().ToUpperInvariant());  //Some old views have upper case id's
                xmlNode = dataXml.SelectSingleNode(xmlPath);
            }
            return xmlNode;
        }
    }
}
