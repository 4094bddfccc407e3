/*
 * Turns search results into a temporary view and shows it in a workroom's view selector. Open
 * builds a dynamic layout sized to the camera list, fills it with camera view items, and places
 * the view in one temporary view group shared by every instance. A static dictionary records the
 * single temporary view owned by each view selector. When the selector changes to a view outside
 * that group, or on Dispose, RemoveViewOrViewGroup removes this selector's view, and removes the
 * whole group once no other selector still uses it. SearchRequested forwards search requests to
 * the listeners registered through AddSearchRequestedListener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.UI.Search.resources;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public sealed class SearchViewModel : SearchViewModelBase, IDisposable
    {
        private readonly IControllerManager _controllerManager;
        private readonly LiveInstanceCollection<ISearchRequestedListener> _searchRequestListeners;
        /// <summary>
        /// Static, so it is shared by all instances: each view selector maps to the one temporary
        /// view it currently shows, and all of these views sit in the first group of
        /// _tempViewGroup.
        /// </summary>
        private static Dictionary<IViewSelector, View> _activeViewSelectors = new Dictionary<IViewSelector, View>();
        /// <summary>
        /// Created by the first Open and reset to null when the last selector's entry is removed;
        /// null means no temporary views exist.
        /// </summary>
        private static ViewGroup _tempViewGroup;
        private IWorkroom _workroom;

        private IViewSelector ViewSelector
        {
            get { return _workroom.ViewSelector; }
        }

        /// <summary>
        /// Initialize a new instance of the search view model.
        /// </summary>
        /// <param name="searchManager">The manager search component. Cannot be <c>null</c>.</param>
		/// <param name="workroom">The workroom to display the search result in. Cannot be <c>null</c>.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="searchManager"/> or <paramref name="workroom"/> is <c>null</c>.</exception>
        public SearchViewModel([NotNull]ISearchManager searchManager, [NotNull]IWorkroom workroom, bool enableOpenSmartMapCommand) : base(searchManager, string.Empty, false, enableOpenSmartMapCommand)
        {
            workroom.NullCheck(nameof(workroom));
            
            _workroom = workroom;
            _controllerManager = workroom.WindowManager.ControllerManager;

            _searchRequestListeners = new LiveInstanceCollection<ISearchRequestedListener>();
            
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            if (_tempViewGroup == null)
                return;

            // Selecting a view inside the temporary group keeps this selector's temporary view.
            // Selecting null or any other view discards it.
            if (e.View != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(e.View) == _tempViewGroup)
                return;

            if (_activeViewSelectors.TryGetValue(ViewSelector, out View viewToRemove))
            {
                RemoveViewOrViewGroup(viewToRemove);
            }
        }

        public sealed override void Dispose()
        {
            // ViewSelector reads through _workroom, so unsubscribing and cleanup must happen
            // before it is nulled. Clearing it also makes a second Dispose skip straight to the
            // base call.
            if (_workroom != null)
            {
                ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                RemoveViewOrViewGroup(ViewSelector.SelectedView);
                _workroom = null;
            }

            base.Dispose();
        }

        protected override void Open(List<SearchItemCamera> cameras)
        {
            base.Open(cameras);

            var viewLayout = new DynamicViewLayout(cameras.Count());
            // A null layout array ends the open before the dictionary or the group is touched.
            if (viewLayout.ViewLayoutArray == null)
                return;
            var view = new View(Strings.SearchTempViewName, viewLayout);

            // Replacing the previous view keeps at most one temporary view per selector in the
            // group.
            if (_activeViewSelectors.ContainsKey(ViewSelector))
            {
                ((Group)_tempViewGroup.Groups[0]).Views.Remove(_activeViewSelectors[ViewSelector]);
                _activeViewSelectors[ViewSelector] = view;
            }
            else
            {
                _activeViewSelectors.Add(ViewSelector, view);
            }

            var viewItemIndex = 0;
            foreach (var searchItemCamera in cameras)
            {
                // A null camera is skipped without advancing the index, so the next camera fills
                // that slot. Cameras beyond the layout size are ignored. For example, [A, null, B]
                // with size 2 puts A in slot 0 and B in slot 1.
                if (searchItemCamera == null || viewItemIndex >= viewLayout.Size)
                    continue;

                var viewItem = (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                viewItem.DefaultCameraId = searchItemCamera.Item.DeviceId;
                viewItem.CameraId = searchItemCamera.Item.DeviceId;
                // Without a display name on the generated item, the search item's name is stored
                // as the last known camera name.
                if (string.IsNullOrEmpty(viewItem.DisplayName))
                    viewItem.LastKnownDefaultCameraDisplayName = searchItemCamera.Item.Name;

                view.ViewItems.ReplaceAt(viewItemIndex, viewItem);

                viewItemIndex++;
            }

            // trigger a change in selected view no matter what
            ViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);

            // The first open creates the group with a single Group holding the view and registers
            // it with the view group manager. Later opens append to Groups[0] and report the
            // change with TemporaryViewGroup set.
            if (_tempViewGroup == null)
            {
                _tempViewGroup = new ViewGroup(Guid.NewGuid(), Strings.SearchTempViewDisplayName, ViewGroup.ViewGroupTypes.Normal, true, 0);
                var group = new Group(Strings.SearchTempViewGroupName);
                group.Views.Add(view);
                _tempViewGroup.Groups.Add(group);
                _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(_tempViewGroup);
            }
            else
            {
                ((Group)_tempViewGroup.Groups[0]).Views.Add(view);
                _controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs(_tempViewGroup)
                {
                    TemporaryViewGroup = true
                });
            }

            // The new view is selected only after it has been placed in the temporary group, so
            // the selection handler recognises it as temporary.
            ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
        }

        protected override void OpenHeaderItem(SearchItemHeader headerItem)
        {
            base.OpenHeaderItem(headerItem);

            // Only a header of the camera category opens anything here: at most MaxCamerasToOpen
            // camera items from the current session.
            if (headerItem.Category == ConfigurationSearchAdapter.Cameras)
            {
                Open(Session.Items.OfType<SearchItemCamera>().Take(MaxCamerasToOpen).ToList());
            }
        }

        protected override void OpenView(View view)
        {
            base.OpenView(view);

            ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
        }

        protected override void OnItemClicked(object focusedItem)
        {
            base.OnItemClicked(focusedItem);

            // A click opens the focused item as well as running the base handling.
            OpenItem(focusedItem);
        }

        public void SearchRequested()
        {
            // Each listener returned by the collection is notified in turn.
            foreach (ISearchRequestedListener listener in _searchRequestListeners.GetInstances())
            {
                listener.NotifySearchRequested();
            }
        }

        public void AddSearchRequestedListener([NotNull]ISearchRequestedListener listener)
        {
            _searchRequestListeners.Register(listener);
        }

        private void RemoveViewOrViewGroup(View viewToRemove)
        {
            if (_activeViewSelectors.ContainsKey(ViewSelector))
            {
                // A count of one means this selector is the last user, so the whole group leaves
                // the configuration and the static field is reset. Otherwise only its view is
                // removed and the modification is announced. In both cases the selector's entry is
                // dropped.
                if (_activeViewSelectors.Count == 1)
                {
                    _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_tempViewGroup);
                    _tempViewGroup = null;
                }
                else if (viewToRemove != null)
                {
                    ((Group)_tempViewGroup.Groups[0]).Views.Remove(viewToRemove);
                    _controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs(_tempViewGroup));
                }

                _activeViewSelectors.Remove(ViewSelector);
            }
        }

    }
}
