/*
 * Runs the alarm list of the Smart Client plugin. It binds a WPF list to an observable alarm cache
 * fed by AlarmCacheController and builds state filters for each event server. Context menu,
 * keyboard and mouse actions become acknowledge, state update, edit and disable requests, sent
 * through the cache controller or a per-server configuration client. Several handlers check
 * Dispatcher.CheckAccess and re-post themselves with BeginInvoke, so they may be raised off the UI
 * thread. Init must follow the constructor, because it creates the retriever id, the message
 * sender and the per-view receivers. OnClose detaches all of these again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using AlarmFilter = VideoOS.Platform.Proxy.Alarm.AlarmFilter;
using EventServerCommunication = VideoOS.EventServer.Communication;
using DrarivelAlarm = VideoOS.Platform.Data.Alarm;
using DrarivelRule = VideoOS.Platform.Data.Rule;
using DrarivelRuleList = VideoOS.Platform.Data.RuleList;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Alarm mode of the shared View base. It owns the cache controller and the alarm-specific
    /// menus, dialogs and message receivers. The filter manager, filter lists, server status items
    /// and the list control are not declared here, so they come from the base class.
    /// </summary>
    public class AlarmView : View
    {
        /// <summary>
        /// Created once in the constructor around an ObservableAlarmCache. Every alarm fetch, state
        /// update, acknowledge, alarm lookup and audit logger in this view goes through it. It is
        /// closed in OnClose before the message receivers are unregistered.
        /// </summary>
        private readonly AlarmCacheController _cacheController;
        /// <summary>
        /// Open alarm editor forms keyed by alarm ID. A second request for the same alarm focuses
        /// the existing form instead of opening another. Entries leave only through the forms'
        /// DisposedEvent, and the closing loop in OnClose depends on that removal.
        /// </summary>
        private readonly Dictionary<Guid, AlarmDataEditorForm> _alarmDataEditDictionary = new Dictionary<Guid, AlarmDataEditorForm>();
        /// <summary>
        /// Holds the disabled-alarm entries reported per server. Its change event updates the
        /// disabled button's caption and visibility and any open DisableWindow.
        /// </summary>
        private readonly DisableAlarmItemCache _disableAlarmItemCache = new DisableAlarmItemCache();
        /// <summary>
        /// Passed unchanged to every AlarmDataEditorForm this view opens.
        /// </summary>
        private readonly EventServerCommunication.AlarmSecurity.AlarmSecurityClientManager _alarmSecurityClientManager;

        /// <summary>
        /// Tokens returned by EnvironmentManager.RegisterReceiver. Each is unregistered and set to
        /// null in OnClose. Only the configuration receiver is registered in the constructor; the
        /// other four are registered in Init, so they stay null if Init never ran.
        /// </summary>
        private object _mapFilterListenReceiver;
        private object _mapFilterReceiver;
        private object _alarmConfigurationChangedReceiver;
        private object _alarmDisplayCommandReceiver;
        private object _alarmSelectAlarmCommandReceiver;

        /// <summary>
        /// Created and started in Init. Handlers that forward selections to it assume Init has run,
        /// while OnClose only stops it when it exists.
        /// </summary>
        private AlarmMessageSender _messageSender;
        /// <summary>
        /// Items inserted by SetContextMenu. Their IsEnabled and tooltip are recomputed every time
        /// the context menu opens.
        /// </summary>
        private AlarmUpdateMenuItem _onHoldMenuItem;
        private AlarmUpdateMenuItem _closeMenuItem;
        /// <summary>
        /// At most one disable window exists at a time. Null means none is open, and the window's
        /// Closed handler resets it to null.
        /// </summary>
        private VideoOS.UI.Common.WPF.DisableAlarm.DisableWindow _disableWindow;

        private MenuItem _ackMenuItem;
        private MenuItem _disableMenuItem;
        private MenuItem _editMenuItem;
        /// <summary>
        /// Row that received the last left press outside setup mode. It is cleared when the click
        /// ends and compared against the sender in HandleItemMouseMove.
        /// </summary>
        private ListViewItem _clickedListViewItem;
        /// <summary>
        /// The single pending action waiting for the alarm list to contain its alarm. A later
        /// registration replaces an earlier one. It is retried after every item-cache refresh until
        /// it returns true.
        /// </summary>
        private Func<bool> _alarmsLoadDoneAction;
        /// <summary>
        /// Guards _alarmsLoadDoneAction between WhenAlarmsLoaded, which sets it from a message
        /// receiver, and the refresh handler that runs and clears it.
        /// </summary>
        private readonly object _alarmsLoadDoneActionLock = new object();

        /// <summary>
        /// When true, a refresh that reports a new latest alarm selects that alarm instead of
        /// restoring the previous selection. It is set by AlarmConfigurationChangeHandler from the
        /// settings panel message.
        /// </summary>
        public bool PreviewMostRecentAlarm { get; set; }

        #region Static consts

        // Visual element server id
        private static readonly Guid VisualElemServerId = new Guid("24d03365-3ab2-4429-a4e9-190472ae72ae");

        #endregion Static consts
        #region Initialisation
        /// <summary>
        /// Sets up the cache, binds the list to it and subscribes to controller, disabled-cache and
        /// button events. Server-specific work happens later, in AddServers and Init.
        /// </summary>
        public AlarmView(AlarmViewItemUserControl parent, AlarmViewItemManager manager, EventServerCommunication.AlarmSecurity.AlarmSecurityClientManager alarmSecurityClientManager, AlarmNotifyManager alarmNotifyManager)
            : base(ModeController.ViewMode.Alarm, parent, manager, alarmNotifyManager)
        {
            _alarmSecurityClientManager = alarmSecurityClientManager;
            // The cache receives the SynchronizationContext of the thread running this
            // constructor.
            ObservableAlarmCache cache = new ObservableAlarmCache(SynchronizationContext.Current);

            _cacheController = new AlarmCacheController(_filterManager, cache);
            // Items must be empty before ItemsSource is set, because WPF throws
            // InvalidOperationException when a ItemsControl with direct items is given an
            // ItemsSource.
            _alarmListView.Items.Clear();
            _alarmListView.ItemsSource = cache.ObservableItems;

            SetContextMenu();
            Mode = ModeController.ViewMode.Alarm;

            // The global disable-access check runs as a background task and the constructor does
            // not wait for it. DisabledAllowed keeps its previous value until the awaited call
            // returns.
            Task.Factory.StartNew(InitDisabledAllowed);

            _cacheController.ItemCache.UpdateObservableItemsStart += ItemCacheOnUpdateObservableItemsStart;
            _cacheController.ItemCache.UpdateObservableItemsDone += ItemCacheOnUpdateObservableItemsDone;

            _cacheController.StatisticsReceivedEvent += _alarmCache_StatisticsReceivedEvent;
            _cacheController.EventTypeReceivedEvent += _cacheController_EventTypeReceivedEvent;
            _cacheController.AlarmPropertiesReceivedEvent += _cacheController_AlarmPropertiesReceivedEvent;
            _cacheController.ServerStatusChanged += _cacheController_ServerStatusChanged;
            _cacheController.DisabledAlarmsReceivedEvent += _alarmCache_DisabledAlarmsReceivedEvent;
            _cacheController.UpdateReceivedEvent += _cacheController_UpdateReceivedEvent;

            _cacheController.NewFetchSessionStarted += _cacheController_NewFetchSessionStarted;
            _disableAlarmItemCache.DisableAlarmItemCacheChangedEvent += _disableAlarmItemCache_DisableAlarmItemCacheChangedEvent;
            _disableShowButton.Click += _disableShowButton_Click;

            // The caption shows a count of 0 until the first disabled-alarm list raises the
            // cache's change event.
            _disableShowButton.Content = string.Format(CultureInfo.CurrentUICulture, AlarmPlugin.Shared.Resources.Strings.StringResources.DisabledButtonCaption, "0");

            // Registered here, before Init. It listens for the settings panel message that
            // switches PreviewMostRecentAlarm on or off.
            _alarmConfigurationChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(
                AlarmConfigurationChangeHandler,
                new MessageIdFilter("AlarmSettingsPanelPlugin.PropertiesUpdated"));
        }

        /// <summary>
        /// Initialises the view with messages and views. This method is called once after the class has been created
        /// </summary>
        public override void Init()
        {
            // The base initialisation runs first, so the members it prepares exist before the
            // alarm-specific messaging below.
            base.Init();

            // The retriever id is built from this view's window information and posted as a
            // RetrieverId message. It is appended to the map and details message ids below, so
            // those messages reach only the view with the matching id.
            string alarmManagerRetrieverId = AlarmManagementMessageRetriever.BuildRetrieverId(_parent.WindowInformation);
            EnvironmentManager.Instance.PostMessage(new Message("RetrieverId", alarmManagerRetrieverId));

            // A view whose window FQID object id equals Kind.Window is passed to the message
            // sender as the best-effort view.
            bool isBestEffortView = _parent.WindowInformation.Window.FQID.ObjectId == Kind.Window;
            // The sender shares the cache controller and configuration clients and is keyed by the
            // same retriever id. It receives every selection change from this view.
            _messageSender = new AlarmMessageSender(_cacheController, _configurationClientManager, alarmManagerRetrieverId, isBestEffortView);
            _messageSender.Start();

            // The listen receiver only replies with this view, so the map can find a listening
            // alarm view. The second receiver applies the filter the map asks for.
            _mapFilterListenReceiver =
                EnvironmentManager.Instance.RegisterReceiver(
                    MapFilterListenReceiver,
                    new MessageIdFilter("Map.AlarmShowListen" + alarmManagerRetrieverId));
            _mapFilterReceiver =
                EnvironmentManager.Instance.RegisterReceiver(
                    MapFilterReceiver,
                    new MessageIdFilter("Map.AlarmShow" + alarmManagerRetrieverId));

            // Show-details requests for this retriever id open the editor for the alarm carried in
            // the message, waiting for the list to load if needed.
            _alarmDisplayCommandReceiver =
                EnvironmentManager.Instance.RegisterReceiver(
                    AlarmDisplayCommandReceiver,
                    new MessageIdFilter("Alarms.ShowDetails" + alarmManagerRetrieverId));

            // This message id carries no retriever suffix, so every alarm view receives it.
            // SelectAlarmCommandReceiver then filters by destination window.
            _alarmSelectAlarmCommandReceiver =
                EnvironmentManager.Instance.RegisterReceiver(
                    SelectAlarmCommandReceiver,
                    new MessageIdFilter("SmartClient.SelectAlarmCommand"));

            // Controller initialisation runs last, after the sender and all receivers are in
            // place.
            _cacheController.Init(_parent);
        }

        private async Task InitDisabledAllowed()
        {
            // The CancellationTokenSource passed here is not cancelled anywhere in this class.
            DisabledAllowed = await AlarmPluginDefinition.HasDisabledAccessGlobalAsync(new CancellationTokenSource());
        }

        private object SelectAlarmCommandReceiver(Message message, FQID destination, FQID sender)
        {
            // Only messages whose data is exactly a Guid are handled. A null message, null data or
            // another type returns before the telemetry event is sent.
            if (message == null || message.Data == null || message.Data.GetType() != typeof(Guid))
            {
                return null;
            }

            // A null destination reaches every view; otherwise only the view whose window matches
            // reacts. A matching view with an unknown alarm ID returns without telemetry, while a
            // non-matching view skips the selection but still sends the telemetry event.
            if (destination == null || _parent.WindowInformation.IsSentFromMyWindow(destination))
            {
                Guid alarmId = (Guid)message.Data;
                ObservableAlarm alarm = _alarmListView.Items.OfType<ObservableAlarm>().FirstOrDefault(a => a.ID == alarmId);
                if (alarm == null)
                {
                    return null;
                }

                // Setting SelectedItem raises OnListViewSelectionChanged, which forwards the new
                // selection to the message sender.
                _alarmListView.SelectedItem = alarm;
            }

            new TrackEventData("SmartClient.SelectAlarmCommand", false, null).Send(false);
            return null;
        }

        #endregion

        #region AlarmView data set / clear

        /// <summary>
        /// Initial or changed max rows
        /// </summary>
        /// <param name="maxRows">Max number of alarms to show</param>
        public override void SetMaxRows(int maxRows)
        {
            // Only stores the limit on the filter manager, which decides when it takes effect on
            // the alarm list.
            _filterManager.MaxRows = maxRows;
        }

        /// <summary>
        /// Builds the four managed state filters (values 1, 4, 9 and 11, paired with the New, In
        /// progress, On hold and Closed captions) spanning all servers. With more than one server,
        /// it also builds a folder per server holding the same four filters limited to that server.
        /// Each server is then registered with the cache controller, the servers are handed to the
        /// filter manager and the property fetch starts.
        /// </summary>
        protected override void AddServers(List<Item> items)
        {

            // We currently don't support multiple servers in the ReportControl UI.
            // It's possible to pick only one server to get a report for.
            // More effort into implementing reports is needed to be able to display a report for
            // multiple Event servers.

            int? eventServerVersion = VideoOS.EventServer.Communication.ServerReceiver.GetEventServerVersion(EnvironmentManager.Instance.CurrentSite.ServerId);
            // Reporting is switched on only when the current site has a server id with a server
            // type and the event server reports version 3 or higher. Otherwise ShowReporting keeps
            // its previous value.
            if (EnvironmentManager.Instance.CurrentSite != null
                        && EnvironmentManager.Instance.CurrentSite.ServerId != null
                        && EnvironmentManager.Instance.CurrentSite.ServerId.ServerType != null)
            {
                if (eventServerVersion.HasValue && eventServerVersion.Value >= 3)
                {
                    ShowReporting = true;
                }
            }

            // Conditions for the managed user defined status conditions
            AlarmFilter newFilter = new AlarmFilter();
            // One conditions list is reused for all four filters. Each filter takes a ToArray copy
            // before the list is cleared, so the filters never share an array.
            List<VideoOS.Platform.Proxy.Alarm.Condition> conditions = new List<VideoOS.Platform.Proxy.Alarm.Condition>();
            VideoOS.Platform.Proxy.Alarm.Condition condition = new VideoOS.Platform.Proxy.Alarm.Condition { Target = VideoOS.Platform.Proxy.Alarm.Target.State, Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals, Value = 1 };
            conditions.Add(condition);
            newFilter.Conditions = conditions.ToArray();

            AlarmFilter progressFilter = new AlarmFilter();
            conditions.Clear();
            condition = new VideoOS.Platform.Proxy.Alarm.Condition { Target = VideoOS.Platform.Proxy.Alarm.Target.State, Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals, Value = 4 };
            conditions.Add(condition);
            progressFilter.Conditions = conditions.ToArray();

            AlarmFilter onHoldFilter = new AlarmFilter();
            conditions.Clear();
            condition = new VideoOS.Platform.Proxy.Alarm.Condition { Target = VideoOS.Platform.Proxy.Alarm.Target.State, Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals, Value = 9 };
            conditions.Add(condition);
            onHoldFilter.Conditions = conditions.ToArray();

            AlarmFilter closedFilter = new AlarmFilter();
            conditions.Clear();
            condition = new VideoOS.Platform.Proxy.Alarm.Condition { Target = VideoOS.Platform.Proxy.Alarm.Target.State, Operator = VideoOS.Platform.Proxy.Alarm.Operator.Equals, Value = 11 };
            conditions.Add(condition);
            closedFilter.Conditions = conditions.ToArray();

            // Managed Filter Items
            FilterItemData newData = new FilterItemData(1, new CustomAlarmFilter(newFilter, Guid.NewGuid(), items.Select(item => item.FQID.ServerId)), AlarmPlugin.Shared.Resources.Strings.StringResources.StateNew, ModeController.ViewMode.Alarm);
            // Each top-level filter gets the server ids of every item and a new Guid. It is added
            // both to the bound tree list and to _filters, the dictionary that
            // UpdateStatisticsOnTreeViewItem walks.
            _filterItems.Add(newData);
            _filters.Add(newData.Id, newData);

            FilterItemData progressData = new FilterItemData(4, new CustomAlarmFilter(progressFilter, Guid.NewGuid(), items.Select(item => item.FQID.ServerId)), AlarmPlugin.Shared.Resources.Strings.StringResources.StateInProgress, ModeController.ViewMode.Alarm);
            _filterItems.Add(progressData);
            _filters.Add(progressData.Id, progressData);

            FilterItemData onHoldData = new FilterItemData(9, new CustomAlarmFilter(onHoldFilter, Guid.NewGuid(), items.Select(item => item.FQID.ServerId)), AlarmPlugin.Shared.Resources.Strings.StringResources.StateOnHold, ModeController.ViewMode.Alarm);
            _filterItems.Add(onHoldData);
            _filters.Add(onHoldData.Id, onHoldData);

            FilterItemData closedData = new FilterItemData(11, new CustomAlarmFilter(closedFilter, Guid.NewGuid(), items.Select(item => item.FQID.ServerId)), AlarmPlugin.Shared.Resources.Strings.StringResources.StateClosed, ModeController.ViewMode.Alarm);
            _filterItems.Add(closedData);
            _filters.Add(closedData.Id, closedData);

            _filterList.ItemsSource = _filterItems;
            _serverStatusList.ItemsSource = _statusItems;
            // Example with two servers: the tree shows the four shared filters followed by two
            // folders of four filters each, and _filters ends with twelve entries. With one server
            // only the four shared filters and one status row exist. An empty list adds no status
            // rows and detects no server.
            if (items.Count > 1)
            {
                foreach (var item in items)
                {
                    var statusItem = new ServerStatusItemData(item, ModeController.ViewMode.Alarm);
                    _statusItems.Add(statusItem);
                    // Indexer assignment rather than Add, so a repeated server id overwrites its
                    // status row instead of throwing. _cacheController_ServerStatusChanged looks
                    // rows up through this mapping.
                    _serverStatusItemMapping[item.FQID.ServerId] = statusItem;

                    // Registers a server controller for this server with the cache controller
                    // before the filter manager is given the server list below.
                    OnServerDetected(item);

                    // Existing Tree Items
                    FilterFolderItemData parentItem = new FilterFolderItemData();
                    // The folder header is the server's display name, and its four children filter
                    // only this server's id.
                    parentItem.Header = item.Name;

                    // Managed Filter Items
                    newData = new FilterItemData(1, new CustomAlarmFilter(newFilter, Guid.NewGuid(), new List<ServerId>() { item.FQID.ServerId }), AlarmPlugin.Shared.Resources.Strings.StringResources.StateNew, ModeController.ViewMode.Alarm);
                    parentItem.SubItems.Add(newData);
                    _filters.Add(newData.Id, newData);

                    progressData = new FilterItemData(4, new CustomAlarmFilter(progressFilter, Guid.NewGuid(), new List<ServerId>() { item.FQID.ServerId }), AlarmPlugin.Shared.Resources.Strings.StringResources.StateInProgress, ModeController.ViewMode.Alarm);
                    parentItem.SubItems.Add(progressData);
                    _filters.Add(progressData.Id, progressData);

                    onHoldData = new FilterItemData(9, new CustomAlarmFilter(onHoldFilter, Guid.NewGuid(), new List<ServerId>() { item.FQID.ServerId }), AlarmPlugin.Shared.Resources.Strings.StringResources.StateOnHold, ModeController.ViewMode.Alarm);
                    parentItem.SubItems.Add(onHoldData);
                    _filters.Add(onHoldData.Id, onHoldData);

                    closedData = new FilterItemData(11, new CustomAlarmFilter(closedFilter, Guid.NewGuid(), new List<ServerId>() { item.FQID.ServerId }), AlarmPlugin.Shared.Resources.Strings.StringResources.StateClosed, ModeController.ViewMode.Alarm);
                    _filters.Add(closedData.Id, closedData);
                    parentItem.SubItems.Add(closedData);

                    _filterItems.Add(parentItem);
                }
            }
            else if (items.Count == 1)
            {
                // The tree structure is not needed if one server "subscription" only.
                var statusItem = new ServerStatusItemData(items[0], ModeController.ViewMode.Alarm);
                // With a single server the status row and server registration are still needed,
                // even though no folder is built.
                _statusItems.Add(statusItem);
                _serverStatusItemMapping[items[0].FQID.ServerId] = statusItem;
                OnServerDetected(items[0]);
            }

            // Start listening on alarms
            _filterManager.SetServers(items);

            // start fetching alarm properties (events + state/priority) for all servers currently handled by this view 
            _cacheController.StartActiveAlarmPropertyFetch();
        }

        /// <summary>
        /// Each detected server gets a controller sharing this view's command client manager,
        /// configuration clients and filter manager. The controller is then handed to the cache
        /// controller.
        /// </summary>
        protected override void OnServerDetected(Item server)
        {
            AlarmServerController alarmServerController = new AlarmServerController(server, _cacheController.AlarmCommandClientManager, _configurationClientManager, _filterManager);
            _cacheController.InitialiseServer(alarmServerController);
        }
        #endregion AlarmView data set / clear


        private void _disableAlarmItemCache_DisableAlarmItemCacheChangedEvent(object sender, EventArgs e)
        {
            // Re-posts itself to the dispatcher when raised off the UI thread, so the button and
            // window below are only touched on the UI thread.
            if (Dispatcher != null && !Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new EventHandler(_disableAlarmItemCache_DisableAlarmItemCacheChangedEvent), sender, e);
                return;
            }

            // The button's visibility, its count and the window update all use this one snapshot.
            // Example: three entries make the button visible, with '3' formatted into its caption.
            var disabledList = _disableAlarmItemCache.DisableAlarmListItems;
            ShowDisabledAlarmsButton = (disabledList.Length != 0);

            // Update button
            _disableShowButton.Content = string.Format(CultureInfo.CurrentUICulture, AlarmPlugin.Shared.Resources.Strings.StringResources.DisabledButtonCaption, disabledList.Length.ToString(CultureInfo.CurrentUICulture));

            // Only an open disable window is refreshed. With none open, the list is shown the next
            // time the button creates one.
            _disableWindow?.Update(disabledList);
        }

        private void _cacheController_NewFetchSessionStarted(object sender, EventArgs e)
        {
            // Selecting index 0 also raises OnListViewSelectionChanged, which hands the selection
            // to the message sender. An empty list leaves the selection untouched.
            if (_alarmListView != null && _alarmListView.Items.Count > 0)
            {
                // Select first item, triggers alarm details on second screen
                _alarmListView.SelectedIndex = 0;
            }
        }

        private void _cacheController_UpdateReceivedEvent(object sender, AlarmProcessedArgs args)
        {
            // Routes an update result to the editor open for that alarm. Results for alarms
            // without an open editor are dropped here.
            if (_alarmDataEditDictionary.TryGetValue(args.AlarmId, out var alarmform))
            {
                alarmform.UpdateReceived(args.ErrorMessage, args.UpdateId);
            }
        }

        /// <summary>
        /// Update the statistics on the statistics on a statistics tree view item with a specified event server as parent
        /// </summary>
        /// <param name="server">The ID of the event server</param>
        /// <param name="stats">Statistics data retrieved from the event server in question</param>
        public void UpdateStatisticsOnTreeViewItem(ServerId server, Platform.Proxy.Alarm.Statistic[] stats)
        {
            // Every filter, including the per-server ones inside folders, receives the server id
            // together with the statistics.
            foreach (FilterItemData data in _filters.Values)
            {
                data.UpdateStatistics(server, stats);
            }
        }

        /// <summary>
        /// Clicking the current sort column while it is ascending requests descending order; any
        /// other click requests ascending. The column tag is mapped to a server-side target and the
        /// resulting OrderBy is stored on the filter manager.
        /// </summary>
        protected override void OnSortClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = sender as GridViewColumnHeader;
            // A sender that is not a column header yields a null tag, which is still passed to
            // ColumnToTarget.
            string tag = column?.Tag as string;

            ListSortDirection direction = ListSortDirection.Ascending;

            if (_CurSortCol == column && _sortDirection == ListSortDirection.Ascending)
            {
                direction = ListSortDirection.Descending;
            }

            VideoOS.Platform.Proxy.Alarm.OrderBy orderBy = new VideoOS.Platform.Proxy.Alarm.OrderBy { Order = direction == ListSortDirection.Descending ? VideoOS.Platform.Proxy.Alarm.Order.Descending : VideoOS.Platform.Proxy.Alarm.Order.Ascending, Target = TargetToColumnConverter.ColumnToTarget(tag) };
            _filterManager.OrderBy = orderBy;
        }

        /// <summary>
        /// The currently selected alarm(s) are now or no longer visible to the user. This message is most likely to be used by the software in order to suspend status updates while
        /// the alarm is not visible (or ensure that status updates are continuously sent, while the alarm is visible, with a given time interval).
        /// </summary>
        /// <param name="sender">The alarm list view</param>
        /// <param name="e">Selection changed event data</param>
        protected override void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The whole current selection is passed, not only the items added or removed in e.
            _messageSender.SelectionChanged(_alarmListView.SelectedItems);
        }

        /// <summary>
        /// Closes open dialogs first, then detaches handlers and menu clicks. It closes the cache
        /// controller, unregisters the message receivers and stops the message sender last.
        /// </summary>
        protected override void OnClose()
        {
            // Close any open dialog boxes
            while (_alarmDataEditDictionary.Count != 0)
            {
                var form = _alarmDataEditDictionary.First().Value; // Will close remove itself from the collection.
                form.Close();
            }
            // The disable window's Closed handler sets the field to null again.
            if (_disableWindow != null)
            {
                _disableWindow.Close();
            }

            // Detaching these stops the cache controller and the disabled-item cache from calling
            // back into a closed view.
            _cacheController.ItemCache.UpdateObservableItemsDone -= ItemCacheOnUpdateObservableItemsDone;
            _cacheController.ItemCache.UpdateObservableItemsStart -= ItemCacheOnUpdateObservableItemsStart;
            _cacheController.StatisticsReceivedEvent -= _alarmCache_StatisticsReceivedEvent;
            _cacheController.EventTypeReceivedEvent -= _cacheController_EventTypeReceivedEvent;
            _cacheController.DisabledAlarmsReceivedEvent -= _alarmCache_DisabledAlarmsReceivedEvent;
            _cacheController.ServerStatusChanged -= _cacheController_ServerStatusChanged;

            _disableShowButton.Click -= _disableShowButton_Click;
            _cacheController.UpdateReceivedEvent -= _cacheController_UpdateReceivedEvent;

            _cacheController.AlarmPropertiesReceivedEvent -= _cacheController_AlarmPropertiesReceivedEvent;
            _cacheController.NewFetchSessionStarted -= _cacheController_NewFetchSessionStarted;
            _disableAlarmItemCache.DisableAlarmItemCacheChangedEvent -= _disableAlarmItemCache_DisableAlarmItemCacheChangedEvent;

            _disableShowButton.Click -= _disableShowButton_Click;
            // Every item except acknowledge stays null when the list had no context menu, because
            // SetContextMenu returns early in that case.
            if (_editMenuItem != null)
            {
                _editMenuItem.Click -= _editMenuItem_Click;
            }
            if (_ackMenuItem != null)
            {
                _ackMenuItem.Click -= _ackMenuItem_Click;
            }
            if (_onHoldMenuItem != null)
            {
                _onHoldMenuItem.Click -= StateUpdateMenuItemClick;
            }
            if (_closeMenuItem != null)
            {
                _closeMenuItem.Click -= StateUpdateMenuItemClick;
            }
            if (_disableMenuItem != null)
            {
                _disableMenuItem.Click -= _disableMenuItem_Click;
            }

            _cacheController.Close();

            if (_mapFilterListenReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_mapFilterListenReceiver);
                _mapFilterListenReceiver = null;
            }

            if (_mapFilterReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_mapFilterReceiver);
                _mapFilterReceiver = null;
            }

            if (_alarmConfigurationChangedReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_alarmConfigurationChangedReceiver);
                _alarmConfigurationChangedReceiver = null;
            }

            if (_alarmDisplayCommandReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_alarmDisplayCommandReceiver);
                _alarmDisplayCommandReceiver = null;
            }

            if (_alarmSelectAlarmCommandReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_alarmSelectAlarmCommandReceiver);
                _alarmSelectAlarmCommandReceiver = null;
            }

            // Null-conditional because the sender exists only after Init.
            _messageSender?.Stop();
        }

        /// <summary>
        /// A double click opens the editor only when exactly one alarm is selected, the Source
        /// feature is licensed, the user has write access on that alarm's server and the filter
        /// manager is online.
        /// </summary>
        protected override void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_alarmListView.SelectedItems.Count != 1)
            {
                return;
            }

            var selectedAlarm = _alarmListView.SelectedItems[0] as ObservableAlarm;
            if (selectedAlarm == null) { return; }

            if (!EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Shared.Enums.Feature.Source.ToString())
                || !AlarmPluginDefinition.HasWriteAccess(selectedAlarm.ServerId) || !_filterManager.Online)
            {
                return;
            }

            // Always a one-element list here, because of the count check above.
            var selectedAlarms = _alarmListView.SelectedItems.Cast<ObservableAlarm>().ToList();

            PopupAlarmEditor(selectedAlarms);
        }

        #region Set event / state / priority filter if not set

        protected override void OnFilterExpanderExpanded(object sender, RoutedEventArgs e)
        {
            // Drop-down properties are fetched only while the filter expander is open. AddServers
            // also starts the fetch once after the servers are set.
            _cacheController.StartActiveAlarmPropertyFetch();
        }

        protected override void OnFilterExpanderCollapsed(object sender, RoutedEventArgs e)
        {
            // Collapsing stops the fetch until the expander is opened again.
            _cacheController.StopActiveAlarmPropertyFetch();
        }

        #endregion Set event / state / priority filter if not set

        private void _cacheController_ServerStatusChanged(object sender, ServerStatusArgs args)
        {
            // The lookup runs before the thread check, so status for an unknown server is ignored
            // on whichever thread raised the event.
            if (!_serverStatusItemMapping.TryGetValue(args.ServerId, out var statusItem))
            {
                return;
            }

            if (Dispatcher != null && !Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new CacheController<ObservableAlarm, AlarmFilter>.ServerStatusHandler(_cacheController_ServerStatusChanged), sender, args);
                return;
            }

            statusItem.ServerStatus = args.Status;
        }

        private void _alarmCache_StatisticsReceivedEvent(object sender, StatisticsReceivedArgs args)
        {
            // Statistics are applied on the UI thread because the FilterItemData objects are bound
            // to the filter tree.
            if (Dispatcher != null && !Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new AlarmCacheController.StatisticsReceivedHandler(_alarmCache_StatisticsReceivedEvent), sender, args);
                return;
            }

            UpdateStatisticsOnTreeViewItem(args.Server, args.Statistic);
        }

        /// <summary>
        /// The Return key opens the editor under the same single-selection, license, write-access
        /// and online rules as a double click. e.Handled is set only when the editor was requested,
        /// so other keys keep their default list behaviour.
        /// </summary>
        protected override void OnAlarmListViewKeyDown(object sender, KeyEventArgs e)
        {
            if (_alarmListView.SelectedItems.Count != 1)
            {
                return;
            }

            var selectedAlarm = _alarmListView.SelectedItems[0] as ObservableAlarm;
            if (selectedAlarm == null) { return; }

            if (e.Key != Key.Return
                || (!EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Shared.Enums.Feature.Source.ToString())
                        || !AlarmPluginDefinition.HasWriteAccess(selectedAlarm.ServerId) || !_filterManager.Online))
            {
                return;
            }

            var selectedAlarms = _alarmListView.SelectedItems.Cast<ObservableAlarm>().ToList();

            PopupAlarmEditor(selectedAlarms);
            e.Handled = true;
        }


        protected override void OnPrintClick()
        {
            // Prints only the primary SelectedItem, even when several alarms are selected.
            var alarm = _alarmListView.SelectedItem as ObservableAlarm;
            if (alarm == null) { return; }

            // Any exception while creating, theming or showing the modal print form is caught and
            // ignored.
            try
            {
                PrintForm printForm = new AlarmPrintForm(alarm, _cacheController);
                ClientControl.Instance.RegisterUIControlForAutoTheming(printForm);
                printForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                printForm.ShowDialog();
            }
            catch { }
        }

        /// <summary>
        /// Popup alarm editor with data from observableAlarm
        /// </summary>
        /// <param name="alarms">alarm data used to update alarm editor</param>
        public void PopupAlarmEditor(List<ObservableAlarm> alarms)
        {
            // Only the first alarm of the list is edited. A view entry goes to that server's audit
            // log on every call, even when an editor for the alarm is already open. The form
            // constructed below is shown and registered only when no editor exists for that alarm
            // ID.
            if (alarms == null || alarms.Count <= 0)
            {
                return;
            }
            System.Windows.Forms.Cursor oldCursor = _parent.Cursor;

            AlarmDataEditorForm alarmForm = new AlarmDataEditorForm(alarms[0], _cacheController, _configurationClientManager, _alarmSecurityClientManager);
            // Read before the try block. The catch shows this text for any failure in auditing or
            // in showing the form.
            var failedToObtainUserList = AlarmPlugin.Shared.Resources.Strings.StringResources.FailedToObtainUserList; // Cannot use inside try/catch

            try
            {
                // A wait cursor is shown while the editor loads. Both the normal path and the
                // catch restore the previous cursor.
                _parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                var auditLogger = _cacheController.GetAuditLogger(alarms[0].ServerId);
                if (auditLogger != null)
                {
                    auditLogger.LogViewAlarm(alarms[0].ID, alarms[0].LocalId);
                }
                if (!_alarmDataEditDictionary.TryGetValue(alarms[0].ID, out var alarmInfo))
                {
                    ClientControl.Instance.RegisterUIControlForAutoTheming(alarmForm);
                    alarmForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                    alarmForm.DisposedEvent += _alarmForm_DisposedEvent;
                    alarmForm.Show();
                    // Stored after Show under the alarm ID, so DisposedEvent can find and remove
                    // it later.
                    _alarmDataEditDictionary[alarms[0].ID] = alarmForm;
                }
                else
                {
                    // An existing editor is restored from the minimized state, brought to the
                    // front and focused instead of being opened twice.
                    alarmInfo.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    alarmInfo.BringToFront();
                    alarmInfo.SetFocus();
                }
                _parent.Cursor = oldCursor;
            }
            catch
            {
                _parent.Cursor = oldCursor;
                StyledMessageBox styledMessageBox = new StyledMessageBox();
                styledMessageBox.Show(failedToObtainUserList, AlarmPlugin.Shared.Resources.Strings.StringResources.EditAlarm, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void _alarmForm_DisposedEvent(object sender, AlarmInfoDisposedArgs args)
        {
            // Keeps the dictionary in step with disposed editors. The closing loop in OnClose ends
            // only because each closed form is removed here.
            _alarmDataEditDictionary.Remove(args.ID);
        }
        private void _cacheController_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            // The current event-message filter tag decides which new entry is marked as selected.
            string currentMessage = _filterManager.Message.Tag;
            var messages = new ObservableCollection<ComboBoxItem<string>>();
            // The list always starts with an empty entry, followed by one item per event type
            // built from its Value and Key. The item whose Key equals the current filter tag is
            // passed as the selected one.
            var defaultMessage = new ComboBoxItem<string>("", "", false);
            var selectedMessage = defaultMessage;
            messages.Add(defaultMessage);
            foreach (var msg in args.EventTypes)
            {
                var item = new ComboBoxItem<string>(msg.Value, msg.Key, false);
                if (msg.Key == currentMessage)
                {
                    selectedMessage = item;
                }
                messages.Add(item);
            }
            // Invoke blocks until the UI thread has merged the entries; when Dispatcher is null
            // nothing is updated.
            Dispatcher?.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "Event message", messages, selectedMessage);
        }

        private void _cacheController_AlarmPropertiesReceivedEvent(object sender, AlarmPropertiesReceiveArgs args)
        {
            // Collects distinct values per property key in first-seen order. Keys other than the
            // four listed are ignored. Example: StateName=New twice and PriorityInt=2 give one
            // state name and one priority value.
            List<string> stateNames = new List<string>();
            List<string> stateInts = new List<string>();
            List<string> priorityNames = new List<string>();
            List<string> priorityInts = new List<string>();
            foreach (var property in args.Properties)
            {
                switch (property.Key)
                {
                    case "StateName":

                        if (stateNames.Exists(p => (p == property.Value)))
                        {
                            // Continue moves to the next property, which here has the same effect
                            // as break for a duplicate.
                            continue;
                        }
                        stateNames.Add(property.Value);
                        break;
                    case "StateInt":
                        if (stateInts.Exists(p => (p == property.Value)))
                        {
                            continue;
                        }
                        stateInts.Add(property.Value);
                        break;
                    case "PriorityName":
                        if (priorityNames.Exists(p => (p == property.Value)))
                        {
                            continue;
                        }
                        priorityNames.Add(property.Value);
                        break;
                    case "PriorityInt":
                        if (priorityInts.Exists(p => (p == property.Value)))
                        {
                            continue;
                        }
                        priorityInts.Add(property.Value);
                        break;
                }
            }

            // States string
            string currentStateName = _filterManager.StateName.Tag;
            // The state-name list is rebuilt only when at least one name arrived. Null names are
            // skipped. Known server names get localized captions, while the raw name stays as the
            // tag, so the comparison with the current filter tag still works.
            if (stateNames.Count > 0)
            {
                ObservableCollection<ComboBoxItem<string>> states = new ObservableCollection<ComboBoxItem<string>>();
                ComboBoxItem<string> emptyState = new ComboBoxItem<string>("", "", false);
                ComboBoxItem<string> selectedState = emptyState;
                states.Add(emptyState);
                foreach (string state in stateNames.Where(s => s != null))
                {
                    string localizedState = state;
                    switch (localizedState)
                    {
                        case "New":
                            localizedState = AlarmPlugin.Shared.Resources.Strings.StringResources.StateNew;
                            break;
                        case "In progress":
                            localizedState = AlarmPlugin.Shared.Resources.Strings.StringResources.StateInProgress;
                            break;
                        case "On hold":
                            localizedState = AlarmPlugin.Shared.Resources.Strings.StringResources.StateOnHold;
                            break;
                        case "Closed":
                            localizedState = AlarmPlugin.Shared.Resources.Strings.StringResources.StateClosed;
                            break;
                    }

                    ComboBoxItem<string> stateItem = new ComboBoxItem<string>(localizedState, state, false);
                    if (state == currentStateName) { selectedState = stateItem; }
                    states.Add(stateItem);
                }

                Dispatcher?.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "StateName", states, selectedState);
            }

            // States int
            string currentStateInt = _filterManager.State.ItemString;
            // Int drop-downs use -1 as the value of the empty entry.
            ComboBoxItem<int> emptyStateInt = new ComboBoxItem<int>("", -1, true);
            if (stateInts.Count > 0)
            {
                ObservableCollection<ComboBoxItem<int>> states = new ObservableCollection<ComboBoxItem<int>>();
                ComboBoxItem<int> selectedState = emptyStateInt;
                states.Add(emptyStateInt);
                foreach (string stateInt in stateInts)
                {
                    // Each value is converted with int.Parse, so a value that is not a whole
                    // number throws out of this handler.
                    ComboBoxItem<int> stateItem = new ComboBoxItem<int>(stateInt, int.Parse(stateInt), true);
                    // The selection compares the raw string with the filter's ItemString, so "02"
                    // would not match a filter showing "2".
                    if (stateInt == currentStateInt) { selectedState = stateItem; }
                    states.Add(stateItem);
                }
                Dispatcher?.Invoke(new UpdateIntFilterDropDownsDelegate(UpdateIntFilterDropDowns), "StateInt", states, selectedState);
            }

            // Priority string
            if (priorityNames.Count > 0)
            {
                // The priority name drop-down follows the same pattern as state names: an empty
                // entry, then one item per distinct name.
                string currentPriorityName = _filterManager.PriorityName.Tag;
                ObservableCollection<ComboBoxItem<string>> priorities = new ObservableCollection<ComboBoxItem<string>>();
                ComboBoxItem<string> emptyPriority = new ComboBoxItem<string>("", "", false);
                ComboBoxItem<string> selectedState = emptyPriority;
                priorities.Add(emptyPriority);
                // High, Medium and Low get localized captions. Other priority names are shown as
                // received, and the raw name is kept as the tag.
                foreach (string prio in priorityNames.Where(p => p != null))
                {
                    string localizedPrio = prio;
                    switch (localizedPrio)
                    {
                        case "High":
                            localizedPrio = AlarmPlugin.Shared.Resources.Strings.StringResources.PriorityHigh;
                            break;
                        case "Medium":
                            localizedPrio = AlarmPlugin.Shared.Resources.Strings.StringResources.PriorityMedium;
                            break;
                        case "Low":
                            localizedPrio = AlarmPlugin.Shared.Resources.Strings.StringResources.PriorityLow;
                            break;
                    }
                    ComboBoxItem<string> prioItem = new ComboBoxItem<string>(localizedPrio, prio, false);
                    if (prio == currentPriorityName) { selectedState = prioItem; }
                    priorities.Add(prioItem);
                }

                Dispatcher?.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "PriorityName", priorities, selectedState);
            }

            // Priority int
            if (priorityInts.Count > 0)
            {
                string currentPriorityInt = _filterManager.Priority.ItemString;
                ObservableCollection<ComboBoxItem<int>> states = new ObservableCollection<ComboBoxItem<int>>();
                ComboBoxItem<int> emptyPriority = new ComboBoxItem<int>("", -1, true);
                ComboBoxItem<int> selectedState = emptyPriority;
                states.Add(emptyPriority);
                foreach (string prioInt in priorityInts)
                {
                    // Priority values follow the same parse and string-match rules as the state
                    // values above.
                    ComboBoxItem<int> stateItem = new ComboBoxItem<int>(prioInt, int.Parse(prioInt), true);
                    if (prioInt == currentPriorityInt) { selectedState = stateItem; }
                    states.Add(stateItem);
                }


                Dispatcher?.Invoke(new UpdateIntFilterDropDownsDelegate(UpdateIntFilterDropDowns), "PriorityInt", states, selectedState);
            }
        }

        /// <summary>
        /// Typed delegates let Dispatcher.Invoke call the merge methods with their three arguments.
        /// </summary>
        private delegate void UpdateFilterDropDownsDelegate(string key, ObservableCollection<ComboBoxItem<string>> properties, ComboBoxItem<string> selectedMessage);

        private delegate void UpdateIntFilterDropDownsDelegate(string key, ObservableCollection<ComboBoxItem<int>> properties, ComboBoxItem<int> selectedMessage);

        /// <summary>
        /// Builds a hidden temporary group with one view whose builtin item points at the event
        /// server's report page. It then asks the Smart Client to open that view in a floating
        /// window sized to the screen under the mouse. Nothing opens when no service URI is
        /// registered, no window item exists or no screen is reported. Only
        /// CommunicationDRARIVELException is caught.
        /// </summary>
        protected override void ReportButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var urisInfo = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(
                    VideoOS.EventServer.Shared.ServiceTypes.ServiceTypeEventServerService, EnvironmentManager.Instance.CurrentSite.ServerId);

                // create a temporary Group
                // ReportsUrlForm expects the Parent to have a FQID
                // the point is then to just remove the Group from the Configuration
                Rectangle[] areas;
                MultiWindowCommandData data = default(MultiWindowCommandData);

                // The first URI of the first registered event server service is used and
                // URL-encoded into the page query.
                if (urisInfo.Count > 0 && urisInfo[0].UriArray.Count > 0)
                {
                    string eventServerInfoIPAddressUri = urisInfo[0].UriArray[0];

                    ConfigItem reportConfigItem = (ConfigItem)ClientControl.Instance.CreateTemporaryGroupItem("Temporary_ReportItem");
                    reportConfigItem.Properties["Visible"] = bool.FalseString;
                    ConfigItem viewsRootItem = reportConfigItem.AddChild("DynamicViewGroup_ReportGroup", Kind.View, FolderType.UserDefined);

                    // A single area gives the view one pane, which holds the builtin item inserted
                    // at index 0.
                    areas = new Rectangle[1];
                    areas[0] = new Rectangle(0, 0, 999, 999);

                    string name = Shared.Resources.Strings.StringResources.ReportViewName;
                    ViewAndLayoutItem viewConfigItem = (ViewAndLayoutItem)viewsRootItem.AddChild(name, Kind.View, FolderType.No);
                    viewConfigItem.Layout = areas;

                    Dictionary<string, string> properties = new Dictionary<string, string>
                    { { "showSiteTree", "False" }, { "refreshOnTokenChange", "True" }, };

                    // Generating a random session Id.
                    // - If this is not done, the HTML report server will reuse the same session for multiple AlarmPlugin views
                    // - If this is done, each AlarmPlugin will have their own session in the HTML report server.
                    var sessionId = Guid.NewGuid().ToString();
                    var encoded = HttpUtility.UrlEncode(eventServerInfoIPAddressUri);
                    var wcfSessionId = EventServerCommunication.ClientSessionManager.ClientSessionId.ToString();
                    // Older event servers get the rdPage report with the WCF client session id
                    // appended. Newer ones get HistoryAlarms.aspx with only the random session id
                    // and the server address.
                    if (IsLegacyReportServer())
                    {
                        properties.Add("path", $"rdPage.aspx?rdReport=Alarm.AlarmReport&SessionId={sessionId}&EventServer={encoded}&WcfSessionId={wcfSessionId}");
                    }
                    else
                    {
                        properties.Add("path", $"HistoryAlarms.aspx?SessionId={sessionId}&EventServer={encoded}");
                    }
                    viewConfigItem.InsertBuiltinViewItem(0, ViewAndLayoutItem.SystemMonitorBuiltinId, properties);

                    // The view is saved and the group marked modified before the open request
                    // below refers to the view's FQID.
                    viewConfigItem.Save();

                    reportConfigItem.PropertiesModified();
                    List<Item> windowItems = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Window);
                    if (windowItems != null && windowItems.Count > 0)
                    {
                        System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
                        if (screens.Length > 0)
                        {
                            // First, center on LMB position
                            // Second, shrink type by 200 if smaller screen
                            // Third, for sizes above 1000x800, limit to 1000x800
                            System.Drawing.Point currentMousePoint = System.Windows.Forms.Control.MousePosition;
                            System.Windows.Forms.Screen currentScreen =
                                screens.FirstOrDefault(s => s.Bounds.Contains(currentMousePoint)) ??
                                screens.First(); // Used if screens are not continuous, and the mouse point is not in any available screen
                            // Example: on a 1920x1080 screen at origin the window is 1000x800 at
                            // (460, 140). On a 1024x768 screen it is 824x568 at (100, 100).
                            data.Width = Math.Min(currentScreen.Bounds.Width - 200, 1000);
                            data.Height = Math.Min(currentScreen.Bounds.Height - 200, 800);
                            data.X = (currentScreen.Bounds.Width - data.Width) / 2 + currentScreen.Bounds.X;
                            data.Y = (currentScreen.Bounds.Height - data.Height) / 2 + currentScreen.Bounds.Y;
                            // The first Window item in the configuration is used as the target
                            // window.
                            data.Window = windowItems[0].FQID;
                            data.View = viewConfigItem.FQID;
                            data.MultiWindowCommand = "OpenFloatingWindow";
                            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.MultiWindowCommand", data), null, null);
                        }
                    }

                }
                // Handled is set whenever no exception escaped, even when no report window was
                // opened.
                e.Handled = true;
            }
            catch (CommunicationDRARIVELException)
            {
                return;
            }
        }

        /// <summary>
        /// Reads the cached login settings of the current site's server. A major version below 13
        /// counts as legacy. Missing settings, a missing version or an unparseable version all
        /// count as not legacy. Example: "12" returns true, while "13" or null returns false.
        /// </summary>
        private static bool IsLegacyReportServer()
        {
            var cached = EnvironmentManager.Instance.CurrentSite.ServerId;
            var settings = Platform.Login.LoginSettingsCache.GetLoginSettings(cached);
            if (settings != null)
            {
                if (int.TryParse(settings.ServerProductInfo?.MajorVersion, out int version) && version < 13)
                {
                    // This ES is pre 13.1 -> AlarmReport (rdPage.aspx) must be used
                    return true;
                }
            }
            return false;
        }

        #region ContextMenu event handlers

        /// <summary>
        /// The on-hold and close items share this handler, and the state key comes from the clicked
        /// AlarmUpdateMenuItem. A key that parses to the closed-state Guid goes through the
        /// reason-code flow. Any other key is sent as the State property for all selected alarms
        /// under one new update id.
        /// </summary>
        private void StateUpdateMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (_alarmListView.SelectedItems.Count <= 0) { return; }
            string updateKey = (e.OriginalSource as AlarmUpdateMenuItem)?.UpdateKey;
            if (string.IsNullOrEmpty(updateKey))
            {
                return;
            }

            // The cast assumes every selected item is an ObservableAlarm.
            List<ObservableAlarm> alarms = _alarmListView.SelectedItems.Cast<ObservableAlarm>().ToList();

            if (Guid.TryParse(updateKey, out Guid stateId) && stateId == Central.Util.Constants.StateClosed)
            {
                StateUpdateToClosed(alarms);
                return;
            }

            List<KeyValuePair<string, string>> extendedProperties = new List<KeyValuePair<string, string>>();
            extendedProperties.Add(new KeyValuePair<string, string>("State", updateKey));
            _cacheController.StartAlarmUpdate(alarms, extendedProperties, Guid.NewGuid());
        }

        /// <summary>
        /// Uses the configuration client of the first alarm's server for the settings and for every
        /// alarm definition. If the settings cannot be read, the whole close is stopped with an
        /// error box and no alarm is updated.
        /// </summary>
        private void StateUpdateToClosed(List<ObservableAlarm> alarms)
        {
            EventServerCommunication.Configuration.ConfigurationClient client = _configurationClientManager.GetConfigurationClient(alarms[0].ServerId);
            EventServerCommunication.Configuration.AlarmDataSettings alarmDataSettings = null;
            try
            {
                alarmDataSettings = client.GetAlarmDataSettings();
            }
            catch (Exception)
            {
                // Fallback is null - will be handled below
            }
            if (alarmDataSettings == null)
            {
                using (var styledMessageBox = new StyledMessageBox())
                {
                    styledMessageBox.Show(string.Format(CultureInfo.CurrentCulture, AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmDataEdit_UpdateFailedText, AlarmPlugin.Shared.Resources.Strings.StringResources.FailedToConnectToEventServer),
                        AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmDataEdit_UpdateFailedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return;
            }
            // Without enabled and defined reason codes, every selected alarm is closed in one
            // plain update.
            if (alarmDataSettings.ReasonCodeEnabled && alarmDataSettings.HasReasonCodes())
            {
                // Reason codes are enabled and defined - user should select reason for transition to state closed
                List<ObservableAlarm> noReasonNoCommentAlarms = new List<ObservableAlarm>();
                List<ObservableAlarm> requireCommentAlarms = new List<ObservableAlarm>();
                List<ObservableAlarm> requireReasonCommentAlarms = new List<ObservableAlarm>();

                foreach (ObservableAlarm alarm in alarms)
                {
                    // Each alarm is sorted by its alarm definition, found through the first rule
                    // whose Type matches the alarm-definition rule type. When there is no such
                    // rule or no cached alarm, Guid.Empty is requested.
                    DrarivelAlarm drarivelAlarm = _cacheController.GetAlarm(alarm);
                    Guid ruleId = drarivelAlarm?.RuleList?.FirstOrDefault(x => x.Type == Central.Util.Constants.AlarmRuleType_AlarmDefinition.ToString())?.ID ?? Guid.Empty;
                    EventServerCommunication.Configuration.AlarmDefinition alarmDefinition = null;
                    try
                    {
                        alarmDefinition = client.GetAlarmDefinition(ruleId);
                    }
                    catch (FaultException)
                    {
                        // Alarm definition no longer exists. Treat as no reason no comment based on default values.
                    }

                    // Example: no definition, or RequireReasonOnClose true with
                    // RequireCommentOnClose false, goes to the first list. Both true goes to the
                    // reason-and-comment list. RequireReasonOnClose false lands in
                    // requireCommentAlarms whatever the comment flag.
                    if (alarmDefinition == null || (alarmDefinition.RequireReasonOnClose && !alarmDefinition.RequireCommentOnClose))
                    {
                        noReasonNoCommentAlarms.Add(alarm);
                    }
                    else if (alarmDefinition.RequireReasonOnClose && alarmDefinition.RequireCommentOnClose)
                    {
                        requireReasonCommentAlarms.Add(alarm);
                    }
                    else
                    {
                        requireCommentAlarms.Add(alarm);
                    }
                }
                // One dialog covers all alarms that take a reason, and it demands a comment when
                // any of them requires one. The same reason and comment are then applied to both
                // lists.
                bool isReasonCodeNeeded = noReasonNoCommentAlarms.Count > 0 || requireReasonCommentAlarms.Count > 0;
                bool isCommentNeeded = requireReasonCommentAlarms.Count > 0;

                if (isReasonCodeNeeded)
                {
                    string reasonCode = null, comment = null;
                    using (ReasonCodeForm reasonCodeForm = new ReasonCodeForm())
                    {
                        var reasonCodeOptions = alarmDataSettings.GetReasonContents();
                        reasonCodeForm.SetReasonContent(reasonCodeOptions, isCommentNeeded);
                        reasonCodeForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        ClientControl.Instance.RegisterUIControlForAutoTheming(reasonCodeForm);

                        if (reasonCodeForm.ShowDialog(_parent) == System.Windows.Forms.DialogResult.OK)
                        {
                            reasonCode = reasonCodeForm.ReasonCode;
                            comment = reasonCodeForm.Comment;
                        }
                        else
                        {
                            // Cancelling returns before any update is sent, including the
                            // requireCommentAlarms group below.
                            return;
                        }
                    }
                    List<ObservableAlarm> reasonAlarms = noReasonNoCommentAlarms.Concat(requireReasonCommentAlarms).ToList();
                    SendStateClosedUpdates(reasonAlarms, reasonCode, comment);
                }
                // The remaining alarms are closed without reason or comment, in a separate update
                // with its own id.
                SendStateClosedUpdate(requireCommentAlarms);
            }
            else
            {
                SendStateClosedUpdate(alarms);
            }
        }

        private void SendStateClosedUpdate(List<ObservableAlarm> alarms)
        {
            // An empty list sends nothing, so callers may pass groups that ended up empty.
            if (alarms.Count == 0)
            {
                return;
            }
            List<KeyValuePair<string, string>> extendedProperties = new List<KeyValuePair<string, string>>();
            extendedProperties.Add(new KeyValuePair<string, string>("State", Central.Util.Constants.StateClosed.ToString()));
            _cacheController.StartAlarmUpdate(alarms, extendedProperties, Guid.NewGuid());
        }

        private void SendStateClosedUpdates(List<ObservableAlarm> alarms, string reasonCode, string comment)
        {
            if (alarms.Count == 0)
            {
                return;
            }
            // The reason code is always included and the comment only when non-empty. State=closed
            // is always added last.
            List<KeyValuePair<string, string>> extendedProperties = new List<KeyValuePair<string, string>>();
            extendedProperties.Add(new KeyValuePair<string, string>("ReasonCode", reasonCode));
            if (!string.IsNullOrEmpty(comment))
            {
                extendedProperties.Add(new KeyValuePair<string, string>("Comment", comment));
            }
            extendedProperties.Add(new KeyValuePair<string, string>("State", Central.Util.Constants.StateClosed.ToString()));
            _cacheController.StartAlarmUpdate(alarms, extendedProperties, Guid.NewGuid());
        }

        private void _ackMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_alarmListView.SelectedItems.Count <= 0)
            {
                return;
            }
            // All selected alarms are acknowledged in one call. Whether they are all New is
            // checked when the menu opens, not here.
            List<ObservableAlarm> alarms = _alarmListView.SelectedItems.Cast<ObservableAlarm>().ToList();

            _cacheController.StartAlarmAcknowledge(alarms);
        }

        private void _editMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Offline the click does nothing. Online, PopupAlarmEditor edits only the first
            // selected alarm, or returns when none is selected.
            if (!_filterManager.Online)
            {
                return;
            }
            List<ObservableAlarm> alarms = _alarmListView.SelectedItems.Cast<ObservableAlarm>().ToList();
            PopupAlarmEditor(alarms);
        }

        private void _disableMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Prepares a disable entry for the selected alarm's source, with the alarm's message
            // preselected and the user's event types for that source as choices. It then shows the
            // setup dialog modally, owned by the parent window handle. Exceptions from the client
            // or the dialog are caught and ignored.
            var selectedAlarm = _alarmListView.SelectedItem as ObservableAlarm;
            if (selectedAlarm == null) { return; }

            var client = _configurationClientManager.GetConfigurationClient(selectedAlarm.ServerId);
            var eventList = new Collection<string>(new List<string> { selectedAlarm.Message });
            try
            {
                var list = new Collection<string>();
                var eventTypesForThisUser = client.GetEventTypesForUser(selectedAlarm.ObjectId,
                    System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                // A null event type list leaves the choices empty but still opens the dialog.
                if (eventTypesForThisUser != null)
                {
                    foreach (var eventType in eventTypesForThisUser)
                    {
                        list.Add(eventType.Message);
                    }
                }
                var newItem = new VideoOS.UI.Common.WPF.DisableAlarm.DisableAlarmListItem
                {
                    DisableAlarmItemId = Guid.NewGuid(),
                    SourceId = selectedAlarm.ObjectId,
                    SourceName = selectedAlarm.Source,
                    Time = DateTime.UtcNow,
                    Comment = ""
                };
                // The dialog saves through DisableWindowCallBackFunction with isModifying false,
                // so confirming adds a new entry.
                newItem.SetEventTypes(eventList, list);

                VideoOS.UI.Common.WPF.DisableAlarm.DisableSetupWindow setup =
                    new VideoOS.UI.Common.WPF.DisableAlarm.DisableSetupWindow(newItem, selectedAlarm.ServerId, false,
                        DisableWindowCallBackFunction, DisableWindowConvertTimeCallBackFunction);
                ClientControl.Instance.RegisterUIControlForAutoTheming(setup);
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(setup);
                helper.Owner = _parent.Handle;
                setup.ShowDialog();
            }
            catch { }
        }

        #endregion ContextMenu event handlers

        /// <summary>
        /// The window's callbacks route save, delete and time conversion back to the methods of
        /// this view.
        /// </summary>
        private void _disableShowButton_Click(object sender, RoutedEventArgs e)
        {
            // Only allow one instance of the disable window.
            if (_disableWindow == null)
            {
                _disableWindow = new VideoOS.UI.Common.WPF.DisableAlarm.DisableWindow(
                    DisableWindowCallBackFunction, DisableWindowDeleteCallBackFunction, DisableWindowConvertTimeCallBackFunction);
                ClientControl.Instance.RegisterUIControlForAutoTheming(_disableWindow);
                _disableWindow.Closed += _disableWindow_Closed;
                _disableWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                _disableWindow.Show();
            }
            else
            {
                _disableWindow.Activate();
            }
        }

        private void _disableWindow_Closed(object sender, EventArgs e)
        {
            // This is only called if the disable window is open (one instance only).
            if (_disableWindow == null)
            {
                return;
            }
            // Detaching and clearing lets the next button click create a new window.
            _disableWindow.Closed -= _disableWindow_Closed;
            _disableWindow = null;
        }

        private void _alarmCache_DisabledAlarmsReceivedEvent(object sender, DisabledAlarmsReceivedArgs args)
        {
            // Passes the received list with its server id to the disabled-item cache.
            _disableAlarmItemCache.UpdateCache(args.ServerId, args.DisabledAlarms);
            // Fires DisableAlarmItemCacheChangedEvent, see setup of event in constructor.
        }

        /// <summary>
        /// Shared by the setup dialog and DisableWindow to save an entry. It copies the id, source,
        /// time and comment, and keeps only those of the user's event types for the source whose
        /// Message is in the item's preselected list. isModifying chooses modify over add.
        /// Exceptions raised inside the try return false, and success returns true.
        /// </summary>
        private bool DisableWindowCallBackFunction(VideoOS.UI.Common.WPF.DisableAlarm.DisableAlarmListItem disableAlarmListItem, object serverIdObject, bool isModifying)
        {
            ServerId serverId = (ServerId)serverIdObject;
            EventServerCommunication.Configuration.DisableAlarmItem item = new EventServerCommunication.Configuration.DisableAlarmItem();
            EventServerCommunication.Configuration.ConfigurationClient client = _configurationClientManager.GetConfigurationClient(serverId);

            try
            {
                item.DisableAlarmItemId = disableAlarmListItem.DisableAlarmItemId;
                item.SourceId = disableAlarmListItem.SourceId;
                item.SourceName = disableAlarmListItem.SourceName;

                EventServerCommunication.Configuration.EventType[] plist =
                    client.GetEventTypesForUser(item.SourceId, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

                List<EventServerCommunication.Configuration.EventType> preselectedEventTypes = new List<EventServerCommunication.Configuration.EventType>();
                // A null event type list leaves EventTypes as an empty array rather than null.
                if (plist != null)
                {
                    preselectedEventTypes.AddRange(plist.Where(eventType =>
                        disableAlarmListItem.PreselectedEventTypes.Contains(eventType.Message)));
                }
                item.EventTypes = preselectedEventTypes.ToArray();

                item.Time = disableAlarmListItem.Time;
                item.Comment = disableAlarmListItem.Comment;

                if (isModifying)
                {
                    client.ModifyDisableAlarmItem(item);
                }
                else
                {
                    client.AddDisableAlarmItems(new[] { item });
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the deletion does not throw.
        /// </summary>
        private bool DisableWindowDeleteCallBackFunction(Guid disableItemId, Guid sourceId, object serverIdObject)
        {
            try
            {
                // Here the server id cast is inside the try, so an object of another type also
                // makes the callback return false.
                ServerId serverId = (ServerId)serverIdObject;
                EventServerCommunication.Configuration.ConfigurationClient client = _configurationClientManager.GetConfigurationClient(serverId);
                client.DeleteDisableAlarmItem(sourceId, disableItemId);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static DateTime DisableWindowConvertTimeCallBackFunction(DateTime dateTime)
        {
            // Converts to the time zone selected in the client. TimeZoneInfo.ConvertTime treats a
            // value of Unspecified kind as local time.
            return System.TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
        }

        /// <summary>
        /// Inserts Acknowledge, On hold, Close, a separator, Edit and Disable at positions 0 to 5,
        /// ahead of the base menu's own items. When the list has no context menu, only the
        /// acknowledge item is created.
        /// </summary>
        private void SetContextMenu()
        {
            _ackMenuItem = new MenuItem();
            _ackMenuItem.SetResourceReference(StyleProperty, "ScMenuItem");
            _ackMenuItem.Header = FilterManager.StrResCtxMenuAcknowlegde;
            _ackMenuItem.Click += _ackMenuItem_Click;

            if (_alarmListView.ContextMenu == null)
            {
                return;
            }
            _alarmListView.ContextMenu.Items.Insert(0, _ackMenuItem);
            
            // On hold and Close carry their target state Guid as a string, which
            // StateUpdateMenuItemClick reads back as the update key.
            _onHoldMenuItem = new AlarmUpdateMenuItem(AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmMenuItem_SetOnHold, Central.Util.Constants.StateOnHold.ToString());
            _onHoldMenuItem.SetResourceReference(StyleProperty, "ScMenuItem");
            _onHoldMenuItem.Click += new RoutedEventHandler(StateUpdateMenuItemClick);
            _alarmListView.ContextMenu.Items.Insert(1, _onHoldMenuItem);
            _closeMenuItem = new AlarmUpdateMenuItem(AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmMenuItem_Close, Central.Util.Constants.StateClosed.ToString());
            _closeMenuItem.SetResourceReference(StyleProperty, "ScMenuItem");
            _closeMenuItem.Click += new RoutedEventHandler(StateUpdateMenuItemClick);
            _alarmListView.ContextMenu.Items.Insert(2, _closeMenuItem);
            _alarmListView.ContextMenu.Items.Insert(3, new Separator());

            _editMenuItem = new MenuItem();
            _editMenuItem.SetResourceReference(StyleProperty, "ScMenuItem");
            _editMenuItem.Header = FilterManager.StrResCtxMenuEdit;
            _editMenuItem.Click += _editMenuItem_Click;
            _alarmListView.ContextMenu.Items.Insert(4, _editMenuItem);

            _disableMenuItem = new MenuItem();
            _disableMenuItem.SetResourceReference(StyleProperty, "ScMenuItem");
            _disableMenuItem.Header = FilterManager.StrResCtxMenuDisable;
            _disableMenuItem.Click += _disableMenuItem_Click;
            _alarmListView.ContextMenu.Items.Insert(5, _disableMenuItem);
        }

        protected override void HandleItemMouseRightClick(object sender, RoutedEventArgs e)
        {
            // Disable is enabled only for a single selection whose server grants disable access. A
            // single selected item that is not an ObservableAlarm leaves it enabled. Every right
            // click also stops the alarm sound before the base handling.
            var selectedAlarm = _alarmListView.SelectedItem as ObservableAlarm;
            if (_alarmListView.SelectedItems.Count != 1)
            {
                _disableMenuItem.IsEnabled = false;
            }
            else if (selectedAlarm != null && !AlarmPluginDefinition.HasDisabledAccess(selectedAlarm.ServerId))
            {
                _disableMenuItem.IsEnabled = false;
            }
            else
            {
                _disableMenuItem.IsEnabled = true;
            }
            AlarmNotifyManager.SoundNotify.Stop();

            base.HandleItemMouseRightClick(sender, e);
        }

        private object MapFilterListenReceiver(Message message, FQID destination, FQID source)
        {
            return this; //Tell the MapControler that this AlarmView is listening for filters
        }

        private object MapFilterReceiver(Message message, FQID destination, FQID source)
        {
            ServerId serverId;
            //When the server is fetched from the visual element from the map, we get the guid
            //for the server, and from that the corresponding alarm server is fetched
            //This is a band-aid fix, the proper way to fix this would be to get the guid
            //for the server directly (like we do for the device) and fetch the alarms from
            //that server only.
            if (destination.ServerId != null && destination.ServerId.Id != Guid.Empty)
            {
                // A server id that does not resolve to a configured server item leaves serverId
                // null.
                serverId = VideoOS.Platform.Configuration.Instance.GetItem(destination.ServerId.Id, Kind.Server)?.FQID.ServerId;
            }
            else
            {
                return null;
            }

            // Any destination kind other than the visual-element server kind is treated as a
            // device. The filter is reset without refreshing, then set to that device, using the
            // message text as its name. The server kind instead limits the filter to the resolved
            // server and resets it.
            if (destination.Kind != VisualElemServerId)
            {
                _filterManager.ResetFilterWithoutUpdate();
                string itemName = message.Data as string;
                _filterManager.SetDevice(destination.ObjectId.ToString(), itemName ?? "");
            }
            else
            {
                _filterManager.SetServersInFilter(new List<ServerId> { serverId });
                _filterManager.Reset();
            }
            return null;
        }

        private object AlarmDisplayCommandReceiver(Message message, FQID destination, FQID sender)
        {

            // The alarm list might not have been loaded yet - register a callback that runs when it is.
            // If the alarm is already loaded, the callback runs immediately and we don't need to register anything.
            WhenAlarmsLoaded(() =>
            {
                // A null payload returns false, so the action stays registered and is tried again
                // after the next refresh. Any other alarm is selected and opened, and the action
                // reports success.
                ObservableAlarm alarm = (ObservableAlarm)message.Data;
                if (alarm == null) { return false; }
                SelectAlarm(alarm);
                PopupAlarmEditor(new List<ObservableAlarm> { alarm });
                return true;
            });

            return null;
        }

        /// <summary>
        /// Runs the action once straight away. If it reports failure, the action is stored,
        /// replacing any earlier pending one, and ItemCacheOnUpdateObservableItemsDone retries it
        /// after each refresh until it returns true.
        /// </summary>
        private void WhenAlarmsLoaded(Func<bool> action)
        {
            if (action.Invoke())
            {
                return;
            }

            lock (_alarmsLoadDoneActionLock)
            {
                _alarmsLoadDoneAction = action;
            }
        }

        private void UpdateStringFilterDropDowns(string key, ObservableCollection<ComboBoxItem<string>> messages, ComboBoxItem<string> selectedMessage)
        {
            // Picks the filter manager's sorted collection for the key, adds only entries it does
            // not already contain, then assigns the collection back so the manager sees the
            // change.
            var curMessages = new SortedObservableCollection<ComboBoxItem<string>>();
            switch (key)
            {
                case "Event message":
                    curMessages = _filterManager.Messages;
                    break;
                case "StateName":
                    curMessages = _filterManager.StateNames;
                    break;
                case "PriorityName":
                    curMessages = _filterManager.PriorityNames;
                    break;
            }
            // ToList takes the entries to add before the target collection changes. Contains uses
            // the item type's equality to decide what is already present.
            foreach (ComboBoxItem<string> message in messages.Where(message => !curMessages.Contains(message)).ToList())
            {
                curMessages.Add(message);
            }
            switch (key)
            {
                case "Event message":
                    _filterManager.Messages = curMessages;
                    break;
                case "StateName":
                    _filterManager.StateNames = curMessages;
                    break;
                case "PriorityName":
                    _filterManager.PriorityNames = curMessages;
                    break;
            }
        }

        private void UpdateIntFilterDropDowns(string key, ObservableCollection<ComboBoxItem<int>> messages, ComboBoxItem<int> selectedMessage)
        {
            // The same merge for StateInt and PriorityInt, adding into the filter manager's
            // collections in place.
            var curMessages = new SortedObservableCollection<ComboBoxItem<int>>();
            switch (key)
            {
                case "StateInt":
                    curMessages = _filterManager.StateInts;
                    break;
                case "PriorityInt":
                    curMessages = _filterManager.PriorityInts;
                    break;
            }
            foreach (ComboBoxItem<int> message in messages.Where(message => !curMessages.Contains(message)).ToList())
            {
                curMessages.Add(message);
            }

        }
        #region ContextMenu event handlers

        /// <summary>
        /// Computes over the selection whether all alarms are New (1), whether any is not On hold
        /// (9), whether any is not Closed (11), and write access on each distinct server. Example,
        /// licensed and online: one New and one On hold alarm on the same writable server disable
        /// Acknowledge but enable On hold and Close. With nothing selected the all-New flag stays
        /// true, so Acknowledge depends only on license, access and online, while On hold and Close
        /// are disabled.
        /// </summary>
        protected override void OnAlarmListViewContextMenuOpened(object sender, RoutedEventArgs e)
        {
            bool isUserOnline = _filterManager.Online;
            bool hasSourceRight = EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled(Shared.Enums.Feature.Source.ToString());

            bool isSelectedAlarmsInNewState = true, 
                isAnyInNonOnHold = false, 
                isAnyInNonClosed = false, 
                hasWriteAccessOnAll = true;

            List<ServerId> selectedServers = new List<ServerId>();

            foreach (ObservableAlarm alarm in _alarmListView.SelectedItems)
            {
                if (alarm.State != 1)
                {
                    isSelectedAlarmsInNewState = false;
                }
                if (alarm.State != 9)
                {
                    isAnyInNonOnHold = true;
                }
                if (alarm.State != 11)
                {
                    isAnyInNonClosed = true;
                }

                ServerId alarmServer = alarm.ServerId;
                if (!selectedServers.Contains(alarmServer))
                {
                    selectedServers.Add(alarmServer);
                    // Write access is queried once per distinct server, and no more calls are made
                    // after the first denial.
                    if (hasWriteAccessOnAll)
                    {
                        hasWriteAccessOnAll &= AlarmPluginDefinition.HasWriteAccess(alarmServer);
                    }
                }
            }

            // A selection spanning two or more servers disables On hold and Close and shows a
            // tooltip on them even while they are disabled.
            bool hasWriteAccessOnSameServer = selectedServers.Count <= 1;

            _ackMenuItem.IsEnabled = isSelectedAlarmsInNewState & hasSourceRight & hasWriteAccessOnAll & isUserOnline;

            _onHoldMenuItem.IsEnabled = isAnyInNonOnHold & hasWriteAccessOnSameServer & hasSourceRight & hasWriteAccessOnAll & isUserOnline;
            _closeMenuItem.IsEnabled = isAnyInNonClosed & hasWriteAccessOnSameServer & hasSourceRight & hasWriteAccessOnAll & isUserOnline;
            if (!hasWriteAccessOnSameServer)
            {
                _onHoldMenuItem.SetValue(ToolTipService.ShowOnDisabledProperty, true);
                _closeMenuItem.SetValue(ToolTipService.ShowOnDisabledProperty, true);
                _onHoldMenuItem.ToolTip = AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmMenuItemToolTip;
                _closeMenuItem.ToolTip = AlarmPlugin.Shared.Resources.Strings.StringResources.AlarmMenuItemToolTip;
            }
            else
            {
                _onHoldMenuItem.ToolTip = null;
                _closeMenuItem.ToolTip = null;
            }

            // Edit needs exactly one selected alarm in addition to license, write access and
            // online state.
            _editMenuItem.IsEnabled = _alarmListView.SelectedItems.Count == 1 & hasSourceRight & hasWriteAccessOnAll & hasWriteAccessOnAll & isUserOnline;
        }

        #endregion ContextMenu event handlers
        #region Mouse selection handling

        protected override void HandleItemMouseMove(object sender, MouseEventArgs e)
        {
            if (_parent.InSetup)
            {
                return;
            }

            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (!(sender is ListViewItem) || _clickedListViewItem != (ListViewItem)sender)
            {
                return;
            }

            if (_alarmListView.ContextMenu.IsVisible)
            {
                return;
            }
        }

        protected override void HandleItemMouseLeftClick(object sender, MouseButtonEventArgs e)
        {
            // The pressed row is recorded only outside setup mode. The sound stop and
            // high-priority reset below happen in both cases.
            if (!_parent.InSetup)
            {
                _clickedListViewItem = (ListViewItem)sender;
            }


            // Clicking on alarm can also acknowledge high priority alarm sound.
            AlarmNotifyManager.SoundNotify.Stop();
            AlarmNotifyManager.ResetLatestHighPriorityAlarm();
        }

        protected override void HandleItemMouseLeftClickEnded(object sender, MouseButtonEventArgs e)
        {
            _clickedListViewItem = null;
        }

        #endregion Mouse selection handling

        protected override void ItemCacheOnUpdateObservableItemsStart()
        {
            // Remembers the selection before the cache replaces the list items, so the refresh
            // handler can restore it.
            _lastSelection = _alarmListView.SelectedItem;
        }

        protected override void ItemCacheOnUpdateObservableItemsDone(bool isLatestItemNew, ObservableItem alarm)
        {
            // After a refresh, the newest alarm is selected when PreviewMostRecentAlarm is on and
            // the cache reports it as new. Otherwise the remembered selection is restored if it is
            // still present. The selected row is focused only when a selection was made, and then
            // any pending load action is retried.
            bool selected;
            if (PreviewMostRecentAlarm && isLatestItemNew)
            {
                selected = SelectAlarm(alarm);
            }
            else
            {
                selected = SelectCurrentAlarm();
            }

            // ContainerFromItem returns null when the row has no generated container, for example
            // when virtualization has not created it, and then no focus is set.
            if (selected)
            {
                (_alarmListView.ItemContainerGenerator.ContainerFromItem(_alarmListView.SelectedItem) as ListBoxItem)?.Focus();
            }

            lock (_alarmsLoadDoneActionLock)
            {
                if (_alarmsLoadDoneAction != null)
                {
                    // The action is cleared only on success, so a false result keeps it for the
                    // next refresh.
                    if (_alarmsLoadDoneAction() == true)
                    {
                        _alarmsLoadDoneAction = null;
                    }
                }
            }
        }

        private bool SelectCurrentAlarm()
        {
            // Returns true only when the earlier selection is still in the list and differs from
            // the current one. An unchanged selection is not reassigned, so no focus move follows.
            bool selected = false;
            if (_alarmListView.Items.Contains(_lastSelection) && _alarmListView.SelectedItem != _lastSelection)
            {
                _alarmListView.SelectedItem = _lastSelection;
                selected = true;
            }
            return selected;
        }

        private bool SelectAlarm(ObservableItem alarm)
        {

            // Matching uses both ID and server name, so alarms with equal IDs from different
            // servers are told apart. When no row matches, the selection is cleared, but the
            // sender is still given the alarm passed in. The return value tells whether a row was
            // found.
            ObservableAlarm item = GetItemByIdAndNameFromAlarmListView(alarm);

            _alarmListView.SelectedItem = item;
            if (alarm != null)
            {
                _messageSender.SelectionChanged(new List<ObservableItem>() { alarm });
            }

            return (item != null);
        }

        private ObservableAlarm GetItemByIdAndNameFromAlarmListView(ObservableItem alarm)
        {
            return _alarmListView.Items.OfType<ObservableAlarm>().FirstOrDefault(a => a.ID == alarm.ID && a.ServerName == alarm.ServerName);
        }

        #region Messaging

        private object AlarmConfigurationChangeHandler(Message message, FQID destination, FQID source)
        {
            // Any message whose data is not AlarmSettingsValues switches the preview off.
            PreviewMostRecentAlarm = message.Data is AlarmSettings.AlarmSettingsValues settings && settings.SelectMostRecentAlarm;
            return null;
        }

        #endregion Messaging
    }
}
