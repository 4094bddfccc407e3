/*
 * Hosts the administration page that lists time profiles in a tree and shows the selected one in a
 * calendar or sun clock details panel. Selecting a node routes the profile through SetTimeProfile
 * into one of two tabs, and edits in either panel mark the node dirty. ValidateAndSave writes the
 * panel values back into the stored currentTimeProfile and calls Update on it. The Action popup
 * menu, toolbar shortcuts and tree events lead to add, edit, delete, rename, expand and collapse
 * actions. Add, edit, rename and selection changes first pass through the inherited SaveChangesOk
 * check.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using Infragistics.Win.UltraWinToolbars;
using ImageList = System.Windows.Forms.ImageList;
using VideoOS.Common.Controls;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Administration.AddIn
{
    public class UserControlTimeProfiles : FrameworkUserControl
    {
        /// <summary>
        /// Tab keys given to the two tabs in InitializeComponent; the selection code switches tabs
        /// by index (0 calendar, 1 sun clock) rather than by these keys.
        /// </summary>
        private const string SunClockDocAreaKey = "SunClock";
        private const string InfragisticDocAreaKey = "Infragistic";

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private TimeProfileTree treeTimeProfiles;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private UserControlTimeProfileInfo userControlTimeProfileInfo;
        private UserControlSunClockTimeProfileInfo userControlSunClockTimeProfileInfo1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        /// <summary>
        /// Profile currently shown in the details panel and the one ValidateAndSave writes back;
        /// null means nothing is to be saved.
        /// </summary>
        private TimeProfile currentTimeProfile = null;
        /// <summary>
        /// Tool keys for the Action menu; each value must equal a ButtonTool or PopupMenuTool key
        /// created in InitializeComponent, including the spelling "ActionColapseTree".
        /// </summary>
        private static class MenuItem
        {
            internal const string Action = "Action";

            internal const string ActionTimeProfileAdd = "ActionTimeProfileAdd";
            internal const string ActionSunClockTimeProfileAdd = "ActionSunClockTimeProfileAdd";
            internal const string ActionTimeProfileEdit = "ActionTimeProfileEdit";
            internal const string ActionTimeProfileDelete = "ActionTimeProfileDelete";
            internal const string ActionTimeProfileRename = "ActionTimeProfileRename";

            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
        }
        /// <summary>
        /// Set when a sun clock profile is selected with Ctrl held and passed to the sun clock edit
        /// dialog; nothing in this class sets it back to false.
        /// </summary>
        bool _showAllAppointmentsButton;

        public UserControlTimeProfiles()
        {
            InitializeComponent();
            // The literal keys here are the same strings as MenuItem.ExpandTree and
            // MenuItem.CollapseTree, so the captions land on those two tools.
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = AddInResources.CollapseNode.ToString();
        }

        ///<summary>
        ///Gets UltraToolbarsManager that belong to the UserControl
        ///</summary>
        public override object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        ///<summary>
        ///Gets UltraDockManager that belong to the UserControl
        ///</summary>
        public override object DockMan
        {
            get { return DockManager; }
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            // The tree uses the image list that base.Init stores, so base.Init must run first.
            this.treeTimeProfiles.ImageList = this.ImageList;

            // Only the calendar details control receives App here; the sun clock control keeps the
            // null App set in InitializeComponent.
            userControlTimeProfileInfo.App = app;
        }

        public override void Deinitialize()
        {
            base.Deinitialize();

            // Detaches the two toolbar handlers attached in InitializeComponent so the toolbar
            // manager no longer calls into this control after deinitialization.
            this.ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick -= new ToolClickEventHandler(this.ToolbarsManager_ToolClick);

            userControlTimeProfileInfo.Cleanup();
        }

        /// <summary>Returns the configuration item types needed to be monitored to keep this user control up to date.
        /// An empty list should be returned if the user control does not need to be updated when configuration
        /// items are updated.</summary>
        /// <returns>Configuration item types supported</returns>
        public override Type[] GetTablesOfInterest()
        {
            // Empty list: this page does not ask to be refreshed when configuration items change.
            return new Type[]
            {
            };
        }

        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            // Cleared before the refresh so that ValidateAndSave has no profile to write until a
            // node selection calls SetTimeProfile again.
            currentTimeProfile = null;
            RefreshPlugin(false);
        }



        public override void Deactivate()
        {
            currentTimeProfile = null;
            base.Deactivate();
        }
        

        private void RefreshPlugin(bool forceUpdate)
        {
            // Reads the pending refresh flags and clears them, so a Full flag causes a single
            // reload only.
            FrameworkUserControl.RefreshStates refreshState = RefreshStateGetAndReset();
            if (refreshState.HasFlag(FrameworkUserControl.RefreshStates.Full) || forceUpdate)
            {
                // Full reload of the tree from the management server; callers force this after an
                // add or delete so the new or removed node shows.
                treeTimeProfiles.Load(App.VmoClient.ManagementServer, true);
            }
            else
            {
                // Without a full refresh the tree keeps its nodes and only re-applies the current
                // selection.
                treeTimeProfiles.ReselectCurrentSelection();
            }
        }



        public override bool ValidateAndSave()
        {
            try
            {
                using (new WaitCursor())
                {
                    // At most one of these casts succeeds; if currentTimeProfile is null or
                    // another type, neither branch runs and the method returns true without
                    // saving.
                    var calendarTimeProfilet = currentTimeProfile as CalendarTimeProfile;
                    var sunClockimeProfile = currentTimeProfile as SunClockTimeProfile;

                    if (calendarTimeProfilet != null)
                    {
                        calendarTimeProfilet.Name = userControlTimeProfileInfo.NameOfProfile;
                        calendarTimeProfilet.Description = userControlTimeProfileInfo.Description;
                        calendarTimeProfilet.DefinitionXml = userControlTimeProfileInfo.TimeXml;
                        calendarTimeProfilet.Update();
                        treeTimeProfiles.UpdateTimeProfileNode(calendarTimeProfilet);
                    }
                    else if (sunClockimeProfile != null)
                    {
                        // The sun clock definition is rebuilt from the panel's sunrise and sunset
                        // offsets, coordinate string and time zone id, then serialized with ToXml
                        // into DefinitionXml.
                        TimeProfileSunClockDefinition sunClockDefintion = new TimeProfileSunClockDefinition(userControlSunClockTimeProfileInfo1.SunriseOffset, userControlSunClockTimeProfileInfo1.SunsetOffset, userControlSunClockTimeProfileInfo1.CoordinateString, userControlSunClockTimeProfileInfo1.TimeZoneInfo.Id);                        
                        sunClockimeProfile.Name = userControlSunClockTimeProfileInfo1.NameOfProfile;
                        sunClockimeProfile.Description = userControlSunClockTimeProfileInfo1.Description;
                        sunClockimeProfile.DefinitionXml = sunClockDefintion.ToXml();
                        sunClockimeProfile.Update();
                        treeTimeProfiles.UpdateTimeProfileNode(sunClockimeProfile);                        
                    }
                }
                return true;
            }
            catch (TimeProfileRenameException)
            {
                // By this point the profile's Name already holds the new value from the panel, so
                // the message shows the rejected name.
                string message = String.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxTimeProfileRename, currentTimeProfile.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                // A rename failure is the only path that returns false; the profile keeps its
                // edited values in this case.
                return false;
            }
            catch (TimeProfileUpdateException)
            {
                // After an update failure control falls through to the undo block below and the
                // method still returns true.
                string message = String.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxTimeProfileUpdate, currentTimeProfile.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
            }
            catch (VmoException e)
            {
                // When the application chooses not to rethrow, control also falls through to the
                // undo block.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(e))
                {
                    throw;
                }
            }

            // Reached only after a caught exception: unsaved edits are undone and the panel and
            // tree node are redrawn from the restored values.
            if (currentTimeProfile != null && currentTimeProfile.IsDirty)
            {
                currentTimeProfile.Undo();
                SetTimeProfile(currentTimeProfile);
                treeTimeProfiles.UpdateTimeProfileNode(currentTimeProfile);
            }
            return true;
        }

        public override void RefreshData()
        {
            // Discards unsaved edits on the selected profile and redraws the panel and node;
            // non-profile nodes (Tag not a TimeProfile) are left alone.
            if (treeTimeProfiles.SelectedNodes.Count > 0 && treeTimeProfiles.SelectedNodes[0].Tag is TimeProfile)
            {
                TimeProfile timeProfile = (TimeProfile)treeTimeProfiles.SelectedNodes[0].Tag;
                {
                    if (timeProfile.IsDirty)
                        timeProfile.Undo();
                    SetTimeProfile(timeProfile);
                    treeTimeProfiles.UpdateTimeProfileNode(timeProfile);
                }
            }
        }

        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The tool key selects the action; keys not listed in the switch are ignored.
            string id = e.Tool.Key;

            switch (id)
            {
                case MenuItem.ActionTimeProfileAdd:
                    // Every profile action starts with the server read permission check from the
                    // application object.
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    // Add, edit and rename go ahead only when the inherited SaveChangesOk check
                    // passes, so pending edits on the current profile are handled first.
                    if (!SaveChangesOk())
                        break;
                    ActionTimeProfileAdd();
                    break;

                case MenuItem.ActionSunClockTimeProfileAdd:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    ActionSunClockTimeProfileAdd();
                    break;

                case MenuItem.ActionTimeProfileEdit:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    ActionTimeProfileEdit();
                    break;

                case MenuItem.ActionTimeProfileDelete:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    // Delete does not call SaveChangesOk; it assumes a selected node whose Tag is
                    // a TimeProfile and then rejects anything that is neither calendar nor sun
                    // clock.
                    TimeProfile timeProfile = (TimeProfile)treeTimeProfiles.SelectedNodes[0].Tag;
                    CalendarTimeProfile calendarTimeProfile = timeProfile as CalendarTimeProfile;
                    SunClockTimeProfile sunClockTimeProfileprofile = timeProfile as SunClockTimeProfile;
                    if (calendarTimeProfile == null && sunClockTimeProfileprofile == null)
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidTimeProfile, this);
                        break;
                    }
                    // A profile still referenced by a role is not deleted; CheckTimeProfileUses
                    // has already shown the reason.
                    if (CheckTimeProfileUses(timeProfile))
                        break;

                    ActionTimeProfileDelete(timeProfile, calendarTimeProfile, sunClockTimeProfileprofile);

                    break;

                case MenuItem.ActionTimeProfileRename:
                    StaticApp.App.CheckServerGenericReadPermission(this);
                    if (!SaveChangesOk())
                        break;
                    treeTimeProfiles.SelectedNodes[0].BeginEdit();
                    break;

                case MenuItem.ExpandTree:
                    // Expand and collapse act on the first selected node; UpdateActionMenu shows
                    // these tools only when that node has children and the tree is focused.
                    treeTimeProfiles.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    treeTimeProfiles.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        private void ActionTimeProfileDelete(TimeProfile TimeProfile, CalendarTimeProfile calendarTimeProfile, SunClockTimeProfile sunclockTimeProfile)
        {
            // The neighbor is looked up before deletion, while the node still exists, so selection
            // can move to it after the reload.
            TimeProfile nextOrPreviousTimeProfile = treeTimeProfiles.GetNextOrPreviousTimeProfileNode(TimeProfile);
            string message = String.Format(CultureInfo.InvariantCulture, AddInResources.MsgBoxDeleteTimeProfile, TimeProfile.Name);
            if (Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this) == DialogResult.Yes)
            {
                // Repaints the control so the closed confirmation box is cleared before the wait
                // cursor and server calls.
                Refresh();
                try
                {
                    using (new WaitCursor())
                    {
                        if (calendarTimeProfile != null)
                            calendarTimeProfile.Delete();
                        else if (sunclockTimeProfile != null)
                            sunclockTimeProfile.Delete();
                        // Saves through the base class and then forces a full tree reload so the
                        // deleted node disappears before the neighbor is selected.
                        SaveChanges(true);
                        RefreshPlugin(true);
                        treeTimeProfiles.SelectTimeProfileNode(nextOrPreviousTimeProfile);
                    }
                }
                catch (RemoveNonExistingTimeProfileException)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidTimeProfile, this);
                }
                catch (VmoException e)
                {
                    if (StaticApp.App.ShowExceptionCheck4Rethrow(e))
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and shows an error when the profile is referenced by a role, either as its
        /// default time profile or inside role permissions. The two queries run in that order, and
        /// the second query runs only when the first finds no matching role. Each returned id is
        /// matched against the role list to get a name, so ids with no matching role add nothing
        /// and do not block deletion. Example: the first query returns two ids and one matches a
        /// role named Operators; the message is the header line plus 'Operators', and the method
        /// returns true.
        /// </summary>
        private bool CheckTimeProfileUses(TimeProfile timeProfile)
        {
            bool inUse = false;
            StringBuilder message = new StringBuilder();
            Guid[] guids = StaticApp.App.ServerManager.QueryRolesForDefaultTimeProfile(timeProfile.Id);
            if (guids != null && guids.Length != 0)
            {
                message.AppendLine(AddInResources.MsgBoxTimeProfileUsedAsDefault);
                foreach (Guid guid in guids)
                {
                    foreach (Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
                    {
                        if (role.Id == guid)
                        {
                            message.AppendLine(String.Format(CultureInfo.CurrentCulture, "'{0}'", role.Name));
                            inUse = true;
                            break;
                        }
                    }
                }
            }
            // If the timeProfile is used as default, show the message and return
            if (inUse)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message.ToString(), this);
                return true;
            }
            // Reset for the second check, which covers permissions that reference the profile
            // rather than default time profile use.
            inUse = false;
            message = new StringBuilder();
            guids = StaticApp.App.ServerManager.QueryRolesForPermissionsWithTimeProfile(timeProfile.Id);
            if (guids != null && guids.Length != 0)
            {
                message.AppendLine(AddInResources.MsgBoxTimeProfileUsedInAttributes);
                foreach (Guid guid in guids)
                {
                    foreach (Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
                    {
                        if (role.Id == guid)
                        {
                            message.AppendLine(String.Format(CultureInfo.CurrentCulture, "'{0}'", role.Name));
                            inUse = true;
                            break;
                        }
                    }
                }
            }
            if (inUse)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message.ToString(), this);
                return true;
            }
            return false;
        }

        private void ActionTimeProfileEdit()
        {
            // Assumes a selected node whose Tag is a TimeProfile; the menu enables Edit only in
            // that case.
            TimeProfile timeProfile = (TimeProfile)treeTimeProfiles.SelectedNodes[0].Tag;
            var calendarTimeProfile = timeProfile as CalendarTimeProfile;
            var sunClockTimeProfile = timeProfile as SunClockTimeProfile;
            if (calendarTimeProfile != null)
            {
                // The dialog is filled from the calendar profile's current values and also given
                // the profile itself.
                using (DialogAddEditTimeProfile dlg = new DialogAddEditTimeProfile(App))
                {
                    try
                    {
                        dlg.AddingTimeProfile = false;
                        dlg.TimeProfileInfo.NameOfProfile = calendarTimeProfile.Name;
                        dlg.TimeProfileInfo.Description = calendarTimeProfile.Description;
                        dlg.TimeProfileInfo.TimeXml = calendarTimeProfile.DefinitionXml;
                        dlg.TimeProfileInfo.TimeProfile = calendarTimeProfile;
                        // On OK the tree node is redrawn and selected again so the details panel
                        // shows the dialog's result.
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            treeTimeProfiles.UpdateTimeProfileNode(calendarTimeProfile);
                            treeTimeProfiles.SelectTimeProfileNode(calendarTimeProfile);
                        }
                    }
                    finally
                    {
                        // Cleanup runs whether or not the dialog succeeds, before the dialog is
                        // disposed.
                        dlg.TimeProfileInfo.Cleanup();
                    }
                }
            }
            else if (sunClockTimeProfile != null)
            {
                using (DialogAddEditSunClockTimeProfile dlg = new DialogAddEditSunClockTimeProfile(App))
                {
                    dlg.AddingSunClockTimeProfile = false;
                    // Carries the Ctrl selection flag into the dialog; the add path always hides
                    // this button.
                    dlg.ShowAllAppointmentsButton = _showAllAppointmentsButton;
                    dlg.TimeProfileInfo.NameOfProfile = sunClockTimeProfile.Name;
                    dlg.TimeProfileInfo.Description = sunClockTimeProfile.Description;
                    dlg.TimeProfileInfo.TimeXml = sunClockTimeProfile.DefinitionXml;
                    dlg.TimeProfileInfo.SunClockTimeProfile = sunClockTimeProfile;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        treeTimeProfiles.UpdateTimeProfileNode(sunClockTimeProfile);
                        treeTimeProfiles.SelectTimeProfileNode(sunClockTimeProfile);
                    }
                }

            }
        }

        private void ActionSunClockTimeProfileAdd()
        {
            using (DialogAddEditSunClockTimeProfile dlg = new DialogAddEditSunClockTimeProfile(App))
            {
                // Starts from the dialog's default name and adds a zero-padded three-digit suffix,
                // trying 1 to 999 until no existing profile has that name. Example: with "X 001"
                // and "X 002" taken, tries 1 and 2 collide and try 3 gives "X 003".
                string newTimeProfileName = dlg.TimeProfileInfo.NameOfProfile;
                int num = 1;
                bool ok = false;
                for (; num < 1000 && !ok; num++)
                {
                    // PadLeft(3, '0') turns 7 into "007", giving suffixes of the same width up to
                    // 999.
                    newTimeProfileName = dlg.TimeProfileInfo.NameOfProfile + " " + num.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');
                    ok = true;
                    foreach (TimeProfile TimeProfile in App.VmoClient.ManagementServer.TimeProfiles)
                    {
                        if (ok)
                        {
                            ok = (TimeProfile.Name != newTimeProfileName);
                        }
                    }
                }

                dlg.ShowAllAppointmentsButton = false;

                dlg.AddingSunClockTimeProfile = true;
                dlg.TimeProfileInfo.NameOfProfile = newTimeProfileName;
                // A new sun clock profile starts with an empty coordinate string and the machine's
                // local time zone.
                dlg.TimeProfileInfo.CoordinateString = "";
                dlg.TimeProfileInfo.SelectTimeZone(TimeZoneInfo.Local);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Full reload so the newly created profile appears before the tree selects it.
                    RefreshPlugin(true);
                    treeTimeProfiles.SelectTimeProfileNode(dlg.TimeProfileInfo.SunClockTimeProfile);
                }
            }
        }

        private void ActionTimeProfileAdd()
        {
            using (DialogAddEditTimeProfile dlg = new DialogAddEditTimeProfile(App))
            {
                // Same unique-name search as the sun clock add: the dialog's default name plus the
                // first free suffix from " 001" to " 999".
                string newTimeProfileName = dlg.TimeProfileInfo.NameOfProfile;
                int num = 1;
                bool ok = false;
                for (; num < 1000 && !ok; num++)
                {
                    newTimeProfileName = dlg.TimeProfileInfo.NameOfProfile + " " + num.ToString(CultureInfo.CurrentCulture).PadLeft(3, '0');
                    ok = true;
                    foreach (TimeProfile TimeProfile in App.VmoClient.ManagementServer.TimeProfiles)
                    {
                        if (ok)
                        {
                            ok = (TimeProfile.Name != newTimeProfileName);
                        }
                    }
                }

                dlg.AddingTimeProfile = true;
                dlg.TimeProfileInfo.NameOfProfile = newTimeProfileName;
                try
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // A forced reload adds the new node; the dialog exposes the created
                        // profile so it can be selected.
                        RefreshPlugin(true);
                        treeTimeProfiles.SelectTimeProfileNode(dlg.TimeProfileInfo.TimeProfile);
                    }
                }
                finally
                {
                    // Cleanup runs whether or not the dialog succeeds, before the dialog is
                    // disposed.
                    dlg.TimeProfileInfo.Cleanup();
                }

            }
        }

        private void treeTimeProfiles_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            // Enable and visibility states are refreshed before the popup opens so they match the
            // current focus and selection.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup(MenuItem.Action, e.Point);
        }


        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // All shortcuts are cancelled while this page is hidden, so its keys do not act from
            // another page.
            if (!Visible)
            {
                e.Cancel = true;
            }
            else
            {
                if (!treeTimeProfiles.Focused)
                {
                    // Del and F2 are delete and rename shortcuts; they are cancelled unless the
                    // tree has focus, so pressing them in the details panel does not delete or
                    // rename a profile.
                    if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        public override void UpdateActionMenu()
        {
            bool isTimeProfileSelected = false;
            Infragistics.Win.UltraWinTree.UltraTreeNode node = null;

            // With the tree focused the selected node is used; otherwise the first root node is
            // taken, though the expand and collapse tools are then hidden anyway because they also
            // require focus.
            if (treeTimeProfiles.Focused)
            {
                if (treeTimeProfiles.SelectedNodes.Count > 0)
                    node = treeTimeProfiles.SelectedNodes[0];
            }
            else
            {
                if (treeTimeProfiles.Nodes.Count > 0)
                    node = treeTimeProfiles.Nodes[0];
            }

            if (treeTimeProfiles.Focused && treeTimeProfiles.SelectedNodes.Count > 0)
            {
                // Edit, delete and rename are enabled only when the tree is focused and the first
                // selected node holds a TimeProfile; add is always enabled.
                isTimeProfileSelected = (treeTimeProfiles.SelectedNodes[0].Tag is TimeProfile);
            }

            ToolbarsManager.Tools[MenuItem.ActionTimeProfileAdd].SharedProps.Enabled = true;
            ToolbarsManager.Tools[MenuItem.ActionSunClockTimeProfileAdd].SharedProps.Enabled = true;
            ToolbarsManager.Tools[MenuItem.ActionTimeProfileEdit].SharedProps.Enabled = isTimeProfileSelected;
            ToolbarsManager.Tools[MenuItem.ActionTimeProfileDelete].SharedProps.Enabled = isTimeProfileSelected;
            ToolbarsManager.Tools[MenuItem.ActionTimeProfileRename].SharedProps.Enabled = isTimeProfileSelected;

            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible =
                node != null && !node.Expanded && node.HasNodes && treeTimeProfiles.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible =
                node != null && node.Expanded && node.HasNodes && treeTimeProfiles.Focused;
        }

        private void treeTimeProfiles_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // An empty selection changes nothing, so the panel keeps showing its last profile.
            if (treeTimeProfiles.SelectedNodes.Count > 0)
            {
                UpdateActionMenu();

                if (treeTimeProfiles.SelectedNodes[0].Tag is TimeProfile)
                {
                    TimeProfile timeProfile = (TimeProfile)treeTimeProfiles.SelectedNodes[0].Tag;
                    if (timeProfile is CalendarTimeProfile)
                    {
                        // Tab 0 holds the calendar details control and tab 1 the sun clock
                        // control, matching the order in InitializeComponent.
                        TabControl.SelectedTab = TabControl.Tabs[0];                        
                    }
                    else if (timeProfile is SunClockTimeProfile)
                    {
                        TabControl.SelectedTab = TabControl.Tabs[1];
                        // Compares for equality, so Ctrl must be the only modifier held when
                        // selecting.
                        if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                        {
                            _showAllAppointmentsButton = true;
                        }
                    }
                    SetTimeProfile(timeProfile);
                    return;
                }

                // Nodes without a profile show the calendar tab with a cleared panel.
                TabControl.SelectedTab = TabControl.Tabs[0];                
                SetTimeProfile(null);
            }
        }

        /// <summary>
        /// Both details controls raise this event; once the control is initialized, each change
        /// redraws the selected node and marks the page dirty.
        /// </summary>
        private void userControlTimeProfileInfo_DataChangedEvent(object sender, EventArgs e)
        {
            if (State != ControlState.NotInitialized)
            {
                if (treeTimeProfiles.SelectedNodes.Count > 0)
                {
                    treeTimeProfiles.UpdateTimeProfileNode((TimeProfile)treeTimeProfiles.SelectedNodes[0].Tag);
                    SetDirty();
                }
            }
        }

        private void treeTimeProfiles_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // Selection changes are blocked when the inherited SaveChangesOk check fails, keeping
            // the current profile in view.
            if (!SaveChangesOk())
                e.Cancel = true;
        }

        /// <summary>
        /// Label editing is blocked under the same check, so a rename never begins while earlier
        /// edits are still pending.
        /// </summary>
        private void treeTimeProfiles_BeforeLabelEdit(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            if (!SaveChangesOk())
                e.Cancel = true;
        }

        /// <summary>
        /// Focus changes affect which menu items apply, so the menu state is recomputed on entering
        /// and leaving the tree.
        /// </summary>
        private void treeTimeProfiles_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void treeTimeProfiles_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// Handles an in-place rename in the tree: the new name is applied, marked dirty and saved
        /// at once with SaveChanges(false).
        /// </summary>
        private void treeTimeProfiles_NameChanged(object Sender, NameChangedEventArgs e)
        {
            TimeProfile TimeProfile = e.Obj as TimeProfile;
            if (TimeProfile != null)
            {
                // Returning to the same name is ignored, so nothing is saved.
                if (TimeProfile.Name != e.Name)
                {
                    TimeProfile.Name = e.Name;
                    SetTimeProfile(TimeProfile);
                    SetDirty();
                    // If saving fails, the rename is undone and the panel and node are redrawn
                    // with the restored name.
                    if (!SaveChanges(false))
                    {
                        TimeProfile.Undo();
                        SetTimeProfile(TimeProfile);
                        treeTimeProfiles.UpdateTimeProfileNode(TimeProfile);
                    }
                }
            }
        }

        /// <summary>
        /// Records the profile for ValidateAndSave and loads it into the panel for its type. A null
        /// profile clears only the calendar panel; the sun clock panel keeps what it last showed.
        /// </summary>
        private void SetTimeProfile(TimeProfile TimeProfile)
        {
            currentTimeProfile = TimeProfile;
            var calendarTimeProfile = currentTimeProfile as CalendarTimeProfile;
            var sunClockTimeProfile = currentTimeProfile as SunClockTimeProfile;
            if (TimeProfile == null)
            {
                userControlTimeProfileInfo.SetTimeProfile(null);
                return;
            }
            else if (calendarTimeProfile != null)
            {
                userControlTimeProfileInfo.SetTimeProfile(calendarTimeProfile);
            }
            else if (sunClockTimeProfile != null)
            {
                userControlSunClockTimeProfileInfo1.SetTimeProfile(sunClockTimeProfile);
            }
        }



        public override string HelpTopic
        {
            // Help topic key for this page.
            get { return "TimeProfile_General"; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the dock and toolbar managers created
            // with it.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTimeProfiles));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTree.Override treeTimeProfiles_Override = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeTimeProfiles_TreeSortComparer = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new Guid("b806cc1f-8d97-4dbf-86f0-8f94b27d3c90"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new Guid("0ffe24d2-f92d-469f-93a7-2ba15ade6732"), new Guid("00000000-0000-0000-0000-000000000000"), -1, new Guid("b806cc1f-8d97-4dbf-86f0-8f94b27d3c90"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new Guid("916dce43-911c-4ae5-821e-12575502ec7a"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new Guid("c81ea4f9-54ca-4f7d-ac0e-404320e5ce35"), new Guid("00000000-0000-0000-0000-000000000000"), -1, new Guid("916dce43-911c-4ae5-821e-12575502ec7a"), -1);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionSunClockTimeProfileAdd");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileEdit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileAdd");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileEdit");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileDelete");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionTimeProfileRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionSunClockTimeProfileAdd");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlTimeProfileInfo = new VideoOS.Administration.AddIn.UserControlTimeProfileInfo();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlSunClockTimeProfileInfo1 = new VideoOS.Administration.AddIn.UserControlSunClockTimeProfileInfo();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.treeTimeProfiles = new VideoOS.Administration.Controls.TimeProfileTree();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeTimeProfiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.userControlTimeProfileInfo);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // userControlTimeProfileInfo
            // 
            this.userControlTimeProfileInfo.App = null;
            resources.ApplyResources(this.userControlTimeProfileInfo, "userControlTimeProfileInfo");
            this.userControlTimeProfileInfo.Description = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.StatusHeaderCaption;
            this.userControlTimeProfileInfo.MinimumSize = new System.Drawing.Size(560, 600);
            this.userControlTimeProfileInfo.Name = "userControlTimeProfileInfo";
            this.userControlTimeProfileInfo.NameOfProfile = "Time Profile";
            this.userControlTimeProfileInfo.TimeXml = resources.GetString("userControlTimeProfileInfo.TimeXml");
            this.userControlTimeProfileInfo.DataChangedEvent += new System.EventHandler(this.userControlTimeProfileInfo_DataChangedEvent);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.userControlSunClockTimeProfileInfo1);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // userControlSunClockTimeProfileInfo1
            // 
            this.userControlSunClockTimeProfileInfo1.App = null;
            resources.ApplyResources(this.userControlSunClockTimeProfileInfo1, "userControlSunClockTimeProfileInfo1");
            this.userControlSunClockTimeProfileInfo1.CoordinateString = "-33.858255,151.214876";
            this.userControlSunClockTimeProfileInfo1.Description = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.StatusHeaderCaption;
            this.userControlSunClockTimeProfileInfo1.Latitude = -33.858255D;
            this.userControlSunClockTimeProfileInfo1.Longitude = 151.214876D;
            this.userControlSunClockTimeProfileInfo1.MinimumSize = new System.Drawing.Size(500, 600);
            this.userControlSunClockTimeProfileInfo1.Name = "userControlSunClockTimeProfileInfo1";
            this.userControlSunClockTimeProfileInfo1.NameOfProfile = "Time Profile";
            this.userControlSunClockTimeProfileInfo1.SunClockTimeProfile = null;
            this.userControlSunClockTimeProfileInfo1.SunriseOffset = 0;
            this.userControlSunClockTimeProfileInfo1.SunsetOffset = 0;
            this.userControlSunClockTimeProfileInfo1.TimeXml = "<SunClockTimeProfile><GPSCoordinate>-33.858255,151.214876</GPSCoordinate><SunRiseO" +
    "ffset>0</SunRiseOffset><SunSetOffset>0</SunSetOffset><TimeZone>{DEFAULT}</TimeZo" +
    "ne></SunClockTimeProfile>";
            this.userControlSunClockTimeProfileInfo1.DataChangedEvent += new System.EventHandler(this.userControlTimeProfileInfo_DataChangedEvent);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.ultraTabPageControl1);
            this.TabControl.Controls.Add(this.ultraTabPageControl2);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.MinimumSize = new System.Drawing.Size(560, 600);
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Flat;
            ultraTab1.Key = InfragisticDocAreaKey;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.StatusHeaderCaption;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = SunClockDocAreaKey;
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = global::VideoOS.Administration.AddIn.Properties.ReplaceHardwareResources.StatusHeaderCaption;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // treeTimeProfiles
            // 
            resources.ApplyResources(this.treeTimeProfiles, "treeTimeProfiles");
            this.treeTimeProfiles.HideSelection = false;
            this.treeTimeProfiles.Name = "treeTimeProfiles";
            treeTimeProfiles_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeTimeProfiles_Override.SortComparer = treeTimeProfiles_TreeSortComparer;
            this.treeTimeProfiles.Override = treeTimeProfiles_Override;
            this.treeTimeProfiles.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.treeTimeProfiles.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeTimeProfiles_NameChanged);
            this.treeTimeProfiles.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.treeTimeProfiles_ShowPopup);
            this.treeTimeProfiles.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeTimeProfiles_AfterSelect);
            this.treeTimeProfiles.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeTimeProfiles_BeforeSelect);
            this.treeTimeProfiles.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.treeTimeProfiles_BeforeLabelEdit);
            this.treeTimeProfiles.Enter += new System.EventHandler(this.treeTimeProfiles_Enter);
            this.treeTimeProfiles.Leave += new System.EventHandler(this.treeTimeProfiles_Leave);
            // 
            // DockManager
            // 
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane1.DockedBefore = new System.Guid("916dce43-911c-4ae5-821e-12575502ec7a");
            dockableControlPane1.Control = this.TabControl;
            dockableControlPane1.MinimumSize = new System.Drawing.Size(560, 600);
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(252, 15, 316, 482);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(560, 600);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockableControlPane2.Control = this.treeTimeProfiles;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(4, 4, 227, 493);
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(235, 600);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(298, 500);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SolidTranslucent;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2003;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.SideBySide;
            this.DockManager.ShowDisabledButtons = false;
            appearance5.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance5.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance5;
            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ultraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool5,
            buttonTool6,
            buttonTool1,
            buttonTool13,
            buttonTool2,
            buttonTool3,
            buttonTool4});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            buttonTool7.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            resources.ApplyResources(buttonTool7.SharedPropsInternal, "buttonTool7.SharedPropsInternal");
            buttonTool7.SharedPropsInternal.MergeOrder = 5;
            buttonTool7.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            buttonTool7.ForceApplyResources = "SharedPropsInternal";
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            buttonTool8.SharedPropsInternal.MergeOrder = 5;
            buttonTool8.ForceApplyResources = "SharedPropsInternal";
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            buttonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            buttonTool9.SharedPropsInternal.MergeOrder = 5;
            buttonTool9.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool9.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            buttonTool10.SharedPropsInternal.MergeOrder = 5;
            buttonTool10.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool10.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool11.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            buttonTool11.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            buttonTool12.ForceApplyResources = "SharedPropsInternal";
            appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            buttonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            resources.ApplyResources(buttonTool14.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            buttonTool14.SharedPropsInternal.MergeOrder = 5;
            buttonTool14.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool14});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.TabControl);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.treeTimeProfiles);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // UserControlTimeProfiles
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlTimeProfiles";
            resources.ApplyResources(this, "$this");
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeTimeProfiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
