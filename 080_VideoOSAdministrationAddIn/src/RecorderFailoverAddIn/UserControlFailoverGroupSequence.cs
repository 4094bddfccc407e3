using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// The user control to specify the failover sequence for the given failover group
    /// </summary>
    public partial class UserControlFailoverGroupSequence : TabPluginUserControlFailover
    {

        /// <summary>
        /// The HelpTopic for this tab
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "FailoverRecorder_GroupSequence";
            }
        }

        /// <summary>
        /// Construct the sequence control
        /// </summary>
        public UserControlFailoverGroupSequence()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defines if the tab control we need is configured to be applicable to the given control
        /// In this case only (true) a FailoverServerGroup
        /// </summary>
        /// <param name="failoverRecorder"></param>
        /// <param name="failoverRecorderGroup"></param>
        /// <returns></returns>
        public override bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
        {
            if (failoverRecorder == null && failoverRecorderGroup != null)
            {
                FailoverServerGroup = failoverRecorderGroup;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tells the user control that the tab has been activated
        /// </summary>
        public override void Activate()
        {
            RefreshData();
        }

        /// <summary>
        /// Validates and saves to the status of the dirty flag is cleared after
        /// </summary>
        /// <returns>returns if the info was valid (always true)</returns>
        public override bool ValidateAndSave()
        {
            // The order of the nodes indicates the sequence
            NodeEnumerator nodeEnumerator = treeSequence.Nodes.GetEnumerator();
            using (nodeEnumerator)
            {
                while (nodeEnumerator.MoveNext())
                {
                    UltraTreeNode node = nodeEnumerator.Current;
                    FailoverServer failoverServer = node.DataKey as FailoverServer;
                    failoverServer.MoveFailoverServer(failoverServer.ParentFailoverServerGroup, node.Index);
                }
            }
            return true;
        }

        /// <summary>
        /// Refreshes the data
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                // Keying by Position sorts the servers into their stored order. Two servers with
                // the same Position make Add throw, and the catch below then leaves the tree
                // partly filled.
                SortedList<int, UltraTreeNode> nodeList = new SortedList<int, UltraTreeNode>();
                treeSequence.Nodes.Clear();
                treeSequence.Refresh();

                // Return if there is no failover group
                if (FailoverServerGroup == null)
                {
                    return;
                }

                foreach (FailoverServer o in FailoverServerGroup.FailoverServers)
                {
                    UltraTreeNode node = CreateFailoverNode(o);
                    nodeList.Add(o.Position, node);
                }

                foreach (UltraTreeNode node in nodeList.Values)
                {
                    treeSequence.Nodes.Add(node);
                }
            }
            catch (Exception)
            {

            }
        }

        public void InitImageList(ImageList imageList)
        {
            treeSequence.ImageList = imageList;
        }

        /// <summary>
        /// Create node for FailoverServer
        /// </summary>
        /// <param name="failoverServer"></param>
        /// <returns></returns>
        private static UltraTreeNode CreateFailoverNode(FailoverServer failoverServer)
        {
            FailoverServerInfoTree failoverServerInfoTree = new FailoverServerInfoTree(failoverServer);

            UltraTreeNode ultraTreeNode = null;
            try
            {
                // The node key is the server Id, so keys stay unique even when two servers share a
                // name.
                ultraTreeNode = new UltraTreeNode(failoverServer.Id.ToString(), failoverServer.Name);
                ultraTreeNode.LeftImages.Add(failoverServerInfoTree.RenderIcon(null, false));
                ultraTreeNode.Tag = failoverServerInfoTree;
                ultraTreeNode.DataKey = failoverServer;
            }
            catch
            {
                // If building the node fails part way, it is disposed before the exception is
                // passed on so that it does not leak.
                if (ultraTreeNode != null)
                {
                    ultraTreeNode.Dispose();
                    ultraTreeNode = null;
                }

                throw;
            }
            return ultraTreeNode;
        }

        private void OnMoveUp(object sender, EventArgs e)
        {
            // No Selected nodes - leave
            if (treeSequence.SelectedNodes.Count == 0)
            {
                return;
            }

            // Find the top-level node of the selection
            UltraTreeNode node;
            if (treeSequence.SelectedNodes[0].Parent != null)
            {
                node = treeSequence.SelectedNodes[0].Parent;
            }
            else
            {
                node = treeSequence.SelectedNodes[0];
            }

            // The first node cannot move up; focus is still returned to the tree.
            if (node.Index > 0)
            {
                node.Reposition(treeSequence.Nodes, node.Index - 1);
                // Reselecting keeps the moved node highlighted, so repeated clicks keep moving the
                // same server.
                node.Selected = true;
                SetDirty();
            }
            node.Control.Focus();
        }

        private void OnMoveDown(object sender, EventArgs e)
        {
            // No Selected nodes - leave
            if (treeSequence.SelectedNodes.Count == 0)
            {
                return;
            }

            // Find the top-level node of the selection
            UltraTreeNode node;
            if (treeSequence.SelectedNodes[0].Parent != null)
            {
                node = treeSequence.SelectedNodes[0].Parent;
            }
            else
            {
                node = treeSequence.SelectedNodes[0];
            }


            // Move to next position
            if (node.Index < treeSequence.Nodes.Count - 1)
            {
                node.Reposition(treeSequence.Nodes, node.Index + 1);
                node.Selected = true;
                SetDirty();
            }
            node.Control.Focus();
        }

    }
}
