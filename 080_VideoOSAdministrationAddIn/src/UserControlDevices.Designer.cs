using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Extensions;
using Image = System.Drawing.Image;

namespace VideoOS.Administration.AddIn
{
    public class UserControlDevices : VideoOS.Administration.Client.FrameworkUserControl
    {
        private VideoOS.Administration.Client.LiveStream _liveStream;
        private Infragistics.Win.UltraWinTabControl.UltraTab lastActivatedTab = null;
        private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;
        private bool _codeMenuUpdate;

        private static bool isInstanceOfUserControlDevices = false;
        private VideoOS.Common.Integration.Configuration.Device[] savedPreviewDevices = null;
        private bool previewInitialStateFound = false;
        private bool previewRunning = false;

        private static class MenuItem
        {
            public const string GoToHardware = @"ActionGoToHardware";
            public const string GroupAdd = @"ActionGroupAdd";
            public const string GroupRemove = @"ActionGroupRemove";
            public const string GroupRename = @"ActionGroupRename";
            public const string GroupMembersEdit = @"ActionGroupMembersEdit";
            public const string PreviewWindow = @"PreviewWindow";
            public const string ShowRecStreams = @"ShowRecStreams";
            public const string ExpandTree = @"ActionExpandTree";
            public const string CollapseTree = @"ActionColapseTree";
        }
        #region Constructor

        public UserControlDevices()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            TabControl.Tabs[@"Client"].Appearance.Image = VideoOS.Common.Integration.OemResources.Instance.Manager.ViewerClientApplicationImageSmall;

            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();

            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                TabControl.Tabs[i].Visible = (i == 0);
            }
            TabControl.Tabs[0].Active = true; // Show first tab as active
        }
        #endregion
        #region FramworkUserControlOverrides - virtuals from base class that are called from core/environment
        public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);

            _configurationManager = App.ServerManager.OfflineConfigurationManager;

            if (VideoOS.Administration.Client.StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(@"DRARIVELTabPlugin"))
            {
                // now construct and add Plugin tabs
                foreach (VideoOS.Platform.Admin.TabPlugin plugin in ((XPCOEnvironmentManager)(object)VideoOS.Platform.EnvironmentManager.Instance).TabPlugins())
                {
                    ConstructPluginTab(plugin);
                }
            }

            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                UltraTabPageControl tabPage = (UltraTabPageControl) TabControl.Tabs[i].TabPage;
                VideoOS.Administration.Client.ITabPluginUserControl tabPlugin = tabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
                if (tabPlugin != null)
                {
                    tabPlugin.Init(App, _configurationManager, imageList);
                    tabPlugin.TabPluginEvent += new VideoOS.Administration.Client.TabPluginEventHandler(tabPlugin_TabPluginEvent);
                    tabPlugin.DirtyEvent += new VideoOS.Administration.Client.DirtyEventHandler(OnDirty);
                    tabPlugin.SaveChangesEvent += new VideoOS.Administration.Client.SaveChangesEventHandler(OnSave);
                    tabPlugin.UndoChangesEvent += new VideoOS.Administration.Client.UndoChangesEventHandler(OnUndo);
                }
            }

            _liveStream = App.LiveStream;
            _liveStream.StatusReceivedUI += new System.EventHandler<VideoOS.Administration.Client.LiveStreamStatusEventArgs>(LiveStream_StatusReceivedUI);
            pnlPreview.Init(_configurationManager, _liveStream, Name);
            pnlPreview.PreviewClicked += new EventHandler(pnlPreview_PreviewClicked);
            treeDevices.ImageList = ImageList;
        }

        private void ConstructPluginTab(VideoOS.Platform.Admin.TabPlugin plugin)
        {
            VideoOS.Administration.Client.TabPluginUserControl tabPlugin = null;
            Infragistics.Win.UltraWinTabControl.UltraTab tab = null;
            Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabControl = null;
            try
            {
                tabPlugin = new UserControlDRARIVELTab(plugin);

                tab = new Infragistics.Win.UltraWinTabControl.UltraTab();
                tab.Text = plugin.Name;
                tab.ToolTipText = tabPlugin.ToolTipText;

                System.Drawing.Icon tabIcon = tabPlugin.TabIcon;
                if (tabIcon != null)
                {
                    tab.Appearance.Image = tabIcon.ToBitmap();
                }
                tab.Visible = false;

                tabControl = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
                tabControl.Controls.Add(tabPlugin);
                tab.TabPage = tabControl;
                TabControl.Tabs.Add(tab);
                TabControl.Controls.Add(tabControl);
            }
            catch(Exception ex)
            {
                VideoOS.Platform.EnvironmentManager.Instance.Log(true, @"UserControlDevices", @"DRARIVELTabPlugin not loaded:" + ex.Message);
                if (tabControl != null)
                    tabControl.Dispose();
                if (tab != null)
                    tab.Dispose();
                if (tabPlugin != null)
                    tabPlugin.Dispose();
            }
        }

        public override void Deinitialize()
        {
            for (int i = 0; i < TabControl.Tabs.Count; i++)
            {
                UltraTabPageControl tabPage = (UltraTabPageControl) TabControl.Tabs[i].TabPage;
                VideoOS.Administration.Client.ITabPluginUserControl tabPlugin = tabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
                if (tabPlugin != null)
                {
                    tabPlugin.TabPluginEvent -= new VideoOS.Administration.Client.TabPluginEventHandler(tabPlugin_TabPluginEvent);
                    tabPlugin.DirtyEvent -= new VideoOS.Administration.Client.DirtyEventHandler(OnDirty);
                    tabPlugin.SaveChangesEvent -= new VideoOS.Administration.Client.SaveChangesEventHandler(OnSave);
                    tabPlugin.UndoChangesEvent -= new VideoOS.Administration.Client.UndoChangesEventHandler(OnUndo);
                    tabPlugin.Deinitialize();
                }
            }
            if (_liveStream != null)
            {
                _liveStream.StatusReceivedUI -= new System.EventHandler<VideoOS.Administration.Client.LiveStreamStatusEventArgs>(LiveStream_StatusReceivedUI);
            }
            pnlPreview.PreviewClicked-=new EventHandler(pnlPreview_PreviewClicked);
            pnlPreview.Deinitialize();
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
            base.Deinitialize();
        }

        protected override void ServerManager_DataChangedEventHandler(object sender, System.Data.DataRowChangeEventArgs e)
        {
            if (!isInstanceOfUserControlDevices)
            {
                base.ServerManager_DataChangedEventHandler(sender, e);
            }
        }

        public override System.Type[] GetTablesOfInterest()
        {
            return new System.Type[] {
                VideoOS.Common.Integration.Configuration.ConfigurationManager.DevicesDataTable,
                VideoOS.Common.Integration.Configuration.ConfigurationManager.DeviceLinksDataTable,
                VideoOS.Common.Integration.Configuration.ConfigurationManager.DeviceGroupsDataTable,
                VideoOS.Common.Integration.Configuration.ConfigurationManager.DeviceGroupMembersDataTable,
            };
        }
        #endregion

        #region Activate/Deactivate
        public override void Activate(VideoOS.Administration.Client.NavigationItem item)
        {
            base.Activate(item);
            UserControlDevices.isInstanceOfUserControlDevices = true;
            lastActivatedTab = null;
            RefreshPlugin();
        }

        public override void Deactivate()
        {
            base.Deactivate();
            RegisterDevicesForStatus(false);
            ClearPreviewDevices();
            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Deactivate();
                lastActivatedTab = null;
            }
            UserControlDevices.isInstanceOfUserControlDevices = false;
        }

        private void RefreshPlugin()
        {
            // only refreshes the current data - no save/discard promts for previously
            // selected data. This method is ONLY to be used from navigation
            VideoOS.Administration.Client.FrameworkUserControl.RefreshStates refreshState = this.RefreshStateGetAndReset();

            if (refreshState.HasFlag(VideoOS.Administration.Client.FrameworkUserControl.RefreshStates.Full))
            {
                // Refresh tree - including selection
                treeDevices.Load(_configurationManager, Item.AddInData, VideoOS.Administration.Controls.DeviceFilters.None, true, true, true, false);
            }
            else
            {
                treeDevices.ReselectCurrentSelection();
            }
            RegisterDevicesForStatus(true);
        }

        public override bool ValidateAndSave()
        {
            if (lastActivatedTab == null)
            {
                return true;
            }
            return (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).ValidateAndSave();
        }

        public override void RefreshData()
        {
            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
            }
        }

        public override void ClearDirty()
        {
            base.ClearDirty();
            if (lastActivatedTab != null)
            {
                (lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).ClearDirty();
            }
        }

        public void OnDirty(object sender, EventArgs e)
        {
            SetDirty(sender, e);
        }

        public void OnSave(object sender, VideoOS.Administration.Client.SaveChangesEventArgs e)
        {
            SaveChanges(sender, e);
        }

        public void OnUndo(object sender, VideoOS.Administration.Client.UndoChangesEventArgs e)
        {
            UndoChanges(sender, e);
        }

        #endregion

        #region Public virtual methods
        public override Object ToolbarManager { get { return ToolbarsManager; } }
        public override Object DockMan { get { return DockManager; } }
        #endregion

        #region ToolbarsManager stuff
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (_codeMenuUpdate)
            {
                return;
            }
            switch (e.Tool.Key)
            {
                case MenuItem.GoToHardware:
                    GotoHardwareClicked();
                    break;
                case MenuItem.GroupAdd:
                    AddGroupClicked();
                    break;
                case MenuItem.GroupRemove:
                    DeleteGroupClicked();
                    break;
                case MenuItem.GroupMembersEdit:
                    EditGroupMembersClicked();
                    break;
                case MenuItem.PreviewWindow:
                    PreviewMenuClicked();
                    break;
                case MenuItem.ShowRecStreams:
                    ShowRecStreamsClicked();
                    break;
                case MenuItem.GroupRename:
                    VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
                    treeDevices.SelectedNodes[0].BeginEdit();
                    break;
                case MenuItem.ExpandTree:
                    treeDevices.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    treeDevices.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        private void GotoHardwareClicked()
        {
            if (!SaveChangesOk())
            {
                return;
            }
            VideoOS.Common.Integration.Configuration.Device device = (treeDevices.SelectedNodes[0].Tag as DeviceInfoTree).Device;
            if (device != null)
            {
                VideoOS.Common.Integration.Configuration.IPHardware ipHardware = device.IPHardware;

                string linkString = String.Format(System.Globalization.CultureInfo.InvariantCulture, @"<navigate><target>Recorder</target><recorderid>{0}</recorderid><hardwareid>{1}</hardwareid></navigate>",
                    ipHardware.Recorder.ID.ToString(),
                    ipHardware.ID);

                OnNavigate(this, new VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs(VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs.NavigationAction.Goto, linkString));
            }
        }

        private void AddGroupClicked()
        {
            VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
            if (!SaveChangesOk())
            {
                return;
            }

            string baseDGName = VideoOS.Common.Integration.Localization.MapDeviceTypeToString(
                                    Item.AddInData, VideoOS.Common.Integration.Localization.StringNodeType.NewDeviceGroup);

            string devGName = @"";

            VideoOS.Common.Integration.Configuration.DeviceGroup dg = null;

            // create a default name based on the selected group
            if (treeDevices.Focused && treeDevices.SelectedNodes.Count > 0)
            {
                if (treeDevices.SelectedNodes[0].Tag is VideoOS.Administration.Controls.DeviceGroupInfoTree)
                {
                    dg = ((VideoOS.Administration.Controls.DeviceGroupInfoTree)treeDevices.SelectedNodes[0].Tag).DeviceGroup;
                }
                else if (treeDevices.SelectedNodes[0].Tag is DeviceInfoTree)
                {
                    dg = ((VideoOS.Administration.Controls.DeviceGroupInfoTree)treeDevices.SelectedNodes[0].Parent.Tag).DeviceGroup;
                }
            }

            VideoOS.Common.Integration.Configuration.DeviceGroups dgs;

            if (dg == null)
            {
                dgs = _configurationManager.DeviceGroups;
            }
            else
            {
                dgs = dg.DeviceGroups;
            }

            // find an unique group name
            for (int c = 1; c < 10000; c++)
            {
                devGName = String.Format(System.Globalization.CultureInfo.CurrentCulture, baseDGName, c.ToString());
                if (!dgs.HasGroupWithName(devGName))
                    break;
            }

            using (DialogDeviceGroupAddRename dialog = new DialogDeviceGroupAddRename())
            {
                dialog.DeviceGroupName = devGName;
                dialog.IsUserControlled = true;

                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    Refresh();
                    Cursor = Cursors.WaitCursor;
                    VideoOS.Common.Integration.Configuration.DeviceGroup creatingDG = dgs.AddNew(
                        Guid.NewGuid(),
                        dialog.DeviceGroupName,
                        Item.AddInData,
                        dialog.DeviceGroupDescription,
                        false,
                        dialog.AutoAddNew,
                        true
                    );

                    if (SaveChanges(false))
                    {
                        treeDevices.InsertDeviceGroupInTree(creatingDG);
                        treeDevices.SelectDeviceGroupNode(creatingDG);
                    }
                    Cursor = Cursors.Default;
                }
            }
        }

        private void DeleteGroupClicked()
        {
            VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);
            String msg = String.Format(System.Globalization.CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.AddInResources.MsgBoxRemoveGroup,
                                       treeDevices.SelectedNodes[0].Text
                                       );
            if (DialogResult.Yes == VideoOS.Common.Controls.Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, this))
            {
                Refresh();
                Cursor = Cursors.WaitCursor;
                VideoOS.Common.Integration.Configuration.DeviceGroup dgDelete = (treeDevices.SelectedNodes[0].Tag as DeviceGroupInfoTree).DeviceGroup;
                VideoOS.Common.Integration.Configuration.DeviceGroup parentdg = dgDelete.Parent;

                if (VideoOS.Administration.Client.StaticApp.App.ServerConfigurationManager.ExecuteDeleteConfigurationItem(new Guid[] { dgDelete.ID }, VideoOS.Common.Integration.Configuration.ConfigurationManager.DeviceGroupsDataTable.ToString()))
                {
                    ClearDirty();
                    treeDevices.SelectDeviceGroupNode(parentdg);
                    treeDevices.RemoveDeviceGroupNode(dgDelete);
                    VideoOS.Administration.Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = false;
                    if (parentdg == null)
                        _configurationManager.DeviceGroups.Remove(dgDelete);
                    else
                        parentdg.DeviceGroups.Remove(dgDelete);
                    VideoOS.Administration.Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.AcceptChanges();
                    VideoOS.Administration.Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.UseDynamicLoad = true;
                    RegisterDevicesForStatus(true);
                }
                Cursor = Cursors.Default;
            }
        }

        private void EditGroupMembersClicked()
        {
            VideoOS.Administration.Client.StaticApp.App.CheckServerGenericReadPermission(this);

            using (DialogDeviceGroupEditMembers dialog = new DialogDeviceGroupEditMembers())
            {
                dialog.ConfigurationManager = _configurationManager;
                dialog.ImageList = ImageList;
                dialog.DialogContext = DialogDeviceGroupEditMembers.Context.DeviceGroupEditMembers;
                dialog.DeviceTypes.Add(Item.AddInData);

                VideoOS.Common.Integration.Configuration.DeviceGroup dg = (treeDevices.SelectedNodes[0].Tag as DeviceGroupInfoTree).DeviceGroup;
                dialog.DevicesInGroup.AddRange(dg.Devices);
                dialog.DeviceGroupName = dg.Name;
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    Refresh();
                    Cursor = Cursors.WaitCursor;
                    if (dialog.DevicesInGroup != null)
                    {
                        // remove old ones
                        foreach (VideoOS.Common.Integration.Configuration.Device d in dg.Devices.ToArray()) // use ToArray to avoid in-enumeration deletion
                        {
                            if (!dialog.DevicesInGroup.Contains(d))
                            {
                                dg.Devices.Remove(d);
                            }
                        }
                        // add new ones
                        foreach (VideoOS.Common.Integration.Configuration.Device d in dialog.DevicesInGroup)
                        {
                            if (!dg.Devices.Contains(d))
                            {
                                dg.Devices.Add(d);
                            }
                        }
                    }
                    if (SaveChanges(false))
                    {
                        treeDevices.BeginUpdate();
                        treeDevices.UpdateDevicesInGroup(dg);
                        treeDevices.EndUpdate();
                        treeDevices.Update();
                        treeDevices.SelectDeviceGroupNode(dg);
                        RegisterDevicesForStatus(true);
                    }
                    Cursor = Cursors.Default;
                }
            }

        }

        private void treeDevices_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            ToolbarsManager.ShowPopup(@"Action", e.Point);
        }
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }
            if (!treeDevices.Focused)
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || // do not mess with Delete and F2 key if not in treeView
                    e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Enable/Disable menu items
        /// </summary>
        public override void UpdateActionMenu()
        {
            bool groupSelected = false;
            bool deviceSelected = false;
            bool isNonChildrenLoadedNodeSelected = true;
            VideoOS.Administration.Controls.DeviceGroupInfoTree devGrInfo = null;
            Infragistics.Win.UltraWinTree.UltraTreeNode node = null;

            _codeMenuUpdate = true;
            if (treeDevices.Focused)
            {
                if (treeDevices.SelectedNodes.Count > 0)
                {
                    devGrInfo = treeDevices.SelectedNodes[0].Tag as VideoOS.Administration.Controls.DeviceGroupInfoTree;
                    if (devGrInfo != null)
                    {
                        groupSelected = true;
                        // Only if data are loaded, expanding the next is possible
                        isNonChildrenLoadedNodeSelected = devGrInfo.ChildrenLoaded;
                    }

                    deviceSelected = (treeDevices.SelectedNodes[0].Tag is DeviceInfoTree);

                    node = (Infragistics.Win.UltraWinTree.UltraTreeNode)treeDevices.SelectedNodes[0];
                }
            }
            else
            {
                if (treeDevices.Nodes.Count > 0)
                {
                    node = (Infragistics.Win.UltraWinTree.UltraTreeNode)treeDevices.Nodes[0];
                }
            }

            ToolbarsManager.Tools[MenuItem.GroupAdd].SharedProps.Enabled = groupSelected && !devGrInfo.DeviceGroup.BuiltIn ||
                                                                           !groupSelected && !deviceSelected;
            ToolbarsManager.Tools[MenuItem.GroupMembersEdit].SharedProps.Enabled = groupSelected && devGrInfo.DeviceGroup.IsUserControlled;
            ToolbarsManager.Tools[MenuItem.GroupRename].SharedProps.Enabled = groupSelected && devGrInfo.DeviceGroup.IsUserControlled;
            ToolbarsManager.Tools[MenuItem.GroupRemove].SharedProps.Enabled = groupSelected && !devGrInfo.DeviceGroup.BuiltIn;
            ToolbarsManager.Tools[MenuItem.GoToHardware].SharedProps.Enabled = deviceSelected;
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = (node != null && !node.Expanded && (groupSelected && !isNonChildrenLoadedNodeSelected || node.HasNodes) && treeDevices.Focused);
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = (node != null && node.Expanded && node.HasNodes && treeDevices.Focused);

            _codeMenuUpdate = false;
        }
        #endregion

        #region User events functions

        /// <summary>
        /// Get all devices in the (sub-) tree of the device group
        /// Needs to be recursive since the device group passed as the argument
        /// is not filled with child devices.
        /// </summary>
        /// <param name="devGrp">Root device group for the search</param>
        /// <param name="devices">Devices found</param>
        private void FindDevicesRecursivly(VideoOS.Common.Integration.Configuration.DeviceGroup devGrp, System.Collections.Generic.HashSet<VideoOS.Common.Integration.Configuration.Device> devices)
        {
            foreach (VideoOS.Common.Integration.Configuration.DeviceGroup g in devGrp.DeviceGroups)
            {
                FindDevicesRecursivly(g, devices);
            }

            foreach (VideoOS.Common.Integration.Configuration.Device d in devGrp.Devices)
            {
                devices.Add(d);
            }
        }

        private void treeDevices_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;

            VideoOS.Administration.Client.ITabPluginUserControl dirtyTabPlugin = TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
            if (dirtyTabPlugin.IsDirty)
            {
                VideoOS.Administration.Client.SaveChangesEventArgs ea = new VideoOS.Administration.Client.SaveChangesEventArgs(true, true);
                SaveChanges(dirtyTabPlugin, ea);

                if (ea.ButtonPressed == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void treeDevices_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            using (new VideoOS.Common.Controls.WaitCursor())
            {
                if (treeDevices.SelectedNodes.Count > 0)
                {
                    UpdateActionMenu();

                    VideoOS.Common.Integration.Configuration.Device[] device = null;
                    VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroup = null;
                    VideoOS.Common.Integration.Configuration.IPHardware[] hardware = null;
                    VideoOS.Common.Integration.Configuration.Recorder[] recorder = null;

                    if (treeDevices.SelectedNodes[0].Tag is DeviceGroupInfoTree)
                    {
                        VideoOS.Common.Integration.Configuration.DeviceGroup dg = ((DeviceGroupInfoTree)treeDevices.SelectedNodes[0].Tag).DeviceGroup;
                        var devices = new System.Collections.Generic.HashSet<VideoOS.Common.Integration.Configuration.Device>();
                        FindDevicesRecursivly(dg, devices);
                        System.Collections.Generic.HashSet<VideoOS.Common.Integration.Configuration.Device> subDevices = devices;
                        if (subDevices.Any())
                            device = subDevices.ToArray();
                        deviceGroup = new VideoOS.Common.Integration.Configuration.DeviceGroup[] { dg };
                    }
                    else if (treeDevices.SelectedNodes[0].Tag is DeviceInfoTree)
                    {
                        device = new VideoOS.Common.Integration.Configuration.Device[1];
                        device[0] = ((DeviceInfoTree)treeDevices.SelectedNodes[0].Tag).Device;
                    }
                    SetPreviewDevices(device);

                    if (lastActivatedTab != null)
                    {
                        VideoOS.Administration.Client.ITabPluginUserControlRecorder tabPlugin = lastActivatedTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlRecorder;
                        tabPlugin.Deactivate();
                        lastActivatedTab = null;
                    }

                    for (int i = 0; i < TabControl.Tabs.Count; i++)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTab tab = TabControl.Tabs[i];
                        VideoOS.Administration.Client.ITabPluginUserControlRecorder tabPlugin = tab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlRecorder;
                        if (tabPlugin != null)
                        {
                            tab.Visible = tabPlugin.AcceptControls(device, hardware, recorder, deviceGroup);
                        }
                    }

                    // NOTE: TabControl.ActiveTab cannot possibly not return an already visible tab - hence cannot be null
                    lastActivatedTab = TabControl.ActiveTab;
                    if (lastActivatedTab == null)
                    {
                        throw new VideoOS.Common.Integration.Exceptions.TabPluginApplicationException(@"There should ALWAYS be an active tab-plugin!");
                    }

                    VideoOS.Administration.Client.ITabPluginUserControlRecorder tabPlugin2 =
                        TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControlRecorder;
                    tabPlugin2.Activate();

                    RegisterDevicesForStatus(true, device);
                }
            }
        }

        private void treeDevices_AfterCollapse(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in treeDevices.GetNodesAndSubNodesWithTagOfType(typeof(DeviceInfoTree), e.TreeNode.Nodes, true)) //  Include collapsed nodes
            {
                treeDevices.UpdateNodeIcon(node, new VideoOS.Administration.Client.LiveStreamStatusEventArgs(((DeviceInfoTree)node.Tag).Device.ID, null));
            }
            RegisterDevicesForStatus(true);
        }

        private void treeDevices_AfterExpand(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            RegisterDevicesForStatus(true);
        }

        private void RegisterDevicesForStatus(bool subscribe, VideoOS.Common.Integration.Configuration.Device[] devices)
        {
            if (devices == null)
            {
                List<VideoOS.Common.Integration.Configuration.Device> devicesInGroup = new List<VideoOS.Common.Integration.Configuration.Device>();
                List<Infragistics.Win.UltraWinTree.UltraTreeNode> deviceNodes = treeDevices.GetVisibleNodesWithTagOfType(typeof(DeviceInfoTree));

                if (subscribe)
                {
                    foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in deviceNodes) //  No collapsed nodes
                    {
                        devicesInGroup.Add(((DeviceInfoTree)node.Tag).Device);
                    }
                }
                else
                {
                    foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in deviceNodes) //  No collapsed nodes
                    {
                        treeDevices.UpdateNodeIcon(node, new VideoOS.Administration.Client.LiveStreamStatusEventArgs(((DeviceInfoTree)node.Tag).Device.ID, null));
                    }
                }
                devices = devicesInGroup.ToArray();
            }

            _liveStream.Register(VideoOS.Administration.Client.LiveStatusRegistration.GetRegistration(devices));
        }

        private void RegisterDevicesForStatus(bool subscribe)
        {
            RegisterDevicesForStatus(subscribe, null);
        }

        private void ClearPreviewDevices()
        {
            savedPreviewDevices = null;
            pnlPreview.Clear();
        }

        private void SetPreviewDevices(VideoOS.Common.Integration.Configuration.Device[] devices)
        {
            savedPreviewDevices = devices;
            if (previewRunning)
            {
                pnlPreview.SetDevices(devices, true); // No need to show placeholders if preview is not shown
            }
        }

        private void StopCurrentPreview()
        {
            savedPreviewDevices = null;
            if (previewRunning)
            {
                pnlPreview.Clear();
            }
        }

        private void checkForPreviewStateChanged(bool newPreviewRunningState)
        {
            if (!previewInitialStateFound)
            {
                // First time data is not available in "Docked Pane", cannot start live preview yet.
                return;
            }

            if (newPreviewRunningState)
            {
                if (!previewRunning)
                {
                    // stopped, but now started - start preview (if applicable)
                    pnlPreview.SetDevices(savedPreviewDevices, true); // No need to show placeholders if preview is not shown
                    // update toolbar
                    _codeMenuUpdate = true;
                    (ToolbarsManager.Tools[MenuItem.PreviewWindow] as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked = true;
                    _codeMenuUpdate = false;
                }
            }
            else // stopped
            {
                if (previewRunning)
                {
                    // was running, but now stopped - stop previews
                    pnlPreview.Clear();
                    // update toolbar
                    _codeMenuUpdate = true;
                    (ToolbarsManager.Tools[MenuItem.PreviewWindow] as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked = false;
                    _codeMenuUpdate = false;
                }
            }

            previewRunning = newPreviewRunningState;
        }

        private void PreviewMenuClicked()
        {
            Infragistics.Win.UltraWinDock.DockablePaneBase pane = DockManager.PaneFromKey(@"Preview");
            if (pane != null)
            {
                pane.Closed = !pane.Closed;
                checkForPreviewStateChanged(!pane.Closed);
            }
        }

        private void ShowRecStreamsClicked()
        {
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButton = ToolbarsManager.Tools[MenuItem.ShowRecStreams] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
            pnlPreview.UseRecStreams = stateButton.Checked;
            userControlPresets1.UseRecStreams = stateButton.Checked;
            userControlDevicePrivacyMask1.UseRecStreams = stateButton.Checked;
        }


        private void DockManager_InitializePane(object sender, Infragistics.Win.UltraWinDock.InitializePaneEventArgs e)
        {
            if (e.Pane.Key == @"Preview")
            {
                if (!previewInitialStateFound)
                {
                    previewInitialStateFound = true;
                    previewRunning = !e.Pane.Closed;

                    // update toolbar
                    _codeMenuUpdate = true;
                    (ToolbarsManager.Tools[MenuItem.PreviewWindow] as Infragistics.Win.UltraWinToolbars.StateButtonTool).Checked = !e.Pane.Closed;
                    _codeMenuUpdate = false;
                }

                checkForPreviewStateChanged(!e.Pane.Closed);
            }
        }

        private void DockManager_AfterPaneButtonClick(object sender, Infragistics.Win.UltraWinDock.PaneButtonEventArgs e)
        {
            if (e.Pane.Key == @"Preview")
            {
                checkForPreviewStateChanged(!e.Pane.Closed);
            }
        }

        private void SelectDevice(Guid deviceID)
        {
            treeDevices.SelectDeviceNodeChildOfCurrentlySelected(deviceID);
        }
        #endregion

        #region Event handlers

        private void TabControl_ActiveTabChanging(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventArgs e)
        {
            if (TabControl.ActiveTab == null)
                return;

            VideoOS.Administration.Client.ITabPluginUserControl dirtyTabPlugin = TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;

            if (dirtyTabPlugin.IsDirty)
            {
                VideoOS.Administration.Client.SaveChangesEventArgs ea = new VideoOS.Administration.Client.SaveChangesEventArgs(true, true);
                SaveChanges(dirtyTabPlugin, ea);

                if (ea.ButtonPressed == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void TabControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
            if (lastActivatedTab != null)
            {
                if (e.PreviousActiveTab != null && e.PreviousActiveTab.TabPage.Controls[0] is VideoOS.Administration.Client.ITabPluginUserControl)
                {
                    (e.PreviousActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Deactivate();
                }
                if (e.Tab != null && e.Tab.TabPage.Controls[0] is VideoOS.Administration.Client.ITabPluginUserControl)
                {
                    (e.Tab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).Activate();
                    lastActivatedTab = e.Tab;
                }
            }
        }

        private void pnlPreview_PreviewClicked(object sender, EventArgs e)
        {
            VideoOS.Administration.Controls.DevicePreviewPanel preview = sender as VideoOS.Administration.Controls.DevicePreviewPanel;
            if (preview != null)
            {
                // Change the selected node
                Guid id = (Guid)preview.Tag;
                SelectDevice(id);
            }
        }

        private void tabPlugin_TabPluginEvent(object sender, VideoOS.Administration.Client.TabPluginInEventArgs e)
        {
            if (e.EventType == VideoOS.Administration.Client.BuiltInTabPluginEventTypes.NameChanged)
            {
                if (e.Data is VideoOS.Common.Integration.Configuration.Device)
                {
                    VideoOS.Common.Integration.Configuration.Device d = (VideoOS.Common.Integration.Configuration.Device)e.Data;
                    treeDevices.UpdateNodes(d.ID);
                }
                else
                if (e.Data is VideoOS.Common.Integration.Configuration.DeviceGroup)
                {
                    VideoOS.Common.Integration.Configuration.DeviceGroup dg = (VideoOS.Common.Integration.Configuration.DeviceGroup)e.Data;
                    treeDevices.UpdateNodes(dg.ID);
                }
            }
            else
            if (e.EventType == VideoOS.Administration.Client.BuiltInTabPluginEventTypes.Navigate)
            {
                OnNavigate(sender, e.Data as VideoOS.Administration.Client.NavigateFrameworkUserControlEventArgs);
            }
        }

        private void treeDevices_NameChanged(object Sender, NameChangedEventArgs e)
        {
            if (e.Obj is DeviceInfoTree)
            {
                VideoOS.Common.Integration.Configuration.Device d = (e.Obj as DeviceInfoTree).Device;
                if (d.Name != e.Name)
                {
                    // check for illegal characters
                    if (VideoOS.Common.Utilities.Character.HasIllegalCharacters(e.Name))
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VideoOS.Administration.AddIn.Properties.AddInResources.MessageBoxIllegalCharacterInName, this);
                        treeDevices.UpdateNodes(d.ID);
                        return;
                    }
                    d.Name = e.Name;
                    if (TabControl.ActiveTab != null)
                    {
                        VideoOS.Administration.Client.ITabPluginUserControl dirtyTabPlugin =
                            TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl;
                        if (!(dirtyTabPlugin is UserControlRecord))
                            dirtyTabPlugin.RefreshData();
                    }
                    if (SaveChanges(false))
                    {
                        if (TabControl.ActiveTab != null)
                        {
                            (TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
                        }
                    }
                    treeDevices.UpdateNodes(d.ID);
                }
            }
            else
            if (e.Obj is DeviceGroupInfoTree)
            {
                VideoOS.Common.Integration.Configuration.DeviceGroup dg = (e.Obj as DeviceGroupInfoTree).DeviceGroup;
                if (dg.Name != e.Name)
                {
                    // check for illegal characters
                    if (VideoOS.Common.Utilities.Character.HasIllegalCharacters(e.Name))
                    {
                        VideoOS.Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, VideoOS.Administration.AddIn.Properties.AddInResources.MessageBoxIllegalCharacterInName, this);
                        treeDevices.UpdateNodes(dg.ID);
                        return;
                    }
                    dg.Name = e.Name;
                    if (TabControl.ActiveTab != null)
                    {
                        (TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
                    }
                    if (!SaveChanges(false))
                    {
                        if (TabControl.ActiveTab != null)
                        {
                            (TabControl.ActiveTab.TabPage.Controls[0] as VideoOS.Administration.Client.ITabPluginUserControl).RefreshData();
                        }
                    }
                    treeDevices.UpdateNodes(dg.ID);
                }
            }
        }

        private void LiveStream_StatusReceivedUI(object sender, VideoOS.Administration.Client.LiveStreamStatusEventArgs e)
        {
            try
            {
                if (State == VideoOS.Administration.Client.FrameworkUserControl.ControlState.InitializedAndActive)
                {
                    treeDevices.UpdateIconFromDeviceID(e.DeviceID, true, e);
                }
            }
            catch
            {
            }
        }

        private void treeDevices_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void treeDevices_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void TabControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            VideoOS.Administration.Client.TabPluginUserControlRecorder tabPlugin = (VideoOS.Administration.Client.TabPluginUserControlRecorder)TabControl.ActiveTab.TabPage.Controls[0];
            if (tabPlugin.HelpTopic == null)
            {
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic("");
            }
            else
            {
                VideoOS.Common.Controls.CorporateHelp.Instance.ShowHelpTopic(tabPlugin.HelpTopic);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private AutoHideControl _FrameworkUserControlAutoHideControl;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private VideoOS.Administration.Controls.DevicesTree treeDevices;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private UserControlPropertyGrid userControlPropertyGrid;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private UserControlPresets userControlPresets1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private UserControlDeviceInfo userControlDeviceInfo1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private UserControlRecord userControlRecord;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private UserControlPatrolling userControlPatrolling1;
        private UserControlDeviceGroupInfo userControlDeviceGroupInfo1;
        private VideoOS.Administration.Controls.PreviewPanel pnlPreview;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private VideoOS.Administration.AddIn.RecorderAddIn.UserControlDriverEvents userControlDriverEvents1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private UserControlClient userControlClient1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private UserControlDeviceStreams userControlDeviceStreams1;
        private System.Windows.Forms.Panel pnlPreviewParent;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private UserControl360Lens userControl360Lens1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl13;
        private UserControlMotionDetection userControlMotionDetection1;
        private UserControlDevicePrivacyMask userControlDevicePrivacyMask1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDevices));
            Infragistics.Win.UltraWinTree.Override _treeOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer _treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab13 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab12 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneTop = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("95e5ea96-1462-4205-8cb6-9c4f027e0614"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("c19e2f0b-7785-4e50-9874-32c2a8af6200"), new System.Guid("00000000-0000-0000-0000-000000000000"), 0, new System.Guid("95e5ea96-1462-4205-8cb6-9c4f027e0614"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneLeft = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("3fba6b29-deb9-402b-aa64-ca9c8244cf91"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneRight = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0b8627c5-75a6-4180-815d-16a013749f55"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f"), -1);
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar _Action_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main Menu");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool menuAction = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionExpandTree = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.ExpandTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionColapseTree = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.CollapseTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionGroupAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupAdd);
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionGroupMembersEdit = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupMembersEdit);
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionGroupRemove = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupRemove);
            Infragistics.Win.UltraWinToolbars.ButtonTool ActionGroupRename = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupRename);
            Infragistics.Win.UltraWinToolbars.ButtonTool gotoTool = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GoToHardware);
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionGroupAdd = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupAdd);
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionGroupRemove = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupRemove);
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionGroupMembersEdit = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupMembersEdit);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionGoToHardware = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GoToHardware);
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool menuView = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("View");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showPreviewToolStripMenuItem = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MenuItem.PreviewWindow, "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool showRecStreamsToolStripMenuItem = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MenuItem.ShowRecStreams, "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool Tool_PreviewWindow = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MenuItem.PreviewWindow, "");
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionGroupRename = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.GroupRename);
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionExpandTree = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.ExpandTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool Tool_ActionColapseTree = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.CollapseTree);
            Infragistics.Win.UltraWinToolbars.StateButtonTool Tool_ShowRecStreams = new Infragistics.Win.UltraWinToolbars.StateButtonTool(MenuItem.ShowRecStreams, "");
            ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            userControlDeviceInfo1 = new UserControlDeviceInfo();
            ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            userControlDeviceGroupInfo1 = new UserControlDeviceGroupInfo();
            ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPropertyGrid = new UserControlPropertyGrid();
            ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlDeviceStreams1 = new UserControlDeviceStreams();
            ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlRecord = new UserControlRecord();
            ultraTabPageControl13 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlMotionDetection1 = new UserControlMotionDetection();
            ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPresets1 = new UserControlPresets();
            ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlPatrolling1 = new UserControlPatrolling();
            ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControl360Lens1 = new UserControl360Lens();
            ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlDriverEvents1 = new VideoOS.Administration.AddIn.RecorderAddIn.UserControlDriverEvents();
            ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlClient1 = new UserControlClient();
            ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlDevicePrivacyMask1 = new UserControlDevicePrivacyMask();
            pnlPreviewParent = new System.Windows.Forms.Panel();
            pnlPreview = new VideoOS.Administration.Controls.PreviewPanel(this.components);
            treeDevices = new VideoOS.Administration.Controls.DevicesTree();
            TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            _FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            _FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            _FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
            windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            ultraTabPageControl3.SuspendLayout();
            ultraTabPageControl4.SuspendLayout();
            ultraTabPageControl2.SuspendLayout();
            ultraTabPageControl11.SuspendLayout();
            ultraTabPageControl5.SuspendLayout();
            ultraTabPageControl13.SuspendLayout();
            ultraTabPageControl1.SuspendLayout();
            ultraTabPageControl7.SuspendLayout();
            ultraTabPageControl8.SuspendLayout();
            ultraTabPageControl9.SuspendLayout();
            ultraTabPageControl10.SuspendLayout();
            ultraTabPageControl12.SuspendLayout();
            pnlPreviewParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(treeDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(TabControl)).BeginInit();
            TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).BeginInit();
            dockableWindow3.SuspendLayout();
            windowDockingArea1.SuspendLayout();
            dockableWindow1.SuspendLayout();
            dockableWindow2.SuspendLayout();
            windowDockingArea2.SuspendLayout();
            windowDockingArea4.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl3
            // 
            ultraTabPageControl3.Controls.Add(userControlDeviceInfo1);
            resources.ApplyResources(ultraTabPageControl3, "ultraTabPageControl3");
            ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // userControlDeviceInfo1
            // 
            resources.ApplyResources(this.userControlDeviceInfo1, "userControlDeviceInfo1");
            this.userControlDeviceInfo1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlDeviceInfo1.Name = "userControlDeviceInfo1";
            // 
            // ultraTabPageControl4
            // 
            ultraTabPageControl4.Controls.Add(userControlDeviceGroupInfo1);
            resources.ApplyResources(ultraTabPageControl4, "ultraTabPageControl4");
            ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // userControlDeviceGroupInfo1
            // 
            resources.ApplyResources(this.userControlDeviceGroupInfo1, "userControlDeviceGroupInfo1");
            this.userControlDeviceGroupInfo1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlDeviceGroupInfo1.Name = "userControlDeviceGroupInfo1";
            // 
            // ultraTabPageControl2
            // 
            ultraTabPageControl2.Controls.Add(this.userControlPropertyGrid);
            resources.ApplyResources(ultraTabPageControl2, "ultraTabPageControl2");
            ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // userControlPropertyGrid
            // 
            resources.ApplyResources(this.userControlPropertyGrid, "userControlPropertyGrid");
            this.userControlPropertyGrid.Name = "userControlPropertyGrid";
            this.userControlPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
            this.userControlPropertyGrid.ToolBarVisible = false;
            // 
            // ultraTabPageControl11
            // 
            ultraTabPageControl11.Controls.Add(this.userControlDeviceStreams1);
            resources.ApplyResources(ultraTabPageControl11, "ultraTabPageControl11");
            ultraTabPageControl11.Name = "ultraTabPageControl11";
            // 
            // userControlDeviceStreams1
            // 
            resources.ApplyResources(this.userControlDeviceStreams1, "userControlDeviceStreams1");
            this.userControlDeviceStreams1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlDeviceStreams1.Name = "userControlDeviceStreams1";
            // 
            // ultraTabPageControl5
            // 
            ultraTabPageControl5.Controls.Add(this.userControlRecord);
            resources.ApplyResources(ultraTabPageControl5, "ultraTabPageControl5");
            ultraTabPageControl5.Name = "ultraTabPageControl5";
            // 
            // userControlRecord
            // 
            resources.ApplyResources(this.userControlRecord, "userControlRecord");
            this.userControlRecord.BackColor = System.Drawing.SystemColors.Control;
            this.userControlRecord.Name = "userControlRecord";
            this.userControlRecord.Tag = "";
            // 
            // ultraTabPageControl13
            // 
            ultraTabPageControl13.Controls.Add(this.userControlMotionDetection1);
            resources.ApplyResources(ultraTabPageControl13, "ultraTabPageControl13");
            ultraTabPageControl13.Name = "ultraTabPageControl13";
            // 
            // userControlMotionDetection1
            // 
            resources.ApplyResources(this.userControlMotionDetection1, "userControlMotionDetection1");
            this.userControlMotionDetection1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlMotionDetection1.Name = "userControlMotionDetection1";
            // 
            // ultraTabPageControl1
            // 
            ultraTabPageControl1.Controls.Add(this.userControlPresets1);
            resources.ApplyResources(ultraTabPageControl1, "ultraTabPageControl1");
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // userControlPresets1
            // 
            resources.ApplyResources(this.userControlPresets1, "userControlPresets1");
            this.userControlPresets1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlPresets1.Name = "userControlPresets1";
            this.userControlPresets1.UseRecStreams = false;
            // 
            // ultraTabPageControl7
            // 
            ultraTabPageControl7.Controls.Add(this.userControlPatrolling1);
            resources.ApplyResources(ultraTabPageControl7, "ultraTabPageControl7");
            ultraTabPageControl7.Name = "ultraTabPageControl7";
            // 
            // userControlPatrolling1
            // 
            resources.ApplyResources(this.userControlPatrolling1, "userControlPatrolling1");
            this.userControlPatrolling1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlPatrolling1.Device = null;
            this.userControlPatrolling1.Name = "userControlPatrolling1";
            // 
            // ultraTabPageControl8
            // 
            ultraTabPageControl8.Controls.Add(this.userControl360Lens1);
            resources.ApplyResources(ultraTabPageControl8, "ultraTabPageControl8");
            ultraTabPageControl8.Name = "ultraTabPageControl8";
            // 
            // userControl360Lens1
            // 
            resources.ApplyResources(this.userControl360Lens1, "userControl360Lens1");
            this.userControl360Lens1.BackColor = System.Drawing.SystemColors.Control;
            this.userControl360Lens1.Name = "userControl360Lens1";
            // 
            // ultraTabPageControl9
            // 
            ultraTabPageControl9.Controls.Add(this.userControlDriverEvents1);
            resources.ApplyResources(ultraTabPageControl9, "ultraTabPageControl9");
            ultraTabPageControl9.Name = "ultraTabPageControl9";
            // 
            // userControlDriverEvents1
            // 
            resources.ApplyResources(this.userControlDriverEvents1, "userControlDriverEvents1");
            this.userControlDriverEvents1.Name = "userControlDriverEvents1";
            // 
            // ultraTabPageControl10
            // 
            ultraTabPageControl10.Controls.Add(this.userControlClient1);
            resources.ApplyResources(ultraTabPageControl10, "ultraTabPageControl10");
            ultraTabPageControl10.Name = "ultraTabPageControl10";
            // 
            // userControlClient1
            // 
            resources.ApplyResources(this.userControlClient1, "userControlClient1");
            this.userControlClient1.BackColor = System.Drawing.SystemColors.Control;
            this.userControlClient1.Name = "userControlClient1";
            // 
            // ultraTabPageControl12
            // 
            ultraTabPageControl12.Controls.Add(this.userControlDevicePrivacyMask1);
            resources.ApplyResources(ultraTabPageControl12, "ultraTabPageControl12");
            ultraTabPageControl12.Name = "ultraTabPageControl12";
            // 
            // userControlDevicePrivacyMask1
            // 
            resources.ApplyResources(this.userControlDevicePrivacyMask1, "userControlDevicePrivacyMask1");
            this.userControlDevicePrivacyMask1.Name = "userControlDevicePrivacyMask1";
            this.userControlDevicePrivacyMask1.UseRecStreams = false;
            // 
            // pnlPreviewParent
            // 
            pnlPreviewParent.Controls.Add(pnlPreview);
            resources.ApplyResources(pnlPreviewParent, "pnlPreviewParent");
            pnlPreviewParent.Name = "pnlPreviewParent";
            pnlPreviewParent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // pnlPreview
            // 
            pnlPreview.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(pnlPreview, "pnlPreview");
            pnlPreview.Name = "pnlPreview";
            pnlPreview.UseRecStreams = false;
            pnlPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // treeDevices
            // 
            treeDevices.HideSelection = false;
            resources.ApplyResources(treeDevices, "treeDevices");
            treeDevices.Name = "treeDevices";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _treeOverride.SelectedNodeAppearance = appearance1;
            _treeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _treeOverride.SortComparer = _treeSortComparer1;
            treeDevices.Override = _treeOverride;
            treeDevices.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            treeDevices.SettingsKey = "UserControlDevices.treeDevices";
            treeDevices.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeDevices_NameChanged);
            treeDevices.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(this.treeDevices_ShowPopup);
            treeDevices.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevices_AfterCollapse);
            treeDevices.AfterExpand += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeDevices_AfterExpand);
            treeDevices.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeDevices_AfterSelect);
            treeDevices.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeDevices_BeforeSelect);
            treeDevices.Enter += new System.EventHandler(this.treeDevices_Enter);
            treeDevices.Leave += new System.EventHandler(this.treeDevices_Leave);
            // 
            // TabControl
            // 
            TabControl.Controls.Add(ultraTabSharedControlsPage1);
            TabControl.Controls.Add(ultraTabPageControl2);
            TabControl.Controls.Add(ultraTabPageControl1);
            TabControl.Controls.Add(ultraTabPageControl3);
            TabControl.Controls.Add(ultraTabPageControl4);
            TabControl.Controls.Add(ultraTabPageControl5);
            TabControl.Controls.Add(ultraTabPageControl7);
            TabControl.Controls.Add(ultraTabPageControl9);
            TabControl.Controls.Add(ultraTabPageControl10);
            TabControl.Controls.Add(ultraTabPageControl11);
            TabControl.Controls.Add(ultraTabPageControl12);
            TabControl.Controls.Add(ultraTabPageControl8);
            TabControl.Controls.Add(ultraTabPageControl13);
            resources.ApplyResources(TabControl, "TabControl");
            TabControl.Name = "TabControl";
            TabControl.SharedControlsPage = ultraTabSharedControlsPage1;
            TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");            
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            ultraTab1.Appearance = appearance2;
            ultraTab1.TabPage = ultraTabPageControl3;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");            
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            ultraTab2.Appearance = appearance3;
            ultraTab2.TabPage = ultraTabPageControl4;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");            
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            ultraTab3.Appearance = appearance4;
            ultraTab3.TabPage = ultraTabPageControl2;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");            
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            ultraTab4.Appearance = appearance5;
            ultraTab4.TabPage = ultraTabPageControl11;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.ForceApplyResources = "";
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");            
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            ultraTab5.Appearance = appearance6;
            ultraTab5.TabPage = ultraTabPageControl5;
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab5.ForceApplyResources = "";
            // 
            // Motion tab
            // 
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            ultraTab13.Appearance = appearance18;
            ultraTab13.TabPage = ultraTabPageControl13;
            resources.ApplyResources(ultraTab13, "ultraTab13");
            ultraTab13.ForceApplyResources = "";
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            ultraTab7.Appearance = appearance8;
            ultraTab7.TabPage = ultraTabPageControl1;
            resources.ApplyResources(ultraTab7, "ultraTab7");
            ultraTab7.ForceApplyResources = "";
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");            
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            ultraTab8.Appearance = appearance9;
            ultraTab8.TabPage = ultraTabPageControl7;
            resources.ApplyResources(ultraTab8, "ultraTab8");
            ultraTab8.ForceApplyResources = "";
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");            
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            ultraTab6.Appearance = appearance7;
            ultraTab6.TabPage = ultraTabPageControl8;
            resources.ApplyResources(ultraTab6, "ultraTab6");
            ultraTab6.Visible = false;
            ultraTab6.ForceApplyResources = "";
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");            
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            ultraTab10.Appearance = appearance11;
            ultraTab10.TabPage = ultraTabPageControl9;
            resources.ApplyResources(ultraTab10, "ultraTab10");
            ultraTab10.ForceApplyResources = "";
            ultraTab11.Key = "Client";
            ultraTab11.TabPage = ultraTabPageControl10;
            resources.ApplyResources(ultraTab11, "ultraTab11");
            ultraTab11.ForceApplyResources = "";
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");            
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            ultraTab12.Appearance = appearance17;
            ultraTab12.TabPage = ultraTabPageControl12;
            resources.ApplyResources(ultraTab12, "ultraTab12");
            ultraTab12.ForceApplyResources = "";
            TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab13,
            ultraTab7,
            ultraTab8,
            ultraTab6,
            ultraTab10,
            ultraTab11,
            ultraTab12});
            TabControl.ActiveTabChanging += new Infragistics.Win.UltraWinTabControl.ActiveTabChangingEventHandler(this.TabControl_ActiveTabChanging);
            TabControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.TabControl_ActiveTabChanged);
            TabControl.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // DockManager
            // 
            dockAreaPaneTop.DockedBefore = new System.Guid("cc176df4-e7c1-4d4e-b79c-1d66160ac782");
            dockAreaPaneTop.FloatingLocation = new System.Drawing.Point(238, 462);
            dockableControlPane1.Control = pnlPreviewParent;
            dockableControlPane1.Key = "Preview";
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(418, 4, 200, 100);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPaneTop.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPaneTop.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.True;
            dockAreaPaneTop.Size = new System.Drawing.Size(1086, 119);
            dockAreaPaneLeft.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockAreaPaneLeft.DockedBefore = new System.Guid("1f413c3a-d1a3-40b6-bdb3-f32328d03c8f");
            dockableControlPane2.Control = treeDevices;
            dockableControlPane2.Key = "TreeDevices";
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(104, 112, 121, 97);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPaneLeft.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPaneLeft.Size = new System.Drawing.Size(282, 507);
            dockAreaPaneRight.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
            dockableControlPane3.Control = TabControl;
            dockableControlPane3.Key = "TabControl";
            dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(88, 136, 200, 100);
            dockableControlPane3.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane3.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane3, "dockableControlPane3");
            dockAreaPaneRight.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3});
            dockAreaPaneRight.Size = new System.Drawing.Size(799, 507);
            dockAreaPaneRight.UnfilledSize = new System.Drawing.Size(100, 357);
            DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPaneTop,
            dockAreaPaneLeft,
            dockAreaPaneRight});
            DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.Office2007;
            DockManager.HostControl = this;
            DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            DockManager.ShowDisabledButtons = false;
            appearance16.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance16.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            DockManager.SplitterBarAppearance = appearance16;
            DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.ToolWindow;
            DockManager.AfterPaneButtonClick += new Infragistics.Win.UltraWinDock.PaneButtonEventHandler(this.DockManager_AfterPaneButtonClick);
            DockManager.InitializePane += new Infragistics.Win.UltraWinDock.InitializePaneEventHandler(this.DockManager_InitializePane);
            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            _FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            _FrameworkUserControlUnpinnedTabAreaLeft.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            _FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            _FrameworkUserControlUnpinnedTabAreaRight.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            _FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            _FrameworkUserControlUnpinnedTabAreaTop.Owner = DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(_FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            _FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            _FrameworkUserControlUnpinnedTabAreaBottom.Owner = DockManager;
            // 
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(_FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            _FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            _FrameworkUserControlAutoHideControl.Owner = DockManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            _FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            _FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            _FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = ToolbarsManager;
            // 
            // ToolbarsManager
            // 
            ToolbarsManager.DesignerFlags = 1;
            ToolbarsManager.DockWithinContainer = this;
            ToolbarsManager.ShowFullMenusDelay = 500;
            _Action_Toolbar.DockedColumn = 0;
            _Action_Toolbar.DockedRow = 0;
            _Action_Toolbar.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(popupMenuTool2.SharedProps, "popupMenuTool2.SharedProps");
            popupMenuTool2.ForceApplyResources = "SharedProps";
            _Action_Toolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            popupMenuTool2});
            resources.ApplyResources(_Action_Toolbar, "ultraToolbar1");
            _Action_Toolbar.Visible = false;
            ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            _Action_Toolbar});
            resources.ApplyResources(menuAction.SharedPropsInternal, "popupMenuTool3.SharedPropsInternal");
            resources.ApplyResources(ActionExpandTree.SharedProps, "buttonTool6.SharedProps");
            ActionExpandTree.ForceApplyResources = "SharedProps";
            resources.ApplyResources(ActionColapseTree.SharedProps, "buttonTool7.SharedProps");
            ActionColapseTree.ForceApplyResources = "SharedProps";
            ActionGroupAdd.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(ActionGroupAdd.SharedProps, "buttonTool1.SharedProps");
            ActionGroupAdd.ForceApplyResources = "SharedProps";
            resources.ApplyResources(ActionGroupMembersEdit.SharedProps, "buttonTool2.SharedProps");
            ActionGroupMembersEdit.ForceApplyResources = "SharedProps";
            resources.ApplyResources(ActionGroupRemove.SharedProps, "buttonTool3.SharedProps");
            ActionGroupRemove.ForceApplyResources = "SharedProps";
            resources.ApplyResources(ActionGroupRename.SharedProps, "buttonTool4.SharedProps");
            ActionGroupRename.ForceApplyResources = "SharedProps";
            gotoTool.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(gotoTool.SharedProps, "buttonTool5.SharedProps");
            gotoTool.ForceApplyResources = "SharedProps";
            menuAction.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ActionExpandTree,
            ActionColapseTree,
            ActionGroupAdd,
            ActionGroupMembersEdit,
            ActionGroupRemove,
            ActionGroupRename,
            gotoTool});
            menuAction.ForceApplyResources = "SharedPropsInternal";
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            Tool_ActionGroupAdd.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(Tool_ActionGroupAdd.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            Tool_ActionGroupAdd.SharedPropsInternal.MergeOrder = 5;
            Tool_ActionGroupAdd.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            Tool_ActionGroupAdd.ForceApplyResources = "SharedPropsInternal";
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            Tool_ActionGroupRemove.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(Tool_ActionGroupRemove.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            Tool_ActionGroupRemove.SharedPropsInternal.MergeOrder = 5;
            Tool_ActionGroupRemove.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            Tool_ActionGroupRemove.ForceApplyResources = "SharedPropsInternal";
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            Tool_ActionGroupMembersEdit.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(Tool_ActionGroupMembersEdit.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            Tool_ActionGroupMembersEdit.SharedPropsInternal.MergeOrder = 5;
            Tool_ActionGroupMembersEdit.ForceApplyResources = "SharedPropsInternal";
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            Tool_ActionGoToHardware.SharedPropsInternal.AppearancesSmall.Appearance = appearance15;
            resources.ApplyResources(Tool_ActionGoToHardware.SharedPropsInternal, "buttonTool11.SharedPropsInternal");
            Tool_ActionGoToHardware.SharedPropsInternal.MergeOrder = 10;
            Tool_ActionGoToHardware.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(menuView.SharedPropsInternal, "popupMenuTool4.SharedPropsInternal");
            showPreviewToolStripMenuItem.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.WithCheckmarkWhenChecked;
            resources.ApplyResources(showPreviewToolStripMenuItem.SharedProps, "stateButtonTool1.SharedProps");
            showPreviewToolStripMenuItem.ForceApplyResources = "SharedProps";
            showRecStreamsToolStripMenuItem.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.WithCheckmarkWhenChecked;
            resources.ApplyResources(showRecStreamsToolStripMenuItem.SharedProps, "stateButtonTool2.SharedProps");
            showRecStreamsToolStripMenuItem.ForceApplyResources = "SharedProps";
            menuView.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            showPreviewToolStripMenuItem,
            showRecStreamsToolStripMenuItem});
            menuView.ForceApplyResources = "SharedPropsInternal";
            Tool_PreviewWindow.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.WithCheckmarkWhenChecked;
            resources.ApplyResources(Tool_PreviewWindow.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
            Tool_PreviewWindow.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(Tool_ActionGroupRename.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            Tool_ActionGroupRename.SharedPropsInternal.MergeOrder = 5;
            Tool_ActionGroupRename.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            Tool_ActionGroupRename.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(Tool_ActionExpandTree.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            Tool_ActionExpandTree.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(Tool_ActionColapseTree.SharedPropsInternal, "buttonTool14.SharedPropsInternal");
            Tool_ActionColapseTree.ForceApplyResources = "SharedPropsInternal";
            Tool_ShowRecStreams.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.WithCheckmarkWhenChecked;
            resources.ApplyResources(Tool_ShowRecStreams.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
            Tool_ShowRecStreams.ForceApplyResources = "SharedPropsInternal";
            ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            menuAction,
            Tool_ActionGroupAdd,
            Tool_ActionGroupRemove,
            Tool_ActionGroupMembersEdit,
            Tool_ActionGoToHardware,
            menuView,
            Tool_PreviewWindow,
            Tool_ActionGroupRename,
            Tool_ActionExpandTree,
            Tool_ActionColapseTree,
            Tool_ShowRecStreams});
            ToolbarsManager.BeforeShortcutKeyProcessed += ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick += this.ToolbarsManager_ToolClick;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            _FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            _FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            _FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            _FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            _FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            _FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(_FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = ToolbarsManager;
            // 
            // dockableWindow3
            // 
            dockableWindow3.Controls.Add(pnlPreviewParent);
            resources.ApplyResources(dockableWindow3, "dockableWindow3");
            dockableWindow3.Name = "dockableWindow3";
            dockableWindow3.Owner = DockManager;
            // 
            // windowDockingArea1
            // 
            windowDockingArea1.Controls.Add(dockableWindow3);
            resources.ApplyResources(windowDockingArea1, "windowDockingArea1");
            windowDockingArea1.Name = "windowDockingArea1";
            windowDockingArea1.Owner = DockManager;
            // 
            // dockableWindow1
            // 
            dockableWindow1.Controls.Add(treeDevices);
            resources.ApplyResources(dockableWindow1, "dockableWindow1");
            dockableWindow1.Name = "dockableWindow1";
            dockableWindow1.Owner = DockManager;
            // 
            // dockableWindow2
            // 
            dockableWindow2.Controls.Add(TabControl);
            resources.ApplyResources(dockableWindow2, "dockableWindow2");
            dockableWindow2.Name = "dockableWindow2";
            dockableWindow2.Owner = DockManager;
            // 
            // windowDockingArea2
            // 
            windowDockingArea2.Controls.Add(dockableWindow1);
            resources.ApplyResources(windowDockingArea2, "windowDockingArea2");
            windowDockingArea2.Name = "windowDockingArea2";
            windowDockingArea2.Owner = DockManager;
            // 
            // windowDockingArea4
            // 
            windowDockingArea4.Controls.Add(dockableWindow2);
            resources.ApplyResources(windowDockingArea4, "windowDockingArea4");
            windowDockingArea4.Name = "windowDockingArea4";
            windowDockingArea4.Owner = DockManager;
            // 
            // UserControlDevices
            // 
            this.Controls.Add(_FrameworkUserControlAutoHideControl);
            this.Controls.Add(windowDockingArea4);
            this.Controls.Add(windowDockingArea2);
            this.Controls.Add(windowDockingArea1);
            this.Controls.Add(_FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(_FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(_FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(_FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlDevices";
            resources.ApplyResources(this, "$this");
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TabControl_HelpRequested);
            ultraTabPageControl3.ResumeLayout(false);
            ultraTabPageControl3.PerformLayout();
            ultraTabPageControl4.ResumeLayout(false);
            ultraTabPageControl2.ResumeLayout(false);
            ultraTabPageControl11.ResumeLayout(false);
            ultraTabPageControl11.PerformLayout();
            ultraTabPageControl5.ResumeLayout(false);
            ultraTabPageControl13.ResumeLayout(false);
            ultraTabPageControl1.ResumeLayout(false);
            ultraTabPageControl7.ResumeLayout(false);
            ultraTabPageControl8.ResumeLayout(false);
            ultraTabPageControl9.ResumeLayout(false);
            ultraTabPageControl10.ResumeLayout(false);
            ultraTabPageControl10.PerformLayout();
            ultraTabPageControl12.ResumeLayout(false);
            pnlPreviewParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(treeDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(TabControl)).EndInit();
            TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).EndInit();
            dockableWindow3.ResumeLayout(false);
            windowDockingArea1.ResumeLayout(false);
            dockableWindow1.ResumeLayout(false);
            dockableWindow2.ResumeLayout(false);
            windowDockingArea2.ResumeLayout(false);
            windowDockingArea4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
