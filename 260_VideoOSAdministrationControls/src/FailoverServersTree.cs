using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls

{
    /// <summary>
    /// Tree for choosing a failoverserver or a failoverservergroup
    /// Default selected node is the root
    /// Can be used several ways
    /// 1) The Select methods can be used to select Nodes(Servers or Groups)
    /// 2) The Update methods and the Update server group methods
    ///    can be used to update treenodes (only nessesary if a failoverserver or failoverservergroup object has been modified)
    /// </summary>
    public class FailoverServersTree : TreeBase
    {
        private readonly Dictionary<Guid, UltraTreeNode> failoverGroupToTreeNode = new Dictionary<Guid, UltraTreeNode>();
        private readonly Dictionary<Guid, UltraTreeNode> objectIDToTreeNodes = new Dictionary<Guid, UltraTreeNode>();
        private bool _allowLabelEdit = false;
        private bool _doubleClickExpands = false;
        private bool _showHotStandbyGroup = false;
        private Guid _hotStandbyGroupId = new Guid("01A036BD-75E5-483A-B78A-C6BF8A1C1D16");
        private UltraTreeNode rootnode;                 //initial static node which cannot be modified
        private bool validateSucced = false;
        private readonly object validatelocker = new object();
        private IContainer components;
        #region Private fields and constructor
        /// <summary>
        /// For show status overlay icons on treeitem.
        /// </summary>
        public bool ShowStatusOverlayIcons { get; set; }
     
        
        public FailoverServersTree() : base()
        {
            ShowStatusOverlayIcons = true;
        }
        #endregion
       
       
        /// <summary>
        /// Creates a new Icon (given as parameter) on the node
        /// </summary>
        /// <param name="node">Node for which new Icon is to be made</param>        
        public static void UpdateIconOnNode(UltraTreeNode node)
        {
            // Assumes the tag is an IconInfo; any other tag type makes the cast return null and
            // the call throw.
            if (node == null)
                throw new ArgumentNullException("node");
            // Create new Icon from Infobject and replace the Icon on the node added by a property
            // (Usually the first one and hence 'LeftImages[0]')
            node.LeftImages[0] = (node.Tag as IconInfo).RenderIcon(null);
        }
        public void UpdateIconsOnNodeAndBelow(UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            // Create new Icon from Infobject and replace the Icon on the node added by a property
            // (Usually the first one and hence 'LeftImages[0]')
            node.LeftImages[0] = (node.Tag as IconInfo).RenderIcon(null);
            // Recurses into every descendant, so the whole subtree must carry IconInfo tags.
            foreach (UltraTreeNode n in node.Nodes)
                UpdateIconsOnNodeAndBelow(n);
        }

        public void UpdateIconFromFailoverID(Guid failoverID)
        {
            UltraTreeNode treenode;
            if (objectIDToTreeNodes.TryGetValue(failoverID, out treenode))
            {
                treenode.LeftImages[0] = (treenode.Tag as IconInfo).RenderIcon(null);
            }

        }
        #region Tree members
        /// <summary>
        /// Loading failoverdata from mangeagement client and copying it to allow labeledit on the tree
        /// Initial method to create tree
        /// </summary>
        /// <param name="allowLabelEdit"></param>
        public void Load(bool allowLabelEdit, bool doubleClickExpands, bool showHotStandbyGroup)
        {
            // The icons are set through the info-tree types themselves, so they are shared by
            // every tree instance; the lock on the type serialises those writes.
            lock (GetType())
            {
                FailoverGroupInfoTree.CollapsedIcon = base.ImageList.Images[66] as Bitmap;
                FailoverGroupInfoTree.ExpandedIcon = base.ImageList.Images[66] as Bitmap;
                HotStandbyGroupInfoTree.CollapsedIcon = base.ImageList.Images[66] as Bitmap;
                HotStandbyGroupInfoTree.ExpandedIcon = base.ImageList.Images[66] as Bitmap;
            }
            _allowLabelEdit = allowLabelEdit;
            _doubleClickExpands = doubleClickExpands;
            _showHotStandbyGroup = showHotStandbyGroup;
            // Both maps are cleared before the rebuild. CreateFailoverGroupNode uses Add, which
            // throws on a duplicate key, so a second Load would fail without this.
            failoverGroupToTreeNode.Clear();
            objectIDToTreeNodes.Clear();
            // The comparer is set before the nodes are created, so groups, the hot-standby group
            // and servers come out in that order.
            Override.SortComparer = new FailoverTreeComparer();
            CreateFailoverTree();
            // Passing null selects the root node, which is the default selection after a load.
            SelectFailoverGroupNode(null);
        }

        /// <summary>
        /// Method to load the treestructure which is used in the failoverwindow
        /// </summary>
        private void CreateFailoverTree()
        {
            Nodes.Clear();

            //Create node for root
            rootnode = new UltraTreeNode(Guid.NewGuid().ToString(), Localization.MapFailoverToString(Localization.StringNodeType.Failover));
            Nodes.Add(rootnode);
            // The double-click toggle is applied only when doubleClickExpands is false, which
            // reads the opposite way to its name; the same test is used on group nodes.
            if (!_doubleClickExpands)
                rootnode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;

            //Retrives failoverdata
            StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups.Refresh(true);
            StaticApp.App.VmoClient.ManagementServer.FailoverServers.Refresh(true);

            //Creates groups
            foreach (FailoverServerGroup failoverGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
            {
                CreateFailoverGroupTree(rootnode, failoverGroup);
            }

            //creates failoverservers which arn't in any of the groups
            UltraTreeNode hotstandbygroupnode = null;
            foreach (FailoverServer failoverServer in StaticApp.App.VmoClient.ManagementServer.FailoverServers)
            {
                // Servers with no hot-standby recorder id are listed directly under the root.
                // Servers that have one go into the hot-standby group, or are left out of the tree
                // when that group is hidden.
                if (failoverServer.HotStandbyRecorderId == Guid.Empty)
                {
                    CreateFailoverNode(rootnode, failoverServer);
                }
                else if (_showHotStandbyGroup)
                {
                    // The hot-standby group node is created lazily, so it only appears when at
                    // least one hot-standby server exists.
                    if (hotstandbygroupnode == null)
                    {
                        hotstandbygroupnode = CreateHotStandbyGroupNode();
                        rootnode.Nodes.Add(hotstandbygroupnode);
                    }
                    CreateFailoverNode(hotstandbygroupnode, failoverServer);
                }
            }
            rootnode.Expanded = true;
        }

        /// <summary>
        /// Create failoverstructure under the given node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="failoverServerGroup"></param>
        private void CreateFailoverGroupTree(UltraTreeNode node, FailoverServerGroup failoverServerGroup)
        {
            UltraTreeNode groupnode = CreateFailoverGroupNode(failoverServerGroup);
            foreach (FailoverServer failoverServer in failoverServerGroup.FailoverServers)
            {
                CreateFailoverNode(groupnode, failoverServer);
            }
            node.Nodes.Add(groupnode); //Inserts a node in treeview.
        }

        /// <summary>
        /// Creates a failovernode and inserts it in the current structure (on the parentnode)
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="failoverServer"></param>
        private void CreateFailoverNode(UltraTreeNode parentNode, FailoverServer failoverServer)
        {
            UltraTreeNode failovertreenode = null;
            try
            {
                // Server nodes are keyed by the server id. Group and root nodes use fresh random
                // keys instead.
                failovertreenode = new UltraTreeNode(failoverServer.Id.ToString(), failoverServer.Name);

                //Use tag as a container for fields
                FailoverServerInfoTree failoverInfo = new FailoverServerInfoTree(failoverServer);
                failovertreenode.LeftImages.Add(failoverInfo.RenderIcon(null, this.ShowStatusOverlayIcons));
                failovertreenode.Tag = failoverInfo;

                if (_allowLabelEdit)
                    failovertreenode.Override.LabelEdit = DefaultableBoolean.True;
            }
            catch
            {
                if (failovertreenode != null)
                {
                    failovertreenode.Dispose();
                    failovertreenode = null;
                }
                throw;
            }

            parentNode.Nodes.Add(failovertreenode);
            // The indexer overwrites any earlier entry, so a server that is added again points at
            // its newest node.
            objectIDToTreeNodes[failoverServer.Id] = failovertreenode;
        }

        /// <summary>
        /// Creates a new failovergroupnode
        /// </summary>
        /// <param name="failoverServerGroup"></param>
        /// <returns></returns>
        private UltraTreeNode CreateFailoverGroupNode(FailoverServerGroup failoverServerGroup)
        {
            UltraTreeNode failovergroupnode = new UltraTreeNode(Guid.NewGuid().ToString(), failoverServerGroup.Name); 

            //creates relationship
            failoverGroupToTreeNode.Add(failoverServerGroup.Id, failovergroupnode);
            objectIDToTreeNodes.Add(failoverServerGroup.Id, failovergroupnode);

            //Creates icon
            FailoverGroupInfoTree failoverGroupInfo = new FailoverGroupInfoTree(failoverServerGroup);
            failovergroupnode.Tag = failoverGroupInfo;
            failovergroupnode.LeftImages.Add(failoverGroupInfo.RenderIcon(false));
            if (_allowLabelEdit)
                failovergroupnode.Override.LabelEdit = DefaultableBoolean.True;
            if (!_doubleClickExpands)
                failovergroupnode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
            return failovergroupnode;
        }
        private UltraTreeNode CreateHotStandbyGroupNode()
        {
            UltraTreeNode hotstandbygroupnode = new UltraTreeNode(Guid.NewGuid().ToString(), Properties.Forms.NodeHotStandbyServerGroup);

            // The hot-standby group uses a fixed id, so it can be looked up like any other group
            // through both maps.
            failoverGroupToTreeNode.Add(_hotStandbyGroupId, hotstandbygroupnode);
            objectIDToTreeNodes.Add(_hotStandbyGroupId, hotstandbygroupnode);

            //Creates icon
            HotStandbyGroupInfoTree hotstandbyGroupInfo = new HotStandbyGroupInfoTree(Properties.Forms.NodeHotStandbyServerGroup);
            hotstandbygroupnode.Tag = hotstandbyGroupInfo;
            hotstandbygroupnode.LeftImages.Add(hotstandbyGroupInfo.RenderIcon(false));
            // The hot-standby group cannot be renamed, whatever allowLabelEdit says.
            hotstandbygroupnode.Override.LabelEdit = DefaultableBoolean.False;
            if (!_doubleClickExpands)
            {
                hotstandbygroupnode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
            }
            return hotstandbygroupnode;
        }

        /// <summary>
        /// Updates list of failovers on a failovergroup
        /// </summary>
        /// <param name="failoverGroup"></param>
        public void UpdateFailoverServerInGroup(FailoverServerGroup failoverGroup)
        {
            if (failoverGroup == null)
                throw new ArgumentNullException("failoverGroup");

            UltraTreeNode failoverGroupNode;
            // Groups that are not in the tree are ignored without an error.
            if (failoverGroupToTreeNode.TryGetValue(failoverGroup.Id, out failoverGroupNode))
            {
                //Gets the rootnode (all not-failovergroupnodes are deleted, so it works to grab the rootnode in default index)
                UltraTreeNode root = rootnode;

                //Remove fails
                for (int i = failoverGroupNode.Nodes.Count - 1; i >= 0; i--)
                {
                    if (failoverGroupNode.Nodes[i].Tag is FailoverServerInfoTree)
                        failoverGroupNode.Nodes[i].Reposition(root.Nodes);
                }

                //Insert failovers
                foreach (FailoverServer failoverServer in failoverGroup.FailoverServers)
                {
                    UltraTreeNode failover;
                    // The old node for each server is detached from wherever it is before a fresh
                    // node is built under the group. The map then points at the new node.
                    if (objectIDToTreeNodes.TryGetValue(failoverServer.Id, out failover))
                        failover.Remove();
                    CreateFailoverNode(failoverGroupNode, failoverServer);
                }
                failoverGroupNode.Expanded = true;
            }
        }

        /// <summary>
        /// Inserts a new Failover Servergroup node in the treestructure
        /// </summary>
        /// <param name="failoverGroup"></param>
        /// <returns></returns>
        public UltraTreeNode InsertFailoverServerGroupInTree(FailoverServerGroup failoverGroup)
        {
            //Inserts root
            UltraTreeNode parentNode = Nodes[0];

            //Inserts failovergroupnode
            UltraTreeNode groupNode = CreateFailoverGroupNode(failoverGroup);
            parentNode.Nodes.Insert(0, groupNode);
            return groupNode;
        }

        /// <summary>
        /// Selects a failovergroup node, or the root node when no group is given
        /// </summary>
        /// <param name="failoverGroup"></param>
        public void SelectFailoverGroupNode(FailoverServerGroup failoverGroup)
        {
            UltraTreeNode failovergroupnode;
            if (failoverGroup == null)
                failovergroupnode = Nodes[0];
            else
                failovergroupnode = failoverGroupToTreeNode[failoverGroup.Id];
            // Deselecting first makes setting Selected to true a real change, even when the node
            // is already selected.
            if (failovergroupnode.Selected)
                failovergroupnode.Selected = false;
            failovergroupnode.Selected = true;
            if (ActiveNode != failovergroupnode)
                ActiveNode = failovergroupnode;
            failovergroupnode.BringIntoView();
        }

        /// <summary>
        /// Selects a failovergroup node
        /// </summary>
        /// <param name="failoverGroup"></param>
        public void SelectFailoverServerGroupNode(FailoverServerGroup failoverGroup)
        {
            UltraTreeNode failovergroupnode;
            if (failoverGroup == null)
                failovergroupnode = Nodes[0];
            else
                failovergroupnode = failoverGroupToTreeNode[failoverGroup.Id];
            if (failovergroupnode.Selected)
                failovergroupnode.Selected = false;
            failovergroupnode.Selected = true;
            if (ActiveNode != failovergroupnode)
                ActiveNode = failovergroupnode;
            failovergroupnode.BringIntoView();
        }

        /// <summary>
        /// Update a treenode with the name related to the InfoObject
        /// Used when a node has changed (name for instance)
        /// </summary>
        /// <param name="ID">Guid to the infoobject which is to be updated</param>
        public void UpdateNode(Guid ID)
        {
            UltraTreeNode node;
            if (objectIDToTreeNodes.TryGetValue(ID, out node))
            {
                //Update changed failoverinformation
                if (node.Tag is FailoverServerInfoTree)
                {
                    node.Text = (node.Tag as FailoverServerInfoTree).FailoverServer.Name;
                }
                if (node.Tag is FailoverGroupInfoTree)
                {
                    node.Text = (node.Tag as FailoverGroupInfoTree).FailoverGroup.Name;
                }
                if (node.Tag is HotStandbyGroupInfoTree)
                {
                    node.Text = (node.Tag as HotStandbyGroupInfoTree).Name;
                }
            }
        }

        /// <summary>
        /// Removes the node (which is a failovergroup).
        /// </summary>
        /// <param name="failoverGroup"></param>
        public void RemoveFailoverServerGroupNode(FailoverServerGroup failoverGroup)
        {
            if (failoverGroup == null)
                throw new ArgumentNullException("failoverGroup");

            // Throws if the group is not in the tree. Any server nodes still under the group are
            // removed with it, but their map entries stay.
            failoverGroupToTreeNode[failoverGroup.Id].Remove();
            failoverGroupToTreeNode.Remove(failoverGroup.Id);
            objectIDToTreeNodes.Remove(failoverGroup.Id);
        }

        /// <summary>
        /// Select a node in the tree by a given id
        /// </summary>
        /// <param name="ID"></param>
        public void SelectNodeByObjectID(Guid ID)
        {
            UltraTreeNode node;
            // An empty or unknown id falls back to selecting the root node.
            if (ID != Guid.Empty && objectIDToTreeNodes.ContainsKey(ID))
                node = objectIDToTreeNodes[ID];
            else
                node = Nodes[0];
            if (node.Selected)
                node.Selected = false;
            node.Selected = true;
            if (ActiveNode != node)
                ActiveNode = node;
            node.BringIntoView();
        }
        #endregion

        #region Events for Cameras and DeviceGroups and Failovers
        //Update icons
        protected override void OnAfterExpand(NodeEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnAfterExpand(e);

            //update group icon
            if (e.TreeNode.Tag is DeviceGroupInfoTree)
            {
                e.TreeNode.LeftImages[0] = ((DeviceGroupInfoTree)e.TreeNode.Tag).RenderIcon(true);
            }
        }

        protected override void OnAfterCollapse(NodeEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            base.OnAfterCollapse(e);

            //update group icon
            if (e.TreeNode.Tag is DeviceGroupInfoTree)
            {
                e.TreeNode.LeftImages[0] = ((DeviceGroupInfoTree)e.TreeNode.Tag).RenderIcon(false);
            }
        }

        protected override void OnAfterLabelEdit(NodeEventArgs e)
        {
            lock (validatelocker)
            {
                // The base after-edit handling runs only when the last validation succeeded. The
                // flag is then cleared so a later edit cannot reuse an old success.
                if (validateSucced)
                {
                    base.OnAfterLabelEdit(e);
                    validateSucced = false;
                }
            }

        }

        /// <summary>
        /// Validates an edited label: names must be unique per node type, not empty, at most 256 characters and changed.
        /// </summary>
        protected override void OnValidateLabelEdit(ValidateLabelEditEventArgs e)
        {
            base.OnValidateLabelEdit(e);
            lock (validatelocker)
            {
                // The text is trimmed before every check, so "  a  " is tested and stored as "a",
                // and a name of only spaces counts as empty.
                e.LabelEditText = e.LabelEditText.Trim();

                foreach (var node in objectIDToTreeNodes.Values)
                {
                    // A name clashes only with a node whose tag has exactly the same runtime type,
                    // so a group and a server may share a name. Only nodes recorded in
                    // objectIDToTreeNodes are compared, which leaves out the root node.
                    if (node.Text == e.LabelEditText && node.Key != e.Node.Key && e.Node.Tag.GetType() == node.Tag.GetType())
                    {
                        e.Cancel = true;
                        validateSucced = false;
                        string sMsg = string.Empty;
                        if (e.Node.Tag is FailoverGroupInfoTree)
                        {
                            sMsg = string.Format(CultureInfo.CurrentCulture, Forms.MsgBoxInvalidFailoverGroupNameEqual, node.Text);

                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, sMsg, this);
                        }
                        else if (e.Node.Tag is FailoverServerInfoTree)
                        {
                            sMsg = string.Format(CultureInfo.CurrentCulture, Forms.MsgBoxInvalidFailoverServerNameEqual, node.Text);

                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, sMsg, this);
                        }
                        return;
                    }
                }
                if (e.LabelEditText.Length == 0)
                {
                    validateSucced = false;
                    if (e.Node.Tag is FailoverGroupInfoTree)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidFailoverGroupNameToShort, this);
                    }
                    else if (e.Node.Tag is FailoverServerInfoTree)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidFailoverServerNameToShort, this);
                    }
                    e.Cancel = true;
                    return;
                }
                if (e.LabelEditText.Length > 256)
                {
                    validateSucced = false;
                    if (e.Node.Tag is FailoverGroupInfoTree)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidFailoverGroupNameToLong, this);
                    }
                    else if (e.Node.Tag is FailoverServerInfoTree)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidFailoverServerNameToLong, this);
                    }
                    e.Cancel = true;
                    return;
                }
                // Cancel, if nothing has changed
                if (e.LabelEditText == e.OriginalText)
                {
                    validateSucced = false;
                    e.Cancel = true;
                    return;
                }
                // This flag is the only way OnAfterLabelEdit lets the edit through to the base
                // handler. Every failing path above clears it before it returns.
                validateSucced = true;
            }
        }
        #endregion
        
        
        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // FailoverServersTree
            // 
            ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);

        }
        #endregion


        private class FailoverTreeComparer:IComparer
        {
            #region IComparer Members

            /// <summary>
            ///  Special compare:
            ///Groups sorted alphabeticaly in the same way as the servers
            ///Groups before servers at all times
            /// </summary>
            /// <param name="x">Object derived from UltraTreeNode</param>
            /// <param name="y">Object derived from UltraTreeNode</param>
            /// <returns></returns>
            public int Compare(object x, object y)
            {
                UltraTreeNode nodex = x as UltraTreeNode;
                UltraTreeNode nodey = y as UltraTreeNode;
                // Throws if either argument is not an UltraTreeNode, and the message wording does
                // not depend on which one.
                if (nodex == null || nodey == null)
                    throw new ArgumentException("Both parameter x and y is null.", "y");

                // not failovergroups are after the group element
                if (nodex.Tag is FailoverGroupInfoTree && !(nodey.Tag is FailoverGroupInfoTree))
                    return -1;

                // hotstandby group after the failovergroups, before the servers
                if (nodex.Tag is HotStandbyGroupInfoTree && !(nodey.Tag is HotStandbyGroupInfoTree))
                    return (nodey.Tag is FailoverGroupInfoTree) ? 1 : -1;

                // servers at the bottom
                if (nodex.Tag is FailoverServerInfoTree && !(nodey.Tag is FailoverServerInfoTree))
                    return 1;

                // Ties between nodes of the same kind fall back to a case-insensitive,
                // culture-invariant name compare, so "cam" and "Cam" sort as equal.
                return String.Compare(nodex.Text, nodey.Text, true, CultureInfo.InvariantCulture);
            }
            #endregion
        }
    }
}
