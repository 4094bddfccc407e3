/*
 * Shows the home management server with its child sites, and loads the rest of the hierarchy only
 * when a node is first expanded. Load builds the root and first-level site nodes and stores the
 * home connection info. OnBeforeExpand uses that info to connect a child site that has no client
 * yet, marks the node with an error icon if the connection fails, and otherwise calls
 * LoadChildren. A child site expands into its own child sites and camera device groups, and a
 * group expands into subgroups and cameras. Each node's SiteTreeNodeData tag carries its node type
 * and client, so Load must run before any expansion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Tree used to present Sites and Device hierarchies
    /// </summary>
    public class SitesDeviceTree : TreeBase
    {
        #region Members

        /// <summary>
        /// Set by Load; supplies the authentication type and credentials used whenever a child site
        /// is connected on expand.
        /// </summary>
        private IConnectionInfo _homeSiteConnectionInfo;

        private System.ComponentModel.IContainer components;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SitesDeviceTree"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public SitesDeviceTree():
            base(false, true)
        {
            InitializeComponent();
        }

        #endregion //Constructor

        #region Public Methods

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <c>vmoClient</c> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <c>homeSiteConnectionInfo</c> is <c>null</c>.
        /// </exception>
        public Boolean Load(VmoClient vmoClient, System.Windows.Forms.ImageList imageList, IConnectionInfo homeSiteConnectionInfo)
        {
            if (vmoClient == null)
            {
                throw new ArgumentNullException("vmoClient");
            }

            if (homeSiteConnectionInfo == null)
            {
                throw new ArgumentNullException("homeSiteConnectionInfo");
            }

            // With no child sites the method returns false before storing the connection info or
            // touching the tree, so the existing nodes stay as they were.
            if (vmoClient.ManagementServer.ChildSites.Count == 0)
            {
                return false;
            }

            _homeSiteConnectionInfo = homeSiteConnectionInfo;
            // BeginUpdate is paired with EndUpdate in the finally block, so painting resumes even
            // if enumerating child sites throws or the method returns true from inside the try.
            try
            {
                BeginUpdate();

                this.ImageList = imageList;
                Nodes.Clear();
                Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
                Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
                // CheckOnExpand shows an expansion indicator until the node is expanded and found
                // to be empty; this lets child site nodes, which start with no children, be
                // expanded so OnBeforeExpand can fill them.
                Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                Override.SelectionType = SelectType.Extended;
                Override.Sort = SortType.Default;
                Override.SortComparer = new TreeSortComparer();

                // Keys are IDs upper-cased with the invariant culture. The home node's tag is
                // built from the client itself, so it never needs a connection on expand.
                UltraTreeNode homeSiteNode =
                    new UltraTreeNode(vmoClient.ManagementServer.Id.ToString().ToUpperInvariant(),
                                      vmoClient.ManagementServer.Name);
                homeSiteNode.Tag =
                    new SiteTreeNodeData(vmoClient);
                homeSiteNode.LeftImages.Add(GetImageListBitmap(IconDefinition.SitesTopSite));
                homeSiteNode.Expanded = true;
                Nodes.Add(homeSiteNode);

                // Only the first level of child sites is added here, each tagged from its
                // ChildSite alone; OnBeforeExpand connects a site whose tag still has no client.
                foreach (ChildSite childSite in vmoClient.ManagementServer.ChildSites)
                {
                    UltraTreeNode siteNode =
                        new UltraTreeNode(childSite.Id.ToString().ToUpperInvariant(),
                                          childSite.Name);
                    siteNode.Tag =
                        new SiteTreeNodeData(childSite);
                    siteNode.LeftImages.Add(GetImageListBitmap(IconDefinition.Sites));

                    homeSiteNode.Nodes.Add(siteNode);
                }
                return true;
            }
            finally
            {
                EndUpdate();
            }
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Draws on a copy of the base bitmap so the source stays unchanged. White pixels of the
        /// overlay are made transparent on the overlay bitmap itself, and it is drawn at the
        /// top-left corner.
        /// </summary>
        private static Bitmap Overlay(Bitmap active, Bitmap overlay)
        {
            Bitmap failedBitmap = new Bitmap(active);
            Graphics g = Graphics.FromImage(failedBitmap);
            overlay.MakeTransparent(Color.White);
            g.DrawImage(overlay, 0, 0);
            g.Dispose();
            return failedBitmap;
        }
        /// <summary>
        /// Clears the left images before adding one, so repeated calls replace the icon instead of
        /// stacking. For example, a failed connection gives the error overlay, and a later success
        /// restores the plain site icon.
        /// </summary>
        private void SetIcon(UltraTreeNode node, Boolean failed)
        {
            Bitmap bitmap = GetImageListBitmap(IconDefinition.Sites);
            if (failed)
            {
                bitmap = Overlay(bitmap, GetImageListBitmap(IconDefinition.ErrorOverlay));
            }
            node.LeftImages.Clear();
            node.LeftImages.Add(bitmap);
        }
        /// <summary>
        /// Raises the <see cref="TreeBase.OnBeforeExpand"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <exception cref="ArgumentNullException"><c>e</c> is <c>null</c>.</exception>
        protected override void OnBeforeExpand(CancelableNodeEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            UltraTreeNode expandingNode = e.TreeNode;
            // A node that already has children skips connection and loading, so each node's
            // children are built once.
            if (e.TreeNode.HasNodes == true)
            {
                return;
            }

            SiteTreeNodeData treeNodeData = expandingNode.Tag as SiteTreeNodeData;
            // Only child site nodes still lacking a client are connected. The home node and group
            // nodes already carry a client in their tag.
            if (treeNodeData.NodeType == SiteTreeNodeType.ChildSite && treeNodeData.VmoClient == null)
            {
                Cursor = Cursors.WaitCursor;
                ISiteConnectionResult siteConnectionResult =
                    GetSiteConnectionResult(treeNodeData.ChildSite, _homeSiteConnectionInfo);
                // A null result (non-Windows authentication) or a failed connection marks the node
                // with the error overlay and cancels the expansion. The node stays empty, so the
                // next expand attempt tries the connection again.
                if (siteConnectionResult == null || siteConnectionResult.IsFail == true)
                {
                    Cursor = Cursors.Default;
                    treeNodeData.VmoClient = null;
                    SetIcon(e.TreeNode, true);
                    e.Cancel = true;
                    return;
                }
                Cursor = Cursors.Default;
                treeNodeData.VmoClient = siteConnectionResult.VmoClient;
                SetIcon(e.TreeNode, false);
            }
            // Children are added before the base handler runs, so they exist when the expansion
            // proceeds.
            LoadChildren(expandingNode);
            base.OnBeforeExpand(e);
        }
        /// <summary>
        /// Raises the <see cref="TreeBase.OnAfterExpand"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <exception cref="ArgumentNullException"><c>e</c> is <c>null</c>.</exception>
        protected override void OnAfterExpand(NodeEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnAfterExpand(e);
        }

        /// <summary>
        /// For a group, subgroups are added before cameras. For a child site, its own child sites
        /// come before its top-level device groups, and both are read through the site's client.
        /// Any other node type gets no children.
        /// </summary>
        private void LoadChildren(UltraTreeNode parentNode)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            try
            {
                BeginUpdate();

                SiteTreeNodeData parentNodeData = parentNode.Tag as SiteTreeNodeData;
                if (parentNodeData.NodeType == SiteTreeNodeType.Group)
                {
                    foreach (CameraDeviceGroup deviceGroup in parentNodeData.CameraDeviceGroup.CameraDeviceGroupMembers)
                    {
                        CreateDeviceGroupNode(parentNode, parentNodeData.VmoClient, deviceGroup);
                    }
                    foreach (CameraDevice device in parentNodeData.CameraDeviceGroup.CameraDeviceMembers)
                    {
                        CreateDeviceNode(parentNode, parentNodeData.VmoClient, device);
                    }
                    return;
                }
                if (parentNodeData.NodeType == SiteTreeNodeType.ChildSite)
                {
                    // Grandchild sites are tagged from their ChildSite alone, so each connects on
                    // its own expansion and loading continues level by level.
                    foreach (ChildSite childSite in parentNodeData.VmoClient.ManagementServer.ChildSites)
                    {
                        UltraTreeNode siteNode =
                            new UltraTreeNode(childSite.Id.ToString().ToUpperInvariant(),
                                              childSite.Name);
                        siteNode.Tag = new SiteTreeNodeData(childSite);
                        siteNode.LeftImages.Add(GetImageListBitmap(IconDefinition.Sites));

                        parentNode.Nodes.Add(siteNode);
                    }
                    foreach (CameraDeviceGroup deviceGroup in parentNodeData.VmoClient.ManagementServer.DeviceGroupSection.CameraDeviceGroups)
                    {
                        CreateDeviceGroupNode(parentNode, parentNodeData.VmoClient, deviceGroup);
                    }
                    return;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Group nodes get a fresh GUID key, so the same group shown under several parents cannot
        /// clash on keys. If building or adding the node throws, the partly built node is disposed
        /// and the exception is rethrown.
        /// </summary>
        private static void CreateDeviceGroupNode(UltraTreeNode parentNode, IVmoClient vmoClient, CameraDeviceGroup deviceGroup)
        {
            UltraTreeNode deviceGroupNode = null;
            try
            {
                deviceGroupNode = new UltraTreeNode(Guid.NewGuid().ToString().ToUpperInvariant(), deviceGroup.Name);
                deviceGroupNode.Tag = new SiteTreeNodeData(vmoClient, deviceGroup);
                deviceGroupNode.LeftImages.Add(IconDefinition.FolderClosed);
                parentNode.Nodes.Add(deviceGroupNode);
            }
            catch (Exception)
            {
                deviceGroupNode?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Camera nodes also get fresh GUID keys, use the same dispose-and-rethrow handling as
        /// groups, and hide their expansion indicator because cameras have no children.
        /// </summary>
        private static void CreateDeviceNode(UltraTreeNode parentNode, IVmoClient vmoClient, CameraDevice device)
        {
            UltraTreeNode deviceNode = null;
            try
            {
                deviceNode = new UltraTreeNode(Guid.NewGuid().ToString().ToUpperInvariant(), device.Name);
                deviceNode.Tag = new SiteTreeNodeData(vmoClient, device);
                deviceNode.LeftImages.Add(IconDefinition.Camera);
                deviceNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                parentNode.Nodes.Add(deviceNode);
            }
            catch (Exception)
            {
                deviceNode?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Only Windows and WindowsDefault authentication produce a connection attempt, combining
        /// the site, the non-secure setting and the home site credentials. Any other authentication
        /// type returns null, which OnBeforeExpand treats as a failure.
        /// </summary>
        private static ISiteConnectionResult GetSiteConnectionResult(
            ISite site,
            IConnectionInfo connectionInfo
        )
        {
            // Returns true only when the user option is set and true; an unset (null) option
            // counts as false.
            Boolean GetAllowNonSecureConnection()
            {
                Boolean? allowInsecureConnections =
                    ServiceContainer.Instance
                        .GetRequiredService<ILocalUserOptions>()
                        .AllowInsecureConnections;

                return allowInsecureConnections.HasValue
                    && allowInsecureConnections.GetValueOrDefault() == true;
            }
            // The services are resolved from the global service container on each call, so a site
            // connector is created for every connection attempt.
            switch (connectionInfo.AuthenticationType)
            {
                case ConnectionAuthenticationType.WindowsDefault:
                case ConnectionAuthenticationType.Windows:
                    return ServiceContainer.Instance
                        .GetRequiredService<ISiteConnectorFactory>()
                        .Create()
                        .GetSiteConnection(
                            new SiteConnectionInfo(
                                site,
                                GetAllowNonSecureConnection(),
                                connectionInfo.Credentials
                            )
                        );
                default:
                    return null;
            }
        }
        #endregion //Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.ScrollBounds = ScrollBounds.ScrollToFill;
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        #endregion //Component Designer generated code
    }
}
