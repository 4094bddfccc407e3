/*
 * Displays a tree of view groups, groups, views and video-wall monitors inside a panel, keeps it
 * in step with the application controller's configuration, and turns clicks, keys, menus and drags
 * into view selection or configuration edits. UpdateTree builds the top-level nodes, and the
 * tree's synchronous expansion callback creates child nodes lazily, so any search for a deep node
 * expands each ancestor and forces a layout pass before it reads SubItems. Controller, work-space
 * and video-wall events lead back into UpdateTree, which saves the expanded identifiers, swaps the
 * items source, then re-expands and reselects. The Setup work-space state
 * (AllowConfigurationChanges) decides whether nodes get editing menus or live menus, and it gates
 * copy, paste, delete, rename and drag-copy. A secondary keyboard highlight lets arrow keys move
 * through the tree without changing the selected view until Return or a click selects a node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.TreeViewFocus;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Data.SystemState;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.UI.Common.Forms;
using VideoOS.Shared.Internal;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.RemoteClient.Application.UI.Content.Overlay;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.VideoWall;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Built through the factory registered in the static constructor; every field below belongs to
    /// one panel instance and its single tree.
    /// </summary>
    public class ViewsPanelControl : PanelControlBase
    {
        /// <summary>
        /// Font size and minimum width that CreateMenuItem applies to every menu item it builds, so
        /// all of the panel's menus look the same.
        /// </summary>
        const double _contextMenuFontSize = 12d;
        const double _contextMenuMinWidth = 120d;

        /// <summary>
        /// Panel control Id
        /// </summary>
        public static readonly Guid Id = new Guid("B0BF7422-DC2B-405C-87DC-441190B99CC9");

        /// <summary>
        /// Orders sibling nodes: UpdateTree sorts the top-level list with it, and the expansion
        /// callback sorts each lazily built child list with it.
        /// </summary>
        private readonly VideoOS.RemoteClient.Application.UI.Common.ViewsTreeSortComparer _nodeComparer;

        /// <summary>
        /// Submenu in the live view menu, initialized with a monitor each time
        /// Tree_ContextMenuOpening shows it; clicks arrive through MonitorClick, whose one-based
        /// Number MenuItem_MonitorClick turns into a zero-based index.
        /// </summary>
        private VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf.VisualizedMonitorMenuItem _clearViewItemMenuItem = null;

        /// <summary>
        /// Mirrors the Setup work-space state through AllowConfigurationChanges; it decides whether
        /// nodes get editing or live menus and whether copy, paste and delete run at all.
        /// </summary>
        private bool _allowConfigurationChanges = false;
        /// <summary>
        /// True only while Tree_ContextMenuOpening builds the live view menu;
        /// Tree_SelectedItemChanged checks it, so a selection change raised during that window does
        /// not switch the application's selected view.
        /// </summary>
        private bool _showingContextMenuLiveOrBrowse;

        /// <summary>
        /// Set by RenameNode and cleared when the label edit finishes; while it is true
        /// Tree_PreviewKeyDown ignores keys, so arrows and the Apps key reach the text editor.
        /// </summary>
        private bool _isRenaming = false;
        /// <summary>
        /// Set when the Apps key is pressed while a keyboard highlight exists; the next
        /// Tree_ContextMenuOpening targets that highlighted item instead of the event source, then
        /// clears the flag.
        /// </summary>
        private bool _appKeyUsed = false;

        /// <summary>
        /// Each ContextMenu here is a single shared instance assigned to every node of its kind, so
        /// per-node state such as paste enablement is recomputed each time a menu opens.
        /// </summary>
        private ContextMenu _groupModificationContextMenu = new ContextMenu();
        private ContextMenu _viewModificationContextMenu = new ContextMenu();
        /// <summary>
        /// 'New view' entry of the group menu; it has no click handler of its own, and
        /// UpdateLayoutContextMenu fills it with one submenu per layout group whose items create
        /// the view.
        /// </summary>
        private MenuItem _newViewMenuItem = new MenuItem();
        /// <summary>
        /// 'Send view to' submenu with one item per screen plus a floating-window item;
        /// MenuItem_SendViewToDisplayEvent tells these items apart by their header text.
        /// </summary>
        private MenuItem _multiWindowMenuItem = new MenuItem();
        /// <summary>
        /// Lists server-sourced layouts per layout group; it is shown only for smart wall monitor
        /// views whose monitor grants read permission.
        /// </summary>
        private MenuItem _changeViewLayoutMenuItem = new MenuItem();
        /// <summary>
        /// Separates the video wall entries in the live view menu and is collapsed along with them
        /// for views that are not smart wall views.
        /// </summary>
        private Separator _videoWallseparator = new Separator();
        private MenuItem _clearViewMenuItem = new MenuItem();

        private MenuItem _newGroupMenuItem = new MenuItem();
        /// <summary>
        /// Kept as fields because Tree_ContextMenuOpening enables or disables them from the
        /// clipboard's content type each time the view group or group menu opens.
        /// </summary>
        private MenuItem _pasteViewGroupMenuItem = new MenuItem();
        private MenuItem _pasteGroupMenuItem = new MenuItem();
        private ContextMenu _viewGroupModificationContextMenu = new ContextMenu();

        /// <summary>
        /// Opened at the mouse by the toolbar's New View button; UpdateLayoutContextMenu fills it
        /// with the same layout items as the group menu's New view submenu.
        /// </summary>
        private ContextMenu _viewButtonContextMenu = new ContextMenu();
        /// <summary>
        /// Menu for views and monitors outside setup: select, send to a screen, and, for smart wall
        /// monitors with read permission, change layout and clear actions.
        /// </summary>
        private ContextMenu _viewNormalContextMenu = new ContextMenu();

        private ViewsPanelControlForm _viewsPanelControl = null;
        private LoadAndGrowTreeView _viewsTreeView = null;
        /// <summary>
        /// ScrollViewer inside the tree's template, found once on Loaded; Tree_DragOver scrolls it
        /// near the edges and does no scrolling while it is null.
        /// </summary>
        private System.Windows.Controls.ScrollViewer _builtInScrollViewer = null;

        /// <summary>
        /// Node currently painted as the drop target; SetDragNodeColor and ResetDragNodeColor find
        /// its live container by identifier to add or clear the highlight.
        /// </summary>
        private TreeViewItemData _dragNode = null;
        /// <summary>
        /// Effect chosen by the last Tree_DragEnter; DragOver and DragLeave re-apply it without
        /// running a new hit test.
        /// </summary>
        private System.Windows.DragDropEffects _dragEnterEffect = System.Windows.DragDropEffects.None;
        /// <summary>
        /// Node found by the last drag hit test; DragHitTestResult writes it, and callers reset it
        /// to null before each test so that a miss leaves null.
        /// </summary>
        private TreeViewItemData _hitResult = null;

        /// <summary>
        /// Backing field of KeyboardSelectedItem, the container highlighted by arrow-key navigation
        /// separately from the tree's real selection.
        /// </summary>
        private TreeViewItem _keyboardSelectedItem = null;

        /// <summary>
        /// Group just created by CreateNewGroup; the next UpdateTree that preserves state selects
        /// this group's node instead of the selected view's node, then resets the field to null.
        /// </summary>
        private Group _groupBeingCreated = null;

        /// <summary>
        /// Container whose context menu is open; used to clear its highlight on right-click or
        /// close, and moved to the rebuilt container when UpdateTree runs while the menu is open.
        /// </summary>
        private TreeViewItem _itemWithContextMenu = null;
        /// <summary>
        /// Node for which a context menu was last opened; the select, send-to, change-layout and
        /// clear-view handlers act on this node rather than on the tree selection.
        /// </summary>
        private TreeViewItemData _lastContextMenuTreeNode = null;

        /// <summary>
        /// Node icons looked up from the tree's resources in the constructor; TryFindResource
        /// returns null for a missing key, and the cast yields null for a resource of another type.
        /// </summary>
        System.Windows.Media.ImageSource _viewGroupReadOnlyImage = null;
        System.Windows.Media.ImageSource _viewGroupImage = null;
        System.Windows.Media.ImageSource _groupReadOnlyImage = null;
        System.Windows.Media.ImageSource _groupImage = null;
        System.Windows.Media.ImageSource _smartWallImage = null;
        System.Windows.Media.ImageSource _smartWallMonitorImage = null;

        static ViewsPanelControl() 
        {
            // Registers a factory for Id with PanelControlBase before the type is first used, so
            // the base class can build this panel from the identifier alone.
            PanelControlBase.RegisterFactoryMethod(ViewsPanelControl.Id, delegate(ControllerManager cm) { return new ViewsPanelControl(cm); } );
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ViewsPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new ViewsPanelControlForm())
        {
            // The order matters: the form must exist before its tree can be read, and every tree
            // handler is wired before UpdateTree first fills the items source.
            _nodeComparer = new ViewsTreeSortComparer(controllerManager);
            _viewsPanelControl = (ViewsPanelControlForm)_uiComponentForm;
            _viewsTreeView = _viewsPanelControl.ViewsTreeView;

            // This callback supplies a node's children whenever the node expands; code that looks
            // for deep nodes expands the ancestors and calls UpdateLayout so the callback has run
            // before it reads SubItems.
            _viewsTreeView.ItemHasBeenExpandedSynchronousEvent += Tree_ItemHasBeenExpandedSynchronousEvent;
            _viewsTreeView.SelectedItemChanged += Tree_SelectedItemChanged;
            _viewsTreeView.ContextMenuOpening += Tree_ContextMenuOpening;
            _viewsTreeView.MouseRightButtonDown += Tree_MouseRightButtonDown;
            _viewsTreeView.SelectedItemsDraggedEvent += Tree_SelectedItemsDraggedEvent;
            _viewsTreeView.DragEnter += Tree_DragEnter;
            _viewsTreeView.Drop += Tree_Drop;
            _viewsTreeView.DragLeave += Tree_DragLeave;
            _viewsTreeView.DragOver += Tree_DragOver;
            _viewsTreeView.PreviewKeyDown += Tree_PreviewKeyDown;
            _viewsTreeView.KeyDown += Tree_KeyDown;
            _viewsTreeView.Loaded += Tree_Loaded;

            // Toolbar and edit events raised by the form resolve their target node through
            // SelectedItem.
            _viewsPanelControl.NewGroupEvent += new EventHandler(ViewsPanelControl_NewGroupEvent);
            _viewsPanelControl.NewViewEvent += new EventHandler(ViewsPanelControl_NewViewEvent);
            _viewsPanelControl.RenameNodeEvent += new EventHandler(ViewsPanelControl_RenameNodeEvent);
            _viewsPanelControl.DeleteNodeEvent += new EventHandler(ViewsPanelControl_DeleteNodeEvent);
            _viewsPanelControl.CopyNodeEvent += new EventHandler(_viewsPanelControl_CopyNodeEvent);
            _viewsPanelControl.PasteNodeEvent += new EventHandler(_viewsPanelControl_PasteNodeEvent);
            _viewsPanelControl.BeforeNodeLabelEditedEvent += new ViewsPanelControlForm.BeforeNodeLabelEditedHandler(ViewsPanelControl_BeforeNodeLabelEditedEvent);
            _viewsPanelControl.NodeLabelEditedEvent += new ViewsPanelControlForm.AfterNodeChangedHandler(ViewsPanelControl_NodeLabelEditedEvent);
            _viewsPanelControl.ShortcutChangedEvent += new EventHandler(ViewsPanelControl_ShortcutChangedEvent);

            // Configuration, selection, layout and login events from the application controller;
            // ViewGroupModifiedEvent is wired separately in UpdateLoggedInState because it follows
            // the login state.
            _controllerManager.ApplicationController.ViewGroupAddedEvent += new VideoOS.RemoteClient.Application.Controllers.ViewGroupEventHandler(ApplicationController_ViewGroupAddedEvent);
            _controllerManager.ApplicationController.ViewGroupRemovedEvent += new VideoOS.RemoteClient.Application.Controllers.ViewGroupEventHandler(ApplicationController_ViewGroupRemovedEvent);
            _controllerManager.ApplicationController.ConfigurationChangedEvent += new EventHandler(ApplicationController_ConfigurationChangedEvent);
            _controllerManager.ApplicationController.SelectedViewChangedEvent += new ApplicationController.SelectedViewChangedEventHandler(ApplicationController_SelectedViewChangedEvent);
            _controllerManager.ApplicationController.ViewLayoutsChanged += new EventHandler(ApplicationController_ViewLayoutsChanged);
            _controllerManager.ApplicationController.ViewLayoutGroupsChanged += new EventHandler(ApplicationController_ViewLayoutGroupsChanged);
            _controllerManager.ApplicationController.LoginStateChangedEvent += new VideoOS.RemoteClient.Application.Controllers.LoginStateChangedEventHandler(ApplicationController_LoginStateChangedEvent);

            // Setup menu for views: rename, delete and copy.
            MenuItem menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemRename, ViewsPanelControlForm.ContextMenuImageRename, MenuItem_RenameGroupViewEvent);
            _viewModificationContextMenu.Items.Add(menuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemDelete, ViewsPanelControlForm.ContextMenuImageDelete, MenuItem_DeleteGroupViewEvent);
            _viewModificationContextMenu.Items.Add(menuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ViewsPanelControlForm.ContextMenuImageCopy, MenuItem_CopyEvent);
            _viewModificationContextMenu.Items.Add(menuItem);

            // Setup menu for view groups: new group and paste, with paste enabled or disabled when
            // the menu opens.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewGroup, ViewsPanelControlForm.ContextMenuImageNewGroup, MenuItem_NewGroupEvent);
            _viewGroupModificationContextMenu.Items.Add(menuItem);

            _pasteViewGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemPaste, ViewsPanelControlForm.ContextMenuImagePaste, MenuItem_PasteEvent);
            _viewGroupModificationContextMenu.Items.Add(_pasteViewGroupMenuItem);

            // Setup menu for groups: new group, new view, rename, delete, copy and paste.
            _newGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewGroup, ViewsPanelControlForm.ContextMenuImageNewGroup, MenuItem_NewGroupEvent);
            _groupModificationContextMenu.Items.Add(_newGroupMenuItem);

            // Has no handler; clicks come from the layout items that UpdateLayoutContextMenu adds
            // beneath it.
            _newViewMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewView, ViewsPanelControlForm.ContextMenuImageNewView, null);
            _groupModificationContextMenu.Items.Add(_newViewMenuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemRename, ViewsPanelControlForm.ContextMenuImageRename, MenuItem_RenameGroupViewEvent);
            _groupModificationContextMenu.Items.Add(menuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemDelete, ViewsPanelControlForm.ContextMenuImageDelete, MenuItem_DeleteGroupViewEvent);
            _groupModificationContextMenu.Items.Add(menuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ViewsPanelControlForm.ContextMenuImageCopy, MenuItem_CopyEvent);
            _groupModificationContextMenu.Items.Add(menuItem);

            _pasteGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemPaste, ViewsPanelControlForm.ContextMenuImagePaste, MenuItem_PasteEvent);
            _groupModificationContextMenu.Items.Add(_pasteGroupMenuItem);

            // The live view menu starts with Select view, which turns the context-menu node into
            // the real selection.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSelectView, ViewsPanelControlForm.ContextMenuImageSelectView, MenuItem_SelectViewEvent);
            _viewNormalContextMenu.Items.Add(menuItem);

            // All screen items share MenuItem_SendViewToDisplayEvent, which maps the clicked
            // header back to a screen.
            _multiWindowMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSendViewTo, null, null);

            // Create primary screen menu item
            menuItem = CreateMenuItem(_controllerManager.MultiWindowController.PrimaryScreen.DisplayName, null, MenuItem_SendViewToDisplayEvent);
            // Primary screen item first; HandleConfigurationChanged later enables it only when the
            // full-screen window action exists.
            _multiWindowMenuItem.Items.Add(menuItem);

            // Create secondary screen menu items
            if (_controllerManager.MultiWindowController.SecondaryScreens.Length > 0)
            {
                // Secondary screens follow a separator, and only when at least one secondary
                // screen exists.
                _multiWindowMenuItem.Items.Add(new Separator());

                foreach (MultiWindowController.ScreenInfo si in _controllerManager.MultiWindowController.SecondaryScreens)
                {
                    menuItem = CreateMenuItem(si.DisplayName, null, MenuItem_SendViewToDisplayEvent);
                    _multiWindowMenuItem.Items.Add(menuItem);
                }
            }

            // Separator before the floating-window item.
            _multiWindowMenuItem.Items.Add(new Separator());

            // The floating-window item's header matches no screen's display name, and that
            // mismatch is what makes the handler open a floating window.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSendViewToFloatingWindow, null, MenuItem_SendViewToDisplayEvent);
            _multiWindowMenuItem.Items.Add(menuItem);

            _viewNormalContextMenu.Items.Add(_multiWindowMenuItem);
            _viewNormalContextMenu.Items.Add(_videoWallseparator);

            _changeViewLayoutMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemChangeViewLayout, null, MenuItem_ChangeViewLayoutEvent);
            _viewNormalContextMenu.Items.Add(_changeViewLayoutMenuItem);

            _clearViewMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemClearView, null, MenuItem_ClearViewEvent);
            _viewNormalContextMenu.Items.Add(_clearViewMenuItem);

            // Create visualized monitor menu item
            _clearViewItemMenuItem = new VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf.VisualizedMonitorMenuItem(CreateMenuItem(ViewsPanelControlResources.ContextMenuItemRemoveFromViewText, null, null));
            _clearViewItemMenuItem.MonitorClick += MenuItem_MonitorClick;

            _viewNormalContextMenu.Items.Add(_clearViewItemMenuItem);

            // Read-only variants mark read-only view groups and their groups; the smart wall
            // images mark video walls and monitors.
            _viewGroupReadOnlyImage = _viewsTreeView.TryFindResource("ScTreeViewGroupReadOnlyImage") as System.Windows.Media.Imaging.BitmapImage;
            _viewGroupImage = _viewsTreeView.TryFindResource("ScTreeViewGroupImage") as System.Windows.Media.Imaging.BitmapImage;

            _groupReadOnlyImage = _viewsTreeView.TryFindResource("ScTreeGroupReadOnlyImage") as System.Windows.Media.Imaging.BitmapImage;
            _groupImage = _viewsTreeView.TryFindResource("ScTreeGroupImage") as System.Windows.Media.Imaging.BitmapImage;

            _smartWallImage = _viewsTreeView.TryFindResource("ScTreeSmartwallImage") as System.Windows.Media.Imaging.BitmapImage;
            _smartWallMonitorImage = _viewsTreeView.TryFindResource("ScTreeSmartwallMonitorImage") as System.Windows.Media.Imaging.BitmapImage;

            // The first build runs while _allowConfigurationChanges is still false;
            // HandleConfigurationChanged at the end rebuilds the tree once the mode is known, so
            // nodes get the menus for the current mode.
            UpdateTree(false, null);

            // Editing is on in the Setup work-space state; the property's setter also shows or
            // hides the toolbar buttons.
            AllowConfigurationChanges = _controllerManager.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup;
            // When already logged in, this subscribes to view group changes and builds the layout
            // menus.
            UpdateLoggedInState(_controllerManager.ApplicationController.LoggedIn);

            // Work-space switches rebuild the whole tree; work-space state switches only toggle
            // editing.
            _controllerManager.WorkSpaceController.WorkSpaceChangedEvent += new EventHandler<VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceItemEventArgs>(WorkSpaceController_WorkSpaceChangedEvent);
            _controllerManager.WorkSpaceController.WorkSpaceStateChangedEvent += new EventHandler<VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs>(WorkSpaceController_WorkSpaceStateChangedEvent);

            // Hands the toolbar's New View menu to the theme controller.
            Application.ControllerManager.ThemeController.AddWpfControl(_viewButtonContextMenu, true);

            // Attaches the video wall handlers, rebuilds the tree with the final mode, and sets
            // the visibility of the layout and screen items.
            HandleConfigurationChanged();
        }

        /// <summary>
        /// Gets the panel Id. 
        /// </summary>
        public override Guid PanelControlId { get { return Id; } }

        /// <summary>
        /// Arrow-key highlight kept apart from the tree selection; the setter moves the
        /// secondary-selection attached property from the old container to the new one, and
        /// assigning the same container does nothing.
        /// </summary>
        private TreeViewItem KeyboardSelectedItem 
        {
            get 
            { 
                return _keyboardSelectedItem; 
            }
            set
            {
                if (_keyboardSelectedItem != value)
                {
                    if (_keyboardSelectedItem != null)
                        LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(KeyboardSelectedItem, false);
                    _keyboardSelectedItem = value;
                    if (_keyboardSelectedItem != null)
                        LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(KeyboardSelectedItem, true);
                }
            }
        }

        /// <summary>
        /// Gets and sets whether or not the view can be changed. 
        /// </summary>
        public bool AllowConfigurationChanges
        {
            get { return _allowConfigurationChanges; }
            set
            {
                _allowConfigurationChanges = value;
                // Label editing on the form follows the mode only when the tree exists; the
                // toolbar buttons are shown or hidden in either case.
                if (_viewsTreeView != null)
                {
                    if (_allowConfigurationChanges)
                    {
                        if (_viewsPanelControl != null)
                            _viewsPanelControl.IsLabelEditAllowed = true;
                    }
                    else
                    {
                        if (_viewsPanelControl != null)
                            _viewsPanelControl.IsLabelEditAllowed = false;
                    }
                }

                if (_allowConfigurationChanges)
                    ((ViewsPanelControlForm)_uiComponentForm).ShowToolbarButtons();
                else
                    ((ViewsPanelControlForm)_uiComponentForm).HideToolbarButtons();
            }
        }

        /// <summary>
        /// Clears one item of a smart wall monitor's view: args.View identifies the monitor's view,
        /// and the one-based Number becomes a zero-based index, so Number 3 clears index 2.
        /// </summary>
        private void MenuItem_MonitorClick(object sender, VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf.MonitorClickedEventArgs args)
        {
            if (_controllerManager.ApplicationController.VideoWallManager != null && args != null)
            {
                Monitor monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitor(args.View.Id);
                // Monitor.Parent is the video wall, so the call names the wall, the monitor and
                // the item index.
                if (monitor != null)
                    _controllerManager.ApplicationController.VideoWallManager.ClearViewItem(monitor.Parent.Id, monitor.Id, args.Number - 1);
            }
        }

        /// <summary>
        /// Target of toolbar and keyboard commands; the arrow-key highlight wins over the tree
        /// selection, because arrow navigation does not move the real selection.
        /// </summary>
        private TreeViewItemData SelectedItem
        {
            get
            {
                if (KeyboardSelectedItem != null)
                    return KeyboardSelectedItem.DataContext as TreeViewItemData;
                else if (_viewsTreeView != null)
                    return _viewsTreeView.SelectedItem as TreeViewItemData;
                else
                    return null;
            }
        }

        /// <summary>
        /// Creates a view from a layout item click: the item's Tag holds the layout's CustomId set
        /// in UpdateLayoutContextMenu, and the target group comes from the menu's DataContext or
        /// from SelectedItem.
        /// </summary>
        private void MenuItem_NewViewEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_viewsTreeView != null)
            {
                MenuItem menuItem = sender as MenuItem;

                if (menuItem != null)
                {
                    // Falls back to SelectedItem when the menu carries no node DataContext, as
                    // with the toolbar's menu.
                    TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                    if (selectedNode == null)
                        selectedNode = SelectedItem;

                    if (selectedNode != null)
                    {
                        // Only groups hold views; a node of any other type ends the handler
                        // without a change.
                        Group selectedGroup = selectedNode.Identifier as Group;
                        if (selectedGroup != null)
                        {
                            MenuItem viewMenuItem = sender as MenuItem;
                            Guid viewLayoutCustomId = Guid.Empty;
                            // Every item wired to this handler is expected to carry a Guid Tag,
                            // since unboxing a missing Tag would throw.
                            if (viewMenuItem != null)
                                viewLayoutCustomId = (Guid)viewMenuItem.Tag;

                            VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayout = null;
                            // Linear search by CustomId; when no layout matches, no view is
                            // created.
                            foreach (VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayoutBase in _controllerManager.ApplicationController.ViewLayouts)
                            {
                                if (viewLayoutCustomId.Equals(viewLayoutBase.CustomId))
                                {
                                    viewLayout = viewLayoutBase;
                                    break;
                                }
                            }

                            if (viewLayout != null)
                            {
                                // For right-to-left cultures, a left-to-right mark is added around the name of the view layout
                                string rtlSpecialCharacter = System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? "\u200E" : "";

                                // DefaultViewName is a format with one placeholder for the layout
                                // name; for right-to-left UI cultures the name is wrapped in
                                // U+200E marks so a left-to-right layout name keeps its order.
                                string viewName = string.Format(ViewsPanelControlResources.DefaultViewName, rtlSpecialCharacter + viewLayout.DisplayName + rtlSpecialCharacter);
                                // Makes the name unique among the group's views, so two views made
                                // from the same layout get different names.
                                viewName = ViewGroupManager.CreateUniqueName(viewName, selectedGroup.Views, typeof(VideoOS.RemoteClient.Application.Data.Configuration.View));
                                var view = new VideoOS.RemoteClient.Application.Data.Configuration.View(
                                    viewName,
                                    viewLayout);
                                // The layout initializes the new view before the view joins the
                                // group.
                                viewLayout.Init(ControllerManager, view);

                                selectedGroup.Views.Add(view);

                                // Reports the change for the view group that now contains the
                                // view; no CustomData is set, so this panel's own handler does not
                                // skip the event while logged in.
                                VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(view);
                                var viewGroupEventArgs = new VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs(viewGroup);
                                _controllerManager.ApplicationController.ViewGroupModified(viewGroupEventArgs);

                                // Setting SelectedView lets
                                // ApplicationController_SelectedViewChangedEvent select the new
                                // node; the tree selection is then read back and, if present, put
                                // into edit mode for naming.
                                _controllerManager.ApplicationController.SelectedView = view;

                                // Select node
                                selectedNode = _viewsTreeView.SelectedItem as TreeViewItemData;
                                if (selectedNode != null)
                                    ViewsPanelTreeView.SetTextInEditMode(selectedNode, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Menu group commands resolve the node the same way as the other menu handlers, menu
        /// DataContext first and then SelectedItem; CreateNewGroup decides whether the node can
        /// hold subgroups.
        /// </summary>
        private void MenuItem_NewGroupEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                if (selectedNode == null)
                    selectedNode = SelectedItem;

                if (selectedNode != null)
                    CreateNewGroup(selectedNode);
            }
        }

        /// <summary>
        /// Copy goes through CopyNode, which applies IsCopyFromAllowed first.
        /// </summary>
        private void MenuItem_CopyEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                if (selectedNode == null)
                    selectedNode = SelectedItem;

                if (selectedNode != null)
                    CopyNode(selectedNode);
            }
        }

        /// <summary>
        /// Paste goes through PasteNode, which applies IsPasteToAllowed first.
        /// </summary>
        private void MenuItem_PasteEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                if (selectedNode == null)
                    selectedNode = SelectedItem;
                if (selectedNode != null)
                    PasteNode(selectedNode);
            }
        }

        /// <summary>
        /// RenameNode checks whether the node can be edited and then switches its text into edit
        /// mode.
        /// </summary>
        private void MenuItem_RenameGroupViewEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                if (selectedNode == null)
                    selectedNode = SelectedItem;
                if (selectedNode != null)
                {
                    RenameNode(selectedNode);
                }
            }
        }

        /// <summary>
        /// DeleteNode makes its own mode, read-only and confirmation checks.
        /// </summary>
        private void MenuItem_DeleteGroupViewEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                TreeViewItemData selectedNode = menuItem.DataContext as TreeViewItemData;
                if (selectedNode == null)
                    selectedNode = SelectedItem;
                if (selectedNode != null)
                    DeleteNode(selectedNode);
            }
        }

        /// <summary>
        /// Clears a whole smart wall monitor through the video wall manager; it acts on the node
        /// the menu was opened for, and only when that node is a monitor whose view has the
        /// SmartWall type.
        /// </summary>
        private void MenuItem_ClearViewEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            VideoOS.RemoteClient.Data.VideoWall.Monitor monitor = _lastContextMenuTreeNode.Identifier as VideoOS.RemoteClient.Data.VideoWall.Monitor;
            if (monitor != null)
            {
                VideoOS.RemoteClient.Application.Data.Configuration.View monitorView = monitor.View as VideoOS.RemoteClient.Application.Data.Configuration.View;
                if (monitorView != null && monitorView.ViewType == VideoOS.RemoteClient.Application.Data.Configuration.View.ViewTypes.SmartWall)
                {
                    if (_controllerManager.ApplicationController.VideoWallManager != null)
                    {
                        // GetMonitor maps the view's Id back to the manager's monitor, whose
                        // Parent and Id are passed on.
                        Monitor myMonitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitor(monitorView.Id);
                        if (myMonitor != null)
                            _controllerManager.ApplicationController.VideoWallManager.ClearView(myMonitor.Parent.Id, myMonitor.Id);
                    }
                }
            }
        }

        /// <summary>
        /// The layout is matched on the clicked header text against DisplayName, not on the Tag;
        /// when two layouts share a display name the first in ViewLayouts wins, and no match ends
        /// the handler.
        /// </summary>
        private void MenuItem_ChangeViewLayoutEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (_lastContextMenuTreeNode != null && menuItem != null)
            {
                string viewLayoutName = menuItem.Header as string;

                Monitor monitor = _lastContextMenuTreeNode.Identifier as Monitor;
                if (monitor != null)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.View monitorView = monitor.View as VideoOS.RemoteClient.Application.Data.Configuration.View;
                    if (monitorView != null && monitorView.ViewType == VideoOS.RemoteClient.Application.Data.Configuration.View.ViewTypes.SmartWall)
                    {
                        VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayout = null;
                        foreach (VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayoutBase in _controllerManager.ApplicationController.ViewLayouts)
                        {
                            if (viewLayoutName == viewLayoutBase.DisplayName)
                            {
                                viewLayout = viewLayoutBase;
                                break;
                            }
                        }

                        if (viewLayout == null)
                            return;

                        // The manager's monitor supplies the wall and monitor ids, and the new
                        // layout is sent by its CustomId.
                        Monitor myMonitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitor(monitorView.Id);
                        if (myMonitor != null)
                        {
                            _controllerManager.ApplicationController.VideoWallManager.ChangeViewLayout(myMonitor.Parent.Id, myMonitor.Id, viewLayout.CustomId);

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the context-menu node as selected, which raises Tree_SelectedItemChanged and so
        /// selects the view; nodes other than views and monitors are ignored.
        /// </summary>
        private void MenuItem_SelectViewEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_lastContextMenuTreeNode != null)
            {
                var tag = _lastContextMenuTreeNode.Identifier;

                if (tag is View || tag is Monitor)
                    _lastContextMenuTreeNode.IsSelected = true;
                else
                    return; // ignore
            }
        }

        /// <summary>
        /// Handles a menu item click event that indicates a desired screen change for the configuration item associated with the menu item.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event arguments.</param>
        private void MenuItem_SendViewToDisplayEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            // Resolves the view from the context-menu node, either directly or through a monitor's
            // View, then maps the clicked header to a screen by display name; an item that matches
            // no screen, like the floating-window item, opens a floating window instead.
            MenuItem menuItem = sender as MenuItem;
            if (_lastContextMenuTreeNode != null && menuItem != null)
            {
                // Get the configuration item  associated with the menu item
                var configurationItem = _lastContextMenuTreeNode.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
                if (configurationItem == null)
                {
                    VideoOS.RemoteClient.Data.VideoWall.Monitor monitor = _lastContextMenuTreeNode.Identifier as VideoOS.RemoteClient.Data.VideoWall.Monitor;
                    if (monitor != null)
                        configurationItem = monitor.View as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
                }

                // Only views can be sent to a window; groups and other items stop here.
                if (!(configurationItem is View))
                    return;

                // Get the associated screen information
                string screenName = menuItem.Header as string;
                MultiWindowController.ScreenInfo screenInfo = null;
                if (_controllerManager.MultiWindowController.PrimaryScreen.DisplayName == screenName)
                    screenInfo = _controllerManager.MultiWindowController.PrimaryScreen;
                else
                {
                    foreach (MultiWindowController.ScreenInfo si in _controllerManager.MultiWindowController.SecondaryScreens)
                    {
                        if (si.DisplayName == screenName)
                        {
                            screenInfo = si;
                            break;
                        }
                    }
                }

                // Change screen for configuration item
                if (screenInfo != null)
                    _controllerManager.MultiWindowController.OpenFullScreenWindow((VideoOS.RemoteClient.Application.Data.Configuration.View)configurationItem, screenInfo, true);
                else
                    _controllerManager.MultiWindowController.OpenFloatingWindow((VideoOS.RemoteClient.Application.Data.Configuration.View)configurationItem, true);

            }
        }

        /// <summary>
        /// Rebuilds only the modified view group's branch; changes sourced from a ContentGrid, and
        /// view-item or monitor-view changes, leave the tree untouched.
        /// </summary>
        private void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            if (e.CustomData is ContentGrid)
                return;

            if (e.CustomData is VideoOS.RemoteClient.Application.Controllers.ApplicationController.ViewGroupChangedInfo)
            {
                VideoOS.RemoteClient.Application.Controllers.ApplicationController.ViewGroupChangedInfo vgci = (VideoOS.RemoteClient.Application.Controllers.ApplicationController.ViewGroupChangedInfo)e.CustomData;
                if (vgci.ChangeType == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ViewChangeType.ViewItemChange || vgci.ChangeType == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ViewChangeType.MonitorViewChange)
                    return;
            }

            UpdateTree(true, e.ViewGroup);
        }

        /// <summary>
        /// Added and removed groups both go to UpdateTree with that group, and UpdateTree drops the
        /// node of a group that no longer exists.
        /// </summary>
        private void ApplicationController_ViewGroupAddedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateTree(true, e.ViewGroup);
        }

        private void ApplicationController_ViewGroupRemovedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateTree(true, e.ViewGroup);
        }

        /// <summary>
        /// A work-space switch rebuilds every view group while keeping the expanded state.
        /// </summary>
        private void WorkSpaceController_WorkSpaceChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceItemEventArgs e)
        {
            UpdateTree(true, null);
        }

        /// <summary>
        /// Editing is allowed when the new work-space state is Setup and disallowed otherwise.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs e)
        {
            AllowConfigurationChanges = e.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup;
        }

        /// <summary>
        /// A configuration change re-hooks the video wall handlers and rebuilds the tree without
        /// keeping expansion.
        /// </summary>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            HandleConfigurationChanged();
        }

        /// <summary>
        /// Keeps the tree selection in step with the application's selected view: a configuration
        /// view's node is found (its ancestors are expanded on the way), selected and scrolled into
        /// view; otherwise the current node is deselected.
        /// </summary>
        private void ApplicationController_SelectedViewChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.SelectedViewChangedEventArgs e)
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null)
            {
                TreeViewItemData itemToSelect = null;

                View selectedView = _controllerManager.ApplicationController.SelectedView;
                // Only configuration views have nodes in this tree; any other view leaves
                // itemToSelect null and leads to deselection.
                if (selectedView != null && selectedView.IsConfigurationView)
                    itemToSelect = GetTreeNodeWithView(selectedView);

                if (itemToSelect != null)
                {
                    itemToSelect.IsSelected = true;

                    // SelectedTreeViewItem can be null when no container exists yet; then only the
                    // data node is selected.
                    TreeViewItem tvi = _viewsTreeView.SelectedTreeViewItem;
                    if (tvi != null)
                    {
                        tvi.BringIntoView();
                    }
                }
                else if (_viewsTreeView != null && _viewsTreeView.SelectedItem != null)
                {
                    TreeViewItemData node = _viewsTreeView.SelectedItem as TreeViewItemData;
                    if (node != null)
                        node.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// The layout menus are rebuilt only once system information is available; before that the
        /// event is ignored.
        /// </summary>
        private void ApplicationController_ViewLayoutGroupsChanged(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
                UpdateLayoutContextMenu();
        }
        private void ApplicationController_ViewLayoutsChanged(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
                UpdateLayoutContextMenu();
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.LoginStateChangedEventArgs e)
        {
            UpdateLoggedInState(e.LoggedIn);
        }

        /// <summary>
        /// ViewGroupModifiedEvent is handled only while logged in; logging in also rebuilds the
        /// layout menus.
        /// </summary>
        private void UpdateLoggedInState(bool isLoggedIn)
        {
            if (isLoggedIn == false)
            {
                _controllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            }
            else
            {
                _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
                UpdateLayoutContextMenu();
            }
        }

        /// <summary>
        /// Video wall events may arrive off the UI thread, so the handler re-posts itself through
        /// the WinForms form's BeginInvoke; on the UI thread only the smart wall branch is rebuilt.
        /// </summary>
        private void _videoWallManager_OnVideoWallLoaded(object sender, EventArgs e)
        {
            ViewsPanelControlForm panel = (ViewsPanelControlForm)_uiComponentForm;
            if (panel != null)
            {
                // BeginInvoke queues the call and returns at once, so the rebuild happens later on
                // the form's thread.
                if (panel.InvokeRequired)
                    panel.BeginInvoke(new VideoWallManager.VideoWallLoaded(_videoWallManager_OnVideoWallLoaded), new object[] { sender, e });
                else
                    UpdateTree(true, _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup);
            }
        }
        /// <summary>
        /// Same marshalling and smart wall rebuild as the video wall loaded handler.
        /// </summary>
        private void _videoWallManager_OnMonitorChanged(object sender, EventArgs e)
        {
            ViewsPanelControlForm panel = (ViewsPanelControlForm)_uiComponentForm;
            if (panel != null)
            {
                if (panel.InvokeRequired)
                    panel.BeginInvoke(new VideoWallManager.VideoWallMonitorChanged(_videoWallManager_OnMonitorChanged), new object[] { sender, e });
                else
                    UpdateTree(true, _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup);
            }
        }
        /// <summary>
        /// Same marshalling and smart wall rebuild as the video wall loaded handler.
        /// </summary>
        private void _videoWallManager_OnVideoWallChanged(object sender, EventArgs e)
        {
            ViewsPanelControlForm panel = (ViewsPanelControlForm)_uiComponentForm;
            if (panel != null)
            {
                if (panel.InvokeRequired)
                    panel.BeginInvoke(new VideoWallManager.VideoWallChanged(_videoWallManager_OnVideoWallChanged), new object[] { sender, e });
                else
                    UpdateTree(true, _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup);
            }
        }

        /// <summary>
        /// Turns a tree selection into an application selection: views and monitors set
        /// SelectedView, groups set SelectedGroup, and view groups clear it; the keyboard highlight
        /// is dropped because the real selection now takes over.
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            KeyboardSelectedItem = null;

            TreeViewItemData newSelectedNode = e.NewValue as TreeViewItemData;
            UpdateToolbarButtons(newSelectedNode);

            if (newSelectedNode != null)
            {
                // Nodes for video walls or other non-configuration identifiers only update the
                // toolbar.
                if (newSelectedNode.Identifier is VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase
                    || newSelectedNode.Identifier is VideoOS.RemoteClient.Data.VideoWall.Monitor)
                {
                    if (_controllerManager != null && _controllerManager.ApplicationController != null)
                    {
                        object dataIdentifier = newSelectedNode.Identifier;
                        if (dataIdentifier is VideoOS.RemoteClient.Application.Data.Configuration.View
                            || dataIdentifier is VideoOS.RemoteClient.Data.VideoWall.Monitor)
                        {
                            VideoOS.RemoteClient.Application.Data.Configuration.View view;
                            if (dataIdentifier is VideoOS.RemoteClient.Application.Data.Configuration.View)
                                view = (VideoOS.RemoteClient.Application.Data.Configuration.View)dataIdentifier;
                            else
                            {
                                VideoOS.RemoteClient.Data.VideoWall.Monitor monitor = (VideoOS.RemoteClient.Data.VideoWall.Monitor)dataIdentifier;
                                // A monitor node stands for its view; the expansion callback adds
                                // only monitors whose View is a configuration view, so the cast
                                // holds for nodes it built.
                                view = (VideoOS.RemoteClient.Application.Data.Configuration.View)monitor.View;
                            }

                            // A view with an unknown layout does not become the selected view:
                            // SelectedView is cleared, and because this class's
                            // SelectedViewChanged handler can deselect the node when no view is
                            // selected, the node is marked selected again.
                            if (view.ViewLayout is VideoOS.RemoteClient.Application.Data.ViewLayouts.UnknownViewLayout)
                            {
                                if (_controllerManager.ApplicationController.SelectedView != null)
                                {
                                    _controllerManager.ApplicationController.SelectedView = null;
                                    newSelectedNode.IsSelected = true;
                                }
                            }
                            else if (view != _controllerManager.ApplicationController.SelectedView)
                            {
                                // Selection changes made while the live view menu is being built
                                // do not switch views.
                                if (!_showingContextMenuLiveOrBrowse)
                                    _controllerManager.ApplicationController.SelectedView = view;
                            }
                        }
                        else if (dataIdentifier is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                        {
                            // Setting the group that is already selected is skipped.
                            VideoOS.RemoteClient.Application.Data.Configuration.Group group = (VideoOS.RemoteClient.Application.Data.Configuration.Group)dataIdentifier;
                            if (group != _controllerManager.ApplicationController.SelectedGroup)
                                _controllerManager.ApplicationController.SelectedGroup = group;
                        }
                        else if (dataIdentifier is ViewGroup)
                        {
                            // Selecting a top-level view group clears the selected group.
                            _controllerManager.ApplicationController.SelectedGroup = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses and opens the menu for the node under the event, or for the keyboard-highlighted
        /// item after the Apps key. In setup, nodes get editing menus (none in read-only view
        /// groups); outside setup, views and monitors get the live menu and groups get none. The
        /// menu is opened here and the event marked handled.
        /// </summary>
        private void Tree_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                TreeViewItemData tvdi;
                TreeViewItem trvi;

                // With the Apps key the event source is not the highlighted item, so the keyboard
                // item and its DataContext are used instead.
                if (_appKeyUsed && KeyboardSelectedItem != null)
                {
                    tvdi = KeyboardSelectedItem.DataContext as TreeViewItemData;
                    trvi = KeyboardSelectedItem;
                    e.Handled = true;
                }
                else
                {
                    // For mouse clicks the node comes from the clicked element's DataContext and
                    // the container from TreeViewHelper.
                    tvdi = fe.DataContext as TreeViewItemData;
                    TreeViewHelper h = new TreeViewHelper();
                    trvi = h.FindTreeViewItem(e.OriginalSource);
                }

                _appKeyUsed = false;

                // Stored even when no menu ends up opening, so the select, send-to and video wall
                // handlers see the latest target.
                _lastContextMenuTreeNode = tvdi;

                // Every dependency is checked before any menu is built, including the video wall
                // manager; if one is missing the event is left unhandled.
                if (tvdi != null && trvi != null && _controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.Configuration != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager != null && _controllerManager.ApplicationController.VideoWallManager != null)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase ci = null;

                    // A monitor node is treated as its view.
                    if (tvdi.Identifier is VideoOS.RemoteClient.Data.VideoWall.Monitor)
                    {
                        VideoOS.RemoteClient.Data.VideoWall.Monitor monitor = (VideoOS.RemoteClient.Data.VideoWall.Monitor)tvdi.Identifier;
                        ci = monitor.View as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
                    }
                    else
                    {
                        ci = tvdi.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
                    }

                    if (ci != null)
                    {
                        if (_allowConfigurationChanges)
                        {
                            Type clipBoardDataType = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetClipBoardDataType();

                            ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ci);
                            // In setup, nodes inside a missing or read-only view group get no
                            // menu.
                            if (viewGroup == null || viewGroup.ReadOnly)
                            {
                                trvi.ContextMenu = null;
                            }
                            else if (ci is ViewGroup)
                            {
                                // A view group accepts only a pasted group, and only when the view
                                // group is not read-only.
                                bool bPasteAllowed = !(ci as ViewGroup).ReadOnly && clipBoardDataType == typeof(VideoOS.RemoteClient.Application.Data.Configuration.Group);
                                _pasteViewGroupMenuItem.IsEnabled = bPasteAllowed;

                                trvi.ContextMenu = _viewGroupModificationContextMenu;
                            }
                            else if (ci is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                            {
                                int groupLevel = 0;
                                VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup vg = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ci, out groupLevel);
                                // New subgroups are allowed only while the group's depth is below
                                // MaxLevels; at that limit New group is disabled and a copied
                                // group cannot be pasted, but a copied view still can.
                                bool bNewGroupAllowed = groupLevel < ViewGroupManager.MaxLevels;

                                bool bPasteAllowed = (clipBoardDataType == typeof(VideoOS.RemoteClient.Application.Data.Configuration.View)) || (clipBoardDataType == typeof(VideoOS.RemoteClient.Application.Data.Configuration.Group) && bNewGroupAllowed);
                                _pasteGroupMenuItem.IsEnabled = bPasteAllowed;

                                _newGroupMenuItem.IsEnabled = bNewGroupAllowed;

                                trvi.ContextMenu = _groupModificationContextMenu;
                            }
                            else if (ci is VideoOS.RemoteClient.Application.Data.Configuration.View)
                            {
                                trvi.ContextMenu = _viewModificationContextMenu;
                            }
                        }
                        else
                        {
                            // Outside setup, groups and view groups get no menu.
                            if (ci is ViewGroup || ci is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                            {
                                trvi.ContextMenu = null;
                            }
                            if (ci is VideoOS.RemoteClient.Application.Data.Configuration.View)
                            {
                                // Raised for the length of this synchronous block, so selection
                                // changes it triggers do not change the selected view; it is
                                // cleared at the end of the branch.
                                _showingContextMenuLiveOrBrowse = true;

                                System.Windows.Controls.Image image = new System.Windows.Controls.Image() { Width = 16, Height = 16 };
                                if (_viewsTreeView != null)
                                    image.Source = _viewsTreeView.TryFindResource("ImgMapSendToWindow") as System.Windows.Media.Imaging.BitmapImage;
                                _multiWindowMenuItem.Icon = image;

                                // The video wall entries appear only for smart wall views whose
                                // monitor grants Permission.Read; otherwise they and their
                                // separator are collapsed.
                                if ((ci as View).ViewType != View.ViewTypes.SmartWall)
                                {
                                    _changeViewLayoutMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                    _clearViewMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                    _clearViewItemMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                    _videoWallseparator.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                else
                                {
                                    VideoOS.RemoteClient.Application.Data.Configuration.View view = ci as View;
                                    Monitor monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitor(view.Id);
                                    if (monitor != null)
                                    {
                                        if (monitor.Permission == Permission.Read)
                                        {
                                            System.Windows.Controls.Image contextMenuImage = new System.Windows.Controls.Image() { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                contextMenuImage.Source = _viewsTreeView.TryFindResource("ImgChangeView") as System.Windows.Media.Imaging.BitmapImage;

                                            _changeViewLayoutMenuItem.Icon = contextMenuImage;
                                            _changeViewLayoutMenuItem.Visibility = System.Windows.Visibility.Visible;

                                            contextMenuImage = new System.Windows.Controls.Image() { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                contextMenuImage.Source = _viewsTreeView.TryFindResource("ImgClearView") as System.Windows.Media.Imaging.BitmapImage;

                                            _clearViewMenuItem.Icon = contextMenuImage;
                                            _clearViewMenuItem.Visibility = System.Windows.Visibility.Visible;
                                            _videoWallseparator.Visibility = System.Windows.Visibility.Visible;

                                            // The submenu is set up again for this monitor every
                                            // time the menu opens.
                                            _clearViewItemMenuItem.Initialize(monitor);
                                            contextMenuImage = new System.Windows.Controls.Image() { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                contextMenuImage.Source = _viewsTreeView.TryFindResource("ImgRemoveFromView") as System.Windows.Media.Imaging.BitmapImage;

                                            _clearViewItemMenuItem.Icon = contextMenuImage;
                                            _clearViewItemMenuItem.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        else
                                        {
                                            _changeViewLayoutMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                            _clearViewMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                            _videoWallseparator.Visibility = System.Windows.Visibility.Collapsed;
                                            _clearViewItemMenuItem.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                    }
                                }

                                trvi.ContextMenu = _viewNormalContextMenu;
                                _showingContextMenuLiveOrBrowse = false;
                            }
                        }
                    }

                    // The menu is opened here rather than by WPF: the container is marked as the
                    // context-menu target, the menu is placed on it, and Closed is hooked to clear
                    // that mark.
                    if (trvi.ContextMenu != null)
                    {
                        _itemWithContextMenu = trvi;
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(trvi, true);

                        trvi.ContextMenu.PlacementTarget = trvi;
                        // ContextMenu_Closed removes itself, so the shared menu does not build up
                        // handlers across openings.
                        trvi.ContextMenu.Closed += ContextMenu_Closed;
                        trvi.ContextMenu.IsOpen = true;
                    }

                    // Handled even when no menu was assigned, which keeps WPF from opening a menu
                    // of its own for this item.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A right-click starts a new menu cycle: the previous container loses its menu mark, and
        /// if it is also the keyboard item its secondary-selection mark is restored.
        /// </summary>
        private void Tree_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_itemWithContextMenu != null)
            {
                if (_itemWithContextMenu != KeyboardSelectedItem)
                    LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(_itemWithContextMenu, false);
                else
                {
                    LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(_itemWithContextMenu, false);
                    LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(_itemWithContextMenu, true);
                }
                _itemWithContextMenu = null;
            }
        }

        /// <summary>
        /// Undoes the marks set when the menu opened, then forgets the container if it is still the
        /// recorded one.
        /// </summary>
        private void ContextMenu_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
            ContextMenu cm = sender as ContextMenu;
            if (cm != null)
            {
                cm.Closed -= ContextMenu_Closed;

                TreeViewItem trvi = cm.PlacementTarget as TreeViewItem;
                if (trvi != null)
                {
                    if (trvi != KeyboardSelectedItem)
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(trvi, false);
                    else
                    {
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(trvi, false);
                        LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(trvi, true);
                    }

                    if (trvi == _itemWithContextMenu)
                        _itemWithContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Starts a WinForms drag that carries the first dragged node's Id as a Guid; views can
        /// always be dragged, groups only in SetupMode. DataObject stores the Guid under its type's
        /// full name, which is the format the drop side checks.
        /// </summary>
        private void Tree_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            if (args != null)
            {
                if (args.DraggedData != null && args.DraggedData.Count > 0)
                {
                    TreeViewItemData item = args.DraggedData[0];
                    if (item == null) return;

                    var appMode = _controllerManager.ApplicationController.ApplicationMode;

                    bool show = item.Identifier is VideoOS.RemoteClient.Application.Data.Configuration.View
                        || (appMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode
                        && item.Identifier is VideoOS.RemoteClient.Application.Data.Configuration.Group);

                    if (show)
                    {
                        Guid id = (item.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase).Id;
                        System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject(id);

                        _uiComponentForm.DoDragDrop(data, System.Windows.Forms.DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// Decides the drop effect: outside SetupMode only a smart wall monitor with
        /// Permission.Read accepts a dragged Guid; in SetupMode DropOnPasteNodeAllowed decides
        /// whether the node can take a copy. The accepted node is highlighted.
        /// </summary>
        private void Tree_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            if (_controllerManager.ApplicationController.ApplicationMode != Controllers.ApplicationController.ApplicationModeType.SetupMode)
            {
                if (_viewsTreeView != null)
                {
                    // Hit-tests at the pointer in tree coordinates; DragHitTestResult stores the
                    // first node it meets.
                    _hitResult = null;
                    var point = e.GetPosition(_viewsTreeView);
                    VisualTreeHelper.HitTest(_viewsTreeView, null, DragHitTestResult,
                        new PointHitTestParameters(point));

                    if (_hitResult != null)
                    {
                        TreeViewItemData item = _hitResult;
                        // The hovered node is expanded, so a video wall opens to show its monitors
                        // during the drag.
                        item.IsExpanded = true;

                        Monitor monitor = item.Identifier as Monitor;

                        if (e.Data.GetDataPresent(typeof(Guid).FullName)
                            && monitor != null)
                        {
                            ResetDragNodeColor();

                            if (monitor.Permission == Permission.Read)
                            {
                                _dragEnterEffect = System.Windows.DragDropEffects.Copy;
                                _dragNode = item;
                                SetDragNodeColor();
                                return;
                            }
                            else
                                _dragEnterEffect = System.Windows.DragDropEffects.None;
                        }
                        else
                        {
                            ResetDragNodeColor();
                            _dragEnterEffect = System.Windows.DragDropEffects.None;
                        }
                    }
                    else
                    {
                        ResetDragNodeColor();
                        _dragEnterEffect = System.Windows.DragDropEffects.None;
                    }
                }
            }
            else
            {
                // In setup the hit test runs inside DropOnPasteNodeAllowed, which leaves
                // _hitResult set for the highlight.
                bool dropOnPasteNode = DropOnPasteNodeAllowed(e);
                if (dropOnPasteNode)
                {
                    _dragNode = _hitResult;
                    SetDragNodeColor();
                }
                else
                    ResetDragNodeColor();

                _dragEnterEffect = dropOnPasteNode ? System.Windows.DragDropEffects.Copy : System.Windows.DragDropEffects.None;
            }

            // Effects is overwritten only for an accepted drop; otherwise the event keeps its
            // incoming value.
            if (_dragEnterEffect != System.Windows.DragDropEffects.None)
                e.Effects = _dragEnterEffect;
        }

        /// <summary>
        /// Drop rules in setup: the target must pass IsPasteToAllowed and the dragged Guid must
        /// resolve to a configuration item; a view may land on a view or a group, and a group on a
        /// group or a view group.
        /// </summary>
        private bool DropOnPasteNodeAllowed(System.Windows.DragEventArgs e)
        {
            TreeViewItemData pasteToNode = null;
            _hitResult = null;

            VisualTreeHelper.HitTest(_viewsTreeView, null, DragHitTestResult, new PointHitTestParameters(e.GetPosition(_viewsTreeView)));

            if (_hitResult != null)
                pasteToNode = _hitResult;

            if (!IsPasteToAllowed(pasteToNode)) 
                return false;

            ConfigurationItemBase copyFrom = GetDragDropSource(e);
            if (copyFrom == null) return false;

            // Example: dragging a view onto a group returns true, while dragging a group onto a
            // view returns false.
            if (copyFrom is View)
                return pasteToNode.Identifier is View || pasteToNode.Identifier is Group;
            else if (copyFrom is Group)
                return pasteToNode.Identifier is Group || pasteToNode.Identifier is ViewGroup;

            return false;
        }

        /// <summary>
        /// Resolves the dragged Guid against the configuration, trying groups first and then views;
        /// returns null when the data holds no Guid or the id is unknown.
        /// </summary>
        private ConfigurationItemBase GetDragDropSource(System.Windows.DragEventArgs e)
        {
            var id = e.Data.GetData(typeof(Guid).FullName);
            if (!(id is Guid)) return null;

            Guid guid = (Guid)id;
            Group group = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetGroup(guid.ToString());
            if (group != null)
                return group;

            View view = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(guid.ToString());
            return view;
        }

        /// <summary>
        /// Auto-scrolls when the pointer is within 10 pixels of the top or bottom edge; with
        /// ActualHeight 300, Y 4 scrolls up and Y 295 scrolls down, one line per DragOver event.
        /// </summary>
        private void Tree_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            if (_builtInScrollViewer != null)
            {
                System.Windows.Point point = e.GetPosition(_viewsTreeView);

                const int incrementDistance = 10;

                if (point.Y < incrementDistance)
                    _builtInScrollViewer.LineUp();
                else if (point.Y > (_viewsTreeView.ActualHeight - incrementDistance))
                    _builtInScrollViewer.LineDown();
            }

            if (_dragEnterEffect != System.Windows.DragDropEffects.None)
                e.Effects = _dragEnterEffect;
        }

        /// <summary>
        /// Leaving the tree removes the highlight.
        /// </summary>
        private void Tree_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            ResetDragNodeColor();

            if (_dragEnterEffect != System.Windows.DragDropEffects.None)
                e.Effects = _dragEnterEffect;
        }

        /// <summary>
        /// Outside setup, dropping a view Guid on a readable smart wall monitor shows that view
        /// there through SetView. In setup, a valid drop copies the source to the clipboard and
        /// pastes it onto the target, unless source and target are the same item.
        /// </summary>
        private void Tree_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (_controllerManager.ApplicationController.ApplicationMode != Controllers.ApplicationController.ApplicationModeType.SetupMode)
            {
                // Uses the node found by the last DragEnter hit test.
                if (_viewsTreeView != null && _hitResult != null)
                {
                    TreeViewItemData item = _hitResult;
                    ResetDragNodeColor();

                    if (e.Data.GetDataPresent(typeof(Guid).FullName))
                    {
                        Guid id = (Guid)e.Data.GetData(typeof(Guid).FullName);

                        VideoWallManager vwm = _controllerManager.ApplicationController.VideoWallManager;

                        Monitor monitor = item.Identifier as Monitor;

                        if (vwm != null && monitor != null && monitor.Permission == Permission.Read)
                        {
                            vwm.SetView(monitor.Parent.Id, monitor.Id, id);
                        }
                    }
                }
            }
            else
            {
                bool dropOnPasteNode = DropOnPasteNodeAllowed(e);
                if (dropOnPasteNode)
                {
                    TreeViewItemData pasteToNode = _hitResult;

                    ConfigurationItemBase copyFrom = GetDragDropSource(e);
                    ConfigurationItemBase currentlyCopiedItem = pasteToNode.Identifier as ConfigurationItemBase;
                    if (copyFrom != currentlyCopiedItem)
                    {
                        // The same clipboard calls as CopyNode and PasteNode, reached after
                        // DropOnPasteNodeAllowed has already applied IsPasteToAllowed.
                        _controllerManager.ApplicationController.Configuration.ViewGroupManager.CopyConfigItemToClipboard(copyFrom);
                        _controllerManager.ApplicationController.Configuration.ViewGroupManager.PasteToConfigItemFromClipboard(currentlyCopiedItem);
                    }
                }
                // The highlight is cleared whether or not the drop was accepted.
                ResetDragNodeColor();
            }
        }

        /// <summary>
        /// Arrow keys move only the secondary keyboard highlight, not the real selection, so
        /// browsing the tree does not switch the selected view; each key handled here stops the
        /// TreeView's own navigation.
        /// </summary>
        private void Tree_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // During a rename every key is left to the text box.
            if (_isRenaming) return;

            // The Apps key only sets _appKeyUsed when a keyboard highlight exists; the context
            // menu handler uses and clears the flag.
            if (e.Key == System.Windows.Input.Key.Apps)
            {
                if (KeyboardSelectedItem != null)
                {
                    _appKeyUsed = true;
                    e.Handled = true;
                }
            }
            else if (e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Down ||
                    e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right)
            {
                bool removeKeyboardSelection = false;
                System.Windows.UIElement currentNavigationItem = null;

                // The highlight is the starting point only while its container is still in the
                // visual tree; otherwise the focused element is used.
                if (KeyboardSelectedItem != null && VisualTreeHelper.GetParent(KeyboardSelectedItem) != null)
                {
                    LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(KeyboardSelectedItem, false);

                    removeKeyboardSelection = true;
                    currentNavigationItem = KeyboardSelectedItem;
                }

                if (!removeKeyboardSelection)
                    currentNavigationItem = Keyboard.FocusedElement as System.Windows.UIElement;

                if (currentNavigationItem != null)
                {
                    TreeViewItem newNavigationItem = null;

                    if (e.Key == System.Windows.Input.Key.Up)
                    {
                        newNavigationItem = FindNextFocusableItem(currentNavigationItem as TreeViewItem, true, true);
                    }
                    else if (e.Key == System.Windows.Input.Key.Down)
                    {
                        newNavigationItem = FindNextFocusableItem(currentNavigationItem as TreeViewItem, true, false);
                    }
                    else if (e.Key == System.Windows.Input.Key.Left)
                    {
                        TreeViewItem tvi = currentNavigationItem as TreeViewItem;
                        if (tvi != null)
                        {
                            // Left collapses an expanded node and keeps it highlighted; on a
                            // collapsed node it moves to the parent container, which is null at
                            // the top level.
                            if (tvi.IsExpanded)
                            {
                                tvi.IsExpanded = false;

                                LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(tvi, true);
                                KeyboardSelectedItem = tvi;
                                e.Handled = true;
                            }
                            else
                            {
                                newNavigationItem = ItemsControl.ItemsControlFromItemContainer(tvi) as TreeViewItem;
                            }
                        }
                    }
                    else if (e.Key == System.Windows.Input.Key.Right)
                    {
                        TreeViewItem tvi = currentNavigationItem as TreeViewItem;
                        if (tvi != null)
                        {
                            // Right expands a collapsed node that has items and keeps it
                            // highlighted; on an expanded node it moves to the first child
                            // container.
                            if (!tvi.IsExpanded)
                            {
                                if (tvi.Items.Count != 0)
                                    tvi.IsExpanded = true;

                                LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(tvi, true);
                                KeyboardSelectedItem = tvi;
                                e.Handled = true;
                            }
                            else
                            {
                                if (tvi.Items.Count != 0)
                                    newNavigationItem = tvi.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem; // found it
                            }
                        }
                    }

                    // Any move highlights the new container, scrolls it into view and updates the
                    // toolbar for it, since SelectedItemChanged does not fire for a highlight.
                    if (newNavigationItem != null)
                    {
                        LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(newNavigationItem, true);

                        newNavigationItem.BringIntoView();
                        KeyboardSelectedItem = newNavigationItem;

                        TreeViewItemData selectedItem = newNavigationItem.DataContext as TreeViewItemData;
                        UpdateToolbarButtons(selectedItem);

                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commands on SelectedItem: Delete, Return to select a view or monitor, F2 to rename in
        /// SetupMode, and Ctrl+C and Ctrl+V; Delete and Return are left alone while the node's text
        /// is in edit mode.
        /// </summary>
        private void Tree_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TreeViewItemData node = SelectedItem;

            if (e.Key == System.Windows.Input.Key.Delete)
            {
                // If the user presses 'Delete' when editing a text do a normal text edit 'Delete' action
                if (node != null && ViewsPanelTreeView.GetTextInEditMode(node) == true)
                {
                    // Left unhandled so the text editor's own Delete still works.
                    e.Handled = false;
                    return;
                }

                // DeleteNode ignores a null node and any call outside setup.
                DeleteNode(node);

                e.Handled = true;
            }

            if (e.Key == System.Windows.Input.Key.Return)
            {
                //don't do anything if we are in text edit mode
                if (node != null && ViewsPanelTreeView.GetTextInEditMode(node) == false)
                {
                    // Return turns the keyboard highlight into a real selection, which switches
                    // the selected view.
                    if (node.Identifier is View || node.Identifier is Monitor)
                        node.IsSelected = true;
                }
                // Return is consumed in every case, including edit mode.
                e.Handled = true;
            }

            if (e.Key == System.Windows.Input.Key.F2)
            {
                if (_controllerManager.ApplicationController.ApplicationMode == Controllers.ApplicationController.ApplicationModeType.SetupMode)
                {
                    // Rename a node by pressing F2
                    TreeViewItemData selectedNode = SelectedItem;
                    if (selectedNode != null)
                    {
                        RenameNode(selectedNode);
                        e.Handled = true;
                    }
                }
            }

            if (e.Key == System.Windows.Input.Key.C)
            {

                // Control must be among the pressed modifiers; extra modifiers such as Shift still
                // match.
                if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
                {
                    CopyNode(SelectedItem);
                    e.Handled = true;
                }
            }
            if (e.Key == System.Windows.Input.Key.V)
            {
                if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
                {
                    PasteNode(SelectedItem);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The template's ScrollViewer exists only once the tree has loaded; the handler removes
        /// itself so the search runs once.
        /// </summary>
        private void Tree_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _viewsTreeView.Loaded -= Tree_Loaded;
            _builtInScrollViewer = FindScrollViewer(_viewsTreeView);
        }

        /// <summary>
        /// The toolbar's New Group targets SelectedItem.
        /// </summary>
        private void ViewsPanelControl_NewGroupEvent(object sender, EventArgs e)
        {
            CreateNewGroup(null);
        }

        /// <summary>
        /// Opens the layout menu at the mouse when a group is selected or nothing is; a selected
        /// node of another type cancels. The chosen layout item then runs MenuItem_NewViewEvent.
        /// </summary>
        private void ViewsPanelControl_NewViewEvent(object sender, EventArgs e)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData node = SelectedItem;

                if (node != null)
                {
                    if (!(node.Identifier is VideoOS.RemoteClient.Application.Data.Configuration.Group))
                        return; // only create a view when a group is selected
                }

                _viewButtonContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                _viewButtonContextMenu.IsOpen = true;
            }
        }

        private void ViewsPanelControl_RenameNodeEvent(object sender, EventArgs e)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData selectedNode = SelectedItem;
                if (selectedNode != null)
                {
                    RenameNode(selectedNode);
                }
            }
        }

        private void ViewsPanelControl_DeleteNodeEvent(object sender, EventArgs e)
        {
            TreeViewItemData selectedNode = SelectedItem;
            DeleteNode(selectedNode);
        }

        private void _viewsPanelControl_PasteNodeEvent(object sender, EventArgs e)
        {
            TreeViewItemData selectedNode = SelectedItem;
            PasteNode(selectedNode);
        }

        private void _viewsPanelControl_CopyNodeEvent(object sender, EventArgs e)
        {
            TreeViewItemData selectedNode = SelectedItem;
            CopyNode(selectedNode);
        }

        /// <summary>
        /// The form asks before a label edit starts; RenameNode applies the editability rules and
        /// strips the shortcut from a view's header.
        /// </summary>
        private void ViewsPanelControl_BeforeNodeLabelEditedEvent(object sender)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData selectedNode = SelectedItem;

                RenameNode(selectedNode);
            }
        }

        /// <summary>
        /// Commits or rejects a finished label edit: a cancelled, empty or unchanged name restores
        /// the header; a new unique name (a view's shortcut included) is stored and the view group
        /// reported modified; a duplicate shows an error and reopens the editor.
        /// </summary>
        private void ViewsPanelControl_NodeLabelEditedEvent(object sender, AfterTextEditingEventArgs args)
        {
            // Rename mode ends first, which re-enables keyboard handling.
            _isRenaming = false;
            TreeViewItemData editedNode = args.EditedNode;
            if (editedNode != null)
            {
                object editedObject = editedNode.Identifier;
                if (editedObject is VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase editedConfigurationItemBase = editedObject as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;
                    string newName = editedNode.Header as string;

                    if (!args.EditCanceled && !string.IsNullOrEmpty(newName) && editedConfigurationItemBase.DisplayName != newName)
                    {
                        string newDisplayName = newName;
                        string newUniqueDisplayName = newName;
                        // For views the uniqueness check uses the name combined with the shortcut,
                        // the same form the node header shows.
                        if (editedObject is View)
                        {
                            newUniqueDisplayName = Application.Common.Utilities.BuildDisplayNameWithShortcut(
                                newDisplayName,
                                (editedObject as View).Shortcut);
                        }

                        // IsUniqueName gets the edited object together with the candidate name.
                        if (ViewGroupManager.IsUniqueName(newUniqueDisplayName, editedObject))
                        {
                            // DisplayName keeps the bare name while the header gets the name with
                            // the shortcut.
                            editedConfigurationItemBase.DisplayName = newDisplayName;
                            editedNode.Header = newUniqueDisplayName;

                            // Reports the change for the containing view group, with this panel as
                            // CustomData.
                            VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(editedConfigurationItemBase);
                            var args2 = new VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs(viewGroup);
                            args2.CustomData = this;
                            _controllerManager.ApplicationController.ViewGroupModified(args2);
                        }
                        else
                        {
                            string text = "";
                            string caption = "";
                            if (editedObject is View)
                            {
                                text = string.Format(ViewsPanelControlResources.RenameViewNodeErrorMessageBoxText, newName);
                                caption = ViewsPanelControlResources.RenameViewNodeErrorMessageBoxCaption;
                            }
                            else if (editedObject is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                            {
                                text = string.Format(ViewsPanelControlResources.RenameGroupNodeErrorMessageBoxText, newName);
                                caption = ViewsPanelControlResources.RenameGroupNodeErrorMessageBoxCaption;
                            }

                            // On a clash the header goes back to the stored name before the error
                            // shows, then the editor reopens so another name can be typed.
                            editedNode.Header = Application.Common.Utilities.BuildDisplayNameWithShortcut(
                                editedConfigurationItemBase.DisplayName, 
                                editedConfigurationItemBase.Shortcut);

                            Utils.ShowMessageAsError(caption, text, null);

                            RenameNode(editedNode);
                        }
                    }
                    else
                    {
                        // Cancelled or unchanged edits restore the header with the shortcut,
                        // undoing RenameNode's stripping.
                        editedNode.Header = Application.Common.Utilities.BuildDisplayNameWithShortcut(
                            editedConfigurationItemBase.DisplayName, 
                            editedConfigurationItemBase.Shortcut);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the shortcut typed in the form to the selected view: the current value does
        /// nothing, a non-empty value held by another view is rejected and the box cleared, and an
        /// empty value removes the shortcut. The header is rebuilt and the view group reported
        /// modified.
        /// </summary>
        private void ViewsPanelControl_ShortcutChangedEvent(object sender, EventArgs e)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData editedNode = SelectedItem;

                if (editedNode != null)
                {
                    View editedConfigurationItemBase = editedNode.Identifier as View;

                    if( editedConfigurationItemBase == null)
                    {
                        return;
                    }

                    string newShortcut = ((ViewsPanelControlForm)_uiComponentForm).ShortcutText;

                    // Do nothing if the new shortcut is the current shortcut.
                    if( editedConfigurationItemBase.Shortcut.Equals( newShortcut ))
                    {
                        return;
                    }

                    if( newShortcut.Length > 0)
                    {
                        System.Collections.IList views = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews();
                        bool shortcutExists = false;
                        // Scans every view in every view group; a shortcut another view already
                        // holds shows the error and leaves this view's shortcut unchanged.
                        foreach( View view in views)
                        {
                            if( view.Shortcut.Equals( newShortcut ))
                            {
                                shortcutExists = true;
                            }
                        }

                        if( shortcutExists == true)
                        {
                            Utils.ShowMessageAsError(
                                ViewsPanelControlResources.ShortcutErrorMessageBoxTitle,
                                ViewsPanelControlResources.ShortcutErrorMessageBoxText, 
                                null);
                            ((ViewsPanelControlForm)_uiComponentForm).ShortcutText = "";
                            return;
                        }
                    }

                    editedConfigurationItemBase.Shortcut = newShortcut;
                    editedNode.Header = Application.Common.Utilities.BuildDisplayNameWithShortcut(
                        editedConfigurationItemBase.DisplayName,
                        editedConfigurationItemBase.Shortcut);

                    VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(editedConfigurationItemBase);
                    var vgea = new VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs(viewGroup);
                    vgea.CustomData = this;
                    _controllerManager.ApplicationController.ViewGroupModified(vgea);
                }
            }
        }

        /// <summary>
        /// A node can be edited when it is a Group or View inside a view group that is not
        /// read-only; nodes without a configuration item, view groups and other items are refused.
        /// A null node returns true here, so callers check for null first.
        /// </summary>
        private bool CanNodeTextBeEdited(TreeViewItemData selectedNode)
        {
            bool ok = true;

            if (selectedNode != null)
            {
                ConfigurationItemBase ci = selectedNode.Identifier as ConfigurationItemBase;
                if (ci == null)
                {
                    ok = false; // root node
                }
                else if (_controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ci).ReadOnly)
                {
                    ok = false; // ReadWrite permission evaluated on the single view group containing the view - not on its ancestors
                }
                else if (ci is ViewGroup)
                {
                    ok = false; // view groups cannot be changed
                }
                else if (!(ci is VideoOS.RemoteClient.Application.Data.Configuration.Group || ci is VideoOS.RemoteClient.Application.Data.Configuration.View))
                {
                    ok = false; // only Groups and Views can be changed...
                }
            }

            return (ok);
        }

        /// <summary>
        /// Finds the live container by identifier on each call; the highlight is an attached
        /// property on that container.
        /// </summary>
        private void ResetDragNodeColor()
        {
            if (_dragNode != null)
            {
                TreeViewItem tv = FindViewItemByIdentifier(_viewsTreeView, _dragNode.Identifier);
                if (tv != null)
                    tv.ClearValue(LoadAndGrowTreeView.IsDragTargetInTreeProperty);
            }
        }

        private void SetDragNodeColor()
        {
            if (_dragNode != null)
            {
                TreeViewItem tv = FindViewItemByIdentifier(_viewsTreeView, _dragNode.Identifier);
                LoadAndGrowTreeView.SetIsDragTargetInTree(tv, true);
            }
        }

        /// <summary>
        /// Gets the identifiers of the expanded nodes in the tree.
        /// </summary>
        public virtual HashSet<object> GetGroupViewsTreeNodeExpandStates()
        {
            // Collects the ids of expanded nodes, descending only into expanded branches; the set
            // can later be handed back to SetGroupViewsTreeNodeExpandStates.
            HashSet<object> nodeExpandStates = new HashSet<object>();

            if (_viewsTreeView != null)
            {
                SaveTreeState(_viewsTreeView.ItemsSource, ref nodeExpandStates);
            }

            return (nodeExpandStates);
        }
        /// <summary>
        /// Restores tree to previous state. Needs to be run after the tree has been created.
        /// </summary>
        /// <param name="nodeExpandStates">Previous state of tree.</param>
        public virtual void SetGroupViewsTreeNodeExpandStates(HashSet<object> nodeExpandStates)
        {
            // Collapses every top-level node first so only the saved branches open again, then
            // re-expands from the set and reselects the selected view's node.
            if (_viewsTreeView != null)
            {
                var itemsSource = _viewsTreeView.ItemsSource;
                if (itemsSource != null)
                {
                    foreach (TreeViewItemData node in itemsSource)
                    {
                        node.IsExpanded = false;
                    }

                    LoadTreeState(_viewsTreeView.ItemsSource, nodeExpandStates);

                    TreeViewItemData itemToSelect = GetTreeNodeWithView(_controllerManager.ApplicationController.SelectedView);
                    if (itemToSelect != null)
                        itemToSelect.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Finds the container above or below currentItem in visible order. Down: the first child
        /// if expanded, else the next sibling, else a later sibling of an ancestor, climbing
        /// recursively. Up: the previous sibling's deepest visible last descendant, else the
        /// parent. hasBeenAtTheBottom keeps the item where a downward climb began.
        /// </summary>
        private TreeViewItem FindNextFocusableItem(TreeViewItem currentItem, bool walkIntoSubtree, bool goingUp, TreeViewItem hasBeenAtTheBottom = null)
        {
            if (!goingUp)
            {
                //Going Down

                if (walkIntoSubtree)
                {
                    // Going down, Walk into the node.
                    if (currentItem != null && (currentItem.IsExpanded == true))
                    {
                        // ContainerFromIndex returns null for a child without a generated
                        // container; the search then falls through to siblings.
                        TreeViewItem newNavigationItem = currentItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                        if (newNavigationItem != null)
                            return newNavigationItem;
                    }
                }
            }

            // Loop until we found a new node or we are at the top of the tree view.
            if (currentItem != null)
            {
                ItemsControl parentControl = ItemsControl.ItemsControlFromItemContainer(currentItem);

                if (parentControl != null)
                {
                    int index = parentControl.ItemContainerGenerator.IndexFromContainer(currentItem);
                    int itemCount = parentControl.Items.Count;

                    // At the top level there is nothing to climb to: Up from the first item, or
                    // Down from the last, returns the item itself or the climb's start. Example:
                    // Down on the last view of the last group of the last view group climbs twice
                    // and returns that view.
                    if (parentControl is TreeView)
                    {
                        if (goingUp && index == 0)
                            return currentItem;
                        else if (!goingUp && index == itemCount - 1)
                        {
                            if (hasBeenAtTheBottom != null)
                                return hasBeenAtTheBottom;
                            else
                                return currentItem;
                        }
                    }

                    if (goingUp)
                    {
                        if (index > 0)
                        {

                            // Going up takes the previous sibling, then descends through its
                            // expanded last children to the deepest visible one.
                            index--;
                            TreeViewItem newNavigationItem = parentControl.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;

                            if (newNavigationItem != null)
                            {
                                // Once we are going up. We won't be stepping down again.
                                if (newNavigationItem.IsExpanded)
                                {
                                    // Keep stepping down until we are at the last last leaf node (which cannot be expanded)
                                    while (true)
                                    {
                                        if (newNavigationItem.IsExpanded)
                                        {
                                            // A last child without data or identifier ends the
                                            // descent at the current node.
                                            TreeViewItem lastLeaf = newNavigationItem.ItemContainerGenerator.ContainerFromIndex(newNavigationItem.Items.Count - 1) as TreeViewItem;
                                            if (lastLeaf != null && (lastLeaf.DataContext as TreeViewItemData) != null && (lastLeaf.DataContext as TreeViewItemData).Identifier != null)
                                                newNavigationItem = lastLeaf;
                                            else
                                                break;
                                        }
                                        else
                                            break;

                                        // No items in the node - we found our new selected item.
                                        if (newNavigationItem.HasItems == false)
                                            break;
                                    }
                                    return newNavigationItem;
                                }
                                else
                                {
                                    return newNavigationItem;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Going for the next sibling or parent sibling.
                        while (index < itemCount)
                        {
                            // Pre-increment starts at the next sibling; at index itemCount
                            // ContainerFromIndex yields null and the loop ends.
                            index++;
                            TreeViewItem newNavigationItem = parentControl.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;

                            if (newNavigationItem != null)
                                return newNavigationItem;
                        }
                    }

                    // Coming to an end here - try the parent
                    TreeViewItem tvi = parentControl as TreeViewItem;
                    if (tvi != null)
                    {
                        // Going up from a first child lands on its parent; going down climbs with
                        // walkIntoSubtree false, so the parent's children are not entered again.
                        if (goingUp)
                            return tvi;
                        else if (hasBeenAtTheBottom == null)
                            return FindNextFocusableItem(tvi, false, goingUp, currentItem);
                        else
                            return FindNextFocusableItem(tvi, false, goingUp, hasBeenAtTheBottom);
                    }
                    // Actually it wasn't the parent but the tree page we are currently at. Nothing to do.
                    else
                    {
                        return null;
                    }
                }
            }
            // Nothing found
            return null;
        }

        /// <summary>
        /// Searches the visual children recursively for a ScrollViewer; returns null when none is
        /// found or the object is null.
        /// </summary>
        private ScrollViewer FindScrollViewer(DependencyObject dependencyObject)
        {
            if (dependencyObject != null)
            {
                DependencyObject foundScrollViewer = null;

                int iChildCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
                for (int i = 0; i < iChildCount; i++)
                {
                    DependencyObject tester = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (tester as ScrollViewer != null)
                    {
                        foundScrollViewer = tester;
                        break;
                    }
                    else
                    {
                        foundScrollViewer = FindScrollViewer(tester);
                    }
                }

                if (foundScrollViewer as ScrollViewer != null)
                {
                    return (ScrollViewer)foundScrollViewer;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search of the visual tree for the TreeViewItem whose node's Identifier is
        /// the same object reference as id; only containers present in the visual tree can be
        /// found.
        /// </summary>
        private TreeViewItem FindViewItemByIdentifier(DependencyObject dependencyObject, object id)
        {
            if (dependencyObject != null)
            {
                DependencyObject foundTreeViewItem = null;

                int iChildCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
                for (int i = 0; i < iChildCount; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child as TreeViewItem != null)
                    {
                        TreeViewItemData data = (child as TreeViewItem).DataContext as TreeViewItemData;
                        if (data != null && data.Identifier == id)
                        {
                            foundTreeViewItem = child;
                            break;
                        }
                    }
                    foundTreeViewItem = FindViewItemByIdentifier(child, id);
                    if (foundTreeViewItem != null)
                        break;
                }

                if (foundTreeViewItem as TreeViewItem != null)
                {
                    return (TreeViewItem)foundTreeViewItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the form's six toolbar flags, passed by position, from the node type, its view
        /// group's read-only state, the group depth and the clipboard content, then fills the
        /// shortcut box. Null, non-configuration and read-only nodes clear all six flags.
        /// </summary>
        private void UpdateToolbarButtons(TreeViewItemData selectedNode)
        {
            if (selectedNode == null)
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, false, false, false, false);
                return;
            }

            Type clipBoardDataType = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetClipBoardDataType();

            VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase ci = selectedNode.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;

            int groupLevel;
            // groupLevel is the item's depth, compared with MaxLevels to decide whether subgroups
            // are allowed.
            VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup group = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ci, out groupLevel);

            if (ci == null)
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, false, false, false, false);
            }
            else if (group != null && group.ReadOnly)
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, false, false, false, false);
            }
            else if (ci is ViewGroup)
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, true, false, false, clipBoardDataType == typeof(Group));
            }
            else if (ci is VideoOS.RemoteClient.Application.Data.Configuration.Group)
            {
                // Below MaxLevels the last flag is on whenever the clipboard holds anything; at
                // the limit the third and last flags are off.
                if (groupLevel < ViewGroupManager.MaxLevels)
                {
                    ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(true, true, true, true, true, clipBoardDataType != null);
                }
                else
                {
                    ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(true, true, false, true, true, false);
                }
            }
            else if ((ci is VideoOS.RemoteClient.Application.Data.Configuration.View)
                && (ci as VideoOS.RemoteClient.Application.Data.Configuration.View).ViewType == View.ViewTypes.Normal)
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(true, true, false, false, true, false);
            }
            else
            {
                ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, false, false, false, false);
            }

            // The shortcut box is editable only for views whose type is not SmartWall; for any
            // other node it is emptied and disabled.
            if ((ci is VideoOS.RemoteClient.Application.Data.Configuration.View)
                && ((ci as VideoOS.RemoteClient.Application.Data.Configuration.View).ViewType != View.ViewTypes.SmartWall))
            {
                ((ViewsPanelControlForm)_uiComponentForm).ShortcutText = ci.Shortcut;
                ((ViewsPanelControlForm)_uiComponentForm).ShortcutTextBoxEnabled = true;
            }
            else
            {
                ((ViewsPanelControlForm)_uiComponentForm).ShortcutText = "";
                ((ViewsPanelControlForm)_uiComponentForm).ShortcutTextBoxEnabled = false;
            }
        }

        /// <summary>
        /// Adds a uniquely named subgroup to the given node, or to SelectedItem, when that node is
        /// a view group or group; other nodes leave the configuration unchanged. After reporting
        /// the change it puts the new node's text into edit mode if the rebuild selected it.
        /// </summary>
        private void CreateNewGroup(TreeViewItemData item)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData selectedNode;
                if (item != null)
                {
                    selectedNode = item;
                }
                else
                {
                    selectedNode = SelectedItem;
                }

                if (selectedNode != null)
                {
                    object selectedObject = selectedNode.Identifier;
                    ConfigurationItemList identifierList = null;
                    if (selectedObject is VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup)
                        identifierList = (selectedObject as VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup).Groups;
                    if (selectedObject is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                        identifierList = (selectedObject as VideoOS.RemoteClient.Application.Data.Configuration.Group).Groups;

                    string groupName = ViewsPanelControlResources.DefaultGroupName;

                    // Unique among the parent's subgroups, so a second new group beside the first
                    // gets a different default name.
                    groupName = ViewGroupManager.CreateUniqueName(groupName, identifierList, typeof(VideoOS.RemoteClient.Application.Data.Configuration.Group));

                    VideoOS.RemoteClient.Application.Data.Configuration.Group group =
                        new VideoOS.RemoteClient.Application.Data.Configuration.Group(groupName);

                    if (selectedObject is VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup)
                        (selectedObject as VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup).Groups.Add(group);
                    else if (selectedObject is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                        (selectedObject as VideoOS.RemoteClient.Application.Data.Configuration.Group).Groups.Add(group);
                    else
                        return; // You can only create subgroups to exising groups

                    VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(group);

                    // The parent is expanded and selected so the rebuilt branch shows the new
                    // child.
                    selectedNode.IsExpanded = true;
                    selectedNode.IsSelected = true;

                    // The new group has no node yet; when UpdateTree runs for this change, it
                    // selects the group's node from this field.
                    _groupBeingCreated = group; // the new node does not exist in the new view!

                    var args = new VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs(viewGroup);
                    args.CustomData = this;
                    _controllerManager.ApplicationController.ViewGroupModified(args);

                    // Select node
                    selectedNode = _viewsTreeView.SelectedItem as TreeViewItemData;
                    // Edit mode starts only when the selection really is the new group's node.
                    if (selectedNode != null && selectedNode.Identifier == group)
                    {
                        selectedNode.IsSelected = true;
                        ViewsPanelTreeView.SetTextInEditMode(selectedNode, true);
                    }
                }
            }
        }

        /// <summary>
        /// A view's header shows its name with the shortcut; before editing, the header is set to
        /// the bare DisplayName so the shortcut is not edited along with the name, and
        /// NodeLabelEditedEvent restores it.
        /// </summary>
        private void RenameNode(TreeViewItemData nodeToRename)
        {
            if (nodeToRename != null && CanNodeTextBeEdited(nodeToRename))
            {
                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase ci = nodeToRename.Identifier as ConfigurationItemBase;
                if (ci is View)
                    nodeToRename.Header = ci.DisplayName;  // No shortcut shall be viewed when renaming.

                _isRenaming = true;
                ViewsPanelTreeView.SetTextInEditMode(nodeToRename, true);
            }
        }

        /// <summary>
        /// Removes a group or view from its parent after a yes/no confirmation, only in SetupMode
        /// with editing allowed and outside read-only view groups; it then clears SelectedView if
        /// that view no longer belongs to any view group, reports the change, and moves to the
        /// parent node.
        /// </summary>
        private void DeleteNode(TreeViewItemData deleteNode)
        {
            if (!_allowConfigurationChanges || _controllerManager.ApplicationController.ApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                return;

            if (_viewsTreeView != null && deleteNode != null)
            {
                object o = deleteNode.Identifier;

                if (!(o is VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase))
                    return;

                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase ci = o as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase;

                VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ci);
                if (viewGroup == null || viewGroup.ReadOnly)
                    return; // No new nodes can be deleted inside a static view group.

                // Both parents are read before removal because they are still needed afterwards.
                TreeViewItemData parentNode = deleteNode.Parent;
                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase parent = ci.Parent;

                string name = deleteNode.Header as string;
                // A view group as parent means a top-level group, so the group confirmation text
                // is used.
                if (parent is ViewGroup) // The node is a root node
                {
                    string mbtext = string.Format(ViewsPanelControlResources.DeleteGroupConfirmationMessageBoxText, name);
                    System.Windows.Forms.DialogResult result = Utils.ShowMessageYesNoButtons(ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, mbtext, null);

                    if (result != System.Windows.Forms.DialogResult.Yes)
                        return;

                    (parent as ViewGroup).Groups.Remove(o);
                }
                else if (parent is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                {
                    if (o is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                    {
                        string mbtext = string.Format(ViewsPanelControlResources.DeleteGroupConfirmationMessageBoxText, name);
                        System.Windows.Forms.DialogResult result = Utils.ShowMessageYesNoButtons(ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, mbtext, null);

                        if (result != System.Windows.Forms.DialogResult.Yes)
                            return;

                        (parent as VideoOS.RemoteClient.Application.Data.Configuration.Group).Groups.Remove(o);
                    }
                    else if (o is VideoOS.RemoteClient.Application.Data.Configuration.View)
                    {
                        string mbtext = string.Format(ViewsPanelControlResources.DeleteViewConfirmationMessageBoxText, name);
                        System.Windows.Forms.DialogResult result = Utils.ShowMessageYesNoButtons(ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, mbtext, null);

                        if (result != System.Windows.Forms.DialogResult.Yes)
                            return;

                        (parent as VideoOS.RemoteClient.Application.Data.Configuration.Group).Views.Remove(o);
                    }
                }
                else
                    return; // Only groups and views are allowed. This should never happen.

                // Deleting a group can take the selected view with it; GetViewGroupContaining then
                // returns null and the selection is cleared.
                if (_controllerManager.ApplicationController.SelectedView != null)
                {
                    if(_controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_controllerManager.ApplicationController.SelectedView) == null)
                        _controllerManager.ApplicationController.SelectedView = null;
                }
                // The change is reported for the view group holding the parent, which is still in
                // the configuration.
                viewGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(parent);
                var args = new VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs(viewGroup);
                _controllerManager.ApplicationController.ViewGroupModified(args);

                // SelectAndShowItem finds the parent's container and either selects it or moves
                // the keyboard highlight to it.
                if (parentNode != null)
                    SelectAndShowItem(parentNode.Identifier);

                _viewsTreeView.Focus();
            }
        }

        /// <summary>
        /// Copies a group or a Normal view to the view group manager's clipboard when
        /// IsCopyFromAllowed agrees.
        /// </summary>
        private void CopyNode(TreeViewItemData nodeToCopy)
        {
            if (!IsCopyFromAllowed(nodeToCopy))
                return;

            ConfigurationItemBase ci = nodeToCopy.Identifier as ConfigurationItemBase;
            if (ci == null) return;

            _controllerManager.ApplicationController.Configuration.ViewGroupManager.CopyConfigItemToClipboard(ci);
        }

        /// <summary>
        /// Pastes the clipboard onto the node's configuration item when IsPasteToAllowed agrees;
        /// the manager decides where the pasted item goes.
        /// </summary>
        private void PasteNode(TreeViewItemData pasteToNode)
        {
            if (!IsPasteToAllowed(pasteToNode))
                return;

            ConfigurationItemBase ci = pasteToNode.Identifier as ConfigurationItemBase;
            if (ci == null) return;

            _controllerManager.ApplicationController.Configuration.ViewGroupManager.PasteToConfigItemFromClipboard(ci);
        }

        /// <summary>
        /// Copy sources are groups and Normal views, only when editing is allowed and in SetupMode.
        /// </summary>
        private bool IsCopyFromAllowed(TreeViewItemData node)
        {
            if (!_allowConfigurationChanges) return false;

            if (_controllerManager.ApplicationController.ApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                return false;

            if (_viewsTreeView == null)
                return false;

            if (node == null)
                return false;

            VideoOS.RemoteClient.Application.Data.Configuration.View view = node.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.View;
            VideoOS.RemoteClient.Application.Data.Configuration.Group group = node.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.Group;

            return group != null || (view != null && view.ViewType == View.ViewTypes.Normal);
        }

        /// <summary>
        /// Paste targets are groups, Normal views and Normal view groups; the nested ifs refuse a
        /// node only when none of the three applies.
        /// </summary>
        private bool IsPasteToAllowed(TreeViewItemData node)
        {
            if (!_allowConfigurationChanges) return false;

            if (_controllerManager.ApplicationController.ApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                return false;

            if (_viewsTreeView == null)
                return false;

            if (node == null)
                return false;

            VideoOS.RemoteClient.Application.Data.Configuration.View view = node.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.View;
            VideoOS.RemoteClient.Application.Data.Configuration.Group group = node.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.Group;
            VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup viewGroup = node.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup;

            if (group == null)
                if( view == null || view.ViewType != View.ViewTypes.Normal )
                    if (viewGroup == null || viewGroup.ViewGroupType != ViewGroup.ViewGroupTypes.Normal)
                    {
                        return false;
                    }

            return true;
        }

        /// <summary>
        /// Hit-test callback: the first visual whose DataContext is a tree node wins and stops the
        /// test; visuals without one let the test continue.
        /// </summary>
        private System.Windows.Media.HitTestResultBehavior DragHitTestResult(System.Windows.Media.HitTestResult result)
        {
            if (result.VisualHit is FrameworkElement)
            {
                FrameworkElement fe = result.VisualHit as FrameworkElement;
                if (fe.DataContext is TreeViewItemData)
                {
                    _hitResult = fe.DataContext as TreeViewItemData;
                    return System.Windows.Media.HitTestResultBehavior.Stop;
                }
            }

            return System.Windows.Media.HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Shows the node with the given identifier: with no current selection it selects the node,
        /// which fires SelectedItemChanged; otherwise it moves only the keyboard highlight and
        /// updates the toolbar itself.
        /// </summary>
        private void SelectAndShowItem(object id)
        {
            if (id != null)
            {
                TreeViewItem tvi = FindViewItemByIdentifier(_viewsTreeView, id);
                if (tvi != null)
                {
                    TreeViewItemData node = tvi.DataContext as TreeViewItemData;
                    tvi.BringIntoView();

                    // Setting IsSelected while another node is selected would replace that
                    // selection and switch the selected view, so in that case only the highlight
                    // moves.
                    if (_viewsTreeView.SelectedItem == null) // If still null, we have to set IsSelected as well as ....
                    {
                        if (node != null)
                        {
                            node.IsSelected = true;
                        }
                    }
                    else
                    {
                        KeyboardSelectedItem = tvi;
                        UpdateToolbarButtons(node); // ... manually update the toolbar as SelectedItemChanged was not fired for this operation.
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the items source. With changedViewGroup null the list is built from all visible
        /// view groups plus the smart wall node; otherwise the current list is edited in place,
        /// replacing or removing just that group's node. With preserveTreeState, expansion, an open
        /// context menu and the selection carry over.
        /// </summary>
        private void UpdateTree(bool preserveTreeState, VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup changedViewGroup)
        {
            if (_viewsTreeView != null)
            {
                List<TreeViewItemData> result = new List<TreeViewItemData>();
                HashSet<object> oldNodeExpandStates = new HashSet<object>();

                TreeViewItemData selectedContextMenuItem = null;
                ContextMenu selectedContextMenu = null;

                if (preserveTreeState)
                {
                    if (_itemWithContextMenu != null)
                    {
                        selectedContextMenuItem = _itemWithContextMenu.DataContext as TreeViewItemData;
                        if (_itemWithContextMenu.ContextMenu != null && _itemWithContextMenu.ContextMenu.IsOpen)
                        {
                            selectedContextMenu = _itemWithContextMenu.ContextMenu;
                        }
                    }

                    // Expansion is saved by identifier because the rebuild creates new node
                    // objects.
                    SaveTreeState(_viewsTreeView.ItemsSource, ref oldNodeExpandStates);

                    // Clear edit mode
                    TreeViewItemData selectedNode = _viewsTreeView.SelectedItem as TreeViewItemData;
                    // Edit mode is switched off, since the node being edited is about to be
                    // replaced.
                    if (selectedNode != null)
                    {
                        if (ViewsPanelTreeView.GetTextInEditMode(selectedNode))
                            ViewsPanelTreeView.SetTextInEditMode(selectedNode, false);
                    }
                }


                // Clearing the source for a full rebuild leaves result as the fresh empty list; a
                // partial rebuild reuses the current list object.
                if (changedViewGroup == null)
                    _viewsTreeView.ItemsSource = null;
                if (_viewsTreeView.ItemsSource != null)
                    result = _viewsTreeView.ItemsSource as List<TreeViewItemData>;

                if (_controllerManager.ApplicationController.Configuration != null)
                {
                    ConfigurationItemList visibleviewGroupList = new ConfigurationItemList(null);
                    if (changedViewGroup != null)
                    {
                        // A changed group still in the configuration is rebuilt, except the smart
                        // wall group, which has its own step below; a group that is gone only has
                        // its node removed.
                        bool viewGroupExists = _controllerManager.ApplicationController.Configuration.ViewGroupManager.HasViewGroup(changedViewGroup.Id);
                        if (changedViewGroup != _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup && viewGroupExists)
                        {
                            visibleviewGroupList.Add(changedViewGroup);
                        }
                        else if (viewGroupExists == false)
                        {
                            RemoveChangedViewGroup(changedViewGroup, result);
                        }
                    }
                    else
                        visibleviewGroupList = _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups;

                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup vg in visibleviewGroupList)
                    {
                        if (vg.Visible)
                        {
                            // Any old node for the group is removed before its new node is added,
                            // so a group never appears twice.
                            RemoveChangedViewGroup(vg, result);
                            TreeViewItemData node = new TreeViewItemData(vg, ViewsTreeSortComparer.ViewGroupName(vg.DisplayName), true, null);

                            // Only editable view groups get the setup menu, and the icon shows
                            // whether the group is read-only.
                            if (_allowConfigurationChanges && vg.ReadOnly == false)
                                node.ContextMenu = _viewGroupModificationContextMenu;
                            if (vg.ReadOnly)
                                TreeViewProperties.SetNodeImage(node, _viewGroupReadOnlyImage);
                            else
                                TreeViewProperties.SetNodeImage(node, _viewGroupImage);
                            result.Add(node);
                        }
                    }

                    // Add smart wall element if there is any
                    if (changedViewGroup == _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup || changedViewGroup == null)
                    {
                        // Runs for full rebuilds and smart wall changes: the old smart wall node
                        // is removed, and a new one is added only while at least one video wall
                        // exists.
                        if (changedViewGroup != null)
                        {
                            RemoveChangedViewGroup(changedViewGroup, result);
                        }
                        if (_controllerManager.ApplicationController.VideoWallManager != null && _controllerManager.ApplicationController.VideoWallManager.HasVideoWall)
                        {
                            List<VideoWall> videoWalls = _controllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                            if (videoWalls != null && videoWalls.Count > 0)
                            {
                                // The node's identifier is the smart wall view group, which the
                                // expansion callback recognizes and answers with video walls.
                                TreeViewItemData node = new TreeViewItemData(
                                    _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup,
                                    ViewsTreeSortComparer.ViewGroupName(ViewsTreeSortComparer._smartWallName),
                                    true,
                                    null);
                                TreeViewProperties.SetNodeImage(node, _viewGroupReadOnlyImage);
                                result.Add(node);
                            }
                        }
                    }
                }

                // The top-level order comes from the comparer, whatever order the groups were
                // added in.
                result.Sort(_nodeComparer);

                ((ViewsPanelControlForm)_uiComponentForm).AllowToolButtonsStatusUpdate = false;
                // The list is first detached and then set again because a partial rebuild reuses
                // the same list object, and assigning the same reference would not refresh the
                // tree; toolbar status updates are blocked while the source is null.
                _viewsTreeView.ItemsSource = null;
                ((ViewsPanelControlForm)_uiComponentForm).AllowToolButtonsStatusUpdate = true;
                _viewsTreeView.ItemsSource = result;

                if (preserveTreeState)
                {
                    // Expansion is applied again after binding; LoadTreeState forces layout passes
                    // so the children exist before it recurses.
                    LoadTreeState(_viewsTreeView.ItemsSource, oldNodeExpandStates);

                    // A group just created takes precedence over the selected view for the new
                    // selection.
                    if (_groupBeingCreated != null)
                    {
                        TreeViewItemData itemToSelect = GetTreeNodeWithGroup(_groupBeingCreated);
                        if (itemToSelect != null)
                        {
                            itemToSelect.IsSelected = true;
                        }

                    }
                    else
                    {
                        TreeViewItemData itemToSelect = GetTreeNodeWithView(_controllerManager.ApplicationController.SelectedView);
                        if (itemToSelect != null)
                            itemToSelect.IsSelected = true;
                    }

                    // If a menu was open during the rebuild, its DataContext and
                    // _itemWithContextMenu move to the new container that holds the same
                    // identifier, so later clicks act on a live node.
                    if (selectedContextMenuItem != null && selectedContextMenu != null)
                    {
                        object o = selectedContextMenuItem.Identifier;

                        TreeViewItem tvi = FindViewItemByIdentifier(_viewsTreeView, o);
                        if (tvi != null)
                        {
                            _itemWithContextMenu = tvi;
                            selectedContextMenu.DataContext = _itemWithContextMenu.DataContext;
                        }
                    }
                }

                // Reset on every run, so a group creation affects only the next rebuild.
                _groupBeingCreated = null;
            }

            // SelectedItemChanged does not fire for the swap, so the toolbar is refreshed from
            // whatever is selected now.
            UpdateToolbarButtons(_viewsTreeView.SelectedItem as TreeViewItemData); // Manually updating toolbar as SelectedItemChanged is not fired.
        }

        /// <summary>
        /// Removes the first node whose view group has the same Id; comparing Ids lets a different
        /// instance with the same Id match.
        /// </summary>
        internal static void RemoveChangedViewGroup(Data.Configuration.ViewGroup changedViewGroup, List<TreeViewItemData> items)
        {
            // find and remove viewGroup from old list
            TreeViewItemData itemToRemove = null;
            foreach (TreeViewItemData item in items)
            {
                VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup vg = item.Identifier as VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup;
                if (vg != null && vg.Id == changedViewGroup.Id)
                {
                    itemToRemove = item;
                    break;
                }
            }
            if (itemToRemove != null)
                items.Remove(itemToRemove);
        }

        /// <summary>
        /// Builds a node's children on expansion, sorted by _nodeComparer: the smart wall root
        /// yields video walls, a view group its groups, a group its subgroups and then its views,
        /// and a video wall those monitors that carry a configuration view. Menus and icons follow
        /// the mode and the owning view group's read-only state.
        /// </summary>
        private List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> result = new List<TreeViewItemData>();
            if (args != null && args.Data != null)
            {
                object o = args.Data.Identifier;
                TreeViewItemData data = args.Data;

                // Checked before the ViewGroup branch, so the smart wall root lists video walls
                // rather than groups.
                if (o == _controllerManager.ApplicationController.VideoWallManager.SmartWallViewGroup)
                {
                    List<VideoWall> videoWalls = _controllerManager.ApplicationController.VideoWallManager.GetVideoWalls();
                    foreach (VideoWall videoWall in videoWalls)
                    {
                        TreeViewItemData treeViewItemData = new TreeViewItemData(videoWall, videoWall.Name, true, data);
                        TreeViewProperties.SetNodeImage(treeViewItemData, _smartWallImage);
                        result.Add(treeViewItemData);
                    }
                }
                else if (o is ViewGroup)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup vg = (ViewGroup)o;
                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.Group group in vg.Groups)
                    {
                        TreeViewItemData node = new TreeViewItemData(group, group.DisplayName, true, data);
                        if (_allowConfigurationChanges && vg.ReadOnly == false)
                            node.ContextMenu = _groupModificationContextMenu;
                        if (vg.ReadOnly)
                            TreeViewProperties.SetNodeImage(node, _groupReadOnlyImage);
                        else
                            TreeViewProperties.SetNodeImage(node, _groupImage);
                        result.Add(node);
                    }
                }
                else if (o is VideoOS.RemoteClient.Application.Data.Configuration.Group)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.Group group = (VideoOS.RemoteClient.Application.Data.Configuration.Group)o;
                    // True here means the owning view group is read-only, found through the node's
                    // ancestors; that selects lock icons and withholds the setup menu.
                    bool isReadwriteAccess = FindReadOnlyStateOfViewGroup(data);
                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.Group g in group.Groups)
                    {
                        TreeViewItemData node = new TreeViewItemData(g, g.DisplayName, true, data);

                        if (_allowConfigurationChanges && isReadwriteAccess == false)
                            node.ContextMenu = _groupModificationContextMenu;
                        if (isReadwriteAccess)
                            TreeViewProperties.SetNodeImage(node, _groupReadOnlyImage);
                        else
                            TreeViewProperties.SetNodeImage(node, _groupImage);
                        result.Add(node);
                    }

                    foreach (View view in group.Views)
                    {
                        string displayName = Application.Common.Utilities.BuildDisplayNameWithShortcut(view.DisplayName, view.Shortcut);
                        TreeViewItemData node = new TreeViewItemData(view, displayName, false, data);

                        // Views get the setup menu when editable, the live menu outside setup, and
                        // no menu in setup when read-only.
                        if (_allowConfigurationChanges && isReadwriteAccess == false)
                            node.ContextMenu = _viewModificationContextMenu;
                        else if (!_allowConfigurationChanges)
                            node.ContextMenu = _viewNormalContextMenu;
                        if (isReadwriteAccess)
                        {
                            // A read-only view shows its layout icon with a lock overlay.
                            System.Windows.Media.ImageSource imageWithLock = BitmapConverter.ConvertImageToImageSource(ImageUtils.AddImageOverlay(view.ViewLayout.Icon, ViewsPanelControlForm.TreeImageLockOverlay));
                            TreeViewProperties.SetNodeImage(node, imageWithLock);
                        }
                        else
                        {
                            System.Windows.Media.ImageSource imageNoLock = BitmapConverter.ConvertImageToImageSource(view.ViewLayout.Icon);
                            TreeViewProperties.SetNodeImage(node, imageNoLock);
                        }

                        // Add view properties to node comparer
                        DefaultComparableTreeViewItemTag nodeComparerTag = new DefaultComparableTreeViewItemTag(view.DisplayName, view.Shortcut);
                        // The compare tag gives the comparer the view's name and shortcut.
                        TreeNodeSortComparer.SetCompareTag(node, nodeComparerTag);

                        result.Add(node);
                    }
                }
                else if (o is VideoWall)
                {
                    VideoWall videoWall = (VideoWall)o;
                    List<Monitor> monitors = _controllerManager.ApplicationController.VideoWallManager.GetMonitors(videoWall.Id);
                    if (monitors != null)
                    {
                        foreach (Monitor monitor in monitors)
                        {
                            var monitorView = monitor.View as VideoOS.RemoteClient.Application.Data.Configuration.View;

                            // Monitors whose view is not a configuration view are left out.
                            if (monitorView != null)
                            {
                                TreeViewItemData node = new TreeViewItemData(monitor, monitor.Name, false, data);
                                // Monitors get the live menu only outside setup.
                                if (!_allowConfigurationChanges)
                                    node.ContextMenu = _viewNormalContextMenu;
                                TreeViewProperties.SetNodeImage(node, _smartWallMonitorImage);

                                DefaultComparableTreeViewItemTag nodeComparerTag = new DefaultComparableTreeViewItemTag(monitor.Name, monitorView.Shortcut);
                                TreeNodeSortComparer.SetCompareTag(node, nodeComparerTag);

                                result.Add(node);
                            }
                        }
                    }
                }
            }
            result.Sort(_nodeComparer);

            return result;
        }

        /// <summary>
        /// Returns the ReadOnly flag of the node itself when it is a view group, otherwise that of
        /// the nearest view group among its ancestors; a null node, or one with no view group above
        /// it, counts as read-only.
        /// </summary>
        internal static bool FindReadOnlyStateOfViewGroup(TreeViewItemData group)
        {
            if (group != null)
            {
                if (group.Identifier is ViewGroup)
                {
                    ViewGroup viewgroup = (ViewGroup)group.Identifier;
                    return viewgroup.ReadOnly;
                }
                else
                {
                    for (TreeViewItemData item = group.Parent; item != null; item = item.Parent)
                        if (item.Identifier is ViewGroup)
                        {
                            ViewGroup viewgroup = (ViewGroup)item.Identifier;
                            return viewgroup.ReadOnly;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the node of a view and expands the path to it. The chain from the view up to the
        /// root is collected, then walked from the top: each level finds its match in the current
        /// child list, expands it with a layout pass so children are generated, and continues in
        /// its SubItems. Returns null when a level is missing.
        /// </summary>
        private TreeViewItemData GetTreeNodeWithView(VideoOS.RemoteClient.Application.Data.Configuration.View view)
        {
            if (_viewsTreeView != null && view != null)
            {
                List<object> hierarchy = new List<object>();
                // Example: view V in group G in view group VG gives [V, G, VG]; the walk finds VG
                // at the top level and expands it, finds G among its children and expands it, then
                // returns V's node without expanding it.
                if (view.ViewType == View.ViewTypes.Normal)
                {
                    VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase tempParent = view.Parent;
                    hierarchy.Add(view);
                    while (tempParent != null)
                    {
                        hierarchy.Add(tempParent);
                        tempParent = tempParent.Parent;
                    }
                }
                else if (view.ViewType == View.ViewTypes.SmartWall)
                {
                    // Smart wall views are reached through their monitor: the chain is monitor,
                    // video wall, and the parent of the wall's group, and the walk ends when the
                    // monitor node is found.
                    VideoOS.RemoteClient.Data.VideoWall.Monitor mon = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitor(view.Id);

                    if (mon != null)
                    {
                        hierarchy.Add(mon);
                        VideoOS.RemoteClient.Data.VideoWall.VideoWall videoWall = mon.Parent;
                        if (videoWall != null)
                        {
                            hierarchy.Add(videoWall);
                            VideoOS.RemoteClient.Application.Data.Configuration.Group group = videoWall.ViewGroup as VideoOS.RemoteClient.Application.Data.Configuration.Group;
                            if (group != null)
                            {
                                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase tempParent = group.Parent;
                                if (tempParent != null)
                                {
                                    hierarchy.Add(tempParent);
                                }
                            }
                        }
                    }
                }

                List<TreeViewItemData> items = _viewsTreeView.ItemsSource as List<TreeViewItemData>;
                if (items != null)
                {
                    for (int i = hierarchy.Count - 1; i >= 0; i--)
                    {
                        object configItem = hierarchy[i];
                        TreeViewItemData itemToExpand = null;
                        foreach (TreeViewItemData item in items)
                        {
                            // Configuration items match by reference; video walls and monitors
                            // match by Id, so a node holding another instance with the same Id
                            // still matches.
                            if (item.Identifier == configItem
                                || (configItem is VideoWall && item.Identifier is VideoWall
                                    && ((item.Identifier as VideoWall).Id == (configItem as VideoWall).Id))
                                    || (configItem is Monitor && item.Identifier is Monitor
                                    && ((item.Identifier as Monitor).Id == (configItem as Monitor).Id)))
                            {
                                // If we find a view and it's already in the tree avoid expading the node
                                // A matching monitor node is returned without being expanded
                                if ((item.Identifier != view) && !(configItem is Monitor && item.Identifier is Monitor && ((item.Identifier as Monitor).Id == (configItem as Monitor).Id)))
                                {
                                    item.IsExpanded = true;
                                    _viewsTreeView.UpdateLayout(); // make sure the event is fired and children is loaded, before looking any futher
                                }
                                if (configItem is Monitor && item.Identifier is Monitor && ((item.Identifier as Monitor).Id == (configItem as Monitor).Id))
                                {
                                    return item;
                                }
                                itemToExpand = item;
                                break;
                            }
                        }

                        // A missing level means the path is not in the tree, and the search ends
                        // with null.
                        if (itemToExpand == null)
                        {
                            break;
                        }

                        if (itemToExpand.Identifier == view)
                        {
                            return itemToExpand;
                        }

                        items = itemToExpand.SubItems;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same walk as GetTreeNodeWithView, done for a group: matching is by reference, and the
        /// group's own node is returned without being expanded.
        /// </summary>
        private TreeViewItemData GetTreeNodeWithGroup(Group group)
        {
            if (_viewsTreeView != null && group != null)
            {
                List<object> hierarchy = new List<object>();
                VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase tempParent = group.Parent;
                hierarchy.Add(group);
                while (tempParent != null)
                {
                    hierarchy.Add(tempParent);
                    tempParent = tempParent.Parent;
                }

                List<TreeViewItemData> items = _viewsTreeView.ItemsSource as List<TreeViewItemData>;
                if (items != null)
                {
                    for (int i = hierarchy.Count - 1; i >= 0; i--)
                    {
                        object configItem = hierarchy[i];
                        TreeViewItemData itemToExpand = null;
                        foreach (TreeViewItemData item in items)
                        {
                            if (item.Identifier == configItem)
                            {
                                // If we find a group and it's already in the tree avoid expading the node
                                if (item.Identifier != group)
                                {
                                    item.IsExpanded = true;
                                    _viewsTreeView.UpdateLayout(); // make sure the event is fired and children is loaded, before looking any futher
                                }
                                itemToExpand = item;
                                break;
                            }
                        }

                        if (itemToExpand == null)
                            break;

                        if (itemToExpand.Identifier == group)
                            return itemToExpand;

                        items = itemToExpand.SubItems;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when a node for the group exists at the top level or inside expanded branches;
        /// collapsed branches are not searched.
        /// </summary>
        private bool IsViewGroupVisible(VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup group, System.Collections.IEnumerable collection)
        {
            bool result = false;
            if (group != null && collection != null)
            {
                foreach (TreeViewItemData node in collection)
                {
                    if (node != null)
                    {
                        if (node.Identifier == group)
                        {
                            result = true;
                            break;
                        }
                        else
                        {
                            if (node.IsExpanded)
                            {
                                result = IsViewGroupVisible(group, node.SubItems);
                                if (result)
                                    break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the ids of expanded nodes to result and recurses only into their children, so a
        /// node under a collapsed parent is not recorded. Ids are configuration item Ids, video
        /// wall Ids or server group GroupIds.
        /// </summary>
        internal void SaveTreeState(System.Collections.IEnumerable items, ref HashSet<object> result)
        {
            if (items != null)
            {
                foreach (TreeViewItemData node in items)
                {
                    if (node.IsExpanded)
                    {
                        object o = node.Identifier;
                        if (o is VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase)
                        {
                            result.Add((o as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase).Id);
                        }
                        else if (o is VideoWall)
                        {
                            result.Add((o as VideoWall).Id);
                        }
                        else if (o is VideoOS.Shared.ServerAPI.Group)
                        {
                            result.Add((o as VideoOS.Shared.ServerAPI.Group).GroupId);
                        }

                        SaveTreeState(node.SubItems, ref result);
                    }
                }
            }
        }

        internal void LoadTreeState(System.Collections.IEnumerable items, HashSet<object> state)
        {
            // An empty or null state does nothing.
            if (items != null && state != null && state.Count > 0)
            {
                foreach (TreeViewItemData node in items)
                {
                    object o = node.Identifier;
                    Guid identifier = Guid.Empty;

                    if (o is VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase)
                    {
                        identifier = (o as VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemBase).Id;
                    }
                    else if (o is VideoWall)
                    {
                        identifier = (o as VideoWall).Id;
                    }
                    else if (o is VideoOS.Shared.ServerAPI.Group)
                    {
                        identifier = (o as VideoOS.Shared.ServerAPI.Group).GroupId;
                    }

                    // Identifiers of other types stay Guid.Empty and are never expanded.
                    if (identifier != Guid.Empty && state.Contains(identifier))
                    {
                        node.IsExpanded = true;
                        _viewsTreeView.UpdateLayout(); // make sure the ItemHasBeenExpandedSync event is fired

                        // The recursion reads SubItems after the layout pass has filled them.
                        LoadTreeState(node.SubItems, state);
                    }
                }
            }
        }

        /// <summary>
        /// Visible when any layout with this CustomId has a valid plugin license, otherwise
        /// Collapsed; the result is assigned directly to a menu item's visibility.
        /// </summary>
        private System.Windows.Visibility IsViewLayoutLicenseOk(Guid viewLayoutCustomId)
        {
            for (int i = 0; i < _controllerManager.ApplicationController.ViewLayouts.Count; i++)
            {
                var vlb = _controllerManager.ApplicationController.ViewLayouts[i];
                VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayoutBase = (VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase)vlb;
                if (viewLayoutBase.CustomId == viewLayoutCustomId)
                {
                    if (viewLayoutBase.PluginLicenseOk)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
            }
            return System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Orders layouts by Size with the smaller first, then by display name using the logical
        /// string compare, so layouts of equal size sort by name.
        /// </summary>
        private class ViewLayoutComparer : Comparer<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase>
        {
            public override int Compare(VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase x, VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase y)
            {
                if (x.Size < y.Size)
                    return -1;
                else if (x.Size > y.Size)
                    return 1;

                return StringLogicalComparer.Compare(x.DisplayName, y.DisplayName);
            }
        }

        /// <summary>
        /// Predefined layout groups (the keys of PredefinedLayoutGroups) come before all others;
        /// within each of the two classes, groups sort by name using the logical compare.
        /// </summary>
        private class ViewLayoutGroupComparer : Comparer<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup>
        {
            public override int Compare(VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup x, VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup y)
            {
                bool xPredefined = ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(x.Id);
                bool yPredefined = ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(y.Id);

                if (x.Id != y.Id)
                {
                    if (xPredefined)
                    {
                        if (!yPredefined)
                            return -1;

                        return StringLogicalComparer.Compare(x.Name, y.Name);
                    }
                    if (yPredefined)
                        return 1;
                }

                return StringLogicalComparer.Compare(x.Name, y.Name);
            }
        }

        /// <summary>
        /// Rebuilds the three layout menus from ViewLayoutGroups and ViewLayouts: one submenu per
        /// layout group in the group menu's New view entry and in the toolbar menu, holding
        /// licensed known layouts sorted by ViewLayoutComparer, plus a Change layout submenu
        /// holding only server-sourced layouts.
        /// </summary>
        private void UpdateLayoutContextMenu()
        {
            // Old items are cleared first, so repeated calls do not duplicate entries.
            _newViewMenuItem.Items.Clear();
            _viewButtonContextMenu.Items.Clear();
            _changeViewLayoutMenuItem.Items.Clear();

            List<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup> layoutgroups = new List<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup>(_controllerManager.ApplicationController.ViewLayoutGroups.Values);
            layoutgroups.Sort(new ViewLayoutGroupComparer());

            foreach (VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutGroup vlg in layoutgroups)
            {
                string vlgName = vlg.Name;

                bool hasEntries = false;

                // Each menu gets its own MenuItem instances, since a WPF element can have only one
                // parent.
                MenuItem newViewItem = new MenuItem();
                newViewItem.Header = vlgName;

                MenuItem newViewTopItem = new MenuItem();
                newViewTopItem.Header = vlgName;

                MenuItem changeLayoutItem = new MenuItem();
                changeLayoutItem.Header = vlgName;

                List<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase> layouts = new List<VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase>();
                for (int i = 0; i < _controllerManager.ApplicationController.ViewLayouts.Count; i++)
                {
                    VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayoutBase = (VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase)_controllerManager.ApplicationController.ViewLayouts[i];
                    // Unknown layouts and unlicensed layouts are never listed.
                    if (!(viewLayoutBase is VideoOS.RemoteClient.Application.Data.ViewLayouts.UnknownViewLayout))
                    {
                        if (viewLayoutBase.ViewLayoutGroupId == vlg.Id)
                        {
                            if (viewLayoutBase.PluginLicenseOk)
                            {
                                layouts.Add(viewLayoutBase);
                            }
                        }
                    }                     
                }

                // Layout groups with no licensed layouts get no submenu in either New view menu.
                if (layouts.Count > 0)
                {
                    layouts.Sort(new ViewLayoutComparer());

                    for (int i = 0; i < layouts.Count; i++)
                    {
                        VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase viewLayoutBase = layouts[i];
                        MenuItem mi = CreateMenuItem(viewLayoutBase.DisplayName, viewLayoutBase.Icon, MenuItem_NewViewEvent);
                        // The Tag holds CustomId for MenuItem_NewViewEvent and for the license
                        // check in HandleConfigurationChanged.
                        mi.Tag = viewLayoutBase.CustomId;
                        // Layouts not allowed for new views stay in the list but are disabled.
                        mi.IsEnabled = layouts[i].IsAllowedForNewViews;
                        newViewItem.Items.Add(mi);

                        mi = CreateMenuItem(viewLayoutBase.DisplayName, viewLayoutBase.Icon, MenuItem_NewViewEvent);
                        mi.Tag = viewLayoutBase.CustomId;
                        mi.IsEnabled = layouts[i].IsAllowedForNewViews;
                        newViewTopItem.Items.Add(mi);

                        // Only server-sourced layouts are offered for changing a monitor's layout;
                        // hasEntries records whether this group contributed any.
                        if (viewLayoutBase.Source == VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutBase.ViewLayoutSource.Server)
                        {
                            hasEntries = true;

                            mi = CreateMenuItem(viewLayoutBase.DisplayName, viewLayoutBase.Icon, MenuItem_ChangeViewLayoutEvent);
                            mi.Tag = viewLayoutBase.CustomId;
                            mi.IsEnabled = layouts[i].IsAllowedForNewViews;
                            changeLayoutItem.Items.Add(mi);
                        }
                    }

                    _viewButtonContextMenu.Items.Add(newViewTopItem);
                    _newViewMenuItem.Items.Add(newViewItem);
                }

                if (hasEntries)
                    _changeViewLayoutMenuItem.Items.Add(changeLayoutItem);
            }
        }

        /// <summary>
        /// Reacts to a loaded or changed configuration: re-hooks the video wall events, rebuilds
        /// the whole tree, disables the toolbar until a selection, re-applies license visibility to
        /// the layout items, and enables screen items according to which multi-window actions
        /// exist.
        /// </summary>
        private void HandleConfigurationChanged()
        {
            if (_controllerManager.ApplicationController.Configuration != null && _controllerManager.ApplicationController.VideoWallManager != null)
            {
                // Each handler is removed before it is added, so repeated calls leave exactly one
                // subscription per event.
                _controllerManager.ApplicationController.VideoWallManager.OnMonitorChanged -= _videoWallManager_OnMonitorChanged;
                _controllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged -= _videoWallManager_OnVideoWallChanged;
                _controllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded -= _videoWallManager_OnVideoWallLoaded;
                _controllerManager.ApplicationController.VideoWallManager.OnMonitorChanged += _videoWallManager_OnMonitorChanged;
                _controllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged += _videoWallManager_OnVideoWallChanged;
                _controllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded += _videoWallManager_OnVideoWallLoaded;
            }

            UpdateTree(false, null);

            ((ViewsPanelControlForm)_uiComponentForm).SetToolbarButtonEnableStatus(false, false, false, false, false, false);

            // A layout group submenu stays visible when at least one of its layouts is licensed; a
            // group with two layouts, one licensed, shows just that one.
            foreach (MenuItem vlg in _newViewMenuItem.Items)
            {
                System.Windows.Visibility viewLayoutGroupVisibility = System.Windows.Visibility.Collapsed;

                foreach (MenuItem viewLayout in vlg.Items)
                {
                    var viewLayoutLicenseVisibility = IsViewLayoutLicenseOk((Guid)viewLayout.Tag);
                    viewLayout.Visibility = viewLayoutLicenseVisibility;
                    if (viewLayoutLicenseVisibility == System.Windows.Visibility.Visible)
                    {
                        viewLayoutGroupVisibility = System.Windows.Visibility.Visible;
                    }
                }

                vlg.Visibility = viewLayoutGroupVisibility;
            }

            // New view is disabled when the menu holds no layout group submenus at all.
            if (_newViewMenuItem.Items.Count == 0)
                _newViewMenuItem.IsEnabled = false;
            else
                _newViewMenuItem.IsEnabled = true;

            // Same license filtering for the toolbar's New View menu.
            foreach (MenuItem vlg in _viewButtonContextMenu.Items)
            {
                System.Windows.Visibility viewLayoutGroupVisibility = System.Windows.Visibility.Collapsed;

                foreach (MenuItem viewLayout in vlg.Items)
                {
                    var viewLayoutLicenseVisibility = IsViewLayoutLicenseOk((Guid)viewLayout.Tag);
                    viewLayout.Visibility = viewLayoutLicenseVisibility;
                    if (viewLayoutLicenseVisibility == System.Windows.Visibility.Visible)
                    {
                        viewLayoutGroupVisibility = System.Windows.Visibility.Visible;
                    }
                }

                vlg.Visibility = viewLayoutGroupVisibility;
            }
            

            // A null action disables the screen items that depend on it.
            IActionPlugin multiWindowShowFullScreenWindow = ActionsManager.GetAction(typeof(MultiWindowOpenFullScreenWindowAction));
            IActionPlugin multiWindowShowFloatingWindow = ActionsManager.GetAction(typeof(MultiWindowOpenFloatingWindowAction));

            int count = _multiWindowMenuItem.Items.Count;
            for (int i = 0; i < count; i++)
            {
                if (_multiWindowMenuItem.Items[i] is MenuItem)
                {
                    MenuItem multiWindowMenuItem = (MenuItem)_multiWindowMenuItem.Items[i];
                    string multiWindowMenuItemHeader = (string)multiWindowMenuItem.Header;

                    // Items are matched by header text: the floating-window item follows the
                    // floating-window action, and the primary and secondary screen items follow
                    // the full-screen action.
                    if (multiWindowMenuItemHeader == ViewsPanelControlResources.ContextMenuItemSendViewToFloatingWindow)
                    {
                        multiWindowMenuItem.IsEnabled = multiWindowShowFloatingWindow == null ? false : true;
                    }
                    if (multiWindowMenuItemHeader == _controllerManager.MultiWindowController.PrimaryScreen.DisplayName)
                    {
                        multiWindowMenuItem.IsEnabled = multiWindowShowFullScreenWindow == null ? false : true;
                    }
                    foreach (MultiWindowController.ScreenInfo screenInfo in _controllerManager.MultiWindowController.SecondaryScreens)
                    {
                        if (multiWindowMenuItemHeader == screenInfo.DisplayName)
                        {
                            multiWindowMenuItem.IsEnabled = multiWindowShowFullScreenWindow == null ? false : true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a menu item with the shared font size and minimum width; a given handler is wired
        /// to Click, and a given icon is converted to an image at its own pixel size inside a
        /// Border, so items without an icon get no Icon.
        /// </summary>
        private static MenuItem CreateMenuItem(string header, System.Drawing.Image icon, System.Windows.RoutedEventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.FontSize = _contextMenuFontSize;
            menuItem.MinWidth = _contextMenuMinWidth;
            if (handler != null)
                menuItem.Click += new System.Windows.RoutedEventHandler(handler.Invoke);
            menuItem.Header = header;

            Border border = new Border();
            bool isVisible = false;
            if (icon != null)
            {
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Source = BitmapConverter.ConvertImageToImageSource(icon);
                image.Width = icon.Width;
                image.Height = icon.Height;
                image.Stretch = System.Windows.Media.Stretch.Uniform;
                border.Child = image;
                isVisible = true;
            }
            if (isVisible)
                menuItem.Icon = border;

            return menuItem;
        }
    }
}
