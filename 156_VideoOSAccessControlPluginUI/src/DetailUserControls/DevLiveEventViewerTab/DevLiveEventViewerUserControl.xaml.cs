/*
 * Shows live access control events for a single access control system in a grid, with the most
 * recently received row on top, and fills detail views for the selected row. Init stores the
 * system manager and subscribes to the EventOccurred event of the
 * AccessControlSystemConfigurationManager singleton. Close unsubscribes, clears the rows and nulls
 * the manager. The event handler moves itself onto the UI thread, drops events from other systems,
 * and flattens each remaining event into an EventInfo row, resolving type and source names through
 * the manager. Selecting a row resolves the event's related credential holders, access control
 * elements and surveillance items into the detail lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.UI;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveEventViewerTab
{
    /// <summary>
    /// Integration sample for DevLiveEvent Viewer
    /// </summary>
    public partial class DevLiveEventViewerUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// One row of the events grid. It holds the event as display strings and counts, and keeps
        /// the original event so the selection handler can resolve its related items.
        /// </summary>
        private class EventInfo
        {
            public System.Windows.Media.ImageSource IconImageSource { get; set; }

            public Guid EventId { get; set; }

            public string EventName { get; set; }

            public DateTime Timestamp { get; set; }

            public string Message { get; set; }

            public string EventCategories { get; set; }

            public string AccessControlSystemEventId { get; set; }

            public string AccessControlSystemName { get; set; }

            public string EventTypeName { get; set; }

            public string EventSourceName { get; set; }

            public string EventSourceTypeName { get; set; }

            public int RelatedAccessControlItemsCount { get; set; }

            public int RelatedCredentialHoldersCount { get; set; }

            public int RelatedSurveillanceItemsCount { get; set; }

            public int PropertiesCount { get; set; }

            public VideoOS.Platform.Data.AccessControlEvent AccessControlEvent { get; set; }
        }

        /// <summary>
        /// One row of the related credential holders grid, with roles and properties already joined
        /// into single strings.
        /// </summary>
        private class RelatedAccessControlCredentialHolderInfo
        {
            public string Name { get; set; }

            public string Roles { get; set; }

            public string Properties { get; set; }
        }


        /// <summary>
        /// Set by Init and nulled by Close. While it is null, the event handler adds no rows, so
        /// events that arrive after Close do nothing.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager = null;
        private AccessControlClient _accessControlClient = null;
        /// <summary>
        /// Rows for the events grid, with the most recently received event at index 0. Rows are
        /// only removed when Close clears the list.
        /// </summary>
        private ObservableCollection<EventInfo> _accessControlEventInfos = new ObservableCollection<EventInfo>();

        /// <summary>
        /// Event for plugin manager to listen to, to see if any configuration changes happened
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = delegate { };

        /// <summary>
        /// Event for plugin manager to listen to, to signal to force save configuration
        /// </summary>
        public event EventHandler ForceSaveConfiguration = delegate { };

        /// <summary>
        /// Constructor
        /// </summary>
        public DevLiveEventViewerUserControl()
        {
            InitializeComponent();
            // Bound once here, and the instance is never replaced, so the grid follows every later
            // Insert and Clear through the collection's change notifications.
            _eventsDataGrid.ItemsSource = _accessControlEventInfos;
        }

        /// <summary>
        /// Get the user control for adding in an WPF Element Host
        /// </summary>
        public UserControl WPFUserControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Get or set the flag that a configuration change is pending
        /// </summary>
        public bool SomeConfigarationChangesPending { get; set; }

        /// <summary>
        /// Init method
        /// </summary>
        /// <param name="accessControlSystemManager">AccessControlSystemManager object</param>
        /// <param name="accessControlClient">AccessControlClient object</param>
        /// <param name="accessControlClientExtendedTimeout">AccessControlClient object that has a longer timeout</param>
        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Only the client is checked. A null accessControlSystemManager is accepted, and then
            // the handler ignores every event.
            if (accessControlClient == null)
            {
                throw new ArgumentNullException(nameof(accessControlClient));
            }

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            // Removing before adding leaves exactly one subscription when Init is called more than
            // once; without it, each event would add a duplicate row per extra call.
            AccessControlSystemConfigurationManager.Instance.EventOccurred -= AccessControlSystemConfigurationManager_EventOccurred;
            AccessControlSystemConfigurationManager.Instance.EventOccurred += AccessControlSystemConfigurationManager_EventOccurred;
        }

        /// <summary>
        /// Close method, called when the object is no longer used
        /// </summary>
        public void Close()
        {
            // The singleton holds a reference to this handler, so without unsubscribing the
            // control would keep receiving events and stay referenced after it is closed.
            AccessControlSystemConfigurationManager.Instance.EventOccurred -= AccessControlSystemConfigurationManager_EventOccurred;

            _accessControlEventInfos.Clear();

            // Calls already queued through BeginInvoke still run after Close, but they return
            // early because of the null check in the handler.
            _accessControlSystemManager = null;
        }

        /// <summary>
        /// Verify that the configuration in the UserControl is valid.
        /// </summary>
        /// <returns>true if the configuration is valid</returns>
        public bool ValidateConfiguration()
        {
            return true;
        }

        /// <summary>
        /// Apply the updated configuration to the device, if some unrecoverable error is found 
        /// when applying the configuration to the device, a System.ApplicationException needs 
        /// to be thrown, with a message that will be shown to the user
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
        }

        /// <summary>
        /// Can be raised on a thread other than the UI thread. Each call that passes the checks
        /// adds at most one row.
        /// </summary>
        private void AccessControlSystemConfigurationManager_EventOccurred(object sender, AccessControlSystemConfigurationManager.EventOccurredEventArgs e)
        {
            // Dispatcher.CurrentDispatcher is the calling thread's dispatcher. If it differs from
            // the control's dispatcher, the same call is queued asynchronously on the UI thread
            // and this call returns, because the bound collection must only be changed on the UI
            // thread. The queued call then passes this check.
            if (Dispatcher.CurrentDispatcher != Dispatcher)
            {
                //Acquire the context that belongs to the UI thread through Dispatcher.BeginInvoke() and execute the desired action
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { AccessControlSystemConfigurationManager_EventOccurred(sender, e); }));
                return;
            }

            if (_accessControlSystemManager != null)
            {
                // The singleton raises events for every access control system; only events whose
                // AccessControlSystemId matches this manager become rows.
                if (_accessControlSystemManager.Id == e.AccessControlEvent.AccessControlSystemId)
                {
                    var eventInfo = new EventInfo();

                    // Each of the three lookups uses an id from the event. The "as" cast gives
                    // null when the id is not found or the element has another type, and the
                    // assignments below then use "<unknown>" or the unspecified icon.
                    var accessControlEventType = _accessControlSystemManager.GetAccessControlElement(e.AccessControlEvent.AccessControlEventTypeId) as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlEventType;
                    var accessControlOperationableInstance = _accessControlSystemManager.GetAccessControlElement(e.AccessControlEvent.AccessControlEventSourceId) as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlOperationableInstance;
                    var accessControlOperationableType = _accessControlSystemManager.GetAccessControlElement(e.AccessControlEvent.AccessControlEventSourceTypeId) as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlOperationableType;

                    // Falls back to the unspecified icon, converted to a bitmap, when the event
                    // type is not found, so every row gets an icon.
                    eventInfo.IconImageSource = (accessControlEventType != null ? accessControlEventType.Icon : IconHandler.IconToBitmap(IconHandler.GetUnspecifiedIcon())).ConvertImageToImageSource();
                    eventInfo.EventId = e.AccessControlEvent.EventHeader.ID;
                    eventInfo.EventName = e.AccessControlEvent.EventHeader.Name;
                    eventInfo.Timestamp = e.AccessControlEvent.EventHeader.Timestamp;
                    eventInfo.Message = e.AccessControlEvent.EventHeader.Message;
                    // For example, categories "Access" and "Alarm" become "Access, Alarm".
                    eventInfo.EventCategories = string.Join(", ", e.AccessControlEvent.EventCategories);
                    eventInfo.AccessControlSystemEventId = e.AccessControlEvent.AccessControlSystemEventId;
                    eventInfo.AccessControlSystemName = _accessControlSystemManager.Name;
                    eventInfo.EventTypeName = accessControlEventType != null ? accessControlEventType.Name : "<unknown>";
                    eventInfo.EventSourceName = accessControlOperationableInstance != null ? accessControlOperationableInstance.Name : "<unknown>";
                    eventInfo.EventSourceTypeName = accessControlOperationableType != null ? accessControlOperationableType.Name : "<unknown>";
                    // Only counts are stored for the grid; the related items themselves are
                    // resolved when a row is selected.
                    eventInfo.RelatedAccessControlItemsCount = e.AccessControlEvent.RelatedAccessControlElementIds.Length;
                    eventInfo.RelatedCredentialHoldersCount = e.AccessControlEvent.RelatedAccessControlCredentialHolderIds.Length;
                    eventInfo.RelatedSurveillanceItemsCount = e.AccessControlEvent.RelatedSurveillanceItems.Length;
                    eventInfo.PropertiesCount = e.AccessControlEvent.Properties.Length;
                    eventInfo.AccessControlEvent = e.AccessControlEvent;

                    // Inserting at index 0 puts the newest event at the top of the grid.
                    _accessControlEventInfos.Insert(0, eventInfo);
                }
            }
        }

        /// <summary>
        /// Fills four detail views from the selected row. When nothing is selected, for example
        /// after Close clears the rows, all four views are reset to null.
        /// </summary>
        private void _eventsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var eventInfo = _eventsDataGrid.SelectedItem as EventInfo;
            if (eventInfo != null)
            {
                // Credential Holders
                var relatedAccessControlCredentialHolderInfos = new List<RelatedAccessControlCredentialHolderInfo>();
                // Each id is looked up in the singleton by this system's id. Holders that are not
                // found are skipped, so this list can be shorter than
                // RelatedCredentialHoldersCount, unlike the element list below, which keeps a
                // placeholder.
                foreach (var credentialHolderId in eventInfo.AccessControlEvent.RelatedAccessControlCredentialHolderIds)
                {
                    var credentialHolder = AccessControlSystemConfigurationManager.Instance.GetCredentialHolder(_accessControlSystemManager.Id, credentialHolderId);
                    if (credentialHolder != null)
                    {
                        var properties = string.Empty;
                        foreach (var property in credentialHolder.Properties)
                        {
                            // Appends "key:value, " for each property. For example, Badge=12 and
                            // Dept=Ops give "Badge:12, Dept:Ops, ", and the trailing separator is
                            // cut below, giving "Badge:12, Dept:Ops".
                            properties += property.Key + ":" + property.Value + ", ";
                        }
                        // The string stays empty when the holder has no properties; the check is
                        // needed because Substring with length -2 would throw.
                        if (properties != string.Empty)
                        {
                            properties = properties.Substring(0, properties.Length - 2);
                        }

                        relatedAccessControlCredentialHolderInfos.Add(new RelatedAccessControlCredentialHolderInfo() { Name = credentialHolder.Name, Roles = String.Join(", ", credentialHolder.CredentialHolderRoles), Properties = properties });
                    }
                }
                _relatedAccessControlCredentialHoldersDataGrid.ItemsSource = relatedAccessControlCredentialHolderInfos;

                // Access Control items
                var related = new List<string>();
                // Ids that are not found get "<unknown item>", so the list has one entry per id,
                // matching RelatedAccessControlItemsCount.
                foreach (var relatedItemId in eventInfo.AccessControlEvent.RelatedAccessControlElementIds)
                {
                    var relatedItem = _accessControlSystemManager.GetAccessControlElement(relatedItemId);
                    if (relatedItem != null)
                    {
                        // GetType() shows the element's full runtime type name next to its name.
                        related.Add(relatedItem.Name + " (Type: " + relatedItem.GetType() + ")");
                    }
                    else
                    {
                        related.Add("<unknown item>");
                    }
                }
                _relatedAccessControlItemsListBox.ItemsSource = related;

                // Properties
                _propertiesDataGrid.ItemsSource = eventInfo.AccessControlEvent.Properties;

                // Surveillance items
                related = new List<string>();
                foreach (var relatedItemId in eventInfo.AccessControlEvent.RelatedSurveillanceItems)
                {
                    // Surveillance items are resolved through the platform configuration, not the
                    // access control system manager.
                    var relatedItem = VideoOS.Platform.Configuration.Instance.GetItem(relatedItemId);
                    if (relatedItem != null)
                    {
                        // The item's Kind is turned into a readable name through the platform's
                        // default Kind-to-name table.
                        related.Add(relatedItem.Name + " (Kind: " + VideoOS.Platform.Kind.DefaultTypeToNameTable[relatedItem.FQID.Kind] + ")");
                    }
                    else
                    {
                        related.Add("<unknown item>");
                    }
                }
                _relatedSurveillanceItemsListBox.ItemsSource = related;
            }
            else
            {
                // Clearing every view keeps details from the previous row from staying on screen
                // when no row is selected.
                _relatedAccessControlCredentialHoldersDataGrid.ItemsSource = null;
                _relatedAccessControlItemsListBox.ItemsSource = null;
                _propertiesDataGrid.ItemsSource = null;
                _relatedSurveillanceItemsListBox.ItemsSource = null;
            }
        }
    }
}
