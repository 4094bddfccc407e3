/*
 * Runs the client-profile administration screen: a docked tree of profiles beside a tab control of
 * per-section editor panels, plus a popup action menu. The constructor builds one tab per licensed
 * profile section and adds a fixed view-layouts tab, and Init routes each panel's dirty, save and
 * undo events into the base control. Selecting a tree node decides which tabs are visible,
 * deactivates the previous panel and activates the current one. That panel is recorded in
 * lastActivatedTab, which later calls such as Deactivate, RefreshData, ClearDirty and
 * ValidateAndSave use. Toolbar actions create, copy, delete or rename profiles and then reload the
 * tree, and UpdateActionMenu enables those actions from the selection, focus and a licensed
 * profile limit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Every tab panel is located as TabPage.Controls[0] of its tab. The methods below depend on
    /// the panel being the first child of its page.
    /// </summary>
    public class UserControlClientProfiles : VideoOS.Administration.Client.FrameworkUserControl
    {
        /// <summary>
        /// Tab whose panel has been activated and not yet deactivated, or null when none is. Tree
        /// selection and tab switches set it, and Activate and Deactivate of this control clear it.
        /// ActiveTabChanged switches panels only while this is non-null, so tab changes before the
        /// first tree selection activate nothing.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTab lastActivatedTab = null;
        /// <summary>
        /// True only while UpdateActionMenu is writing tool Enabled and Visible states.
        /// ToolbarsManager_ToolClick returns at once while it is set, so tool events raised during
        /// that update run no action.
        /// </summary>
        private bool _codeMenuUpdate = false;
        /// <summary>
        /// Passed as the first format argument of the remove confirmation message in
        /// ToolbarsManager_ToolClick.
        /// </summary>
        private string ClientName;
        /// <summary>
        /// Designer container that owns the dock and toolbar managers. Dispose releases it.
        /// </summary>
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
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private VideoOS.Administration.Controls.ClientProfileTree treeClientProfiles;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        private UserControlClientProfileInfo userControlClientProfileInfo1;

        public UserControlClientProfiles()
        {
            // InitializeComponent must run first, because the tool keys and dock panes looked up
            // below are created there. The two tree captions are then replaced with resource
            // strings.
            InitializeComponent();
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionExpandTree"].SharedProps)).Caption = (string)(VideoOS.Administration.AddIn.Properties.AddInResources.ExpandNode);
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionColapseTree"].SharedProps)).Caption = (string)(VideoOS.Administration.AddIn.Properties.AddInResources.CollapseNode);
            // The add, copy, remove and rename captions are resource format strings. Each is
            // filled with the smart client display name from the OEM resources and formatted with
            // the current culture.
            global::System.Globalization.CultureInfo currentCulture = global::System.Globalization.CultureInfo.CurrentCulture;
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionClientProfileAdd"].SharedProps)).Caption = string.Format(currentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.ClientProfileAddMenuItem, VideoOS.Common.Integration.OemResources.Instance.SmartClient.ClientName);
            global::System.Globalization.CultureInfo currentCulture1 = global::System.Globalization.CultureInfo.CurrentCulture;
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionCopyClientProfile"].SharedProps)).Caption = string.Format(currentCulture1, VideoOS.Administration.AddIn.Properties.AddInResources.ClientProfileCopyMenuItem, VideoOS.Common.Integration.OemResources.Instance.SmartClient.ClientName);
            global::System.Globalization.CultureInfo currentCulture2 = global::System.Globalization.CultureInfo.CurrentCulture;
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionClientProfileRemove"].SharedProps)).Caption = string.Format(currentCulture2, VideoOS.Administration.AddIn.Properties.AddInResources.ClientProfileRemoveMenuItem, VideoOS.Common.Integration.OemResources.Instance.SmartClient.ClientName);
            global::System.Globalization.CultureInfo currentCulture3 = global::System.Globalization.CultureInfo.CurrentCulture;
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)(((Infragistics.Win.UltraWinToolbars.ToolsCollectionBase)(ToolbarsManager.Tools))["ActionClientProfileRename"].SharedProps)).Caption = string.Format(currentCulture3, VideoOS.Administration.AddIn.Properties.AddInResources.ClientProfileRenameMenuItem, VideoOS.Common.Integration.OemResources.Instance.SmartClient.ClientName);
            // DockAreas[0] is the left area holding the tree pane, because dockAreaPane1 is added
            // first in InitializeComponent. Its first pane title is formatted with the client
            // name.
            global::System.Globalization.CultureInfo currentCulture4 = global::System.Globalization.CultureInfo.CurrentCulture;
            ((Infragistics.Win.UltraWinDock.DockableGroupPane)(DockManager.DockAreas[0])).Panes[0].Text = string.Format(currentCulture4, VideoOS.Administration.AddIn.Properties.AddInResources.ClientProfiles, VideoOS.Common.Integration.OemResources.Instance.SmartClient.ClientName);
            // Each section of the profile specification may become one generic editor tab,
            // appended in specification order after the designer's info tab.
            ClientProfileSpecification specification = new ClientProfileSpecification();
            foreach (ClientProfileSectionSpecification sectionSpec in specification.Sections)
            {
                // A section whose App value is neither "MC" nor "All" gets no tab.
                if (sectionSpec.App != "MC" && sectionSpec.App != "All")
                    continue;

                // A section with a null or empty Feature always gets a tab. Any other section gets
                // one only when the feature manager reports its feature as licensed.
                if (string.IsNullOrEmpty(sectionSpec.Feature) || StaticApp.App.FeatureManager.IsFeatureLicensed(sectionSpec.Feature))
                {
                    UserControlClientProfileGeneric userControl = new UserControlClientProfileGeneric(sectionSpec);
                    AddDynaicUsercontrol(sectionSpec.LocalizedName, sectionSpec.Image, userControl);
                }
            }

            // The view-layouts tab is added after the loop, so it always comes after every generic
            // tab.
            UserControlClientProfileViewLayouts viewLayoutsUserControl =
                new UserControlClientProfileViewLayouts();
            AddDynaicUsercontrol(VideoOS.Administration.AddIn.Properties.ClientProfileResources.TabViewLayouts, VideoOS.Administration.AddIn.Properties.Resources.ClientProfileViewLayouts,
                                 viewLayoutsUserControl);

            // Only tab 0, the designer-created info tab, starts visible. For example, with three
            // accepted sections there are five tabs, and indices 1 to 4 stay hidden until a tree
            // selection runs AcceptControls on them.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                TabControl.Tabs[i].Visible = (i == 0);
            }
            // Making tab 0 active gives treeClientProfiles_AfterSelect an ActiveTab to record and
            // activate on the first selection.
            TabControl.Tabs[0].Active = true;
        }

        /// <summary>
        /// Creates ai dynamic user control added to tree/tabs.
        /// </summary>
        /// <param name="name">the name of dynamic user control to be added to tree/tabs</param>
        /// <param name="image">the image of dynamic user control to be added to tree/tabs</param>
        /// <param name="userControl">the dynamic user control already created and to be placed inside of tab</param>
        private void AddDynaicUsercontrol(string name, System.Drawing.Bitmap image, System.Windows.Forms.Control userControl)
        {
            // Layout is suspended on both the panel and its page while they are wired together. It
            // is resumed at the end without forcing an immediate layout pass.
            userControl.SuspendLayout();
            // Fill makes the panel take up the whole tab page.
            userControl.Dock = System.Windows.Forms.DockStyle.Fill;

            Infragistics.Win.UltraWinTabControl.UltraTab tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
            tab.Text = name;
            // A null image leaves the tab's default appearance unchanged.
            if (image != null)
            {
                tab.Appearance.Image = image;
            }
            // New tabs start hidden; treeClientProfiles_AfterSelect decides their visibility from
            // the selected profile.
            tab.Visible = false;

            Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPage = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            tabPage.SuspendLayout();
            // The panel becomes Controls[0] of the new page, which is the position every other
            // method reads it from.
            tabPage.Controls.Add(userControl);

            // The tab is linked to its page before it joins the Tabs collection.
            tab.TabPage = tabPage;
            TabControl.Tabs.Add(tab);

            // The page must also be added to the tab control's own Controls so that it is parented
            // and can be displayed.
            TabControl.Controls.Add(tabPage);

            userControl.ResumeLayout(false);
            tabPage.ResumeLayout(false);
        }

        /// <summary>
        /// Inits client profiles.
        /// </summary>
        /// <param name="app">The App</param>
        /// <param name="form">The Form</param>
        /// <param name="imageList">a list of images that can be used in the client profiles tree</param>
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            // Base initialization runs first. The tab panels are then initialized with App and its
            // offline configuration manager.
            base.Init(app, form, imageList);

            // Each tab whose Controls[0] implements ITabPluginUserControl is initialized and gets
            // its four events routed to this control. Tabs whose first child does not implement
            // the interface are skipped.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                VideoOS.Administration.Client.ITabPluginUserControl tabPlugin = TabControl.Tabs[i].TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
                if (tabPlugin != null)
                {
                    // Every panel receives the same image list that was passed to this control.
                    tabPlugin.Init(App, App.ServerManager.OfflineConfigurationManager, imageList);
                    tabPlugin.TabPluginEvent += new VideoOS.Administration.Client.TabPluginEventHandler(tabPlugin_TabPluginEvent);
                    tabPlugin.DirtyEvent += new VideoOS.Administration.Client.DirtyEventHandler(OnDirty);
                    tabPlugin.SaveChangesEvent += new VideoOS.Administration.Client.SaveChangesEventHandler(OnSave);
                    tabPlugin.UndoChangesEvent += new VideoOS.Administration.Client.UndoChangesEventHandler(OnUndo);
                }
            }

            // The tree uses the ImageList held by the base control rather than the parameter
            // directly.
            treeClientProfiles.ImageList = ImageList;
        }

        /// <summary>
        /// Deactivates client profiles. 
        /// </summary>
        public override void Deinitialize()
        {
            // Mirrors Init. The same four handlers are removed from each plugin panel before that
            // panel is deinitialized.
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                VideoOS.Administration.Client.ITabPluginUserControl tabPlugin = TabControl.Tabs[i].TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
                if (tabPlugin != null)
                {
                    // Removing with a newly created delegate works because delegates for the same
                    // method on the same target compare equal.
                    tabPlugin.TabPluginEvent -= new VideoOS.Administration.Client.TabPluginEventHandler(tabPlugin_TabPluginEvent);
                    tabPlugin.DirtyEvent -= new VideoOS.Administration.Client.DirtyEventHandler(OnDirty);
                    tabPlugin.SaveChangesEvent -= new VideoOS.Administration.Client.SaveChangesEventHandler(OnSave);
                    tabPlugin.UndoChangesEvent -= new VideoOS.Administration.Client.UndoChangesEventHandler(OnUndo);
                    tabPlugin.Deinitialize();
                }
            }
            // The toolbar handlers attached in InitializeComponent are detached before base
            // teardown runs.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);

            base.Deinitialize();
        }

        /// <summary>
        /// Activates a <see cref="T:VideoOS.Administration.Client.NavigationItem"/> item
        /// </summary>
        /// <param name="item">The <see cref="T:VideoOS.Administration.Client.NavigationItem"/> item to activate</param>
        public override void Activate(VideoOS.Administration.Client.NavigationItem item)
        {
            // The reset that follows makes the reselect skip Deactivate on the old panel.
            // RefreshPlugin(false) reloads or reselects the tree, and that re-enters
            // treeClientProfiles_AfterSelect, which activates the current panel again.
            base.Activate(item);
            lastActivatedTab = null; // set this parameter to null after select other client profile, make sure activity of tab plugin is called during tree selection.
            RefreshPlugin(false);
        }

        /// <summary>
        /// Deactivates the client profiles.        
        /// </summary>
        public override void Deactivate()
        {
            // Only the recorded panel is deactivated. When no panel is active, only the base
            // deactivation runs.
            base.Deactivate();

            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Deactivate();
                lastActivatedTab = null;
            }
        }

        /// <summary>
        /// Refresh currently active tab plugin, reload camdates
        /// </summary>
        private void RefreshPlugin(bool forceUpdate)
        {
            // RefreshStateGetAndReset reads the pending refresh flags and clears them, so a
            // pending Full flag causes just one full reload.
            RefreshStates state = RefreshStateGetAndReset();
            // A full reload happens when the Full bit is set or the caller forces it. Add, copy
            // and delete force it so that new or removed nodes appear.
            if (((state & RefreshStates.Full) == RefreshStates.Full) || forceUpdate)
            {
                // all items including the entire tree should be re-initialized 
                treeClientProfiles.Load(true);
            }
            else
            {
                // Without a full reload, the current node is selected again, which re-runs the
                // selection handlers and the panel activation.
                treeClientProfiles.ReselectCurrentSelection();
            }
        }

        /// <summary>
        /// Attempts to save the changes made on the client profiles.
        /// </summary>
        /// <returns><c>true</c> if the client profiles change have been saved, otherwise <c>false</c></returns>
        public override bool ValidateAndSave()
        {
            // Only the panel in lastActivatedTab is validated and saved; other tabs are not
            // consulted.
            VideoOS.Administration.Client.ITabPluginUserControlClientProfile tabPluginUserControlClientProfile = lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlClientProfile;

            // We are only working with the active tab
            try
            {
                // The wait cursor is disposed whenever the block is left, whether by a return or
                // by an exception.
                using (new VideoOS.Common.Controls.WaitCursor())
                {
                    // If the panel's own validation fails, false is returned and the profile
                    // object is left untouched.
                    if (tabPluginUserControlClientProfile.ValidateAndSave() == false)
                    {
                        return false;
                    }

                    // Update is sent to the server only when the panel holds a profile and that
                    // profile reports unsaved changes.
                    if (null != tabPluginUserControlClientProfile.SmartClientProfile && tabPluginUserControlClientProfile.SmartClientProfile.IsDirty)
                    {
                        tabPluginUserControlClientProfile.SmartClientProfile.Update();
                    }

                    return true;
                }
            }
            catch (global::VideoOS.Management.VmoClient.ClientProfileUpdateException err)
            {
                // An update rejection is shown as an error and false is returned, so the edits
                // stay pending in the panel.
                global::VideoOS.Common.Controls.Utils.ShowMessageAsError(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, err.Message, this);
                return false;
            }
            catch (VideoOS.Management.VmoClient.VmoException err)
            {
                // Any other VmoException is passed to the application's exception display. The
                // exception is rethrown only if that call returns true; otherwise execution
                // continues to the rollback below.
                if (VideoOS.Administration.Client.StaticApp.App.ShowExceptionCheck4Rethrow(err) == true)
                {
                    throw;
                }
            }

            // After a swallowed VmoException, a dirty profile is rolled back with Undo, its tree
            // node and the panel are refreshed, and true is returned.
            if (null != tabPluginUserControlClientProfile.SmartClientProfile && tabPluginUserControlClientProfile.SmartClientProfile.IsDirty)
            {
                tabPluginUserControlClientProfile.SmartClientProfile.Undo();
                treeClientProfiles.UpdateNode(tabPluginUserControlClientProfile.SmartClientProfile);
                tabPluginUserControlClientProfile.RefreshData();
            }

            return true;
        }

        /// <summary>
        /// Refresh data on active tab.
        /// </summary>
        public override void RefreshData()
        {
            // calling refresh on the tab currently active
            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
            }
        }

        /// <summary>
        /// Calling clear all dirty flags on all tabs
        /// </summary>
        public override void ClearDirty()
        {
            // The base dirty state is cleared first, then only the active panel's state; inactive
            // tabs are not touched.
            base.ClearDirty();

            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).ClearDirty();
            }
        }

        /// <summary>
        /// This is called when the user control contains unsaved information 
        /// meaning the user will be prompted for specifying if he/she wants 
        /// to save the changes made before proceeding with other tasks on the screen.
        /// </summary>
        /// <param name="sender">Sender of the OnDirty event</param>
        /// <param name="e">Arguments for the OnDirty event</param>
        public void OnDirty(object sender, System.EventArgs e)
        {
            // Panel dirty notifications go to the base SetDirty with the panel as sender.
            SetDirty(sender, e);
        }

        /// <summary>
        /// Called when the save operation is initiated by the user, e.g. 
        /// clicks OK with unsaved changes.
        /// Will be called when the App receives a request to Save All from
        /// the input handling 
        /// </summary>
        /// <param name="sender">Sender of the OnSave event</param>
        /// <param name="e">Arguments for the OnSave event</param>
        public void OnSave(object sender, VideoOS.Administration.Client.SaveChangesEventArgs e)
        {
            // Save requests from a panel are handled by the base SaveChanges with the panel's
            // arguments.
            SaveChanges(sender, e);
        }

        /// <summary>
        /// Called when the user deliberatly or 
        /// inadvertently (closing the panel in which the user control is
        /// located) chooses not to save unsaved changes.
        /// In this case the sender must undo the changes made, 
        /// and restore it self and its user control to the 
        /// same state as when the UserControl was activated.
        /// </summary>
        /// <param name="sender">Sender of the OnUndo event</param>
        /// <param name="e">Arguments for the OnUndo event</param>		
        public void OnUndo(object sender, VideoOS.Administration.Client.UndoChangesEventArgs e)
        {
            // Undo requests from a panel are handled by the base UndoChanges with the panel's
            // arguments.
            UndoChanges(sender, e);
        }

        //----------------------------------------------------------
        //  TOOLBARS ACTIONS

        #region Toolbars Actions

        /// <summary>
        /// Gets toolbar manager.
        /// </summary>
        public override object ToolbarManager
        {
            // Exposes the toolbars manager to the framework as an untyped object.
            get
            {
                return ToolbarsManager;
            }
        }
        /// <summary>
        /// Gets dock manager.
        /// </summary>
        public override object DockMan
        {
            // Exposes the dock manager to the framework as an untyped object.
            get
            {
                return DockManager;
            }
        }

        /// <summary>
        /// These keys must match the ButtonTool keys created in InitializeComponent exactly,
        /// including the "ActionColapseTree" spelling. Otherwise the switch cases and the Tools
        /// lookups will not find their tools.
        /// </summary>
        private static class MenuItem
        {
            public const string ClientProfileAdd = "ActionClientProfileAdd";
            public const string ClientProfileRemove = "ActionClientProfileRemove";
            public const string ClientProfileRename = "ActionClientProfileRename";
            public const string ExpandTree = "ActionExpandTree";
            public const string CollapseTree = "ActionColapseTree";
            public const string ClientProfileCopy = "ActionCopyClientProfile";
        }

        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Clicks raised while UpdateActionMenu is setting tool states are ignored.
            if (_codeMenuUpdate)
            {
                return;
            }
            switch (e.Tool.Key)
            {
                case MenuItem.ClientProfileAdd:
                    {
                        // Each profile-changing action first calls the server read-permission
                        // check, passing this control.
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        // SaveChangesOk gives pending edits a chance to be resolved first. When it
                        // returns false, the action is abandoned.
                        if (!SaveChangesOk())
                            break;

                        using (DialogAddClientProfile dialog = new DialogAddClientProfile())
                        {
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                // A new profile starts from the settings of the profile flagged as
                                // the default.
                                SmartClientProfile clientProfileToClone =
                                    VideoOS.Administration.Client.StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.FirstOrDefault(
                                        f => f.IsDefaultProfile);
                                SmartClientProfile newClientProfile =
                                    new SmartClientProfile(VideoOS.Administration.Client.StaticApp.App.
                                                               VmoClient.ManagementServer);
                                // Only SettingsXml is copied. The name and description come from
                                // the dialog with surrounding whitespace trimmed.
                                newClientProfile.SettingsXml = clientProfileToClone.SettingsXml;

                                newClientProfile.Name = dialog.ProfileName.Trim();
                                newClientProfile.Description = dialog.ProfileDescription.Trim();
                                // After Create, a forced reload rebuilds the tree so that the new
                                // node exists before it is selected.
                                newClientProfile.Create();

                                RefreshPlugin(true);
                                treeClientProfiles.SelectClientProfileNode(newClientProfile);
                            }
                        }
                        break;
                    }

                case MenuItem.ClientProfileRemove:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        if (!SaveChangesOk())
                            break;

                        // The confirmation text is formatted with ClientName and the selected
                        // node's text. Any answer other than Yes cancels the removal.
                        string msg = string.Format(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.ClientProfileResources.MsgBoxRemoveClientProfile, ClientName,
                                                   treeClientProfiles.SelectedNodes[0].Text);
                        if (DialogResult.Yes != VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(VideoOS.Common.Integration.OemResources.Instance.Manager.ApplicationName, msg, this))
                            break;

                        // The control is repainted before the delete call runs.
                        Refresh();
                        ((VideoOS.Administration.Controls.ClientProfileInfoTree)(treeClientProfiles.SelectedNodes[0].Tag)).ClientProfile.Delete();
                        // The tree is reloaded without the deleted profile, and the selection is
                        // then cleared by passing null.
                        RefreshPlugin(true);
                        treeClientProfiles.SelectClientProfileNode(null);
                        break;
                    }

                case MenuItem.ClientProfileRename:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        // Starts in-place label editing. The committed name arrives through
                        // treeClientProfiles_NameChanged, which assigns it and saves.
                        treeClientProfiles.SelectedNodes[0].BeginEdit();
                        break;
                    }

                case MenuItem.ClientProfileCopy:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);

                        if (!SaveChangesOk())
                            break;

                        // The source is the selected profile. Copy is enabled only when a profile
                        // node is selected and the limit is not reached.
                        SmartClientProfile clientProfileToCopy =
                          ((VideoOS.Administration.Controls.ClientProfileInfoTree)
                           treeClientProfiles.SelectedNodes[0].Tag).ClientProfile;

                        using (DialogAddClientProfile dialog = new DialogAddClientProfile())
                        {
                            // The dialog is prefilled with a name from GetCopyName, checked
                            // against the existing profiles, and with the source description. The
                            // user may edit both before confirming.
                            string baseName = ClientProfileTree.GetProfileName(clientProfileToCopy);
                            dialog.ProfileName = VideoOS.Administration.Controls.CopyName.GetCopyName(baseName, VideoOS.Administration.Client.StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles);
                            dialog.ProfileDescription = clientProfileToCopy.Description;

                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                SmartClientProfile newClientProfile =
                                    new SmartClientProfile(VideoOS.Administration.Client.StaticApp.App.
                                                               VmoClient.ManagementServer);
                                // The copy takes the source's settings, so it differs from a new
                                // profile only in where its settings come from.
                                newClientProfile.SettingsXml = clientProfileToCopy.SettingsXml;

                                newClientProfile.Name = dialog.ProfileName.Trim();
                                newClientProfile.Description = dialog.ProfileDescription.Trim();
                                newClientProfile.Create();

                                RefreshPlugin(true);
                                treeClientProfiles.SelectClientProfileNode(newClientProfile);
                            }
                        }
                        break;
                    }

                case MenuItem.ExpandTree:
                    {
                        // Expands the selected node. UpdateActionMenu shows this tool only for a
                        // collapsed folder node that has children.
                        treeClientProfiles.SelectedNodes[0].Expanded = true;
                        break;
                    }

                case MenuItem.CollapseTree:
                    {
                        // Collapses the selected node. This tool is shown only for an expanded
                        // folder node that has children.
                        treeClientProfiles.SelectedNodes[0].Expanded = false;
                        break;
                    }
            }
        }
        /// <summary>
        /// Updates the action menu.
        /// </summary>
        private void treeClientProfiles_ShowPopup(object Sender, VideoOS.Administration.Controls.TreeShowPopupEventArgs e)
        {
            // Tool states are recomputed before the "Action" popup appears at the point given by
            // the event.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        /// <summary>
        /// Called before a Shortcut Key is processed.
        /// </summary>
        /// <param name="sender">The <see cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager"/> that raised the event.</param>
        /// <param name="e">?</param>
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // While this control is hidden, every shortcut is cancelled, so Ctrl+N, Del and F2
            // cannot act on a screen that is not shown.
            if (Visible == false)
            {
                e.Cancel = true;
                return;
            }

            // Test if it is treeClientProfiles that has the focus
            if (!treeClientProfiles.Focused)
            {
                // Disable specific keys when it is not the tree that has the focus
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    // Del and F2 are the Remove and Rename shortcuts, and they are cancelled
                    // unless the tree has focus. That keeps them working in a tab's editor fields;
                    // other shortcuts such as Ctrl+N still pass.
                    e.Cancel = true;
                }
                //else leave the key to be handled afterwards
            }
            //else leave the key to be handled afterwards
        }

        /// <summary>
        /// Updates the available items in the action menu in the toolbar manager according to current selection and permissions
        /// </summary>
        public override void UpdateActionMenu()
        {
            // All flags start false. With no focused tree or no selection, only Add can be
            // enabled.
            bool folder = false;
            bool smartClientProfile = false;
            ClientProfileInfoTree clientProfileInfo = null;
            UltraTreeNode currentNode = null;
            bool isDefaultClientProfile = false;
            bool isMaxClientProfilesCreated = false;

            // check if I reach the mz configuration.
            int clientProfilesLimit;
            // The profile limit comes from a licensed feature parameter and is applied only if it
            // parses as an integer and the tree has a root. Profiles are counted as children of
            // Nodes[0]; with a limit of 5 and five children, 5 >= 5 disables Add and Copy.
            if (int.TryParse(StaticApp.App.FeatureManager.GetFeatureParameterValue(
                "SmartClientProfiles", "SmartClientProfilesLimit"), out clientProfilesLimit) && treeClientProfiles.Nodes != null && treeClientProfiles.Nodes.Count > 0 && treeClientProfiles.Nodes[0].Nodes != null)
            {
                isMaxClientProfilesCreated = treeClientProfiles.Nodes[0].Nodes.Count >= clientProfilesLimit;
            }

            // Set before any tool state changes so that ToolbarsManager_ToolClick ignores events
            // raised during the update.
            _codeMenuUpdate = true;

            // The selection is considered only while the tree has focus. Otherwise currentNode is
            // the root and folder stays false, which hides Expand and Collapse.
            if (treeClientProfiles.Focused)
            {
                if (treeClientProfiles.SelectedNodes.Count > 0)
                {
                    clientProfileInfo = treeClientProfiles.SelectedNodes[0].Tag as ClientProfileInfoTree;
                    if (clientProfileInfo != null)
                    {
                        smartClientProfile = true;
                        // The default profile can be copied, but it cannot be removed or renamed.
                        isDefaultClientProfile = clientProfileInfo.ClientProfile.IsDefaultProfile;
                    }
                    else
                    {
                        // A non-profile node counts as a folder only when its Tag is a
                        // ClientProfilesInfoTree.
                        folder = treeClientProfiles.SelectedNodes[0].Tag is ClientProfilesInfoTree;
                    }

                    currentNode = treeClientProfiles.SelectedNodes[0];
                }
            }
            else
            {
                if (treeClientProfiles.Nodes.Count > 0)
                {
                    currentNode = treeClientProfiles.Nodes[0];
                }
            }

            // At or over the limit, both Add and Copy are disabled whatever is selected.
            if (isMaxClientProfilesCreated)
            {
                ToolbarsManager.Tools[MenuItem.ClientProfileAdd].SharedProps.Enabled = false;
                ToolbarsManager.Tools[MenuItem.ClientProfileCopy].SharedProps.Enabled = false;
            }
            else
            {
                ToolbarsManager.Tools[MenuItem.ClientProfileAdd].SharedProps.Enabled = true;
                // Below the limit, Copy additionally requires a selected profile node.
                ToolbarsManager.Tools[MenuItem.ClientProfileCopy].SharedProps.Enabled = smartClientProfile;
            }

            // Remove and Rename need a selected profile that is not the default one.
            ToolbarsManager.Tools[MenuItem.ClientProfileRemove].SharedProps.Enabled = smartClientProfile && !isDefaultClientProfile;
            ToolbarsManager.Tools[MenuItem.ClientProfileRename].SharedProps.Enabled = smartClientProfile && !isDefaultClientProfile;

            // Expand and Collapse depend on the node's Expanded state in opposite ways, so at most
            // one of them is visible at a time.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = currentNode != null && !currentNode.Expanded && folder && currentNode.HasNodes && treeClientProfiles.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = currentNode != null && currentNode.Expanded && folder && currentNode.HasNodes && treeClientProfiles.Focused;

            // Cleared only after every tool state has been written.
            _codeMenuUpdate = false;
        }
        #endregion

        //----------------------------------------------------------
        //  TREE AND TAB OPERATION ACTIONS

        #region Tree and Tab Operatation Actions
        /// <summary>
        /// Handling change on selected client profile in tree
        /// </summary>
        private void treeClientProfiles_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // With no active tab there is no panel whose edits could be lost.
            if (TabControl.ActiveTab == null)
                return;

            // If the active panel has unsaved edits, a save prompt runs with both flags set. If
            // the user presses Cancel, the selection change is cancelled and the current node and
            // its edits are kept.
            VideoOS.Administration.Client.ITabPluginUserControl tabPlugin = TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;

            if (tabPlugin.IsDirty)
            {
                VideoOS.Administration.Client.SaveChangesEventArgs eSave = new VideoOS.Administration.Client.SaveChangesEventArgs(true, true);
                SaveChanges(tabPlugin, eSave);
                if (eSave.ButtonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Handling user selecting another client profile in tree: update tabs accordingly
        /// </summary>
        private void treeClientProfiles_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // The wait cursor covers deactivating the old panel, recomputing tab visibility and
            // activating the new panel.
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                // An empty selection changes neither the menu nor the tabs.
                if (treeClientProfiles.SelectedNodes.Count > 0)
                {
                    UpdateActionMenu();

                    SmartClientProfile clientProfileSelected = null;
                    // Folder nodes leave clientProfileSelected null, and that null is what each
                    // panel's AcceptControls receives.
                    if (treeClientProfiles.SelectedNodes[0].Tag is ClientProfileInfoTree)
                    {
                        clientProfileSelected = ((ClientProfileInfoTree)(treeClientProfiles.SelectedNodes[0].Tag)).ClientProfile; //Might be NULL if empty folder
                    }

                    //Deactivate the old
                    if (lastActivatedTab != null)
                    {
                        // The old panel is deactivated and lastActivatedTab is cleared before any
                        // visibility change. ActiveTabChanged therefore does nothing if hiding
                        // tabs moves the active tab during the loop.
                        VideoOS.Administration.Client.ITabPluginUserControlClientProfile tabPlugin = lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlClientProfile;
                        tabPlugin.Deactivate();
                        lastActivatedTab = null;
                    }

                    //Update tab visibility
                    for (int i = 0; i < TabControl.Tabs.Count; i++)
                    {
                        // Each plugin tab is shown only if its panel accepts the selected profile.
                        // Tabs whose first child does not implement the interface keep their
                        // visibility.
                        Infragistics.Win.UltraWinTabControl.UltraTab tab = TabControl.Tabs[i];
                        VideoOS.Administration.Client.ITabPluginUserControlClientProfile tabPlugin = tab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlClientProfile;
                        if (tabPlugin != null)
                        {
                            tab.Visible = tabPlugin.AcceptControls(clientProfileSelected);
                        }
                    }

                    //Activate the new
                    lastActivatedTab = TabControl.ActiveTab;
                    // The tab that is active after the visibility pass becomes the recorded tab. A
                    // null active tab at this point is raised as an application exception.
                    if (lastActivatedTab == null)
                    {
                        throw new VideoOS.Common.Integration.Exceptions.TabPluginApplicationException("There should ALWAYS be an active tab-plugin!");
                    }
                    VideoOS.Administration.Client.ITabPluginUserControlClientProfile tabPluginActive = TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlClientProfile;
                    // The activation happens here, once, rather than through ActiveTabChanged.
                    tabPluginActive.Activate();
                }
            }
        }

        /// <summary>
        /// Selects the tree node for the given profile by delegating to the tree.
        /// </summary>
        private void SelectClientProfile(SmartClientProfile clientProfile)
        {
            treeClientProfiles.SelectClientProfileNode(clientProfile);
        }

        #endregion

        #region Tab event handling
        /// <summary>
        /// Validate possible changes when another tab is selected
        /// </summary>
        private void TabControl_ActiveTabChanging(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventArgs e)
        {
            // Does the same save check as treeClientProfiles_BeforeSelect, applied to tab
            // switches. Cancel keeps the current tab active.
            if (TabControl.ActiveTab == null)
                return;

            VideoOS.Administration.Client.ITabPluginUserControl tabPluginFrom = TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;

            if (tabPluginFrom.IsDirty)
            {
                VideoOS.Administration.Client.SaveChangesEventArgs eSave = new VideoOS.Administration.Client.SaveChangesEventArgs(true, true);
                SaveChanges(tabPluginFrom, eSave);
                if (eSave.ButtonPressed == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handle Activate/Deactivate for TabPlugins
        /// </summary>
        private void TabControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
            // Panels are switched only after a tree selection has recorded a tab. The previous
            // panel is deactivated, and the new one is activated and recorded.
            if (lastActivatedTab != null)
            {
                if ((e.PreviousActiveTab != null) && (e.PreviousActiveTab.TabPage.Controls[0] is VideoOS.Administration.Client.ITabPluginUserControl))
                    (e.PreviousActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Deactivate();
                // If the new tab's first child does not implement the plugin interface, nothing is
                // activated and lastActivatedTab keeps the old tab.
                if ((e.Tab != null) && (e.Tab.TabPage.Controls[0] is VideoOS.Administration.Client.ITabPluginUserControl))
                {
                    (e.Tab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Activate();
                    lastActivatedTab = e.Tab;
                }
            }
        }

        /// <summary>
        /// Handle plugin event from a tab plugin
        /// </summary>
        private void tabPlugin_TabPluginEvent(System.Object sender, VideoOS.Administration.Client.TabPluginInEventArgs e)
        {
            // Event types are Guid values, so they are matched with when guards instead of
            // constant case labels. Unknown types fall through with no action.
            switch (e.EventType)
            {
                case Guid eventType when eventType == VideoOS.Administration.Client.BuiltInTabPluginEventTypes.NameChanged:
                    // A rename reported by a panel refreshes that profile's tree node, but only
                    // when Data is a SmartClientProfile.
                    if (e.Data is SmartClientProfile)
                    {
                        SmartClientProfile clientProfile = (SmartClientProfile)e.Data;
                        treeClientProfiles.UpdateNode(clientProfile);
                    }
                    break;

                case Guid eventType when eventType == VideoOS.Administration.Client.BuiltInTabPluginEventTypes.Navigate:
                    // Navigation requests are forwarded to the base. The argument is null when
                    // Data is not a NavigateFrameworkUserControlEventArgs.
                    base.OnNavigate(sender, e.Data as VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs);
                    break;
                case Guid eventType when eventType == VideoOS.Administration.Client.BuiltInTabPluginEventTypes.RefreshTree:
                    // Re-sorts the tree so that changed names take their ordered place.
                    treeClientProfiles.SortTree();
                    break;
            }
        }

        private void treeClientProfiles_NameChanged(object Sender, VideoOS.Administration.Controls.NameChangedEventArgs e)
        {
            // Only renames of profile nodes are handled; renaming any other node is ignored here.
            if ((e.Obj is VideoOS.Administration.Controls.ClientProfileInfoTree))
            {
                SmartClientProfile clientProfile = (e.Obj as VideoOS.Administration.Controls.ClientProfileInfoTree).ClientProfile;
                // An edit that leaves the name unchanged causes no update or save.
                if (clientProfile.Name != e.Name)
                {
                    // The new name is set on the profile, shown in the tree and in the active
                    // panel, and then saved through the base SaveChanges overload.
                    clientProfile.Name = e.Name;
                    treeClientProfiles.UpdateNode(clientProfile);
                    if (TabControl.ActiveTab != null)
                    {
                        ((TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl) as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
                    }

                    SaveChanges(false);
                }
            }
        }
        /// <summary>
        /// Tool states depend on whether the tree has focus, so they are recomputed when focus
        /// enters it.
        /// </summary>
        private void treeClientProfiles_Enter(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// They are recomputed again when focus leaves the tree.
        /// </summary>
        private void treeClientProfiles_Leave(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }
        #endregion

        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help is requested from the active tab's panel, which is cast directly to the
            // client-profile tab panel type.
            VideoOS.Administration.Client.TabPluginUserControlClientProfile selectedTab = (VideoOS.Administration.Client.TabPluginUserControlClientProfile)TabControl.ActiveTab.TabPage.Controls[0];
            // A null help topic is shown as an empty topic string.
            if (selectedTab.HelpTopic == null)
            {
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic("");
            }
            else
            {
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic(selectedTab.HelpTopic);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true; the base Dispose always
            // runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlClientProfiles));
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileRemove");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCopyClientProfile");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileAdd");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileRemove");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionClientProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCopyClientProfile");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlClientProfileInfo1 = new VideoOS.Administration.AddIn.UserControlClientProfileInfo();
            this.treeClientProfiles = new VideoOS.Administration.Controls.ClientProfileTree();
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
            ((System.ComponentModel.ISupportInitialize)(this.treeClientProfiles)).BeginInit();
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
            this.ultraTabPageControl3.Controls.Add(this.userControlClientProfileInfo1);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // userControlClientProfileInfo1
            // 
            resources.ApplyResources(this.userControlClientProfileInfo1, "userControlClientProfileInfo1");
            this.userControlClientProfileInfo1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlClientProfileInfo1.Name = "userControlClientProfileInfo1";
            this.userControlClientProfileInfo1.SmartClientProfile = null;
            // 
            // treeClientProfiles
            // 
            this.treeClientProfiles.HideSelection = false;
            resources.ApplyResources(this.treeClientProfiles, "treeClientProfiles");
            this.treeClientProfiles.Name = "treeClientProfiles";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            override1.SelectedNodeAppearance = appearance1;
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = treeSortComparer1;
            this.treeClientProfiles.Override = override1;
            this.treeClientProfiles.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.NearItem;
            this.treeClientProfiles.SettingsKey = "UserControlDevices.treeClientProfiles";
            this.treeClientProfiles.NameChanged += new EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeClientProfiles_NameChanged);
            this.treeClientProfiles.ShowPopup += new EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.treeClientProfiles_ShowPopup);
            this.treeClientProfiles.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeClientProfiles_AfterSelect);
            this.treeClientProfiles.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeClientProfiles_BeforeSelect);
            this.treeClientProfiles.Enter += new System.EventHandler(this.treeClientProfiles_Enter);
            this.treeClientProfiles.Leave += new System.EventHandler(this.treeClientProfiles_Leave);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.ultraTabPageControl3);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.RightTop;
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
            // dockAreaPane1
            // 
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.Default;
            dockAreaPane1.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
            dockableControlPane1.Control = this.treeClientProfiles;
            dockableControlPane1.Key = "TreeDevices";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(282, 376);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.Default;
            dockableControlPane2.Control = this.TabControl;
            dockableControlPane2.Key = "TabControl";
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(88, 136, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(297, 376);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(100, 357);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.WindowListIcon;
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            appearance3.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance3.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance3.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance3, "appearance16");
            appearance3.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance3;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.HotTracking;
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
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar.DockedColumn = 0;
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar.DockedRow = 0;
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar, "ultraToolbar1");
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            FrameworkUserControl_Toolbars_Menus_Main_Menu_Bar});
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
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.treeClientProfiles);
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
            // UserControlClientProfiles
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
            this.Name = "UserControlClientProfiles";
            resources.ApplyResources(this, "$this");
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeClientProfiles)).EndInit();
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
