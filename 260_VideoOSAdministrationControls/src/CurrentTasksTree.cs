/*
 * Builds a read-only tree with a management server node followed by a root node that holds one
 * child node per recorder in a ConfigurationManager. Load sets the shared static folder and
 * built-in icons on DeviceGroupInfoTree, empties the tree and then adds the server node and the
 * recorders under a single BeginUpdate/EndUpdate pair. Node construction is left to ServerTree's
 * builder methods, and this class only orders and parents the results. UpdateIconsOnNodeAndBelow
 * can be called later to re-render icons for a subtree whose tagged info objects have changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win.UltraWinTree;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    public class CurrentTasksTree : TreeBase
    {
        /// <summary>
        /// Stays null in this class, because InitializeComponent never assigns it, so Dispose skips
        /// it.
        /// </summary>
        private IContainer components;

        public CurrentTasksTree()
        {
            InitializeComponent();
        }

        public void Load(ConfigurationManager configurationManager)
        {
            if (configurationManager == null)
                throw new ArgumentNullException("configurationManager");

            DeviceGroupInfoTree.CollapsedIcon = GetImageListBitmap(IconDefinition.FolderClosed);
            DeviceGroupInfoTree.ExpandedIcon = GetImageListBitmap(IconDefinition.FolderOpen);
            DeviceGroupInfoTree.BuiltInOverlay = GetImageListBitmap(IconDefinition.BuiltIn);
            DeviceGroupInfoTree.BuiltInOverlayExpanded = GetImageListBitmap(IconDefinition.BuiltIn);

            // Update repaints the emptied tree before BeginUpdate suspends painting, so stale
            // nodes do not stay visible while the new ones are built.
            Nodes.Clear();
            Update();
            BeginUpdate();
            // Expansion indicators are hidden for every node, and the root is expanded in code
            // further down.
            Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;

            try
            {
                // With no management server, this shows a warning and adds no server node, but the
                // recorders are still loaded below it.
                CreateManagementServerNode();
                var rootNode = CreateTopRecordersRootNode();
                Nodes.Add(rootNode);
                foreach (Recorder recorder in configurationManager.Recorders.Values)
                    CreateRecorderNode(rootNode, recorder);

                rootNode.Expanded = true;
            }
            catch (VmoException vmoEx)
            {
                // A VmoException stops the build partway and keeps the nodes added so far; the
                // exception is swallowed, so EndUpdate below still runs.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoEx, this);
            }

            EndUpdate();
        }

        /// <summary>
        /// Gives the node a fresh GUID key, so its key cannot clash with any other node's key, and
        /// tags it with IntNodeSort(0) rather than an info object.
        /// </summary>
        private static UltraTreeNode CreateTopRecordersRootNode()
        {
            UltraTreeNode tn = null;
            try
            {
                tn = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeRecorders);
                var info = new RecordersInfoTree();
                tn.LeftImages.Add(info.RenderIcon(null));
                tn.Tag = new IntNodeSort(0);
                return tn;
            }
            catch (Exception)
            {
                tn.Dispose();
                throw;
            }
        }

        private void CreateManagementServerNode()
        {
            var managementServer = App.VmoClient.ManagementServer;
            if (managementServer == null)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxMustRefresh, this);
                return;
            }
            ManagementServerInfoTree.ServerIcon = GetImageListBitmap(IconDefinition.Computer);
            var nodeText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Forms.ManagementServer, managementServer.Name);
            var tag = new ManagementServerInfoTree(managementServer.Id, nodeText);
            Nodes.Add(ServerTree.BuildManagementServerNode(tag));
        }

        /// <summary>
        /// Builds up a server node in the Server Node tree
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="recorder"></param>
        private void CreateRecorderNode(UltraTreeNode parentNode, Recorder recorder)
        {
            // The recorder node is always added; the checks after it only decide whether to warn,
            // and they never remove the node.
            var recorderTreeNode = ServerTree.BuildRecorderServerNode(new RecorderInfoTree(recorder));
            recorderTreeNode.Override.Sort = SortType.Ascending;
            parentNode.Nodes.Add(recorderTreeNode);
            if (App.VmoClient.ManagementServer == null)
                return;
            // Warns when the management server has no recording server under this recorder's ID,
            // which means the client-side configuration and the server are out of step.
            if (App.VmoClient.ManagementServer.RecordingServers[recorder.ID] == null)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxMustRefresh, this);
                return;
            }
        }

        // Temporary fix for updating icons for devices. 
        public void UpdateIconsOnNodeAndBelow(UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            // Only nodes tagged with an IconInfo are touched, and a null rendered image keeps the
            // current first left image.
            if (node.Tag is IconInfo)
            {
                var image = (node.Tag as IconInfo).RenderIcon(null);
                if (image != null)
                    node.LeftImages[0] = image;
            }

            // Recursion walks the whole subtree depth-first, so a call on the root refreshes every
            // node.
            foreach (UltraTreeNode n in node.Nodes)
                UpdateIconsOnNodeAndBelow(n);
        }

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
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // CurrentTasksTree
            // 
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
    }
}
