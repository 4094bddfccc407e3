/*
 * Builds and maintains the toolbar state that a workspace view binds to: two item lists, three
 * standalone items, and flags for setup mode, full screen, side pane and whether the toolbar shows
 * at all. The constructor subscribes to events on the workroom, its workspace controller, window
 * manager and view selector, builds the fixed items once, then publishes read-only snapshots of
 * the lists. Changes to the selected view, workspace or mode drop the plugin items and re-add
 * whatever the plugin manager now returns, then republish the snapshots. Any change that can
 * affect an item's Visible value, the side pane or full screen re-evaluates toolbar visibility,
 * and Close reverses every subscription and disposes the items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    public class WorkspaceToolbarViewModel : ViewModelBase
    {
        #region fields

        [NotNull]
        private readonly ISearchManager _searchManager;

        /// <summary>
        /// Mutable backing list for the action items, including plugin items added and removed at
        /// run time; bindings only see it through the ToolbarItemsActionList snapshot, so edits
        /// here stay invisible until UpdateToolBarItems runs.
        /// </summary>
        private readonly List<WorkspaceToolbarItem> _allToolbarItemsActionList = new List<WorkspaceToolbarItem>();

        /// <summary>
        /// Backing list for the left-side items, filled once in BuildAllToolBarItems and only
        /// emptied again in Close.
        /// </summary>
        private readonly List<WorkspaceToolbarItem> _allToolbarItemsLeftSide = new List<WorkspaceToolbarItem>();

        /// <summary>
        /// Supplies and refreshes the plugin toolbar items. It is not readonly because Close sets
        /// it to null after closing it, so no method that uses it may run after Close.
        /// </summary>
        [NotNull]
        private IMIPWorkspaceToolbarItemManager _drarivelWorkspaceToolbarItemManager;

        private bool _isInSetupMode;
        private bool _canShowPanel;
        private bool _isWorkspaceToolbarVisible;
        private bool _isPinned;
        private bool _isFullScreen;
        private bool _isSidePaneVisible;
        private bool _isViewDropDownOpen;

        private IWorkSpaceItem _selectedWorkspace;

        /// <summary>
        /// Snapshot handed to bindings; it is replaced as a whole rather than edited, so each
        /// change reaches the view as one property change.
        /// </summary>
        private ReadOnlyCollection<WorkspaceToolbarItem> _toolbarItemsActionList;
        private ReadOnlyCollection<WorkspaceToolbarItem> _toolbarItemsLeftSide;

        #endregion fields

        #region ctor

        /// <summary>
        /// Order matters here: Workroom must be set before BuildAllToolBarItems, which reads
        /// ApplicationController through it, and UpdateToolBarItems must run before
        /// UpdateIsWorkspaceToolbarVisible, which reads the published snapshots.
        /// </summary>
        public WorkspaceToolbarViewModel([NotNull]ITabWorkroom workroom, [NotNull]ISearchManager searchManager, [NotNull] IMIPWorkspaceToolbarItemManager drarivelWorkspaceToolbarItemManager)
        {
            workroom.NullCheck(nameof(workroom));
            searchManager.NullCheck(nameof(searchManager));
            drarivelWorkspaceToolbarItemManager.NullCheck(nameof(drarivelWorkspaceToolbarItemManager));

            _searchManager = searchManager;
            _drarivelWorkspaceToolbarItemManager = drarivelWorkspaceToolbarItemManager;

            Workroom = workroom;

            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent += WorkSpaceController_IsSidePaneVisibleChangedEvent;
            Workroom.CanShowSidePaneChanged += Workroom_CanShowSidePaneChanged;

            Workroom.WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;

            // Seeds full-screen state from the current window state, because
            // WindowStateChangedEvent only reports later changes.
            IsFullScreen = Workroom.WindowManager.WindowState == WindowStates.FullScreen;

            BuildAllToolBarItems();

            UpdateToolBarItems();
            UpdateIsSidePaneVisible();
            UpdateIsWorkspaceToolbarVisible();
        }


        #endregion ctor

        #region PublicProperties

        [NotNull]
        public ITabWorkroom Workroom { get; }

        [NotNull]
        private IApplicationController ApplicationController => Workroom.WindowManager.ControllerManager.ApplicationController;

        private IViewSelector ViewSelector => Workroom.ViewSelector;

        public ReadOnlyCollection<WorkspaceToolbarItem> ToolbarItemsActionList
        {
            get => _toolbarItemsActionList;
            set => SetProperty(ref _toolbarItemsActionList, value);
        }

        public ReadOnlyCollection<WorkspaceToolbarItem> ToolBarItemsLeftSide
        {
            get => _toolbarItemsLeftSide;
            set => SetProperty(ref _toolbarItemsLeftSide, value);
        }

        public WorkspaceToolBarItemSmartWallConnect SmartWallConnectToolBarItem { get; set; }

        public WorkspaceToolbarItemSetup SetupToolBarItem { get; set; }

        public bool IsInSetupMode
        {
            get => _isInSetupMode;
            set
            {
                // When SetProperty reports a change, the new mode is written to the controller.
                // The controller's state event then sets this property back to the same value, so
                // no further change is reported and the round trip ends.
                if (SetProperty(ref _isInSetupMode, value))
                    Workroom.WorkSpaceController.WorkSpaceState = IsInSetupMode ? WorkSpaceState.Setup : WorkSpaceState.Normal;
            }
        }
        
        public IWorkSpaceItem SelectedWorkspace
        {
            get => _selectedWorkspace;
            set
            {
                //I need the old workspace to subscribe to Property changed (eg IsSidePaneVisible)
                if (_selectedWorkspace != value)
                {
                    // Detaches from the previous workspace so that its IsSidePaneVisible changes
                    // stop driving this toolbar.
                    if (_selectedWorkspace != null)
                    {
                        _selectedWorkspace.PropertyChanged -= _selectedWorkspace_PropertyChanged;
                    }
                    _selectedWorkspace = value;
                    // Side pane and toolbar visibility are refreshed from the workroom before
                    // subscribing to the new workspace, so the flags match it even if it never
                    // raises PropertyChanged.
                    UpdateIsSidePaneVisible();
                    UpdateIsWorkspaceToolbarVisible();
                    if (_selectedWorkspace != null)
                    {
                        _selectedWorkspace.PropertyChanged += _selectedWorkspace_PropertyChanged;
                    }
                    OnPropertyChanged(nameof(SelectedWorkspace));
                }
            }
        }

        public bool IsSidePaneVisible
        {
            get => _isSidePaneVisible;
            set
            {
                // Plain comparison instead of SetProperty, because a real change must also show or
                // hide the side pane on the workroom. UpdateIsSidePaneVisible copies the
                // controller's value, so that value is pushed back to the workroom only when it
                // differs from the cached one.
                if (_isSidePaneVisible != value)
                {
                    _isSidePaneVisible = value;
                    if (_isSidePaneVisible)
                        Workroom.ShowSidePane();
                    else
                        Workroom.HideSidePane();

                    OnPropertyChanged(nameof(IsSidePaneVisible));
                    // The toggle depends on this flag, so its binding is notified as well.
                    OnPropertyChanged(nameof(IsSidePanelOpenToggleVisible));
                }
            }
        }

        public bool CanShowPanel
        {
            get => _canShowPanel;
            set
            {
                if (SetProperty(ref _canShowPanel, value))
                {
                    OnPropertyChanged(nameof(IsSidePanelOpenToggleVisible));
                }
            }
        }

        public bool IsWorkspaceToolbarVisible
        {
            get => _isWorkspaceToolbarVisible;
            set => SetProperty(ref _isWorkspaceToolbarVisible, value);
        }

        public bool IsPinned
        {
            get => _isPinned;
            set => SetProperty(ref _isPinned, value);
        }

        public bool IsFullScreen
        {
            get => _isFullScreen;
            set
            {
                if (SetProperty(ref _isFullScreen, value))
                {
                    OnPropertyChanged(nameof(IsSidePanelOpenToggleVisible));
                }
            }
        }

        public bool IsViewDropDownOpen
        {
            get => _isViewDropDownOpen;
            set => SetProperty(ref _isViewDropDownOpen, value);
        }

        /// <summary>
        /// Derived from three flags and not stored; each of their setters raises its change.
        /// Example: panel allowed, pane hidden and windowed gives true; entering full screen makes
        /// it false.
        /// </summary>
        public bool IsSidePanelOpenToggleVisible => CanShowPanel && !IsSidePaneVisible && !IsFullScreen;

        public WorkspaceToolBarItemFullScreen FullScreenToolBarItem { get; set; }

        #endregion PublicProperties

        #region LogicPiece

        private void BuildAllToolBarItems()
        {
            // A negative configured duration falls back to 5 seconds; otherwise the value is used
            // as given, so 0 yields a zero-length duration and 10 yields 10 seconds.
            var searchNotificationToastDuration = ClientApplicationConfiguration.Toast_FixedToastDurationSeconds < 0 ? TimeSpan.FromSeconds(5) 
                                                    : TimeSpan.FromSeconds(ClientApplicationConfiguration.Toast_FixedToastDurationSeconds);


            _allToolbarItemsLeftSide.Add(new WorkspaceToolBarItemViewSelector(Workroom, _searchManager));
            _allToolbarItemsLeftSide.Add(new WorkspaceToolbarItemSmartWallIndicator(Workroom));
            _allToolbarItemsLeftSide.Add(new WorkspaceToolBarItemReloadCameraViewItems(Workroom));

            // The block runs up to the brace after the comments item, so both the signature
            // verification item and the show comments item are added only when the application is
            // offline.
            if(ApplicationController.IsOffline)
            {
                _allToolbarItemsActionList.Add(
                    new WorkspaceToolbarItemSignatureVerification(Workroom)
                    {
                        OverflowNumericalValue = 9600
                    });

            _allToolbarItemsActionList.Add(
                    new WorkspaceToolbarItemShowComments(Workroom)
                {
                    OverflowNumericalValue = 9700
                });
            }

            _allToolbarItemsActionList.Add(
                new WorkspaceToolBarItemExportGroup(Workroom, searchNotificationToastDuration)
                {
                    OverflowNumericalValue = 9800
                });

            _allToolbarItemsActionList.Add(
                new WorkspaceToolBarItemEvidenceLockGroup(Workroom, searchNotificationToastDuration)
                {
                    OverflowNumericalValue = 9500
                });

            _allToolbarItemsActionList.Add(
                new WorkspaceToolBarItemSelectAll(Workroom)
                {
                    OverflowNumericalValue = 9900
                });

            _allToolbarItemsActionList.Add(
                new WorkspaceToolbarItemSearch(Workroom)
                {
                    OverflowNumericalValue = 9400
                }
            );


            _allToolbarItemsActionList.Add(
                new WorkspaceToolbarItemEdgeRetrieve(Workroom, searchNotificationToastDuration)
                {
                    OverflowNumericalValue = 9300
                }
            );
            
            // These three items stay out of both lists and are exposed as their own properties.
            // The full-screen item gets no Visible handler below, so it does not take part in
            // toolbar visibility.
            SmartWallConnectToolBarItem = new WorkspaceToolBarItemSmartWallConnect(Workroom);
            SetupToolBarItem = new WorkspaceToolbarItemSetup(Workroom);
            FullScreenToolBarItem = new WorkspaceToolBarItemFullScreen(Workroom);

            
            // Every item whose Visible can change the toolbar's visibility gets the same handler;
            // Close and RemoveDrarivelToolbarPlugins detach the same handler from the same items.
            SmartWallConnectToolBarItem.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged;
            SetupToolBarItem.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged;
            foreach (var toolbarItem in _allToolbarItemsActionList)
            {
                toolbarItem.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged;
            }
            foreach (var toolbarItem in _allToolbarItemsLeftSide)
            {
                toolbarItem.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged;
            }

            // Plugin definitions are loaded once here. The per-view plugin buttons are fetched
            // later in AddDrarivelToolbarPlugins.
            _drarivelWorkspaceToolbarItemManager.LoadWorkspaceToolbarPlugins(EnvironmentManager.Instance.AllPluginDefinitions);
        }

        /// <summary>
        /// Only Visible matters here; other binding-model changes are ignored.
        /// </summary>
        private void ToolbarItemBindingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
                UpdateIsWorkspaceToolbarVisible();
        }

        private void UpdateToolBarItems()
        {
            // ToList copies the backing lists, so later edits to them cannot change a snapshot
            // already handed to bindings.
            ToolbarItemsActionList = _allToolbarItemsActionList.ToList().AsReadOnly();
            ToolBarItemsLeftSide = _allToolbarItemsLeftSide.ToList().AsReadOnly();
        }

        private void WorkSpaceController_IsSidePaneVisibleChangedEvent(object sender, EventArgs e)
        {
            UpdateIsSidePaneVisible();
            UpdateIsWorkspaceToolbarVisible();
        }

        private void Workroom_CanShowSidePaneChanged(object sender, EventArgs e)
        {
            UpdateIsSidePaneVisible();
            UpdateIsWorkspaceToolbarVisible();
        }

        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            // Full screen counts toward toolbar visibility, so visibility is recomputed after the
            // flag changes.
            IsFullScreen = Workroom.WindowManager.WindowState == WindowStates.FullScreen;
            UpdateIsWorkspaceToolbarVisible();
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            UpdateDrarivelToolbarPlugins();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Mirrors the controller's state into the setup flag and then lets the plugin manager
            // refresh the state of its items for the new mode.
            IsInSetupMode = Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
            _drarivelWorkspaceToolbarItemManager.UpdateWorkspaceToolbarItemsState();
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            SelectedWorkspace = e.WorkSpaceItem;

            // Plugin items are rebuilt only when the newly selected workspace has the controller's
            // WsViewId; other workspaces keep the current action list.
            if (SelectedWorkspace.Id == WorkSpaceController.WsViewId)
            {
                UpdateDrarivelToolbarPlugins();
            }
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            if (SelectedWorkspace.Id == WorkSpaceController.WsViewId)
            {
                UpdateDrarivelToolbarPlugins();
            }
        }

        private void UpdateIsSidePaneVisible()
        {
            // IsSidePaneVisible is assigned first, so the workroom is shown or hidden before
            // CanShowPanel updates the toggle visibility.
            IsSidePaneVisible = Workroom.WorkSpaceController.IsSidePaneVisible;
            CanShowPanel = Workroom.CanShowSidePane;
        }

        private void UpdateDrarivelToolbarPlugins()
        {
            // Plugin items are always removed first; they are added back only when a view is
            // selected. So with no view, the action list holds just the fixed items.
            RemoveDrarivelToolbarPlugins();

            if (ViewSelector.SelectedView != null)
            {
                AddDrarivelToolbarPlugins();
            }

            UpdateIsWorkspaceToolbarVisible();
        }

        private void UpdateIsWorkspaceToolbarVisible()
        {
            // The toolbar shows if any single condition holds: full screen, side pane allowed, or
            // any item with Visible set. A null standalone item or collection counts as not
            // visible, so the check does not throw while those are unset.
            IsWorkspaceToolbarVisible = IsFullScreen || CanShowPanel
                                        || (SmartWallConnectToolBarItem?.BindingModel.Visible ?? false)
                                        || (SetupToolBarItem?.BindingModel.Visible ?? false)
            || (ToolBarItemsLeftSide?.Any(t => t.BindingModel.Visible) ?? false)
            || (ToolbarItemsActionList?.Any(t => t.BindingModel.Visible) ?? false);
        }

        private void RemoveDrarivelToolbarPlugins()
        {
            // Matches are gathered first and removed afterwards, because removing from a List
            // while a foreach is iterating over it throws.
            var handlersToRemove = new List<WorkspaceToolbarItem>();
            foreach (var item in _allToolbarItemsActionList)
            {
                if (item is WorkspaceToolBarItemDrarivelPlugin || item is WorkspaceToolBarItemDRARIVELGroup)
                {
                    handlersToRemove.Add(item);
                }
            }

            foreach (var item in handlersToRemove)
            {
                _allToolbarItemsActionList.Remove(item);
                // Detaching the handler keeps removed items from still triggering visibility
                // updates.
                item.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
            }
            // Clears the manager's own items after this class has stopped referencing them.
            _drarivelWorkspaceToolbarItemManager.ClearWorkspaceToolbarItems();

            UpdateToolBarItems();
        }

        private void AddDrarivelToolbarPlugins()
        {
            var handlers = _drarivelWorkspaceToolbarItemManager.GetWorkspaceToolbarItems();
            // Handlers are attached before the items are published, so a Visible change made by
            // the state update below is already observed.
            handlers.ForEach(x => x.BindingModel.PropertyChanged += ToolbarItemBindingModel_PropertyChanged);
            _allToolbarItemsActionList.AddRange(handlers);
            // Item state is refreshed after the items are added, and the snapshot is taken last so
            // bindings get the final list in a single update.
            _drarivelWorkspaceToolbarItemManager.UpdateWorkspaceToolbarItemsState();
            UpdateToolBarItems();
        }

        private void _selectedWorkspace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The workspace's property has the same name as this class's property, so nameof on
            // this class matches it. Only the side pane flags are refreshed here, not toolbar
            // visibility.
            if (e.PropertyName == nameof(IsSidePaneVisible))
            {
                UpdateIsSidePaneVisible();
            }
        }

        /// <summary>
        /// Undoes everything the constructor and later plugin updates attached. After this the
        /// manager field is null, so no event handler may run and no method may be called on this
        /// instance again.
        /// </summary>
        public void Close()
        {
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent -= WorkSpaceController_IsSidePaneVisibleChangedEvent;
            Workroom.CanShowSidePaneChanged -= Workroom_CanShowSidePaneChanged;

            Workroom.WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
            ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;

            _drarivelWorkspaceToolbarItemManager.Close();
            _drarivelWorkspaceToolbarItemManager = null;
            foreach (var toolbarItem in _allToolbarItemsActionList)
            {
                toolbarItem.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
                toolbarItem.Dispose();
            }
            _allToolbarItemsActionList.Clear();
            // Nulling the published snapshots tells bindings the lists are gone, after the items
            // in them have been disposed.
            ToolbarItemsActionList = null;

            foreach (var toolbarItem in _allToolbarItemsLeftSide)
            {
                toolbarItem.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
                toolbarItem.Dispose();
            }
            _allToolbarItemsLeftSide.Clear();
            ToolBarItemsLeftSide = null;

            // The full-screen item had no Visible handler attached, so it is only disposed.
            if (FullScreenToolBarItem != null)
            {
                FullScreenToolBarItem.Dispose();
                FullScreenToolBarItem = null;
            }
            if (SetupToolBarItem != null)
            {
                SetupToolBarItem.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
                SetupToolBarItem.Dispose();
                SetupToolBarItem = null;
            }
            if (SmartWallConnectToolBarItem != null)
            {
                SmartWallConnectToolBarItem.BindingModel.PropertyChanged -= ToolbarItemBindingModel_PropertyChanged;
                SmartWallConnectToolBarItem.Dispose();
                SmartWallConnectToolBarItem = null;
            }
            // Detaches from the last selected workspace; the field itself is left as it is.
            if (_selectedWorkspace != null)
            {
                _selectedWorkspace.PropertyChanged -= _selectedWorkspace_PropertyChanged;
            }
        }

        #endregion LogicPiece
    }
}
