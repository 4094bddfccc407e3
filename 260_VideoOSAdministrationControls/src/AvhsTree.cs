using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    #region ---------- Site\Hierarchy Tree ---------------------------

    /// <summary>
    /// Implements a custom tree control for the Site\Hierarchy view.
    /// </summary>
    public class AvhsTree : TreeBase
    {
        #region Helpers

        private const string TunnelServerKeyPrefix = "Server";
        private const string HostedHardwareKeyPrefix = "Hardware";

        #endregion

        #region Private fields

        private bool _labelEdit;
        private ManagementServer _managementServer;
        private IContainer components;

        /// <summary>
        /// Maps the keys from GetTunnelServerKey and GetHostedHardwareKey to their tree nodes.
        /// Hashtable.Add throws ArgumentException on a duplicate key, so each id may be in the map
        /// only once at a time.
        /// </summary>
        private readonly Hashtable _avhsToTreeNode = new Hashtable();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTree"/> class.
        /// </summary>
        public AvhsTree()
        {
        }

        #endregion

        #region Load

        /// <summary>
        /// Loads the tree with the root node and the hosting server nodes.
        /// </summary>
        /// <param name="managementServer">The management server the hosting servers are read from.</param>
        /// <param name="labelEdit">Whether the node labels can be edited.</param>
        public void Load(ManagementServer managementServer, bool labelEdit)
        {
            _managementServer = managementServer;
            _labelEdit = labelEdit;
            // The map is cleared together with the tree nodes, so lookups never return a node from
            // a previous load.
            _avhsToTreeNode.Clear();
            BeginUpdate();
            // CheckOnExpand shows an expansion indicator on nodes without children until they are
            // expanded. That lets unloaded servers be expanded and trigger the lazy load in
            // OnBeforeExpand.
            Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            Nodes.Clear();

            AvhsTreeRootNode rootNode = null;
            try
            {
                // The root key is a fresh GUID, so it cannot collide with any "Server_" or
                // "Hardware_" key.
                rootNode = new AvhsTreeRootNode(Guid.NewGuid().ToString(), Properties.Forms.TopNodeInAvhs);
                rootNode.Override.NodeAppearance.Image = ImageList.Images[122];
                // A non-null Tag that is not an info object. The Query and Search methods skip or
                // cast Tags by type, and the root is never among the nodes they read.
                rootNode.Tag = string.Empty;
                rootNode.Expanded = true;
            }
            catch
            {
                // A node that failed during setup is disposed and the error rethrown, so a partly
                // built node is never added to the tree.
                rootNode?.Dispose();
                rootNode = null;
                throw;
            }

            // The root must be Nodes[0]. Every lookup in this class reads the root from that
            // index.
            Nodes.Add(rootNode);
            CreateTunnelServerNodes();
            EndUpdate();
            Update();
            // Selecting the root also runs OnBeforeSelect, which loads children only for server
            // nodes, so no cameras are read here.
            SelectNode(rootNode);
        }

        #endregion

        #region Event handlers

        #region AxisTunnelServer

        #region SelectTunnelServerNode

        /// <summary>
        /// Select the hosting server node with the id specified.
        /// </summary>
        /// <param name="tunnelServerId">The tunnel server id that is to be selected.</param>
        public void SelectTunnelServerNode(int tunnelServerId)
        {
            // When the id is unknown, the root is selected instead, so some node is always
            // selected.
            AvhsTreeNodeBase avhsTreeNodeBase = (AvhsTreeRootNode)Nodes[0];
            if (_avhsToTreeNode.ContainsKey(GetTunnelServerKey(tunnelServerId)))
            {
                avhsTreeNodeBase = (AvhsTunnelServerNode)_avhsToTreeNode[GetTunnelServerKey(tunnelServerId)];
            }

            SelectNode(avhsTreeNodeBase);
        }

        #endregion

        #region AddTunnelServerNode

        /// <summary>
        /// Adds a node to the tree.
        /// </summary>
        /// <param name="axisTunnelServer">The hosting server.</param>
        /// <exception cref="ArgumentNullException">Throws when the parameter <paramref name="axisTunnelServer"/> is null.</exception>
        public void AddTunnelServerNode(AxisTunnelServer axisTunnelServer)
        {
            if (axisTunnelServer == null)
            {
                throw new ArgumentNullException(nameof(axisTunnelServer));
            }

            // The server node is attached before its map entry is added. Both happen only after
            // construction succeeded.
            var admTreeRootNode = (AvhsTreeRootNode)Nodes[0];
            if (admTreeRootNode == null)
            {
                throw new InvalidOperationException("No root node exists in the tree");
            }

            AvhsTunnelServerNode avhsTunnelServerNode = null;
            try
            {
                avhsTunnelServerNode = new AvhsTunnelServerNode(GetTunnelServerKey(axisTunnelServer.Id), (axisTunnelServer).Name)
                {
                    Tag = new AvhsTunnelServerInfoTree(axisTunnelServer, GetImageListBitmap(123))
                };
                avhsTunnelServerNode.RenderIcon();

                if (_labelEdit)
                {
                    avhsTunnelServerNode.Override.LabelEdit = DefaultableBoolean.True;
                }
            }
            catch
            {
                avhsTunnelServerNode?.Dispose();
                avhsTunnelServerNode = null;
                throw;
            }

            admTreeRootNode.Nodes.Add(avhsTunnelServerNode);
            _avhsToTreeNode.Add(avhsTunnelServerNode.Key, avhsTunnelServerNode);
        }

        #endregion

        #region AddHostedHardwareNode

        /// <summary>
        /// Adds a node to the tree when a <see cref="AxisOneClickCamera"/> is created and attached to
        /// a hosting server when a hosting server exist and have been disclosed with "expand all".
        /// </summary>
        /// <param name="axisOneClickCamera">The device that was associated with a hosting server.</param>
        /// <exception cref="ArgumentNullException">Throws when the parameter <paramref name="axisOneClickCamera"/> is null.</exception>
        /// <returns><c>true</c> if the add succeeded, otherwise <c>false</c>.</returns>
        public bool AddHostedHardwareNode(AxisOneClickCamera axisOneClickCamera)
        {
            if (axisOneClickCamera == null)
            {
                throw new ArgumentNullException(nameof(axisOneClickCamera));
            }

            // Reads AxisTunnelServer.Id on the camera, so a camera without a hosting server cannot
            // be added through this overload.
            var key = GetTunnelServerKey(axisOneClickCamera.AxisTunnelServer.Id);
            // Returns false when the server is not in the tree. Cameras of a server that is
            // present but not yet loaded are added here as well.
            if (!_avhsToTreeNode.ContainsKey(key))
            {
                return false;
            }

            var avhsTunnelServerNode = (AvhsTunnelServerNode)_avhsToTreeNode[key];
            AddHostedHardwareNode(avhsTunnelServerNode, axisOneClickCamera);
            return true;
        }

        #endregion

        #region RemoveTunnelServerNode

        /// <summary>
        /// Removes a node in the tree.
        /// </summary>
        /// <param name="id">The id of the hosting server node that is to be removed.</param>
        /// <returns><c>true</c> if the node could be removed, otherwise <c>false</c>.</returns>
        public bool RemoveTunnelServerNode(int id)
        {
            // Removes the node from the tree, and its map entry together with those of its children.
            if (_avhsToTreeNode.ContainsKey(GetTunnelServerKey(id)))
            {
                var tunnelServerNode = (AvhsTunnelServerNode)_avhsToTreeNode[GetTunnelServerKey(id)];
                foreach (UltraTreeNode childNode in tunnelServerNode.Nodes)
                {
                    _avhsToTreeNode.Remove(childNode.Key);
                }

                tunnelServerNode.Remove();
                _avhsToTreeNode.Remove(GetTunnelServerKey(id));
                return true;
            }

            return false;
        }

        #endregion

        #endregion

        #region HostedHardware

        #region SelectHostedHardwareNode

        /// <summary>
        /// Selects the hosted hardware node with the id specified.
        /// </summary>
        /// <param name="id">The id of the hosted hardware node that is to be selected.</param>
        public void SelectHostedHardwareNode(int id)
        {
            // Unknown ids fall back to the root, as in SelectTunnelServerNode.
            AvhsTreeNodeBase avhsTreeNodeBase = (AvhsTreeRootNode)Nodes[0];
            if (_avhsToTreeNode.ContainsKey(GetHostedHardwareKey(id)))
            {
                avhsTreeNodeBase = (AvhsHardwareNode)_avhsToTreeNode[GetHostedHardwareKey(id)];
            }

            SelectNode(avhsTreeNodeBase);
        }

        #endregion

        #region RemoveHostedHardwareNode

        /// <summary>
        /// Removes a node in the tree.
        /// </summary>
        /// <param name="id">The id of the hosted hardware node that is to be removed.</param>
        /// <returns><c>true</c> if the node could be removed, otherwise <c>false</c>.</returns>
        public bool RemoveHostedHardwareNode(int id)
        {
            if (_avhsToTreeNode.ContainsKey(GetHostedHardwareKey(id)))
            {
                ((AvhsHardwareNode)_avhsToTreeNode[GetHostedHardwareKey(id)]).Remove();
                _avhsToTreeNode.Remove(GetHostedHardwareKey(id));
                return true;
            }

            return false;
        }

        #endregion

        #endregion

        #endregion

        #region TUNNELSERVER

        #region CreateTunnelServerNodes

        /// <summary>
        /// Create a tunnel server node in the tree.
        /// </summary>
        private void CreateTunnelServerNodes()
        {
            // Add tunnel servers
            foreach (AxisTunnelServer axisTunnelServer in _managementServer.AxisTunnelServers)
            {
                // Null entries in the server collection are skipped rather than passed to
                // AddTunnelServerNode, which would throw.
                if (axisTunnelServer == null)
                {
                    continue;
                }

                AddTunnelServerNode(axisTunnelServer);
            }
        }

        #endregion

        #endregion

        #region HOSTEDHARDWARE

        #region CreateHostedHardwareNodes

        /// <summary>
        /// Create a hosted hardware node in the tree.
        /// </summary>
        /// <param name="tunnelServerNode">The hosting server that the hardware is hosted in.</param>
        private void CreateHostedHardwareNodes(AvhsTunnelServerNode tunnelServerNode)
        {
            // Reads the cameras from the server object in the node's Tag. Null entries and cameras
            // already in the tree are skipped.
            foreach (AxisOneClickCamera axisOneClickCamera in tunnelServerNode.Info.HostingServer.AxisOneClickCameras)
            {
                if (axisOneClickCamera == null || _avhsToTreeNode.ContainsKey(GetHostedHardwareKey(axisOneClickCamera.Id)))
                {
                    continue;
                }

                AddHostedHardwareNode(tunnelServerNode, axisOneClickCamera);
            }
        }

        #endregion

        #region AddHostedHardwareNode

        /// <summary>
        /// Add a hosted hardware node to the tree.
        /// </summary>
        /// <param name="tunnelServerNode">The hosting server this hosted hardware is hosted in.</param>
        /// <param name="axisOneClickCamera">The hosted hardware.</param>
        /// <exception cref="ArgumentNullException">Throws when the parameter <paramref name="tunnelServerNode"/> or <paramref name="axisOneClickCamera"/> is null.</exception>
        private void AddHostedHardwareNode(AvhsTunnelServerNode tunnelServerNode, AxisOneClickCamera axisOneClickCamera)
        {
            if (tunnelServerNode == null)
            {
                throw new ArgumentNullException(nameof(tunnelServerNode));
            }

            if (axisOneClickCamera == null)
            {
                throw new ArgumentNullException(nameof(axisOneClickCamera));
            }

            // Add hardware
            AvhsHardwareNode avhsHardwareNode = null;
            try
            {
                avhsHardwareNode = new AvhsHardwareNode(GetHostedHardwareKey(axisOneClickCamera.Id), (axisOneClickCamera).Name)
                {
                    Tag = new AvhsHardwareInfoTree(tunnelServerNode.Info.HostingServer, axisOneClickCamera, GetImageListBitmap(124), GetImageListBitmap(125), GetImageListBitmap(126), GetImageListBitmap(127)),
                    Override = { ShowExpansionIndicator = ShowExpansionIndicator.Never }
                };
                avhsHardwareNode.RenderIcon();

                if (_labelEdit)
                {
                    avhsHardwareNode.Override.LabelEdit = DefaultableBoolean.True;
                }
            }
            catch
            {
                avhsHardwareNode?.Dispose();
                avhsHardwareNode = null;
                throw;
            }

            tunnelServerNode.Nodes.Add(avhsHardwareNode);
            _avhsToTreeNode.Add(avhsHardwareNode.Key, avhsHardwareNode);
        }

        #endregion

        #endregion

        #region UpdateTunnelServerNode

        /// <summary>
        /// Update the tunnel server node that the user change.
        /// </summary>
        /// <param name="tunnelServerId">Id of the tunnel server node that will be updated.</param>
        public void UpdateTunnelServerNode(int tunnelServerId)
        {
            if (_avhsToTreeNode.ContainsKey(GetTunnelServerKey(tunnelServerId)))
            {
                var tunnelServerNode = (_avhsToTreeNode[GetTunnelServerKey(tunnelServerId)] as AvhsTunnelServerNode);

                // The text is taken again from the server object, so changes made to it elsewhere
                // show up after this call.
                tunnelServerNode.Text = tunnelServerNode.Info.HostingServer.Name;
                tunnelServerNode.RenderIcon();
            }
        }

        #endregion

        #region UpdateHostedHardwareNode

        public void UpdateHostedHardwareNode(int hostedHardwareId)
        {
            if (_avhsToTreeNode.ContainsKey(GetHostedHardwareKey(hostedHardwareId)))
            {
                var avhsHardwareNode = _avhsToTreeNode[GetHostedHardwareKey(hostedHardwareId)] as AvhsHardwareNode;
                avhsHardwareNode.Text = avhsHardwareNode.Info.HostedHardware.Name;
                avhsHardwareNode.RenderIcon();
            }
        }

        #endregion

        #region UpdateHostedHardwareIcon

        public void UpdateHostedHardwareIcon(int hostedHardwareId, AvhsHardwareStatus status)
        {
            if (_avhsToTreeNode.ContainsKey(GetHostedHardwareKey(hostedHardwareId)))
            {
                var avhsHardwareNode = _avhsToTreeNode[GetHostedHardwareKey(hostedHardwareId)] as AvhsHardwareNode;
                // The status is stored on the info object before rendering, so later RenderIcon
                // calls keep showing it.
                avhsHardwareNode.Info.Status = status;
                avhsHardwareNode.RenderIcon();
            }
        }

        #endregion

        #region GetNumberOfHostedHardware

        /// <summary>
        /// Get number of <see cref="AxisOneClickCamera"/> associated with a hosting server, that does exist in the tree.
        /// This information is not reflected in the tree unless the node has been
        /// disclosed as "expand all".
        /// </summary>
        /// <param name="tunnelServerId">Tunnel server id.</param>
        /// <returns>Number of hosted hardware hosted in a tunnel server.</returns>
        public int GetNumberOfHostedHardware(int tunnelServerId)
        {
            // Counts only hardware nodes already loaded into the tree. It returns 0 for an unknown
            // server and for a server that was never selected or expanded.
            if (_avhsToTreeNode.ContainsKey(GetTunnelServerKey(tunnelServerId)))
            {
                return ((AvhsTunnelServerNode)_avhsToTreeNode[GetTunnelServerKey(tunnelServerId)]).Nodes.Count;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region QueryTunnelServerInfoTreeItems

        /// <summary>
        /// Query the all currently registered hosting server nodes.
        /// </summary>
        /// <returns>Currently registered hosting servers.</returns>
        public ReadOnlyCollection<AvhsTunnelServerInfoTree> QueryServerInfoTreeItems()
        {
            // Reads tree nodes, so a call from another thread is marshalled to the UI thread with
            // Invoke and blocks until it completes. Take(1) limits the read to the root's
            // children, and an empty tree gives an empty collection.
            return InvokeRequired
                ? (ReadOnlyCollection<AvhsTunnelServerInfoTree>)Invoke(new Func<ReadOnlyCollection<AvhsTunnelServerInfoTree>>(QueryServerInfoTreeItems))
                : Nodes.OfType<UltraTreeNode>()
                    .Take(1)
                    .SelectMany(root => root.Nodes.OfType<UltraTreeNode>())
                    .Select(node => node.Tag)
                    .OfType<AvhsTunnelServerInfoTree>()
                    .ToList()
                    .AsReadOnly();
        }

        #endregion

        #region QueryHardwareInfoTreeItemsForServer

        /// <summary>
        /// Query all currently registered hosted hardware nodes associated with a hosting server.
        /// </summary>
        /// <param name="tunnelServerId">The id of the hosting server.</param>
        /// <returns>Currently registered hosted hardware</returns>
        public ReadOnlyCollection<AvhsHardwareInfoTree> QueryHardwareInfoTreeItemsForServer(int tunnelServerId)
        {
            // Note, only those that are expanded
            return InvokeRequired
                ? (ReadOnlyCollection<AvhsHardwareInfoTree>)Invoke(new Func<int, ReadOnlyCollection<AvhsHardwareInfoTree>>(QueryHardwareInfoTreeItemsForServer), tunnelServerId)
                : _avhsToTreeNode.ContainsKey(GetTunnelServerKey(tunnelServerId))
                    ? (_avhsToTreeNode[GetTunnelServerKey(tunnelServerId)] as AvhsTunnelServerNode).Nodes
                        .Cast<UltraTreeNode>()
                        .Select(n => n.Tag as AvhsHardwareInfoTree)
                        .Where(a => a != null)
                        .ToList()
                        .AsReadOnly()
                    : new List<AvhsHardwareInfoTree>().AsReadOnly();
        }

        #endregion

        #region SearchTunnelServer

        /// <summary>
        /// Search a hosting server based on the provided search criteria.
        /// </summary>
        /// <param name="tunnelServerId">The id of the hosting server.</param>
        /// <param name="sc">The search criteria.</param>
        /// <returns>A description of the found hosting server matching the criteria.</returns>
        public AvhsTunnelServerInfoTree SearchTunnelServer(int tunnelServerId, AvhsSearchCriterions sc)
        {
            // Walks only the direct children of the root node, in display order, so Next, First
            // and Last refer to the hosting server nodes as the tree shows them.
            var ie = ((AvhsTreeRootNode)Nodes[0]).Nodes.GetEnumerator();
            var found = false;
            AvhsTunnelServerInfoTree previousInfoTree = null, previousPreviousInfoTree = null;
            AvhsTunnelServerInfoTree nextInfoTree = null;

            AvhsTunnelServerInfoTree firstInfoTree = null;
            AvhsTunnelServerInfoTree lastInfoTree = null;

            while (ie.MoveNext())
            {
                if (ie.Current == null)
                {
                    continue;
                }

                // Runs on the matching iteration, before previousInfoTree is overwritten, so it
                // captures the node preceding the match.
                if (previousPreviousInfoTree == null && string.Equals(ie.Current.Key, GetTunnelServerKey(tunnelServerId), StringComparison.OrdinalIgnoreCase))
                {
                    previousPreviousInfoTree = previousInfoTree;
                }

                previousInfoTree = (AvhsTunnelServerInfoTree)ie.Current.Tag;

                if (firstInfoTree == null)
                {
                    firstInfoTree = previousInfoTree;
                }

                lastInfoTree = previousInfoTree;

                if (found && nextInfoTree == null)
                {
                    nextInfoTree = previousInfoTree;
                }

                // found stays true for exactly one iteration, the one after the node whose key
                // matches, which is where nextInfoTree gets captured.
                // Keys are compared ignoring case, though both sides come from GetTunnelServerKey.
                found = string.Equals(ie.Current.Key, GetTunnelServerKey(tunnelServerId), StringComparison.OrdinalIgnoreCase);
            }

            // The criteria are tried in a fixed order: Next, Previous, First, Last. With combined
            // flags the first non-null candidate wins. For example, with servers A, B, C, asking
            // for C with Next | First gives A, because C has no successor.
            if (nextInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Next))
            {
                return nextInfoTree;
            }

            if (previousPreviousInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Previous))
            {
                return previousPreviousInfoTree;
            }

            if (firstInfoTree != null && sc.HasFlag(AvhsSearchCriterions.First))
            {
                return firstInfoTree;
            }

            if (lastInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Last))
            {
                return lastInfoTree;
            }

            // Also reached when the id is not in the tree or the root has no children; only First
            // and Last can succeed without a match.
            return null;
        }

        #endregion

        #region SearchHostedHardware

        /// <summary>
        /// Search a hosted hardware based on the provided search criteria.
        /// </summary>
        /// <param name="tunnelServerId">The id of the hosting server the hosted hardware is hosted in.</param>
        /// <param name="hostedHardwareId">The id of the hosted hardware that is to be found.</param>
        /// <param name="sc">The search criteria.</param>
        /// <returns>A description of the found hardware matching the criteria.</returns>
        public AvhsHardwareInfoTree SearchHostedHardware(int tunnelServerId, int hostedHardwareId, AvhsSearchCriterions sc)
        {
            if (!_avhsToTreeNode.ContainsKey(GetTunnelServerKey(tunnelServerId)))
            {
                return null;
            }

            // Enumerates only hardware nodes already loaded under this server, so a server that
            // was never selected or expanded yields nothing but the fallback null.
            var ie = (_avhsToTreeNode[GetTunnelServerKey(tunnelServerId)] as AvhsTunnelServerNode).Nodes
                .GetEnumerator();

            var found = false;
            AvhsHardwareInfoTree previousInfoTree = null, previousPreviousInfoTree = null;
            AvhsHardwareInfoTree nextInfoTree = null;

            AvhsHardwareInfoTree firstInfoTree = null;
            AvhsHardwareInfoTree lastInfoTree = null;

            while (ie.MoveNext())
            {
                if (ie.Current == null)
                {
                    continue;
                }

                if (previousPreviousInfoTree == null && string.Equals(ie.Current.Key, GetHostedHardwareKey(hostedHardwareId), StringComparison.OrdinalIgnoreCase))
                {
                    previousPreviousInfoTree = previousInfoTree;
                }

                previousInfoTree = (AvhsHardwareInfoTree)ie.Current.Tag;

                if (firstInfoTree == null)
                {
                    firstInfoTree = previousInfoTree;
                }

                lastInfoTree = previousInfoTree;

                if (found && nextInfoTree == null)
                {
                    nextInfoTree = previousInfoTree;
                }

                // Same one-step-late capture as in SearchTunnelServer; the hardware key prefix
                // keeps this from matching a server node with the same id.
                found = string.Equals(ie.Current.Key, GetHostedHardwareKey(hostedHardwareId), StringComparison.OrdinalIgnoreCase);
            }

            // Same priority order as SearchTunnelServer: Next, Previous, First, Last.
            if (nextInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Next))
            {
                return nextInfoTree;
            }

            if (previousPreviousInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Previous))
            {
                return previousPreviousInfoTree;
            }

            if (firstInfoTree != null && sc.HasFlag(AvhsSearchCriterions.First))
            {
                return firstInfoTree;
            }

            if (lastInfoTree != null && sc.HasFlag(AvhsSearchCriterions.Last))
            {
                return lastInfoTree;
            }

            return null;
        }

        #endregion

        #region OnBeforeSelect

        /// <summary>
        /// Raises the <see cref="VideoOS.Administration.Controls.TreeBase.BeforeSelect"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTree.BeforeSelectEventArgs"/> instance containing the event data.</param>
        protected override void OnBeforeSelect(BeforeSelectEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    throw new ArgumentNullException(nameof(e));
                }

                // Children are loaded before base.OnBeforeSelect, so handlers of the select event
                // already see the hosted hardware nodes. Base is not called when nothing is being
                // selected.
                if (e.NewSelections.Count > 0)
                {
                    var avhsTunnelServerNode = e.NewSelections[0] as AvhsTunnelServerNode;
                    if (avhsTunnelServerNode != null)
                    {
                        CheckForLoadOfHostedHardwareNodes(avhsTunnelServerNode, Properties.Forms.TreeNodeLoading);
                    }

                    base.OnBeforeSelect(e);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                if (e != null)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #region OnBeforeExpand

        /// <summary>
        /// Raises the <see cref="VideoOS.Administration.Controls.TreeBase.BeforeExpand"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinTree.CancelableNodeEventArgs"/> instance containing the event data.</param>
        protected override void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    throw new ArgumentNullException(nameof(e));
                }

                // Only hosting server nodes load children lazily. The root and hardware nodes go
                // straight to the base handler.
                var avhsTunnelServerNode = e.TreeNode as AvhsTunnelServerNode;
                if (avhsTunnelServerNode != null)
                {
                    CheckForLoadOfHostedHardwareNodes(avhsTunnelServerNode, Properties.Forms.TreeNodeExpanding);
                }

                base.OnBeforeExpand(e);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                if (e != null)
                {
                    e.Cancel = true;
                }
            }
        }

        #region CheckForLoadOfHostedHardwareNodes

        /// <summary>
        /// Checks for load of hosted hardware nodes associated with a specific hosting server.
        /// </summary>
        /// <param name="node">The hosting server node.</param>
        /// <param name="tempStr">String format that contains the temporary text that is to be displayed in the tree, until the hosted hardware nodes are loaded.</param>
        private void CheckForLoadOfHostedHardwareNodes(AvhsTunnelServerNode node, string tempStr)
        {
            var avhsTunnelServerInfoTree = node.Tag as AvhsTunnelServerInfoTree;

            // ChildrenLoaded is set only after the load and the event both succeed. A failing load
            // therefore leaves it false, and the next select or expand tries again.
            if (avhsTunnelServerInfoTree != null && !avhsTunnelServerInfoTree.ChildrenLoaded)
            {
                var oldText = node.Text;
                try
                {
                    // Update the tree to show that the node has focus and is loading the children nodes.
                    node.Text = string.Format(CultureInfo.CurrentCulture, tempStr, node.Text);

                    // Load children nodes
                    CreateHostedHardwareNodes(node);

                    // Alert the UI that children has been loaded
                    ServerChildrenLoaded?.Invoke(this, new AvhsServerEventArgs(avhsTunnelServerInfoTree));

                    avhsTunnelServerInfoTree.ChildrenLoaded = true;
                }
                catch (VmoException vmoException)
                {
                    // The error is shown here and still rethrown. OnBeforeSelect and
                    // OnBeforeExpand catch it and cancel the selection or expansion.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoException, this);
                    throw;
                }
                finally
                {
                    // Restore the original text of the hosting server node.
                    node.Text = oldText;
                }
            }
        }

        #endregion

        #endregion

        #region Helpers

        #region GetTunnelServerKey

        /// <summary>
        /// Server and hardware keys share the one map, so distinct prefixes keep equal ids apart.
        /// For example, id 5 gives "Server_5" here and "Hardware_5" below. The invariant culture
        /// keeps the digits independent of the user's locale.
        /// </summary>
        private static string GetTunnelServerKey(int id)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", TunnelServerKeyPrefix, id);
        }

        #endregion

        #region GetHostedHardwareKey

        /// <summary>
        /// Must keep a prefix different from GetTunnelServerKey, or hardware and server entries
        /// with equal ids would collide in the map.
        /// </summary>
        private static string GetHostedHardwareKey(int id)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", HostedHardwareKeyPrefix, id);
        }

        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// If async loading of child nodes is used (for example for hosting server hosted hardware nodes,
        /// this event will be raised when the children items are loaded.
        /// </summary>
        public event EventHandler<AvhsServerEventArgs> ServerChildrenLoaded;

        #endregion
    }

    #region AvhsTreeNodeBase

    /// <summary>
    /// This class holds the base functionality for all derived nodes
    /// </summary>
    [Serializable]
    public abstract class AvhsTreeNodeBase : UltraTreeNode
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTreeNodeBase"/> class.
        /// </summary>
        /// <param name="key">The key for the new node.</param>
        /// <param name="text">The text.</param>
        protected AvhsTreeNodeBase(string key, string text) : base(key, text)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTreeNodeBase"/> class.
        /// </summary>
        /// <param name="info">The object that holds all the data needed to serialize or deserialize this instance.</param>
        /// <param name="context">The place that this serialized object stream has been persisted.</param>
        protected AvhsTreeNodeBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }

        #endregion

        #region Public members

        #region VmoObject

        /// <summary>
        /// Gets the VmoObject associated with the Tag
        /// </summary>
        public abstract VmoObject VmoObject { get; }

        #endregion

        #endregion
    }

    #endregion

    #region AvhsTreeRootNode

    /// <summary>
    /// This class is the root node in AXIS One-click Camera Connection tree.
    /// </summary>
    [Serializable]
    public class AvhsTreeRootNode : AvhsTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTreeRootNode"/> class.
        /// </summary>
        /// <param name="key">The key for the new node.</param>
        /// <param name="text">The text.</param>
        public AvhsTreeRootNode(string key, string text) : base(key, text) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTreeRootNode"/> class.
        /// </summary>
        /// <param name="info">The object that holds all the data needed to serialize or deserialize this instance.</param>
        /// <param name="context">The place that this serialized object stream has been persisted.</param>
        protected AvhsTreeRootNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        #region VmoObject
        /// <summary>
        /// Gets the VmoObject associated with the Tag
        /// </summary>
        /// <value>Null since there is no associated information.</value>
        public override VmoObject VmoObject { get; } = null;
        #endregion
    }

    #endregion

    #region AvhsTunnelServerNode

    /// <summary>
    /// This class is the hosting server node in AXIS One-click Camera Connection tree.
    /// </summary>
    [Serializable]
    public class AvhsTunnelServerNode : AvhsTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTunnelServerNode"/> class.
        /// </summary>
        /// <param name="key">The key for the new node.</param>
        /// <param name="text">The text.</param>
        public AvhsTunnelServerNode(string key, string text) : base(key, text) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsTunnelServerNode"/> class.
        /// </summary>
        /// <param name="info">The object that holds all the data needed to serialize or deserialize this instance.</param>
        /// <param name="context">The place that this serialized object stream has been persisted.</param>
        protected AvhsTunnelServerNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        #region VmoObject

        /// <summary>
        /// Gets the VmoObject associated with the Tag
        /// </summary>
        public override VmoObject VmoObject => Info.HostingServer;

        #endregion

        #region HostingServer

        /// <summary>
        /// Shortcut to Tag.HostingServer
        /// </summary>
        /// <value>Hosting server that this node shows.</value>
        public AxisTunnelServer HostingServer => Info.HostingServer;

        #endregion

        #region Info

        /// <summary>
        /// Gets the info tree (description) for the node.
        /// </summary>
        /// <value>Hosting server.</value>
        public AvhsTunnelServerInfoTree Info => Tag as AvhsTunnelServerInfoTree;

        #endregion

        #region RenderIcon

        /// <summary>
        /// Render the one and only 16 x 16 icon.
        /// </summary>
        public void RenderIcon()
        {
            LeftImages.Clear();
            // Clears first so repeated calls replace the icon instead of stacking images. Info is
            // the Tag cast, so the Tag must be an AvhsTunnelServerInfoTree.
            LeftImages.Add(Info.RenderIcon(null));
        }

        #endregion
    }

    #endregion

    #region AvhsHardwareNode

    /// <summary>
    /// This class is the hosted hardware node in AXIS One-click Camera Connection tree.
    /// </summary>
    [Serializable]
    public class AvhsHardwareNode : AvhsTreeNodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsHardwareNode"/> class.
        /// </summary>
        /// <param name="key">The key for the new node.</param>
        /// <param name="text">The text.</param>
        public AvhsHardwareNode(string key, string text) : base(key, text) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvhsHardwareNode"/> class.
        /// </summary>
        /// <param name="info">The object that holds all the data needed to serialize or deserialize this instance.</param>
        /// <param name="context">The place that this serialized object stream has been persisted.</param>
        protected AvhsHardwareNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        #region VmoObject

        /// <summary>
        /// Gets the VmoObject associated with the Tag
        /// </summary>
        public override VmoObject VmoObject => Info.HostedHardware;

        #endregion

        #region HostedHardware

        /// <summary>
        /// Shortcut to Tag.HostedHardware
        /// </summary>
        /// <value>Hosted hardware that this node shows.</value>
        public AxisOneClickCamera HostedHardware => Info.HostedHardware;

        #endregion

        #region HostingServer

        /// <summary>
        /// Shortcut to Tag.HostingServer
        /// </summary>
        /// <value>Hosting server associated with the hosted hardware node.</value>
        public AxisTunnelServer HostingServer => Info.HostingServer;

        #endregion

        #region Info

        /// <summary>
        /// Gets the info tree (description) for the node.
        /// </summary>
        /// <value>Hosted hardware.</value>
        public AvhsHardwareInfoTree Info => Tag as AvhsHardwareInfoTree;

        #endregion

        #region RenderIcon

        /// <summary>
        /// Render the one and only 16 x 16 icon.
        /// </summary>
        public void RenderIcon()
        {
            LeftImages.Clear();
            // Same replace-not-append rule as the server node. The Tag must be an
            // AvhsHardwareInfoTree.
            LeftImages.Add(Info.RenderIcon(null));
        }

        #endregion
    }

    #endregion

    #region AvhsServerEventArgs

    /// <summary>
    /// Event arguments passed.
    /// </summary>
    public class AvhsServerEventArgs : EventArgs
    {
        /// <summary>
        /// The info tree description of the hosting server.
        /// </summary>
        public AvhsTunnelServerInfoTree ServerInfoTree { get; private set; }

        /// <summary>
        /// All arguments are used between UI and tree for passing information.
        /// </summary>
        /// <param name="serverInfoTree">The info tree description of the hosting server.</param>
        public AvhsServerEventArgs(AvhsTunnelServerInfoTree serverInfoTree)
        {
            ServerInfoTree = serverInfoTree;
        }
    }

    #endregion

    #endregion

    #region ---------- Widget classes -------------------------------------

    #region BasicGridList

    /// <summary>
    /// BasicGridList inherits from the UltraGrid control and provides base functionality for several grid views
    /// sharing a common visual style. It also adds the fast search option with keyboard input.
    /// </summary>
    public class BasicGridList : UltraGrid
    {
        #region Speed Search
        private System.Windows.Forms.Timer _timerSearch;
        /// <summary>
        /// Kept between keystrokes, so each search starts at the last matched row. Extending the
        /// prefix keeps the current row while it still matches.
        /// </summary>
        private int _selectedRowIndex;
        private string _search = "";
        #endregion

        private IContainer components;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BasicGridList()
        {
            InitializeComponent();
            _timerSearch = new System.Windows.Forms.Timer();
            // The buffer is cleared 1000 ms after the first key of a burst. The timer is not
            // restarted on later keys, so a slow typist starts a new prefix after a second.
            _timerSearch.Interval = 1000;
            _timerSearch.Tick += SearchTimerEventHandler;
            SetupEvents();
        }

        private void SetupEvents()
        {
            KeyPress += OnKeyPress;
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace and Enter neither extend the prefix nor move
            // the row.
            if (!char.IsControl(e.KeyChar))
            {
                if (!_timerSearch.Enabled)
                {
                    _timerSearch.Start();
                }

                var bFound = false;
                var intCounterSelected = 0;
                // Both the prefix and the cell text are uppercased invariantly before comparing.
                // For example, typing "c" then "a" searches for "CA".
                _search += e.KeyChar.ToString().ToUpperInvariant();
                // intCounterSelected limits the scan to one pass over all rows, so a prefix that
                // matches nothing stops after Rows.Count checks instead of looping.
                while ((_selectedRowIndex < Rows.Count) && (bFound == false) && (intCounterSelected < Rows.Count))
                {
                    // Matches against the second column, index 1, so every grid using this class
                    // needs at least two columns.
                    if (Rows[_selectedRowIndex].Cells[1].Text.ToUpperInvariant().StartsWith(_search, StringComparison.CurrentCulture))
                    {
                        Rows[_selectedRowIndex].Activated = true;
                        bFound = true;
                    }

                    if (bFound == false)
                    {
                        // Wraps from the last row back to the first, so the search covers rows
                        // above the starting point too.
                        if (_selectedRowIndex == Rows.Count - 1)
                        {
                            _selectedRowIndex = 0;
                        }
                        else
                        {
                            _selectedRowIndex++;
                        }
                    }

                    intCounterSelected++;
                }
            }
        }

        private void SearchTimerEventHandler(object sender, EventArgs e)
        {
            _timerSearch.Stop();
            _search = "";
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The timer is disposed on both the disposing and finalizer paths.
            KeyPress -= OnKeyPress;
            _timerSearch.Dispose();
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
    #endregion

    #region Recorder Tree And Filter Header

    /// <summary>
    /// A Panel with a gradient background and underline.
    /// Made to be used as filter header tool in the Recorder tree.
    /// </summary>
    public class RecorderTreeAndFilterHeaderPanel : Panel
    {
        private IContainer components;

        /// <summary>Constructor.</summary>
        public RecorderTreeAndFilterHeaderPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Paint the background.
        /// </summary>
        /// <param name="e">Paint events.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // gradient background
            using (var lgb = new LinearGradientBrush(ClientRectangle, SystemColors.ControlDark, SystemColors.ControlDark, 90f))
            {
                // Light at the top, darkest at 10 % of the height, then light again at the bottom.
                // For example, a 30 px high panel is darkest 3 px from the top.
                lgb.InterpolationColors = new ColorBlend { Positions = new[] { 0.0f, 0.1f, 1.0f }, Colors = new[] { SystemColors.Control, SystemColors.ControlDark, SystemColors.Control } };
                e.Graphics.FillRectangle(lgb, ClientRectangle);
            }
        }

        /// <summary>
        /// Reaction on changed size.
        /// Invalidate the background
        /// </summary>
        /// <param name="eventargs">Size events.</param>
        protected override void OnResize(EventArgs eventargs)
        {
            // The gradient is computed from ClientRectangle, so the whole background has to be
            // repainted at the new size, not just the exposed strip.
            Invalidate();
            base.OnResize(eventargs);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }

    #endregion

    #endregion
}
