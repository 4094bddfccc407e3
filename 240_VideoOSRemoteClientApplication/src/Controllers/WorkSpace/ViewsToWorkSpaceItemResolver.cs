/*
 * Keeps a live map from each view to the workspace items currently showing it, so
 * LookupWorkSpaceItems can answer which items display a view. It follows the multi-window
 * controller: when a main, detached or embedded window manager appears, it subscribes to that
 * manager's workroom controller and maps every workroom; when one closes, it unsubscribes and
 * unmaps them. Each mapped workroom's selected-view and attached-view changes move its item from
 * the old view to the new one. All handlers, the lookup and Dispose share one lock, and the
 * private helpers rely on their callers holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    public class ViewsToWorkSpaceItemResolver : IViewsToWorkSpaceItemResolver, IDisposable
    {
        private bool _disposed;

        [NotNull] private readonly IMultiWindowController _multiWindowController;

        /// <summary>
        /// Keys are only ever Views, and each set holds distinct items. A key is removed as soon as
        /// its set empties. For example, items A and B both showing view V give V -&gt; {A, B};
        /// removing A leaves {B}, and removing B drops V entirely.
        /// </summary>
        private Dictionary<ConfigurationItemBase, HashSet<IWorkSpaceItem>> _viewsToWorkSpaces = new Dictionary<ConfigurationItemBase, HashSet<IWorkSpaceItem>>();
        /// <summary>
        /// Every window manager whose workroom controller is subscribed, kept so Dispose can
        /// unsubscribe from each of them.
        /// </summary>
        private HashSet<IWindowManager> _windowManagers = new HashSet<IWindowManager>();
        /// <summary>
        /// Single lock for both collections, taken by every event handler, by the lookup and by
        /// Dispose before touching them.
        /// </summary>
        private object _lock = new object();

        public ViewsToWorkSpaceItemResolver([NotNull] IMultiWindowController multiWindowController)
        {
            multiWindowController.NullCheck(nameof(multiWindowController));

            _multiWindowController = multiWindowController;
            // Only window-manager events raised after construction reach this object. Dispose
            // removes these four subscriptions.
            _multiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            _multiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
            _multiWindowController.DetachedViewWindowChangedEvent += MultiWindowController_DetachedViewWindowChangedEvent;
            _multiWindowController.EmbeddedWindowChangedEvent += MultiWindowController_EmbeddedWindowChangedEvent;
        }

        public IEnumerable<IWorkSpaceItem> LookupWorkSpaceItems([CanBeNull] ConfigurationItemBase view)
        {
            lock (_lock)
            {
                HashSet<IWorkSpaceItem> list;
                // A null view, or one that was never mapped, gives an empty sequence rather than
                // null.
                if (view != null && _viewsToWorkSpaces.TryGetValue(view, out list))
                {
                    // Hands out a copy taken under the lock, so callers may enumerate it while
                    // the map changes.
                    return list.ToList();
                }
                return Enumerable.Empty<IWorkSpaceItem>();
            }
        }

        /// <summary>
        /// Subscribes to the new manager's workroom controller, records the manager for Dispose,
        /// then maps the workrooms it already has.
        /// </summary>
        private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            lock (_lock)
            {
                e.MainWindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
                e.MainWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
                _windowManagers.Add(e.MainWindowManager);

                // Main-window workrooms that exist at creation are mapped and subscribed like
                // workrooms added later.
                foreach (var target in e.MainWindowManager.WorkroomController.Workrooms)
                {
                    AddWorkroom(target);
                }
            }
        }

        private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            lock (_lock)
            {
                e.MainWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
                e.MainWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
                // Undoes the created handler: stop listening for workroom additions and removals,
                // unmap and unsubscribe every current workroom, then forget the manager.
                RemoveWorkrooms(e.MainWindowManager.WorkroomController);
                _windowManagers.Remove(e.MainWindowManager);
            }
        }

        private void MultiWindowController_DetachedViewWindowChangedEvent(object sender, DetachedViewWindowChangedEventArgs e)
        {
            lock (_lock)
            {
                // One event covers both opening and closing a detached window; Closing selects
                // teardown, which mirrors the main-window destroyed handler.
                if (e.Closing)
                {
                    e.DetachedWindowInfo.WindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
                    e.DetachedWindowInfo.WindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
                    RemoveWorkrooms(e.DetachedWindowInfo.WindowManager.WorkroomController);
                    _windowManagers.Remove(e.DetachedWindowInfo.WindowManager);
                }
                else
                {
                    e.DetachedWindowInfo.WindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
                    e.DetachedWindowInfo.WindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
                    _windowManagers.Add(e.DetachedWindowInfo.WindowManager);

                    // Each existing workroom is mapped and subscribed exactly as AddWorkroom does
                    // it: by attached view, or else by selected view.
                    foreach (var target in e.DetachedWindowInfo.WindowManager.WorkroomController.Workrooms)
                    {
                        if (target.WorkSpaceItem.AttachedView != null)
                        {
                            AddWorkSpaceItemView(target.WorkSpaceItem, target.WorkSpaceItem.AttachedView);
                        }
                        else
                        {
                            AddWorkSpaceItemView(target.WorkSpaceItem, target.ViewSelector.SelectedView);
                        }
                        target.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
                        target.WorkSpaceItem.AttachedViewChangedEvent += WorkSpaceItem_AttachedViewChangedEvent;
                    }
                }
            }
        }

        private void MultiWindowController_EmbeddedWindowChangedEvent(object sender, EmbeddedWindowChangedEventArgs e)
        {
            lock (_lock)
            {
                // Same open and close handling as for detached windows, applied to the embedded
                // window's manager.
                if (e.Closing)
                {
                    e.WindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
                    e.WindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
                    RemoveWorkrooms(e.WindowManager.WorkroomController);
                    _windowManagers.Remove(e.WindowManager);
                }
                else
                {
                    e.WindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
                    e.WindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
                    _windowManagers.Add(e.WindowManager);

                    foreach (var target in e.WindowManager.WorkroomController.Workrooms)
                    {
                        if (target.WorkSpaceItem.AttachedView != null)
                        {
                            AddWorkSpaceItemView(target.WorkSpaceItem, target.WorkSpaceItem.AttachedView);
                        }
                        else
                        {
                            AddWorkSpaceItemView(target.WorkSpaceItem, target.ViewSelector.SelectedView);
                        }
                        target.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
                        target.WorkSpaceItem.AttachedViewChangedEvent += WorkSpaceItem_AttachedViewChangedEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Covers workrooms added later to any subscribed workroom controller.
        /// </summary>
        private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
        {
            lock (_lock)
            {
                AddWorkroom(e.AddedWorkroom);
            }
        }

        /// <summary>
        /// A workroom is mapped by its attached view; when that is null the selected view is used.
        /// </summary>
        private void AddWorkroom(Workroom.IWorkroom workroom)
        {
            if (workroom.WorkSpaceItem.AttachedView != null)
            {
                AddWorkSpaceItemView(workroom.WorkSpaceItem, workroom.WorkSpaceItem.AttachedView);
            }
            else
            {
                AddWorkSpaceItemView(workroom.WorkSpaceItem, workroom.ViewSelector.SelectedView);
            }
            workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            workroom.WorkSpaceItem.AttachedViewChangedEvent += WorkSpaceItem_AttachedViewChangedEvent;
        }

        private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
        {
            lock (_lock)
            {
                // Drops both view-change subscriptions that AddWorkroom made for this workroom.
                e.RemovedWorkroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                e.RemovedWorkroom.WorkSpaceItem.AttachedViewChangedEvent -= WorkSpaceItem_AttachedViewChangedEvent;
                // Removes by attached view, falling back to the selected view as when added.
                if (e.RemovedWorkroom.WorkSpaceItem.AttachedView != null)
                {
                    RemoveWorkSpaceItemView(e.RemovedWorkroom.WorkSpaceItem, e.RemovedWorkroom.WorkSpaceItem.AttachedView);
                }
                else
                {
                    RemoveWorkSpaceItemView(e.RemovedWorkroom.WorkSpaceItem, e.RemovedWorkroom.ViewSelector.SelectedView);
                }
            }
        }

        /// <summary>
        /// This takes the lock, like the other handlers. The cast assumes the sender is
        /// always a WorkroomViewSelector and throws otherwise.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            lock (_lock)
            {
                var viewSelector = (ViewSelection.WorkroomViewSelector)sender;
                IWorkSpaceItem workSpaceItem = viewSelector.Host.WorkSpaceItem;
                // Moves the item from the event's old view to the selector's current selection. A
                // null old view means only the add happens; a null selection means only the
                // removal.
                ReplaceWorkSpaceItemView(workSpaceItem, e.OldView, viewSelector.SelectedView);
            }
        }

        private void WorkSpaceItem_AttachedViewChangedEvent(object sender, AttachedViewChangedEventArgs e)
        {
            lock (_lock)
            {
                // The event carries both views, so the item moves from OldAttachedView to
                // NewAttachedView, with nulls skipped by the helpers.
                ReplaceWorkSpaceItemView(e.WorkSpaceItem, e.OldAttachedView, e.NewAttachedView);
            }
        }

        /// <summary>
        /// Called with the lock held when a window closes. For each workroom of the controller it
        /// reverses AddWorkroom: it drops both subscriptions and removes the item from its attached
        /// view, or from its selected view when there is no attached view.
        /// </summary>
        private void RemoveWorkrooms([NotNull] IWorkroomController workroomController)
        {
            foreach (var target in workroomController.Workrooms)
            {
                target.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                target.WorkSpaceItem.AttachedViewChangedEvent -= WorkSpaceItem_AttachedViewChangedEvent;

                if (target.WorkSpaceItem.AttachedView != null)
                {
                    RemoveWorkSpaceItemView(target.WorkSpaceItem, target.WorkSpaceItem.AttachedView);
                }
                else
                {
                    RemoveWorkSpaceItemView(target.WorkSpaceItem, target.ViewSelector.SelectedView);
                }
            }
        }

        /// <summary>
        /// A null view is ignored, so a workroom with neither an attached nor a selected view is
        /// never mapped. Because the value is a set, adding the same item to the same view twice
        /// leaves one entry.
        /// </summary>
        private void AddWorkSpaceItemView([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] View view)
        {
            if (view == null)
            {
                return;
            }

            HashSet<IWorkSpaceItem> list;
            if (_viewsToWorkSpaces.TryGetValue(view, out list))
            {
                list.Add(workSpaceItem);
            }
            else
            {
                _viewsToWorkSpaces.Add(view, new HashSet<IWorkSpaceItem> { workSpaceItem });
            }
        }

        private void RemoveWorkSpaceItemView([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] View view)
        {
            if (view == null)
            {
                return;
            }

            HashSet<IWorkSpaceItem> list;
            if (_viewsToWorkSpaces.TryGetValue(view, out list))
            {
                list.Remove(workSpaceItem);
                // Dropping the empty set keeps every key backed by at least one item. Removing an
                // item that is absent, or from an unmapped view, changes nothing.
                if (list.Count == 0)
                {
                    _viewsToWorkSpaces.Remove(view);
                }
            }
        }

        private void ReplaceWorkSpaceItemView([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] View oldView, [CanBeNull] View newView)
        {
            // Removal comes first so that when old and new are the same view the item stays
            // mapped. With V -> {A}, removing A drops V, and the add then restores V -> {A}.
            // Adding first would leave A unmapped.
            RemoveWorkSpaceItemView(workSpaceItem, oldView);
            AddWorkSpaceItemView(workSpaceItem, newView);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The body runs at most once, and only for Dispose(true); the flag is set before any
            // cleanup.
            if (!_disposed & disposing)
            {
                _disposed = true;

                // Detaching from the multi-window controller first means no further window open or
                // close events reach this object while it is being emptied.
                _multiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowController_MainUIWindowManagerCreatedEvent;
                _multiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowController_MainUIWindowManagerDestroyedEvent;
                _multiWindowController.DetachedViewWindowChangedEvent -= MultiWindowController_DetachedViewWindowChangedEvent;
                _multiWindowController.EmbeddedWindowChangedEvent -= MultiWindowController_EmbeddedWindowChangedEvent;

                lock (_lock)
                {
                    // Items are reached through the map, so attached-view subscriptions are
                    // removed for every item currently mapped to a view.
                    foreach (HashSet<IWorkSpaceItem> workSpaceItems in _viewsToWorkSpaces.Values)
                    {
                        foreach (var workSpaceItem in workSpaceItems)
                        {
                            workSpaceItem.AttachedViewChangedEvent -= WorkSpaceItem_AttachedViewChangedEvent;
                        }
                        workSpaceItems.Clear();
                    }

                    _viewsToWorkSpaces.Clear();

                    // Selected-view subscriptions are removed through each recorded manager's
                    // current workrooms, together with that manager's workroom-controller
                    // subscriptions.
                    foreach (var windowManager in _windowManagers)
                    {
                        foreach (var workroom in windowManager.WorkroomController.Workrooms)
                        {
                            workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                        }

                        windowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
                        windowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
                    }

                    _windowManagers.Clear();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
