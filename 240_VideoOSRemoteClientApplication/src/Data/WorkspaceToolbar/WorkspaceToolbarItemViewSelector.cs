/*
 * Provides a workspace toolbar item that shows a tree of views and smart wall monitors for the
 * user to pick from, and keeps that tree in step with the workroom's selected view. The
 * constructor subscribes to workspace, configuration, view group, view selector, search and video
 * wall events; most of these either recompute the item's visibility through UpdateState or rebuild
 * the tree through UpdateViewsList, and Dispose detaches the same handlers. Selection flows both
 * ways: picking a node asks the workroom's ViewSelector to switch view, and a change of selected
 * view is mapped back to a tree node by FindViewNodeVisitor. Search requests raised for the
 * workspace toolbar are passed on to registered listeners.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Workspaces;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public class WorkspaceToolBarItemViewSelector : WorkspaceToolbarItem
    {
        /// <summary>
        /// Created at the end of the constructor, released and set to null in Dispose; exposed
        /// through Search.
        /// </summary>
        private VideoOS.RemoteClient.Application.UI.Search.SearchViewModel _searchViewModel;
        /// <summary>
        /// Filled through AddSearchRequestedListener; each entry gets NotifySearchRequested when
        /// the application controller raises a search of type WorkspaceToolBar.
        /// </summary>
        private readonly LiveInstanceCollection<ISearchRequestedListener> _searchRequestListeners;

        public WorkspaceToolBarItemViewSelector([NotNull] ITabWorkroom workroom, [NotNull] ISearchManager searchManager)
            : base(workroom)
        {
            searchManager.NullCheck(nameof(searchManager));

            _searchRequestListeners = new LiveInstanceCollection<ISearchRequestedListener>();

            // Every handler attached here is removed again in Dispose, so any handler added here
            // also needs a matching removal there.
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            ControllerManager.ApplicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            ControllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            ControllerManager.ApplicationController.ViewGroupAddedEvent += ApplicationController_ViewGroupAddedEvent;
            ControllerManager.ApplicationController.ViewGroupRemovedEvent += ApplicationController_ViewGroupRemovedEvent;
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;

            // SearchRequested is reached through the concrete ApplicationController type, so the
            // search subscription only exists when the controller is that type.
            if (ControllerManager.ApplicationController is ApplicationController applicationController)
            {
                applicationController.SearchRequested += ApplicationControllerSearchRequested;
            }

            // Video wall handlers are attached only when both a configuration and a video wall
            // manager exist; when they are missing at this point, the configuration-changed
            // handler attaches them later.
            if (Application.ControllerManager.ApplicationController.Configuration != null &&
                Application.ControllerManager.ApplicationController.VideoWallManager != null)
            {
                Application.ControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded += VideoWallManager_OnVideoWallLoaded;
                Application.ControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged += VideoWallManager_OnMonitorChanged;
                Application.ControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged += VideoWallManager_OnVideoWallChanged;
            }

            Title = string.Empty;
            Tooltip = VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources.Strings.ViewSelectorTooltip;

            // UpdateViewsList runs here while ViewTree is still null, so the first tree is built
            // with no node selected.
            UpdateState();
            UpdateViewsList();
            _searchViewModel = new VideoOS.RemoteClient.Application.UI.Search.SearchViewModel(searchManager, Workroom, true);
        }

        private bool _disposed;

        /// <summary>
        /// The _disposed flag makes the handler removal run at most once; base.Dispose is called on
        /// every call either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;

                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                ControllerManager.ApplicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
                ControllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
                ControllerManager.ApplicationController.ViewGroupAddedEvent -= ApplicationController_ViewGroupAddedEvent;
                ControllerManager.ApplicationController.ViewGroupRemovedEvent -= ApplicationController_ViewGroupRemovedEvent;
                ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;

                if (ControllerManager.ApplicationController is ApplicationController applicationController)
                {
                    applicationController.SearchRequested -= ApplicationControllerSearchRequested;
                }

                if (Application.ControllerManager.ApplicationController.VideoWallManager != null)
                {
                    Application.ControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded -= VideoWallManager_OnVideoWallLoaded;
                    Application.ControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged -= VideoWallManager_OnMonitorChanged;
                    Application.ControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged -= VideoWallManager_OnVideoWallChanged;
                }

                if (_searchViewModel != null)
                {
                    _searchViewModel.Dispose();
                    _searchViewModel = null;
                }
            }

            base.Dispose(disposing);
        }
        
        public VideoOS.RemoteClient.Application.UI.Search.SearchViewModel Search => _searchViewModel;

        private TreeViewModel _viewTree;

        /// <summary>
        /// Swapping the tree moves the SelectionChanged subscription from the old tree to the new
        /// one, so only the tree currently shown drives view selection.
        /// </summary>
        public TreeViewModel ViewTree
        {
            get => _viewTree;
            set
            {
                if (_viewTree != value)
                {
                    if (_viewTree != null)
                    {
                        _viewTree.SelectionChanged -= ViewTree_SelectionChanged;
                    }
                    _viewTree = value;
                    ViewTree.SelectionChanged += ViewTree_SelectionChanged;
                    OnPropertyChanged(nameof(ViewTree));
                }
            }
        }

        /// <summary>
        /// Registered listeners are the ones notified by ApplicationControllerSearchRequested.
        /// </summary>
        internal void AddSearchRequestedListener(ISearchRequestedListener listener)
        {
            _searchRequestListeners.Register(listener);
        }

        /// <summary>
        /// A different workspace item may or may not support the view selector, so visibility is
        /// recomputed.
        /// </summary>
        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// The handlers are removed before being added again so that an unchanged manager does not
        /// end up with each handler attached twice; the tree is then rebuilt for the new
        /// configuration.
        /// </summary>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            if (ControllerManager.ApplicationController.VideoWallManager != null)
            {
                ControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded -= VideoWallManager_OnVideoWallLoaded;
                ControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged -= VideoWallManager_OnMonitorChanged;
                ControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged -= VideoWallManager_OnVideoWallChanged;
            }
            if (ControllerManager.ApplicationController.Configuration != null && ControllerManager.ApplicationController.VideoWallManager != null)
            {
                ControllerManager.ApplicationController.VideoWallManager.OnVideoWallLoaded += VideoWallManager_OnVideoWallLoaded;
                ControllerManager.ApplicationController.VideoWallManager.OnMonitorChanged += VideoWallManager_OnMonitorChanged;
                ControllerManager.ApplicationController.VideoWallManager.OnVideoWallChanged += VideoWallManager_OnVideoWallChanged;
            }
            UpdateViewsList();
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
        {
            // dynamic monitor changes are handled by VideoWallManager.OnVideoWallChanged
            if (e.CustomData is ViewGroupChangedInfo info &&
                (info.ChangeType == ViewChangeType.ViewItemChange || info.ChangeType == ViewChangeType.MonitorViewChange))
            {
                return;
            }

            // Any other change type, or custom data that is not a ViewGroupChangedInfo, rebuilds
            // the whole tree.
            UpdateViewsList();
        }

        private void ApplicationControllerSearchRequested(object sender, VideoOS.UI.Common.Forms.EventArgs<ViewSearchRequestType> e)
        {
            // Requests of any other type are ignored by this item.
            if (e.Value == ViewSearchRequestType.WorkspaceToolBar)
            {
                foreach (var inputListener in _searchRequestListeners.GetInstances())
                {
                    inputListener.NotifySearchRequested();
                }
            }
        }

        private void ApplicationController_ViewGroupAddedEvent(object sender, ViewGroupEventArgs e)
        {
            UpdateViewsList();
        }

        private void ApplicationController_ViewGroupRemovedEvent(object sender, ViewGroupEventArgs e)
        {
            UpdateViewsList();
        }

        /// <summary>
        /// Keeps the tree's highlighted node matching a view change made elsewhere.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            if (ControllerManager != null && ControllerManager.ApplicationController != null)
            {
                SelectViewInViewTree(ViewSelector.SelectedView);
            }
        }

        /// <summary>
        /// The three video wall handlers hand the rebuild to RunOnCurrentSynchronizationContext
        /// rather than calling UpdateViewsList directly.
        /// </summary>
        private void VideoWallManager_OnVideoWallLoaded(object sender, EventArgs e)
        {
            Task.Factory.RunOnCurrentSynchronizationContext(() => UpdateViewsList());
        }

        private void VideoWallManager_OnMonitorChanged(object sender, EventArgs e)
        {
            Task.Factory.RunOnCurrentSynchronizationContext(() => UpdateViewsList());
        }

        private void VideoWallManager_OnVideoWallChanged(object sender, EventArgs e)
        {
            Task.Factory.RunOnCurrentSynchronizationContext(() => UpdateViewsList());
        }

        /// <summary>
        /// The tree is always replaced by a fresh TreeViewModel rather than updated in place.
        /// Selection is restored only when a tree existed before: on the constructor's call nothing
        /// is selected, while on a later rebuild the workroom's current view is searched for and
        /// selected again.
        /// </summary>
        private void UpdateViewsList()
        {
            var createNewObject = ViewTree == null;
            ViewTree = new TreeViewModel(new ViewPickerTreeFactory(Workroom));
            if (!createNewObject && Workroom.ViewSelector.SelectedView != null)
            {
                SelectViewInViewTree(Workroom.ViewSelector.SelectedView);
            }
        }

        /// <summary>
        /// Declared async void, so callers do not wait for the search; the node is assigned once
        /// the visitor, which may load children on the way, has finished. A null view clears the
        /// selection, and when no node matches, the assignment sets SelectedNode to null as well.
        /// </summary>
        private async void SelectViewInViewTree(View view)
        {
            if (ViewTree != null)
            {
                if (view != null)
                {
                    var visitor = new FindViewNodeVisitor(view);
                    ViewTree.SelectedNode = await visitor.Search(ViewTree.RootItems);
                }
                else
                {
                    ViewTree.SelectedNode = null;
                }
            }
        }

        /// <summary>
        /// The item is Hidden unless the current workspace item exists and reports
        /// IsViewSelectorSupported, in which case it is Enabled.
        /// </summary>
        private void UpdateState()
        {
            var state = State.Hidden;

            if (Workroom.WorkSpaceController.WorkSpaceItem != null &&
                Workroom.WorkSpaceController.WorkSpaceItem.IsViewSelectorSupported)
            {
                state = State.Enabled;
            }

            State = state;
        }

        /// <summary>
        /// A ViewNode yields its view directly and a SmartWallMonitorNode yields its monitor's
        /// view; any other node, such as a group, leaves view null so nothing is requested.
        /// </summary>
        private void ViewTree_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            View view = null;

            if (ViewTree.SelectedNode is ViewNode selectedViewNode)
            {
                view = selectedViewNode.View;
            }
            else if (ViewTree.SelectedNode is SmartWallMonitorNode selectedSmartWallMonitorNode)
            {
                view = selectedSmartWallMonitorNode.Monitor.View as View;
            }

            if (view != null)
            {
                if (!Workroom.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window))
                {
                    // if prompted to show unsaved changes and answered no, or canceled, the most recent view change didn't happen
                    Task.Run(() => { }).ContinueWith(t =>
                    {
                        // Execute this code after above async tasks complete
                        e.OldValue.IsSelected = true;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Walks the view tree looking for the node of one view, using a stack of the view's
        /// ancestors with the outermost on top. Each Visit override drills into a node only when it
        /// matches the top entry, popping that entry as it descends, so branches off the path are
        /// never loaded or expanded. A leaf match stores the node and sets IsCompleted.
        /// </summary>
        private class FindViewNodeVisitor : ViewTreeVisitorBase
        {
            private readonly View _soughtView;
            private readonly Stack<object> _parentStack; // Find all the items leading to this node, so that when we traverse
                                                         // the tree regions that don't contain this view are skipped.

            private TreeNodeBase _result;  // the final node

            /// <summary>
            /// The ancestor stack is built once here, so one visitor instance serves a single
            /// search.
            /// </summary>
            public FindViewNodeVisitor(View soughtView)
            {
                _parentStack= new Stack<object>();
                _soughtView = soughtView;
                FindViewParents(soughtView);
            }

            /// <summary>
            /// Returns null when no node matched.
            /// </summary>
            public async Task<TreeNodeBase> Search(IEnumerable<TreeNodeBase> rootNodes)
            {
                await rootNodes.Accept(this);
                return _result;
            }

            /// <summary>
            /// Matches by equality with the Group on top of the stack; a non-matching group node is
            /// neither loaded nor expanded.
            /// </summary>
            internal override async Task Visit(GroupNode node)
            {
                if (_parentStack.Count > 0)
                {
                    if (_parentStack.Peek() is Group nextGroup && nextGroup == node.Group)
                    {
                        await DrillDown(node);
                    }
                }
            }

            internal override async Task Visit(ViewGroupNode node)
            {
                if (_parentStack.Count > 0)
                {
                    if (_parentStack.Peek() is ViewGroup nextViewGroup && nextViewGroup == node.ViewGroup)
                    {
                        await DrillDown(node);
                    }
                }
            }

            /// <summary>
            /// A ViewNode never drills down; it only matches when the top entry is the sought view
            /// itself, which with the pushes in FindViewParents means all its ancestors have
            /// already been popped.
            /// </summary>
            internal override async Task Visit(ViewNode node)
            {
                if (_parentStack.Count > 0)
                {
                    if (_parentStack.Peek() is View nextView &&
                        nextView == node.View &&
                        _soughtView == nextView) // Match has to be exact for ViewNode
                    {
                        _result = node;
                        IsCompleted = true;
                    }
                }
                await base.Visit(node);
            }

            /// <summary>
            /// No stack entry is compared here; any smart wall group node is drilled into for a
            /// smart wall view, and the pop in DrillDown removes the top entry, which is the
            /// group's parent when one was pushed.
            /// </summary>
            internal override async Task Visit(SmartWallGroupNode smartWallGroupNode)
            {
                if (_soughtView.ViewType == View.ViewTypes.SmartWall)
                {
                    await DrillDown(smartWallGroupNode);
                }
            }

            /// <summary>
            /// Walls are matched by Id rather than by reference.
            /// </summary>
            internal override async Task Visit(SmartWallNode smartWallNode)
            {
                if (_parentStack.Count > 0)
                {
                    if (_parentStack.Peek() is RemoteClient.Data.VideoWall.VideoWall nextVideoWall &&
                        smartWallNode.VideoWall.Id == nextVideoWall.Id)
                    {
                        await DrillDown(smartWallNode);
                    }
                }
            }

            /// <summary>
            /// Monitors are matched by Id against the monitor pushed first by FindViewParents.
            /// </summary>
            internal override async Task Visit(SmartWallMonitorNode smartWallMonitorNode)
            {
                if (_parentStack.Count > 0)
                {
                    if (_parentStack.Peek() is RemoteClient.Data.VideoWall.Monitor nextVideoWallMonitors &&
                        smartWallMonitorNode.Monitor.Id == nextVideoWallMonitors.Id)
                    {
                        _result = smartWallMonitorNode;
                        IsCompleted = true;
                    }
                }
                await base.Visit(smartWallMonitorNode);
            }

            /// <summary>
            /// Pops the entry this node matched, loads its children and expands it, then visits the
            /// children only while entries remain. ConfigureAwait(true) resumes on the captured
            /// context before IsExpanded is set. Example: for a view V whose parent P has parent Q,
            /// the stack reads Q, P, V from the top; Q's node pops Q, P's node pops P, and V's node
            /// then matches the remaining entry.
            /// </summary>
            private async Task DrillDown(TreeNodeBase node)
            {
                if (_parentStack.Count > 0)
                {
                    _parentStack.Pop();
                }

                await node.EnsureChildrenLoadedAsync().ConfigureAwait(true);
                node.IsExpanded = true;
                if (_parentStack.Count > 0)
                {
                    await node.Children.Accept(this);
                }
            }

            /// <summary>
            /// For a normal view the stack holds the view and then each ancestor up its Parent
            /// chain, so the outermost ancestor ends on top. For a smart wall view it holds the
            /// monitor showing the view, the wall owning that monitor, and the parent of the wall's
            /// view group if that group is a Group. Any other view type leaves the stack empty, so
            /// no node matches and Search returns null.
            /// </summary>
            private void FindViewParents(Data.Configuration.View view)
            {
                if (view.ViewType == View.ViewTypes.Normal)
                {
                    var viewParent = view.Parent;
                    _parentStack.Push(view);
                    while (viewParent != null)
                    {
                        _parentStack.Push(viewParent);
                        viewParent = viewParent.Parent;
                    }
                }
                else if (view.ViewType == View.ViewTypes.SmartWall)
                {
                    // When no monitor shows this view, the stack stays empty and the search finds
                    // nothing.
                    RemoteClient.Data.VideoWall.Monitor monitor = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(view.Id);
                    if (monitor != null)
                    {
                        _parentStack.Push(monitor);
                        var videoWall = monitor.Parent;
                        if (videoWall != null)
                        {
                            _parentStack.Push(videoWall);
                            // The wall's view group is only followed further when it is a Group;
                            // otherwise only the wall and monitor are pushed.
                            var group = videoWall.ViewGroup as Group;
                            if (group != null)
                            {
                                var parent = group.Parent;
                                if (parent != null)
                                {
                                    _parentStack.Push(parent);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
