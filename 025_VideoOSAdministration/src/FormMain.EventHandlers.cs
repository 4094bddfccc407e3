using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The image of the main image list at the index, kept once read.
        /// </summary>
        private Bitmap GetBitmap(int index)
        {
            Bitmap bitmap;
            if (!_images.TryGetValue(index, out bitmap))
            {
                bitmap = new Bitmap(imageList.Images[index]);
                _images[index] = bitmap;
            }
            return bitmap;
        }

        /// <summary>
        /// A change in the shown control (or the form) enables save and undo.
        /// </summary>
        private void OnDirty(object sender, EventArgs e)
        {
            if (!_okToSetDirty)
                return;
            _isDirty = true;
            ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = true;
            ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = true;
        }

        /// <summary>
        /// Saves the shown control's changes, asking first when the request wants it; the answer is
        /// handed back in ButtonPressed (Cancel when the save failed).
        /// </summary>
        private void OnSave(object sender, SaveChangesEventArgs e)
        {
            e.ButtonPressed = DialogResult.Yes;
            if (e.Confirm)
                e.ButtonPressed = Utils.ShowMessage(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxSave,
                    e.CancelEnabled ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Question, this);
            if (e.ButtonPressed == DialogResult.Cancel)
                return;
            if (e.ButtonPressed == DialogResult.Yes && _saveCtrl != null && !_saveCtrl.ValidateAndSave())
            {
                Utils.ShowMessage(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxSaveErrorGeneric, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
                e.ButtonPressed = DialogResult.Cancel;
                return;
            }
            if (_saveCtrl != null)
            {
                if (e.ButtonPressed == DialogResult.Yes)
                    _saveCtrl.AfterSave(this, EventArgs.Empty);
                else
                    _saveCtrl.RefreshData();
                _saveCtrl.ClearDirty();
            }
            _isDirty = false;
            ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// Drops the shown control's changes (after asking, when the request wants it) by reading its data again.
        /// </summary>
        private void OnUndo(object sender, UndoChangesEventArgs e)
        {
            if (e.Confirm && Utils.ShowMessage(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxUndo,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, this) != DialogResult.Yes)
                return;
            if (_saveCtrl != null)
            {
                _saveCtrl.RefreshData();
                _saveCtrl.ClearDirty();
            }
            _isDirty = false;
            ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// A control asks to go elsewhere: Goto selects the node its navigate XML targets and hands the XML on,
        /// NavigateBack selects the previous node, RefreshApplication rebuilds the trees, Help shows the topic.
        /// </summary>
        private void NavigateTree(object sender, NavigateFrameworkUserControlEventArgs e)
        {
            switch (e.Action)
            {
                case NavigateFrameworkUserControlEventArgs.NavigationAction.Goto:
                    XmlDocument navigate = new XmlDocument();
                    navigate.LoadXml(e.Data);
                    string target = navigate.SelectSingleNode("/navigate/target")?.InnerText;
                    if (TreeNavigation.Nodes.Count > 0 && SetSelectedNodeByKey(target, TreeNavigation.Nodes[0]) && _saveCtrl != null)
                        _saveCtrl.Goto(e.Data);
                    break;
                case NavigateFrameworkUserControlEventArgs.NavigationAction.NavigateBack:
                    if (!string.IsNullOrEmpty(_prevNavigationId) && TreeNavigation.Nodes.Count > 0)
                        SetSelectedNodeByKey(_prevNavigationId, TreeNavigation.Nodes[0]);
                    break;
                case NavigateFrameworkUserControlEventArgs.NavigationAction.RefreshApplication:
                    RefreshApplicationState(false);
                    break;
                case NavigateFrameworkUserControlEventArgs.NavigationAction.Help:
                    CorporateHelp.Instance.ShowHelpTopic(e.Data);
                    break;
            }
        }

        /// <summary>
        /// Selects the node with the key at or below the node; false when there is none.
        /// </summary>
        private bool SetSelectedNodeByKey(string key, UltraTreeNode node)
        {
            if (node.Key == key)
            {
                node.Selected = true;
                return true;
            }
            foreach (UltraTreeNode child in node.Nodes)
            {
                if (SetSelectedNodeByKey(key, child))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The navigation root shows the home site's state icon of the sites tree.
        /// </summary>
        private void UpdateTreeNavigationRootNodeIcon()
        {
            UltraTreeNode homeSite = _siteUserControl.HomeSiteNode;
            if (TreeNavigation.Nodes.Count > 0 && homeSite != null && homeSite.LeftImages.Count > 0)
                TreeNavigation.Nodes[0].LeftImages[0] = homeSite.LeftImages[0];
        }

        /// <summary>
        /// Menu and toolbar clicks go to the handler of the key's menu (File, Edit, Tools, Help, Operations);
        /// the View buttons show or hide their panes.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            string key = e.Tool.Key;
            if (key == "ViewSiteNavigation" || key == "ViewFederatedSiteHierarchy")
            {
                Infragistics.Win.UltraWinDock.DockablePaneBase pane = DockManager.PaneFromKey(key == "ViewSiteNavigation" ? TreeNavigationKey : SitesTreeKey);
                pane.Closed = !((StateButtonTool)e.Tool).Checked;
                _isSitesTreeControlPaneClosed = DockManager.PaneFromKey(SitesTreeKey).Closed;
            }
            else if (key.StartsWith("File", StringComparison.Ordinal))
                ToolBarFile(key);
            else if (key.StartsWith("Edit", StringComparison.Ordinal))
                ToolBarEdit(key);
            else if (key.StartsWith("Tools", StringComparison.Ordinal))
                ToolBarTools(key);
            else if (key.StartsWith("Help", StringComparison.Ordinal))
                ToolBarHelp(key);
            else if (key.StartsWith("Operations", StringComparison.Ordinal))
                ToolBarOperations(key);
        }
        /// <summary>
        /// Closing: false when the user cancels the save prompt; else the layouts are kept and the
        /// components shut down.
        /// </summary>
        private bool ReleaseApp()
        {
            if (!SaveConfiguration())
                return false;
            _closing = true;
            ShutdownSpecialComponents();
            return true;
        }

        /// <summary>
        /// F1 shows the help of the selected item, unless a control has handled the request already.
        /// </summary>
        private void FormMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!helpRequestHandled.IsHandled)
                ToolBarHelp("HelpHelp");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The last communication state the server manager reported; timer2Sec shows it.
        /// </summary>
        private void ServerManager_CommunicationStatus(object sender, CommunicationStatusEventArgs e)
        {
            lastStatus = e;
        }

        /// <summary>
        /// Every two seconds the status bar shows a broken server connection.
        /// </summary>
        private void timer2Sec_Tick(object sender, EventArgs e)
        {
            if (lastStatus != null)
                StatusBar.Text = lastStatus.Connected ? string.Empty : Properties.Main.MsgServerConnectionBroken;
        }

        /// <summary>
        /// The recorders' status (the answer to the RecorderStatusCommand that the start sends) is kept by the live stream.
        /// </summary>
        private void ServerManager_ResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            if (e.Response is VideoOS.Common.Integration.Command.RecorderStatusResponse statusResponse)
                _App.LiveStream?.SetRecorderStatus(statusResponse.RecorderStatusInfoList);
        }

        /// <summary>
        /// A saved configuration leaves nothing to save or undo.
        /// </summary>
        private void ServerManager_DataSavedEventHandler(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs>(ServerManager_DataSavedEventHandler), sender, e);
                return;
            }
            _isDirty = false;
            ToolbarsManager.Tools["FileSave"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["EditUndo"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// A changed row of the server manager's configuration is unsaved work: it enables save and undo.
        /// </summary>
        private void ServerManager_DataChangedEventHandler(object sender, DataRowChangeEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<DataRowChangeEventArgs>(ServerManager_DataChangedEventHandler), sender, e);
                return;
            }
            OnDirty(sender, e);
        }

        /// <summary>
        /// A configuration read anew from the server replaces the unsaved changes, as a saved one does.
        /// </summary>
        private void ServerManager_DataLoadedEvent(object sender, EventArgs e)
        {
            ServerManager_DataSavedEventHandler(sender, e);
        }

        /// <summary>
        /// A hardware setup command that failed is shown with the server's answer.
        /// </summary>
        private void ServerCommandResponse_CommandFailed(object sender, ResponseReceivedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ResponseReceivedEventArgs>(ServerCommandResponse_CommandFailed), sender, e);
                return;
            }
            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgGeneralVmoError, e.Response), this);
        }

        /// <summary>
        /// The navigation tree's popup is the action menu of the clicked node.
        /// </summary>
        private void TreeNavigation_ShowPopup(object sender, TreeShowPopupEventArgs e)
        {
            TreeNavigationUpdateActionMenu(e.Node, true);
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        /// <summary>
        /// The navigation root is the home site: renaming it renames the site.
        /// </summary>
        private void TreeNavigation_NameChanged(object sender, NameChangedEventArgs e)
        {
            if (_siteUserControl.RenameSite(StaticApp.App.VmoClient.ManagementServer, e.Name))
                StaticApp.App.VmoClient.ManagementServer.FullSiteSynchronization();
            Sites_OnSiteProperties(sender, e);
        }

        /// <summary>
        /// The actions of the shown control and of the home site for the navigation node.
        /// </summary>
        private void TreeNavigationUpdateActionMenu(UltraTreeNode node, bool navigationTreeFocused)
        {
            _saveCtrl?.UpdateActionMenu();
            TreeNavigationUpdateHomeActionMenu(node, _prevNavigationId, navigationTreeFocused);
        }

        /// <summary>
        /// The site hierarchy changed: the sites tree and the navigation root's icon are read again.
        /// </summary>
        private void Sites_OnDoUpdate(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs>(Sites_OnDoUpdate), sender, e);
                return;
            }
            _siteUserControl.UpdateHomeSiteSlaveCollection();
            UpdateTreeNavigationRootNodeIcon();
        }

        /// <summary>
        /// The home site's name or state changed: the navigation root shows it again.
        /// </summary>
        private void Sites_OnSiteProperties(object sender, EventArgs e)
        {
            StaticApp.App.VmoClient.ManagementServer.Refresh();
            TreeNavigation.SetRootNodeName(string.Format(CultureInfo.InvariantCulture, Properties.Main.RootNodeName, StaticApp.App.VmoClient.ManagementServer.Name, ServerVersion.GetDisplayVersion(StaticApp.App.VmoClient.ManagementServer.Version)));
            UpdateTreeNavigationRootNodeIcon();
        }

        private void Sites_OnHomeSiteUpdate(object sender, EventArgs e)
        {
            Sites_OnSiteProperties(sender, e);
        }

        /// <summary>
        /// Removes a child site from the hierarchy: after asking, its parent site detaches it.
        /// </summary>
        private void Sites_OnRemoveSite(object sender, SitesUserControl.SiteNodeEventArgs e)
        {
            UltraTreeNode siteNode = _siteUserControl.FindSiteNode(e.NodeId);
            if (siteNode?.Parent == null || !SaveConfiguration())
                return;
            string siteName = siteNode.Text;
            if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxRemoveSiteQuestion, siteName), MessageBoxDefaultButton.Button2, this))
                return;
            try
            {
                using (new WaitCursor())
                {
                    SiteInfo parentInfo = (SiteInfo)siteNode.Parent.Tag;
                    ISiteConnectionResult parent = _siteEventHandler.GetSiteConnectionResult(parentInfo.SiteBase, parentInfo.Name, StaticApp.App.HomeSiteConnectionInfo);
                    if (parent.IsFail)
                        throw parent.HighPriorityException?.ExceptionFound ?? new ConnectionFailureException(parentInfo.Name);
                    parent.VmoClient.ManagementServer.DetachChildSite(parent.VmoClient.ManagementServer.ChildSites[new Guid(e.NodeId)]);
                    _siteUserControl.RemoveSite(e.NodeId, false);
                }
                Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxSiteRemoved, siteName), this);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, Properties.Main.MsgBoxRemoveSite, siteName), ex, this);
            }
        }
    }
}
