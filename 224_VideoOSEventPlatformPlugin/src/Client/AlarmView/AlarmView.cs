/*
 * Drives the alarm list of an alarm view: it fills the list from an observable cache, builds the
 * state filter tree and server status list, and turns context menu, keyboard, mouse and map
 * messages into alarm commands. The constructor wires the cache controller's events to handlers
 * here, Init starts the message sender and map receivers and then the cache controller, and
 * OnClose undoes that wiring. Cache events may arrive on other threads, so handlers that touch UI
 * either re-post themselves through the Dispatcher or hand finished collections to the UI thread
 * with Dispatcher.Invoke. Editors for single alarms, the disabled-alarm list window and the
 * disable setup dialog are opened from here and tracked so each exists at most once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Web;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.ClientControl;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Event.PlatformPlugin.Loggers;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Shared;

using VideoOS.Event.PlatformPlugin.Client.AlarmView.Dialogs;
using VideoOS.UI.Common.WPF.DisableAlarm;
using Condition = VideoOS.Platform.Proxy.Alarm.Condition;


namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// Alarm-mode view. The base class supplies the list view, filter manager, filter collections,
    /// status mappings and configuration client manager used throughout.
    /// </summary>
    public class AlarmView : View
    {
        /// <summary>
        /// Compared with the Kind of a map message's destination in MapFilterReceiver to choose
        /// between a server-wide filter and a device filter.
        /// </summary>
        private static Guid _visualElemServerId = new Guid("24d03365-3ab2-4429-a4e9-190472ae72ae");
        /// <summary>
        /// Tokens returned by RegisterReceiver in Init. OnClose unregisters them and sets them to
        /// null.
        /// </summary>
        private object _mapFilterListenReceiver;
        private object _mapFilterReceiver;
        
        /// <summary>
        /// Created and started in Init, so it stays null if the view is closed before Init has run;
        /// OnClose checks for that.
        /// </summary>
        private AlarmMessageSender _messageSender;
        private AlarmCacheController _cacheController;
        /// <summary>
        /// The menu items are created in SetContextMenu and enabled or disabled each time the
        /// context menu opens.
        /// </summary>
        private MenuItem _ackMenuItem, _editMenuItem, _disableMenuItem;
        /// <summary>
        /// These items carry an UpdateKey holding a state constant, which stateUpdateMenuItemClick
        /// sends as the new state.
        /// </summary>
        private AlarmUpdateMenuItem _onHoldMenuItem, _closeMenuItem;
        /// <summary>
        /// At most one open editor per alarm ID. An entry is added when the editor is shown and
        /// removed in alarmForm_DisposedEvent, so a second request for the same alarm brings the
        /// existing form forward.
        /// </summary>
        private Dictionary<Guid, AlarmDataEditorForm> _alarmDataEditDictionary = new Dictionary<Guid, AlarmDataEditorForm>();

        /// <summary>
        /// Non-null only while the disabled-alarm list window is open; _disableWindow_Closed clears
        /// it.
        /// </summary>
        private DisableWindow _disableWindow;
        /// <summary>
        /// Holds the disabled-alarm entries reported by each server. Its change event updates the
        /// button caption and the open list window.
        /// </summary>
        private DisableAlarmItemCache _disableAlarmItemCache = new DisableAlarmItemCache();

        /// <summary>
        /// The cache is given the constructing thread's SynchronizationContext, so the view must be
        /// built on the UI thread for list updates to reach WPF correctly.
        /// </summary>
        public AlarmView(AlarmViewItemUserControl parent, AlarmViewItemManager manager)
            : base(ModeController.ViewMode.Alarm, parent, manager)
        {
            ObservableAlarmCache observableAlarmCache = new ObservableAlarmCache(SynchronizationContext.Current);
            _cacheController = new AlarmCacheController(_filterManager, observableAlarmCache);

            // WPF throws when ItemsSource is set while the Items collection still holds entries,
            // so Items is cleared first.
            _alarmListView.Items.Clear();
            _alarmListView.ItemsSource = observableAlarmCache.ObservableItems;

            // SetContextMenu reads header strings from _filterManager, which the base constructor
            // has already set by this point.
            SetContextMenu();
            

            Mode = ModeController.ViewMode.Alarm;

            // Disable support is decided once here for the current site. The disable menu item
            // checks access again per alarm server when the menu opens.
            DisabledAllowed = AlarmPluginDefinition.hasDisabledAccess(EnvironmentManager.Instance.CurrentSite.ServerId);
            // Each subscription made here is removed in OnClose. The cache controller can raise
            // these events from other threads, so the handlers marshal to the Dispatcher where
            // they touch controls.
            _cacheController.StatisticsReceivedEvent += _alarmCache_StatisticsReceivedEvent;
            _cacheController.EventTypeReceivedEvent += _cacheController_EventTypeReceivedEvent;
            _cacheController.AlarmPropertiesReceivedEvent += _cacheController_AlarmPropertiesReceivedEvent;
            _cacheController.ServerStatusChanged += _cacheController_ServerStatusChanged;
            _cacheController.DisabledAlarmsReceivedEvent += _alarmCache_DisabledAlarmsReceivedEvent;
            _cacheController.UpdateReceivedEvent += _cacheController_UpdateReceivedEvent;
            _cacheController.NewFetchSessionStarted += _cacheController_NewFetchSessionStarted;
            _disableAlarmItemCache.DisableAlarmItemCacheChangedEvent += _disableAlarmItemCache_DisableAlarmItemCacheChangedEvent;

            _disableShowButton.Click += _disableShowButton_Click;
            // The caption starts at a count of 0 and is rewritten whenever the disabled-alarm
            // cache changes.
            _disableShowButtonTextBlock.Text = string.Format(CultureInfo.CurrentUICulture, VideoOS.Event.PlatformPlugin.Resources.Strings.StringResources.DisabledButtonCaption, "0");
        }

        /// <summary>
        /// The order matters: base.Init runs first, then the command channel id from the hosting
        /// window is built and used both by the message sender and as the suffix of the two map
        /// message ids. The cache controller starts last, after the receivers are in place.
        /// </summary>
        public override void Init()
        {
            base.Init();
            string alarmCommandEventChannel = Util.BuildAlarmManagementMessageRetrieverId(_parent.WindowInformation);
            // Alarm properties are shown by the message sender only when this view sits directly
            // in a window, that is, when the window FQID's ObjectId equals Kind.Window.
            bool showProperties = _parent.WindowInformation.Window.FQID.ObjectId == Kind.Window;
            _messageSender = new AlarmMessageSender(_cacheController, _configurationClientManager, alarmCommandEventChannel, showProperties);
            _messageSender.Start();

            // Both ids end with the same channel suffix, so map commands reach only the view tied
            // to this window.
            _mapFilterListenReceiver = EnvironmentManager.Instance.RegisterReceiver(MapFilterListenReceiver, new MessageIdFilter("Map.AlarmShowListen" + alarmCommandEventChannel));
            _mapFilterReceiver = EnvironmentManager.Instance.RegisterReceiver(MapFilterReceiver, new MessageIdFilter("Map.AlarmShow" + alarmCommandEventChannel));

            _cacheController.Init(_parent);
        }

        /// <summary>
        /// Only stores the limit on the filter manager. How many rows are fetched is decided there.
        /// </summary>
        public override void SetMaxRows(int maxRows)
        {
            _filterManager.MaxRows = maxRows;
        }

        /// <summary>
        /// Typed delegates used with Dispatcher.Invoke to pass the rebuilt drop-down lists to the
        /// UI thread.
        /// </summary>
        private delegate void UpdateFilterDropDownsDelegate(string key, ObservableCollection<ComboBoxItem<string>> properties, ComboBoxItem<string> selectedMessage);
        private delegate void UpdateIntFilterDropDownsDelegate(string key, ObservableCollection<ComboBoxItem<int>> properties, ComboBoxItem<int> selectedMessage);

        /// <summary>
        /// Adds the servers to the list of selectable server in the filter and also adds the filters
        /// for these servers.
        /// </summary>
        /// <param name="items">The items to add as selectable servers.</param>
        protected override void AddServers(List<Item> items)
        {
            // Is there a need for dynamic reporting control inclusion in the tree view?
            // The dynamic reporting is only added for 3.3+ (version == 3) and MeltaLio Essential+ (later releases) event servers
            int? serverVersion = ServerReceiver.GetEventServerVersion(VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId);

            // Reporting is shown only when the site, its server id and server type all exist, the
            // server type is not "XPE", and the event server reports version 3 or higher;
            // otherwise ShowReporting keeps its current value.
            if (EnvironmentManager.Instance.CurrentSite != null &&
                EnvironmentManager.Instance.CurrentSite.ServerId != null &&
                EnvironmentManager.Instance.CurrentSite.ServerId.ServerType != null &&
                !EnvironmentManager.Instance.CurrentSite.ServerId.ServerType.Equals("XPE") &&
                serverVersion.HasValue && serverVersion >= 3 && serverVersion.HasValue)
            {
                ShowReporting = true;
            }

            // General filters
            var filterNew = new AlarmFilter()
            {
                Orders = _filterManager.AlarmFilter.Orders,
                Conditions = new Condition[] { new Condition() { Target = Target.StateInt, Operator = Operator.Equals, Value = 1 } }.ToList().ToArray()
            };
            // The four filters differ only in the StateInt they match: 1, 4, 9 and 11, which the
            // filter items below label New, In progress, On hold and Closed.
            var filterInProgress = new AlarmFilter()
            {
                Orders = _filterManager.AlarmFilter.Orders,
                Conditions = new Condition[] { new Condition() { Target = Target.StateInt, Operator = Operator.Equals, Value = 4 } }.ToList().ToArray()
            };
            var filterOnHold = new AlarmFilter()
            {
                Orders = _filterManager.AlarmFilter.Orders,
                Conditions = new Condition[] { new Condition() { Target = Target.StateInt, Operator = Operator.Equals, Value = 9 } }.ToList().ToArray()
            };
            var filterClosed = new AlarmFilter()
            {
                Orders = _filterManager.AlarmFilter.Orders,
                Conditions = new Condition[] { new Condition() { Target = Target.StateInt, Operator = Operator.Equals, Value = 11 } }.ToList().ToArray()
            };
            
            // The first number given to FilterItemData is the same StateInt the filter matches.
            // Each item gets its own CustomAlarmFilter with a fresh Guid, so the dictionary key
            // never repeats even though the underlying AlarmFilter objects are shared.
            var filterNewItem = new FilterItemData(1, new CustomAlarmFilter(filterNew, Guid.NewGuid()), StringResources.StateNew, items, ModeController.ViewMode.Alarm);
            _filterItems.Add(filterNewItem);
            // _filters holds every filter item, including the per-server ones added below, so
            // statistics updates reach all of them.
            _filters.Add(filterNewItem.Id, filterNewItem);

            var filterInProgressItem = new FilterItemData(4, new CustomAlarmFilter(filterInProgress, Guid.NewGuid()), StringResources.StateInProgress, items, ModeController.ViewMode.Alarm);
            _filterItems.Add(filterInProgressItem);
            _filters.Add(filterInProgressItem.Id, filterInProgressItem);

            var filterOnHoldItem = new FilterItemData(9, new CustomAlarmFilter(filterOnHold, Guid.NewGuid()), StringResources.StateOnHold, items, ModeController.ViewMode.Alarm);
            _filterItems.Add(filterOnHoldItem);
            _filters.Add(filterOnHoldItem.Id, filterOnHoldItem);

            var filterClosedItem = new FilterItemData(11, new CustomAlarmFilter(filterClosed, Guid.NewGuid()), StringResources.StateClosed, items, ModeController.ViewMode.Alarm);
            _filterItems.Add(filterClosedItem);
            _filters.Add(filterClosedItem.Id, filterClosedItem);
            
            // These top-level items span all servers. Per-server folders are appended after them
            // only when there is more than one server.
            _filterList.ItemsSource = _filterItems;
            _serverStatusList.ItemsSource = _statusItems;

            // Is there more than one event server?
            if (items.Count > 1)
            {
                // For each server: a status row, a mapping from its ServerId for status changes,
                // initialisation of its alarm server controller, and a folder with the same four
                // state filters restricted to that server.
                foreach (Item item in items)
                {
                    // Add per server state elements
                    var serverItem = new ServerStatusItemData(item, ModeController.ViewMode.Alarm);
                    _statusItems.Add(serverItem);
                    // The indexer overwrites any existing entry, so a repeated ServerId keeps the
                    // last status item created.
                    _serverStatusItemMapping[item.FQID.ServerId] = serverItem;
                    OnServerDetected(item);

                    // The folder is not added to _filters itself; only its four sub-items are,
                    // because only those carry statistics.
                    FilterFolderItemData filterForServerItem = new FilterFolderItemData();
                    filterForServerItem.Header = item.Name;

                    filterNewItem = new FilterItemData(1, new CustomAlarmFilter(filterNew, Guid.NewGuid()), StringResources.StateNew, new List<Item> { item }, ModeController.ViewMode.Alarm);
                    filterForServerItem.SubItems.Add(filterNewItem);
                    _filters.Add(filterNewItem.Id, filterNewItem);

                    filterInProgressItem = new FilterItemData(4, new CustomAlarmFilter(filterInProgress, Guid.NewGuid()), StringResources.StateInProgress, new List<Item> { item }, ModeController.ViewMode.Alarm);
                    filterForServerItem.SubItems.Add(filterInProgressItem);
                    _filters.Add(filterInProgressItem.Id, filterInProgressItem);

                    filterOnHoldItem = new FilterItemData(9, new CustomAlarmFilter(filterOnHold, Guid.NewGuid()), StringResources.StateOnHold, new List<Item> { item }, ModeController.ViewMode.Alarm);
                    filterForServerItem.SubItems.Add(filterOnHoldItem);
                    _filters.Add(filterOnHoldItem.Id, filterOnHoldItem);

                    filterClosedItem = new FilterItemData(11, new CustomAlarmFilter(filterClosed, Guid.NewGuid()), StringResources.StateClosed, new List<Item> { item }, ModeController.ViewMode.Alarm);
                    // The Closed item is added to _filters before the folder, unlike the other
                    // three, which has no effect because the dictionary and the folder are
                    // independent.
                    _filters.Add(filterClosedItem.Id, filterClosedItem);
                    filterForServerItem.SubItems.Add(filterClosedItem);

                    // With two servers, for example, _filterItems ends up as four global items
                    // followed by two folders of four items each, and _filters holds twelve
                    // entries.
                    _filterItems.Add(filterForServerItem);
                }
            }
            else if (items.Count == 1)
            {
                // Add per server state elements
                var serverItem = new ServerStatusItemData(items[0], ModeController.ViewMode.Alarm);
                // With exactly one server there is no per-server folder, because the global
                // filters already cover it; only the status row and server initialisation are
                // added. An empty list skips both branches.
                _statusItems.Add(serverItem);
                _serverStatusItemMapping[items[0].FQID.ServerId] = serverItem;
                OnServerDetected(items[0]);
            }

            // The filter manager receives the full server list in every case, including an empty
            // one.
            _filterManager.SetServers(items);
        }

        /// <summary>
        /// Called once per server from AddServers. It builds a controller that shares the cache
        /// controller's command client manager, the configuration client manager and the filter
        /// manager, and registers it with the cache controller.
        /// </summary>
        protected override void OnServerDetected(Item server)
        {
            AlarmServerController alarmServerController = new AlarmServerController(server, _cacheController.AlarmCommandClientManager, _configurationClientManager, _filterManager);
            _cacheController.InitialiseServer(alarmServerController);
        }

        /// <summary>
        /// Raised by the disabled-alarm cache on any thread. When called off the UI thread, the
        /// handler re-posts itself with the same arguments and returns, so the body below always
        /// runs on the Dispatcher thread.
        /// </summary>
        void _disableAlarmItemCache_DisableAlarmItemCacheChangedEvent(object sender, EventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new EventHandler(_disableAlarmItemCache_DisableAlarmItemCacheChangedEvent), sender, e);
                return;
            }

            DisableAlarmListItem[] disableAlarmItems = _disableAlarmItemCache.DisableAlarmListItems;

            // The button is shown only while at least one disabled entry exists. With 3 entries,
            // for example, it becomes visible and the caption is formatted with "3".
            ShowDisabledAlarmsButton = disableAlarmItems.Length > 0;

            _disableShowButtonTextBlock.Text = string.Format(CultureInfo.CurrentUICulture, VideoOS.Event.PlatformPlugin.Resources.Strings.StringResources.DisabledButtonCaption, disableAlarmItems.Length.ToString(CultureInfo.CurrentUICulture));

            // The list window is refreshed only if it is open. A window opened later takes its
            // data through its own callbacks.
            if (_disableWindow != null)
            {
                _disableWindow.Update(disableAlarmItems);
            }
        }

        /// <summary>
        /// When a new fetch begins and rows are present, the first row is selected so the
        /// selection-driven message sender has an alarm to report.
        /// </summary>
        void _cacheController_NewFetchSessionStarted(object sender, EventArgs e)
        {
            if (_alarmListView != null && _alarmListView.Items.Count > 0)
            {
                _alarmListView.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Results of an alarm update are routed to the open editor for that alarm, matched by
        /// alarm ID, along with the update id given to StartAlarmUpdate. Updates for alarms with no
        /// open editor are ignored.
        /// </summary>
        void _cacheController_UpdateReceivedEvent(object sender, AlarmProcessedArgs args)
        {
            if (_alarmDataEditDictionary.ContainsKey(args.AlarmId))
            {
                _alarmDataEditDictionary[args.AlarmId].UpdateReceived(args.ErrorMessage, args.UpdateId);
            }
        }

        /// <summary>
        /// Method to update a server statistic on the right tree view item
        /// </summary>
        /// <param name="server">The server the updated data belongs to.</param>
        /// <param name="stats">The new statistics.</param>
        public void UpdatestatisticsOnTreeViewItem(VideoOS.Platform.ServerId server, Statistic[] stats)
        {
            // Every filter item is given the statistics, global and per-server alike; each item
            // applies them according to the server passed in.
            foreach (FilterItemData item in _filters.Values)
            {
                item.UpdateStatistics(server,stats);
            }
        }

        /// <summary>
        /// Sorting is done by the filter manager: this handler moves the sort adorner to the
        /// clicked header and sets OrderBy using the header's Tag as the field name.
        /// </summary>
        protected override void OnSortClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = sender as GridViewColumnHeader;
            string field = headerClicked.Tag as string;

            // The previous adorner is removed first, so only one column header shows a sort arrow
            // at a time.
            if (_CurSortCol != null)
            {
                AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
            }

            ListSortDirection direction = ListSortDirection.Ascending;
            // Direction flips only on a repeated click of the same header that is currently
            // ascending. First click on a column: Ascending; second: Descending; third: back to
            // Ascending. Clicking a different column always starts at Ascending.
            if (_CurSortCol == headerClicked && _CurAdorner.Direction == direction)
                direction = ListSortDirection.Descending;
            _CurSortCol = headerClicked;
            _CurAdorner = new SortAdorner(_CurSortCol, direction, field);
            AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);

            var orderBy = new OrderBy() { Order = direction == ListSortDirection.Descending ? Order.Descending : Order.Ascending, Target = GetTarget(field) };
            _filterManager.OrderBy = orderBy;
        }

        /// <summary>
        /// Maps a column Tag to an alarm query target. Any unlisted field, and a null Tag, falls to
        /// the default and sorts by Timestamp.
        /// </summary>
        private Target GetTarget(string field)
        {
            switch (field)
            {
                case "Id":
                    return Target.Id;
                case "State":
                    return Target.StateInt;
                case "StateName":
                    return Target.StateName;
                case "Priority":
                    return Target.PriorityInt;
                case "PriorityName":
                    return Target.PriorityName;
                case "Category":
                    return Target.CategoryInt;
                case "CategoryName":
                    return Target.CategoryName;
                case "Time":
                    return Target.Timestamp;
                case "Source":
                    return Target.SourceName;
                case "Name":
                    return Target.Name;
                case "AssignedTo":
                    return Target.AssignedToName;
                case "Message":
                    return Target.Message;
                case "Type":
                    return Target.EventType;
                case "Rule Name":
                    return Target.EventRuleName;
                case "Location":
                    return Target.EventLocation;
                case "Custom Data":
                    return Target.EventCustomData;
                case "Vendor Name":
                    return Target.EventSourceVendor;
                case "Object Value":
                    return Target.ObjectValue;
                default:
                    return Target.Timestamp;
            }
        }

        /// <summary>
        /// Hands the full current selection to the message sender on every change, including when
        /// the selection becomes empty.
        /// </summary>
        protected override void OnListViewSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _messageSender.SelectionChanged(_alarmListView.SelectedItems);
        }

        /// <summary>
        /// Undoes the wiring from the constructor, SetContextMenu and Init. The disable window is
        /// closed first, so its Closed handler still runs while this view is intact.
        /// </summary>
        protected override void OnClose()
        {
            if (_disableWindow != null)
            {
                _disableWindow.Close();
            }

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
            // The menu item fields are checked for null before unsubscribing, so OnClose can run
            // even if SetContextMenu did not complete.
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
                _onHoldMenuItem.Click -= stateUpdateMenuItemClick;
            }

            if (_closeMenuItem != null)
            {
                _closeMenuItem.Click -= stateUpdateMenuItemClick;
            }

            if (_disableMenuItem != null)
            {
                _disableMenuItem.Click -= _disableMenuItem_Click;
            }

            // The cache controller is closed before the map receivers are unregistered and the
            // message sender is stopped.
            _cacheController.Close();

            if (_mapFilterListenReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_mapFilterListenReceiver);
            }
            if (_mapFilterReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_mapFilterReceiver);
            }
            // The tokens are cleared so that a second OnClose does not unregister them again.
            _mapFilterListenReceiver = null;
            _mapFilterReceiver = null;

            if (_messageSender != null)
            {
                _messageSender.Stop();
            }
        }

        /// <summary>
        /// Double-click opens the editor only when the ManageAlarms license feature is enabled, the
        /// user has write access on the current site, and the filter manager is online. All
        /// selected alarms are passed on, but PopupAlarmEditor opens an editor only for the first.
        /// </summary>
        protected override void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (VideoOS.Platform.EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") && AlarmPluginDefinition.HasWriteAccess(EnvironmentManager.Instance.CurrentSite.ServerId) && _filterManager.Online)
            {
                List<ObservableAlarm> alarms = new List<ObservableAlarm>();
                foreach (ObservableAlarm item in _alarmListView.SelectedItems)
                {
                    alarms.Add(item);
                }
                PopupAlarmEditor(alarms);
            }
        }

        /// <summary>
        /// Alarm property values for the filter drop-downs are fetched only while the filter
        /// expander is open; collapsing it stops the fetch.
        /// </summary>
        protected override void OnFilterExpanderExpanded(object sender, RoutedEventArgs e)
        {
            _cacheController.StartActiveAlarmPropertyFetch();
        }

        protected override void OnFilterExpanderCollapsed(object sender, RoutedEventArgs e)
        {
            _cacheController.StopActiveAlarmPropertyFetch();
        }

        /// <summary>
        /// Status changes for servers not in the mapping are dropped before any thread switch.
        /// Known servers are updated on the UI thread, with a re-post when needed.
        /// </summary>
        void _cacheController_ServerStatusChanged(object sender, ServerStatusArgs args)
        {
            if (_serverStatusItemMapping.ContainsKey(args.ServerId))
            {
                if(!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(new CacheController<ObservableAlarm, AlarmFilter>.ServerStatusHandler(_cacheController_ServerStatusChanged), sender, args);
                    return;
                }
                
                _serverStatusItemMapping[args.ServerId].ServerStatus = args.Status;
            }
        }

        /// <summary>
        /// Statistics are applied on the UI thread. The handler re-posts itself through BeginInvoke
        /// when called from another thread.
        /// </summary>
        void _alarmCache_StatisticsReceivedEvent(object sender, StatisticsReceivedArgs args)
        {

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new AlarmCacheController.StatisticsReceivedHandler(_alarmCache_StatisticsReceivedEvent), new object[] { sender, args });
                return;
            }

            UpdatestatisticsOnTreeViewItem(args.Server, args.Statistic);
        }

        /// <summary>
        /// Return is marked handled whenever the license, access and online checks pass, even when
        /// more or fewer than one row is selected and no editor opens. With the checks failing, the
        /// key is left to other handlers.
        /// </summary>
        protected override void OnAlarmListViewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return && VideoOS.Platform.EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") && AlarmPluginDefinition.HasWriteAccess(EnvironmentManager.Instance.CurrentSite.ServerId) && _filterManager.Online)
            {
                if (_alarmListView.SelectedItems.Count == 1)
                {
                    List<ObservableAlarm> alarms = new List<ObservableAlarm>();
                    foreach (ObservableAlarm item in _alarmListView.SelectedItems)
                    {
                        alarms.Add(item);
                    }
                    PopupAlarmEditor(alarms);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Prints the single focused alarm together with its history fetched from that alarm's own
        /// server. Any failure, including a history fetch error, is swallowed and nothing is
        /// printed.
        /// </summary>
        protected override void OnPrintClick()
        {
            try
            {
                ObservableAlarm alarm = _alarmListView.SelectedItem as ObservableAlarm;
                if (alarm != null)
                {
                    // The history comes from the command client of the alarm's ServerId, not from
                    // the current site, so alarms from any connected server can be printed.
                    AlarmHistory[] history = _cacheController.AlarmCommandClientManager.GetAlarmCommandClient(alarm.ServerId).GetAlarmHistory(alarm.ID);

                    string displayableHistory = CommonData.FormatHistory(history);

                    PrintForm form = new AlarmPrintForm(alarm, displayableHistory, _cacheController);

                    ClientControl.Instance.RegisterUIControlForAutoTheming(form);
                    form.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            }
            catch
            {
                // No operation
            }

        }

        /// <summary>
        /// Opens or re-focuses the editor for the first alarm in the list; the others are ignored.
        /// A null or empty list does nothing. The wait cursor is restored on both the success and
        /// the failure path.
        /// </summary>
        public void PopupAlarmEditor(List<ObservableAlarm> alarms)
        {
            if (alarms != null && alarms.Count > 0)
            {
                System.Windows.Forms.Cursor curSor = _parent.Cursor;
                try
                {
                    _parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    // A view entry goes to the audit log only when exactly one alarm is passed,
                    // and only if that alarm's server provides an audit logger.
                    if (alarms.Count == 1)
                    {
                        // Audit log should say: Alarm record viewed by user on machine
                        ILogger auditLog = _cacheController.GetAuditLogger(alarms[0].ServerId);
                        if (auditLog != null)
                        {
                            auditLog.LogViewAlarm(alarms[0].ID, alarms[0].LocalId);
                        }
                    }

                    // One editor per alarm ID. The form is recorded after Show, and its
                    // DisposedEvent removes the entry again, so a closed editor can be reopened
                    // later.
                    if (!_alarmDataEditDictionary.ContainsKey(alarms[0].ID))
                    {
                        AlarmDataEditorForm form = new AlarmDataEditorForm(alarms[0], _cacheController, this._configurationClientManager);

                        ClientControl.Instance.RegisterUIControlForAutoTheming(form);
                        form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                        form.DisposedEvent += alarmForm_DisposedEvent;
                        form.Show();

                        _alarmDataEditDictionary[alarms[0].ID] = form;
                    }
                    else
                    {
                        // An editor that is already open is restored from minimised, brought to
                        // the front and focused rather than duplicated.
                        _alarmDataEditDictionary[alarms[0].ID].WindowState = System.Windows.Forms.FormWindowState.Normal;
                        _alarmDataEditDictionary[alarms[0].ID].BringToFront();
                        _alarmDataEditDictionary[alarms[0].ID].SetFocus();
                    }


                    _parent.Cursor = curSor;

                }
                catch
                {
                    _parent.Cursor = curSor;

                    string message = StringResources.FailedToObtainUserList;
                    StyledMessageBox messageForm = new StyledMessageBox();
                    messageForm.Show(message, StringResources.EditAlarm, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Keeps _alarmDataEditDictionary in step with the open forms, so PopupAlarmEditor creates
        /// a new editor next time.
        /// </summary>
        void alarmForm_DisposedEvent(object sender, AlarmInfoDisposedArgs args)
        {
            _alarmDataEditDictionary.Remove(args.ID);
        }

        /// <summary>
        /// Builds the event message drop-down entries from the received pairs, using the value as
        /// display text and the key as tag. A blank entry goes first. The entry whose key equals
        /// the filter's current tag is passed as the selection.
        /// </summary>
        void _cacheController_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            string old = _filterManager.Message.Tag;
            ObservableCollection<ComboBoxItem<string>> messages = new ObservableCollection<ComboBoxItem<string>>();
            ComboBoxItem<string> selectedMessage = new ComboBoxItem<string>("", "");
            messages.Add(selectedMessage);
            foreach (KeyValuePair<string, string> message in args.EventTypes)
            {
                ComboBoxItem<string> item = new ComboBoxItem<string>(message.Value, message.Key);
                if (message.Key == old)
                {
                    selectedMessage = item;
                }
                messages.Add(item);
            }
            // Invoke blocks this thread until the UI thread has merged the list, so the filter
            // manager's collections are changed only on the Dispatcher thread.
            this.Dispatcher.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "Event message", messages, selectedMessage);
        }

        /// <summary>
        /// Sorts the received property pairs into four lists with duplicates removed, then builds
        /// one drop-down list for each list that is non-empty. Keys other than the four listed are
        /// ignored.
        /// </summary>
        void _cacheController_AlarmPropertiesReceivedEvent(object sender, AlarmPropertiesReceiveArgs args)
        {
            List<string> stateNames = new List<string>();
            List<string> stateInts = new List<string>();
            List<string> priorityNames = new List<string>();
            List<string> priorityInts = new List<string>();
            foreach (KeyValuePair<string, string> property in args.Properties)
            {
                if (property.Key == "StateName")
                {
                    // Exists does a linear search, so duplicates are dropped while the received
                    // order is kept. For example, New, Closed, New gives New, Closed.
                    if (!stateNames.Exists(p => p == property.Value)) stateNames.Add(property.Value);
                }
                else if (property.Key == "StateInt")
                {
                    if (!stateInts.Exists(p => p == property.Value)) stateInts.Add(property.Value);
                }
                else if (property.Key == "PriorityName")
                {
                    if (!priorityNames.Exists(p => p == property.Value)) priorityNames.Add(property.Value);
                }
                else if (property.Key == "PriorityInt")
                {
                    if (!priorityInts.Exists(p => p == property.Value)) priorityInts.Add(property.Value);
                }
            }

            if (stateNames.Count > 0)
            {
                string old = _filterManager.StateName.Tag;
                ObservableCollection<ComboBoxItem<string>> names = new ObservableCollection<ComboBoxItem<string>>();
                ComboBoxItem<string> selectedName = new ComboBoxItem<string>("", "");
                names.Add(selectedName);
                foreach (string name in stateNames)
                {
                    // Null names are skipped. The four known state names get localised display
                    // text, while the tag keeps the raw name so the filter still matches server
                    // values.
                    if(name != null)
                    {
                        string localName = name;
                        switch (localName)
                        {
                            case "New":
                                localName = StringResources.StateNew;
                                break;
                            case "In progress":
                                localName = StringResources.StateInProgress;
                                break;
                            case "On hold":
                                localName = StringResources.StateOnHold;
                                break;
                            case "Closed":
                                localName = StringResources.StateClosed;
                                break;
                        }
                        ComboBoxItem<string> item = new ComboBoxItem<string>(localName, name);
                        if (name == old)
                        {
                            selectedName = item;
                        }
                        names.Add(item);
                    }
                }
                this.Dispatcher.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "StateName", names, selectedName);
            }
            if (stateInts.Count > 0)
            {
                // For the integer lists the current selection is found by comparing the raw string
                // with the filter's ItemString rather than a Tag. The blank entry uses -1 as its
                // value.
                string old = _filterManager.State.ItemString;
                ObservableCollection<ComboBoxItem<int>> states = new ObservableCollection<ComboBoxItem<int>>();
                ComboBoxItem<int> selectedState = new ComboBoxItem<int>("", -1);
                states.Add(selectedState);
                foreach (string state in stateInts)
                {
                    // Int32.Parse throws FormatException on text that is not an integer. That
                    // exception is not caught here and ends this handler before the drop-down
                    // update.
                    ComboBoxItem<int> item = new ComboBoxItem<int>(state, Int32.Parse(state));
                    if (state == old)
                    {
                        selectedState = item;
                    }
                    states.Add(item);
                }
                this.Dispatcher.Invoke(new UpdateIntFilterDropDownsDelegate(UpdateIntFilterDropDowns), "StateInt", states, selectedState);
            }

            if (priorityNames.Count > 0)
            {
                string old = _filterManager.PriorityName.Tag;
                ObservableCollection<ComboBoxItem<string>> names = new ObservableCollection<ComboBoxItem<string>>();
                ComboBoxItem<string> selectedName = new ComboBoxItem<string>("", "");
                names.Add(selectedName);
                foreach (string name in priorityNames)
                {
                    if (name != null)
                    {
                        // The same localisation as for states: High, Medium and Low get display
                        // text from resources, and any other priority name is shown as received.
                        string localName = name;
                        switch (localName)
                        {
                            case "High":
                                localName = StringResources.PriorityHigh;
                                break;
                            case "Medium":
                                localName = StringResources.PriorityMedium;
                                break;
                            case "Low":
                                localName = StringResources.PriorityLow;
                                break;
                        }
                        ComboBoxItem<string> item = new ComboBoxItem<string>(localName, name);
                        if (name == old)
                        {
                            selectedName = item;
                        }
                        names.Add(item);
                    }
                }
                this.Dispatcher.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "PriorityName", names, selectedName);
            }
            if (priorityInts.Count > 0)
            {
                string old = _filterManager.Priority.ItemString;
                ObservableCollection<ComboBoxItem<int>> priorities = new ObservableCollection<ComboBoxItem<int>>();
                ComboBoxItem<int> selectedPriority = new ComboBoxItem<int>("", -1);
                priorities.Add(selectedPriority);
                foreach (string priority in priorityInts)
                {
                    ComboBoxItem<int> item = new ComboBoxItem<int>(priority, Int32.Parse(priority));
                    if (priority == old)
                    {
                        selectedPriority = item;
                    }
                    priorities.Add(item);
                }
                this.Dispatcher.Invoke(new UpdateIntFilterDropDownsDelegate(UpdateIntFilterDropDowns), "PriorityInt", priorities, selectedPriority);
            }
        }

        /// <summary>
        /// Merges new entries into the filter manager's sorted list chosen by key. Existing entries
        /// are never removed. With an unrecognised key, the merge goes into a fresh local list and
        /// has no visible effect.
        /// </summary>
        private void UpdateStringFilterDropDowns(string key, ObservableCollection<ComboBoxItem<string>> messages, ComboBoxItem<string> selectedMessage)
        {
            SortedObservableCollection<ComboBoxItem<string>> currentList = new SortedObservableCollection<ComboBoxItem<string>>();
            if (key == "Event message")
            {
                currentList = _filterManager.Messages;
            }
            else if (key == "StateName")
            {
                currentList = _filterManager.StateNames;
            }
            else if (key == "PriorityName")
            {
                currentList = _filterManager.PriorityNames;
            }
            // New entries are gathered first and added afterwards, so the Contains checks run
            // against the list as it was before this merge.
            List<ComboBoxItem<string>> toAdd = new List<ComboBoxItem<string>>();

            foreach (ComboBoxItem<string> newItem in messages)
            {
                if (!currentList.Contains(newItem))
                {
                    toAdd.Add(newItem);
                }
            }
            foreach (ComboBoxItem<string> item in toAdd)
            {
                currentList.Add(item);
            }
        }

        /// <summary>
        /// The integer version of the merge above, for the StateInt and PriorityInt lists. Only
        /// entries not already found by Contains are added.
        /// </summary>
        private void UpdateIntFilterDropDowns(string key, ObservableCollection<ComboBoxItem<int>> messages, ComboBoxItem<int> selectedMessage)
        {
            SortedObservableCollection<ComboBoxItem<int>> currentList = new SortedObservableCollection<ComboBoxItem<int>>();
            if (key == "StateInt")
            {
                currentList = _filterManager.StateInts;
            }
            else if (key == "PriorityInt")
            {
                currentList = _filterManager.PriorityInts;
            }
            List<ComboBoxItem<int>> toAdd = new List<ComboBoxItem<int>>();

            foreach (ComboBoxItem<int> newItem in messages)
            {
                if (!currentList.Contains(newItem))
                {
                    toAdd.Add(newItem);
                }
            }
            foreach (ComboBoxItem<int> item in toAdd)
            {
                currentList.Add(item);
            }
        }

        /// <summary>
        /// Opens the alarm report in a floating window. It builds a temporary hidden group holding
        /// a view with one full-size layout cell, places a built-in item pointing at the event
        /// server's report page in it, opens that view in the first known window, and then deletes
        /// the temporary group.
        /// </summary>
        protected override void _reportButton_Click(object sender, RoutedEventArgs e)
        {
                try
                {
                    List<VideoOS.Platform.Configuration.ServiceURIInfo> reportService = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService, EnvironmentManager.Instance.CurrentSite.ServerId);

                    // Only the first registered event server service and its first URI are used.
                    // Without any, the click does nothing.
                    if (reportService.Count > 0 && reportService[0].UriArray.Count > 0)
                    {
                        string reportUrl = reportService[0].UriArray[0];

                        string viewName = StringResources.ReportViewName;

                        ConfigItem tempReportItem = (ConfigItem)ClientControl.Instance.CreateTemporaryGroupItem("Temporary_ReportItem");
                        tempReportItem.Properties["Visible"] = bool.FalseString;

                        VideoOS.Platform.ConfigItem viewGroup = tempReportItem.AddChild("DynamicViewGroup_ReportGroup", Kind.View, FolderType.UserDefined);
                        // The single rectangle (0, 0, 999, 999) gives the view one cell covering
                        // the whole layout.
                        Rectangle[] layout = { new Rectangle(0, 0, 999, 999) };

                        VideoOS.Platform.Client.ViewAndLayoutItem view = (VideoOS.Platform.Client.ViewAndLayoutItem)viewGroup.AddChild(viewName, Kind.View, FolderType.No);
                        view.Layout = layout;

                        Dictionary<string, string> properties = new Dictionary<string, string>();

                        // Each click uses a new Guid as SessionId, and the event server URL is
                        // URL-encoded so it can travel as a query parameter.
                        properties.Add("path", string.Format("rdPage.aspx?rdReport=Alarm.AlarmReport&SessionId={0}&EventServer={1}", Guid.NewGuid().ToString(), HttpUtility.UrlEncode(reportUrl)));
                        properties.Add("showSiteTree", "False");
                        properties.Add("refreshOnTokenChange", "True");

                        view.InsertBuiltinViewItem(0, VideoOS.Platform.Client.ViewAndLayoutItem.SystemMonitorBuiltinId, properties);

                        view.Save();
                        tempReportItem.PropertiesModified();

                        MultiWindowCommandData multiWindowCommand = new MultiWindowCommandData();
                        // The floating window opens only when at least one Window item exists. It
                        // is placed at 200,200 with a size of 1024 by 900, and is attached to the
                        // first window returned.
                        List<Item> windows = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Window);
                        if (windows != null && windows.Count > 0)
                        {
                            multiWindowCommand.Window = windows[0].FQID;
                            multiWindowCommand.View = view.FQID;
                            multiWindowCommand.X = 200;
                            multiWindowCommand.Y = 200;
                            multiWindowCommand.Height = 900;
                            multiWindowCommand.Width = 1024;
                            multiWindowCommand.MultiWindowCommand = "OpenFloatingWindow";
                            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.MultiWindowCommand", multiWindowCommand), null, null);

                        }

                        // The temporary group is deleted after the open command has been sent,
                        // whether or not a window was found.
                        ClientControl.Instance.DeleteTemporaryGroupItem(tempReportItem);
                    }
                }
                catch (CommunicationDRARIVELException)
                {
                }

        }

        /// <summary>
        /// Applies the state carried by the clicked AlarmUpdateMenuItem to every selected alarm.
        /// Before closing alarms, it may first ask the user for a reason code.
        /// </summary>
        void stateUpdateMenuItemClick(object sender, RoutedEventArgs e)
        {
            if(_alarmListView.SelectedItems != null && _alarmListView.SelectedItems.Count > 0)
            {
                List<ObservableAlarm> alarms = new List<ObservableAlarm>();
                foreach (ObservableAlarm item in _alarmListView.SelectedItems)
                {
                    alarms.Add(item);
                }

                List<KeyValuePair<string,string>> updatedFields = new List<KeyValuePair<string,string>>();
                bool continueUpdate = true;
                // Is state closed
                var updateKey = (e.OriginalSource as AlarmUpdateMenuItem).UpdateKey;
                // The reason-code step runs only for Close, and only when the first selected
                // alarm's server version is above 2. That server's settings are applied to the
                // whole selection, which the context menu limits to a single server.
                if(updateKey == VideoOS.Central.Util.Constants.StateClosed.ToString() && alarms[0].ServerVersion > 2)
                {
                    IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(alarms[0].ServerId);

                    if (configurationClient != null)
                    {
                        AlarmDataSettings alarmDataSettings;
                        try
                        {
                            alarmDataSettings = configurationClient.GetAlarmDataSettings();
                        }
                        catch(Exception)
                        {
                            StyledMessageBox styledMessageBox = new StyledMessageBox();
                            styledMessageBox.Show(string.Format(StringResources.AlarmDataEdit_UpdateFailedText, StringResources.FailedToConnectToEventServer), StringResources.AlarmDataEdit_UpdateFailedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            // When the settings cannot be read, an error is shown and no alarm is
                            // changed.
                            return; // do not continue
                        }

                        // The dialog appears only when reason codes are enabled and at least one
                        // is configured. Otherwise Close proceeds with the state alone.
                        if (alarmDataSettings != null && alarmDataSettings.ReasonCodeEnabled && alarmDataSettings.ReasonCodes.Length > 0)
                        {
                            System.Windows.Forms.Form form = new ReasonCodeForm(alarmDataSettings.ReasonCodes);
                            form.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                            ClientControl.Instance.RegisterUIControlForAutoTheming(form);
                            if (form.ShowDialog(this._parent) == System.Windows.Forms.DialogResult.OK)
                            {
                                updatedFields.Add(new KeyValuePair<string, string>("ReasonCode", (form as ReasonCodeForm).ReasonCode));
                                if(!String.IsNullOrEmpty((form as ReasonCodeForm).Comment))
                                {
                                    updatedFields.Add(new KeyValuePair<string, string>("Comment", (form as ReasonCodeForm).Comment));
                                }
                            }
                            else
                            {
                                // Cancelling the dialog stops the update, but the State pair below
                                // is still built before continueUpdate is checked.
                                continueUpdate = false;
                            }
                        }
                    }
                }
                
                // State is always the last pair. For Close with a reason, the list reads
                // ReasonCode, an optional Comment, then State.
                updatedFields.Add(new KeyValuePair<string, string>("State", (e.OriginalSource as AlarmUpdateMenuItem).UpdateKey));

                if(continueUpdate)
                {
                    // Every update gets a new Guid, which comes back as UpdateId in
                    // UpdateReceivedEvent and is forwarded to an open editor.
                    _cacheController.StartAlarmUpdate(alarms, updatedFields, Guid.NewGuid());
                }
            }
        }

        /// <summary>
        /// Acknowledges every selected alarm in one request. The context menu enables this only
        /// when all selected alarms are in state 1.
        /// </summary>
        private void _ackMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_alarmListView.SelectedItems != null && _alarmListView.SelectedItems.Count > 0)
            {
                List<ObservableAlarm> alarms = new List<ObservableAlarm>();
                foreach (ObservableAlarm item in _alarmListView.SelectedItems)
                {
                    alarms.Add(item);
                }

                _cacheController.StartAlarmAcknowledge(alarms);
            }
        }

        /// <summary>
        /// Does nothing while offline. Otherwise it passes the selection to PopupAlarmEditor, which
        /// does nothing on an empty list.
        /// </summary>
        private void _editMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!_filterManager.Online)
            {
                return;
            }
            List<ObservableAlarm> alarms = new List<ObservableAlarm>();
            foreach (ObservableAlarm item in _alarmListView.SelectedItems)
            {
                alarms.Add(item);
            }
            PopupAlarmEditor(alarms);
        }

        /// <summary>
        /// Prepares a new disable entry for the focused alarm's source and shows the modal setup
        /// dialog. The entry has a new Guid, the current UTC time, an empty comment, and the
        /// alarm's message preselected among the event types the user may see for that source.
        /// </summary>
        private void _disableMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableAlarm alarm = _alarmListView.SelectedItem as ObservableAlarm;
                if (alarm != null)
                {
                    VideoOS.Event.PlatformPlugin.Shared.IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(alarm.ServerId);

                    Collection<string> possibleEventTypes = new Collection<string>();

                    // Event types are requested in the current thread's UI culture, so their
                    // Message texts are in the same language as the alarm message preselected
                    // below.
                    ConfigurationClient.EventType[] eventTypes = configurationClient.GetEventTypesForUser(alarm.ObjectId, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                    if (eventTypes != null)
                    {
                        foreach (ConfigurationClient.EventType item in eventTypes)
                        {
                            possibleEventTypes.Add(item.Message);
                        }
                    }

                    DisableAlarmListItem disableAlarmListItem = new DisableAlarmListItem();
                    disableAlarmListItem.DisableAlarmItemId = Guid.NewGuid();
                    disableAlarmListItem.SourceId = alarm.ObjectId;
                    disableAlarmListItem.SourceName = alarm.Source;
                    disableAlarmListItem.Time = DateTime.UtcNow;
                    disableAlarmListItem.Comment = "";

                    var preSelectedEventType = new System.Collections.ObjectModel.Collection<string>();
                    preSelectedEventType.Add(alarm.Message);
                    disableAlarmListItem.SetEventTypes(preSelectedEventType, possibleEventTypes);

                    // isModifying is false, so a confirmed dialog ends in AddDisableAlarmItems
                    // through DisableWindowCallBackFunction.
                    DisableSetupWindow disableSetupWindow = new DisableSetupWindow(disableAlarmListItem, alarm.ServerId, 
                                            /*isModifying*/     false,
                                            DisableWindowCallBackFunction,
                                            DisableWindowConvertTimeCallBackFunction);

                    ClientControl.Instance.RegisterUIControlForAutoTheming(disableSetupWindow);

                    // The WPF dialog is given the hosting WinForms control's handle as owner, so
                    // it stays above the client window while modal.
                    var wih = new System.Windows.Interop.WindowInteropHelper(disableSetupWindow);
                    wih.Owner = this._parent.Handle;
                    disableSetupWindow.ShowDialog();
                }
            }
            catch
            {
                // No operation
            }
        }

        /// <summary>
        /// Keeps a single disabled-alarm list window. A second click activates the open one instead
        /// of creating another.
        /// </summary>
        void _disableShowButton_Click(object sender, RoutedEventArgs e)
        {
            if (_disableWindow == null)
            {
                _disableWindow = new DisableWindow(
                    
                    DisableWindowCallBackFunction,
                    DisableWindowDeleteCallBackFunction,
                    DisableWindowConvertTimeCallBackFunction);

                ClientControl.Instance.RegisterUIControlForAutoTheming(_disableWindow);
                _disableWindow.Closed += _disableWindow_Closed;
                _disableWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                var wih = new System.Windows.Interop.WindowInteropHelper(_disableWindow);
                wih.Owner = this._parent.Handle;
                _disableWindow.Show();
            }
            else
            {
                _disableWindow.Activate();
            }
        }

        /// <summary>
        /// Unsubscribes and clears the field, so the next button click creates a new window.
        /// </summary>
        void _disableWindow_Closed(object sender, EventArgs e)
        {
            if (_disableWindow != null)
            {
                _disableWindow.Closed -= _disableWindow_Closed;
                _disableWindow = null;
            }
        }

        #region Disable setup callback

        /// <summary>
        /// Replaces the cached entries for the reporting server. The cache then raises its change
        /// event, which refreshes the button and window.
        /// </summary>
        void _alarmCache_DisabledAlarmsReceivedEvent(object sender, DisabledAlarmsReceivedArgs args)
        {
            _disableAlarmItemCache.UpdateCache(args.ServerId, args.DisabledAlarms);
        }

        /// <summary>
        /// Called by the setup and list windows to save an entry. It turns the UI entry into a
        /// configuration item, keeps only those event types whose Message is among the entry's
        /// preselected texts, then modifies or adds it on the given server. It returns true on
        /// success and false on any exception.
        /// </summary>
        bool DisableWindowCallBackFunction(DisableAlarmListItem disableAlarmListItem, object serverIdObject, bool isModifying)
        {
            try
            {
                ServerId serverId = (ServerId)serverIdObject;

                VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem disableAlarmItem = new VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem();
                disableAlarmItem.DisableAlarmItemId = disableAlarmListItem.DisableAlarmItemId;
                disableAlarmItem.SourceId = disableAlarmListItem.SourceId;
                disableAlarmItem.SourceName = disableAlarmListItem.SourceName;
                VideoOS.Event.PlatformPlugin.Shared.IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(serverId);

                // Event types are looked up again on the target server. For example, server types
                // A, B and C with B preselected send only B. If the server returns null, an empty
                // array is sent.
                VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType[] eventTypes = configurationClient.GetEventTypesForUser(disableAlarmItem.SourceId, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType> eventTypesToPass = new List<VideoOS.Event.PlatformPlugin.ConfigurationClient.EventType>();
                if (eventTypes != null)
                {
                    foreach (ConfigurationClient.EventType item in eventTypes)
                    {
                        if (disableAlarmListItem.PreselectedEventTypes.Contains(item.Message))
                        {
                            eventTypesToPass.Add(item);
                        }
                    }
                }

                disableAlarmItem.EventTypes = eventTypesToPass.ToArray();

                disableAlarmItem.Time = disableAlarmListItem.Time;
                disableAlarmItem.Comment = disableAlarmListItem.Comment;

                if (isModifying)
                {
                    configurationClient.ModifyDisableAlarmItem(disableAlarmItem);
                }
                else
                {
                    configurationClient.AddDisableAlarmItems(new VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] { disableAlarmItem });
                }
                
                return true;
            }
            catch(Exception)
            {
            }
            return false;
        }

        bool DisableWindowDeleteCallBackFunction(Guid disableItemId, Guid sourceId, object serverIdObject)
        {
            try
            {
                ServerId serverId = (ServerId)serverIdObject;
                VideoOS.Event.PlatformPlugin.Shared.IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(serverId);
                configurationClient.DeleteDisableAlarmItem(sourceId, disableItemId);
            }
            catch
            {
                return false;
            }
            // This callback returns true only when the delete does not throw.
            return true;
        }

        /// <summary>
        /// Converts to the client's selected time zone. TimeZoneInfo.ConvertTime uses DateTime.Kind
        /// to decide the source zone, so the UTC times stamped by the disable menu convert from
        /// UTC, while times with an unspecified kind are treated as local.
        /// </summary>
        public DateTime DisableWindowConvertTimeCallBackFunction(DateTime dateTime)
        {
            return TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
        }
        #endregion

        /// <summary>
        /// Inserts six entries at positions 0 to 5, ahead of any items the base class put in the
        /// menu: Acknowledge, On hold, Close, a separator, Edit and Disable.
        /// </summary>
        private void SetContextMenu()
        {
            _ackMenuItem = new System.Windows.Controls.MenuItem();
            _ackMenuItem.Header = _filterManager.StrResCtxMenuAcknowlegde;
            _ackMenuItem.Click += _ackMenuItem_Click;
            _alarmListView.ContextMenu.Items.Insert(0, _ackMenuItem);
            // The UpdateKey is the string form of the state constant. stateUpdateMenuItemClick
            // compares it with StateClosed and sends it as the State field.
            _onHoldMenuItem = new AlarmUpdateMenuItem(StringResources.AlarmMenuItem_SetOnHold, VideoOS.Central.Util.Constants.StateOnHold.ToString());
            _onHoldMenuItem.Click += stateUpdateMenuItemClick;
            _alarmListView.ContextMenu.Items.Insert(1, _onHoldMenuItem);
            _closeMenuItem = new AlarmUpdateMenuItem(StringResources.AlarmMenuItem_Close, VideoOS.Central.Util.Constants.StateClosed.ToString());
            _closeMenuItem.Click += stateUpdateMenuItemClick;
            _alarmListView.ContextMenu.Items.Insert(2, _closeMenuItem);
            _alarmListView.ContextMenu.Items.Insert(3, new System.Windows.Controls.Separator());
            _editMenuItem = new System.Windows.Controls.MenuItem();
            _editMenuItem.Header = _filterManager.StrResCtxMenuEdit;
            _editMenuItem.Click += _editMenuItem_Click;
            _alarmListView.ContextMenu.Items.Insert(4, _editMenuItem);

            _disableMenuItem = new System.Windows.Controls.MenuItem();
            _disableMenuItem.Header = _filterManager.StrResCtxMenuDisable;
            _disableMenuItem.Click += _disableMenuItem_Click;
            _alarmListView.ContextMenu.Items.Insert(5, _disableMenuItem);
        }

        /// <summary>
        /// The Disable entry is enabled only for a single selection whose server is version 3 or
        /// higher and grants disable access. A selected item that is not an ObservableAlarm also
        /// enables it. The base handler runs afterwards.
        /// </summary>
        protected override void _alarmListViewContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            if (_alarmListView.SelectedItems.Count != 1)
            {
                _disableMenuItem.IsEnabled = false;
            }
            else
            {
                ObservableAlarm alarm = _alarmListView.SelectedItem as ObservableAlarm;
                if (alarm == null || (alarm.ServerVersion >= 3 && AlarmPluginDefinition.hasDisabledAccess(alarm.ServerId)))
                {
                    _disableMenuItem.IsEnabled = true;
                }
                else
                {
                    _disableMenuItem.IsEnabled = false;
                }
            }
            base._alarmListViewContextMenu_Opened(sender, e);
        }

        /// <summary>
        /// Answers the listen message by returning this view instance as the result. It does not
        /// change any state.
        /// </summary>
        object MapFilterListenReceiver(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID source)
        {
            return this;
        }

        /// <summary>
        /// Applies a map's show-alarms request. Messages without a destination server id, or with
        /// an empty one, are ignored. If the destination kind is the stored Guid, the filter is
        /// narrowed to that server and fully reset; otherwise it is reset without a fetch and set
        /// to the destination object, with the message data as argument when that data is a string.
        /// </summary>
        object MapFilterReceiver(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID source)
        {
            ServerId serverId = null;
            if (destination.ServerId != null && destination.ServerId.Id != Guid.Empty)
            {
                // The server id is resolved by matching the destination Guid against all
                // configured items.
                serverId = GetServerIdFromGuid(destination.ServerId.Id, VideoOS.Platform.Configuration.Instance.GetItems());
            }
            else
            {
                return null;
            }
            if (destination.Kind != _visualElemServerId)
            {
                _filterManager.ResetFilterWithoutUpdate();
                string showArgument = message.Data as string;
                _filterManager.SetDevice(destination.ObjectId.ToString(), showArgument == null ? "" : showArgument);
            }
            else
            {
                _filterManager.SetServersInFilter(new List<ServerId>() { serverId });
                _filterManager.Reset();
            }
            return null;
        }

        /// <summary>
        /// Sets the enabled state of Acknowledge, On hold, Close and Edit from the selection and
        /// the shared checks: online, write access on the current site and the ManageAlarms
        /// license. All four need those checks to pass.
        /// </summary>
        protected override void OnAlarmListViewContextMenuOpened(object sender, RoutedEventArgs e)
        {
            Boolean online = _filterManager.Online;
            Boolean hasWriteAccess = AlarmPluginDefinition.HasWriteAccess(EnvironmentManager.Instance.CurrentSite.ServerId);
            Boolean licenseManageAlarm = VideoOS.Platform.EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms");
            Boolean isAllNew = true;
            Boolean hasClosed = false;
            Boolean hasOnHold = false;
            Boolean allFromSameServer = true;
            ServerId serverId = null;
            // One pass over the selection. isAllNew stays true only if every alarm is in state 1.
            // hasOnHold becomes true when any alarm is not in state 9, and hasClosed when any is
            // not in state 11. allFromSameServer compares each alarm's ServerId with the first one
            // using !=.
            foreach (ObservableAlarm item in _alarmListView.SelectedItems)
            {
                if (item.State != 1)
                {
                    isAllNew = false;
                }
                if (item.State != 9)
                {
                    hasOnHold = true;
                }

                if (item.State != 11)
                {
                    hasClosed = true;
                }
                if (serverId == null)
                {
                    serverId = item.ServerId;
                }
                if (serverId != item.ServerId)
                {
                    allFromSameServer = false;
                }
            }
            // With an empty selection, isAllNew stays true while hasOnHold and hasClosed stay
            // false, so Acknowledge can be enabled while On hold and Close are not.
            _ackMenuItem.IsEnabled = isAllNew == false || licenseManageAlarm == false || hasWriteAccess == false || online == false ? false : true;
            // On hold and Close also need every selected alarm to come from one server. For
            // example, alarms in states 1 and 9 from one server enable On hold, because the
            // state-1 alarm is not yet on hold.
            _onHoldMenuItem.IsEnabled = hasOnHold == false || allFromSameServer == false || licenseManageAlarm == false || hasWriteAccess == false || online == false ? false : true;
            _closeMenuItem.IsEnabled = hasClosed == false || allFromSameServer == false || licenseManageAlarm == false || hasWriteAccess == false || online == false ? false : true;
            
            // Tooltips are made visible on disabled items, so a user whose selection spans servers
            // sees why On hold and Close are greyed out.
            if (!allFromSameServer)
            {
                ToolTipService.SetShowOnDisabled(_onHoldMenuItem, true);
                ToolTipService.SetShowOnDisabled(_closeMenuItem, true);
                _onHoldMenuItem.ToolTip = StringResources.AlarmMenuItemToolTip;
                _closeMenuItem.ToolTip = StringResources.AlarmMenuItemToolTip;
            }
            else
            {
                _onHoldMenuItem.ToolTip = null; 
                _closeMenuItem.ToolTip = null;
            }
            // Edit is enabled only for exactly one selected row.
            _editMenuItem.IsEnabled = _alarmListView.SelectedItems.Count != 1 || licenseManageAlarm == false || hasWriteAccess == false || online == false ? false : true;
        }

        /// <summary>
        /// Replaces a trailing count in a header. For "New (3)" and n = 5, '(' is at index 4, the
        /// text is cut to "New" and "New (5)" is returned. If there is no '(' or it sits at index 0
        /// or 1, the whole text is kept and the count appended.
        /// </summary>
        private string UpdateHeaderStatistics(string before, int n)
        {
            int i = before.IndexOf('(');
            if (i > 1)
            {
                before = before.Substring(0, i - 1);
            }
            return String.Format("{0} ({1})", before, n);
        }
        /// <summary>
        /// Returns the Value of the first PriorityCount statistic whose Number equals prio, or 0
        /// when none matches.
        /// </summary>
        private int GetStatsPriority(Statistic[] stats, int prio)
        {
            foreach (Statistic stat in stats)
            {
                if (stat.Type == StatisticType.PriorityCount && stat.Number == prio)
                {
                    return stat.Value;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the first TotalCount statistic's Value, or 0 when the array has none.
        /// </summary>
        private int GetStatsTotal(Statistic[] stats)
        {
            foreach (Statistic stat in stats)
            {
                if (stat.Type == StatisticType.TotalCount)
                {
                    return stat.Value;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the Value of the first StateCount statistic for the given state number, such as
        /// 11 for Closed, or 0 when none matches.
        /// </summary>
        private int GetStatsState(Statistic[] stats, int state)
        {
            foreach (Statistic stat in stats)
            {
                if (stat.Type == StatisticType.StateCount && stat.Number == state)
                {
                    return stat.Value;
                }
            }
            return 0;
        }
    }
}
