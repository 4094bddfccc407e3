/*
 * Hosts one plugin's configuration in the administration client: a dockable tree of the plugin's
 * items and a detail or overview panel (PlatformInfo), plus an Action menu whose entries follow
 * the selection, the plugin's context menus and the user's rights. Activate builds the tree once
 * through RefreshPlugin; later activations either rebuild the tree or reload the current item.
 * Selecting a node fills PlatformInfo, and edits there mark the control dirty until
 * ValidateAndSave or the save prompt in PlatformTree_BeforeSelect settles them. Add, Delete and
 * plugin menu actions run through ToolbarsManager_ToolClick, which records the selected node's key
 * path so the rebuilt tree can reselect the right node. Refresh and item-state messages arrive on
 * receivers registered in Init and removed in Deinitialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// MeltaLio Corporate 2.2 User Control Platform.
    /// </summary>
    public class UserControlPlatform : FrameworkUserControl
    {
        #region Private fields

        /// <summary>
        /// Kind of the items this control manages, taken from the navigation item's add-in instance
        /// id on the first Activate; Guid.Empty until then, which makes RefreshPlugin skip its
        /// plain Load branch.
        /// </summary>
        private Guid _kind;
        /// <summary>
        /// Parent kind of _itemNode, copied on first Activate; RefreshPlugin walks up from it, and
        /// ItemStateChangedHandler accepts state changes for items of this kind too.
        /// </summary>
        private Guid _parentKind;
        /// <summary>
        /// Handle returned by RegisterReceiver for tree refresh commands; Deinitialize passes it
        /// back to UnRegisterReceiver.
        /// </summary>
        private object _regReceiver;
        /// <summary>
        /// Handle for the item state indication receiver, released in Deinitialize just like
        /// _regReceiver.
        /// </summary>
        private object _itemStateChangedId;
        /// <summary>
        /// Set after the first Activate has resolved the plugin, even when no plugin definition was
        /// found, so that setup is attempted only once; Deinitialize checks it before tearing
        /// PlatformInfo down.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Set by RefreshTreeViewCommand when a refresh arrives while the control is inactive or
        /// inside a create call; the next Activate then does a full RefreshPlugin instead of
        /// RefreshData.
        /// </summary>
        private bool _needRefresh;
        /// <summary>
        /// True between a successful Activate and Deactivate; refresh messages act at once only
        /// while it is set.
        /// </summary>
        private bool _isActivated;
        /// <summary>
        /// Raised while RefreshPlugin rebuilds and reselects the tree so that the selection changes
        /// it causes do not trigger the unsaved-changes prompt in PlatformTree_BeforeSelect.
        /// </summary>
        private bool _ignoreDirtyFlag;
        /// <summary>
        /// Becomes true once any ItemManager has returned a context menu list; from then on
        /// UpdateActionMenu hides the standard actions that are disabled instead of greying them.
        /// Nothing in this class sets it back to false.
        /// </summary>
        private bool _contextMenuDefined;
        private PluginDefinition _platformDefinition;
        /// <summary>
        /// Object id of the last created item, kept so PlatformTree_BeforeExpand can reselect it
        /// when lazily loaded children appear.
        /// </summary>
        private Guid _idToSelect;
        /// <summary>
        /// Keys of the tree nodes from a selected node up to the root, captured before an add or
        /// delete so SelectPlatformNode can find the node again in the rebuilt tree.
        /// </summary>
        private Collection<string> parentKeys = new Collection<string>();
        /// <summary>
        /// True only while PlatformInfo.CreateChild runs; refresh messages arriving in that window
        /// are deferred through _needRefresh, because the add path refreshes the tree itself right
        /// after.
        /// </summary>
        private bool _inCreateCall;
        //Use a stored reference to the itemNode, in the PlatformTree hierarchy or located in the _kind member
        private ItemNode _itemNode;
        /// <summary>
        /// Item created by Add but not yet saved; null otherwise. RefreshData and the No answer in
        /// PlatformTree_BeforeSelect delete it again, and ValidateAndSave clears it after saving.
        /// </summary>
        private Item _newlyCreatedItem;
        private bool _flushCurrent;
        /// <summary>
        /// Every write also goes to PlatformInfo.NewlyCreatedItem so the detail panel and this
        /// control agree on whether an unsaved new item is shown.
        /// </summary>
        private Item NewlyCreatedItem 
        { 
            get
            {
                return _newlyCreatedItem;
            }
            set
            {
                _newlyCreatedItem = value;
                PlatformInfo.NewlyCreatedItem = value;
            }
        }
        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1;
        private Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private VideoOS.Administration.Controls.PlatformTree PlatformTree;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private System.Windows.Forms.Panel pnlPlatformInfo;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private UserControlPlatformInfo PlatformInfo;

        #endregion

        /// <summary>
        /// Item kind for which PlatformTree_BeforeSelect skips its Yes/No save-or-discard handling
        /// after the prompt; a Cancel answer is still honoured.
        /// </summary>
        internal static Guid AccessControlSystemsKind = new Guid("B71FD628-E593-42FC-B528-5A927EA9BDA4");

        /// <summary>
        /// Keys of the toolbar tools created in InitializeComponent; ToolbarsManager_ToolClick
        /// switches on them, so each must match the designer key exactly, including the
        /// ActionColapseTree spelling.
        /// </summary>
        private static class MenuItem
        {
            internal const string Add = "ActionPlatformAddNew";
            internal const string Edit = "ActionPlatformEdit";
            internal const string Delete = "ActionPlatformDelete";
            internal const string Rename = "ActionPlatformRename";
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
        }

        /// <summary>
        /// Gets the toolbars manager of the control.
        /// </summary>
        public override object ToolbarManager
        {
            get
            {
                return ToolbarsManager;
            }
        }

        /// <summary>
        /// Gets the dock manager of the control.
        /// </summary>
        public override object DockMan
        {
            get
            {
                return DockManager;
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:UserControlPlatform"/> class.
        /// </summary>
        public UserControlPlatform()
        {
            //Control initialization
            InitializeComponent();

            //Init strings
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = AddInResources.ExpandNode.ToString();
            // The designer caption for the expand and collapse tools is replaced by localized
            // add-in resources; the collapse tool is looked up by its designer key spelling.
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = AddInResources.CollapseNode.ToString();
        }
        #endregion

        #region UserControlImpl, basic control super class

        /// <summary>
        /// The FrameworkUserControl calls this function when it starts up.
        /// This function is called only once in the FrameworkUserControl's lifetime.
        /// </summary>
        /// <param name="app">App object.</param>
        /// <param name="form">Form that FrameworkUserControl is placed on.</param>
        /// <param name="imageList">Image list.</param>
        public override void Init(App app, Form form, ImageList imageList)
        {
            // The base call sets up ImageList, which the tree needs before any node with an icon
            // is loaded.
            base.Init(app, form, imageList);

            // Tree nodes take their icons from the shared image list handed over by the framework.
            PlatformTree.ImageList = ImageList;

            // Register for all refresh listtree view events so OC can start the refreshing.
            _regReceiver = EnvironmentManager.Instance.RegisterReceiver(RefreshTreeViewCommand, new MessageIdFilter(MessageId.System.ApplicationRefreshTreeViewCommand));

            // Set up receiver for item manager's detail state indicators.
            _itemStateChangedId = EnvironmentManager.Instance.RegisterReceiver(ItemStateChangedHandler, new MessageIdFilter("ItemStateChangedIndication"));

            // Plugin lookup and the first tree load are left to the first Activate, which needs
            // the navigation item to find the plugin.
            _initialized = false;
        }

        /// <summary>
        /// The FrameworkUserControl calls this function when it shuts down.
        /// This function is called only once in the UserControls lifetime.
        /// </summary>
        public override void Deinitialize()
        {
            // Cleared first so PlatformInfo's mirror of the unsaved item is reset before the panel
            // is torn down.
            NewlyCreatedItem = null;
            base.Deinitialize();

            // PlatformInfo was only given an item node when the first Activate ran, so it is
            // cleaned up only in that case.
            if (_initialized)
            {
                PlatformInfo.ClearUserControlAndSelection();
                PlatformInfo.Deinitialize();
            }
            // Both receivers registered in Init are released so no message reaches a shut-down
            // control.
            EnvironmentManager.Instance.UnRegisterReceiver(_regReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_itemStateChangedId);

            // The toolbar handlers are detached here because the tools outlive this call until
            // Dispose runs.
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

            // Reset so a later Activate would resolve the plugin and load the tree again from
            // scratch.
            _initialized = false;
            ((XPCOEnvironmentManager)EnvironmentManager.Instance).UserLoggedOff();
        }

        /// <summary>
        /// The FrameworkUserControl calls this function when alert becomes the main alert on the
        /// logged on AlertClientForm.
        /// For any events that occur after this function is called the UserControlAlert is
        /// allowed to do changes to the MeltaLio Corporate system.
        /// This function may be called multiple times during the lifetime of the UserControlAlert.
        /// </summary>
        /// <param name="item">NavigationItem.</param>
        public override void Activate(NavigationItem item)
        {
            // Any exception, including the null check below, is routed to the environment's
            // exception handler instead of propagating to the framework; _isActivated then stays
            // false.
            try
            {
                base.Activate(item);

                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                // Help topic id is built from the navigation id, for example navigation id 42
                // gives help id NAV_42.
                PlatformInfo.MainHelpId = "NAV_" + item.NavigationId;
                // First activation: resolve the plugin from the add-in instance id and set up the
                // tree and panel.
                if (!_initialized)
                {
                    // A null definition leaves _kind, _itemNode and _parentKind unset;
                    // _initialized is still set below, so the lookup is not retried on later
                    // activations.
                    _platformDefinition = PluginManager.GetPluginDefinitionFromKind(item.AddIn.InstanceId);
                    if (_platformDefinition != null)
                    {
                        _kind = item.AddIn.InstanceId;
                        _itemNode = PluginManager.GetItemNode(_kind);
                        _parentKind = _itemNode.ParentKind;

                        // PlatformInfo must know the item node before the first refresh selects a
                        // node and fills it.
                        PlatformInfo.Init(_itemNode);
                        PlatformInfo.ClearUserControlAndSelection();
                        // Forced full build of the tree on first use; clearing _needRefresh right
                        // after stops the branch below from rebuilding the same tree a second
                        // time, so RefreshData runs instead.
                        RefreshPlugin(true);
                        _needRefresh = false;

                        // Tree pane title prefers the plural name when the plugin supplies one.
                        dockableControlPane1.Text = _itemNode.NameMultiple ?? _itemNode.Name;
                        // Use the Database settings if it is set from plugin.
                        if (!String.IsNullOrEmpty(_itemNode.PropertyHeading))
                            dockableControlPane2.Text = _itemNode.PropertyHeading;
                        else
                            dockableControlPane2.Text = String.Format(CultureInfo.CurrentCulture,
                                                               Properties.DRARIVELResources
                                                                         .ItemInformationFormat, _itemNode.Name);
                    }
                    // Set even when no plugin definition was found, so later activations skip this
                    // setup block.
                    _initialized = true;
                }

                // Populate the list from the cache if we do not need a refresh.
                if (_needRefresh)
                {
                    // A refresh message came in while the control was inactive or creating, so the
                    // whole tree is rebuilt rather than only the current item.
                    RefreshPlugin(true);
                    _needRefresh = false;
                }
                else
                {
                    // No pending refresh: only the selected item is reloaded into PlatformInfo,
                    // which also throws away an unsaved new item.
                    RefreshData();
                }
                // From here on refresh messages are applied at once instead of being deferred.
                _isActivated = true;
            }
            catch (Exception exception)
            {
                // The failure may happen before _itemNode is set, so its name may be missing.
                EnvironmentManager.Instance.ExceptionHandler(_itemNode?.Name ?? string.Empty, "Activate", exception);
            }
        }

        /// <summary>
        /// Fills the nine spare toolbar slots ActionPlatformC1 to ActionPlatformC9 in order: first
        /// with the ItemManager's valid context menu entries for the item, then with "Add new"
        /// entries for Static_Dynamic child node types. The slot's Tag holds a ContextMenuItem or
        /// an ItemNode, which is how ToolbarsManager_ToolClick tells them apart. Example: seven
        /// valid plugin entries take C1 to C7, two add entries take C8 and C9, and a third add
        /// entry is logged and dropped. Slots not filled stay hidden, since UpdateActionMenu hides
        /// all of them before calling this.
        /// </summary>
        private void AddContextMenu(ItemNode itemNode, Item item = null)
        {
            try
            { 
                // Nodes without an ItemManager cannot supply menus, so no slot is filled.
                if (itemNode == null || itemNode.ItemManager == null)
                    return;
                Collection<ContextMenuItem> contextMenus = itemNode.ItemManager.GetContextMenu(item);
                // Slot numbering starts at 1 and is shared by both loops, so add entries follow
                // the plugin's entries.
                int index = 1;
                if (contextMenus != null)
                {
                    // Set even for an empty list; UpdateActionMenu then hides disabled standard
                    // actions instead of greying them.
                    _contextMenuDefined = true;
                    foreach (ContextMenuItem cmi in contextMenus)
                    {
                        if (cmi.IsContextMenuValid())
                        {
                            // Only nine slots exist in the designer, so the tenth valid entry and
                            // all after it are dropped with a log line.
                            if (index > 9)
                            {
                                EnvironmentManager.Instance.Log(false, "ContextMenu Construction", "Too many context menu entries (rest ignored)");
                                break;
                            }

                            // Builds keys such as ActionPlatformC3 in invariant culture so the
                            // lookup matches the designer key on any locale.
                            var key = FormattableString.Invariant($"ActionPlatformC{index++}");
                            var Us = ((UltraToolbarsManager)ToolbarManager).Tools[key];
                            Us.SharedProps.Caption = cmi.DisplayName;
                            Us.SharedProps.Enabled = true;
                            Us.SharedProps.Visible = true;
                            // The tag carries the ContextMenuItem so the click handler can fire
                            // it.
                            Us.SharedProps.Tag = cmi;
                            // The image is cleared when there is no icon because the slot may
                            // still show the image of an earlier selection.
                            if (Us is ButtonTool && cmi.Icon != null)
                            {
                                Us.SharedProps.AppearancesSmall.Appearance.Image = cmi.Icon;
                            }
                            else
                            {
                                Us.SharedProps.AppearancesSmall.Appearance.Image = null;
                            }
                        }
                    }
                } 
                
                // see if we should add a menu on "Add new"

                if ((item != null) && (itemNode.PlacementHint == PlacementHint.Static_Dynamic) && (itemNode.ItemNodes != null))
                {
                    // Default caption is the designer's Add New caption followed by the child node
                    // name, for example Add New plus Camera gives "Add New Camera" when the
                    // resource reads Add New.
                    string AddNew = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPlatform)).GetString("resource.Caption1");
                    foreach (ItemNode node in itemNode.ItemNodes)
                    {
                        // Only child node types that are themselves Static_Dynamic and whose
                        // ItemManager accepts ADD get an entry.
                        if ((node.PlacementHint == PlacementHint.Static_Dynamic) && (node.ItemManager.IsContextMenuValid("ADD")))
                        {
                            Dictionary<string, string> dic = node.ItemManager.GetTranslationDictionary(CultureInfo.CurrentCulture);
                            string AddNewInstance = AddNew + " " + node.Name;
                            // A plugin translation replaces the default caption; the ADD key is
                            // checked last, so it wins when both Add and ADD exist.
                            if (dic != null && dic.ContainsKey("Add"))
                                AddNewInstance = dic["Add"];
                            if (dic != null && dic.ContainsKey("ADD"))
                                AddNewInstance = dic["ADD"];
                            if (index > 9)
                            {
                                EnvironmentManager.Instance.Log(false, "ContextMenu Construction", "Too many context menu entries (rest ignored)");
                                break;
                            }

                            // Same key format as the first loop, continuing the shared slot
                            // counter.
                            string key = "ActionPlatformC" + index++.ToString(CultureInfo.InvariantCulture);
                            var Us = ((UltraToolbarsManager)ToolbarManager).Tools[key];
                            Us.SharedProps.Caption = AddNewInstance;
                            Us.SharedProps.Enabled = true;
                            Us.SharedProps.Visible = true;
                            // Tagging with the ItemNode makes the click handler run the add-child
                            // path for this node type.
                            Us.SharedProps.Tag = node;
                            if (Us is ButtonTool && node.Icon != null)
                            {
                                Us.SharedProps.AppearancesSmall.Appearance.Image = node.Icon;
                            }
                            else
                            {
                                Us.SharedProps.AppearancesSmall.Appearance.Image = null;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.ExceptionHandler("Create ContextMenu", exception);
            }
        }

        /// <summary>
        /// The FrameworkUserControl calls this function when it stops being the main alert and before
        /// someone is allowed to change the data in the MeltaLio Corporate system. And it's the
        /// UserControlAlert's turn to change stuff in the MeltaLio Corporate system.
        /// This function may be called multiple times during the lifetime of the UserControlAlert.
        /// </summary>
        public override void Deactivate()
        {
            // The detail panel is emptied so nothing from this control stays editable while
            // another control is active.
            PlatformInfo.ClearUserControlAndSelection();
            _isActivated = false;
            // An unsaved new item is only forgotten here, not deleted; deletion happens only
            // through RefreshData or the No answer to the save prompt.
            NewlyCreatedItem = null;
            base.Deactivate();
        }

        /// <summary>
        /// Checks the edit/create rights, and shows error if not satisfied
        /// </summary>
        /// <returns>true if edit/create allowed (when new configuration btn pressed or item renamed</returns>
        private bool HasAndShowEditCreateRights()
        {
            // MessageBox shows error if edit/create wrong
            if (((NewlyCreatedItem == null) && (!DRARIVELAdminRights.IsEditAllowed(_platformDefinition,
                                                                              _itemNode))) ||
                ((NewlyCreatedItem != null) && (!DRARIVELAdminRights.IsCreateAllowed(_platformDefinition,
                                                                                _itemNode))))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                         AddInResources.MsgBoxAccountMissingPermissions, this);
                App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                PlatformTree_AfterSelect(this, new SelectEventArgs(PlatformTree.SelectedNodes));
                ClearDirty();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates that the data on the UserControlAlert is in a consistent legal state and saves
        /// the data to the server.
        /// </summary>
        /// <returns>Is data in the UserControlAlert consistent.</returns>
        public override bool ValidateAndSave()
        {
            // Without rights nothing is validated or saved, and the edits are already discarded by
            // the check.
            if (!HasAndShowEditCreateRights())
                return false;

            // PlatformInfo validates and saves the item first; the platform configuration is saved
            // only when that succeeds.
            if (PlatformInfo.ValidateAndSave())
            {
                PlatformConfigurationManager.SavePlatformConfiguration();
                // The tree node is refreshed only when it is a plugin node showing the same object
                // that PlatformInfo just saved.
                if (PlatformTree.SelectedNodes != null && PlatformTree.SelectedNodes.Count > 0 && PlatformTree.SelectedNodes[0].Tag is PlatformAddInTag)
                {
                    PlatformAddInTag tag = (PlatformAddInTag)PlatformTree.SelectedNodes[0].Tag;
                    if (PlatformInfo.ItemOnUserControl != null && tag.Item.FQID.ObjectId == PlatformInfo.ItemOnUserControl.FQID.ObjectId)
                    {
                        // Disabled state, name and icon are updated in place so the saved name and
                        // state show without rebuilding the tree.
                        tag.Disabled = PlatformTree.GetPropertyDisableState(PlatformInfo.ItemOnUserControl);
                        PlatformTree.UpdateNode(tag.Item.FQID.ObjectId, PlatformInfo.ItemName);
                        PlatformTree.UpdateNodeIcon(tag.Item.FQID.ObjectId, false, EventArgs.Empty);
                    }
                }
                // The item is now stored, so it no longer counts as an unsaved new item to delete.
                NewlyCreatedItem = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels toolbar shortcuts while this control is hidden, and Del and F2 while the tree
        /// lacks focus, so Delete and Rename never act on the tree selection when the user types in
        /// the detail panel or elsewhere. Other shortcuts, such as Ctrl+N for Add, still pass while
        /// the control is visible.
        /// </summary>
        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, BeforeShortcutKeyProcessedEventArgs e)
        {
            // Make sure that the Toolbar's shortcuts are reset when the 
            // Media Db Administrator is not visible
            if (!Visible)
            {
                e.Cancel = true;
            }
            else
            {
                // Make sure that the Platform Tree Actions will not trigger 
                // when a key is pressed in another control
                if (!PlatformTree.Focused)
                {
                    if (e.Tool.SharedProps.Shortcut == Shortcut.Del ||
                        e.Tool.SharedProps.Shortcut == Shortcut.F2)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the Action Menu.
        /// </summary>
        public override void UpdateActionMenu()
        {
            // Sets enabled and visible state of every Action menu entry from the current node, its
            // tag, the ItemsAllowed rule, the ItemManager's accepted actions and the user's
            // rights, then rebuilds the plugin-defined slots.
            Boolean enableDetials = false;
            Boolean canAdd = false;
            UltraTreeNode selectedNode = null;
            // With the tree focused the first selected node drives the menu; otherwise the root
            // node does, so actions from the toolbar apply to the root.
            if (PlatformTree.Focused)
            {
                if (PlatformTree.SelectedNodes.Count > 0)
                {
                    selectedNode = PlatformTree.SelectedNodes[0];
                }
            }
            else
            {
                if (PlatformTree.Nodes.Count > 0)
                {
                    selectedNode = PlatformTree.Nodes[0];
                }
            }
            
            VideoOS.Platform.Item selectedItem = null;
            // Falls back to the control's own item node; the root node keeps it, because its tag
            // is only used for Details and CanAdd.
            VideoOS.Platform.Admin.ItemNode selectedItemNode = _itemNode; //Possible not initialized
            if (selectedNode != null)
            {
                if (selectedNode.Tag is PlatformAddInTag)
                {
                    PlatformAddInTag tag = selectedNode.Tag as PlatformAddInTag;
                    enableDetials = tag.Details;
                    canAdd = tag.CanAdd;
                    // Only non-root nodes switch the item and node used for rights and plugin
                    // menus.
                    if (selectedNode.Parent != null)
                    {
                        selectedItem = tag.Item;
                        selectedItemNode = tag.ItemNode;
                    }
                }
                // One (one item in the system) never allows an add here. Limited_To_One_Per_Parent
                // allows an add only while the selected node has no children.
                if (_itemNode.ItemsAllowed == ItemsAllowed.One ||
                     (_itemNode.ItemsAllowed == ItemsAllowed.Limited_To_One_Per_Parent && 
                        selectedNode.Nodes.Count > 0))
                   
                {
                    canAdd = false;
                }
            }

            // ActionPlatformAddNew enable depends on plugin, path and rights
            ToolbarsManager.Tools["ActionPlatformAddNew"].SharedProps.Enabled = canAdd && selectedItemNode.ItemManager.IsContextMenuValid("ADD") && DRARIVELAdminRights.IsCreateAllowed(_platformDefinition, selectedItemNode);
            // ActionPlatformEdit enable depends on plugin, path and rights
            ToolbarsManager.Tools["ActionPlatformEdit"].SharedProps.Enabled = enableDetials && DRARIVELAdminRights.IsEditAllowed(_platformDefinition, selectedItemNode);
            // ActionPlatformDelete enable depends on plugin, path and rights
            ToolbarsManager.Tools["ActionPlatformDelete"].SharedProps.Enabled = enableDetials && selectedItemNode.ItemManager.IsContextMenuValid("DELETE") && DRARIVELAdminRights.IsDeleteAllowed(_platformDefinition, selectedItemNode);
            // ActionPlatformRename enable depends on plugin, path and rights
            ToolbarsManager.Tools["ActionPlatformRename"].SharedProps.Enabled = enableDetials && selectedItemNode.ItemManager.IsContextMenuValid("RENAME") && DRARIVELAdminRights.IsEditAllowed(_platformDefinition, selectedItemNode);

            // Once a plugin supplies context menus, disabled standard actions are hidden rather
            // than shown greyed.
            if (_contextMenuDefined)
            {
                ToolbarsManager.Tools["ActionPlatformAddNew"].SharedProps.Visible = ToolbarsManager.Tools["ActionPlatformAddNew"].SharedProps.Enabled;
                ToolbarsManager.Tools["ActionPlatformEdit"].SharedProps.Visible = ToolbarsManager.Tools["ActionPlatformEdit"].SharedProps.Enabled;
                ToolbarsManager.Tools["ActionPlatformDelete"].SharedProps.Visible = ToolbarsManager.Tools["ActionPlatformDelete"].SharedProps.Enabled;
                ToolbarsManager.Tools["ActionPlatformRename"].SharedProps.Visible = ToolbarsManager.Tools["ActionPlatformRename"].SharedProps.Enabled;
            }

            // ActionExpandTree enable depends on node not expanded and have child nodes
            ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Visible = selectedNode != null && selectedNode.Expanded == false && selectedNode.HasNodes && PlatformTree.Focused;
            // ActionColapseTree enable depends on node expanded and has child nodes
            ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Visible = selectedNode != null && selectedNode.Expanded && selectedNode.HasNodes && PlatformTree.Focused;

            // All plugin slots are hidden first so entries from the previous selection do not
            // remain; AddContextMenu then shows the ones that apply now.
            foreach (ToolBase Us in ((UltraToolbarsManager)ToolbarManager).Tools)
            {
                if (Us.Key.StartsWith("ActionPlatformC", StringComparison.Ordinal))
                    Us.SharedProps.Visible = false;
            }
            AddContextMenu(selectedItemNode, selectedItem);

        }

        /// <summary>
        /// Runs the Action menu entries. Add and the plugin add entries share one flow: settle
        /// unsaved changes, check rights, remember the node path, create the child through
        /// PlatformInfo with _inCreateCall raised, rebuild the tree and select the new node. Delete
        /// confirms, deletes, saves and reselects a neighbour; other slots fire the plugin's
        /// ContextMenuItem.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            string toolKey = e.Tool.Key;
            switch (toolKey)
            {
                case MenuItem.Add:
                    // Pending edits must be saved or discarded before a new item replaces the
                    // panel content.
                    if (!SaveChangesOk())
                        return;

                    // save path
                    // ok, create new
                    if (!IsAddAllowed(_itemNode))
                        return;

                    // The parent for the new item is the selected node when it holds an item of a
                    // different kind than this control manages; otherwise the root node's tag is
                    // used, so selecting an item of the managed kind itself adds a sibling under
                    // the root.
                    PlatformAddInTag tag = null;
                    if (PlatformTree.SelectedNodes.Count > 0 && PlatformTree.SelectedNodes[0].Tag is PlatformAddInTag &&
                        (PlatformTree.SelectedNodes[0].Tag as PlatformAddInTag).Item != null &&
                        (PlatformTree.SelectedNodes[0].Tag as PlatformAddInTag).Item.FQID.Kind != _itemNode.ItemKind)
                    {
                        tag = (PlatformAddInTag)PlatformTree.SelectedNodes[0].Tag; // not root node
                    }
                    else
                    {
                        if (PlatformTree.Nodes.Count > 0)
                            tag = PlatformTree.Nodes[0].Tag as PlatformAddInTag; // root node
                        // Without a root tag there is nothing to create under.
                        if (tag == null)
                            return;
                    }

                    // Path captured before the tree is rebuilt so SelectPlatformNode can reach the
                    // new node.
                    parentKeys = GetParentNodes();

                    // Raised during CreateChild so refresh messages sent while the plugin creates
                    // the item are deferred instead of rebuilding the tree under the call.
                    _inCreateCall = true;
                    // When the ItemManager sends back a Configuration Item, OC will what use it, so do
                    // ItemOnUserControl != null means that the item is inCreateMode
                    bool createMode;
                    Item newItem = PlatformInfo.CreateChild(tag.Item, out createMode);
                    _inCreateCall = false;

                    // Remembered as unsaved until ValidateAndSave or deleted again if the user
                    // discards it.
                    NewlyCreatedItem = newItem;

                    if (newItem != null)
                    {
                        RefreshPlugin(true);
                        // New items without an object id are found by their server id instead.
                        _idToSelect = newItem.FQID.ObjectId == Guid.Empty ? newItem.FQID.ServerId.Id : newItem.FQID.ObjectId;
                        PlatformTree.SelectPlatformNode(_idToSelect, parentKeys);

                        // Focus UserControl, such as jump to default tab page (new rule, etc)
                        PlatformInfo.Focus();

                        // When CreateChild does not report create mode, the control is marked
                        // dirty so the new item goes through the save prompt.
                        if (!createMode)
                        {
                            SetDirty();
                        }
                    }
                    break;
                case MenuItem.Delete:
                    // confirm delete
                    if (!DRARIVELAdminRights.IsDeleteAllowed(_platformDefinition, _itemNode))
                    {
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                                 AddInResources.MsgBoxAccountMissingPermissions, this);
                        App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                        return;
                    }

                    if (!_itemNode.ItemManager.IsContextMenuValid("DELETE")|| !DRARIVELAdminRights.IsDeleteAllowed(_platformDefinition, _itemNode))
                        return;
                    PlatformAddInTag selectedTag;
                    if (PlatformTree.SelectedNodes[0].Tag is PlatformAddInTag)
                    {
                        selectedTag = (PlatformAddInTag)PlatformTree.SelectedNodes[0].Tag;
                    }
                    else
                    {
                        return;
                    }


                    #region Save node path.

                    // Keys from the selected node up to the root, so the tree can be walked back
                    // to the deleted node's surroundings.
                    parentKeys = new Collection<string>();
                    for (UltraTreeNode curNode = PlatformTree.SelectedNodes[0]; curNode != null; curNode = curNode.Parent)
                    {
                        parentKeys.Add(curNode.Key);
                    }

                    // Get node key to select if node is successfully deleted from connected Recorder.
                    UltraTreeNode selectedNode = PlatformTree.SelectedNodes[0].NextVisibleNode;
                    Guid toSelect = Guid.Empty;
                    if (selectedNode != null)
                    {
                        if (selectedNode.Tag is PlatformAddInTag)
                        {
                            toSelect = ((PlatformAddInTag)selectedNode.Tag).Item.FQID.ObjectId;
                        }
                    }
                    else
                    {
                        selectedNode = PlatformTree.SelectedNodes[0].PrevVisibleNode;
                        if (selectedNode.Tag is PlatformAddInTag)
                        {
                            toSelect = ((PlatformAddInTag)selectedNode.Tag).Item.FQID.ObjectId;
                        }
                    }

                    #endregion

                    #region Prompt for Delete

                    // Get confirmation before trying to delete a configuration node.
                    string message = String.Format(CultureInfo.CurrentCulture,
                        Properties.DRARIVELResources.PlatformItemDelete, PlatformTree.SelectedNodes[0].Text);

                    // Button2 makes No the default, so pressing Enter does not delete.
                    if (Utils.ShowMessageYesNoButtons(
                        OemResources.Instance.Manager.ApplicationName,
                        message, MessageBoxDefaultButton.Button2, 
                        this) != DialogResult.Yes)
                    {
                        return;
                    }

                    #endregion

                    // The item is deleted and the platform configuration saved before the base
                    // class's save step runs; a false result stops before the tree is refreshed.
                    PlatformInfo.Delete(selectedTag.Item);
                    PlatformConfigurationManager.SavePlatformConfiguration();

                    if (! SaveChanges(true)) // delete
                        return;
                    // Success, refresh list, select previous parent node.
                    RefreshPlugin(true);
                    PlatformTree.SelectPlatformNode(toSelect, parentKeys);
                    break;
                case MenuItem.Rename:
                    // Legacy support, Rename in OC performed in tree 
                    // possibly without activating usercontrol and always without detail-dirty/save handling!!!
                    if (!_itemNode.ItemManager.IsContextMenuValid("RENAME")|| !DRARIVELAdminRights.IsEditAllowed(_platformDefinition, _itemNode))
                        return;
                    // Starts in-place label editing; PlatformTree_BeforeLabelEdit decides whether
                    // it may go ahead.
                    PlatformTree.SelectedNodes[0].BeginEdit();
                    break;
                case MenuItem.ExpandTree:
                    PlatformTree.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    PlatformTree.SelectedNodes[0].Expanded = false;
                    break;
                default:
                    // Plugin slots carry either a ContextMenuItem or an ItemNode in their tag, set
                    // by AddContextMenu.
                    ContextMenuItem cmi = (e.Tool.SharedProps.Tag as ContextMenuItem);
                    if (cmi != null)
                    {
                        try
                        {
                            // Plugin exceptions from the click are shown in a dialog instead of
                            // reaching the toolbar.
                            cmi.FireOnClickEvent();
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionDialog("ContextMenu", ex);
                        }
                        break;
                    }
                    // An ItemNode tag means an "Add new" slot for that child node type.
                    ItemNode iNode = (e.Tool.SharedProps.Tag as ItemNode); // we are adding from "add new", so we should activate it
                    if (iNode != null)
                    {
                        // Our parent class has to be dirty flag ready
                        if (!SaveChangesOk())
                            return;

                        if (!IsAddAllowed(iNode))
                            return;

                        // The child is created under the selected item, so a plugin node must be
                        // selected.
                        if (PlatformTree.SelectedNodes.Count == 0 || !(PlatformTree.SelectedNodes[0].Tag is PlatformAddInTag))
                            return;
                        {
                            PlatformAddInTag tag2 = (PlatformAddInTag)PlatformTree.SelectedNodes[0].Tag;
                            parentKeys = GetParentNodes();

                            _inCreateCall = true;
                            // When the ItemManager sends back a Configuration Item, OC will what use it, so do
                            // ItemOnUserControl != null means that the item is inCreateMode
                            bool childCreateMode;
                            // Same flow as Add, but the child node type comes from the slot's
                            // ItemNode rather than from this control.
                            Item newChild = PlatformInfo.CreateChild(iNode, tag2.Item, out childCreateMode);
                            _inCreateCall = false;

                            NewlyCreatedItem = newChild;

                            if (newChild != null)
                            {
                                RefreshPlugin(true);
                                _idToSelect = newChild.FQID.ObjectId == Guid.Empty ? newChild.FQID.ServerId.Id : newChild.FQID.ObjectId;
                                PlatformTree.SelectPlatformNode(_idToSelect, parentKeys);

                                // Focus UserControl, such as jump to default tab page (new rule, etc)
                                PlatformInfo.Focus();

                                if (!childCreateMode)
                                {
                                    SetDirty();
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// First shows and logs the missing create right; then quietly refuses when the node's
        /// ItemManager does not accept ADD. Returns true only when both pass.
        /// </summary>
        private bool IsAddAllowed(ItemNode itemNode)
        {
            if (!DRARIVELAdminRights.IsCreateAllowed(_platformDefinition, itemNode))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                         AddInResources.MsgBoxAccountMissingPermissions, this);
                App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                return false;
            }
            if (!itemNode.ItemManager.IsContextMenuValid("ADD") || !DRARIVELAdminRights.IsCreateAllowed(_platformDefinition, itemNode))
                return false;
            return true;
        }

        /// <summary>
        /// Rebuilds parentKeys from the first selected node up to the root and returns that same
        /// collection, so the field and the result are one object. With nothing selected it is
        /// empty.
        /// </summary>
        private Collection<string> GetParentNodes()
        {

            parentKeys = new Collection<string>();
            if (PlatformTree.SelectedNodes.Count > 0)
            {
                for (UltraTreeNode curNode = PlatformTree.SelectedNodes[0]; curNode != null; curNode = curNode.Parent)
                {
                    parentKeys.Add(curNode.Key);
                }
            }
            return parentKeys;
        }

        /// <summary>
        /// Refreshes the data currently showing in the UserControlAlert with data from the server.
        /// </summary>
        public override void RefreshData()
        {
            // Reloads the selected node's item. If an unsaved new item exists it is deleted
            // instead and the tree rebuilt after the current message, so activation or refresh
            // discards it.
            if (PlatformTree.SelectedNodes != null && PlatformTree.SelectedNodes.Count > 0)
            {
                // Raised so selection changes during the reload skip the unsaved-changes prompt;
                // the finally block lowers it even when the reload throws.
                _flushCurrent = true;
                try
                {
                    var tag = (PlatformAddInTag)PlatformTree.SelectedNodes[0].Tag;
                    if (tag != null)
                    {
                        // Detail nodes with an item get the full detail panel; other nodes get the
                        // overview.
                        if (tag.Details && tag.Item != null)
                        {
                            if (NewlyCreatedItem != null)
                            {
                                // Delete the new item, it was never saved
                                ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "DeleteItem", NewlyCreatedItem);
                                _itemNode.ItemManager.DeleteItem(NewlyCreatedItem);
                                NewlyCreatedItem = null;
                                // Posted with BeginInvoke so the tree is not rebuilt while this
                                // refresh is still running.
                                BeginInvoke(new MethodInvoker(() => RefreshPlugin(true)));
                                ClearDirty();
                            }
                            else
                            {
                                // Create user control
                                PlatformInfo.ClearUserControlAndSelection();
                                PlatformInfo.InitCheck(tag.ItemNode);
                                dockableControlPane2.Text = String.Format(CultureInfo.CurrentCulture, DRARIVELResources.ItemInformationFormat,
                                                                   tag.ItemNode.Name);

                                var selectedNode = PlatformTree.SelectedNodes[0];
                                // Node text is synced with the item's current name.
                                selectedNode.Text = tag.Item.Name;

                                PlatformInfo.InitCheckAndFillUserControl(tag.Item);
                                // Without the edit right the detail panel is shown read-only.
                                PlatformInfo.Enabled = DRARIVELAdminRights.IsEditAllowed(_platformDefinition, _itemNode);
                            }
                        }
                        else
                        {
                            PlatformInfo.InitCheck(tag.ItemNode);
                            dockableControlPane2.Text = String.Format(CultureInfo.CurrentCulture, DRARIVELResources.ItemInformationFormat,
                                                               tag.ItemNode.Name);
                            // When the overview cannot be filled the panel is cleared rather than
                            // left with stale content.
                            if (!PlatformInfo.InitAndFillOverviewUserControl(tag.Item))
                            {
                                PlatformInfo.ClearUserControlAndSelection();
                            }
                        }
                    }
                }
                finally
                {
                    _flushCurrent = false;
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Matches RefreshPlugin's signature so it can be marshalled with BeginInvoke.
        /// </summary>
        private delegate void RefreshTreeViewDelegate(bool force, FQID newSelection);

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handled by top level exception handler.")]
        private object RefreshTreeViewCommand(Message message, FQID dest, FQID sender)
        {

            // Sends a refresh message to make sure HC updates without restart.
            if (_itemNode == null)
                return null;
            // Data holds a kind only when it is a boxed Guid; anything else gives null.
            Guid? kind = message.Data as Guid?;
            System.Diagnostics.Trace.WriteLine("... In RefreshTreeViewCommand, message.Data is Guid: " + (kind.HasValue ? "Yes" : "No"));

            // Acts when the message names this control's item kind, either as data or through the
            // related FQID's kind; all other refreshes are ignored.
            if ((kind != null && kind == _itemNode.ItemKind) || message.RelatedFQID != null && message.RelatedFQID.Kind == _itemNode.ItemKind)
            {
                // Do not do a refresh unless it is necessary
                if (_isActivated && !_inCreateCall)
                {
                    // Update on MF thread
                    BeginInvoke(new RefreshTreeViewDelegate(RefreshPlugin), true, message.RelatedFQID);
                }
                else
                {
                    // Inactive or mid-create: the refresh is remembered and done on the next
                    // Activate.
                    _needRefresh = true;
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plugins needs to allow developer errors.")]
        private object ItemStateChangedHandler(Message message, FQID dest, FQID sender)
        {
            // Updates the tree icon of one item when its state indicator changes. The sender must
            // be an item of this control's kind or of its parent kind.
            if ((sender == null) ||     // No valid sender, ignore it.
                (_itemNode == null))    // Not initialized yet, ignore it.
                return null;

            Item changedItem = null;
            // Check if it is this itemNode type
            if (_itemNode.ItemKind == sender.Kind)
            {
                changedItem = _itemNode.ItemManager.GetItem(sender);
            }
            else if (_parentKind == sender.Kind)
            {
                // Check if it is the parent type
                changedItem = PluginManager.GetItemNode(_parentKind).ItemManager.GetItem(sender);
            }

            // Successfully identified the changed item
            if (changedItem != null)
            {
                // Node keys are the object id text, followed by the parent kind text when this
                // node has a parent kind, with no separator between them.
                string itemKey;
                if (_itemNode.ParentKind == Guid.Empty)
                {
                    itemKey = sender.ObjectId.ToString();
                }
                else
                {
                    itemKey = sender.ObjectId.ToString() + _itemNode.ParentKind;
                }
                // A message without StateChangeData is treated as all flags unset.
                StateChangeData data = message.Data as StateChangeData;
                if (data == null)
                {
                    data = new StateChangeData();
                }

                UltraTreeNode treeNode = PlatformTree.GetNodeByKey(itemKey);
                if (treeNode != null)
                {
                    PlatformAddInTag tag = treeNode.Tag as PlatformAddInTag;
                    if (tag != null)
                    {
                        // The item's disabled property wins over the message, so a disabled item
                        // always shows as disabled here.
                        if (PlatformTree.GetPropertyDisableState(changedItem))
                        {
                            data.Disabled = true;
                        }
                        // Nullable flags count only when they are true; warnings are shown as
                        // errors.
                        tag.Disabled = data.Disabled == true;
                        tag.Error = data.Error == true || data.Warning == true;
                        tag.Active = data.Active == true;
                        tag.ErrorText = data.ToolTip;
                        // The first left image of the node is replaced by the icon the tag renders
                        // from the new flags.
                        treeNode.LeftImages[0] = tag.RenderIcon(EventArgs.Empty);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the tree when the base class reports a full refresh pending or forceUpdate is
        /// set; otherwise only reselects the current node. Root expansion and the selected key are
        /// kept across the rebuild, newSelection can name the node to select, and afterwards a
        /// refresh command is sent for each child node kind so their views follow.
        /// </summary>
        private void RefreshPlugin(bool forceUpdate, FQID newSelection = null)
        {
            // A message from the recording server is sent when its configuration changes
            // refresh the form, but only the items in the tree.
            try
            {
                // Reading the pending refresh state also resets it.
                RefreshStates stateSummary = RefreshStateGetAndReset();
                if (stateSummary.HasFlag(RefreshStates.Full) || forceUpdate)
                {
                    _needRefresh = false;

                    // An empty tree counts as expanded, so a first build shows the root opened.
                    bool first = (PlatformTree.Nodes.Count > 0) ? PlatformTree.Nodes[0].Expanded : true;

                    string key = "";
                    // A selection named by the message is preferred over the current one.
                    if (newSelection != null && newSelection.ObjectId != Guid.Empty)
                    {
                        key = newSelection.ObjectId.ToString();
                    }
                    else
                    {
                        if (PlatformTree.SelectedNodes.Count > 0)
                        {
                            key = PlatformTree.SelectedNodes[0].Key;
                        }
                    }


                    bool isTopNodeType = PlatformConfigurationManager.IsItemNodeTheTopNode(_itemNode);

                    ItemNode parentNode = null;
                    ItemNode[] pList = new ItemNode[20];
                    ItemNode[] plist = new ItemNode[0];
                    int ip = 0;
                    // Walks up from the parent kind while the ancestor has a parent itself and
                    // allows only one item. Example: ancestors A then B both with
                    // ItemsAllowed.One, then C that allows more, give pList [A, B], plist [B, A]
                    // and parentNode C.
                    if (_parentKind != Guid.Empty)
                    {
                        parentNode = PlatformConfigurationManager.GetParent(_platformDefinition, _parentKind);
                        while (parentNode != null && (parentNode.ParentKind != Guid.Empty &&
                                                      parentNode.ItemsAllowed == ItemsAllowed.One))
                        {
                            pList[ip++] = parentNode;
                            parentNode = PlatformConfigurationManager.GetParent(_platformDefinition, parentNode.ParentKind);
                        }
                        // Reverses the collected ancestors so plist runs from the outermost one
                        // inwards.
                        if (ip > 0)
                        {
                            plist = new ItemNode[ip];
                            ip--;
                            int j = 0;
                            for (int i = ip; i >= 0; i--)
                            {
                                plist[j++] = pList[i];
                            }
                        }
                    }

                    // Suppresses the dirty prompt while nodes are replaced and reselected.
                    _ignoreDirtyFlag = true;

                    // Three ways to fill the tree: top-level Static_Dynamic nodes load with their
                    // children, nodes below a parent load through that parent's items and the
                    // ancestor chain, and anything else with a known kind loads its own items.
                    if (isTopNodeType && _itemNode.PlacementHint == PlacementHint.Static_Dynamic)
                    {
                        var childItemList = new Collection<VideoOS.Platform.Item>(_itemNode.ItemManager.GetItems());
                        PlatformTree.LoadDynamicWithChildren(_itemNode, childItemList);
                    }
                    else if (!isTopNodeType && parentNode != null) // We are not at root but we have a parent node
                    {
                        ItemNode grandParentNode = PlatformConfigurationManager.GetParent(_platformDefinition, _kind);
                        List<Item> itemList = parentNode.ItemManager.GetItems();
                        PlatformTree.LoadDynamic(parentNode, grandParentNode, itemList, plist);
                    }
                    else if (_kind != Guid.Empty && _itemNode != null) // Custom nodes has undefined plugin id
                    {
                        List<Item> itemList = _itemNode.ItemManager.GetItems();
                        PlatformTree.Load(_itemNode, itemList, true); 
                    }

                    // Root expansion is restored, and when no key was kept the root is selected.
                    if (PlatformTree.Nodes.Count > 0)
                    {
                        PlatformTree.Nodes[0].Expanded = first;
                        if (string.IsNullOrEmpty(key))
                        {
                            key = PlatformTree.Nodes[0].Key;
                        }
                    }
                    if (!string.IsNullOrEmpty(key))
                    {
                        PlatformTree.SelectNode(key);
                    }

                    _ignoreDirtyFlag = false;

                    // We have successfully refreshed this tree, so lets refresh the plugin tree node
                    // (this is has to be sent at the end to ensure refresh of its parent tree node.)
                    if (_itemNode != null && _itemNode.ItemNodes != null)
                    {
                        foreach (ItemNode itemNode in _itemNode.ItemNodes)
                        {
                            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand)
                                { Data = itemNode.ItemKind });
                        }
                    }
                }
                else
                {
                    // Nothing pending: reselect so the panel reflects the current node again.
                    PlatformTree.ReselectCurrentSelection();
                }
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.ExceptionHandler("Refresh TreeView", exception);
            }
        }

        /// <summary>
        /// Refreshes the Action menu for the new node, then rebuilds the panel: detail nodes get
        /// the editable item, read-only without the edit right, and other nodes get the overview.
        /// </summary>
        private void PlatformTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (PlatformTree.SelectedNodes.Count > 0)
            {
                // Update Action menu and Visible buttons
                UpdateActionMenu();

                PlatformInfo.ClearUserControlAndSelection();
                var tag = PlatformTree.SelectedNodes[0].Tag as PlatformAddInTag;
                if (tag != null)
                {
                    // Create user control
                    PlatformInfo.InitCheck(tag.ItemNode);
                    dockableControlPane2.Text = String.Format(CultureInfo.CurrentCulture, DRARIVELResources.ItemInformationFormat,
                                                       tag.ItemNode.Name);
                    if (tag.Details)
                    {
                        PlatformInfo.InitCheckAndFillUserControl(tag.Item);
                        PlatformInfo.Enabled = DRARIVELAdminRights.IsEditAllowed(_platformDefinition, _itemNode);
                    }
                    else
                    {
                        PlatformInfo.InitAndFillOverviewUserControl(tag.Item);
                    }
                }    
                
            }
        }

        /// <summary>
        /// Menu state is refreshed before the Action popup opens at the click point.
        /// </summary>
        private void PlatformTree_ShowPopup(object Sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            ToolbarsManager.ShowPopup(@"Action", e.Point);
        }

        /// <summary>
        /// Focus entering or leaving the tree changes which node drives the Action menu, so it is
        /// rebuilt on both events.
        /// </summary>
        private void PlatformTree_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void PlatformTree_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        /// <summary>
        /// Each failing condition cancels the edit: missing rights, unsettled unsaved changes,
        /// missing edit right, or an ItemManager that does not accept RENAME. A rights failure
        /// returns at once, since its check already showed a message.
        /// </summary>
        private void PlatformTree_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            if (!HasAndShowEditCreateRights())
            {
                e.Cancel = true;
                return;
            }
            if (!SaveChangesOk())
            {
                e.Cancel = true;
            }
            if (!DRARIVELAdminRights.IsEditAllowed(_platformDefinition, _itemNode))
            {
                e.Cancel = true;
            }
            if (_itemNode == null || _itemNode.ItemManager == null || !_itemNode.ItemManager.IsContextMenuValid("RENAME"))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Renames in the tree are passed to the detail panel so the item is saved with the new
        /// name.
        /// </summary>
        private void PlatformTree_NameChanged(object Sender, NameChangedEventArgs e)
        {
            if (e.Obj is PlatformAddInTag)
            {
                PlatformInfo.ItemName = e.Name;
            }
        }

        /// <summary>
        /// Any data change in the panel marks the control dirty so leaving the node prompts to
        /// save.
        /// </summary>
        private void PlatformInfo_DataChangedEvent(object sender, EventArgs e)
        {
            SetDirty();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Avoid crash from plugin for messageing the MF to broadcast thread, Plugins needs to allow developer errors.")]
        private void PlatformTree_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // The prompt runs only for real user selection changes, not during RefreshData,
            // RefreshPlugin or changes the tree itself ignores.
            if (IsDirty && !_flushCurrent && !PlatformTree.IgnoreChanges && !_ignoreDirtyFlag)
            {
                if (!HasAndShowEditCreateRights())
                    return;

                // The base class asks the user whether to save; the answer comes back in
                // ButtonPressed.
                SaveChangesEventArgs closeData = new SaveChangesEventArgs(true, true);
                SaveChanges(null, closeData); //clean up
                if (closeData.ButtonPressed == DialogResult.Cancel)
                {
                    // Cancel keeps the current node selected.
                    e.Cancel = true;
                }
                else if (_itemNode.ItemKind != AccessControlSystemsKind) // Fix for access control systems plugin
                {
                    // NewlyCreatedItem is cleared before saving, so the rights check inside
                    // ValidateAndSave tests the edit right.
                    if (closeData.ButtonPressed == DialogResult.Yes)
                    {
                        NewlyCreatedItem = null;
                        ValidateAndSave();
                    }
                    else if (closeData.ButtonPressed == DialogResult.No && NewlyCreatedItem != null)
                    {
                        // Delete the new item if user clicks NO button!
                        ((XPCOEnvironmentManager)EnvironmentManager.Instance).CallPlugInFunction(_itemNode, "DeleteItem", NewlyCreatedItem);
                        _itemNode.ItemManager.DeleteItem(NewlyCreatedItem);
                        NewlyCreatedItem = null;
                        RefreshPlugin(true);
                        ClearDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Loads children on first expansion of a node whose tag has NeedNodes set. Static_Dynamic
        /// nodes load their child node types; other nodes with a child kind and exactly one child
        /// node load their items from the ItemManager. The new last-created item is reselected when
        /// it lands in the loaded part.
        /// </summary>
        private void PlatformTree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            if (e.TreeNode != null && e.TreeNode.Tag is PlatformAddInTag)
            {
                var tag = (PlatformAddInTag)e.TreeNode.Tag;
                if (tag.NeedNodes)
                {
                    if (tag.Item != null)
                    {
                        Item parentItem = tag.Item;

                        ItemNode parentItemNode = tag.ItemNode;
                        if (parentItemNode.PlacementHint == PlacementHint.Static_Dynamic)
                        {
                            tag.NeedNodes = false;
                            PlatformTree.LoadDynamicContent(e.TreeNode, parentItemNode.ItemNodes, parentItem);
                            if (_idToSelect != Guid.Empty) PlatformTree.SelectPlatformNode(_idToSelect, parentKeys);
                        }
                        else
                        if (tag.ChildKind != Guid.Empty && e.TreeNode.Nodes.Count == 1)
                        {
                            tag.NeedNodes = false;
                            List<Item> children = parentItemNode.ItemManager.GetItems(parentItem);
                            PlatformTree.LoadDynamicContent(e.TreeNode, parentItemNode, children);
                            if (_idToSelect != Guid.Empty) PlatformTree.SelectPlatformNode(_idToSelect, parentKeys);
                        }
                    }
                    // Cleared on every path so the node is not loaded again on later expansions.
                    tag.NeedNodes = false;
                }
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing; the base class then disposes
            // the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPlatform));
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC1");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC1");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC2");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC2");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC3");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC3");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC4");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC4");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC5");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC5");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC6");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC6");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC7");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC7");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC8");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC8");
            Infragistics.Win.UltraWinToolbars.ButtonTool menuToolC9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC9");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonToolC9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformC9");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformDelete");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformEdit");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionPlatformRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Expand all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Collapse all");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionColapseTree");
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"));
            dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b5ef4e6e-16c8-431a-98bf-4c0678e1c03e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"));
            dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("605242a6-24ff-4d7c-90db-632227001aab"), new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"), -1, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"), -1);
            Infragistics.Win.Appearance appearanceC1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceC9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            PlatformTree = new VideoOS.Administration.Controls.PlatformTree();
            pnlPlatformInfo = new System.Windows.Forms.Panel();
            PlatformInfo = new UserControlPlatformInfo();
            ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
            _FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
            _FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            ((System.ComponentModel.ISupportInitialize)(PlatformTree)).BeginInit();
            pnlPlatformInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DockManager)).BeginInit();
            windowDockingArea1.SuspendLayout();
            dockableWindow1.SuspendLayout();
            dockableWindow2.SuspendLayout();
            windowDockingArea3.SuspendLayout();
            SuspendLayout();
            // 
            // PlatformTree
            // 
            PlatformTree.HideSelection = false;
            resources.ApplyResources(PlatformTree, "PlatformTree");
            PlatformTree.Name = "PlatformTree";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _override1.SelectedNodeAppearance = appearance1;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _override1.SortComparer = treeSortComparer1;
            PlatformTree.Override = _override1;
            PlatformTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(PlatformTree_AfterSelect);
            PlatformTree.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(PlatformTree_NameChanged);
            PlatformTree.ShowPopup += new System.EventHandler<VideoOS.Administration.Controls.TreeShowPopupEventArgs>(PlatformTree_ShowPopup);
            PlatformTree.Enter += new System.EventHandler(PlatformTree_Enter);
            PlatformTree.Leave += new System.EventHandler(PlatformTree_Leave);
            PlatformTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(PlatformTree_BeforeSelect);
            PlatformTree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(PlatformTree_BeforeExpand);
            PlatformTree.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(PlatformTree_BeforeLabelEdit);
            // 
            // pnlPlatformInfo
            // 
            resources.ApplyResources(pnlPlatformInfo, "pnlPlatformInfo");
            pnlPlatformInfo.Controls.Add(PlatformInfo);
            pnlPlatformInfo.Name = "pnlPlatformInfo";
            // 
            // PlatformInfo
            // 
            resources.ApplyResources(PlatformInfo, "PlatformInfo");
            PlatformInfo.BackColor = System.Drawing.SystemColors.Control;
            PlatformInfo.Name = "PlatformInfo";
            PlatformInfo.DataChangedEvent += new System.EventHandler(PlatformInfo_DataChangedEvent);
            // 
            // ToolbarsManager
            // 
            ToolbarsManager.DesignerFlags = 1;
            ToolbarsManager.DockWithinContainer = this;
            ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            popupMenuTool2.SharedProps.Caption = resources.GetString("resource.Caption");
            popupMenuTool2.SharedProps.Category = resources.GetString("resource.Category");
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool4,
            buttonTool5,
            buttonTool1,
            buttonTool2,
            buttonTool3,
            menuToolC1,
            menuToolC2,
            menuToolC3,
            menuToolC4,
            menuToolC5,
            menuToolC6,
            menuToolC7,
            menuToolC8,
            menuToolC9});
            appearance3.Image = resources.GetObject("appearance3.Image");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            appearanceC1.Image = null;
            resources.ApplyResources(appearanceC1.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC1, "appearance3");
            appearanceC1.ForceApplyResources = "FontData|";
            appearanceC2.Image = null;
            resources.ApplyResources(appearanceC2.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC2, "appearance3");
            appearanceC2.ForceApplyResources = "FontData|";
            appearanceC3.Image = null;
            resources.ApplyResources(appearanceC3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC3, "appearance3");
            appearanceC3.ForceApplyResources = "FontData|";
            appearanceC4.Image = null;
            resources.ApplyResources(appearanceC4.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC4, "appearance3");
            appearanceC4.ForceApplyResources = "FontData|";
            appearanceC5.Image = null;
            resources.ApplyResources(appearanceC5.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC5, "appearance3");
            appearanceC5.ForceApplyResources = "FontData|";
            appearanceC6.Image = null;
            resources.ApplyResources(appearanceC6.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC6, "appearance3");
            appearanceC6.ForceApplyResources = "FontData|";
            appearanceC7.Image = null;
            resources.ApplyResources(appearanceC7.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC7, "appearance3");
            appearanceC7.ForceApplyResources = "FontData|";
            appearanceC8.Image = null;
            resources.ApplyResources(appearanceC8.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC8, "appearance3");
            appearanceC8.ForceApplyResources = "FontData|";
            appearanceC9.Image = null;
            resources.ApplyResources(appearanceC9.FontData, "appearance3.FontData");
            resources.ApplyResources(appearanceC9, "appearance3");
            appearanceC9.ForceApplyResources = "FontData|";
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool6.SharedProps.Caption = resources.GetString("resource.Caption1");
            buttonTool6.SharedProps.Category = resources.GetString("resource.Category1");
            buttonTool6.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            menuToolC1.SharedProps.AppearancesSmall.Appearance = appearanceC1;
            menuToolC1.SharedProps.Caption = string.Empty;
            menuToolC1.SharedProps.Visible = false;
            menuToolC1.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC1.SharedProps.AppearancesSmall.Appearance = appearanceC1;
            buttonToolC1.SharedProps.Caption = string.Empty;
            buttonToolC1.SharedProps.Visible = false;
            buttonToolC1.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC2.SharedProps.AppearancesSmall.Appearance = appearanceC2;
            menuToolC2.SharedProps.Caption = string.Empty;
            menuToolC2.SharedProps.Visible = false;
            menuToolC2.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC2.SharedProps.AppearancesSmall.Appearance = appearanceC2;
            buttonToolC2.SharedProps.Caption = string.Empty;
            buttonToolC2.SharedProps.Visible = false;
            buttonToolC2.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC3.SharedProps.AppearancesSmall.Appearance = appearanceC3;
            menuToolC3.SharedProps.Caption = string.Empty;
            menuToolC3.SharedProps.Visible = false;
            menuToolC3.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC3.SharedProps.AppearancesSmall.Appearance = appearanceC3;
            buttonToolC3.SharedProps.Caption = string.Empty;
            buttonToolC3.SharedProps.Visible = false;
            buttonToolC3.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC4.SharedProps.AppearancesSmall.Appearance = appearanceC4;
            menuToolC4.SharedProps.Caption = string.Empty;
            menuToolC4.SharedProps.Visible = false;
            menuToolC4.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC4.SharedProps.AppearancesSmall.Appearance = appearanceC4;
            buttonToolC4.SharedProps.Caption = string.Empty;
            buttonToolC4.SharedProps.Visible = false;
            buttonToolC4.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC5.SharedProps.AppearancesSmall.Appearance = appearanceC5;
            menuToolC5.SharedProps.Caption = string.Empty;
            menuToolC5.SharedProps.Visible = false;
            menuToolC5.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC5.SharedProps.AppearancesSmall.Appearance = appearanceC5;
            buttonToolC5.SharedProps.Caption = string.Empty;
            buttonToolC5.SharedProps.Visible = false;
            buttonToolC5.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC6.SharedProps.AppearancesSmall.Appearance = appearanceC6;
            menuToolC6.SharedProps.Caption = string.Empty;
            menuToolC6.SharedProps.Visible = false;
            menuToolC6.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC6.SharedProps.AppearancesSmall.Appearance = appearanceC6;
            buttonToolC6.SharedProps.Caption = string.Empty;
            buttonToolC6.SharedProps.Visible = false;
            buttonToolC6.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC7.SharedProps.AppearancesSmall.Appearance = appearanceC7;
            menuToolC7.SharedProps.Caption = string.Empty;
            menuToolC7.SharedProps.Visible = false;
            menuToolC7.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC7.SharedProps.AppearancesSmall.Appearance = appearanceC7;
            buttonToolC7.SharedProps.Caption = string.Empty;
            buttonToolC7.SharedProps.Visible = false;
            buttonToolC7.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC8.SharedProps.AppearancesSmall.Appearance = appearanceC8;
            menuToolC8.SharedProps.Caption = string.Empty;
            menuToolC8.SharedProps.Visible = false;
            menuToolC8.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC8.SharedProps.AppearancesSmall.Appearance = appearanceC8;
            buttonToolC8.SharedProps.Caption = string.Empty;
            buttonToolC8.SharedProps.Visible = false;
            buttonToolC8.SharedProps.Category = resources.GetString("resource.Category1");
            menuToolC9.SharedProps.AppearancesSmall.Appearance = appearanceC9;
            menuToolC9.SharedProps.Caption = string.Empty;
            menuToolC9.SharedProps.Visible = false;
            menuToolC9.SharedProps.Category = resources.GetString("resource.Category1");
            buttonToolC9.SharedProps.AppearancesSmall.Appearance = appearanceC9;
            buttonToolC9.SharedProps.Caption = string.Empty;
            buttonToolC9.SharedProps.Visible = false;
            buttonToolC9.SharedProps.Category = resources.GetString("resource.Category1");
            appearance4.Image = resources.GetObject("appearance4.Image");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool7.SharedProps.Caption = resources.GetString("resource.Caption2");
            buttonTool7.SharedProps.Category = resources.GetString("resource.Category2");
            buttonTool7.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            appearance5.Image = resources.GetObject("appearance5.Image");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool8.SharedProps.Caption = resources.GetString("resource.Caption3");
            buttonTool8.SharedProps.Category = resources.GetString("resource.Category3");
            buttonTool9.SharedProps.Caption = resources.GetString("resource.Caption4");
            buttonTool9.SharedProps.Category = resources.GetString("resource.Category4");
            buttonTool9.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            buttonTool10.SharedProps.Caption = resources.GetString("resource.Caption5");
            buttonTool11.SharedProps.Caption = resources.GetString("resource.Caption6");
            buttonTool12.SharedProps.Caption = resources.GetString("resource.Caption7");
            buttonTool13.SharedProps.Caption = resources.GetString("resource.Caption8");
            ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool6,
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonToolC1,
            buttonToolC2,
            buttonToolC3,
            buttonToolC4,
            buttonToolC5,
            buttonToolC6,
            buttonToolC7,
            buttonToolC8,
            buttonToolC9});
            ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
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
            // DockManager
            // 
            dockAreaPane1.DockedBefore = new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de");
            dockableControlPane1.Control = PlatformTree;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(296, 200, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(195, 517);
            dockAreaPane2.DockedBefore = new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33");
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(298, 170);
            dockAreaPane2.Size = new System.Drawing.Size(100, 100);
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(298, 170);
            dockableControlPane2.Control = pnlPlatformInfo;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(112, 136, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane3.Size = new System.Drawing.Size(592, 517);
            dockAreaPane3.UnfilledSize = new System.Drawing.Size(105, 376);
            DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3});
            DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredIndicatorButtons;
            DockManager.HostControl = this;
            DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
            DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            DockManager.ShowDisabledButtons = false;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            DockManager.SplitterBarAppearance = appearance2;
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
            // windowDockingArea1
            // 
            windowDockingArea1.Controls.Add(dockableWindow1);
            resources.ApplyResources(windowDockingArea1, "windowDockingArea1");
            windowDockingArea1.Name = "windowDockingArea1";
            windowDockingArea1.Owner = DockManager;
            // 
            // dockableWindow1
            // 
            dockableWindow1.Controls.Add(PlatformTree);
            resources.ApplyResources(dockableWindow1, "dockableWindow1");
            dockableWindow1.Name = "dockableWindow1";
            dockableWindow1.Owner = DockManager;
            // 
            // dockableWindow2
            // 
            dockableWindow2.Controls.Add(pnlPlatformInfo);
            resources.ApplyResources(dockableWindow2, "dockableWindow2");
            dockableWindow2.Name = "dockableWindow2";
            dockableWindow2.Owner = DockManager;
            // 
            // windowDockingArea2
            // 
            resources.ApplyResources(windowDockingArea2, "windowDockingArea2");
            windowDockingArea2.Name = "windowDockingArea2";
            windowDockingArea2.Owner = DockManager;
            // 
            // windowDockingArea3
            // 
            windowDockingArea3.Controls.Add(dockableWindow2);
            resources.ApplyResources(windowDockingArea3, "windowDockingArea3");
            windowDockingArea3.Name = "windowDockingArea3";
            windowDockingArea3.Owner = DockManager;
            // 
            // UserControlPlatform
            // 
            Controls.Add(_FrameworkUserControlAutoHideControl);
            Controls.Add(windowDockingArea3);
            Controls.Add(windowDockingArea1);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaTop);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaBottom);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaLeft);
            Controls.Add(_FrameworkUserControlUnpinnedTabAreaRight);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Left);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Right);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Top);
            Controls.Add(_FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            Name = "UserControlPlatform";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(PlatformTree)).EndInit();
            pnlPlatformInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DockManager)).EndInit();
            windowDockingArea1.ResumeLayout(false);
            dockableWindow1.ResumeLayout(false);
            dockableWindow2.ResumeLayout(false);
            windowDockingArea3.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
