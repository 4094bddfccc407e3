/*
 * Shows a side panel next to a camera view that lists recent access-control events for one
 * configured unit, together with its name, current state icon and command buttons. Init stores the
 * workroom, camera holder and add-in definition, calls LoadConfiguration to build the source,
 * event-type and command filters, and subscribes to selection, browse-mode, workspace,
 * access-control, configuration and time-zone events. Close removes those subscriptions and nulls
 * the same fields. Each event funnels into the Update methods: UpdateHeadline, UpdateEventList,
 * UpdateEvents, UpdateInfoText and UpdateCommands. Live events and search results both go through
 * AddAccessControlEventToList, which applies the filters and caps the bound collection. Selecting
 * a list item puts the camera holder into async browse at that event's time, and clearing the
 * selection returns it to live.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    public partial class ACAddInContentUserControl : ViewItemAddInContentUserControlBase
    {
        #region Private Fields

        // Settings.
        public const int MaxEventCount = 50;

        /// <summary>
        /// ContentWidth is both the preferred panel width and the base for item widths. The narrow
        /// width (170 - 24 = 146) is used in browse mode, where the vertical scrollbar is shown.
        /// The wide width (170 - 5 = 165) is used in live mode, where the scrollbar is hidden.
        /// </summary>
        public const int ContentWidth = 170;
        private const int ItemWidthNarrow = ContentWidth - 24;
        private const int ItemWidthWide = ContentWidth - 5;

        // Content holders.
        private IWorkroom _workroom;
        /// <summary>
        /// These references are assigned in Init and set to null in Close. The dispatcher callbacks
        /// check _cameraContentHolder for null, so work still queued after Close does nothing.
        /// </summary>
        private IControllerManager _controllerManager;
        private CameraContentHolder _cameraContentHolder;
        private ViewItemAddInDefinition _viewItemAddInDefinition;

        // System info.
        private AccessControlOperationableInstance _accessControlOperationableInstance;

        // Internal properties.
        private bool _reverseListOrder;
        /// <summary>
        /// Caches the last result of UpdateViewItemSelectedState so that UpdateEventList runs only
        /// when the selection actually flips. The value is copied into each item's
        /// UseHighlightSelection.
        /// </summary>
        private bool _viewItemSelectedState;
        /// <summary>
        /// Holds the most recent search. Its continuation compares itself against this field and
        /// drops results from a search that a later UpdateEvents call has replaced. Null means no
        /// search is pending, which UpdateInfoText needs before it shows the "no events" text.
        /// </summary>
        private Task<SearchEventsResult> _currentSearchEventsTask;

        // List of events.
        private readonly ObservableCollection<AccessControlEventViewModel> _accessControlEvents =
            new ObservableCollection<AccessControlEventViewModel>();

        // Event filters.
        private readonly List<Guid> _sourceIdFilter = new List<Guid>();
        /// <summary>
        /// Both lists are rebuilt by LoadConfiguration. The source ids feed the search query and
        /// the per-event check. The event-type ids are checked only in AddAccessControlEventToList,
        /// so search results are filtered by type after they are fetched.
        /// </summary>
        private readonly List<Guid> _eventTypeIdFilter = new List<Guid>();
        /// <summary>
        /// The configured subset of the unit's supported commands, passed to
        /// BuildAccessControlCommands in UpdateCommands.
        /// </summary>
        private readonly List<AccessControlCommandType> _activeCommands = new List<AccessControlCommandType>();

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new AccessControl view item control.
        /// </summary>
        public ACAddInContentUserControl()
        {
            InitializeComponent();
            // The list box is bound to the shared collection. UpdateEvents detaches it briefly and
            // binds it again.
            _eventsListBox.ItemsSource = _accessControlEvents;
        }

        #endregion

        #region ViewItemAddInContentUserControl overrides

        /// <summary>
        /// Only the width is fixed. The height is given as zero.
        /// </summary>
        public override Size PreferredSize => new Size(ContentWidth, 0);

        /// <summary>
        /// Initialize the view item add-in control.
        /// </summary>
        /// <param name="workroom">Workroom.</param>
        /// <param name="contentHolderBase">Content holder.</param>
        /// <param name="viewItemAddInDefinition">View item add-in content definition.</param>
        public override void Init(IWorkroom workroom, ContentHolderBase contentHolderBase, ViewItemAddInDefinition viewItemAddInDefinition)
        {
            // The arguments are validated before any field is set. The cast of contentHolderBase
            // further down throws InvalidCastException unless it is a CameraContentHolder.
            workroom.NullCheck(nameof(workroom));
            contentHolderBase.NullCheck(nameof(contentHolderBase));
            viewItemAddInDefinition.NullCheck(nameof(viewItemAddInDefinition));

            _workroom = workroom;
            _controllerManager = workroom.WindowManager.ControllerManager;
            _cameraContentHolder = (CameraContentHolder)contentHolderBase;
            _viewItemAddInDefinition = viewItemAddInDefinition;

            // Runs after the fields are assigned because it reads _controllerManager, _workroom
            // and _cameraContentHolder. Configuration is not loaded yet at this point, so if this
            // triggers UpdateEventList the list stays hidden. The Loaded handler refreshes it
            // later.
            UpdateViewItemSelectedState();
            LoadConfiguration();

            // Register for global view item selection event.
            _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged += GlobalViewSelection_SelectedViewItemChangedEvent;
            // Register for event browse mode change.
            _cameraContentHolder.AsyncBrowseModeChangedEvent += _cameraContentHolder_AsyncBrowseModeChangedEvent;

            // Register for workspace controller events.
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;

            // Register for AccessControlManager events.
            AccessControlManager.Instance.AccessControlEventOccurred += Instance_AccessControlEventOccurred;
            // The three access-control handlers queue their work on the Dispatcher and re-check
            // _cameraContentHolder and the live state before touching the UI.
            AccessControlManager.Instance.AccessControlStatesChanged += Instance_AccessControlStatesChanged;
            AccessControlManager.Instance.AccessControlStatesInvalidated += Instance_AccessControlStatesInvalidated;

            // Register for configuration changes.
            _viewItemAddInDefinition.ConfigurationChanged += _viewItemAddInDefinition_ConfigurationChanged;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
        }

        /// <summary>
        /// This method is invoked when the this view item/content holder is removed.
        /// Implementing code should release all resources.
        /// On return the content holder should be removed to create a new one.
        /// </summary>
        public override void Close()
        {
            // Unregister for global view item selection event.
            _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged -= GlobalViewSelection_SelectedViewItemChangedEvent;
            // Unregister for event browse mode change.
            _cameraContentHolder.AsyncBrowseModeChangedEvent -= _cameraContentHolder_AsyncBrowseModeChangedEvent;

            // Unregister for workspace controller events.
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            // Every subscription made in Init is removed here. The control would otherwise keep
            // receiving global events after it has been removed.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;

            // Unregister for AccessControlManager events.
            AccessControlManager.Instance.AccessControlEventOccurred -= Instance_AccessControlEventOccurred;
            AccessControlManager.Instance.AccessControlStatesChanged -= Instance_AccessControlStatesChanged;
            AccessControlManager.Instance.AccessControlStatesInvalidated -= Instance_AccessControlStatesInvalidated;

            // Unregister for configuration changes.
            _viewItemAddInDefinition.ConfigurationChanged -= _viewItemAddInDefinition_ConfigurationChanged;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;

            // Nulling the fields makes queued callbacks that test _cameraContentHolder skip their
            // work. UpdateInfoText returns early because _controllerManager is null.
            _workroom = null;
            _controllerManager = null;
            _cameraContentHolder = null;
            _viewItemAddInDefinition = null;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Event handler for when the control is loaded.
        /// </summary>
        private void ACAddInContentUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Performs a full refresh. UpdateInfoText runs after UpdateEvents so that a pending
            // search suppresses the "no events" message until its results arrive.
            UpdateHeadline();
            UpdateEventList();
            UpdateEvents();
            UpdateInfoText();
            UpdateCommands();
        }

        /// <summary>
        /// The add-in contributes no items to the content holder toolbar.
        /// </summary>
        public override Collection<ContentHolderToolbarItemBase> GetAddInToolBarItems(IToolbarAppState toolBarAppState)
        {
            return new Collection<ContentHolderToolbarItemBase>();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // A change in workspace state (for example entering or leaving setup) can change
            // whether the list, the search and the commands apply, so everything is refreshed.
            UpdateHeadline();
            UpdateEventList();
            UpdateEvents();
            UpdateInfoText();
            UpdateCommands();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Switching between live and playback mode has the same effect: the list is hidden
            // outside live mode and commands are built only in live mode.
            UpdateHeadline();
            UpdateEventList();
            UpdateEvents();
            UpdateInfoText();
            UpdateCommands();
        }

        private void GlobalViewSelection_SelectedViewItemChangedEvent(object sender, Controllers.ViewSelection.SelectedViewItemChangedEventArgs e)
        {
            // Only updates the cached selection flag. The list is refreshed only if the flag
            // changed.
            UpdateViewItemSelectedState();
        }

        private void _cameraContentHolder_AsyncBrowseModeChangedEvent(object sender, EventArgs e)
        {
            // The layout always follows the browse mode. Events are reloaded only when returning
            // to live mode. In browse mode UpdateEvents would clear the list, so it is skipped to
            // keep the events the user is browsing.
            UpdateEventList();
            if (_cameraContentHolder.AsyncBrowseMode == false)
            {
                UpdateEvents();
            }

            UpdateInfoText();
        }

        private void Instance_AccessControlEventOccurred(object sender, AccessControlEventOccurredEventArgs e)
        {
            // A new live event is added, with animation, only in live mode and only while the user
            // is not browsing. Events arriving in browse mode are not shown until the next reload.
            Dispatcher.BeginInvokeOrCall(() =>
            {
                if (_cameraContentHolder != null && _workroom.WorkSpaceController.IsLive && _cameraContentHolder.AsyncBrowseMode == false)
                {
                    AddAccessControlEventToList(e.AccessControlEvent, true);
                    UpdateInfoText();
                }
            });
        }

        private void Instance_AccessControlStatesChanged(object sender, AccessControlStatesChangedEventArgs e)
        {
            Dispatcher.BeginInvokeOrCall(() =>
            {
                // The headline state is fetched again only if one of the changed states belongs to
                // this panel's unit.
                if (_cameraContentHolder != null && _workroom.WorkSpaceController.IsLive && _accessControlOperationableInstance != null)
                {
                    if (e.ChangedStates.Any(acsc => acsc.AccessControlOperationableInstance == _accessControlOperationableInstance))
                    {
                        UpdateHeadline();
                    }
                }
            });
        }

        private void Instance_AccessControlStatesInvalidated(object sender, AccessControlStatesInvalidatedEventArgs e)
        {
            Dispatcher.BeginInvokeOrCall(() =>
            {
                if (_cameraContentHolder != null && _workroom.WorkSpaceController.IsLive &&
                    _accessControlOperationableInstance != null && e.AccessControlSystem == _accessControlOperationableInstance.AccessControlSystemManager)
                {
                    // An empty invalidation list is treated as covering the whole system.
                    // Otherwise the headline refreshes only when this unit is listed.
                    if (e.InvalidatedOperationableInstances.Any() == false || e.InvalidatedOperationableInstances.Contains(_accessControlOperationableInstance))
                    {
                        UpdateHeadline();
                    }
                }
            });
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, Managers.TimeZone.TimeZoneChangedEventArgs e)
        {
            // Only the displayed time text of existing items is recomputed. No new search is
            // started.
            foreach (AccessControlEventViewModel item in _accessControlEvents)
            {
                item.UpdateTimeText();
            }
        }

        private void _viewItemAddInDefinition_ConfigurationChanged(object sender, EventArgs e)
        {
            // LoadConfiguration must come first because every Update method reads the filters and
            // the unit it rebuilds.
            LoadConfiguration();
            UpdateHeadline();
            UpdateEventList();
            UpdateEvents();
            UpdateInfoText();
            UpdateCommands();
        }

        private void ACItemUserControl_OnTimeTextClicked(object sender, EventArgs e)
        {
            // Moves the browse time to the selected event. Clicks when nothing is selected are
            // ignored.
            if (_eventsListBox.SelectedItem is AccessControlEventViewModel eventModel)
            {
                _cameraContentHolder.AsyncBrowseTime = eventModel.AccessControlEventTime;
            }
        }

        private void _eventsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting an event enters async browse at that event's time, converted to UTC. An
            // empty selection leaves browse mode.
            if (_eventsListBox.SelectedItem is AccessControlEventViewModel accessControlEventModel)
            {
                _cameraContentHolder.SetAsyncBrowseMode(true, accessControlEventModel.AccessControlEventTime.ToUniversalTime());
            }
            else
            {
                _cameraContentHolder.SetAsyncBrowseMode(false, null);
            }
        }

        private void _eventsListBox_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse down to items in templates we wish to ignore.
            if (e.OriginalSource is FrameworkElement element)
            {
                // Template elements tagged this way handle their own clicks, so the
                // toggle-deselect logic below is skipped for them.
                if (element.Tag != null && element.Tag.ToString() == "DONT_DESELECT")
                {
                    return;
                }
            }

            // Find ListBoxItem
            DependencyObject parent = (DependencyObject)e.OriginalSource;
            // Walks up the visual tree from the clicked element until it reaches a ListBoxItem or
            // a ComboBox. Clicks inside a ComboBox or outside any item are left to normal
            // handling.
            while (parent != null && parent is ListBoxItem == false && parent is ComboBox == false)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent == null || parent is ComboBox)
            {
                return;
            }

            ListBoxItem item = (ListBoxItem)parent;

            // ListBox can only be single select (0 or 1) - item already selected should be deselected.
            if (item.IsSelected)
            {
                // Clicking an item that is already selected deselects it. Marking the event
                // handled stops the ListBox from selecting it again. The resulting selection
                // change returns the camera to live mode.
                item.IsSelected = !item.IsSelected;
                e.Handled = true;
            }
        }

        private void _eventsListBox_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // In live mode any scroll snaps back to the newest event. That is the last item when
            // the order is reversed and the first item otherwise, so the user cannot scroll away
            // from it while live.
            if (_cameraContentHolder.AsyncBrowseMode == false && _accessControlEvents.Count > 0)
            {
                if (_reverseListOrder)
                {
                    _eventsListBox.ScrollIntoView(_accessControlEvents[_accessControlEvents.Count - 1]);
                }
                else
                {
                    _eventsListBox.ScrollIntoView(_accessControlEvents[0]);
                }
            }
        }

        #endregion

        #region Private methods

        private void LoadConfiguration()
        {
            // Parses the stored configuration of the add-in definition into typed settings.
            ACAddInConfiguration aCAddInConfiguration = new ACAddInConfiguration(_viewItemAddInDefinition.Configuration);

            // Operationable instance.
            _accessControlOperationableInstance = AccessControlManager.Instance.GetAccessControlElement(aCAddInConfiguration.DoorId) as AccessControlOperationableInstance;

            // Source id filter.
            _sourceIdFilter.Clear();

            if (_accessControlOperationableInstance != null)
            {
                AccessControlUnit accessControlUnit = _accessControlOperationableInstance as AccessControlUnit;
                // Source ids come only from a door unit and its descendant units. A null SourceIds
                // list accepts all of them. If the unit is not a door unit, the filter stays empty
                // and every event is rejected.
                if (accessControlUnit != null && DoorHelper.IsDoorUnit(accessControlUnit))
                {
                    foreach (AccessControlUnit doorUnit in DoorHelper.GetAllDoorDecendantUnits(accessControlUnit))
                    {
                        if (aCAddInConfiguration.SourceIds == null || aCAddInConfiguration.SourceIds.Contains(doorUnit.Id))
                        {
                            _sourceIdFilter.Add(doorUnit.Id);
                        }
                    }
                }
            }

            // Event type id filter.
            _eventTypeIdFilter.Clear();

            if (_accessControlOperationableInstance != null)
            {
                foreach (AccessControlEventType accessControlEventType in _accessControlOperationableInstance.AccessControlSystemManager.GetAccessControlElements(typeof(AccessControlEventType)))
                {
                    bool addEventType = false;

                    // An event type is kept when either id list is null (no filtering). It is also
                    // kept when "uncategorized" is selected and the type has no categories, when
                    // its own id is listed, or when any one of its categories is listed. Example:
                    // with categories {C} and types {}, a type in categories {B, C} is kept
                    // through the loop.
                    if (aCAddInConfiguration.EventCategoryIds == null || aCAddInConfiguration.EventTypeIds == null)
                    {
                        addEventType = true;
                    }
                    else if (aCAddInConfiguration.EventCategoryIds.Contains(ACAddInConfigurationWindow.UncategorizedCategory.Id) && accessControlEventType.Categories.Any() == false)
                    {
                        addEventType = true;
                    }
                    else if (aCAddInConfiguration.EventTypeIds.Contains(accessControlEventType.Id))
                    {
                        addEventType = true;
                    }
                    else
                    {
                        foreach (Category category in accessControlEventType.Categories)
                        {
                            if (aCAddInConfiguration.EventCategoryIds.Contains(category.Id))
                            {
                                addEventType = true;
                            }
                        }
                    }

                    if (addEventType)
                    {
                        _eventTypeIdFilter.Add(accessControlEventType.Id);
                    }
                }
            }

            // Active commands.
            _activeCommands.Clear();

            if (_accessControlOperationableInstance != null)
            {
                // Only commands the unit supports can be active. A null CommandTypeIds list
                // activates all of them.
                foreach (AccessControlCommandType accessControlCommandType in _accessControlOperationableInstance.SupportedAccessControlCommandTypes)
                {
                    if (aCAddInConfiguration.CommandTypeIds == null || aCAddInConfiguration.CommandTypeIds.Contains(accessControlCommandType.Id))
                    {
                        _activeCommands.Add(accessControlCommandType);
                    }
                }
            }

            // Reverse list order.
            _reverseListOrder = aCAddInConfiguration.ReverseListOrder;
        }

        /// <summary>
        /// The name is always shown. The state icon is fetched asynchronously, and only in live
        /// mode outside setup. Otherwise it is cleared.
        /// </summary>
        private void UpdateHeadline()
        {
            if (_accessControlOperationableInstance != null)
            {
                _operationableInstanceNameTextBlock.Text = _accessControlOperationableInstance.Name;
                _operationableInstanceNameTextBlock.ToolTip = _accessControlOperationableInstance.Name;

                if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    // The continuation runs on a task thread, so Dispatcher.Invoke moves the UI
                    // update onto the control's thread. A faulted or cancelled task, or a null
                    // result, clears the icon and tooltip. Result is read only after
                    // RanToCompletion.
                    AccessControlManager.Instance.GetAccessControlStateAsync(_accessControlOperationableInstance).ContinueWith(t =>
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (t.Status == TaskStatus.RanToCompletion && t.Result != null)
                            {
                                _operationableInstanceStateImage.Source = BitmapConverter.ConvertImageToBitmapSource(IconHandler.IconToBitmap(IconHandler.GetIcon(t.Result.IconKey)));
                                _operationableInstanceStateImage.ToolTip = BuildStatesString(t.Result.AccessControlStateTypeIds);
                            }
                            else
                            {
                                _operationableInstanceStateImage.Source = null;
                                _operationableInstanceStateImage.ToolTip = null;
                            }
                        });
                    });
                }
                else
                {
                    _operationableInstanceStateImage.Source = null;
                    _operationableInstanceStateImage.ToolTip = null;
                }
            }
            else
            {
                _operationableInstanceNameTextBlock.Text = Strings.UnknownAccessControlElement;
                _operationableInstanceNameTextBlock.ToolTip = Strings.UnknownAccessControlElement;
                _operationableInstanceStateImage.Source = null;
                _operationableInstanceStateImage.ToolTip = null;
            }
        }

        private void UpdateViewItemSelectedState()
        {
            // The panel is selected when the globally selected window's workroom is this one and
            // the globally selected view item is this holder's. If there is no selected window
            // manager, the ?. chain yields null and the test is false.
            var isSelectedState = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager()?.WorkroomController.SelectedWorkroom == _workroom &&
                _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem == _cameraContentHolder.ViewItem;
            // UpdateEventList runs only on a real change. This avoids re-walking every item on
            // each unrelated selection change.
            if (_viewItemSelectedState != isSelectedState)
            {
                _viewItemSelectedState = isSelectedState;
                UpdateEventList();
            }
        }

        private void UpdateEventList()
        {
            // The list is hidden in setup, outside live mode, or without a resolved unit. Hidden
            // keeps its layout space, unlike Collapsed.
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup || _workroom.WorkSpaceController.IsLive == false || _accessControlOperationableInstance == null)
            {
                _eventsListBox.Visibility = Visibility.Hidden;
            }
            else
            {
                _eventsListBox.Visibility = Visibility.Visible;

                // Browse mode shows the scrollbar and uses narrow items. Live mode hides the
                // scrollbar, uses wide items and scrolls to the first item.
                if (_cameraContentHolder.AsyncBrowseMode)
                {
                    ScrollViewer.SetVerticalScrollBarVisibility(_eventsListBox, ScrollBarVisibility.Visible);

                    foreach (AccessControlEventViewModel item in _accessControlEvents)
                    {
                        item.Width = ItemWidthNarrow;
                        item.UseHighlightSelection = _viewItemSelectedState;
                    }
                }
                else
                {
                    ScrollViewer.SetVerticalScrollBarVisibility(_eventsListBox, ScrollBarVisibility.Hidden);

                    foreach (AccessControlEventViewModel item in _accessControlEvents)
                    {
                        item.Width = ItemWidthWide;
                        item.UseHighlightSelection = _viewItemSelectedState;
                    }

                    if (_accessControlEvents.Count > 0)
                    {
                        _eventsListBox.ScrollIntoView(_accessControlEvents[0]);
                    }
                }
            }
        }

        private void UpdateEvents()
        {
            // Clear items.
            _eventsListBox.ItemsSource = new ObservableCollection<AccessControlEventViewModel>();
            _accessControlEvents.Clear();

            // A search runs only in live mode, outside setup, with a resolved unit, and while not
            // browsing. In every other case the list is simply left empty.
            if (_accessControlOperationableInstance != null &&_workroom.WorkSpaceController.IsLive && _cameraContentHolder.AsyncBrowseMode == false &&
                _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                List<SearchGroup> groups = new List<SearchGroup>();
                List<SearchElement> filters = new List<SearchElement>();

                // Generate search filters for all required sources. Any of the specified source ids will match the search.
                foreach (Guid sourceId in _sourceIdFilter)
                {
                    // One Equals element per source id. These go into an OR group, so an event
                    // from any listed source matches. With an empty filter the OR group has no
                    // elements, but the per-event source check still drops everything.
                    filters.Add(new SearchElement { SearchOperator = SearchOperator.Equals, SearchTarget = "SourceId", SearchValue = sourceId.ToString() });
                }

                groups.Add(new SearchGroup() { GroupOperator = LogicalOperator.Or, SearchElements = filters.ToArray() });
                SearchGroup group = new SearchGroup() { GroupOperator = LogicalOperator.And, SearchGroups = groups.ToArray() };
                // Results are requested newest first by Time, from offset 0, up to MaxEventCount
                // (50) events.
                SearchOrders order = new SearchOrders { Orders = new SearchOrder[] { new SearchOrder { Direction = Direction.Descending, Target = "Time" } } };

                // Each search gets a new Guid as its first argument. The task is stored before the
                // continuation is attached so the stale check below can compare against it.
                _currentSearchEventsTask = AccessControlManager.Instance.SearchEventsAsync(Guid.NewGuid(), group, order, 0, MaxEventCount);
                _currentSearchEventsTask.ContinueWith(t =>
                {
                    Dispatcher.Invoke(() =>
                    {
                        // If UpdateEvents ran again before this result arrived, the field points
                        // to the newer task and this result is ignored. Only the current search
                        // clears the field and refreshes the info text.
                        if (_currentSearchEventsTask == t)
                        {
                            if (_cameraContentHolder != null)
                            {
                                // Results arrive newest first and are replayed oldest first. This
                                // lets the normal Insert(0) path, or the reversed Add path, end
                                // with the newest event in the right place. Example: [t3, t2, t1]
                                // is added as t1, t2, t3, giving t3, t2, t1 in normal order.
                                // Animation is off for bulk loads.
                                foreach (AccessControlEventLine eventItem in t.Result.AccessControlEvents.Reverse().ToList())
                                {
                                    AddAccessControlEventToList(eventItem.FullEvent, false);
                                }
                            }

                            _currentSearchEventsTask = null;
                            UpdateInfoText();
                        }
                    });
                });
            }

            _eventsListBox.ItemsSource = _accessControlEvents;
        }

        private void UpdateInfoText()
        {
            // After Close, _controllerManager is null and the method does nothing.
            if (_controllerManager != null)
            {
                // The messages have a priority order: unit unavailable, then live-only, then no
                // events. The "no events" text appears only when no search is pending. An empty
                // text collapses the block.
                string text = string.Empty;

                if (_accessControlOperationableInstance == null)
                {
                    text = Strings.ACAddInContentUserControl_AccessControlDoorNotAvailable;
                }
                else if (_workroom.WorkSpaceController.IsLive == false || _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    text = Strings.ACAddInContentUserControl_AccessControlEventListIsLiveOnly;
                }
                else if (_accessControlEvents.Count == 0 && _currentSearchEventsTask == null)
                {
                    text = Strings.ACAddInContentUserControl_NoAccessControlEvents;
                }

                if (string.IsNullOrEmpty(text))
                {
                    _infoTextBlock.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _infoTextBlock.Text = text;
                    _infoTextBlock.Visibility = Visibility.Visible;
                }
            }
        }

        private void UpdateCommands()
        {
            // The command list is empty unless the panel is live, outside setup and has a resolved
            // unit, so the toolbar is cleared in the other cases.
            IEnumerable<ILabeledCommand> commands = new List<ILabeledCommand>();

            if (_workroom.WorkSpaceController.IsLive && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && _accessControlOperationableInstance != null)
            {
                commands = AccessControlManager.Instance.BuildAccessControlCommands(_accessControlOperationableInstance, _activeCommands, true, true, null);
            }

            _commandsToolbar.ItemsSource = commands.ToList();
        }

        private void AddAccessControlEventToList(AccessControlEvent accessControlEvent, bool animate)
        {
            // An event must pass every check in turn: a resolved unit, a source in the source
            // filter, an event type known to the unit's system, and a type in the event-type
            // filter. A failure at any check returns silently.
            if (_accessControlOperationableInstance == null)
            {
                return;
            }

            if (_sourceIdFilter.Contains(accessControlEvent.AccessControlEventSourceId) == false)
            {
                return;
            }

            AccessControlEventType accessControlEventType = _accessControlOperationableInstance.AccessControlSystemManager.GetAccessControlElement(accessControlEvent.AccessControlEventTypeId) as AccessControlEventType;
            if (accessControlEventType == null)
            {
                return;
            }

            if (_eventTypeIdFilter.Contains(accessControlEventType.Id) == false)
            {
                return;
            }

            // Only the first related credential holder id is shown. An event with none gets an
            // empty string.
            string relatedCredentialHolderId = accessControlEvent.RelatedAccessControlCredentialHolderIds.Any() ? accessControlEvent.RelatedAccessControlCredentialHolderIds[0] : string.Empty;

            // The item width follows the current browse mode, so items added during browsing match
            // the narrow layout set by UpdateEventList.
            AccessControlEventViewModel accessControlEventModel = new AccessControlEventViewModel(accessControlEventType, accessControlEvent.Reason, relatedCredentialHolderId, accessControlEvent.EventHeader.Timestamp, _cameraContentHolder.AsyncBrowseMode ? ItemWidthNarrow : ItemWidthWide, animate);
            accessControlEventModel.UseHighlightSelection = _viewItemSelectedState;

            // Caps the list at MaxEventCount. In reversed order the newest item is appended and
            // the oldest (index 0) is dropped. Otherwise the newest is inserted at the top and the
            // last item is dropped. Example: a 51st event leaves exactly 50.
            if (_reverseListOrder)
            {
                _accessControlEvents.Add(accessControlEventModel);
                if (_accessControlEvents.Count > MaxEventCount)
                {
                    _accessControlEvents.RemoveAt(0);
                }
            }
            else
            {
                _accessControlEvents.Insert(0, accessControlEventModel);
                if (_accessControlEvents.Count > MaxEventCount)
                {
                    _accessControlEvents.RemoveAt(_accessControlEvents.Count - 1);
                }
            }

            _eventsListBox.ScrollIntoView(accessControlEventModel);
        }

        /// <summary>
        /// Joins the names of the given state types with ", " for the state icon tooltip. Ids that
        /// cannot be resolved appear as the unknown-element text. An empty array yields "".
        /// </summary>
        private static object BuildStatesString(Guid[] accessControlStateTypeIds)
        {
            string stateString = "";

            foreach (Guid accessControlStateTypeId in accessControlStateTypeIds)
            {
                AccessControlStateType accessControlStateType = AccessControlManager.Instance.GetAccessControlElement(accessControlStateTypeId) as AccessControlStateType;
                if (accessControlStateType != null)
                {
                    stateString += accessControlStateType.Name + ", ";
                }
                else
                {
                    stateString += Strings.UnknownAccessControlElement + ", ";
                }
            }

            // A non-empty result always ends with ", ", so removing the last two characters turns
            // "A, B, " into "A, B".
            if (!string.IsNullOrWhiteSpace(stateString))
            {
                stateString = stateString.Substring(0, stateString.Length - 2);
            }

            return stateString;
        }

        #endregion
    }
}
