/*
 * Shows a tree of client profiles beside a tab control of editor plug-ins, and runs the Action
 * menu commands (add, copy, remove, rename, expand, collapse) against the selected tree node. The
 * constructor finishes the designer layout: it fills tool captions with the short application name
 * and appends one more tab built in code. Init wires every tab's plug-in events to this control's
 * dirty, save and undo handlers, and Deinitialize unwires them. Selecting a node sets which tabs
 * are visible through each plug-in's AcceptControls and activates the active one, recorded in
 * lastActivatedTab, which Deactivate, ValidateAndSave, RefreshData and ClearDirty all read.
 * Selection or tab changes while the current plug-in is dirty first go through a save prompt that
 * can cancel them, and profile changes on the server are followed by a forced tree reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Client Profiles framework tab
    /// </summary>
    public class UserControlUIProfiles : FrameworkUserControl
    {
        /// <summary>
        /// Client menu item definition
        /// </summary>
        private static class MenuItem
        {
            /// <summary>
            /// Keys compared in the ToolClick switch; each must equal the key of a tool created in
            /// InitializeComponent, so the collapse key keeps exactly the spelling registered
            /// there.
            /// </summary>
            internal const string UIProfileAdd = "ActionUIProfileAdd";
            internal const string UIProfileRemove = "ActionUIProfileRemove";
            internal const string UIProfileRename = "ActionUIProfileRename";
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
            internal const string UIProfileCopy = "ActionCopyUIProfile";
        }
        #region Private fields

        /// <summary>
        /// Tab whose plug-in was last activated. It is null until a selection has been handled, and
        /// Activate, Deactivate and each AfterSelect reset it before it is set again.
        /// ValidateAndSave reads it without a null check, so it must be set before that call.
        /// </summary>
        private UltraTab lastActivatedTab;
        /// <summary>
        /// Plug-in that fills the designer's first tab page; it is the only tab left visible when
        /// construction ends.
        /// </summary>
        private UserControlUIProfileInfo userControlUIProfileInfo;
        /// <summary>
        /// True only while UpdateActionMenu is changing tool states, so that ToolClick ignores any
        /// click raised during that update.
        /// </summary>
        private bool _codeMenuUpdate = false;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Hosts two panes: the profile tree docked left and the tab control docked right. The
        /// constructor renames the first pane through DockAreas[0].Panes[0].
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private VideoOS.Administration.Controls.UIProfileTree treeUIProfiles;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        #endregion

        #region Constructor/destructor
        /// <summary>
        /// Client Profiles framework tab
        /// </summary>
        public UserControlUIProfiles()
        {
            // Must run first: the Tools lookups and the DockAreas[0] index below depend on objects
            // it creates. Each caption below is used as its own format string, so a caption
            // containing {0} gets the short application name, and a caption without a placeholder
            // is left unchanged.
            InitializeComponent();

            // Update menu texts with names
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionExpandTree"]).SharedProps.Caption =
                AddInResources.ExpandNode.ToString();
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionColapseTree"]).SharedProps.Caption =
                AddInResources.CollapseNode.ToString();

            // In all texts with "{0}", remove "{0}" and insert application name
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileAdd"]).SharedProps.Caption = string.Format(
                CultureInfo.CurrentCulture, ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileAdd"]).SharedProps.Caption, OemResources.Instance.Manager.ApplicationNameShort);
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionCopyUIProfile"]).SharedProps.Caption = string.Format(
                CultureInfo.CurrentCulture, ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionCopyUIProfile"]).SharedProps.Caption, OemResources.Instance.Manager.ApplicationNameShort);
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileRemove"]).SharedProps.Caption = string.Format(
                CultureInfo.CurrentCulture, ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileRemove"]).SharedProps.Caption, OemResources.Instance.Manager.ApplicationNameShort);
            ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileRename"]).SharedProps.Caption = string.Format(
                CultureInfo.CurrentCulture, ((Infragistics.Win.UltraWinToolbars.ButtonTool)ToolbarsManager.Tools["ActionUIProfileRename"]).SharedProps.Caption, OemResources.Instance.Manager.ApplicationNameShort);

            // Update window title
            ((DockableGroupPane)DockManager.DockAreas[0]).Panes[0].Text = string.Format(
                CultureInfo.CurrentCulture, AddInResources.ClientProfiles, OemResources.Instance.Manager.ApplicationNameShort);

            // This editor is created in code instead of the designer. It is appended after the
            // designer tab, so it sits at tab index 1.
            UserControlUIProfileElementSelection userControlUIProfileElementSelection = new UserControlUIProfileElementSelection();
            // AddDynaicUsercontrol adds the tab hidden and with no active state; the loop below
            // also keeps it hidden until a selection is handled.
            AddDynaicUsercontrol(UIProfileResource.TabProfile, Resources.ClientProfileViewLayouts, userControlUIProfileElementSelection);

            // Hide all tabs except the first one
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                // Only index 0 starts visible. Later visibility is decided per selected node in
                // treeUIProfiles_AfterSelect.
                TabControl.Tabs[i].Visible = i == 0;
            }
            // An active tab must exist, because AfterSelect throws TabPluginApplicationException
            // when TabControl.ActiveTab is null.
            TabControl.Tabs[0].Active = true;                        
        }
        /// <summary>
        /// Add new tab to the user control for input fields
        /// </summary>
        /// <param name="name">Name to display on tab</param>
        /// <param name="image">Image to display on tab</param>
        /// <param name="userControl">The created usercontrol</param>
        private void AddDynaicUsercontrol(string name, System.Drawing.Bitmap image, System.Windows.Forms.Control userControl)
        {
            // Filling the page lets the control resize with the tab page.
            userControl.Dock = DockStyle.Fill;

            UltraTab tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            tab.Text = name;
            if (image != null)
            {
                tab.Appearance.Image = image;
            }
            // Starts hidden. AfterSelect shows it when the plug-in's AcceptControls returns true
            // for the selected profile.
            tab.Visible = false;

            UltraTabPageControl tabPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();

            // The user control must be the page's first child, because every handler reaches the
            // plug-in through TabPage.Controls[0].
            tabPage.Controls.Add(userControl);
            tab.TabPage = tabPage;

            // Both steps are needed: the tab goes into Tabs so it appears in the strip, and the
            // page goes into TabControl.Controls so it is parented and displayed.
            TabControl.Tabs.Add(tab);
            TabControl.Controls.Add(tabPage);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns DockManager and ToolbarsManager, which were
            // constructed with it, so disposing it releases both.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="form">Parent form</param>
        /// <param name="imageList">The image list.</param>
        /// <exception cref="ArgumentNullException">app</exception>
        public override void Init(App app, Form form, ImageList imageList)
        {
            // The loop below passes the App property, not the app argument, and the tree takes the
            // ImageList property; both are read after base.Init has run.
            base.Init(app, form, imageList);
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                // Tabs whose first page control is not an ITabPluginUserControl are skipped. Each
                // plug-in gets a null parent form, and its four events are routed to this
                // control's handlers.
                ITabPluginUserControl tabPluginUserControl = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
                if (tabPluginUserControl != null)
                {
                    tabPluginUserControl.Init(App, null, imageList);
                    tabPluginUserControl.TabPluginEvent += tabPlugin_TabPluginEvent;
                    tabPluginUserControl.DirtyEvent += OnDirty;
                    tabPluginUserControl.SaveChangesEvent += OnSave;
                    tabPluginUserControl.UndoChangesEvent += OnUndo;
                }
            }
            treeUIProfiles.ImageList = ImageList;
        }

        /// <summary>
        /// Overrides framework user control Deinitialize
        /// </summary>
        public override void Deinitialize()
        {
            // Mirrors Init: the same four handlers are removed before each plug-in's own
            // Deinitialize runs.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                ITabPluginUserControl tabPluginUserControl = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
                if (tabPluginUserControl != null)
                {
                    tabPluginUserControl.TabPluginEvent -= tabPlugin_TabPluginEvent;
                    tabPluginUserControl.DirtyEvent -= OnDirty;
                    tabPluginUserControl.SaveChangesEvent -= OnSave;
                    tabPluginUserControl.UndoChangesEvent -= OnUndo;
                    tabPluginUserControl.Deinitialize();
                }
            }

            // These two handlers were attached in InitializeComponent, not in Init, so they are
            // detached here separately.
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

            base.Deinitialize();
        }


        /// <summary>
        /// Overrides Management Application plugin Activate; called when the Management Application selects a new item in NavigationPane
        /// </summary>
        /// <param name="item">Selected item</param>
        public override void Activate(NavigationItem item)
        {
            base.Activate(item);

            // Clearing this means the next AfterSelect deactivates no plug-in left over from an
            // earlier activation, and TabControl_ActiveTabChanged does nothing until a selection
            // sets it again.
            lastActivatedTab = null;

            // Not forced: the server list is reloaded only when the pending refresh state holds
            // the Full flag.
            RefreshPlugin(false);
        }

        /// <summary>
        /// Overrides Management Application plugin Deactivate; called when the Management Application selects a new item in NavigationPane
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            if (lastActivatedTab != null)
            {
                // Only the last activated plug-in is deactivated; the cast assumes its control
                // implements ITabPluginUserControl.
                ITabPluginUserControl lastActivatedPlugin = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl;
                lastActivatedPlugin.Deactivate();

                lastActivatedTab = null;
            }
        }

        /// <summary>
        /// Refresh all plugins.
        /// </summary>
        private void RefreshPlugin(Boolean forceUpdate)
        {
            // RefreshStateGetAndReset returns the pending state and clears it, so one Full flag
            // causes at most one reload.
            RefreshStates refreshState = RefreshStateGetAndReset();
            if (refreshState.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                // The server collection is refreshed before the tree loads, so Load reads the new
                // list. The previous selection is then restored on the rebuilt nodes.
                StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.Refresh(true);
                treeUIProfiles.Load(true);
                treeUIProfiles.ReselectCurrentSelection();
            }
            else
            {
                // With no reload needed, only the selection is restored.
                treeUIProfiles.ReselectCurrentSelection();
            }
        }

        /// <summary>
        /// Overrides Management Application plugin ValidateAndSave
        /// </summary>
        /// <returns>True or False</returns>
        public override bool ValidateAndSave()
        {
            // Reaches the active plug-in through lastActivatedTab, which must be set, and whose
            // control must implement ITabPluginUserControlUIProfile.
            ITabPluginUserControlUIProfile tabPluginUIProfiles = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlUIProfile;
            try
            {
                using (new WaitCursor())
                {
                    // Only if dirty check it
                    if (!tabPluginUIProfiles.ValidateAndSave())
                        return false;
                    // If the plug-in's own ValidateAndSave returns false, the method returns false
                    // and nothing is sent. Otherwise the profile is sent with Update only when it
                    // reports IsDirty.
                    if (tabPluginUIProfiles.ManagementClientProfile != null && tabPluginUIProfiles.ManagementClientProfile.IsDirty)
                    {
                        tabPluginUIProfiles.ManagementClientProfile.Update();
                    }
                    return true;
                }
            }
            catch (ClientProfileUpdateException exception)
            {
                // This should not happen due to precautions taken
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exception.Message, this);
                // Returns false and leaves the edits in place, so the caller sees the save as
                // failed.
                return false;
            }
            catch (VmoException exception)
            {
                // When ShowExceptionCheck4Rethrow returns true, the exception propagates.
                // Otherwise execution falls through to the undo below.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(exception)) // Handle any application specific errors here
                    throw;
            }

            // Reached only after a VmoException that was not rethrown. Pending edits are undone,
            // the tree node and the plug-in are refreshed from the restored profile, and the
            // method still returns true.
            if (tabPluginUIProfiles.ManagementClientProfile != null && tabPluginUIProfiles.ManagementClientProfile.IsDirty)
            {
                tabPluginUIProfiles.ManagementClientProfile.Undo();
                treeUIProfiles.UpdateNode(tabPluginUIProfiles.ManagementClientProfile);
                tabPluginUIProfiles.RefreshData();
            }
            return true;
        }

        /// <summary>
        /// Overrides Management Application plugin RefreshData
        /// </summary>
        public override void RefreshData()
        {
            // Only the active plug-in is refreshed; before any selection has been handled, nothing
            // happens.
            if (lastActivatedTab != null)
                (lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl).RefreshData();
        }

        /// <summary>
        /// Overrides Management Application plugin ClearDirty (clear dirty flag on user control)
        /// </summary>
        public override void ClearDirty()
        {
            // The base dirty state is cleared first, then the active plug-in's state, if a plug-in
            // has been activated.
            base.ClearDirty();
            if (lastActivatedTab != null)
                (lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl).ClearDirty();
        }
        #endregion

        #region Plugin events

        /// <summary>
        /// Overrides Management Application plugin OnDirty event from user controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDirty(object sender, EventArgs e)
        {
            // OnDirty, OnSave and OnUndo are subscribed to every plug-in in Init. They forward the
            // sender and arguments unchanged to the base SetDirty, SaveChanges and UndoChanges.
            SetDirty(sender, e);
        }

        /// <summary>
        /// Overrides Management Application plugin OnSave event from user controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSave(object sender, SaveChangesEventArgs e)
        {
            SaveChanges(sender, e);
        }

        /// <summary>
        /// Overrides Management Application plugin OnUndo event from user controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnUndo(object sender, UndoChangesEventArgs e)
        {
            UndoChanges(sender, e);
        }
        #endregion

        /// <summary>
        /// Gets the toolbar manager for Developer.
        /// Default implementation creates an empty toolbar manager.
        /// </summary>
        /// <value>The toolbar manager.</value>
        public override object ToolbarManager
        {
            get
            {
                // Returns the designer-built manager, which holds the Action popup and the tools
                // keyed as in MenuItem.
                return ToolbarsManager;
            }
        }

        /// <summary>
        /// Exposes the designer-built dock manager that arranges the tree pane and the tab pane.
        /// </summary>
        public override object DockMan
        {
            get
            {
                return DockManager;
            }
        }
        #region Window events

        /// <summary>
        /// Toolbar button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Ignores clicks raised while UpdateActionMenu is changing tool states.
            if (_codeMenuUpdate) return;
            switch (e.Tool.Key)
            {
                case MenuItem.UIProfileAdd:
                    // Every profile command checks server read permission first; expand and
                    // collapse do not. Add, remove and copy also continue only when SaveChangesOk
                    // returns true. Rename does not call it, because the edit happens in the tree
                    // and is handled by treeUIProfiles_NameChanged.
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        return;
                    AddProfile();
                    break;
                case MenuItem.UIProfileRemove:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        return;
                    RemoveProfile();
                    break;
                case MenuItem.UIProfileRename:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    // Needs a selected node. UpdateActionMenu enables Rename only for non-default
                    // profile nodes.
                    treeUIProfiles.SelectedNodes[0].BeginEdit();
                    break;
                case MenuItem.UIProfileCopy:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        return;
                    CopyProfile();
                    break;
                case MenuItem.ExpandTree:
                    // Expand and Collapse are shown only for a focused organization node that has
                    // children, so a selected node exists here.
                    treeUIProfiles.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    treeUIProfiles.SelectedNodes[0].Expanded = false;
                    break;
            }
        }
        private void CopyProfile()
        {
            // The Tag cast assumes a profile node is selected; UpdateActionMenu enables Copy only
            // for those.
            ManagementClientProfile managementClientProfile = ((ManagementClientProfileInfoTree) treeUIProfiles.SelectedNodes[0].Tag).ManagementClientProfile;
            using (DialogAddUIProfile dialogAddUIProfile = new DialogAddUIProfile())
            {
                // The dialog's name check goes through DialogAddUIProfile_ValidateUIProfile, which
                // rejects names already in use.
                dialogAddUIProfile.ValidateUIProfile += DialogAddUIProfile_ValidateUIProfile;
                string copyFrom = UIProfileTree.GetProfileName(managementClientProfile);
                // Proposes a name derived by CopyName.GetCopyName from the source profile's name
                // and the existing collection, and prefills the source's description.
                dialogAddUIProfile.ProfileName = CopyName.GetCopyName(copyFrom, StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles);
                dialogAddUIProfile.ProfileDescription = managementClientProfile.Description;

                if (dialogAddUIProfile.ShowDialog() == DialogResult.OK)
                {
                    ManagementClientProfile managementClientProfileNew = new ManagementClientProfile(StaticApp.App.VmoClient.ManagementServer);
                    managementClientProfileNew.Name = dialogAddUIProfile.ProfileName.Trim();
                    managementClientProfileNew.Description = dialogAddUIProfile.ProfileDescription.Trim();
                    // The copy takes the trimmed dialog values and the source's SettingsXml, is
                    // created on the server, and is then selected after a forced reload so that
                    // its tree node exists.
                    managementClientProfileNew.SettingsXml = managementClientProfile.SettingsXml;
                    managementClientProfileNew.Create();
                    RefreshPlugin(true);
                    treeUIProfiles.SelectClientProfileNode(managementClientProfileNew);
                }
            }
        }

        private void RemoveProfile()
        {
            // The confirmation text is formatted with the short application name as {0} and the
            // selected node's text as {1}.
            string strText = string.Format(CultureInfo.CurrentCulture, UIProfileResource.MsgBoxRemoveUIProfile, OemResources.Instance.Manager.ApplicationNameShort, treeUIProfiles.SelectedNodes[0].Text);
            if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, strText, this))
            {
                // Repaints after the confirmation dialog closes, before the wait cursor is shown.
                Refresh();
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The profile is taken before the selection is cleared, because
                    // SelectClientProfileNode(null) changes SelectedNodes.
                    ManagementClientProfile managementClientProfile = ((ManagementClientProfileInfoTree) treeUIProfiles.SelectedNodes[0].Tag).ManagementClientProfile;
                    // Dirty state is cleared before the node is deselected. BeforeSelect prompts
                    // to save only when the active plug-in reports IsDirty.
                    ClearDirty();

                    treeUIProfiles.SelectClientProfileNode(null);
                    // The node is removed by profile Id before the server delete. The forced
                    // reload then rebuilds the tree, and the selection is cleared again on the new
                    // nodes.
                    treeUIProfiles.RemoveChildNodesByKey(managementClientProfile.Id);
                    managementClientProfile.Delete();
                    RefreshPlugin(true);
                    treeUIProfiles.SelectClientProfileNode(null);
                }
                finally
                {
                    // The finally block restores the cursor even if Delete or the reload throws.
                    Cursor = Cursors.Default;
                }
            }
        }

        private void AddProfile()
        {
            using (DialogAddUIProfile dialogAddUIProfile = new DialogAddUIProfile())
            {
                dialogAddUIProfile.ValidateUIProfile += DialogAddUIProfile_ValidateUIProfile;
                if (dialogAddUIProfile.ShowDialog() == DialogResult.OK)
                {
                    // New profiles start from the SettingsXml of the first profile flagged
                    // IsDefaultProfile.
                    ManagementClientProfile defaultUIProfile = StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.FirstOrDefault(f => f.IsDefaultProfile);
                    ManagementClientProfile managementClientProfile = new ManagementClientProfile(StaticApp.App.VmoClient.ManagementServer);
                    managementClientProfile.Name = dialogAddUIProfile.ProfileName.Trim();
                    managementClientProfile.Description = dialogAddUIProfile.ProfileDescription.Trim();
                    managementClientProfile.SettingsXml = defaultUIProfile.SettingsXml;
                    // After Create, a forced reload puts the new profile into the tree so it can
                    // be selected.
                    managementClientProfile.Create();
                    RefreshPlugin(true);
                    treeUIProfiles.SelectClientProfileNode(managementClientProfile);
                }
            }
        }

        private void DialogAddUIProfile_ValidateUIProfile(object sender, UIProfileEventArgs e)
        {
            // Throws ValidationManagementClientNameAlreadyExistException when an existing profile
            // has the same name. Equals is ordinal and case-sensitive, so "Guards" and "guards"
            // count as different names.
            if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.Any(f => f.Name.Equals(e.Name)))
                throw new ValidationManagementClientNameAlreadyExistException();
        }

        private void treeUIProfiles_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            // Tool states are recomputed for the current node before the "Action" popup opens at
            // the requested point.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // Control is hidden, so functionality should be hidden as well
            if (!Visible)
            {
                // While the control is hidden, every shortcut is cancelled.
                e.Cancel = true;
                return;
            }

            // Block shortcut menu when focus is on something else than tree view (VMS-1570)
            if (!treeUIProfiles.Focused)
            {
                // Del (remove) and F2 (rename) act only while the tree has focus. Other shortcuts,
                // such as Ctrl+N for add, still pass.
                if ((e.Tool.SharedProps.Shortcut == Shortcut.Del) || (e.Tool.SharedProps.Shortcut == Shortcut.F2))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Update context menu, also called from tab and tree
        /// </summary>
        public override void UpdateActionMenu()
        {
            // With the tree focused, the selected node's Tag sorts it into a profile node, an
            // organization node or neither. Without focus, every flag stays false, so only Add is
            // enabled and Expand and Collapse are hidden. Example: the default profile focused
            // gives Add and Copy enabled, Remove and Rename disabled, and Expand and Collapse
            // hidden.
            bool isOrganizationNode = false;              
            bool isUIProfileNode = false;
            ManagementClientProfileInfoTree tagManagementClientProfileInfoTree = null;
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode = null;
            bool isDefaultProfile = false;

            // Set around the state changes so ToolClick ignores clicks they raise.
            _codeMenuUpdate = true;
            if (treeUIProfiles.Focused)
            {
                if (treeUIProfiles.SelectedNodes.Count > 0)
                {
                    tagManagementClientProfileInfoTree = treeUIProfiles.SelectedNodes[0].Tag as ManagementClientProfileInfoTree;
                    if (tagManagementClientProfileInfoTree != null)
                    {
                        isUIProfileNode = true;
                        isDefaultProfile = tagManagementClientProfileInfoTree.ManagementClientProfile.IsDefaultProfile;
                    }
                    else
                        isOrganizationNode = treeUIProfiles.SelectedNodes[0].Tag is ManagementClientProfilesInfoTree;
                    ultraTreeNode = treeUIProfiles.SelectedNodes[0];
                }
            }
            else
            {
                if (treeUIProfiles.Nodes.Count > 0)
                {
                    ultraTreeNode = treeUIProfiles.Nodes[0];                    
                }
            }

            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.UIProfileAdd].SharedProps.Enabled = true;                 
            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.UIProfileCopy].SharedProps.Enabled = (isUIProfileNode);
            // The default profile can be copied but not removed or renamed.
            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.UIProfileRemove].SharedProps.Enabled = isUIProfileNode && !isDefaultProfile;
            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.UIProfileRename].SharedProps.Enabled = isUIProfileNode && !isDefaultProfile;            
            // Expand shows only for a focused, collapsed organization node with children; Collapse
            // has the same rule for an expanded node, so at most one of the two is visible.
            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.ExpandTree].SharedProps.Visible = (ultraTreeNode != null && !ultraTreeNode.Expanded) && (isOrganizationNode) && (ultraTreeNode.HasNodes) && treeUIProfiles.Focused;
            ToolbarsManager.Tools[VideoOS.Administration.AddIn.UserControlUIProfiles.MenuItem.CollapseTree].SharedProps.Visible = (ultraTreeNode != null && ultraTreeNode.Expanded) && (isOrganizationNode) && (ultraTreeNode.HasNodes) && treeUIProfiles.Focused;
            _codeMenuUpdate = false;
        }
        /// <summary>
        /// Selection changed in tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeUIProfiles_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // With no active tab, there is no plug-in whose changes could be lost.
            if (TabControl.ActiveTab == null)
                return;
            ITabPluginUserControl tabPluginUserControl = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (tabPluginUserControl.IsDirty)
            {
                // SaveChanges handles the dirty plug-in and reports the user's answer in
                // ButtonPressed. Only Cancel vetoes the selection; any other answer lets it go
                // ahead.
                SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                SaveChanges(tabPluginUserControl, saveChangesEventArgs);
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Selection changed in tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeUIProfiles_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // The wait cursor stays while tabs are hidden or shown and plug-ins are switched.
            using (new WaitCursor())
            {
                if (treeUIProfiles.SelectedNodes.Count > 0)
                {
                    UpdateActionMenu();

                    // Stays null for nodes that are not profiles, such as organization nodes; each
                    // plug-in's AcceptControls then decides visibility from that null.
                    ManagementClientProfile managementClientProfile = null;
                    if (treeUIProfiles.SelectedNodes[0].Tag is ManagementClientProfileInfoTree)
                    {
                        managementClientProfile = ((ManagementClientProfileInfoTree)treeUIProfiles.SelectedNodes[0].Tag).ManagementClientProfile;
                    }
                    if (lastActivatedTab != null)
                    {
                        ITabPluginUserControlUIProfile lastActivatedPlugin = lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControlUIProfile;
                        // The previous plug-in is deactivated before visibility is recomputed; the
                        // cast assumes it implements ITabPluginUserControlUIProfile.
                        lastActivatedPlugin.Deactivate();
                        lastActivatedTab = null;
                    }
                    for (int i = 0; i < TabControl.Tabs.Count; i++)
                    {
                        UltraTab tab = TabControl.Tabs[i];
                        ITabPluginUserControlUIProfile tabPluginUserControlServer = tab.TabPage.Controls[0] as ITabPluginUserControlUIProfile;
                        if (tabPluginUserControlServer != null)
                        {
                            // Tabs whose control is not an ITabPluginUserControlUIProfile keep
                            // their current visibility.
                            tab.Visible = tabPluginUserControlServer.AcceptControls(managementClientProfile);
                        }
                    }


                    // Whichever tab is active after the visibility changes becomes
                    // lastActivatedTab, and its plug-in is activated.
                    lastActivatedTab = TabControl.ActiveTab;
                    if (lastActivatedTab == null)
                        throw new TabPluginApplicationException("There should ALWAYS be an active tab-plugin!");

                    ITabPluginUserControlUIProfile tabPluginUserControl = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControlUIProfile;
                    tabPluginUserControl.Activate();

                }
            }
        }

        /// <summary>
        /// Select profile on specific node
        /// </summary>
        /// <param name="managementClientProfile">Profile to select.</param>
        private void SelectUIProfile(ManagementClientProfile managementClientProfile)
        {
            // Selects the tree node of the given profile, which raises the same selection handling
            // as a user click.
            treeUIProfiles.SelectClientProfileNode(managementClientProfile);
        }
        /// <summary>
        /// Switch tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_ActiveTabChanging(object sender, ActiveTabChangingEventArgs e)
        {
            // This event is only invoked when a tab is selected by the user either
            // using the cursor/mouse or by keyboard commands.  It stops tab switching.
            if (TabControl.ActiveTab == null)
                return;
            // Same save prompt as treeUIProfiles_BeforeSelect, applied to tab switches: Cancel
            // keeps the current tab.
            ITabPluginUserControl tabPluginUserControl = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
            if (tabPluginUserControl.IsDirty)
            {
                SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);
                SaveChanges(tabPluginUserControl, saveChangesEventArgs);
                if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }
        /// <summary>
        /// Switch tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            // Acts only after a selection has set lastActivatedTab. The previous plug-in is
            // deactivated and the new one activated and recorded; if the new tab holds no plug-in,
            // lastActivatedTab keeps the earlier tab.
            if (lastActivatedTab != null)
            {
                ITabPluginUserControl previousTabUsercontrol = e.PreviousActiveTab != null ? e.PreviousActiveTab.TabPage.Controls[0] as ITabPluginUserControl : null;
                if (previousTabUsercontrol != null)
                    previousTabUsercontrol.Deactivate();
                ITabPluginUserControl tabUsercontrol = e.Tab != null ? e.Tab.TabPage.Controls[0] as ITabPluginUserControl : null;
                if (tabUsercontrol != null)
                {
                    tabUsercontrol.Activate();
                    lastActivatedTab = e.Tab;
                }
            }
        }

        private void tabPlugin_TabPluginEvent(object sender, TabPluginInEventArgs e)
        {
            // NameChanged updates the tree node only when Data is a ManagementClientProfile.
            // Navigate passes Data on as NavigateFrameworkUserControlEventArgs, or null for any
            // other type. RefreshTree re-sorts the tree only.
            if (e.EventType == BuiltInTabPluginEventTypes.NameChanged)
            {
                if (e.Data is ManagementClientProfile)
                {
                    ManagementClientProfile serverTreeElement = (ManagementClientProfile)e.Data;
                    treeUIProfiles.UpdateNode(serverTreeElement);
                }
            }
            else if (e.EventType == BuiltInTabPluginEventTypes.Navigate)
            {
                OnNavigate(sender, e.Data as NavigateFrameworkUserControlEventArgs);
            }
            else if (e.EventType == BuiltInTabPluginEventTypes.RefreshTree)
            {
                //The node texts are expected to have been updated outside the tree - we therefore 
                //Trigger sorting of the tree only and not the actual texts
                treeUIProfiles.SortTree();
            }
        }

        /// <summary>
        /// Name changed via tree
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void treeUIProfiles_NameChanged(object Sender, NameChangedEventArgs e)
        {
            // Handles renames made in the tree for profile nodes only. If a tab has already stored
            // the same name, nothing happens. Otherwise the new name is set on the profile, the
            // node and the active plug-in are refreshed, and the base SaveChanges(false) runs.
            if (e.Obj is ManagementClientProfileInfoTree)
            {
                ManagementClientProfile managementClientProfile = (e.Obj as ManagementClientProfileInfoTree).ManagementClientProfile;
                if (managementClientProfile.Name != e.Name) //Check if tab has already updated the name in backend
                {
                    managementClientProfile.Name = e.Name;
                    treeUIProfiles.UpdateNode(managementClientProfile);
                    if (TabControl.ActiveTab != null)
                    {
                        ITabPluginUserControl lastActivatedPlugin = TabControl.ActiveTab.TabPage.Controls[0] as ITabPluginUserControl;
                        lastActivatedPlugin.RefreshData();
                    }
                    SaveChanges(false);
                }
            }
        }
        /// <summary>
        /// Tree got focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeUIProfiles_Enter(object sender, EventArgs e)
        {
            // The menu states depend on whether the tree has focus, so they are recomputed on both
            // Enter and Leave.
            UpdateActionMenu();
        }

        /// <summary>
        /// Tree lost focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeUIProfiles_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }
        /// <summary>
        /// F1 shortcut key pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The direct cast assumes the active tab's first control is a
            // TabPluginUserControlUIProfile. A null HelpTopic is passed to ShowHelpTopic as an
            // empty topic.
            TabPluginUserControlUIProfile userControlPlugin = (TabPluginUserControlUIProfile)TabControl.ActiveTab.TabPage.Controls[0];
            if (userControlPlugin.HelpTopic == null)
            {
                CorporateHelp.Instance.ShowHelpTopic("");
                return;
            }
            CorporateHelp.Instance.ShowHelpTopic(userControlPlugin.HelpTopic);
        }
        #endregion

        /// <summary>
        /// The designer method builds a tree sorted ascending through TreeSortComparer, a
        /// bottom-oriented tab control, two dock panes and the Action tools with shortcuts Ctrl+N
        /// (add), Del (remove) and F2 (rename). It attaches the tree, tab and toolbar event
        /// handlers used above.
        /// </summary>
        [ExcludeFromCodeCoverage]
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoOS.Administration.AddIn.UserControlUIProfiles));
            Infragistics.Win.UltraWinTree.Override _TreeUIProfilesOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane windowDockingArea1_Dockable_Control_0_Content_Pane = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
            Infragistics.Win.UltraWinDock.DockableControlPane TreeUIProfiles_Instance = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane windowDockingArea3_Dockable_Control_0_Content_Pane = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
            Infragistics.Win.UltraWinDock.DockableControlPane TabControl_Instance = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileRemove");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCopyUIProfile");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileAdd");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileRemove");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUIProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCopyUIProfile");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlUIProfileInfo = new VideoOS.Administration.AddIn.UserControlUIProfileInfo();
            this.treeUIProfiles = new VideoOS.Administration.Controls.UIProfileTree();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeUIProfiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.windowDockingArea4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl3
            // 
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Controls.Add(this.userControlUIProfileInfo);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // userControlUIProfileInfo
            // 
            resources.ApplyResources(this.userControlUIProfileInfo, "userControlUIProfileInfo");
            this.userControlUIProfileInfo.BackColor = System.Drawing.SystemColors.Control;
            this.userControlUIProfileInfo.ManagementClientProfile = null;
            this.userControlUIProfileInfo.Name = "userControlUIProfileInfo";
            // 
            // treeUIProfiles
            // 
            this.treeUIProfiles.HideSelection = false;
            resources.ApplyResources(this.treeUIProfiles, "treeUIProfiles");
            this.treeUIProfiles.Name = "treeUIProfiles";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _TreeUIProfilesOverride.SelectedNodeAppearance = appearance1;
            _TreeUIProfilesOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _TreeUIProfilesOverride.SortComparer = treeSortComparer1;
            this.treeUIProfiles.Override = _TreeUIProfilesOverride;
            this.treeUIProfiles.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.treeUIProfiles.SettingsKey = "UserControlUIProfiles.treeUIProfiles";
            this.treeUIProfiles.Enter += new System.EventHandler(this.treeUIProfiles_Enter);
            this.treeUIProfiles.Leave += new System.EventHandler(this.treeUIProfiles_Leave);
            this.treeUIProfiles.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeUIProfiles_AfterSelect);
            this.treeUIProfiles.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeUIProfiles_BeforeSelect);
            this.treeUIProfiles.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeUIProfiles_NameChanged);
            this.treeUIProfiles.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.treeUIProfiles_ShowPopup);
            // 
            // TabControl
            // 
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.ultraTabPageControl3);
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            ultraTab1.Appearance = appearance2;
            ultraTab1.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            this.TabControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.TabControl_ActiveTabChanging);
            this.TabControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.TabControl_ActiveTabChanged);
            this.TabControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // DockManager
            // 
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            windowDockingArea1_Dockable_Control_0_Content_Pane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            windowDockingArea1_Dockable_Control_0_Content_Pane.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
            TreeUIProfiles_Instance.Control = this.treeUIProfiles;
            TreeUIProfiles_Instance.Key = "TreeUIProfiles";
            TreeUIProfiles_Instance.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
            TreeUIProfiles_Instance.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            TreeUIProfiles_Instance.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(TreeUIProfiles_Instance, "dockableControlPane1");
            windowDockingArea1_Dockable_Control_0_Content_Pane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            TreeUIProfiles_Instance});
            windowDockingArea1_Dockable_Control_0_Content_Pane.Size = new System.Drawing.Size(282, 376);
            windowDockingArea3_Dockable_Control_0_Content_Pane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            TabControl_Instance.Control = this.TabControl;
            TabControl_Instance.Key = "TabControl";
            TabControl_Instance.OriginalControlBounds = new System.Drawing.Rectangle(88, 136, 200, 100);
            TabControl_Instance.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            TabControl_Instance.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(TabControl_Instance, "dockableControlPane2");
            windowDockingArea3_Dockable_Control_0_Content_Pane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            TabControl_Instance});
            windowDockingArea3_Dockable_Control_0_Content_Pane.Size = new System.Drawing.Size(297, 376);
            windowDockingArea3_Dockable_Control_0_Content_Pane.UnfilledSize = new System.Drawing.Size(100, 357);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            windowDockingArea1_Dockable_Control_0_Content_Pane,
            windowDockingArea3_Dockable_Control_0_Content_Pane});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TransparentLayeredWindow;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance3.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance3, "appearance16");
            appearance3.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance3;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2007;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ultraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool3.SharedPropsInternal");
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool6.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool7.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool1.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool3.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool4.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            appearance4.Image = ((object)(resources.GetObject("appearance12.Image")));
            resources.ApplyResources(appearance4.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance4, "appearance12");
            appearance4.ForceApplyResources = "FontData|";
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            buttonTool7.SharedPropsInternal.MergeOrder = 5;
            buttonTool7.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            buttonTool7.ForceApplyResources = "SharedPropsInternal";
            appearance5.Image = ((object)(resources.GetObject("appearance13.Image")));
            resources.ApplyResources(appearance5.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance5, "appearance13");
            appearance5.ForceApplyResources = "FontData|";
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance5;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            buttonTool8.SharedPropsInternal.MergeOrder = 5;
            buttonTool8.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool8.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            buttonTool9.SharedPropsInternal.MergeOrder = 5;
            buttonTool9.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool9.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            buttonTool10.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
            buttonTool11.ForceApplyResources = "SharedPropsInternal";
            appearance6.Image = ((object)(resources.GetObject("appearance21.Image")));
            resources.ApplyResources(appearance6.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance6, "appearance21");
            appearance6.ForceApplyResources = "FontData|";
            buttonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool2.SharedPropsInternal");
            buttonTool12.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.treeUIProfiles);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.TabControl);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // windowDockingArea4
            // 
            this.windowDockingArea4.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
            this.windowDockingArea4.Name = "windowDockingArea4";
            this.windowDockingArea4.Owner = this.DockManager;
            // 
            // UserControlUIProfiles
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea4);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlUIProfiles";
            resources.ApplyResources(this, "$this");
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeUIProfiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.windowDockingArea4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
