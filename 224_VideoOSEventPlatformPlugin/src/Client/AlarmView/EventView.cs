/*
 * Event-mode alarm view. It binds the list to an observable event cache, builds the filter tree
 * and server status rows, and creates one EventServerController per server, which the cache
 * controller starts fetching from. Status and event-type notifications arrive from the
 * controllers' worker threads and are sent to the dispatcher before they touch UI state. Init must
 * run before the view is used, because it creates the message sender that selection changes are
 * forwarded to.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using System.Threading;
using System.Windows.Input;
using VideoOS.Event.PlatformPlugin.Loggers;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class EventView : View
    {
        private EventCacheController _cacheController;
        private EventMessageSender _messageSender;

        public EventView(AlarmViewItemUserControl parent, AlarmViewItemManager manager) : base(ModeController.ViewMode.Event, parent, manager)
        {
            // The cache is given the constructor thread's synchronization context.
            ObservableEventCache eventCache = new ObservableEventCache(SynchronizationContext.Current);

            _cacheController = new EventCacheController(_filterManager, eventCache);

            // WPF refuses to set ItemsSource while the Items collection holds entries, so it is
            // cleared first.
            _alarmListView.Items.Clear();
            _alarmListView.ItemsSource = eventCache.ObservableItems;
            Mode = ModeController.ViewMode.Event;

            _cacheController.ServerStatusChanged += _cacheController_ServerStatusChanged;
            _cacheController.EventTypeReceivedEvent += _cacheController_EventTypeReceivedEvent;
        }

        public override void Init()
        {
            base.Init();

            // The sender is started before the cache controller is initialized; windowMode is true
            // only when the hosting window's object id equals Kind.Window.
            string retrieverId = Util.BuildAlarmManagementMessageRetrieverId(_parent.WindowInformation);
            bool windowMode = _parent.WindowInformation.Window.FQID.ObjectId == Kind.Window;
            _messageSender = new EventMessageSender(_cacheController, retrieverId, windowMode);
            _messageSender.Start();

            // Events have no closed state to exclude, so this alarm filter option is turned off in
            // event mode.
            _filterManager.EnableExcludeClosedAlarms = false;

            _cacheController.Init(_parent);
        }

        public override void SetMaxRows(int maxRows)
        {
            _filterManager.MaxRows = maxRows;
        }

        /// <summary>
        /// Adds a top "All events" filter covering every server. With more than one server, each
        /// server also gets a status row, a controller and a folder holding an "All events" filter
        /// for that server alone. With exactly one server it gets a status row and a controller but
        /// no folder; with none, only the top filter is added.
        /// </summary>
        protected override void AddServers(List<Item> items)
        {
            AlarmFilter filter = new AlarmFilter();
            // The Orders value comes from the current alarm filter, so the new filters start with
            // the existing sort order.
            filter.Orders = _filterManager.AlarmFilter.Orders;

            FilterItemData allEventsItem = new FilterItemData(1, new CustomAlarmFilter(filter, Guid.NewGuid()), Resources.Strings.StringResources.AllEvents, items, ModeController.ViewMode.Event);
            _filterItems.Add(allEventsItem);
            _filters.Add(allEventsItem.Id, allEventsItem);
            _filterList.ItemsSource = _filterItems;

            _serverStatusList.ItemsSource = _statusItems;

            if (items.Count > 1)
            {
                foreach (Item server in items)
                {
                    ServerStatusItemData serverStatusItem = new ServerStatusItemData(server, ModeController.ViewMode.Event);
                    _statusItems.Add(serverStatusItem);
                    _serverStatusItemMapping[server.FQID.ServerId] = serverStatusItem;

                    OnServerDetected(server);


                    // Create the FolderItemData
                    FilterFolderItemData folderItem = new FilterFolderItemData();
                    folderItem.Header = server.Name;
                    // Add a FilterItemData object as sub-item
                    allEventsItem = new FilterItemData(1, new CustomAlarmFilter(filter, Guid.NewGuid()), Resources.Strings.StringResources.AllEvents, new List<Item>() { server }, ModeController.ViewMode.Event);
                    folderItem.SubItems.Add(allEventsItem);
                    _filters.Add(allEventsItem.Id, allEventsItem);
                    _filterItems.Add(folderItem);
                }
            }
            else if (items.Count == 1)
            {
                ServerStatusItemData serverStatusItem = new ServerStatusItemData(items[0], ModeController.ViewMode.Event);
                _statusItems.Add(serverStatusItem);
                _serverStatusItemMapping[items[0].FQID.ServerId] = serverStatusItem;
                OnServerDetected(items[0]);
            }
            // The filter manager gets the full server list even when no folders were built.
            _filterManager.SetServers(items);
        }

        /// <summary>
        /// Creates the controller for the server, registers it with the cache controller and starts
        /// fetching at once.
        /// </summary>
        protected override void OnServerDetected(Item server)
        {
            EventServerController eventServerController = new EventServerController(server, _cacheController.AlarmCommandClientManager, _filterManager);
            _cacheController.InitialiseServer(eventServerController);
            _cacheController.StartFetchFromServer(server.FQID.ServerId);
        }

        protected override void OnListViewSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _messageSender.SelectionChanged(_alarmListView.SelectedItems);
        }

        void _eventCache_ListUpdatedEvent(object sender, ListUpdatedArgs args)
        {
            if (args.ListWasCleared)
            {
                if (_alarmListView.Items.Count > 0)
                {
                    _alarmListView.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Event types are only fetched while the filter expander is open; collapsing it stops the
        /// fetch thread at its next check.
        /// </summary>
        protected override void OnFilterExpanderExpanded(object sender, RoutedEventArgs e)
        {
            _cacheController.StartActiveEventPropertyFetch();
        }

        protected override void OnFilterExpanderCollapsed(object sender, RoutedEventArgs e)
        {
            _cacheController.StopActiveEventPropertyFetch();
        }

        /// <summary>
        /// Handlers are removed before the cache controller closes, so late callbacks from worker
        /// threads do not reach a closed view. The sender is null if Init never ran.
        /// </summary>
        protected override void OnClose()
        {
            _cacheController.ServerStatusChanged -= _cacheController_ServerStatusChanged;
            _cacheController.EventTypeReceivedEvent -= _cacheController_EventTypeReceivedEvent;

            if (_messageSender != null)
            {
                _messageSender.Stop();
            }
            _cacheController.Close();
        }

        /// <summary>
        /// Only an ObservableEvent selection opens the modal print form, themed like the rest of
        /// the client; any failure while printing is swallowed and nothing is shown.
        /// </summary>
        protected override void OnPrintClick()
        {
            try
            {
                ObservableEvent alarm = _alarmListView.SelectedItem as ObservableEvent;
                if (alarm != null)
                {
                    EventPrintForm printForm = new EventPrintForm(alarm, _cacheController);
                    ClientControl.Instance.RegisterUIControlForAutoTheming(printForm);

                    printForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    printForm.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on a worker thread. It builds the message choices with a blank entry first, selects
        /// the entry whose key matches the current message filter tag or else the blank one, then
        /// updates the drop-down on the UI thread.
        /// </summary>
        void _cacheController_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            string eventMessageFilterEntry = _filterManager.Message.Tag;

            ObservableCollection<ComboBoxItem<string>> messages = new ObservableCollection<ComboBoxItem<string>>();
            ComboBoxItem<string> selectedMessage = new ComboBoxItem<string>("", "");
            messages.Add(selectedMessage);

            foreach (var kvp in args.EventTypes)
            {
                ComboBoxItem<string> newEntry = new ComboBoxItem<string>(kvp.Value, kvp.Key);

                if (kvp.Key == eventMessageFilterEntry)
                {
                    selectedMessage = newEntry;
                }
                messages.Add(newEntry);
            }

            // Invoke blocks the worker thread until the UI thread has merged the entries.
            this.Dispatcher.Invoke(new UpdateFilterDropDownsDelegate(UpdateStringFilterDropDowns),
                                    "Event message", messages, selectedMessage);
        }

        /// <summary>
        /// Status for servers without a status row is ignored. When called off the UI thread the
        /// handler posts itself to the dispatcher and returns, so the row is updated only on the UI
        /// thread.
        /// </summary>
        void _cacheController_ServerStatusChanged(object sender, ServerStatusArgs args)
        {
            if (_serverStatusItemMapping.ContainsKey(args.ServerId))
            {
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.BeginInvoke(new CacheController<ObservableEvent, EventFilter>.ServerStatusHandler(_cacheController_ServerStatusChanged), sender, args);
                    return;
                }
                _serverStatusItemMapping[args.ServerId].ServerStatus = args.Status;
            }
        }


        private delegate void UpdateFilterDropDownsDelegate(string key, ObservableCollection<Shared.ComboBoxItem<string>> properties, ComboBoxItem<string> selectedMessage);

        /// <summary>
        /// Only the "Event message" key targets the filter manager's message list; any other key
        /// fills a new local collection that nothing else holds. Entries already present are
        /// skipped, so repeated deliveries do not add duplicates.
        /// </summary>
        private void UpdateStringFilterDropDowns(string key, ObservableCollection<ComboBoxItem<string>> messages, ComboBoxItem<string> selectedMessage)
        {
            SortedObservableCollection<ComboBoxItem<string>> dropdownCollection = new SortedObservableCollection<ComboBoxItem<string>>();
            if (key == "Event message")
            {
                dropdownCollection = _filterManager.Messages;
            }

            List<ComboBoxItem<string>> newItems = new List<ComboBoxItem<string>>();

            foreach (ComboBoxItem<string> cbi in messages)
            {
                if (!dropdownCollection.Contains(cbi))
                {
                    newItems.Add(cbi);
                }
            }

            foreach (ComboBoxItem<string> cbi in newItems)
            {
                dropdownCollection.Add(cbi);
            }
        }
    }
}
