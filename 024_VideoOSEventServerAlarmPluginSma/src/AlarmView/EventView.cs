/*
 * Shows events from one or more event servers in a list view whose items source is the observable
 * collection of an event cache. The constructor builds the cache and subscribes to its
 * item-update, server-status and event-type notifications. Init must run next: it starts a message
 * sender for list selections and initialises the cache controller. AddServers builds the event
 * filters and per-server status rows and starts fetching from each server. Event-type
 * notifications refill the message filter on the dispatcher thread, and OnClose removes the
 * subscriptions and stops the sender and the cache controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class EventView : View
    {
        /// <summary>
        /// Signature of UpdateStringFilterDropDowns, so that Dispatcher.Invoke can run it on the UI
        /// thread.
        /// </summary>
        private delegate void UpdateFilterDropDownsDelegate(string key, ObservableCollection<ComboBoxItem<string>> properties, ComboBoxItem<string> selectedMessage);
        
        /// <summary>
        /// Holds the event cache and server connections, and is shared with the message sender,
        /// each server controller and the print form.
        /// </summary>
        private EventCacheController _cacheController;
        /// <summary>
        /// Assigned only in Init, so it stays null if the view is closed before Init runs.
        /// </summary>
        private EventMessageSender _messageSender;
        public EventView(AlarmViewItemUserControl parent, AlarmViewItemManager manager, AlarmNotifyManager alarmNotifyManager) :
            base(ModeController.ViewMode.Event, parent, manager, alarmNotifyManager)
        {
            // The cache receives the synchronization context of the thread that builds the view,
            // which is the thread that owns the bound list view.
            ObservableEventCache observableItemCache = new ObservableEventCache(SynchronizationContext.Current);
            _cacheController = new EventCacheController(_filterManager, observableItemCache);

            // WPF throws if ItemsSource is set while the Items collection still holds entries, so
            // the list is cleared first.
            _alarmListView.Items.Clear();
            _alarmListView.ItemsSource = observableItemCache.ObservableItems;

            Mode = ModeController.ViewMode.Event;

            // These four subscriptions are removed in OnClose; any handler added here needs a
            // matching removal there.
            _cacheController.ItemCache.UpdateObservableItemsStart += ItemCacheOnUpdateObservableItemsStart;
            _cacheController.ItemCache.UpdateObservableItemsDone += ItemCacheOnUpdateObservableItemsDone;
            _cacheController.ServerStatusChanged += _cacheController_ServerStatusChanged;
            _cacheController.EventTypeReceivedEvent += _cacheController_EventTypeReceivedEvent;

        }

        public override void Init()
        {
            base.Init();
            string retrieverObjectId = AlarmManagementMessageRetriever.BuildRetrieverId(_parent.WindowInformation);
            // True only when the hosting window's object id equals Kind.Window; the value is
            // passed to the message sender.
            bool listenForPop = _parent.WindowInformation.Window.FQID.ObjectId == Kind.Window;

            _messageSender = new EventMessageSender(_cacheController, retrieverObjectId, listenForPop);
            _messageSender.Start();

            _filterManager.EnableExcludeClosedAlarms = false;

            // The cache controller is initialised only after the message sender has started.
            _cacheController.Init(_parent);
        }

        public override void SetMaxRows(int maxRows)
        {
            // The row limit is stored on the filter manager, not applied to the list view itself.
            _filterManager.MaxRows = maxRows;
        }

        protected override void AddServers(List<Item> items)
        {
            // Only the sort orders are copied from the current filter. This base filter is shared
            // by the all-servers filter and every per-server filter.
            AlarmFilter supergroupFilter = new AlarmFilter();
            supergroupFilter.Orders = _filterManager.AlarmFilter.Orders;

            // The first entry covers the ids of all servers passed in. For example, with servers A
            // and B the list holds an all-events filter for A and B, then one folder for A and one
            // for B, each with its own single-server filter.
            FilterItemData itemData = new FilterItemData(1, new CustomAlarmFilter(supergroupFilter, Guid.NewGuid(), items.Select(item => item.FQID.ServerId)),
                                                         StringResources.AllEvents, ModeController.ViewMode.Event);
            _filterItems.Add(itemData);

            _filters.Add(itemData.Id, itemData);

            _filterList.ItemsSource = _filterItems;
            _serverStatusList.ItemsSource = _statusItems;

            // With several servers, each one gets a status row, a folder and a filter. With one
            // server, only a status row is added. With none, neither is added, but SetServers and
            // the property fetch still run.
            if (items.Count > 1)
            {
                foreach (Item server in items)
                {
                    ServerStatusItemData statusItemdata = new ServerStatusItemData(server, ModeController.ViewMode.Event);
                    _statusItems.Add(statusItemdata);
                    _serverStatusItemMapping[server.FQID.ServerId] = statusItemdata;

                    // Fetching for each server starts as soon as that server is added, before the
                    // filter manager learns the full server list.
                    OnServerDetected(server);

                    FilterFolderItemData filterFolderItem = new FilterFolderItemData();
                    filterFolderItem.Header = server.Name;

                    itemData = new FilterItemData(1, new CustomAlarmFilter(supergroupFilter, Guid.NewGuid(), new List<ServerId>() { server.FQID.ServerId }),
                                                                    StringResources.AllEvents, ModeController.ViewMode.Event);
                    filterFolderItem.SubItems.Add(itemData);
                    _filters.Add(itemData.Id, itemData);
                    _filterItems.Add(filterFolderItem);
                }
            }
            else if (items.Count == 1)
            {
                ServerStatusItemData statusItemdata = new ServerStatusItemData(items[0], ModeController.ViewMode.Event);
                _statusItems.Add(statusItemdata);
                _serverStatusItemMapping[items[0].FQID.ServerId] = statusItemdata;

                OnServerDetected(items[0]);
            }

            _filterManager.SetServers(items);
            _cacheController.StartActiveEventPropertyFetch();
        }

        protected override void OnServerDetected(Item server)
        {
            // Each server controller shares the cache controller's client managers and the view's
            // filter manager.
            EventServerController controller = new EventServerController(server,
                                                                         _cacheController.AlarmCommandClientManager,
                                                                         _cacheController.ConfigurationClientManager,
                                                                         _filterManager);
            _cacheController.InitialiseServer(controller);
            _cacheController.StartFetchFromServer(server.FQID.ServerId);
        }

        protected override void OnListViewSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The whole multi-selection is passed on, not only the focused item.
            _messageSender.SelectionChanged(_alarmListView.SelectedItems);
        }

        protected override void OnFilterExpanderExpanded(object sender, RoutedEventArgs e)
        {
            // Event properties are fetched while the filter expander is open and stopped when it
            // collapses. AddServers also starts the fetch.
            _cacheController.StartActiveEventPropertyFetch();
        }

        protected override void OnFilterExpanderCollapsed(object sender, RoutedEventArgs e)
        {
            _cacheController.StopActiveEventPropertyFetch();
        }

        protected override void OnClose()
        {
            // Handlers are removed before the controller closes, so none runs against a closed
            // cache.
            _cacheController.ItemCache.UpdateObservableItemsStart -= ItemCacheOnUpdateObservableItemsStart;
            _cacheController.ItemCache.UpdateObservableItemsDone -= ItemCacheOnUpdateObservableItemsDone;
            _cacheController.ServerStatusChanged -= _cacheController_ServerStatusChanged;
            _cacheController.EventTypeReceivedEvent -= _cacheController_EventTypeReceivedEvent;

            if (_messageSender != null)
            {
                _messageSender.Stop();
            }

            _cacheController.Close();
        }

        protected override void OnPrintClick()
        {
            // A print form is shown only when exactly the selected item is an ObservableEvent. Any
            // exception while building or showing it is swallowed.
            try
            {
                ObservableEvent observableEvent = _alarmListView.SelectedItem as ObservableEvent;
                if (observableEvent != null)
                {
                    PrintForm printForm = new EventPrintForm(observableEvent, _cacheController);
                    
                    ClientControl.Instance.RegisterUIControlForAutoTheming(printForm);
                    
                    printForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    printForm.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void HandleItemMouseLeftClick(object sender, MouseButtonEventArgs e)
        {
            // A left click on a list item silences the notification sound.
            AlarmNotifyManager.SoundNotify.Stop();
        }

        void _cacheController_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            // The currently chosen message key, used to select the matching entry in the refreshed
            // list.
            string eventTypeKey = _filterManager.Message.Tag;

            ObservableCollection<ComboBoxItem<string>> properties = new ObservableCollection<ComboBoxItem<string>>();
            // The empty first entry allows no selection. It stays selected if the current key is
            // not among the received types.
            ComboBoxItem<string> emptyItem = new ComboBoxItem<string>("", "", false);
            ComboBoxItem<string> typeToSelect = emptyItem;
            properties.Add(emptyItem);

            foreach (var eventType in args.EventTypes)
            {
                ComboBoxItem<string> item = new ComboBoxItem<string>(eventType.Value, eventType.Key, false);
                if (eventType.Key == eventTypeKey)
                {
                    typeToSelect = item;
                }

                properties.Add(item);
            }

            // Invoke blocks the raising thread until the UI update finishes. The "Event message"
            // key is the one UpdateStringFilterDropDowns checks for.
            Dispatcher.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns), "Event message", properties, typeToSelect);
        }

        void _cacheController_ServerStatusChanged(object sender, ServerStatusArgs args)
        {
            ServerStatusItemData statusItem;
            // Status changes for servers without a status row are ignored.
            if (_serverStatusItemMapping.TryGetValue(args.ServerId, out statusItem))
            {
                // Off the UI thread, the handler posts itself to the dispatcher and returns. The
                // posted call passes this check and updates the row.
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.BeginInvoke(new CacheController<ObservableEvent, VideoOS.Platform.Proxy.Alarm.EventFilter>.ServerStatusHandler(_cacheController_ServerStatusChanged), sender, args);
                    return;
                }

                statusItem.ServerStatus = args.Status;
            }
        }

        private void UpdateStringFilterDropDowns(String key, ObservableCollection<ComboBoxItem<string>> messages, ComboBoxItem<string> selectedMessage)
        {
            // For any key other than "Event message", merging starts from an empty collection,
            // which then replaces the filter's messages.
            SortedObservableCollection<ComboBoxItem<string>> selectedItems = new SortedObservableCollection<ComboBoxItem<string>>();
            if (key == "Event message")
            {
                // Merges into the existing collection, so entries already present stay put. For
                // example, existing {"", A} plus received {"", A, B} adds only B.
                selectedItems = _filterManager.Messages;
            }

            List<ComboBoxItem<string>> add = new List<ComboBoxItem<string>>();
            foreach (var message in messages)
            {
                if (!selectedItems.Contains(message))
                {
                    add.Add(message);
                }
            }

            foreach (var addItem in add)
            {
                selectedItems.Add(addItem);
            }

            // The property is reassigned even when the same collection was merged in place.
            _filterManager.Messages = selectedItems;
        }
    }
}
