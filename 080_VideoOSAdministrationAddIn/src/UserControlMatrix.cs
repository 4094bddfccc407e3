/*
 * Administration view for matrix views: a tree on the left lists them and the matrixInfo panel
 * shows the selected one. Activate fetches the offline configuration manager and loads the tree;
 * selecting a node pushes its MatrixView into the panel, and edits in the panel refresh the node
 * and mark the view dirty. Toolbar commands add, delete, rename, expand and collapse, and
 * UpdateActionMenu recomputes their state on focus, selection and popup. Before the selection
 * moves, pending changes are offered for saving, and the move is cancelled if the user cancels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlMatrix : FrameworkUserControl
    {
        /// <summary>
        /// Assigned in Activate and null before it, so RefreshPlugin and the add and delete
        /// commands need Activate to have run first.
        /// </summary>
        private ConfigurationManager _configurationManager;

        public override object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        public override object DockMan
        {
            get { return DockManager; }
        }

        #region View management methods

        public UserControlMatrix()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();

            // The designer texts are format templates whose {0} is filled with the OEM matrix
            // application name; this must follow InitializeComponent, which loads those templates.
            dockableControlPane1.Text = string.Format(CultureInfo.CurrentUICulture, dockableControlPane1.Text, OemResources.Instance.Manager.MatrixApplicationName);
            dockableControlPane2.Text = string.Format(CultureInfo.CurrentUICulture, dockableControlPane2.Text, OemResources.Instance.Manager.MatrixApplicationName);

            // Each of the four matrix commands has a caption template formatted in place with the
            // matrix application name.
            SharedProps mi;
            mi = ToolbarsManager.Tools[MenuItem.Add].SharedProps;
            mi.Caption = string.Format(CultureInfo.CurrentCulture, mi.Caption, OemResources.Instance.Manager.MatrixApplicationName);
            mi = ToolbarsManager.Tools[MenuItem.Delete].SharedProps;
            mi.Caption = string.Format(CultureInfo.CurrentCulture, mi.Caption, OemResources.Instance.Manager.MatrixApplicationName);
            mi = ToolbarsManager.Tools[MenuItem.Edit].SharedProps;
            mi.Caption = string.Format(CultureInfo.CurrentCulture, mi.Caption, OemResources.Instance.Manager.MatrixApplicationName);
            mi = ToolbarsManager.Tools[MenuItem.Rename].SharedProps;
            mi.Caption = string.Format(CultureInfo.CurrentCulture, mi.Caption, OemResources.Instance.Manager.MatrixApplicationName);
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            // ImageList is available only after base.Init, so the base call must come first.
            MatrixTree.ImageList = ImageList;
        }

        public override void Deinitialize()
        {
            base.Deinitialize();
            // Only the two toolbar handlers are detached here; the tree and panel handlers wired
            // by the designer stay attached.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new ToolClickEventHandler(ToolbarsManager_ToolClick);
        }

        public override Type[] GetTablesOfInterest()
        {
            // Only changes to the matrix data table concern this view.
            return new Type[]
			    {
				    ConfigurationManager.MatrixDataTable
                };
        }

        public override void Activate(VideoOS.Administration.Client.NavigationItem item)
        {
            base.Activate(item);
            // The manager comes from App.ServerManager cast to IServerConfiguration, so a server
            // manager without that interface makes the cast throw.
            _configurationManager = ((IServerConfiguration)App.ServerManager).OfflineConfigurationManager;
            RefreshPlugin(false);
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override bool ValidateAndSave()
        {
            return matrixInfo.ValidateAndSave();
        }

        public override void RefreshData()
        {
            // Acts only when the first selected node carries a MatrixView; it re-pushes the view
            // to the panel and refreshes that node's display.
            if (MatrixTree.SelectedNodes.Count > 0 && MatrixTree.SelectedNodes[0].Tag is MatrixView)
            {
                MatrixView matrixView = (MatrixView)MatrixTree.SelectedNodes[0].Tag;
                matrixInfo.SetMatrixView(matrixView);
                MatrixTree.UpdateNode(matrixView);
            }
        }

        #endregion


        #region Forms interaction methods

        private void RefreshPlugin(bool forceUpdate)
        {
            // Reading also clears the accumulated flags, so a second call with no new changes only
            // reselects; add and delete pass forceUpdate true to reload after saving.
            RefreshStates changes = RefreshStateGetAndReset();

            if (changes.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                MatrixTree.Load(_configurationManager, true);
            }
            else
            {
                MatrixTree.ReselectCurrentSelection();
            }
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // Shortcuts reach this handler even when the control is hidden, so all are suppressed
            // then.
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }
            // Delete and F2 act on the tree selection, so they are cancelled unless the tree has
            // focus; Ctrl+N still works from the detail panel.
            if (!MatrixTree.Focused)
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                    e.Cancel = true;
            }
        }

        public override void UpdateActionMenu()
        {
            // node is the selected node when the tree is focused, otherwise the first root node;
            // the expand and collapse visibility also requires focus.
            bool bEdit = false;
            Infragistics.Win.UltraWinTree.UltraTreeNode node = null;

            if (MatrixTree.Focused)
            {
                if (MatrixTree.SelectedNodes.Count > 0)
                {
                    node = MatrixTree.SelectedNodes[0];
                }
            }
            else if (MatrixTree.Nodes.Count > 0)
            {
                node = MatrixTree.Nodes[0];
            }

            if (MatrixTree.Focused)
            {
                if (MatrixTree.SelectedNodes.Count > 0)
                {
                    bEdit = MatrixTree.SelectedNodes[0].Tag is MatrixView;

                    // Add is enabled only when the selected node is the first root node; when the
                    // tree is unfocused or nothing is selected Add keeps its previous state. For
                    // example, with a focused child MatrixView selected, Add is disabled and Edit,
                    // Delete and Rename are enabled.
                    if (node == MatrixTree.Nodes[0])
                    {
                        ToolbarsManager.Tools[MenuItem.Add].SharedProps.Enabled = true;
                    }
                    else
                    {
                        ToolbarsManager.Tools[MenuItem.Add].SharedProps.Enabled = false;
                    }
                }
            }
            ToolbarsManager.Tools[MenuItem.Edit].SharedProps.Enabled = bEdit;
            ToolbarsManager.Tools[MenuItem.Delete].SharedProps.Enabled = bEdit;
            ToolbarsManager.Tools[MenuItem.Rename].SharedProps.Enabled = bEdit;
            // Expand shows only for a focused, collapsed node with children and Collapse only for
            // an expanded one, so at most one of them is visible.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = node != null && !node.Expanded && node.HasNodes && MatrixTree.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = node != null && node.Expanded && node.HasNodes && MatrixTree.Focused;
        }

        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case MenuItem.Add:
                    {
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                        // Adding stops if SaveChangesOk returns false; after the dialog, the tree
                        // is reloaded and the returned MatrixView selected only when SaveChanges
                        // succeeds.
                        if (!SaveChangesOk())
                            return;
                        using (var dialog = new DialogAddNewMatrix())
                        {
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                var newMatrix = dialog.MatrixView;
                                if (SaveChanges(false))
                                {
                                    RefreshPlugin(true);
                                    MatrixTree.SelectMatrixNode(newMatrix);
                                }
                            }
                        }
                    }
                    break;
                case MenuItem.Delete:
                    {
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                        MatrixView matrixToDelete;
                        // A selected node that is not a MatrixView ends the command without a
                        // prompt.
                        if (MatrixTree.SelectedNodes[0].Tag is MatrixView)
                            matrixToDelete = MatrixTree.SelectedNodes[0].Tag as MatrixView;
                        else
                            return;

                        // Prompt the user to verify they want to delete the current view
                        string msg = string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxDeleteMatrixView, matrixToDelete.Name);
                        // The default button is the second one, so pressing Enter does not confirm
                        // the deletion.
                        if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, MessageBoxDefaultButton.Button2, this))
                            return;

                        // The view is removed by its IDMatrix and saved at once; the tree reloads
                        // only if the save succeeds.
                        _configurationManager.MatrixViews.Remove(matrixToDelete.IDMatrix);
                        if (SaveChanges(true))
                        {
                            RefreshPlugin(true);
                        }
                    }
                    break;
                case MenuItem.Rename:
                    {
                        VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                        // Renaming is done inline; the new name arrives through
                        // MatrixTree_NameChanged.
                        MatrixTree.SelectedNodes[0].BeginEdit();
                    }
                    break;
                case MenuItem.ExpandTree:
                    // Expand and collapse act on the selected node, the same node UpdateActionMenu
                    // inspects while the tree is focused.
                    MatrixTree.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    MatrixTree.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        private void MatrixTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // An empty selection is ignored; a node without a MatrixView clears the panel by
            // passing null.
            if (MatrixTree.SelectedNodes.Count > 0)
            {
                UpdateActionMenu();
                if (MatrixTree.SelectedNodes[0].Tag is MatrixView)
                {
                    MatrixView matrixView = (MatrixView)MatrixTree.SelectedNodes[0].Tag;
                    matrixInfo.SetMatrixView(matrixView);
                }
                else
                {
                    matrixInfo.SetMatrixView(null);
                }
            }
        }

        private void MatrixTree_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            // The menu state is refreshed first so the popup reflects the current node; "Action"
            // is the key of the popup menu tool.
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        private void MatrixTree_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }
        private void MatrixTree_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void MatrixTree_NameChanged(object Sender, NameChangedEventArgs e)
        {
            // Only MatrixView objects are handled; the new name is written into the view, shown in
            // the panel and saved straight away.
            if (e.Obj is MatrixView)
            {
                var matrix = e.Obj as MatrixView;
                matrix.Name = e.Name;
                matrixInfo.SetMatrixView(matrix);
                SaveChanges(false);
            }
        }

        private void matrixInfo_DataChangedEvent(object sender, EventArgs e)
        {
            // Relies on the selected node holding the view shown in the panel; SetDirty makes the
            // next selection change offer to save.
            MatrixTree.UpdateNode((MatrixView)MatrixTree.SelectedNodes[0].Tag);
            SetDirty();
        }

        #endregion

        private void MatrixTree_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            if (IsDirty)
            {
                var saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                SaveChanges(null, saveChangesEventArgs);

                // A Cancel answer keeps the current selection, so the unsaved edits stay in the
                // panel.
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }
    }
}
