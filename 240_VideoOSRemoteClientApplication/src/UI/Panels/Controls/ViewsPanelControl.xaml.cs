/*
 * Shows the configured view groups, groups, views and video-wall monitors as a tree and lets the
 * user select, create, rename, delete, copy, paste, drag and send views. The constructor builds
 * all context menus, commands and event subscriptions once, then fills the root level through
 * UpdateTree; child nodes are produced only when a node is expanded, by
 * Tree_ItemHasBeenExpandedSynchronousEvent. Edits are written straight into the configuration
 * objects and announced through ApplicationController.ViewGroupModified; while logged in, that
 * event comes back to UpdateTree, which redraws the affected view group and restores expansion and
 * selection. The Setup workspace state drives AllowConfigurationChanges, which chooses between the
 * editing menus and the live menus and limits which commands UpdateToolbarCommands enables. A
 * secondary keyboard selection lets the arrow keys move through the tree without switching the
 * shown view until Enter is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autofac;
using Microsoft.Win32;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Languages;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Common.Utils.RestrictedSessionHelper;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// Interaction logic for ViewsPanelControl.xaml
    /// </summary>
    public sealed partial class ViewsPanelControl : IDisposable
    {
        #region Httpdb images

        /// <summary>
        /// Shared context-menu icons, created once by the static constructor from pack URIs into
        /// this assembly's resources and reused by every instance.
        /// </summary>
        public static VideoOSIconSourceBase ContextMenuImageSelectView;
        public static VideoOSIconSourceBase ContextMenuImageNewGroup;
        public static VideoOSIconSourceBase ContextMenuImageNewView;
        public static VideoOSIconSourceBase ContextMenuImageRename;
        public static VideoOSIconSourceBase ContextMenuImageDelete;
        public static VideoOSIconSourceBase ContextMenuImageCopy;
        public static VideoOSIconSourceBase ContextMenuImagePaste;

        #endregion

        /// <summary>
        /// Each context menu is built once and reused for many tree nodes; the node it serves is
        /// recorded in _lastContextMenuTreeNode or _itemWithContextMenu when it opens. The flow
        /// direction is read from RtlUtility only when the instance is created.
        /// </summary>
        private readonly ContextMenu _groupModificationReadOnlyContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly ContextMenu _groupModificationContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly ContextMenu _viewModificationContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly ContextMenu _viewModificationReadOnlyContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        /// <summary>
        /// Parent item whose submenus list the licensed layouts for creating a view;
        /// UpdateLayoutContextMenu refills its children and HandleConfigurationChanged hides the
        /// unlicensed ones.
        /// </summary>
        private readonly MenuItem _newViewMenuItem = new MenuItem();
        /// <summary>
        /// Not readonly because SystemEvents_DisplaySettingsChanged swaps in a freshly built "send
        /// view to" item whenever the screen setup changes.
        /// </summary>
        private MenuItem _multiWindowMenuItem = new MenuItem();
        private readonly MenuItem _changeViewLayoutMenuItem = new MenuItem();
        /// <summary>
        /// Separator and the two items below it appear only for smart-wall views whose monitor
        /// grants ReadWrite; HideSmartWallContextMenu collapses them otherwise.
        /// </summary>
        private readonly Separator _videoWallseparator = new Separator();
        private readonly MenuItem _clearViewMenuItem = new MenuItem();
        private readonly MenuItem _newGroupMenuItem = new MenuItem();
        private readonly MenuItem _renameGroupMenuItem = new MenuItem();
        private readonly MenuItem _pasteViewGroupMenuItem = new MenuItem();
        private readonly MenuItem _pasteGroupMenuItem = new MenuItem();
        private readonly MenuItem _renameViewMenuItem = new MenuItem();
        private readonly ContextMenu _viewGroupModificationContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly ContextMenu _viewButtonContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly ContextMenu _viewNormalContextMenu = new() { FlowDirection = RtlUtility.SelectedFlowDirection };
        private readonly DelegateCommand _newGroupCommand;
        private readonly DelegateCommand _newViewCommand;
        private readonly DelegateCommand _renameCommand;
        private readonly DelegateCommand _deleteCommand;
        private readonly DelegateCommand _copyCommand;
        private readonly DelegateCommand _pasteCommand;
        private readonly DelegateCommand _shortcutSetCommand;
        /// <summary>
        /// Gate read by SetCommandsEnableStatus. It starts false, so no command state is applied
        /// until UpdateTree has run once, and UpdateTree lowers it again while it detaches the
        /// tree's items.
        /// </summary>
        private bool _allowToolButtonsStatusUpdate;
        private readonly ViewsTreeSortComparer _nodeComparer;
        private VisualizedMonitorMenuItem _clearViewItemMenuItem;
        /// <summary>
        /// True only while Tree_ContextMenuOpening builds the live/browse menu; in that span
        /// Tree_SelectedItemChanged does not call SetSelectedView.
        /// </summary>
        private bool _showingContextMenuLiveOrBrowse;
        /// <summary>
        /// Set by RenameNode and cleared when text editing ends; while true, Tree_PreviewKeyDown
        /// leaves keys to the edit box and DisableViewRenaming knows an edit must be closed.
        /// </summary>
        private bool _isRenaming;
        /// <summary>
        /// Set when the Apps key is pressed on a keyboard-selected item, so the next context-menu
        /// opening targets that item instead of the element under the mouse; reset on every
        /// opening.
        /// </summary>
        private bool _appKeyUsed;
        /// <summary>
        /// Window marking the screen under the hovered "send view to" entry; it exists only between
        /// MenuItem_MouseEnter and MenuItem_MouseLeave.
        /// </summary>
        private SendToScreenMarker _sendToScreenMarkerWindow;

        /// <summary>
        /// Source of every controller this control uses; ApplicationController and ViewSelector are
        /// read through it on each access instead of being cached.
        /// </summary>
        [NotNull]
        private IWorkroom Workroom { get; }
        [NotNull]
        private IApplicationController ApplicationController => Workroom.WindowManager.ControllerManager.ApplicationController;
        [NotNull]
        private IViewSelector ViewSelector => Workroom.ViewSelector;

        /// <summary>
        /// Found once when the tree has loaded; Tree_DragOver uses it to scroll during a drag and
        /// does nothing while it is null.
        /// </summary>
        private ScrollViewer _builtInScrollViewer;

        /// <summary>
        /// Node currently highlighted as drop target, and the effect chosen on drag enter, which
        /// DragOver and DragLeave reapply on later drag events.
        /// </summary>
        private TreeViewItemData _dragNode;
        private DragDropEffects _dragEnterEffect;
        /// <summary>
        /// Written by the DragHitTestResult callback during a hit test, so it always holds the node
        /// under the pointer at the most recent drag test, or null.
        /// </summary>
        private TreeViewItemData _hitResult;

        /// <summary>
        /// Backing field for the secondary keyboard selection, which can differ from the tree's
        /// real selected item.
        /// </summary>
        private TreeViewItem _keyboardSelectedItem;
        /// <summary>
        /// A group that UpdateTree should select after its redraw instead of the selected view's
        /// node; UpdateTree clears it at the end of every run.
        /// </summary>
        private Group _groupForSelectionPersistence;
        /// <summary>
        /// Tree item whose context menu is open or opening; UpdateTree re-points it at the rebuilt
        /// container so an open menu stays bound to live data.
        /// </summary>
        private TreeViewItem _itemWithContextMenu;
        /// <summary>
        /// Node the last context menu was opened for; the smart-wall, select and send-to handlers
        /// act on it because the shared menus carry no node of their own.
        /// </summary>
        private TreeViewItemData _lastContextMenuTreeNode;
        /// <summary>
        /// Font size and minimum width applied by SetupMenuItem to every menu item created here.
        /// </summary>
        private const double _contextMenuFontSize = 12;
        private const double _contextMenuMinWidth = 120;

        /// <summary>
        /// Node icons looked up from the tree's resources in the constructor; each lookup yields
        /// null if the resource is missing or is not a BitmapImage.
        /// </summary>
        private VideoOSIconSourceBase _viewGroupReadOnlyImage;
        private VideoOSIconSourceBase _viewGroupImage;
        private VideoOSIconSourceBase _groupReadOnlyImage;
        private VideoOSIconSourceBase _groupImage;
        private VideoOSIconSourceBase _smartWallImage;
        private VideoOSIconSourceBase _smartWallMonitorImage;
        private bool _disposed;

        #region Static

        static ViewsPanelControl()
        {
            var myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Reflection.AssemblyName myAssemblyName = myAssembly.GetName();
            string packURIstart = @"pack://application:,,,/" + myAssemblyName.Name + ";component/";
            ContextMenuImageSelectView = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/Point Hand 16 n p.png", UriKind.Absolute) };
            ContextMenuImageNewGroup = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/New group 16 n p.png", UriKind.Absolute) };
            ContextMenuImageNewView = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/New view 16 n p.png", UriKind.Absolute) };
            ContextMenuImageRename = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/Edit_16x16.png", UriKind.Absolute) };
            ContextMenuImageDelete = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/Delete16x16.png", UriKind.Absolute) };
            ContextMenuImageCopy = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/Copy_16x16.png", UriKind.Absolute) };
            ContextMenuImagePaste = new VideoOSIconUriSource { Uri = new Uri(packURIstart + "UI/Panels/Controls/resources/ViewsPanelControl/Paste_16x16.png", UriKind.Absolute) };
        }

        #endregion

        /// <summary>
        /// Wires the control in a fixed order: the tree must exist (InitializeComponent) before its
        /// events are hooked and its resources read, menus and images must exist before UpdateTree
        /// creates nodes that reference them, and HandleConfigurationChanged runs last because it
        /// rebuilds the tree and adjusts the menus already built.
        /// </summary>
        public ViewsPanelControl(
            [NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();
            Workroom = workroom;
            // Creates _viewsTreeView and the other XAML parts, which every later step of the
            // constructor relies on.
            InitializeComponent();

            // One comparer sorts both the root level in UpdateTree and the children returned on
            // expansion.
            _nodeComparer = new ViewsTreeSortComparer(ApplicationController);

            // The expand handler returns the child list synchronously, so nodes below the root are
            // only created when their parent is first expanded.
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
            _viewsTreeView.ItemDoubleClickedEvent += _viewsTreeView_ItemDoubleClickedEvent;

            // Each command ignores its parameter and acts on the current selection; the toolbar's
            // enabled state is set separately by SetCommandsEnableStatus.
            _newGroupCommand = new DelegateCommand(_ => OnNewGroupCommand());
            _newViewCommand = new DelegateCommand(_ => OnNewViewCommand());
            _renameCommand = new DelegateCommand(_ => OnRenameNodeCommand());
            _deleteCommand = new DelegateCommand(_ => OnDeleteNodeCommand());
            _copyCommand = new DelegateCommand(_ => OnCopyNodeCommand());
            _pasteCommand = new DelegateCommand(_ => OnPasteNodeCommand());
            _shortcutSetCommand = new DelegateCommand(_ => OnShortcutSetCommand());
            _viewsTreeView.BeforeTextEditingEvent += _viewsTreeView_BeforeTextEditingEvent;
            _viewsTreeView.AfterTextEditingEvent += _viewsTreeView_AfterTextEditingEvent;
            // Screen layout changes rebuild the "send view to" submenu, since it lists one entry
            // per screen.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            ApplicationController.ViewGroupAddedEvent += ApplicationController_ViewGroupAddedEvent;
            ApplicationController.ViewGroupRemovedEvent += ApplicationController_ViewGroupRemovedEvent;
            ApplicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            ((Controllers.ApplicationController.ApplicationController)ApplicationController).ViewLayoutsChanged += ApplicationController_ViewLayoutsChanged;
            ((Controllers.ApplicationController.ApplicationController)ApplicationController).ViewLayoutGroupsChanged += ApplicationController_ViewLayoutGroupsChanged;
            ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;

            // Renaming and deleting a view go through the same handlers as for groups; the
            // handlers tell the node kind from the node they receive.
            _renameViewMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemRename, ContextMenuImageRename, MenuItem_RenameGroupViewEvent);
            _viewModificationContextMenu.Items.Add(_renameViewMenuItem);
            var menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemDelete, ContextMenuImageDelete, MenuItem_DeleteGroupViewEvent);
            _viewModificationContextMenu.Items.Add(menuItem);
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ContextMenuImageCopy, MenuItem_CopyEvent);
            _viewModificationContextMenu.Items.Add(menuItem);
            // The read-only view menu offers only Copy, so views in read-only view groups can
            // still be copied into editable groups.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ContextMenuImageCopy, MenuItem_CopyEvent);
            _viewModificationReadOnlyContextMenu.Items.Add(menuItem);

            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewGroup, ContextMenuImageNewGroup, MenuItem_NewGroupEvent);
            _viewGroupModificationContextMenu.Items.Add(menuItem);
            _pasteViewGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemPaste, ContextMenuImagePaste, MenuItem_PasteEvent);
            _viewGroupModificationContextMenu.Items.Add(_pasteViewGroupMenuItem);

            _newGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewGroup, ContextMenuImageNewGroup, MenuItem_NewGroupEvent);
            _groupModificationContextMenu.Items.Add(_newGroupMenuItem);
            // No click handler: this item only hosts the layout submenus that
            // UpdateLayoutContextMenu adds, and each of those has its own handler.
            _newViewMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemNewView, ContextMenuImageNewView, null);
            _groupModificationContextMenu.Items.Add(_newViewMenuItem);
            _renameGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemRename, ContextMenuImageRename, MenuItem_RenameGroupViewEvent);
            _groupModificationContextMenu.Items.Add(_renameGroupMenuItem);
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemDelete, ContextMenuImageDelete, MenuItem_DeleteGroupViewEvent);
            _groupModificationContextMenu.Items.Add(menuItem);
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ContextMenuImageCopy, MenuItem_CopyEvent);
            _groupModificationContextMenu.Items.Add(menuItem);
            _pasteGroupMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemPaste, ContextMenuImagePaste, MenuItem_PasteEvent);
            _groupModificationContextMenu.Items.Add(_pasteGroupMenuItem);
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemCopy, ContextMenuImageCopy, MenuItem_CopyEvent);
            _groupModificationReadOnlyContextMenu.Items.Add(menuItem);

            // Menu for views outside Setup: select the view, send it to a screen or floating
            // window, and the smart-wall items that HideSmartWallContextMenu collapses for
            // ordinary views.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSelectView, ContextMenuImageSelectView, MenuItem_SelectViewEvent);
            _viewNormalContextMenu.Items.Add(menuItem);
            _multiWindowMenuItem = CreateMultiWindowMenuItem();
            _viewNormalContextMenu.Items.Add(_multiWindowMenuItem);

            _viewNormalContextMenu.Items.Add(_videoWallseparator);
            _changeViewLayoutMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemChangeViewLayout, null, MenuItem_ChangeViewLayoutEvent);
            _viewNormalContextMenu.Items.Add(_changeViewLayoutMenuItem);
            _clearViewMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemClearView, null, MenuItem_ClearViewEvent);
            _viewNormalContextMenu.Items.Add(_clearViewMenuItem);
            // Lists a monitor's view items; MenuItem_MonitorClick removes the clicked item from
            // the video wall.
            _clearViewItemMenuItem = CreateVisualizedMonitorMenuItem(ViewsPanelControlResources.ContextMenuItemRemoveFromViewText, null, null);
            _clearViewItemMenuItem.MonitorClick += MenuItem_MonitorClick;
            _viewNormalContextMenu.Items.Add(_clearViewItemMenuItem);

            // Images are read from the tree's resources, which is why this follows
            // InitializeComponent; UpdateTree and the expand handler assign them per node type and
            // read-only state.
            _viewGroupReadOnlyImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeViewGroupReadOnlyImage") as BitmapImage };
            _viewGroupImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeViewGroupImage") as BitmapImage };
            _groupReadOnlyImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeGroupReadOnlyImage") as BitmapImage };
            _groupImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeGroupImage") as BitmapImage };
            _smartWallImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeSmartwallImage") as BitmapImage };
            _smartWallMonitorImage = new VideoOSIconBitmapSource { BitmapSource = _viewsTreeView.TryFindResource("ScTreeSmartwallMonitorImage") as BitmapImage };

            // Fills the root level before the Setup state is known, so root nodes made here get no
            // edit menu; HandleConfigurationChanged below rebuilds them once the state has been
            // set.
            UpdateTree(false, null);

            // Configuration editing is allowed only in the Setup workspace state;
            // WorkSpaceController_WorkSpaceStateChangedEvent keeps this in step later.
            SetAllowConfigurationChanges(Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup);
            UpdateLoggedInState(ApplicationController.LoggedIn);

            Workroom.WorkSpaceController.WorkspaceStateChanging += WorkSpaceController_WorkspaceStateChanging;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;

            // Registers the toolbar's layout menu with the theme controller, as it is created in
            // code rather than in XAML.
            Application.ControllerManager.ThemeController.AddWpfControl(_viewButtonContextMenu, false);

            // Hooks the video wall events, rebuilds the tree and applies license and action checks
            // to the menus built above.
            HandleConfigurationChanged();

            // Selection can only be shown after loading, because bringing a node into view needs
            // realised containers.
            Loaded += ViewsPanelControl_Loaded;
        }

        /// <summary>
        /// Only the first call with disposing true does anything; later calls, and calls with
        /// false, leave the subscriptions untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed && disposing) //disposing means we are the first caller and can do cleanup of managed objects
            {
                // Set first so a re-entrant call during the unsubscriptions below returns at once.
                _disposed = true;
                ApplicationController.ViewGroupAddedEvent -= ApplicationController_ViewGroupAddedEvent;
                ApplicationController.ViewGroupRemovedEvent -= ApplicationController_ViewGroupRemovedEvent;
                ApplicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
                ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                ((Controllers.ApplicationController.ApplicationController)ApplicationController).ViewLayoutsChanged -= ApplicationController_ViewLayoutsChanged;
                ((Controllers.ApplicationController.ApplicationController)ApplicationController).ViewLayoutGroupsChanged -= ApplicationController_ViewLayoutGroupsChanged;
                ApplicationController.LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;

                Workroom.WorkSpaceController.WorkspaceStateChanging -= WorkSpaceController_WorkspaceStateChanging;
                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                // This one is removed here as well because UpdateLoggedInState only removes it on
                // logout, and the control may be disposed while logged in.
                ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
                ApplicationController.VideoWallManager.OnMonitorChanged -= _videoWallManager_OnMonitorChanged;
                ApplicationController.VideoWallManager.OnVideoWallChanged -= _videoWallManager_OnVideoWallChanged;
                ApplicationController.VideoWallManager.OnVideoWallLoaded -= _videoWallManager_OnVideoWallLoaded;
                SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
            }
        }

        /// <summary>
        /// Public entry point; the finalizer is suppressed since all cleanup is done in
        /// Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Properties

        /// <summary>
        /// SetCurrentValue changes the value without replacing a binding set on the property, so
        /// XAML bindings on AllowConfigurationChanges keep working.
        /// </summary>
        private void SetAllowConfigurationChanges(bool value)
        {
            SetCurrentValue(AllowConfigurationChangesProperty, value);
        }

        /// <summary>
        /// True only while the workspace is in Setup; it decides between editing and live menus and
        /// guards delete, copy and paste.
        /// </summary>
        public static readonly DependencyProperty AllowConfigurationChangesProperty = DependencyProperty.Register("AllowConfigurationChanges", typeof(bool), typeof(ViewsPanelControl));

        public bool AllowConfigurationChanges
        {
            get => (bool)GetValue(AllowConfigurationChangesProperty);
            set => SetValue(AllowConfigurationChangesProperty, value);
        }

        /// <summary>
        /// Holds the shortcut of the selected view for the toolbar; OnShortcutSetCommand reads the
        /// edited value back from it.
        /// </summary>
        private void SetShortcutText(string value)
        {
            SetCurrentValue(ShortcutTextProperty, value);
        }

        public static readonly DependencyProperty ShortcutTextProperty = DependencyProperty.Register("ShortcutText", typeof(string), typeof(ViewsPanelControl));

        public string ShortcutText
        {
            get => (string)GetValue(ShortcutTextProperty);
            set => SetValue(ShortcutTextProperty, value);
        }

        /// <summary>
        /// True only when a non-smart-wall view is selected; set together with ShortcutText in
        /// UpdateToolbarCommands.
        /// </summary>
        private void SetShortcutEditEnabled(bool value)
        {
            SetCurrentValue(ShortcutEditEnabledProperty, value);
        }

        public static readonly DependencyProperty ShortcutEditEnabledProperty = DependencyProperty.Register("ShortcutEditEnabled", typeof(bool), typeof(ViewsPanelControl));

        public bool ShortcutEditEnabled
        {
            get => (bool)GetValue(ShortcutEditEnabledProperty);
            set => SetValue(ShortcutEditEnabledProperty, value);
        }

        /// <summary>
        /// Exposed for XAML bindings; each returns the same command instance for the lifetime of
        /// the control.
        /// </summary>
        public ICommand NewGroupCommand => _newGroupCommand;
        public ICommand NewViewCommand => _newViewCommand;
        public ICommand RenameCommand => _renameCommand;
        public ICommand DeleteCommand => _deleteCommand;
        public ICommand CopyCommand => _copyCommand;
        public ICommand PasteCommand => _pasteCommand;
        public ICommand ShortcutSetCommand => _shortcutSetCommand;

        #endregion

        #region Private Methods

        /// <summary>
        /// Secondary selection moved by the arrow keys without changing the tree's real selection.
        /// The setter clears the highlight on the old item before setting it on the new one, so at
        /// most one item carries it.
        /// </summary>
        private TreeViewItem KeyboardSelectedItem
        {
            get => _keyboardSelectedItem;
            set
            {
                // Assigning the same item again does nothing, so the highlight is not toggled off
                // and on.
                if (!Equals(_keyboardSelectedItem, value))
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
        /// Prefers the keyboard-selected item over the real tree selection, so commands and keys
        /// act on what the arrow keys point at; returns null when neither exists.
        /// </summary>
        private TreeViewItemData SelectedItem
        {
            get
            {
                if (KeyboardSelectedItem != null)
                {
                    return KeyboardSelectedItem.DataContext as TreeViewItemData;
                }
                if (_viewsTreeView != null)
                {
                    return _viewsTreeView.SelectedItem as TreeViewItemData;
                }
                return null;
            }
        }

        /// <summary>
        /// Removes one item from the video-wall monitor showing the view; the clicked number is
        /// shifted down by one before it is passed on, so number 1 becomes 0.
        /// </summary>
        private void MenuItem_MonitorClick(object sender, MonitorClickedEventArgs args)
        {
            if (ApplicationController.VideoWallManager != null && args != null)
            {
                Monitor monitor = ApplicationController.VideoWallManager.GetMonitorByViewId(args.View.Id);
                if (monitor != null)
                {
                    ApplicationController.VideoWallManager.ClearViewItem(monitor.Parent.Id, monitor, args.Number - 1);
                }
            }
        }

        /// <summary>
        /// Creates a view from the layout whose CustomId equals the clicked item's Guid Tag, adds
        /// it to the target group, selects it and opens its name for editing; it does nothing
        /// unless the target node is a Group.
        /// </summary>
        private void MenuItem_NewViewEvent(object sender, RoutedEventArgs e)
        {
            if (_viewsTreeView != null)
            {
                if (sender is MenuItem menuItem)
                {
                    TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                    if (item == null)
                        item = SelectedItem;

                    if (item != null)
                    {
                        if (item.Identifier is Group group)
                        {
                            MenuItem mi = sender as MenuItem;
                            Guid guid = Guid.Empty;
                            if (mi != null)
                            {
                                // Every layout item built in UpdateLayoutContextMenu stores the
                                // layout's CustomId in Tag; this handler is attached only to those
                                // items.
                                guid = (Guid)mi.Tag;
                            }
                            ViewLayoutBase viewLayout = null;
                            foreach (ViewLayoutBase vl in ApplicationController.ViewLayouts)
                            {
                                if (guid.Equals(vl.CustomId))
                                {
                                    viewLayout = vl;
                                    break;
                                }
                            }

                            if (viewLayout != null)
                            {
                                // In a right-to-left UI the layout name is wrapped in
                                // left-to-right marks (U+200E) so a left-to-right layout name
                                // keeps its character order inside the translated text.
                                string rtlMark = System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? "\u200E" : "";
                                string newViewName = string.Format(CultureInfo.InvariantCulture, ViewsPanelControlResources.DefaultViewName,
                                    rtlMark + viewLayout.DisplayName + rtlMark);

                                // Makes the name unique among the group's views; if the formatted
                                // default name is taken, CreateUniqueName supplies another one.
                                newViewName = ViewGroupManager.CreateUniqueName(newViewName, group.Views, typeof(View));
                                View view = new View(newViewName, viewLayout);
                                // The layout is initialised with the new view before the view is
                                // added, so the view is complete when the group changes.
                                viewLayout.Init(Workroom.WindowManager.ControllerManager, view);
                                group.Views.Add(view);
                                ViewGroup vg = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(view);
                                ViewGroupEventArgs args = new ViewGroupEventArgs(vg);
                                // Raising the modification redraws the view group, so the new node
                                // exists before SetSelectedView below selects it.
                                ApplicationController.ViewGroupModified(args);
                                ViewSelector.SetSelectedView(view);
                                // Reads the tree's selection after selecting the view, which
                                // should now be the new view's node, and opens that node for
                                // editing.
                                item = _viewsTreeView.SelectedItem as TreeViewItemData;
                                if (item != null)
                                    ViewsPanelTreeView.SetTextInEditMode(item, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the copy, paste, rename and delete handlers below: use the node the menu
        /// item is bound to, else the current selection, and pass it on only when one exists.
        /// </summary>
        private void MenuItem_NewGroupEvent(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                if (item == null)
                    item = SelectedItem;

                if (item != null)
                {
                    CreateNewGroup(item);
                }
            }
        }

        private void MenuItem_CopyEvent(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                if (item == null)
                    item = SelectedItem;

                if (item != null)
                {
                    CopyNode(item);
                }
            }
        }

        private void MenuItem_PasteEvent(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                if (item == null)
                    item = SelectedItem;

                if (item != null)
                {
                    PasteNode(item);
                }
            }
        }

        private void MenuItem_RenameGroupViewEvent(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                if (item == null)
                    item = SelectedItem;

                if (item != null)
                {
                    RenameNode(item);
                }
            }
        }

        private void MenuItem_DeleteGroupViewEvent(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                TreeViewItemData item = menuItem.DataContext as TreeViewItemData;
                if (item == null)
                    item = SelectedItem;

                if (item != null)
                {
                    DeleteNode(item);
                }
            }
        }

        /// <summary>
        /// Clears the whole smart-wall view behind the monitor node the context menu opened on; the
        /// monitor is looked up again by view id before clearing.
        /// </summary>
        private void MenuItem_ClearViewEvent(object sender, RoutedEventArgs e)
        {
            if (_lastContextMenuTreeNode != null)
            {
                var monitor = _lastContextMenuTreeNode.Identifier as Monitor;
                if (monitor != null)
                {
                    if (monitor.View is View)
                    {
                        View view = monitor.View as View;
                        if (view != null && view.ViewType == View.ViewTypes.SmartWall && ApplicationController.VideoWallManager != null)
                        {
                            Monitor m = ApplicationController.VideoWallManager.GetMonitorByViewId(view.Id);
                            if (m != null)
                            {
                                ApplicationController.VideoWallManager.ClearView(m.Parent.Id, m);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the layout of a smart-wall view; the layout is found by matching the clicked
        /// item's header text against display names, and the first match wins.
        /// </summary>
        private void MenuItem_ChangeViewLayoutEvent(object sender, RoutedEventArgs e)
        {
            if (_lastContextMenuTreeNode != null && sender is MenuItem menuItem)
            {
                // The header text is the layout name placed by UpdateLayoutContextMenu; a header
                // that is not a plain string yields null and no layout matches.
                string viewLayoutName = menuItem.Header as string;
                var monitor = _lastContextMenuTreeNode.Identifier as Monitor;
                if (monitor != null)
                {
                    if (monitor.View is View)
                    {
                        View selectedView = monitor.View as View;
                        if (selectedView != null && selectedView.ViewType == View.ViewTypes.SmartWall)
                        {
                            ViewLayoutBase viewLayout = null;
                            foreach (ViewLayoutBase vl in ApplicationController.ViewLayouts)
                            {
                                if (viewLayoutName == vl.DisplayName)
                                {
                                    viewLayout = vl;
                                    break;
                                }
                            }
                            if (viewLayout == null)
                            {
                                return;
                            }
                            Monitor m = ApplicationController.VideoWallManager.GetMonitorByViewId(selectedView.Id);
                            if (m != null)
                            {
                                ApplicationController.VideoWallManager.ChangeViewLayout(m.Parent.Id, m.Id, viewLayout.CustomId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selecting the node goes through Tree_SelectedItemChanged, which makes the node's view
        /// (or the monitor's view) the shown one.
        /// </summary>
        private void MenuItem_SelectViewEvent(object sender, RoutedEventArgs e)
        {
            if (_lastContextMenuTreeNode != null && (_lastContextMenuTreeNode.Identifier is View || _lastContextMenuTreeNode.Identifier is Monitor))
            {
                _lastContextMenuTreeNode.IsSelected = true;
            }
        }

        /// <summary>
        /// Sends the view to the screen whose display name equals the clicked header; any header
        /// matching no screen, including the floating-window item, opens a floating window instead.
        /// </summary>
        private void MenuItem_SendViewToDisplayEvent(object sender, RoutedEventArgs e)
        {
            if (_lastContextMenuTreeNode != null && sender is MenuItem menuItem)
            {
                var viewConfigurationItem = _lastContextMenuTreeNode.Identifier as ConfigurationItemBase;
                //If smartwall view !!
                if (viewConfigurationItem == null)
                {
                    if (_lastContextMenuTreeNode.Identifier is Monitor monitor)
                    {
                        viewConfigurationItem = monitor.View as ConfigurationItemBase;
                    }
                }
                // Only View items can be sent; a monitor node is first resolved to the view it
                // shows.
                if (viewConfigurationItem is not View view) 
                    return;

                var displayName = menuItem.Header as string;
                MultiWindowController.ScreenInfo screenInfo = null;
                IMultiWindowController multiWindowController = Workroom.WindowManager.ControllerManager.MultiWindowController;
                // The primary screen is checked first, so a secondary screen with the same display
                // name is never picked.
                if (multiWindowController.PrimaryScreen.DisplayName == displayName)
                {
                    screenInfo = multiWindowController.PrimaryScreen;
                }
                else
                {
                    foreach (MultiWindowController.ScreenInfo screen in multiWindowController.SecondaryScreens)
                    {
                        if (screen.DisplayName == displayName)
                        {
                            screenInfo = screen;
                            break;
                        }
                    }
                }
                // The new window starts with the camera and mode currently selected in the
                // workroom.
                var (cameraId, mode) = WorkSpaceController.GetLiveOrPlaybackSelection(Workroom);
                if (screenInfo != null)
                {
                    multiWindowController.OpenFullScreenWindow(view, cameraId, mode, screenInfo, null, false, false);
                }
                else
                {
                    multiWindowController.OpenFloatingWindow(view, cameraId, mode);
                }
            }
        }

        /// <summary>
        /// Closes the screen marker shown when the pointer entered a screen entry.
        /// </summary>
        private void MenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            _sendToScreenMarkerWindow?.Close();
            _sendToScreenMarkerWindow = null;
        }

        /// <summary>
        /// Screen entries carry their ScreenInfo in Tag; the floating-window entry has no Tag, so
        /// no marker is shown for it.
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            MultiWindowController.ScreenInfo screenInfo = ((MenuItem)sender).Tag as MultiWindowController.ScreenInfo;
            var winFormScreen = screenInfo?.Screen;
            if (winFormScreen != null)
            {
                _sendToScreenMarkerWindow = new SendToScreenMarker(winFormScreen);
                _sendToScreenMarkerWindow.Show();
            }
        }

        /// <summary>
        /// Applies the current view selection once the tree can bring nodes into view.
        /// </summary>
        private void ViewsPanelControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSelectedView();
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
        {
            // Do not redraw the whole tree after a live/playback/time change operation
            // because it is ridiculously slow when lots of cameras and views are used.
            // Only do this in the configuration view, where the tree is always fully expanded
            // and the drawing can be limited to a single ViewGroup.
            if (e.CustomData is ContentGrid)
                return;

            // View-item and monitor-view changes do not alter the tree's structure, so no redraw
            // is done for them.
            if (e.CustomData is ViewGroupChangedInfo info)
            {
                if (info.ChangeType == ViewChangeType.ViewItemChange ||
                    info.ChangeType == ViewChangeType.MonitorViewChange)
                    return;
            }

            // If the shown configuration view was removed from every view group, the selection is
            // cleared first so the redraw does not look for a node that no longer exists.
            if (ViewSelector.SelectedView != null && ViewSelector.SelectedView.IsConfigurationView && 
                ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ViewSelector.SelectedView) == null)
            {
                ViewSelector.SetSelectedView(null);
            }
            UpdateTree(true, e.ViewGroup);
        }

        /// <summary>
        /// Both added and removed view groups go through UpdateTree, which adds or drops the root
        /// node depending on whether the configuration still holds the group.
        /// </summary>
        private void ApplicationController_ViewGroupAddedEvent(object sender, ViewGroupEventArgs e)
        {
            UpdateTree(true, e.ViewGroup);
        }

        private void ApplicationController_ViewGroupRemovedEvent(object sender, ViewGroupEventArgs e)
        {
            UpdateTree(true, e.ViewGroup);
        }

        /// <summary>
        /// Closes any open name edit before the workspace leaves its current state.
        /// </summary>
        private void WorkSpaceController_WorkspaceStateChanging(object sender, EventArgs e)
        {
            DisableViewRenaming();
        }

        /// <summary>
        /// Ends edit mode on the tree's real selection, since renaming always works on the selected
        /// node.
        /// </summary>
        private void DisableViewRenaming()
        {
            if (_isRenaming)
            {
                //To end edit mode if we were in it while the state was changing.
                TreeViewItemData item = _viewsTreeView.SelectedItem as TreeViewItemData;
                if (item != null)
                    ViewsPanelTreeView.SetTextInEditMode(item, false);
            }
        }

        /// <summary>
        /// A workspace item change triggers a full rebuild that keeps expansion and selection.
        /// </summary>
        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateTree(true, null);
        }

        /// <summary>
        /// Entering or leaving Setup changes which menus and commands apply.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            SetAllowConfigurationChanges(e.WorkSpaceState == WorkSpaceState.Setup);
        }

        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            HandleConfigurationChanged();
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            UpdateSelectedView();
        }

        /// <summary>
        /// Mirrors ViewSelector's selection into the tree; only configuration views have nodes, so
        /// any other selection deselects the tree.
        /// </summary>
        private void UpdateSelectedView()
        {
            TreeViewItemData node = null;
            View selectedView = ViewSelector.SelectedView;
            // GetTreeNodeWithView expands every ancestor on the way, so the node becomes
            // reachable.
            if (selectedView is { IsConfigurationView: true })
            {
                node = GetTreeNodeWithView(selectedView);
            }
            if (node != null)
            {
                node.IsSelected = true;
                // Scrolling only when visible avoids moving a hidden tree.
                if (_viewsTreeView.SelectedTreeViewItem is { } selectedTreeViewItem && IsVisible)
                {
                    selectedTreeViewItem.BringIntoView();
                }
            }
            else if (_viewsTreeView != null && _viewsTreeView.SelectedItem != null)
            {
                // deselect if a selection already exists
                if (_viewsTreeView.SelectedItem is TreeViewItemData selectedItem)
                    selectedItem.IsSelected = false;
            }
        }

        private void ApplicationController_ViewLayoutGroupsChanged(object sender, EventArgs e)
        {
            //Due to Initialization order this one is sent before the systeminformation is set
            //Which is required for the license check.
            if (ApplicationController.SystemInformation != null)
            {
                UpdateLayoutContextMenu();
            }
        }

        private void ApplicationController_ViewLayoutsChanged(object sender, EventArgs e)
        {
            //Due to Initialization order this one is not reliable at startup
            //Which is required for the license check.
            if (ApplicationController.SystemInformation != null)
            {
                UpdateLayoutContextMenu();
            }
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            UpdateLoggedInState(e.LoggedIn);
        }

        /// <summary>
        /// Replaces the submenu at the same position so the menu keeps its order.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            //Force an update of the menu.

            int index = _viewNormalContextMenu.Items.IndexOf(_multiWindowMenuItem);
            MenuItem newMenuItem = CreateMultiWindowMenuItem();
            _viewNormalContextMenu.Items[index] = newMenuItem;
            _multiWindowMenuItem = newMenuItem;
        }

        #region ViewsPanelTreeView event handlers

        /// <summary>
        /// Double-clicking a node starts renaming it, subject to the checks in RenameNode.
        /// </summary>
        private void _viewsTreeView_ItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs args)
        {
            RenameNode(args.Item);
        }

        #endregion

        /// <summary>
        /// Tree redraws on view group modification are only wired while logged in; logging in also
        /// rebuilds the layout menus.
        /// </summary>
        private void UpdateLoggedInState(bool isLoggedIn)
        {
            if (isLoggedIn)
            {
                ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
                UpdateLayoutContextMenu();
            }
            else
            {
                ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            }
        }

        /// <summary>
        /// The video wall handlers may be raised on other threads; each one re-posts itself to the
        /// UI thread and then redraws only the smart-wall view group.
        /// </summary>
        private void _videoWallManager_OnVideoWallLoaded(object sender, EventArgs e)
        {
            //Force Update, due to Async configuration download.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => _videoWallManager_OnVideoWallLoaded(sender, e)));
                return;
            }
            UpdateTree(true, ApplicationController.VideoWallManager.SmartWallViewGroup);
        }

        private void _videoWallManager_OnMonitorChanged(object sender, EventArgs e)
        {
            //Force Update, due to Async configuration download.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => _videoWallManager_OnMonitorChanged(sender, e)));
                return;
            }
            UpdateTree(true, ApplicationController.VideoWallManager.SmartWallViewGroup);
        }

        private void _videoWallManager_OnVideoWallChanged(object sender, EventArgs e)
        {
            //Force Update, due to Async configuration download.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => _videoWallManager_OnVideoWallChanged(sender, e)));
                return;
            }
            UpdateTree(true, ApplicationController.VideoWallManager.SmartWallViewGroup);
        }

        #region ViewsPanelTreeView events

        /// <summary>
        /// Turns a click on a view or monitor node into a view selection and a click on a group
        /// into a group selection; the secondary keyboard selection is dropped first since a real
        /// selection now exists.
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            KeyboardSelectedItem = null;
            var newValue = e.NewValue as TreeViewItemData;
            UpdateToolbarCommands(newValue);
            if (newValue != null && (newValue.Identifier is ConfigurationItemBase || newValue.Identifier is Monitor))
            {
                object identifier = newValue.Identifier;
                if (identifier is View || identifier is Monitor)
                {
                    View viewToSelect;
                    if (identifier is View view)
                    {
                        viewToSelect = view;
                    }
                    else
                    {
                        var monitor = (Monitor)identifier;
                        viewToSelect = (View)monitor.View;
                    }

                    // A view with an unknown layout cannot be shown: the current view is cleared
                    // and the node is re-selected, so the tree still marks it.
                    if (viewToSelect.ViewLayout is UnknownViewLayout)
                    {
                        if (ViewSelector.SelectedView != null)
                        {
                            ViewSelector.SetSelectedView(null);
                            newValue.IsSelected = true;
                        }
                    }
                    else if (viewToSelect != ViewSelector.SelectedView && !_showingContextMenuLiveOrBrowse)
                    {
                        //This will delay the selection until the current execution thread is finished.
                        if (!Workroom.ViewSelector.SetSelectedView(viewToSelect))
                        {
                            // Revert to previously selected item!
                            var comingFrom = e.OldValue as TreeViewItemData;

                            // The empty task only provides a continuation on the UI context, so
                            // the old node is re-selected after this handler returns.
                            Task.Run(() => { }).
                                ContinueWith(t => comingFrom.IsSelected = true, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                }
                else if (identifier is Group group)
                {
                    // Selecting a group sets it as ViewSelector's group; selecting a view group's
                    // root node clears that group.
                    if (group != ViewSelector.SelectedGroup)
                    {
                        ViewSelector.SelectedGroup = group;
                    }
                }
                else if (identifier is ViewGroup)
                {
                    ViewSelector.SelectedGroup = null;
                }
            }
        }

        /// <summary>
        /// Picks one of the shared menus for the node under the mouse, or the keyboard-selected
        /// node after the Apps key, and opens it directly. In Setup the edit or read-only menu is
        /// chosen by node kind; otherwise only views get a menu.
        /// </summary>
        private void Tree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement element)
            {
                TreeViewItemData item;
                TreeViewItem lvi;
                // After the Apps key the menu targets the keyboard-selected item, which may differ
                // from the element under the mouse.
                if (_appKeyUsed && KeyboardSelectedItem != null)
                {
                    item = KeyboardSelectedItem.DataContext as TreeViewItemData;
                    lvi = KeyboardSelectedItem;
                    e.Handled = true;
                }
                else
                {
                    item = element.DataContext as TreeViewItemData;
                    lvi = element as TreeViewItem ?? global::VideoOS.Platform.UI.Extensions.DependencyObjectExtensions.FindAncestor<TreeViewItem>(element);
                }
                // Reset every time so the Apps key only affects the one opening it triggered.
                _appKeyUsed = false;

                _lastContextMenuTreeNode = item;

                if (item != null && lvi != null)
                {
                    ConfigurationItemBase configurationItem;
                    // A monitor node is treated as the view it shows.
                    if (item.Identifier is Monitor monitor)
                    {
                        configurationItem = monitor.View as ConfigurationItemBase;
                    }
                    else
                    {
                        configurationItem = item.Identifier as ConfigurationItemBase;
                    }

                    if (configurationItem != null)
                    {
                        // Setup branch: choose the edit menu matching the node kind and enable its
                        // paste and new-group items.
                        if (AllowConfigurationChanges)
                        {
                            Type clipBoardDataType = ApplicationController.Configuration.ViewGroupManager.GetClipBoardDataType();
                            ViewGroup viewGroup = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(configurationItem);
                            // The item is not in any view group, so no menu is shown.
                            if (viewGroup == null)
                            {
                                // Treeview contains inconsistency
                                lvi.ContextMenu = null;
                            }
                            else if (configurationItem is ViewGroup configurationViewGroup)
                            {
                                // A view group root accepts only a copied Group, and only when it
                                // is not read-only.
                                bool canPaste = !configurationViewGroup.ReadOnly && clipBoardDataType == typeof(Group);
                                _pasteViewGroupMenuItem.IsEnabled = canPaste;
                                lvi.ContextMenu = viewGroup.ReadOnly ? null : _viewGroupModificationContextMenu;
                            }
                            else if (configurationItem is Group configurationGroup)
                            {
                                // Depth is measured from the view group; below
                                // ViewGroupManager.MaxLevels a group may hold subgroups, so
                                // pasting a group and creating a group depend on it.
                                ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(configurationItem, out int depth);

                                bool groupingAllowed = depth < ViewGroupManager.MaxLevels;
                                bool canPaste = clipBoardDataType == typeof(View) || (clipBoardDataType == typeof(Group) && groupingAllowed);
                                _pasteGroupMenuItem.IsEnabled = canPaste;
                                _newGroupMenuItem.IsEnabled = groupingAllowed;
                                _renameGroupMenuItem.IsEnabled = true;
                                lvi.ContextMenu = viewGroup.ReadOnly ? _groupModificationReadOnlyContextMenu : _groupModificationContextMenu;
                            }
                            else if (configurationItem is View configurationView)
                            {
                                _renameViewMenuItem.IsEnabled = true;
                                lvi.ContextMenu = viewGroup.ReadOnly ? _viewModificationReadOnlyContextMenu : _viewModificationContextMenu;
                            }
                        }
                        else
                        {
                            if (configurationItem is ViewGroup || configurationItem is Group)
                            {
                                // No context menu allowed in configuration change mode.
                                lvi.ContextMenu = null;
                            }

                            else if (configurationItem is View view)
                            {
                                // Outside Setup only views get a menu; the flag keeps
                                // Tree_SelectedItemChanged from switching views while it is built.
                                _showingContextMenuLiveOrBrowse = true;
                                Image image = new Image { Width = 16, Height = 16 };
                                if (_viewsTreeView != null)
                                    image.Source = _viewsTreeView.TryFindResource("ImgMapSendToWindow") as BitmapImage;
                                _multiWindowMenuItem.Icon = image;

                                // Smart-wall items are shown only for a smart-wall view whose
                                // monitor is found and grants ReadWrite; they are disabled while
                                // that monitor is not connected.
                                if (view.ViewType != View.ViewTypes.SmartWall)
                                {
                                    HideSmartWallContextMenu();
                                }
                                else
                                {
                                    View v = configurationItem as View;
                                    Monitor m = ApplicationController.VideoWallManager.GetMonitorByViewId(v.Id);
                                    if (m != null)
                                    {
                                        if (m.Permission.HasFlag(Permission.ReadWrite))
                                        {
                                            image = new Image { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                image.Source = _viewsTreeView.TryFindResource("ImgChangeView") as BitmapImage;
                                            _changeViewLayoutMenuItem.Icon = image;
                                            _changeViewLayoutMenuItem.Visibility = Visibility.Visible;
                                            _changeViewLayoutMenuItem.IsEnabled = m.IsConnected;

                                            image = new Image { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                image.Source = _viewsTreeView.TryFindResource("ImgClearView") as BitmapImage;
                                            _clearViewMenuItem.Icon = image;
                                            _clearViewMenuItem.Visibility = Visibility.Visible;
                                            _clearViewMenuItem.IsEnabled = m.IsConnected;

                                            _videoWallseparator.Visibility = Visibility.Visible;
                                            // Gives the item-removal submenu the monitor whose
                                            // view items it lists.
                                            _clearViewItemMenuItem.Initialize(m);

                                            image = new Image { Width = 16, Height = 16 };
                                            if (_viewsTreeView != null)
                                                image.Source = _viewsTreeView.TryFindResource("ImgRemoveFromView") as BitmapImage;
                                            _clearViewItemMenuItem.Icon = image;
                                            _clearViewItemMenuItem.Visibility = Visibility.Visible;
                                            _clearViewItemMenuItem.IsEnabled = m.IsConnected;
                                        }
                                        else
                                        {
                                            HideSmartWallContextMenu();
                                        }
                                    }
                                }

                                lvi.ContextMenu = _viewNormalContextMenu;

                                _showingContextMenuLiveOrBrowse = false;
                            }
                        }
                    }

                    // The menu is opened here and the event marked handled, so WPF does not open
                    // it a second time.
                    if (lvi.ContextMenu != null)
                    {
                        _itemWithContextMenu = lvi;
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(lvi, true);

                        // The item is the placement target so ContextMenu_Closed can find it again
                        // and clear its highlight.
                        lvi.ContextMenu.PlacementTarget = lvi;
                        lvi.ContextMenu.Closed += ContextMenu_Closed;
                        lvi.ContextMenu.IsOpen = true;
                    }

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Collapses the separator and the three smart-wall items, leaving select and send-to.
        /// </summary>
        private void HideSmartWallContextMenu()
        {
            _changeViewLayoutMenuItem.Visibility = Visibility.Collapsed;
            _clearViewMenuItem.Visibility = Visibility.Collapsed;
            _clearViewItemMenuItem.Visibility = Visibility.Collapsed;
            _videoWallseparator.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A right click clears the context-menu highlight on the previous item, restores its
        /// keyboard highlight if it is the keyboard-selected item, and marks the event handled so
        /// it is not processed further.
        /// </summary>
        private void Tree_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_itemWithContextMenu != null)
            {
                if (!Equals(_itemWithContextMenu, KeyboardSelectedItem))
                {
                    LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(_itemWithContextMenu, false);
                }
                else
                {
                    LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(_itemWithContextMenu, false);
                    LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(_itemWithContextMenu, true);
                }

                _itemWithContextMenu = null;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Unhooks itself because the shared menu gets a new Closed handler each time it opens;
        /// then it resets the item's highlight as in Tree_MouseRightButtonDown.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (sender is ContextMenu cm)
            {
                cm.Closed -= ContextMenu_Closed;
                if (cm.PlacementTarget is TreeViewItem lvi)
                {
                    if (!Equals(lvi, KeyboardSelectedItem))
                    {
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(lvi, false);
                    }
                    else
                    {
                        LoadAndGrowTreeView.SetIsContextMenuOpeningInTree(lvi, false);
                        LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(lvi, true);
                    }

                    if (lvi == _itemWithContextMenu)
                    {
                        _itemWithContextMenu = null;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag of the first dragged node; views can always be dragged and groups only in
        /// Setup. The payload is the item's Guid and the only effect offered is Copy.
        /// </summary>
        private void Tree_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            if (args != null && args.DraggedData is { Count: > 0 })
            {
                TreeViewItemData treeViewItemData = args.DraggedData[0];
                if (treeViewItemData == null)
                {
	                return;
                }

                bool canDrag = treeViewItemData.Identifier is View || (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup && treeViewItemData.Identifier is Group);
                if (canDrag)
                {
                    // Only the Id is carried, so the drop side looks the item up again in the
                    // configuration.
                    Guid dragDropData = ((ConfigurationItemBase)treeViewItemData.Identifier).Id;
                    var dataObject = new System.Windows.Forms.DataObject(dragDropData);
                    DragDropHelper.DoDragDropSafe(this, dataObject, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Decides whether a drop is possible where the pointer entered. Outside Setup a Guid can
        /// only land on a monitor with ReadWrite permission; in Setup the copy/paste rules in
        /// DropOnPasteNodeAllowed apply.
        /// </summary>
        private void Tree_DragEnter(object sender, DragEventArgs e)
        {
            if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                if (_viewsTreeView != null)
                {
                    _hitResult = null;
                    // The hit test stops at the first visual whose DataContext is a tree node,
                    // leaving it in _hitResult.
                    VisualTreeHelper.HitTest(_viewsTreeView,
                                null,
                                DragHitTestResult,
                                new PointHitTestParameters(e.GetPosition(_viewsTreeView)));
                    if (_hitResult != null)
                    {
                        TreeViewItemData item = _hitResult;
                        // The node under the pointer is expanded so the drag can continue into its
                        // children.
                        item.IsExpanded = true;
                        if (e.Data.GetDataPresent(typeof(Guid).FullName) && item.Identifier is Monitor monitor)
                        {
                            ResetDragNodeColor();
                            if (monitor.Permission.HasFlag(Permission.ReadWrite))
                            {
                                _dragEnterEffect = DragDropEffects.Copy;
                                _dragNode = item;
                                SetDragNodeColor();
                                // This early return skips the end of the method, so the Copy
                                // effect is applied by Tree_DragOver on the following drag events.
                                return;
                            }
                            else
                            {
                                _dragEnterEffect = DragDropEffects.None;
                            }
                        }
                        else
                        {
                            ResetDragNodeColor();
                            _dragEnterEffect = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        ResetDragNodeColor();
                        _dragEnterEffect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                // DropOnPasteNodeAllowed refreshes _hitResult, so the highlighted node is the one
                // under the pointer.
                bool allowed = DropOnPasteNodeAllowed(e);
                if (allowed)
                {
                    _dragNode = _hitResult;
                    SetDragNodeColor();
                }
                else
                {
                    ResetDragNodeColor();
                }
                _dragEnterEffect = allowed ? DragDropEffects.Copy : DragDropEffects.None;
            }

            // When no drop is possible, e.Effects is left as it arrived.
            if (_dragEnterEffect != DragDropEffects.None)
            {
                e.Effects = _dragEnterEffect;
            }
        }

        /// <summary>
        /// Allows a drop in Setup when the target accepts pastes and the types fit: a View onto a
        /// View or Group, a Group onto a Group or ViewGroup. A copied view dropped on a view group
        /// root therefore fails here even though pasting there is allowed.
        /// </summary>
        private bool DropOnPasteNodeAllowed(DragEventArgs e)
        {
            TreeViewItemData treeViewItemData = null;

            _hitResult = null;
            VisualTreeHelper.HitTest(_viewsTreeView,
                        null,
                        DragHitTestResult,
                        new PointHitTestParameters(e.GetPosition(_viewsTreeView)));

            if (_hitResult != null)
            {
                treeViewItemData = _hitResult;
            }


            // IsPasteToAllowed also returns false for a null node, so the Identifier reads below
            // always have a node.
            if (!IsPasteToAllowed(treeViewItemData))
            {
                return false;
            }

            ConfigurationItemBase configurationItemBase = GetDragDropSource(e);
            if (configurationItemBase == null)
            {
                return false;
            }
            if (configurationItemBase is View)
            {
                return treeViewItemData.Identifier is View || treeViewItemData.Identifier is Group;
            }
            if (configurationItemBase is Group)
            {
                return treeViewItemData.Identifier is Group || treeViewItemData.Identifier is ViewGroup;
            }

            return false;
        }

        /// <summary>
        /// Returns the Group or View whose Id is in the drag data; groups are looked up first, and
        /// null is returned when the data is not a Guid or nothing matches.
        /// </summary>
        private ConfigurationItemBase GetDragDropSource(DragEventArgs e)
        {
            if (e.Data.GetData(typeof(Guid).FullName) is not Guid guid)
            {
                return null;
            }
            var group = ApplicationController.Configuration.ViewGroupManager.GetGroup(guid.ToString());
            if (group != null)
                return group;
            var view = ApplicationController.Configuration.ViewGroupManager.GetView(guid.ToString());
            return view;
        }

        /// <summary>
        /// Scrolls one line when the pointer is within 10 pixels of the top or bottom edge, e.g. at
        /// Y = 5 it scrolls up.
        /// </summary>
        private void Tree_DragOver(object sender, DragEventArgs e)
        {
            if (_builtInScrollViewer != null)
            {
                Point dropPoint = e.GetPosition(_viewsTreeView);
                if (dropPoint.Y < 10)
                {
                    _builtInScrollViewer.LineUp();
                }
                else if (dropPoint.Y > _viewsTreeView.ActualHeight - 10)
                {
                    _builtInScrollViewer.LineDown();
                }
            }

            if (_dragEnterEffect != DragDropEffects.None)
            {
                e.Effects = _dragEnterEffect;
            }
        }

        /// <summary>
        /// Removes the highlight; the next DragEnter sets it again if needed.
        /// </summary>
        private void Tree_DragLeave(object sender, DragEventArgs e)
        {
            ResetDragNodeColor();

            if (_dragEnterEffect != DragDropEffects.None)
            {
                e.Effects = _dragEnterEffect;
            }
        }

        /// <summary>
        /// Outside Setup a dropped view Guid is placed on the monitor under the pointer; in Setup
        /// the source is copied and pasted onto the target through the ViewGroupManager.
        /// </summary>
        private void Tree_Drop(object sender, DragEventArgs e)
        {
            if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                if (_viewsTreeView != null && _hitResult != null)
                {
                    TreeViewItemData item = _hitResult;
                    ResetDragNodeColor();
                    if (e.Data.GetDataPresent(typeof(Guid).FullName))
                    {
                        var guid = (Guid)e.Data.GetData(typeof(Guid).FullName);
                        VideoWallManager manager = ApplicationController.VideoWallManager;
                        if (manager != null && item.Identifier is Monitor monitor)
                        {
                            if (monitor.Permission.HasFlag(Permission.ReadWrite))
                            {
                                // The permission is checked again at drop time, because DragEnter
                                // only reflects the node first entered.
                                manager.SetView(monitor.Parent.Id, monitor, guid);
                            }
                        }
                    }
                }
            }
            else
            {
                bool allowed = DropOnPasteNodeAllowed(e);
                if (allowed)
                {
                    TreeViewItemData item = _hitResult;

                    var sourceCfgItem = GetDragDropSource(e);
                    var destCfgItem = item.Identifier as ConfigurationItemBase;
                    // Dropping an item on itself does nothing.
                    if (sourceCfgItem != destCfgItem)
                    {
                        ApplicationController.Configuration.ViewGroupManager.CopyConfigItemToClipboard(sourceCfgItem);
                        ApplicationController.Configuration.ViewGroupManager.PasteToConfigItemFromClipboard(destCfgItem);
                    }
                }

                ResetDragNodeColor();
            }
        }

        /// <summary>
        /// Arrow keys move the secondary keyboard selection instead of the tree's selection, so
        /// browsing does not switch views; the Apps key is noted for the next context menu.
        /// </summary>
        private void Tree_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While a name is being edited, every key goes to the edit box.
            if (_isRenaming) return;

            if (e.Key == Key.Apps)
            {
                if (KeyboardSelectedItem != null)
                {
                    _appKeyUsed = true;
                    e.Handled = true;
                }
                return;
            }

            // Any key other than the four arrows is left to Tree_KeyDown and the tree.
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Left && e.Key != Key.Right)
                return;

            bool elementOnTreeHasFocus = false;
            UIElement currentElement = null;
            // The keyboard item is used only if it is still in the visual tree; a container
            // dropped by a redraw has no parent.
            if (KeyboardSelectedItem != null)
            {
                if (VisualTreeHelper.GetParent(KeyboardSelectedItem) != null)
                {
                    LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(KeyboardSelectedItem, false);
                    elementOnTreeHasFocus = true;
                    currentElement = KeyboardSelectedItem;
                }
            }

            if (!elementOnTreeHasFocus)
            {
                // Without a keyboard item, navigation starts from whatever element has keyboard
                // focus.
                currentElement = Keyboard.FocusedElement as UIElement;
            }

            if (currentElement != null)
            {
                TreeViewItem itemToSelect = null;
                if (e.Key == Key.Up)
                {
                    // Up from the first root item returns null, and focus then moves to the
                    // control above the tree.
                    itemToSelect = FindNextFocusableItem(currentElement as TreeViewItem, true, true);

                    if (itemToSelect == null)
                    {
                        // continue the navigation outside the menu

                        KeyboardNavigationMode previousNav = KeyboardNavigation.GetDirectionalNavigation(this);
                        // Directional navigation is switched off only for this one MoveFocus call
                        // and then restored, so focus leaves the tree instead of cycling inside
                        // it.
                        KeyboardNavigation.SetDirectionalNavigation(this, KeyboardNavigationMode.None);

                        // change focus to the previous item.
                        MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));

                        KeyboardNavigation.SetDirectionalNavigation(this, previousNav);

                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Down)
                {
                    // Down goes to the first child of an expanded item, else the next sibling,
                    // else the next item further up the tree.
                    itemToSelect = FindNextFocusableItem(currentElement as TreeViewItem, true, false);
                }
                else if (e.Key == Key.Left)
                {
                    TreeViewItem item = currentElement as TreeViewItem;
                    if (item != null)
                    {
                        // Left collapses an expanded item; on a collapsed one it moves to the
                        // parent item, and on a root item the parent is the TreeView, so nothing
                        // is selected.
                        if (item.IsExpanded)
                        {
                            item.IsExpanded = false;
                            LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(item, true);
                            KeyboardSelectedItem = item;
                            e.Handled = true;
                        }
                        else
                        {
                            ItemsControl ic = ItemsControl.ItemsControlFromItemContainer(item);
                            itemToSelect = ic as TreeViewItem;
                        }
                    }
                }
                else if (e.Key == Key.Right)
                {
                    TreeViewItem item = currentElement as TreeViewItem;
                    if (item != null)
                    {
                        // Right expands a collapsed item that has children, keeping it as the
                        // keyboard item; on an expanded item it moves to its first child
                        // container.
                        if (!item.IsExpanded)
                        {
                            if (item.Items.Count != 0)
                                item.IsExpanded = true;
                            LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(item, true);
                            KeyboardSelectedItem = item;
                            e.Handled = true;
                        }
                        else if (item.Items.Count != 0)
                        {
                            itemToSelect = item.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                        }
                    }
                }

                // The new keyboard item is scrolled into view and the toolbar follows it, while
                // the real selection stays unchanged.
                if (itemToSelect != null)
                {
                    LoadAndGrowTreeView.SetIsSecondaryKeyboardSelection(itemToSelect, true);
                    itemToSelect.BringIntoView();

                    KeyboardSelectedItem = itemToSelect;
                    TreeViewItemData newSelItem = itemToSelect.DataContext as TreeViewItemData;
                    UpdateToolbarCommands(newSelItem);
                    //Important to not give focus, let the application do it after this item has been set as keyboard selected.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles editing keys on SelectedItem, which is the keyboard item when one exists:
        /// Delete, Enter to select a view, F2 to rename in Setup, and Ctrl+C and Ctrl+V.
        /// </summary>
        private void Tree_KeyDown(object sender, KeyEventArgs e)
        {
            TreeViewItemData item = SelectedItem;
            if (e.Key == Key.Delete)
            {
                // While a name is being edited, Delete must reach the text box.
                if (item != null && ViewsPanelTreeView.GetTextInEditMode(item))
                {
                    e.Handled = false;
                    return;
                }
                DeleteNode(item);
                e.Handled = true;
            }

            // Enter turns a keyboard-selected view or monitor into the real selection, which shows
            // the view; Enter is always marked handled.
            if (e.Key == Key.Return)
            {
                if (item != null && !ViewsPanelTreeView.GetTextInEditMode(item))
                {
                    if (item.Identifier is View || item.Identifier is Monitor)
                    {
                        item.IsSelected = true;
                    }
                }
                e.Handled = true;
            }

            // F2 renames only in Setup; RenameNode adds its own read-only checks.
            if (e.Key == Key.F2 && Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                TreeViewItemData nodeToRename = SelectedItem;
                if (nodeToRename != null)
                {
                    RenameNode(nodeToRename);
                    e.Handled = true;
                }
            }

            // Ctrl+C and Ctrl+V go through CopyNode and PasteNode, which refuse outside Setup.
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CopyNode(SelectedItem);
                e.Handled = true;
            }

            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                PasteNode(SelectedItem);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs once; the tree's internal ScrollViewer exists only after the template is loaded.
        /// </summary>
        private void Tree_Loaded(object sender, RoutedEventArgs e)
        {
            _viewsTreeView.Loaded -= Tree_Loaded;
            _builtInScrollViewer = FindScrollViewer(_viewsTreeView);
        }

        #endregion

        #region Commands

        /// <summary>
        /// The toolbar's new-group command creates the group in the selected node.
        /// </summary>
        private void OnNewGroupCommand()
        {
            CreateNewGroup(null);
        }

        /// <summary>
        /// Opens the toolbar's layout menu at the mouse; the user picks a layout there, which runs
        /// MenuItem_NewViewEvent.
        /// </summary>
        private void OnNewViewCommand()
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData item = SelectedItem;
                if (item != null && !(item.Identifier is Group))
                    return; //Disabled button clicked for Ctrl+W

                // Placed at the mouse because the command may come from a button or a shortcut.
                _viewButtonContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                _viewButtonContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// The rename, delete, copy and paste commands all act on SelectedItem and leave every
        /// permission check to the called helper.
        /// </summary>
        private void OnRenameNodeCommand()
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData item = SelectedItem;
                if (item != null)
                    RenameNode(item);
            }
        }

        private void OnDeleteNodeCommand()
        {
            TreeViewItemData item = SelectedItem;
            DeleteNode(item);
        }

        private void OnPasteNodeCommand()
        {
            TreeViewItemData item = SelectedItem;
            PasteNode(item);
        }

        private void OnCopyNodeCommand()
        {
            TreeViewItemData item = SelectedItem;
            CopyNode(item);
        }

        /// <summary>
        /// Editing started by the tree goes through RenameNode, so the same permission checks apply
        /// and _isRenaming is set.
        /// </summary>
        private void _viewsTreeView_BeforeTextEditingEvent(object sender)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData item = SelectedItem;
                RenameNode(item);
            }
        }

        /// <summary>
        /// Commits or rejects an edited name. A view's name is checked for uniqueness with its
        /// shortcut appended; on a clash the old text is restored, a warning shown and editing
        /// restarted, otherwise the item is renamed and the modification raised.
        /// </summary>
        private void _viewsTreeView_AfterTextEditingEvent(object sender, AfterTextEditingEventArgs args)
        {
            // Editing has ended whatever the outcome, so arrow keys work again.
            _isRenaming = false;

            var editedNode = args.EditedNode;
            if (editedNode != null)
            {
                object configurationItem = editedNode.Identifier;
                if (configurationItem is ConfigurationItemBase itemBase)
                {
                    string newDisplayName = editedNode.Header as string;
                    if (!args.EditCanceled && !string.IsNullOrEmpty(newDisplayName))
                    {
                        if (itemBase.DisplayName != newDisplayName)
                        {
                            string displayNameWithoutShortcut = newDisplayName;
                            string newName = newDisplayName;
                            // Views are shown with their shortcut, so the uniqueness check and the
                            // new header use the combined text, while DisplayName stores the plain
                            // text.
                            if (configurationItem is View)
                            {
                                newName = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(displayNameWithoutShortcut, itemBase.Shortcut);
                            }
                            if (!ViewGroupManager.IsUniqueName(newName, configurationItem))
                            {
                                string messageBoxText = "";
                                string messageBoxCaption = "";
                                if (configurationItem is View)
                                {
                                    messageBoxText = string.Format(CultureInfo.CurrentCulture, ViewsPanelControlResources.RenameViewNodeErrorMessageBoxText, newDisplayName);
                                    messageBoxCaption = ViewsPanelControlResources.RenameViewNodeErrorMessageBoxCaption;
                                }
                                else if (configurationItem is Group)
                                {
                                    messageBoxText = string.Format(CultureInfo.CurrentCulture, ViewsPanelControlResources.RenameGroupNodeErrorMessageBoxText, newDisplayName);
                                    messageBoxCaption = ViewsPanelControlResources.RenameGroupNodeErrorMessageBoxCaption;
                                }

                                // The old header is restored before the warning, so the node shows
                                // a valid name while the dialog is open.
                                editedNode.Header = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(itemBase.DisplayName, itemBase.Shortcut);
                                WpfMessageBox.Show((Window)null, messageBoxText, messageBoxCaption, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                                RenameNode(editedNode);
                                return;
                            }

                            // The configuration item is changed first; the modification raised
                            // below makes the tree redraw from it.
                            itemBase.DisplayName = displayNameWithoutShortcut;
                            editedNode.Header = newName;

                            if (configurationItem is Group)
                            {
                                // Keeps the renamed group selected across the redraw started
                                // below.
                                _groupForSelectionPersistence = configurationItem as Group;
                            }

                            ViewGroup vg = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(itemBase);
                            var args2 = new ViewGroupEventArgs(vg);
                            args2.CustomData = this;
                            // CustomData is this control;
                            // ApplicationController_ViewGroupModifiedEvent only skips ContentGrid
                            // data and view-item or monitor changes, so this still redraws the
                            // tree.
                            ApplicationController.ViewGroupModified(args2);

                            return;
                        }
                    }
                    // Cancelled, empty or unchanged edits fall through here and get the normal
                    // header back, including a view's shortcut.
                    editedNode.Header = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(itemBase.DisplayName, itemBase.Shortcut);
                }
            }
        }

        /// <summary>
        /// Applies ShortcutText to the selected view; an empty text removes the shortcut, and a
        /// text already used by any view is refused with a warning.
        /// </summary>
        private void OnShortcutSetCommand()
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData item = SelectedItem;
                if (item != null)
                {
                    if (!(item.Identifier is View view))
                        return;
                    string newShortcut = ShortcutText;
                    // An unchanged shortcut needs no update and no redraw.
                    if (view.Shortcut.Equals(newShortcut))
                        return;

                    // Only a non-empty shortcut is checked against the other views, so clearing
                    // shortcuts never clashes.
                    if (newShortcut.Length > 0)
                    {
                        IList allViews = ApplicationController.Configuration.ViewGroupManager.GetAllViews();
                        bool shortcutAlreadyExist = false;
                        foreach (View v in allViews)
                        {
                            if (v.Shortcut.Equals(newShortcut))
                            {
                                shortcutAlreadyExist = true;
                            }
                        }
                        if (shortcutAlreadyExist)
                        {
                            WpfMessageBox.Show(this, ViewsPanelControlResources.ShortcutErrorMessageBoxText,
                                ViewsPanelControlResources.ShortcutErrorMessageBoxTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);

                            // The toolbar text is cleared after a refusal, while the view keeps
                            // its old shortcut.
                            SetShortcutText(string.Empty);
                            return;
                        }
                    }

                    // The header is rebuilt from name and shortcut, then the modification is
                    // raised so the tree and other listeners pick up the change.
                    view.Shortcut = newShortcut;

                    item.Header = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(view.DisplayName, view.Shortcut);

                    ViewGroup vg = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(view);
                    var args = new ViewGroupEventArgs(vg);
                    args.CustomData = this;
                    ApplicationController.ViewGroupModified(args);
                }
            }
        }

        /// <summary>
        /// Returns whether a node's name may be edited: Groups and Views in view groups that are
        /// not read-only. View group roots and other identifiers are refused, and a null node
        /// returns true.
        /// </summary>
        private bool CanNodeTextBeEdited(TreeViewItemData selectedNode)
        {
            bool canEditNode = true;
            if (selectedNode != null)
            {
                if (!(selectedNode.Identifier is ConfigurationItemBase configurationItem))
                {
                    canEditNode = false;
                }
                //Not allowed to change name on read only groups
                else if (ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(configurationItem).ReadOnly)
                {
                    canEditNode = false;
                }
                // Not allowed to change root text
                else if (configurationItem is ViewGroup)
                {
                    canEditNode = false;
                }
                // Always allowed to change group text (but not for readonly group)
                else if (configurationItem is Group)
                {
                    canEditNode = true;
                }
                else if (configurationItem is View)
                {
                    canEditNode = true;
                }
                else
                {
                    canEditNode = false;
                }
            }
            return canEditNode;
        }

        #endregion

        #region DragDrop

        /// <summary>
        /// Clears the highlight from _dragNode's container; it finds nothing when the node is not
        /// realised in the visual tree.
        /// </summary>
        private void ResetDragNodeColor()
        {
            if (_dragNode != null)
            {
                TreeViewItem item = FindViewItemByIdentifier(_viewsTreeView, _dragNode.Identifier);
                if (item != null)
                    item.ClearValue(LoadAndGrowTreeView.IsDragTargetInTreeProperty);
            }
        }

        /// <summary>
        /// Marks _dragNode's container as the drop target.
        /// </summary>
        private void SetDragNodeColor()
        {
            if (_dragNode != null)
            {
                TreeViewItem item = FindViewItemByIdentifier(_viewsTreeView, _dragNode.Identifier);
                LoadAndGrowTreeView.SetIsDragTargetInTree(item, true);
            }
        }

        #endregion

        #region ContextMenu Helpers

        /// <summary>
        /// Builds the monitor-item submenu with the same styling as every other item.
        /// </summary>
        private static VisualizedMonitorMenuItem CreateVisualizedMonitorMenuItem(string header, VideoOSIconSourceBase iconSource, RoutedEventHandler handler)
        {
            VisualizedMonitorMenuItem menuItem = new VisualizedMonitorMenuItem();
            SetupMenuItem(menuItem, header, iconSource, handler);
            return menuItem;
        }

        /// <summary>
        /// Creates a plain item styled by SetupMenuItem.
        /// </summary>
        private static MenuItem CreateMenuItem(string header, VideoOSIconSourceBase iconSource, RoutedEventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            SetupMenuItem(menuItem, header, iconSource, handler);
            return menuItem;
        }

        /// <summary>
        /// Applies the shared font size and minimum width, wires the optional click handler, and
        /// sets the header and the optional icon.
        /// </summary>
        private static void SetupMenuItem(MenuItem menuItem, string header, VideoOSIconSourceBase iconSource, RoutedEventHandler handler)
        {
            menuItem.FontSize = _contextMenuFontSize;
            menuItem.MinWidth = _contextMenuMinWidth;
            if (handler != null)
                menuItem.Click += handler;

            // In right-to-left mode the header is drawn by a template with left-to-right text
            // aligned right; the template's text is fixed to the header passed here, so later
            // Header changes are not drawn in that mode.
            if (RtlUtility.SelectedFlowDirection == FlowDirection.RightToLeft)
            {
                DataTemplate t = new DataTemplate();
                t.VisualTree = new FrameworkElementFactory(typeof(TextBlock));
                t.VisualTree.SetValue(TextBlock.TextProperty, header);
                t.VisualTree.SetValue(FlowDirectionProperty, FlowDirection.LeftToRight);
                t.VisualTree.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                menuItem.HeaderTemplate = t;
            }
            // Header is always set as well; HandleConfigurationChanged and the send-to handler
            // compare the header text.
            menuItem.Header = header;
            Border border = new Border();
            bool iconSet = false;
            if (iconSource != null)
            {
                VideoOSIcon icon = new VideoOSIcon();
                icon.IconSource = iconSource;
                border.Child = icon;
                iconSet = true;
            }
            if (iconSet)
            {
                menuItem.Icon = border;
            }
        }

        #endregion

        #region private support

        /// <summary>
        /// Builds the "send view to" submenu: the primary screen, a separator if there are
        /// secondary screens, one entry per secondary screen, another separator and the
        /// floating-window entry. Screen entries carry their ScreenInfo in Tag for the hover
        /// marker.
        /// </summary>
        private MenuItem CreateMultiWindowMenuItem()
        {
            MenuItem topMenuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSendViewTo, null, null);

            IMultiWindowController multiWindowController = Workroom.WindowManager.ControllerManager.MultiWindowController;
            MenuItem menuItem = CreateMenuItem(multiWindowController.PrimaryScreen.DisplayName, null, MenuItem_SendViewToDisplayEvent);
            menuItem.Tag = multiWindowController.PrimaryScreen;
            menuItem.MouseEnter += MenuItem_MouseEnter;
            menuItem.MouseLeave += MenuItem_MouseLeave;
            topMenuItem.Items.Add(menuItem);
            // With two secondary screens the submenu holds primary, separator, two screens,
            // separator and floating window.
            if (multiWindowController.SecondaryScreens.Length > 0)
                topMenuItem.Items.Add(new Separator());
            foreach (var screen in multiWindowController.SecondaryScreens)
            {
                menuItem = CreateMenuItem(screen.DisplayName, null, MenuItem_SendViewToDisplayEvent);
                menuItem.Tag = screen;
                menuItem.MouseEnter += MenuItem_MouseEnter;
                menuItem.MouseLeave += MenuItem_MouseLeave;
                topMenuItem.Items.Add(menuItem);
            }

            // The floating-window entry has no Tag, so hovering it shows no marker, and its header
            // matches no screen in MenuItem_SendViewToDisplayEvent.
            topMenuItem.Items.Add(new Separator());
            //Finally add the option to send to a floating window.
            menuItem = CreateMenuItem(ViewsPanelControlResources.ContextMenuItemSendViewToFloatingWindow, null, MenuItem_SendViewToDisplayEvent);
            topMenuItem.Items.Add(menuItem);

            return topMenuItem;
        }

        /// <summary>
        /// Finds the item the Up or Down key should move to, only among realised containers. Down
        /// enters an expanded item's first child and climbs to ancestors' next siblings; Up goes to
        /// the previous sibling's deepest expanded last descendant or to the parent. Null means
        /// focus should leave the tree.
        /// </summary>
        private TreeViewItem FindNextFocusableItem(TreeViewItem currentItem, bool walkIntoSubtree, bool goingUp, TreeViewItem hasBeenAtTheBottom = null)
        {
            // Down on an expanded item with a realised first child goes to that child.
            if (!goingUp && walkIntoSubtree && currentItem != null && currentItem.IsExpanded)
            {
                if (currentItem.ItemContainerGenerator.ContainerFromIndex(0) is TreeViewItem firstSubItem)
                {
                    return firstSubItem;
                }
            }

            // A root item's parent is the TreeView itself, which is where the top and bottom rules
            // below apply.
            if (currentItem != null && ItemsControl.ItemsControlFromItemContainer(currentItem) is { } parent)
            {
                int index = parent.ItemContainerGenerator.IndexFromContainer(currentItem);
                int count = parent.Items.Count;
                if (parent is TreeView)
                {
                    // Up from the first root item returns null so the tree gives up focus; Down
                    // from the last root item stays put or returns the deep item the climb began
                    // from.
                    if (goingUp && index == 0)
                    {
                        // The tree view is the one to take keyboard focus then, returns null so it will take keyboard focus
                        return null;
                    }
                    //Move to previously selected item.
                    if (!goingUp && index == count - 1)
                    {
                        //No one at the bottom
                        if (hasBeenAtTheBottom != null)
                            return hasBeenAtTheBottom;
                        //This is the item at the bottom.
                        return currentItem;
                    }
                }
                // Example for Up: with siblings A (expanded, last child A2) and B, Up from B goes
                // to A2, since the loop descends through expanded items to their last child.
                if (goingUp)
                {
                    if (index > 0)
                    {
                        index--;
                        TreeViewItem item = parent.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                        if (item != null)
                        {
                            // The descent stops at a child container that is missing or whose node
                            // has no identifier.
                            while (item.IsExpanded && item.HasItems)
                            {
                                TreeViewItem subItem = item.ItemContainerGenerator.ContainerFromIndex(item.Items.Count - 1) as TreeViewItem;
                                TreeViewItemData tid = subItem?.DataContext as TreeViewItemData;
                                if (tid == null || tid.Identifier == null)
                                    break;
                                item = subItem;
                            }
                            return item;
                        }
                    }
                }
                else
                {
                    // Down skips indices with no realised container and returns the first sibling
                    // that has one.
                    index++;
                    while (index < count)
                    {
                        TreeViewItem next = parent.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                        if (next != null)
                            return next;
                        index++;
                    }
                }
                //Not found. Look further up if any and return its next it.
                TreeViewItem upList = parent as TreeViewItem;
                // No sibling fits here, so Up goes to the parent item and Down repeats the search
                // from the parent without entering its subtree again.
                if (upList != null)
                {
                    if (goingUp)
                        return upList;

                    //Do not walkIntoSubtree, since that must have been done already to get here.
                    if (hasBeenAtTheBottom == null)
                        return FindNextFocusableItem(upList, false, goingUp, currentItem);

                    return FindNextFocusableItem(upList, false, goingUp, hasBeenAtTheBottom);
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the visual tree below the given object for a ScrollViewer; returns null if none
        /// is found.
        /// </summary>
        private ScrollViewer FindScrollViewer(DependencyObject dependencyObject)
        {
            if (dependencyObject != null)
            {
                DependencyObject childDependencyObject = null;
                int count = VisualTreeHelper.GetChildrenCount(dependencyObject);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child is ScrollViewer)
                    {
                        childDependencyObject = child;
                        break;
                    }
                    childDependencyObject = FindScrollViewer(child);
                }
                if (childDependencyObject is ScrollViewer viewer)
                    return viewer;
            }
            return null;
        }

        /// <summary>
        /// Depth-first search of the visual tree for the TreeViewItem whose node's Identifier is
        /// the very same object as id; items not realised are not found.
        /// </summary>
        private TreeViewItem FindViewItemByIdentifier(DependencyObject dependencyObject, object id)
        {
            if (dependencyObject != null)
            {
                DependencyObject childDependencyObject = null;
                int count = VisualTreeHelper.GetChildrenCount(dependencyObject);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);

                    if (child is TreeViewItem tvi)
                    {
                        TreeViewItemData data = tvi.DataContext as TreeViewItemData;
                        // Reference equality is used, so a node rebuilt around a different object
                        // with the same Id does not match.
                        if (data != null && ReferenceEquals(data.Identifier, id))
                        {
                            childDependencyObject = child;
                            break;
                        }
                    }

                    //Continue down
                    childDependencyObject = FindViewItemByIdentifier(child, id);
                    if (childDependencyObject != null)
                        break;
                }

                if (childDependencyObject is TreeViewItem item)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Works out which commands apply to the selected node and sends them through
        /// SetCommandsEnableStatus; it also fills the shortcut box for ordinary views.
        /// </summary>
        private void UpdateToolbarCommands(TreeViewItemData selectedNode)
        {
            if (selectedNode == null)
            {
                // With no selection every command is disabled directly, without the
                // _allowToolButtonsStatusUpdate gate.
                _newGroupCommand.Enabled = _newViewCommand.Enabled =
                _pasteCommand.Enabled = _copyCommand.Enabled =
                _deleteCommand.Enabled = _renameCommand.Enabled = false;
                return;
            }

            Type clipBoardDataType = ApplicationController.Configuration.ViewGroupManager.GetClipBoardDataType();

            var configurationItem = selectedNode.Identifier as ConfigurationItemBase;
            // Depth comes from the same lookup as the owning view group and is compared with
            // ViewGroupManager.MaxLevels below.
            var viewGroup = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(configurationItem, out int depth);

            if (configurationItem == null)
            {
                // Nothing valid is selected
                SetCommandsEnableStatus(enableDeleteButton: false, enableRenameButton: false, enableNewGroupButton: false, enableNewViewButton: false, enableCopyButton: false, enablePasteButton: false);
            }
            else if (viewGroup is { ReadOnly: true })
            {
                // In a read-only view group only Copy stays on, and not for the view group root
                // itself.
                SetCommandsEnableStatus(enableDeleteButton: false, enableRenameButton: false, enableNewGroupButton: false, enableNewViewButton: false, enableCopyButton: !(configurationItem is ViewGroup), enablePasteButton: false);
            }
            else
            {
                if (configurationItem is ViewGroup)
                {
                    // Never allowed to rename, delete, add view or copy a view group
                    SetCommandsEnableStatus(enableDeleteButton: false, enableRenameButton: false, enableNewGroupButton: true, enableNewViewButton: false, enableCopyButton: false, enablePasteButton: (clipBoardDataType == typeof(Group)));
                }
                else if (configurationItem is Group)
                {
                    bool groupingAllowed = true;

                    // Below the depth limit a group takes new subgroups and any clipboard content;
                    // at the limit it takes no new group and only a copied View.
                    if (depth < ViewGroupManager.MaxLevels)
                    {
                        SetCommandsEnableStatus(enableDeleteButton: true, enableRenameButton: true, enableNewGroupButton: true, enableNewViewButton: groupingAllowed, enableCopyButton: true, enablePasteButton: (clipBoardDataType != null));
                    }
                    else
                    {
                        var canPaste = (clipBoardDataType == typeof(View));
                        SetCommandsEnableStatus(enableDeleteButton: true, enableRenameButton: true, enableNewGroupButton: false, enableNewViewButton: groupingAllowed, enableCopyButton: true, enablePasteButton: canPaste);
                    }
                }
                else if (configurationItem is View view && view.ViewType != View.ViewTypes.SmartWall)
                {
                    // Always allowed to perform delete, rename, copy, (paste view group) on views (free group, normal view)
                    bool canPaste = clipBoardDataType != null;
                    SetCommandsEnableStatus(enableDeleteButton: true      , enableRenameButton: true, enableNewGroupButton: false, enableNewViewButton: false, enableCopyButton: true, enablePasteButton: canPaste);
                }
                else
                {
                    SetCommandsEnableStatus(enableDeleteButton: false, enableRenameButton: false, enableNewGroupButton: false, enableNewViewButton: false, enableCopyButton: false, enablePasteButton: false);
                }
            }

            // Smart-wall views and other nodes get an empty, non-editable shortcut box.
            if (configurationItem is View v && v.ViewType != View.ViewTypes.SmartWall)
            {
                SetShortcutText(configurationItem.Shortcut);
                SetShortcutEditEnabled(true);
            }
            else
            {
                SetShortcutText(string.Empty);
                SetShortcutEditEnabled(false);
            }
        }

        /// <summary>
        /// Write-only switch used by UpdateTree around clearing the tree's items.
        /// </summary>
        private bool AllowToolButtonsStatusUpdate { set => _allowToolButtonsStatusUpdate = value; }

        /// <summary>
        /// Applies all six enabled states together, or none while the gate is closed.
        /// </summary>
        private void SetCommandsEnableStatus(bool enableDeleteButton, bool enableRenameButton, bool enableNewGroupButton, bool enableNewViewButton, bool enableCopyButton, bool enablePasteButton)
        {
            if (_allowToolButtonsStatusUpdate)
            {
                _deleteCommand.Enabled = enableDeleteButton;
                _renameCommand.Enabled = enableRenameButton;
                _newGroupCommand.Enabled = enableNewGroupButton;
                _newViewCommand.Enabled = enableNewViewButton;
                _copyCommand.Enabled = enableCopyButton;
                _pasteCommand.Enabled = enablePasteButton;
            }
        }

        /// <summary>
        /// Creates a uniquely named group under the given node, or under the selection when none is
        /// given, if that node is a ViewGroup or a Group; it then redraws, selects the new group
        /// and opens its name for editing.
        /// </summary>
        private void CreateNewGroup(TreeViewItemData item)
        {
            if (_viewsTreeView != null)
            {
                TreeViewItemData nodeToCreateGroupIn;
                if (item != null)
                {
                    nodeToCreateGroupIn = item;
                }
                else
                {
                    nodeToCreateGroupIn = SelectedItem;
                }

                if (nodeToCreateGroupIn != null)
                {
                    object configItem = nodeToCreateGroupIn.Identifier;
                    ConfigurationItemList groups = null;
                    // Names are made unique among the target's existing subgroups; for other node
                    // kinds the list stays null and the method returns below before adding.
                    if (configItem is ViewGroup viewGroup)
                    {
                        groups = viewGroup.Groups;
                    }
                    if (configItem is Group parentGroup)
                    {
                        groups = parentGroup.Groups;
                    }

                    string newGroupName = ViewsPanelControlResources.DefaultGroupName;
                    newGroupName = ViewGroupManager.CreateUniqueName(newGroupName, groups, typeof(Group));

                    var group = new Group(newGroupName);
                    if (configItem is ViewGroup)
                    {
                        ((ViewGroup)configItem).Groups.Add(group);
                    }
                    else if (configItem is Group newGroup)
                    {
                        newGroup.Groups.Add(group);
                    }
                    else
                    {
                        return;
                    }

                    ViewGroup vg = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(group);
                    // The parent is expanded and selected so the redraw restores it open and the
                    // new node can be found in it.
                    nodeToCreateGroupIn.IsExpanded = true;
                    nodeToCreateGroupIn.IsSelected = true;
                    // UpdateTree selects this group after the redraw started below.
                    _groupForSelectionPersistence = group;

                    //Do this last, for everything else must be done first, if any data is refreshed in the modified event. Which it is.
                    var args = new ViewGroupEventArgs(vg);
                    args.CustomData = this;
                    ApplicationController.ViewGroupModified(args);

                    // Edit mode is opened only if the redraw actually selected the new group's
                    // node.
                    nodeToCreateGroupIn = _viewsTreeView.SelectedItem as TreeViewItemData;
                    if (nodeToCreateGroupIn != null && nodeToCreateGroupIn.Identifier == group)
                    {
                        nodeToCreateGroupIn.IsSelected = true;
                        ViewsPanelTreeView.SetTextInEditMode(nodeToCreateGroupIn, true);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a node for editing if CanNodeTextBeEdited allows it; a view's header is reduced to
        /// its plain name first so the shortcut is not edited.
        /// </summary>
        private void RenameNode(TreeViewItemData nodeToRename)
        {
            if (nodeToRename != null && CanNodeTextBeEdited(nodeToRename))
            {
                if (nodeToRename.Identifier is ConfigurationItemBase cfgItem && cfgItem is View)
                {
                    nodeToRename.Header = cfgItem.DisplayName;
                }
                _isRenaming = true;
                ViewsPanelTreeView.SetTextInEditMode(nodeToRename, true);
            }
        }

        /// <summary>
        /// Deletes a group or view after confirmation, clears the view selection if the shown view
        /// is gone, redraws the view group and selects the former parent node. Only in Setup and
        /// never in read-only view groups.
        /// </summary>
        private void DeleteNode(TreeViewItemData deleteNode)
        {
            // shortcut key delete can be pressed without checking anything
            if (!AllowConfigurationChanges || Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                return;

            if (_viewsTreeView != null && deleteNode != null)
            {
                // Is allowed to delete node
                object deleteObj = deleteNode.Identifier;
                if (!(deleteObj is ConfigurationItemBase))
                {
                    return;
                }

                var deleteItemBase = deleteObj as ConfigurationItemBase;
                ViewGroup viewGroup = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(deleteItemBase);
                // Items outside any view group, or inside a read-only one, are never deleted.
                if (viewGroup == null || viewGroup.ReadOnly)
                {
                    return;
                }

                // The parent node and parent item are taken now, because the deleted item can no
                // longer be traced afterwards.
                TreeViewItemData selectNode = deleteNode.Parent;
                ConfigurationItemBase parentItem = ((ConfigurationItemBase)deleteObj).Parent;

                string nodeDisplayName = deleteNode.Header as string;
                // A top-level group hangs directly off the ViewGroup; nested groups and views hang
                // off a Group. Any other parent leaves the method without deleting.
                if (parentItem is ViewGroup)
                {
                    string confirmationMessageText = string.Format(CultureInfo.CurrentCulture, ViewsPanelControlResources.DeleteGroupConfirmationMessageBoxText, nodeDisplayName);
                    WpfMessageBoxResult answer = WpfMessageBox.Show((Window)null, confirmationMessageText, ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
                    if (answer != WpfMessageBoxResult.Yes)
                        return;

                    ((ViewGroup)parentItem).Groups.Remove(deleteObj);
                }
                else if (parentItem is Group)
                {
                    if (deleteObj is Group)
                    {
                        string confirmationMessageText = string.Format(CultureInfo.CurrentCulture, ViewsPanelControlResources.DeleteGroupConfirmationMessageBoxText, nodeDisplayName);
                        WpfMessageBoxResult answer = WpfMessageBox.Show(this, confirmationMessageText, ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
                        if (answer != WpfMessageBoxResult.Yes)
                            return;

                        ((Group)parentItem).Groups.Remove(deleteObj);
                    }
                    else if (deleteObj is View)
                    {
                        string confirmationMessageText = string.Format(CultureInfo.CurrentCulture, ViewsPanelControlResources.DeleteViewConfirmationMessageBoxText, nodeDisplayName);
                        WpfMessageBoxResult answer = WpfMessageBox.Show(this, confirmationMessageText, ViewsPanelControlResources.DeleteConfirmationMessageBoxTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
                        if (answer != WpfMessageBoxResult.Yes)
                            return;

                        ((Group)parentItem).Views.Remove(deleteObj);
                    }
                }
                else
                {
                    return;
                }

                // If the shown view was inside what was deleted, it is no longer in any view group
                // and is cleared.
                if (ViewSelector.SelectedView != null && ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(ViewSelector.SelectedView) == null)
                {
                    ViewSelector.SetSelectedView(null);
                }

                // The view group is looked up again from the parent, because the deleted item no
                // longer belongs to it.
                viewGroup = ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(parentItem);
                var args = new ViewGroupEventArgs(viewGroup);
                ApplicationController.ViewGroupModified(args);

                // The parent node is found again after the redraw and becomes the real or keyboard
                // selection.
                if (selectNode != null)
                {
                    SelectAndShowItem(selectNode.Identifier);
                }
                _viewsTreeView.Focus();
            }
        }

        /// <summary>
        /// Copies a group or ordinary view to the ViewGroupManager clipboard, then refreshes the
        /// toolbar so Paste reflects the new clipboard type.
        /// </summary>
        private void CopyNode(TreeViewItemData nodeToCopy)
        {
            if (!IsCopyFromAllowed(nodeToCopy))
                return;

            if (nodeToCopy.Identifier is not ConfigurationItemBase cfgItemToCopy) return;
            ApplicationController.Configuration.ViewGroupManager.CopyConfigItemToClipboard(cfgItemToCopy);
            UpdateToolbarCommands(nodeToCopy);
        }

        /// <summary>
        /// Pastes the clipboard into the node; what the paste does with the item depends on the
        /// ViewGroupManager.
        /// </summary>
        private void PasteNode(TreeViewItemData pasteToNode)
        {
            if (!IsPasteToAllowed(pasteToNode))
                return;

            if (pasteToNode.Identifier is not ConfigurationItemBase cfgItemToPasteTo) return;
            ApplicationController.Configuration.ViewGroupManager.PasteToConfigItemFromClipboard(cfgItemToPasteTo);
        }

        /// <summary>
        /// Copying needs Setup, a node, and either a Group or a view that is not a smart-wall view;
        /// view group roots and monitors cannot be copied.
        /// </summary>
        private bool IsCopyFromAllowed(TreeViewItemData node)
        {
            if (!AllowConfigurationChanges)
                return false;
            if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                return false;

            if (_viewsTreeView == null)
                return false;

            if (node == null)
                return false;

            bool allow = false;
            View view = node.Identifier as View;
            Group group = node.Identifier as Group;
            if (group != null)
                allow = true;
            else
                allow = view is { ViewType: not View.ViewTypes.SmartWall };
            return allow;
        }

        /// <summary>
        /// Pasting needs Setup and a node that is a Group, an ordinary View, or the root of a
        /// Normal view group. A smart-wall view or a monitor node returns false.
        /// </summary>
        private bool IsPasteToAllowed(TreeViewItemData node)
        {
            // shortcut key paste can be pressed without checking anything
            if (!AllowConfigurationChanges)
                return false;

            if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                return false;

            if (_viewsTreeView == null)
                return false;

            if (node == null)
                return false;

            View view = node.Identifier as View;
            Group group = node.Identifier as Group;
            ViewGroup viewGroup = node.Identifier as ViewGroup;

            // Non-group nodes fall back to the view group check; an ordinary view falls through to
            // the final return.
            if (group == null)
            {
                // Views not allowed to be parent to views, nor as parents of smartwall views
                if (view == null || view.ViewType == View.ViewTypes.SmartWall)
                    return viewGroup != null && viewGroup.ViewGroupType == ViewGroup.ViewGroupTypes.Normal;
            }

            // Allow paste to all groups
            return true;
        }

        /// <summary>
        /// Hit-test callback that keeps the first visual whose DataContext is a tree node and stops
        /// there; other visuals let the test continue.
        /// </summary>
        private HitTestResultBehavior DragHitTestResult(HitTestResult result)
        {
            if (result.VisualHit is FrameworkElement element)
            {
                if (element.DataContext is TreeViewItemData)
                {
                    _hitResult = element.DataContext as TreeViewItemData;
                    return HitTestResultBehavior.Stop;
                }
            }
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Finds the node's container and scrolls to it; it becomes the real selection only if the
        /// tree has none, otherwise only the keyboard selection and toolbar move to it.
        /// </summary>
        private void SelectAndShowItem(object id)
        {
            if (id != null)
            {
                TreeViewItem item = FindViewItemByIdentifier(_viewsTreeView, id);
                if (item != null)
                {
                    TreeViewItemData data = item.DataContext as TreeViewItemData;
                    item.BringIntoView();
                    if (_viewsTreeView.SelectedItem == null)
                    {
                        // select it if none has been selected already
                        if (data != null)
                            data.IsSelected = true;
                    }
                    else
                    {
                        KeyboardSelectedItem = item;
                        UpdateToolbarCommands(data);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the root level. With a changed view group only that group's root node is
        /// replaced or removed and the other roots are reused; without one all roots are rebuilt.
        /// With preserveTreeState, expansion, selection, name edits and an open context menu are
        /// carried across the rebuild.
        /// </summary>
        private void UpdateTree(bool preserveTreeState, ViewGroup changedViewGroup)
        {
            if (_viewsTreeView != null)
            {
                List<TreeViewItemData> rootLevelItems = new List<TreeViewItemData>();
                var state = new HashSet<object>();

                TreeViewItemData contextMenuTreeItemData = null;
                ContextMenu contextMenu = null;
                // State is saved before the items are replaced: the item with an open context
                // menu, the Ids of expanded nodes, and any open name edit, which is closed.
                if (preserveTreeState)
                {
                    if (_itemWithContextMenu != null)
                    {
                        contextMenuTreeItemData = _itemWithContextMenu.DataContext as TreeViewItemData;
                        ContextMenu cm = _itemWithContextMenu.ContextMenu;
                        if (cm != null && cm.IsOpen)
                            contextMenu = cm;
                    }
                    // Expansion is recorded by Id rather than by node, because the nodes are
                    // rebuilt.
                    SaveTreeState(_viewsTreeView.ItemsSource, ref state);
                    TreeViewItemData selectedItem = _viewsTreeView.SelectedItem as TreeViewItemData;
                    if (selectedItem != null)
                    {
                        if (ViewsPanelTreeView.GetTextInEditMode(selectedItem))
                        {
                            ViewsPanelTreeView.SetTextInEditMode(selectedItem, false);
                        }
                    }
                }
                //No need to refresh the whole tree if not needed.
                if (changedViewGroup == null)
                {
                    _viewsTreeView.ItemsSource = null;
                }
                // With a changed group the current root list is kept and edited in place;
                // otherwise the cleared source leaves a new empty list.
                if (_viewsTreeView.ItemsSource != null)
                    rootLevelItems = _viewsTreeView.ItemsSource as List<TreeViewItemData>;

                if (ApplicationController.Configuration != null)
                {
                    ConfigurationItemList viewGroups = new ConfigurationItemList(null);
                    if (changedViewGroup != null)
                    {
                        // A group still in the configuration is rebuilt; one no longer there was
                        // removed, so only its old node is dropped.
                        bool groupChanged = ApplicationController.Configuration.ViewGroupManager.HasViewGroup(changedViewGroup.Id);
                        // The smart-wall root is never rebuilt in this loop; the block further
                        // down handles it.
                        if (changedViewGroup != ApplicationController.VideoWallManager.SmartWallViewGroup && groupChanged)
                        {
                            viewGroups.Add(changedViewGroup);
                        }
                        else if (!groupChanged)
                        {
                            RemoveChangedViewGroup(changedViewGroup, rootLevelItems);
                        }
                    }
                    else
                    {
                        viewGroups = ApplicationController.Configuration.ViewGroupManager.ViewGroups;
                    }

                    foreach (ViewGroup viewGroup in viewGroups)
                    {
                        if (viewGroup.Visible)
                        {
                            // Any old node for the same group is removed first, so a group is
                            // listed once.
                            RemoveChangedViewGroup(viewGroup, rootLevelItems);
                            var viewGroupTreeViewItem = new TreeViewItemData(viewGroup, ViewsTreeSortComparer.ViewGroupName(viewGroup.DisplayName), true, null, viewGroup.AutomationId);

                            // Roots of editable groups get the edit menu only in Setup.
                            if (AllowConfigurationChanges && !viewGroup.ReadOnly)
                                viewGroupTreeViewItem.ContextMenu = _viewGroupModificationContextMenu;
                            if (viewGroup.ReadOnly)
                                TreeViewProperties.SetNodeImage(viewGroupTreeViewItem, _viewGroupReadOnlyImage);
                            else
                                TreeViewProperties.SetNodeImage(viewGroupTreeViewItem, _viewGroupImage);

                            rootLevelItems.Add(viewGroupTreeViewItem);
                        }
                    }

                    // The smart-wall root is rebuilt on a full rebuild or when it was the changed
                    // group, and only when a video wall exists.
                    if (changedViewGroup == ApplicationController.VideoWallManager.SmartWallViewGroup || changedViewGroup == null)
                    {
                        if (changedViewGroup != null)
                            RemoveChangedViewGroup(changedViewGroup, rootLevelItems);

                        if (ApplicationController.VideoWallManager != null && ApplicationController.VideoWallManager.HasVideoWall)
                        {
                            var videoWalls = ApplicationController.VideoWallManager.GetVideoWalls();
                            if (videoWalls != null)
                            {
                                ViewGroup viewGroup = ApplicationController.VideoWallManager.SmartWallViewGroup;
                                var viewGroupTreeViewItem = new TreeViewItemData(viewGroup, ViewsTreeSortComparer.ViewGroupName(ViewsTreeSortComparer._smartWallName), true, null, viewGroup.AutomationId);
                                TreeViewProperties.SetNodeImage(viewGroupTreeViewItem, _viewGroupReadOnlyImage);

                                rootLevelItems.Add(viewGroupTreeViewItem);
                            }
                        }
                    }
                }

                // If we don't sort the configuration items, the automation test usually fail, even if we click the refresh configuration items button
                rootLevelItems.Sort(_nodeComparer);

                // Roots are sorted before display; while the tree's items are detached the gate
                // blocks command updates, and it is opened again before the new items are
                // attached.
                AllowToolButtonsStatusUpdate = false;
                _viewsTreeView.ItemsSource = null;
                AllowToolButtonsStatusUpdate = true;
                _viewsTreeView.ItemsSource = rootLevelItems;

                // Expansion is restored first so the nodes that the selection needs exist; a group
                // kept for selection wins over the shown view.
                if (preserveTreeState)
                {
                    LoadTreeState(_viewsTreeView.ItemsSource, state);
                    if (_groupForSelectionPersistence != null)
                    {
                        TreeViewItemData tree = GetTreeNodeWithGroup(_groupForSelectionPersistence);
                        if (tree != null)
                        {
                            tree.IsSelected = true;
                        }
                    }
                    else 
                    {
                        TreeViewItemData tree = GetTreeNodeWithView(ViewSelector.SelectedView);
                        if (tree != null)
                        {
                            tree.IsSelected = true;
                        }
                    }
                    // An open context menu is bound to the rebuilt node, so its commands act on
                    // current data.
                    if (contextMenuTreeItemData != null && contextMenu != null)
                    {
                        object contextMenuIdentifier = contextMenuTreeItemData.Identifier;
                        TreeViewItem treeViewItem = FindViewItemByIdentifier(_viewsTreeView, contextMenuIdentifier);
                        if (treeViewItem != null)
                        {
                            _itemWithContextMenu = treeViewItem;
                            contextMenu.DataContext = _itemWithContextMenu.DataContext;
                        }
                    }
                }

                // The kept group is used by one rebuild only.
                _groupForSelectionPersistence = null;
            }
            // The toolbar always follows the selection left after the rebuild.
            UpdateToolbarCommands(_viewsTreeView.SelectedItem as TreeViewItemData);
        }

        /// <summary>
        /// Removes the first root node whose ViewGroup has the given Id; compared by Id, so another
        /// object for the same group also matches.
        /// </summary>
        internal static void RemoveChangedViewGroup(ViewGroup changedViewGroup, List<TreeViewItemData> items)
        {
            TreeViewItemData treeViewItemDataForRemoval = null;
            foreach (TreeViewItemData item in items)
            {
                if (item.Identifier is ViewGroup viewGroup && viewGroup.Id == changedViewGroup.Id)
                {
                    treeViewItemDataForRemoval = item;
                    break;
                }
            }
            if (treeViewItemDataForRemoval != null)
            {
                items.Remove(treeViewItemDataForRemoval);
            }
        }

        /// <summary>
        /// Supplies the children of an expanded node, sorted: video walls with at least one monitor
        /// under the smart-wall root, groups under a view group, subgroups then views under a
        /// group, and monitors showing a view under a video wall.
        /// </summary>
        private List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> subItems = new List<TreeViewItemData>();
            if (args != null && args.Data != null)
            {
                object identifier = args.Data.Identifier;
                TreeViewItemData parent = args.Data;
                // The smart-wall root is matched by reference before the general ViewGroup case,
                // which it would otherwise fall into.
                if (identifier == (object)ApplicationController.VideoWallManager.SmartWallViewGroup)
                {
                    List<VideoWall> videoWalls = ApplicationController.VideoWallManager.GetVideoWalls();
                    foreach (VideoWall videoWall in videoWalls)
                    {
                        if (videoWall.Monitors.Count > 0)
                        {
                            var videoWallItem = new TreeViewItemData(videoWall, videoWall.Name, true, parent, null);
                            TreeViewProperties.SetNodeImage(videoWallItem, _smartWallImage);

                            subItems.Add(videoWallItem);
                        }
                    }
                }
                else if (identifier is ViewGroup)
                {
                    // A view group's direct children are groups only; views always sit inside a
                    // group.
                    ViewGroup viewGroup2 = (ViewGroup)identifier;
                    //Add groups
                    foreach (Group group in viewGroup2.Groups)
                    {
                        string groupName = group.DisplayName;
                        var groupItem = new TreeViewItemData(group, groupName, true, parent);
                        if (AllowConfigurationChanges && !viewGroup2.ReadOnly)
                            groupItem.ContextMenu = _groupModificationContextMenu;

                        if (viewGroup2.ReadOnly)
                            TreeViewProperties.SetNodeImage(groupItem, _groupReadOnlyImage);
                        else
                            TreeViewProperties.SetNodeImage(groupItem, _groupImage);

                        subItems.Add(groupItem);
                    }

                }
                else if (identifier is Group)
                {
                    Group group3 = (Group)identifier;
                    // Nested groups have no ReadOnly flag here, so the state is inherited from the
                    // nearest view group above.
                    bool isReadOnly = FindReadOnlyStateOfViewGroup(parent);
                    //Add Groups
                    foreach (Group group in group3.Groups)
                    {
                        var groupItem = new TreeViewItemData(group, group.DisplayName, true, parent);

                        if (AllowConfigurationChanges && !isReadOnly)
                            groupItem.ContextMenu = _groupModificationContextMenu;

                        if (isReadOnly)
                            TreeViewProperties.SetNodeImage(groupItem, _groupReadOnlyImage);
                        else
                            TreeViewProperties.SetNodeImage(groupItem, _groupImage);

                        subItems.Add(groupItem);
                    }

                    //Add Views
                    foreach (View view in group3.Views)
                    {
                        string nodeDisplayName = view.DisplayName;
                        string nameWithShortcut = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(nodeDisplayName, view.Shortcut);

                        var viewItem = new TreeViewItemData(view, nameWithShortcut, false, parent);

                        // In Setup, views get the edit or read-only menu; outside Setup they get
                        // the select and send-to menu.
                        if (AllowConfigurationChanges)
                            viewItem.ContextMenu = isReadOnly ? _viewModificationReadOnlyContextMenu : _viewModificationContextMenu;
                        else if (!AllowConfigurationChanges)
                            viewItem.ContextMenu = _viewNormalContextMenu;

                        if (isReadOnly)
                        {
                            TreeViewProperties.SetNodeImage(viewItem, view.ViewLayout.IconSource);
                            TreeViewProperties.SetLockOverlayVisibility(viewItem, Visibility.Visible);
                        }
                        else
                        {
                            TreeViewProperties.SetNodeImage(viewItem, view.ViewLayout.IconSource);
                        }

                        // The sort tag carries name and shortcut for the node comparer.
                        var tag = new DefaultComparableTreeViewItemTag(view.DisplayName, view.Shortcut);
                        TreeNodeSortComparer.SetCompareTag(viewItem, tag);
                        subItems.Add(viewItem);
                    }
                }
                else if (identifier is VideoWall)
                {
                    VideoWall videoWall = (VideoWall)identifier;
                    List<Monitor> monitors = ApplicationController.VideoWallManager.GetMonitors(videoWall.Id);
                    if (monitors != null)
                    {
                        foreach (Monitor monitor in monitors)
                        {
                            // Monitors without a View are not listed.
                            if (monitor.View is View monitorView)
                            {
                                var viewItem = new TreeViewItemData(monitor, monitor.Name, false, parent);

                                if (!AllowConfigurationChanges)
                                    viewItem.ContextMenu = _viewNormalContextMenu;

                                TreeViewProperties.SetNodeImage(viewItem, _smartWallMonitorImage);

                                var tag = new DefaultComparableTreeViewItemTag(monitor.Name, monitorView.Shortcut);
                                TreeNodeSortComparer.SetCompareTag(viewItem, tag);
                                subItems.Add(viewItem);
                            }
                        }
                    }
                }
            }

            // All kinds of children use the same comparer as the root level.
            subItems.Sort(_nodeComparer);
            return subItems;
        }

        /// <summary>
        /// Returns the ReadOnly flag of the nearest ViewGroup at or above the node; a null node or
        /// a chain without a ViewGroup counts as read-only.
        /// </summary>
        internal static bool FindReadOnlyStateOfViewGroup(TreeViewItemData @group)
        {
	        if (@group == null)
	        {
		        return true;
	        }
	        if (@group.Identifier is ViewGroup viewGroup)
	        {
		        return viewGroup.ReadOnly;
	        }

	        // recursively check all parent groups for readonly value
	        TreeViewItemData parent = @group.Parent;
	        while (parent != null)
	        {
                if (parent.Identifier is ViewGroup parentViewGroup)
                {
                    return parentViewGroup.ReadOnly;
                }
                parent = parent.Parent;
	        }

            return true;
        }

        /// <summary>
        /// Finds a view's node by building its chain of ancestors and walking down from the roots,
        /// expanding each ancestor on the way. A Normal view uses its Parent chain; a SmartWall
        /// view uses its monitor, the monitor's video wall and the parent of the wall's group.
        /// </summary>
        private TreeViewItemData GetTreeNodeWithView(View view)
        {
            if (_viewsTreeView != null && view != null)
            {
                List<object> objectList = new List<object>();
                // For view V in group G in view group R the list is [V, G, R], and the loop below
                // walks it from R down.
                if (view.ViewType == View.ViewTypes.Normal)
                {
                    ConfigurationItemBase configurationItem = view.Parent;
                    objectList.Add(view);
                    while (configurationItem != null)
                    {
                        objectList.Add(configurationItem);
                        configurationItem = configurationItem.Parent;
                    }
                }
                else if (view.ViewType == View.ViewTypes.SmartWall)
                {
                    Monitor monitor = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(view.Id);
                    if (monitor != null)
                    {
                        objectList.Add(monitor);
                        VideoWall videoWall = monitor.Parent;
                        if (videoWall != null)
                        {
                            objectList.Add(videoWall);
                            if (videoWall.ViewGroup is Group vg)
                            {
                                ConfigurationItemBase parentItem = vg.Parent;
                                if (parentItem != null)
                                {
                                    objectList.Add(parentItem);
                                }
                            }
                        }
                    }
                }

                if (_viewsTreeView.ItemsSource is List<TreeViewItemData> treeViewItemData)
                {
                    // Walking from the end starts at the root; each level searches only the
                    // children of the node found above it.
                    for (int index = objectList.Count - 1; index >= 0; --index)
                    {
                        object identifier = objectList[index];
                        TreeViewItemData parent = null;
                        foreach (TreeViewItemData node in treeViewItemData)
                        {
                            // Video walls and monitors also match by Id, because their objects can
                            // be replaced by a reload while the Id stays the same.
                            if (ReferenceEquals(node.Identifier, identifier) ||
                                ((identifier is VideoWall && node.Identifier is VideoWall node1 && node1.Id == ((VideoWall)identifier).Id)
                                || (identifier is Monitor && node.Identifier is Monitor node2 && node2.Id == ((Monitor)identifier).Id)))
                            {
                                // Every matched ancestor except the view itself and the monitor is
                                // expanded; layout is updated so its children exist before the
                                // next level.
                                if (!ReferenceEquals(node.Identifier, view))
                                {
                                    if (!(identifier is Monitor && node.Identifier is Monitor monitorNode && monitorNode.Id == ((Monitor)identifier).Id))
                                    {
                                        if (node.IsExpanded == false)
                                        {
                                            node.IsExpanded = true;
                                            _viewsTreeView.UpdateLayout();
                                        }
                                    }
                                }
                                // A monitor node is the smart-wall view's node, so the walk ends
                                // as soon as it is found.
                                if (identifier is Monitor && node.Identifier is Monitor && ((Monitor)node.Identifier).Id == ((Monitor)identifier).Id)
                                    return node;
                                parent = node;
                                break;
                            }
                        }
                        if (parent == null)
                            break;
                        if (ReferenceEquals(parent.Identifier, view))
                            return parent;
                        // Continue among the matched node's children; when a level has no match
                        // the walk stops and null is returned.
                        treeViewItemData = parent.SubItems;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetTreeNodeWithView along the group's Parent chain, expanding each ancestor
        /// and returning the group's node, or null if a level is missing.
        /// </summary>
        private TreeViewItemData GetTreeNodeWithGroup(Group group)
        {
            if (_viewsTreeView != null && group != null)
            {
                List<object> objectList = new List<object>();
                ConfigurationItemBase configurationItem = group.Parent;
                objectList.Add(group);
                while (configurationItem != null)
                {
                    objectList.Add(configurationItem);
                    configurationItem = configurationItem.Parent;
                }

                if (_viewsTreeView.ItemsSource is List<TreeViewItemData> treeViewItemData)
                {
                    for (int index = objectList.Count - 1; index >= 0; --index)
                    {
                        object identifier = objectList[index];
                        TreeViewItemData parent = null;
                        foreach (TreeViewItemData node in treeViewItemData)
                        {
                            if (ReferenceEquals(node.Identifier, identifier))
                            {
                                if (!ReferenceEquals(node.Identifier, group))
                                {
                                    node.IsExpanded = true;
                                    _viewsTreeView.UpdateLayout();
                                }
                                parent = node;
                                break;
                            }
                        }
                        if (parent == null)
                            break;
                        if (ReferenceEquals(parent.Identifier, group))
                            return parent;
                        treeViewItemData = parent.SubItems;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reports whether a node for the view group can be reached through expanded nodes only;
        /// collapsed branches are not searched.
        /// </summary>
        private bool IsViewGroupVisible(ViewGroup group, IEnumerable collection)
        {
            bool groupVisible = false;
            if (group != null && collection != null)
            {
                foreach (TreeViewItemData item in collection)
                {
                    if (item != null)
                    {
                        if (ReferenceEquals(item.Identifier, group))
                        {
                            groupVisible = true;
                            break;
                        }

                        if (item.IsExpanded)
                        {
                            groupVisible = IsViewGroupVisible(group, item.SubItems);
                            if (groupVisible)
                                break;
                        }
                    }
                }
            }
            return groupVisible;
        }

        /// <summary>
        /// Collects into result the Ids of every expanded node, descending only into expanded
        /// nodes, so LoadTreeState can expand the same items after a rebuild.
        /// </summary>
        internal void SaveTreeState(IEnumerable items, ref HashSet<object> result)
        {
            if (items != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    if (item.IsExpanded)
                    {
                        object identifier = item.Identifier;
                        if (identifier is ConfigurationItemBase)
                        {
                            // Configuration items, video walls and server groups each give their
                            // own id field.
                            result.Add(((ConfigurationItemBase)identifier).Id);
                        }
                        else if (identifier is VideoWall)
                        {
                            result.Add(((VideoWall)identifier).Id);
                        }
                        else if (identifier is VideoOS.Shared.ServerAPI.Group)
                        {
                            result.Add(((VideoOS.Shared.ServerAPI.Group)identifier).GroupId);
                        }
                        SaveTreeState(item.SubItems, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Expands every node whose Id was saved and descends into its children; it stops at once
        /// when nothing was saved.
        /// </summary>
        internal void LoadTreeState(IEnumerable items, HashSet<object> state)
        {
            if (items != null && state != null && state.Count > 0)
            {
                foreach (TreeViewItemData item in items)
                {
                    object identifier = item.Identifier;
                    Guid id = Guid.Empty;
                    if (identifier is ConfigurationItemBase)
                    {
                        id = ((ConfigurationItemBase)identifier).Id;
                    }
                    else if (identifier is VideoWall)
                    {
                        id = ((VideoWall)identifier).Id;
                    }
                    else if (identifier is VideoOS.Shared.ServerAPI.Group)
                    {
                        id = ((VideoOS.Shared.ServerAPI.Group)identifier).GroupId;
                    }

                    // A node with no recognised id keeps Guid.Empty and is never expanded.
                    if (id != Guid.Empty && state.Contains(id))
                    {

                        item.IsExpanded = true;
                        // Layout is updated after expanding so the children exist before the
                        // recursion reads SubItems.
                        _viewsTreeView.UpdateLayout();
                        LoadTreeState(item.SubItems, state);
                    }
                }
            }
        }

        /// <summary>
        /// Visible when a layout with this CustomId has a valid plugin license, otherwise
        /// Collapsed, which also covers ids that match no layout.
        /// </summary>
        private Visibility IsViewLayoutLicenseOk(Guid viewLayoutCustomId)
        {
            for (int i = 0; i < ApplicationController.ViewLayouts.Count; i++)
            {
                var viewLayout = (ViewLayoutBase)ApplicationController.ViewLayouts[i];
                if (viewLayout.CustomId == viewLayoutCustomId && viewLayout.PluginLicenseOk)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Rebuilds the layout submenus of the group menu's "new view" item, the toolbar's new-view
        /// menu and the smart-wall "change layout" item. Groups are listed in
        /// ViewLayoutGroupComparer order, each with its licensed known layouts in
        /// ViewLayoutComparer order.
        /// </summary>
        private void UpdateLayoutContextMenu()
        {
            _newViewMenuItem.Items.Clear();
            _viewButtonContextMenu.Items.Clear();
            _changeViewLayoutMenuItem.Items.Clear();
            // The groups are copied into a list so they can be sorted without touching the
            // controller's collection.
            var viewLayoutGroups = new List<ViewLayoutGroup>(ApplicationController.ViewLayoutGroups.Values);
            viewLayoutGroups.Sort(new ViewLayoutGroupComparer());
            foreach (ViewLayoutGroup vlg in viewLayoutGroups)
            {
	            string layoutGroupName = vlg.Name;
                bool serverViewLayoutExists = false;
                // Each group gets three separate items, because one WPF element can have only one
                // parent menu.
                var newViewMenuItem = new MenuItem { Header = layoutGroupName };
                var newViewButtonItem = new MenuItem { Header = layoutGroupName };
                var changeLayoutMenuItem = new MenuItem { Header = layoutGroupName };

                var viewLayouts = new List<ViewLayoutBase>();
                for (int i = 0; i < ApplicationController.ViewLayouts.Count; i++)
                {
                    var viewLayout = (ViewLayoutBase)ApplicationController.ViewLayouts[i];
                    // Unknown layouts are never offered.
                    if (viewLayout is UnknownViewLayout)
                        continue;

                    if (viewLayout.ViewLayoutGroupId == vlg.Id)
                    {
                        //Check for product support
                        if (viewLayout.PluginLicenseOk)
                            viewLayouts.Add(viewLayout);
                    }
                }
                // Groups with no licensed layout get no entry in either new-view menu.
                if (viewLayouts.Count > 0)
                {
                    viewLayouts.Sort(new ViewLayoutComparer());
                    for (int i = 0; i < viewLayouts.Count; i++)
                    {
                        var menuItem = CreateMenuItem(viewLayouts[i].DisplayName, viewLayouts[i].IconSource, MenuItem_NewViewEvent);
                        menuItem.Tag = viewLayouts[i].CustomId;
                        menuItem.IsEnabled = viewLayouts[i].IsAllowedForNewViews;
                        newViewMenuItem.Items.Add(menuItem);

                        // The toolbar gets its own copy of the item, wired to the same handler.
                        menuItem = CreateMenuItem(viewLayouts[i].DisplayName, viewLayouts[i].IconSource, MenuItem_NewViewEvent);
                        menuItem.Tag = viewLayouts[i].CustomId;
                        menuItem.IsEnabled = viewLayouts[i].IsAllowedForNewViews;
                        newViewButtonItem.Items.Add(menuItem);

                        // Only layouts from the server are offered for changing a smart-wall
                        // layout, and a group appears in that menu only if it has one.
                        if (viewLayouts[i].Source == ViewLayoutBase.ViewLayoutSource.Server)
                        {
                            serverViewLayoutExists = true;
                            menuItem = CreateMenuItem(viewLayouts[i].DisplayName, viewLayouts[i].IconSource, MenuItem_ChangeViewLayoutEvent);
                            menuItem.Tag = viewLayouts[i].CustomId;
                            menuItem.IsEnabled = viewLayouts[i].IsAllowedForNewViews;
                            changeLayoutMenuItem.Items.Add(menuItem);
                        }
                    }
                    _viewButtonContextMenu.Items.Add(newViewButtonItem);
                    _newViewMenuItem.Items.Add(newViewMenuItem);
                }

                if (serverViewLayoutExists)
                {
                    _changeViewLayoutMenuItem.Items.Add(changeLayoutMenuItem);
                }
            }
        }

        /// <summary>
        /// Predefined layout groups come before custom ones; within each kind groups are ordered by
        /// name. For example a custom group compared with a predefined one returns 1, so the
        /// predefined group comes first.
        /// </summary>
        private class ViewLayoutGroupComparer : Comparer<ViewLayoutGroup>
        {
            public override int Compare(ViewLayoutGroup x, ViewLayoutGroup y)
            {
                bool isXPredefined = VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(x.Id);
                bool isYPredefined = VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroupConstants.PredefinedLayoutGroups.ContainsKey(y.Id);
                // Two groups with the same Id are compared by name only.
                if (x.Id != y.Id)
                {
                    if (isXPredefined)
                    {
                        if (!isYPredefined)
                        {
                            return -1;
                        }
                        return StringLogicalComparer.Compare(x.Name, y.Name);
                    }
                    if (isYPredefined)
                    {
                        return 1;
                    }
                }
                //Sort by size is not enough because that may differ between groups for custom layouts.
                return StringLogicalComparer.Compare(x.Name, y.Name);
            }
        }

        /// <summary>
        /// Orders layouts by Size, smaller first, and by display name when sizes are equal.
        /// </summary>
        private class ViewLayoutComparer : Comparer<ViewLayoutBase>
        {
            public override int Compare(ViewLayoutBase x, ViewLayoutBase y)
            {
                if (x.Size < y.Size) return -1;
                if (x.Size > y.Size) return 1;

                //Sort by name if same size
                return StringLogicalComparer.Compare(x.DisplayName, y.DisplayName);
            }
        }

        /// <summary>
        /// Re-attaches the video wall handlers, rebuilds the tree, disables the commands, and
        /// updates the menus for licenses and for the actions available.
        /// </summary>
        private void HandleConfigurationChanged()
        {
            if (ApplicationController.Configuration != null && ApplicationController.VideoWallManager != null)
            {
                // Each handler is removed before being added, so repeated configuration changes
                // leave one subscription each.
                ApplicationController.VideoWallManager.OnMonitorChanged -= _videoWallManager_OnMonitorChanged;
                ApplicationController.VideoWallManager.OnVideoWallChanged -= _videoWallManager_OnVideoWallChanged;
                ApplicationController.VideoWallManager.OnVideoWallLoaded -= _videoWallManager_OnVideoWallLoaded;

                ApplicationController.VideoWallManager.OnMonitorChanged += _videoWallManager_OnMonitorChanged;
                ApplicationController.VideoWallManager.OnVideoWallChanged += _videoWallManager_OnVideoWallChanged;
                ApplicationController.VideoWallManager.OnVideoWallLoaded += _videoWallManager_OnVideoWallLoaded;
            }

            // A full rebuild that does not restore expansion, since the configuration may be
            // entirely new.
            UpdateTree(false, null);
            // All commands start disabled until a node is selected.
            SetCommandsEnableStatus(enableDeleteButton: false, enableRenameButton: false, enableNewGroupButton: false, enableNewViewButton: false, enableCopyButton: false, enablePasteButton: false);

            // Each layout item is shown only if its license is valid now, and a layout group's
            // item only if at least one of its layouts is shown.
            foreach (MenuItem menuItem in _newViewMenuItem.Items)
            {
                var visibility = Visibility.Collapsed;
                foreach (MenuItem subItem in menuItem.Items)
                {
                    var itemVisibility = IsViewLayoutLicenseOk((Guid)subItem.Tag);
                    subItem.Visibility = itemVisibility;
                    if (itemVisibility == Visibility.Visible)
                        visibility = Visibility.Visible;
                }
                menuItem.Visibility = visibility;
            }
            // The "new view" item is disabled when there are no layout groups at all.
            if (_newViewMenuItem.Items.Count == 0)
            {
                _newViewMenuItem.IsEnabled = false;
            }
            else
                _newViewMenuItem.IsEnabled = true;

            foreach (MenuItem menuItem in _viewButtonContextMenu.Items)
            {
                var visibility = Visibility.Collapsed;
                foreach (MenuItem subItem in menuItem.Items)
                {
                    var itemVisibility = IsViewLayoutLicenseOk((Guid)subItem.Tag);
                    subItem.Visibility = itemVisibility;
                    if (itemVisibility == Visibility.Visible)
                    {
                        visibility = Visibility.Visible;
                    }
                }
                menuItem.Visibility = visibility;
            }

            //Update Multiwindow menu
            var availableOpenFullScreenAction = ActionsManager.GetAction(typeof(MultiWindowOpenFullScreenWindowAction));
            // Screen entries are enabled only if the open-full-screen action exists and the
            // floating entry only if the open-floating action exists; entries are matched by
            // header text.
            var availableOpenFloatingAction = ActionsManager.GetAction(typeof(MultiWindowOpenFloatingWindowAction));
            var currentMultiWindowController = Workroom.WindowManager.ControllerManager.MultiWindowController;

            //Must use _viewNormalContextMenu.MultiWindowMenuItem if reloading camera menu because is created new on display setting changed.
            for (int i = 0; i < _multiWindowMenuItem.Items.Count; i++)
            {
                if (_multiWindowMenuItem.Items[i] is MenuItem)
                {
                    MenuItem menuItem = (MenuItem)_multiWindowMenuItem.Items[i];
                    string displayName = (string)menuItem.Header;
                    // The floating entry is identified by its translated header text.
                    if (displayName == ViewsPanelControlResources.ContextMenuItemSendViewToFloatingWindow)
                    {
                        menuItem.IsEnabled = availableOpenFloatingAction != null;
                    }
                    if (displayName == currentMultiWindowController.PrimaryScreen.DisplayName)
                    {
                        menuItem.IsEnabled = availableOpenFullScreenAction != null;
                    }
                    // Secondary screens are matched by display name like the primary screen.
                    foreach (var screenInfo in currentMultiWindowController.SecondaryScreens)
                    {
                        if (displayName == screenInfo.DisplayName)
                        {
                            menuItem.IsEnabled = availableOpenFullScreenAction != null;
                        }
                    }
                }
            }
        }

        #endregion private support

        #endregion
    }
}
