/*
 * Publishes registered LPR Server services as items in the VideoOS admin tree and reports their
 * health. The service monitor's list of registered services goes through UpdateServerItems, which
 * rebuilds _serverItems and drops stale entries from _itemStatus. Status reports go through
 * OnStatusChangeEvent, which keeps each server's latest GetStatusResp and, when it changes in a
 * way that matters, refreshes the admin tree or notifies the event server. Summary,
 * operational-state and status-detail queries read those two maps, each under its own lock.
 * Renames re-register the service URI through Configuration. In the Service environment, a
 * thread-pool loop keeps posting configuration-changed messages until GetItems or Close sets
 * _configLoaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.LPR.Common.UI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.LPR.Common;


namespace VideoOS.LPR.Plugin.Admin.LPRServer
{

    /// <summary>
    /// Item manager for LPR Server.
    /// </summary>
    public class LPRServerItemManager : VideoOS.Platform.Admin.ItemManager, System.IDisposable
    {
        // user control
        private LPRServerUserControl _userControl;
        /// <summary>
        /// Kind Guid stamped on every FQID this manager builds; GetItem ignores FQIDs of any other
        /// kind.
        /// </summary>
        private System.Guid _kind;

        private Background.IServiceMonitor _serviceMonitor;
        private Background.IStatusMonitor _statusMonitor;
        /// <summary>
        /// Set by GetItemSummary; until then OnStatusChangeEvent does not post admin tree
        /// refreshes.
        /// </summary>
        private bool _itemSummaryShown;

        private LicenseHandler _licenseHandler;
        /// <summary>
        /// Written by GetItems, Close and OnServiceChangeEvent and read by the thread-pool loop in
        /// ServiceSignalConfigurationChanged; volatile makes the loop see each write on its next
        /// check.
        /// </summary>
        private volatile bool _configLoaded;

        /// <summary>
        /// Id for the event type group LPR Status.
        /// </summary>
        private Guid _lprStatusEventGroupId = new Guid("6530AFE1-BD9D-447C-A796-380CBAD2D11C");

        /// <summary>
        /// Id for the event type Camera Status Error.
        /// </summary>
        private Guid _lprCameraStatusErrorEventTypeId = new Guid("005FCF86-3437-4A3B-9565-E604A3F9CC35");

        /// <summary>
        /// Id for the event type Camera Status Running.
        /// </summary>
        private Guid _lprCameraStatusRunningEventTypeId = new Guid("D3E16DA2-A075-41C5-B8E7-E76F379BBDED");

        /// <summary>
        /// Id for the event type LPR Server Status Error.
        /// </summary>
        private Guid _lprServerStatusErrorEventTypeId = new Guid("3E2C02E0-4AE3-4473-A1E1-9312819B2411");

        /// <summary>
        /// Id for the event type LPR Server Status Running.
        /// </summary>
        private Guid _lprServerStatusRunningEventTypeId = new Guid("753C0587-ECC2-40C4-8577-1155EC127112");

        /// <summary>
        /// Map of service id to service status, protected by _statusLock.
        /// </summary>
        private Dictionary<Guid, GetStatusResp> _itemStatus = new Dictionary<Guid, GetStatusResp>();

        /// <summary>
        /// Map of service id to server item.
        /// </summary>
        private Dictionary<Guid, Item> _serverItems = new Dictionary<Guid, Item>();

        /// <summary>
        /// Guards _itemStatus; _serverLock below guards _serverItems. No method here holds both at
        /// once, so their order never matters.
        /// </summary>
        private object _statusLock = new object();
        private object _serverLock = new object();


        /// <summary>
        /// Only stores dependencies; subscribing to the monitors waits until Init.
        /// </summary>
        public LPRServerItemManager(Guid kind, Background.IServiceMonitor serviceMonitor, Background.IStatusMonitor statusMonitor, LicenseHandler licenseHandler)
        {
            _kind = kind;
            _serviceMonitor = serviceMonitor;
            _statusMonitor = statusMonitor;
            _licenseHandler = licenseHandler;
        }

        public override void Init()
        {
            // The license handler is initialized only in the Administration environment, and Close
            // releases it under the same check.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                _licenseHandler.Init();
            }

            // register for status updates and service updates
            _statusMonitor.StatusChangeEvent += OnStatusChangeEvent;
            _serviceMonitor.ServiceChangeEvent += OnServiceChangeEvent;
            // Subscribes before seeding, so a change that arrives in between is not lost.
            // UpdateServerItems rebuilds from the full list, so running it twice is harmless.
            UpdateServerItems(_serviceMonitor.RegisteredServices);
        }

        public override void Close()
        {
            _serviceMonitor.ServiceChangeEvent -= OnServiceChangeEvent;
            _statusMonitor.StatusChangeEvent -= OnStatusChangeEvent;
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                _licenseHandler.Close();
            }
            // Setting this flag also ends any ServiceSignalConfigurationChanged loop that is still
            // posting.
            _configLoaded = true;
        }

        public override UserControl GenerateDetailUserControl()
        {
            // Each call builds a new control and hooks its change event; ReleaseUserControl
            // unhooks it and disposes the control.
            _userControl = new LPRServerUserControl(_statusMonitor);
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        public override void ReleaseUserControl()
        {
            //release user control
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl.Close();
                _userControl.Dispose();
                _userControl = null;
            }
        }

        public override void ClearUserControl()
        {
            // With CurrentItem cleared, ValidateAndSaveUserControl skips saving until
            // FillUserControl sets an item again.
            CurrentItem = null;

            // clear user control content
            if (_userControl != null)
            {
                _userControl.ClearContent();
            }
        }

        public override void FillUserControl(VideoOS.Platform.Item item)
        {
            CurrentItem = item;

            // fill user control content
            if (_userControl != null)
            {
                _userControl.FillContent(item, _licenseHandler);
            }
        }

        public override string GetItemName()
        {
            if (_userControl != null)
            {
                return _userControl.DisplayName;
            }
            // With no detail control open there is no edited name, so an empty string is returned.
            return "";
        }

        public override void SetItemName(string name)
        {
            if (_userControl != null)
            {
                _userControl.DisplayName = name;
            }
        }

        public override bool ValidateAndSaveUserControl()
        {
            // Saves only when the edited name differs from the item's name. Uniqueness is checked
            // on the trimmed name, while SaveAndUpdateItem receives the name as typed.
            if (_userControl != null && CurrentItem != null && _userControl.DisplayName != CurrentItem.Name)
            {
                if (!IsUniqueName(_userControl.DisplayName.Trim()))
                {
                    // A duplicate name is reported by throwing with a localized message, not by
                    // returning false.
                    throw new ValidateAndSaveDRARIVELException(Strings.ServerNotUniqueName);
                }

                return SaveAndUpdateItem(CurrentItem, _userControl.DisplayName);
            }
            return true;
        }

        public override UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            return new AddServerUserControl();
        }

        public override bool ValidateAddUserControl(UserControl addUserControl)
        {
            var userControl = addUserControl as AddServerUserControl;
            // Name uniqueness is checked against the items currently in _serverItems.
            if (!IsUniqueName(userControl.ServerName.Trim()))
            {
                throw new ValidateAndSaveDRARIVELException(Strings.ServerNotUniqueName);
            }

            // The add dialog is accepted only when it has a non-empty instance Id and a parsed
            // Uri.
            return userControl.Id != Guid.Empty && userControl.Uri != null;
        }

        public override Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            var userControl = addUserControl as AddServerUserControl;
            string name = userControl.ServerName;
            Uri uri = userControl.Uri;
            Guid instance = userControl.Id;

            // The instance Guid becomes both the ServerId instance and the FQID ObjectId. ObjectId
            // is the key used in _serverItems and _itemStatus.
            Item item = new Item(
                new FQID(new ServerId("LPR Server", uri.DnsSafeHost, uri.Port, instance),
                    Guid.Empty,
                    instance,
                    FolderType.No,
                    _kind),
                name);

            item.Properties["Description"] = "LPR Server instance created by Admin (debug feature)";
            item.Properties["ServiceData"] = "";

            // Services are registered under the platform's own management server id, the same id
            // DeleteItem and SaveAndUpdateItem use.
            ServerId serverId = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;
            try
            {
                // Only the registration happens here; _serverItems changes only in
                // UpdateServerItems, driven by the service monitor.
                VideoOS.Platform.Configuration.Instance.RegisterServiceUri(Constants.LPRServerServiceType, serverId, instance, uri, name, "LPR Server", "");
                return item;
            }
            catch (CommunicationDRARIVELException ex)
            {
                EnvironmentManager.Instance.ExceptionDialog(VideoOS.LPR.ClientResources.ClientStrings.ErrorDialogCaption, 
                    new ExceptionDialogException(VideoOS.LPR.ClientResources.ClientStrings.ErrorDialogImageServerConnectionFailed));
                EnvironmentManager.Instance.Log(true, "LPRServerItemManager",
                    string.Format(CultureInfo.InvariantCulture, "Communication exception: {0}", ex));
                // After a communication failure the user sees a dialog, the exception is logged,
                // and null is returned instead of an item.
                return null;
            }
        }

        public override void DeleteItem(Item item)
        {
            ServerId serverId = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;
            // Unregisters by ObjectId alone; _serverItems is left for the next service change to
            // update.
            VideoOS.Platform.Configuration.Instance.UnRegisterServiceUri(serverId, item.FQID.ObjectId);
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems()
        {
            lock (_serverLock)
            {
                // Setting _configLoaded here tells the Service-side signal loop that the
                // configuration has been read again. A copy is returned so callers can enumerate
                // it without holding the lock.
                _configLoaded = true;
                return new List<Item>(_serverItems.Values);
            }
        }

        /// <summary>
        /// Server items have no children, so every parent yields an empty list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<Item> GetItems(Item parentItem)
        {
            // none
            return new List<Item>();
        }

        public override Item GetItem(FQID fqid)
        {
            // Null or foreign-kind FQIDs return null at once; otherwise the ObjectId is looked up
            // by a linear scan over a fresh snapshot from GetItems.
            if (fqid != null && fqid.Kind == _kind)
            {
                foreach (Item item in GetItems())
                {
                    if (item.FQID.ObjectId == fqid.ObjectId)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            // The configuration report lists only the host name taken from the item's ServerId.
            return
                new Dictionary<string, string>
                {
                    {
                        Strings.ConfigReportHostName, item.FQID.ServerId.ServerHostname
                    }
                };
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader> GetItemSummaryHeaders()
        {
            // The three columns come in the order GetItemSummary fills them. Only the first, the
            // name, is editable, which is why ValidateAndSaveItemSummary looks only at index 0.
            return new List<VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader>
            {
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader()
                {
                    Name = Strings.ItemSummaryName,
                    ReadOnly = false,
                    Type = typeof(string)
                },
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader()
                {
                    Name = Strings.ItemSummaryHostName,
                    ReadOnly = true,
                    Type = typeof(string)
                },
                new VideoOS.Platform.Admin.ItemManager.ItemSummaryHeader()
                {
                    Name = Strings.ItemSummaryStatus,
                    ReadOnly = true,
                    Type = typeof(string)
                }
            };
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override List<object> GetItemSummary(Item item)
        {
            // Marks that summaries are on screen, so later status changes trigger admin tree
            // refreshes.
            _itemSummaryShown = true;

            List<object> summary = new List<object>();
            summary.Add(item.Name);
            summary.Add(item.FQID.ServerId.ServerHostname);

            lock (_statusLock)
            {
                // A server with no stored status gives the helper null, so its status text
                // reflects that no status was received.
                if (!_itemStatus.TryGetValue(item.FQID.ObjectId, out var status))
                {
                    status = null;
                }

                LPRServiceStatusHelper statusHelper = new LPRServiceStatusHelper(status, CultureInfo.CurrentUICulture);
                summary.Add(statusHelper.StatusText);
            }

            return summary;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues,
            List<int> changedIndices, out int errIndex)
        {
            // Column 0 is the only editable column, so other changed indices need no handling.
            if (changedIndices.Contains(0))
            {
                string name = allValues[0] as string;
                // The uniqueness check runs only when the trimmed name differs from the current
                // name. For example, "A " on an item named "A" skips the check and is saved as
                // typed.
                if (name.Trim() != item.Name && !IsUniqueName(name))
                {
                    throw new ValidateAndSaveDRARIVELException(Strings.ServerNotUniqueName);
                }

                // A failed save reports column 0 as the error column. It fails on an empty name or
                // a communication error.
                if (!SaveAndUpdateItem(item, name))
                {
                    errIndex = 0;
                    return false;
                }
            }
            // -1 tells the caller no column is in error.
            errIndex = -1;
            return true;
        }

        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            // A single group; all four event types below carry this group id.
            return new Collection<EventGroup> { new EventGroup {ID = _lprStatusEventGroupId, Name = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("EventGroup_Status", culture)} };
        }

        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            return new Collection<EventType>
            {
                new EventType
                {
                    // Two event types have cameras as their source, and two have LPR servers; each
                    // pair has one error type and one running type.
                    DefaultSourceKind = Kind.Camera,
                    SourceKinds = new List<Guid> { Kind.Camera },
                    GroupID = _lprStatusEventGroupId,
                    ID = _lprCameraStatusErrorEventTypeId,
                    Message = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("EventType_VideoSourceError", culture)
                },
                new EventType
                {
                    DefaultSourceKind = Kind.Camera, 
                    SourceKinds = new List<Guid> { Kind.Camera },
                    GroupID = _lprStatusEventGroupId,
                    ID = _lprCameraStatusRunningEventTypeId,
                    Message = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("EventType_VideoSourceRunning", culture)
                },
                new EventType
                {
                    DefaultSourceKind = Common.Constants.LPRServerKind,
                    SourceKinds = new List<Guid> {Common.Constants.LPRServerKind},
                    GroupID = _lprStatusEventGroupId,
                    ID = _lprServerStatusErrorEventTypeId,
                    Message = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("EventType_ServerError", culture)
                },
                new EventType
                {
                    DefaultSourceKind = Common.Constants.LPRServerKind,
                    SourceKinds = new List<Guid> { Common.Constants.LPRServerKind},
                    GroupID = _lprStatusEventGroupId,
                    ID = _lprServerStatusRunningEventTypeId,
                    Message = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("EventType_ServerRunning", culture)
                }
            };
        }

        public override VideoOS.Platform.Admin.OperationalState GetOperationalState(Item item)
        {
            // Error is the result for a null item, a null FQID, or a server not in _serverItems.
            var state = VideoOS.Platform.Admin.OperationalState.Error;
            if ((item != null) && (item.FQID != null))
            {
                // First check if server is known
                bool serviceValid = false;
                // The lock is released before _statusLock is taken, so the two locks are never
                // nested.
                lock (_serverLock)
                {
                    if (_serverItems.ContainsKey(item.FQID.ObjectId))
                    {
                        serviceValid = true;
                    }
                }

                if (serviceValid)
                {
                    // Next check status
                    lock (_statusLock)
                    {
                        if (_itemStatus.TryGetValue(item.FQID.ObjectId, out GetStatusResp status))
                        {
                            // A non-zero server error count gives Disabled, and so does having no
                            // stored status at all.
                            if (status.Errors != 0)
                            {
                                state = VideoOS.Platform.Admin.OperationalState.Disabled;
                            }
                            else
                            {
                                state = VideoOS.Platform.Admin.OperationalState.Ok;
                                // Check video source status
                                foreach (VideoSourceStatus vs in status.VideoSourceStatuses)
                                {
                                    // A video source counts as failed when the text form of its
                                    // Errors starts with "Error". The first such source lowers Ok
                                    // to Warning, and the loop stops.
                                    if (vs.Errors.ToString().StartsWith("Error", StringComparison.Ordinal))
                                    {
                                        state = VideoOS.Platform.Admin.OperationalState.Warning;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            state = VideoOS.Platform.Admin.OperationalState.Disabled;
                        }
                    }
                }
            }

            return state;
        }

        public override string GetItemStatusDetails(Item item, string language)
        {
            // An unknown culture name falls back to en-US. A null name also falls back, because
            // ArgumentNullException derives from ArgumentException.
            CultureInfo cultureInfo = null;
            try
            {
                cultureInfo = new CultureInfo(language);
            }
            catch (System.ArgumentException)
            {
                cultureInfo = new CultureInfo("en-US");
            }
            StatusDetails details = new StatusDetails(cultureInfo.Name);
            
            string statusDetailsStatus = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("StatusDetails_Status", cultureInfo);

            // The whole report is built under the lock, so the status object cannot be replaced
            // while it is read.
            lock (_statusLock)
            {
                if ((item != null) && (item.FQID != null) && _itemStatus.TryGetValue(item.FQID.ObjectId, out GetStatusResp status))
                {
                    LPRServiceStatusHelper statusHelper = new LPRServiceStatusHelper(status, cultureInfo);
                    string statusDetailsCpuUsage = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("StatusDetails_CpuUsage", cultureInfo);
                    string statusDetailsMemoryFree = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("StatusDetails_MemoryFree", cultureInfo);
                    string statusDetailsMemoryUsed = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("StatusDetails_MemoryUsed", cultureInfo);

                    int cpuUsage = 0;
                    long memoryFree = 0;
                    long memoryUsed = 0;
                    // Might be null if the service stops
                    if (status.Status != null)
                    {
                        cpuUsage = (int)status.Status.MachineCpuUsed;
                        memoryFree = (long)status.Status.MachineMemoryAvailable;
                        // Used memory is total minus available: with 8 GiB total and 3 GiB
                        // available it reports 5 GiB. The subtraction happens before the cast to
                        // long.
                        memoryUsed = (long)(status.Status.MachineMemoryTotal - status.Status.MachineMemoryAvailable);
                    }

                    details.Details.Add(new StatusDetail(statusDetailsStatus, statusHelper.StatusText));
                    details.Details.Add(new StatusDetail(statusDetailsCpuUsage, cpuUsage, StatusDetailUnit.Percent));
                    details.Details.Add(new StatusDetail(statusDetailsMemoryFree, memoryFree, StatusDetailUnit.Bytes));
                    details.Details.Add(new StatusDetail(statusDetailsMemoryUsed, memoryUsed, StatusDetailUnit.Bytes));
                    // Adds one bullet line per video source, using the same "Error" prefix test as
                    // GetOperationalState.
                    foreach (var vSrc in status.VideoSourceStatuses)
                    {
                        string vSrcStatus = "";
                        if (vSrc.Errors.ToString().StartsWith("Error", StringComparison.Ordinal))
                        {
                            vSrcStatus = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("ServiceStatusVideoSourceError", cultureInfo);
                        }
                        else
                        {
                            vSrcStatus = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("ServiceStatusVideoSourceRunning", cultureInfo);
                        }
                        details.Details.Add(new StatusDetail($"• {vSrc.Name}", vSrcStatus));
                    }
                }
                else
                {
                    // With no stored status, the report holds a single line saying the service is
                    // not responding.
                    string statusDetailsStatusDisabled = VideoOS.LPR.ClientResources.ClientStrings.ResourceManager.GetString("ServiceStatusWebServiceNotRespondingError", cultureInfo);
                    details.Details.Add(new StatusDetail(statusDetailsStatus, statusDetailsStatusDisabled));
                }
            }
            return details.Serialize();
        }

        public override bool IsContextMenuValid(String command)
        {
            // Only rename is allowed from the context menu; ADD, DELETE and any other command are
            // disabled.
            switch (command)
            {
                case "ADD":
                case "DELETE":
                    return false;
                case "RENAME":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Monitor status changes. Notify engine client if the status changes significantly in a server with an item in the admin tree.
        /// </summary>
        private void OnStatusChangeEvent(object sender, StatusReceivedEventArgs args)
        {
            // Set inside the lock; the notifications it triggers are sent after the lock is
            // released.
            bool statusChanged = false;

            // Check if some status has changed
            lock (_statusLock)
            {
                // For a known server, a change matters when the new status is null, the error
                // value differs, the number of video sources differs, or a source with the same Id
                // at the same index has different errors. For example, [A:Ok, B:Ok] followed by
                // [A:Ok, B:Error] counts as a change.
                if (_itemStatus.TryGetValue(args.ServerId, out var itemStatus))
                {
                    // Check the important stuff
                    if (args.Status == null)
                    {
                        statusChanged = true;
                    }
                    else if (!itemStatus.Errors.Equals(args.Status.Errors))
                    {
                        statusChanged = true;
                    }
                    else if (itemStatus.VideoSourceStatuses.Length != args.Status.VideoSourceStatuses.Length)
                    {
                        statusChanged = true;
                    }
                    else
                    {
                        // List should be in correct order (comes from a server)
                        for (int i = 0; i < itemStatus.VideoSourceStatuses.Length; i++)
                        {
                            // Sources whose Ids differ at the same index are not compared.
                            if (itemStatus.VideoSourceStatuses[i].Id == args.Status.VideoSourceStatuses[i].Id &&
                                itemStatus.VideoSourceStatuses[i].Errors != args.Status.VideoSourceStatuses[i].Errors)
                            {
                                statusChanged = true;
                            }
                        }
                    }

                    // Update status regardless
                    if (args.Status != null)
                    {
                        // The stored status is replaced even when the change does not matter, so
                        // later queries always see the latest report.
                        _itemStatus[args.ServerId] = args.Status;
                    }
                    else
                    {
                        // Removing the entry makes the server read as Disabled and not responding
                        // until a new status arrives.
                        _itemStatus.Remove(args.ServerId);
                    }
                }
                else if (args.Status != null)
                {
                    // The first status from an unknown server always counts as a change; a null
                    // status for an unknown server is ignored.
                    statusChanged = true;
                    _itemStatus.Add(args.ServerId, args.Status);
                }
            }

            if (statusChanged)
            {
                // refresh Admin/Management client trees
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration && _itemSummaryShown)
                {
                    // In the Administration environment the tree refreshes only once summaries
                    // have been shown.
                    EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.ApplicationRefreshTreeViewCommand, VideoOS.LPR.Common.Constants.LPRServerKind));
                }

                // Monitor shown items for Engine items
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                {
                    // Statuses can be stored for servers that have no item yet. Only servers
                    // present in _serverItems are passed to the event server, and that call is
                    // made outside the lock.
                    Item item = null;
                    lock (_serverLock)
                    {
                        if (_serverItems.TryGetValue(args.ServerId, out var srvItem))
                        {
                            item = srvItem;
                        }
                    }
                    if (item != null)
                    {
                        EventServerControl.Instance.ItemStatusChanged(item);
                    }
                }
            }
        }

        /// <summary>
        /// Monitor service changes to make sure all known services are by clients in the list.
        /// </summary>
        private void OnServiceChangeEvent(object sender, ServiceChangeEventArgs e)
        {
            // Rebuilds the items from the full registered list the event carries.
            UpdateServerItems(e.RegisteredServices);

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // In the Administration environment licenses are refreshed, then the tree is asked
                // to redraw.
                _licenseHandler.Refresh();
                // refresh Admin/Management client trees
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.ApplicationRefreshTreeViewCommand, VideoOS.LPR.Common.Constants.LPRServerKind));
            }
            else if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
            {
                // The flag is cleared before the loop is queued, so the loop runs until the next
                // GetItems or Close. Each service change queues another loop, and all of them stop
                // on the same flag.
                _configLoaded = false;
                // send configuration changed repeatedly until configuration has been reloaded by engine
                System.Threading.ThreadPool.QueueUserWorkItem(ServiceSignalConfigurationChanged);
            }
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            // Disposing releases the detail control; the finalizer is suppressed because there are
            // no unmanaged resources to free.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Unlike ReleaseUserControl, this path unhooks and disposes the control without
            // calling Close on it.
            if (disposing)
            {
                // release user control
                if (_userControl != null)
                {
                    _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                    _userControl.Dispose();
                    _userControl = null;
                }
            }
        }

        /// <summary>
        /// Updates _serverItems based on entries in services.
        /// </summary>
        /// <param name="services">Collection of services</param>
        private void UpdateServerItems(Collection<VideoOS.Platform.Configuration.ServiceURIInfo> services)
        {
            // Collects every instance in the incoming list, so entries missing from it can be
            // pruned from both maps.
            HashSet<Guid> updatedServices = new HashSet<Guid>();
            lock (_serverLock)
            {
                foreach (VideoOS.Platform.Configuration.ServiceURIInfo info in services)
                {
                    // Only the first URI is used; its host and port form the item's ServerId.
                    Uri uri = new Uri(info.UriArray[0]);
                    // An unnamed service takes its host name in upper case, for example "lprhost"
                    // becomes "LPRHOST".
                    string name = !string.IsNullOrEmpty(info.Name) ? info.Name : uri.DnsSafeHost.ToUpperInvariant();
                    Item item = new Item(
                        new FQID(new ServerId("LPR Server", uri.DnsSafeHost, uri.Port, info.Instance),
                            Guid.Empty,
                            info.Instance,
                            FolderType.No,
                            _kind),
                        name);
                    item.Properties["Description"] = info.Description;
                    item.Properties["ServiceData"] = info.ServiceData;
                    // A new Item replaces the old one each time, so items always mirror the
                    // registered name, description and service data.
                    _serverItems[info.Instance] = item;

                    updatedServices.Add(info.Instance);
                }

                // remove obsolete entries
                _serverItems = _serverItems.Where(x => updatedServices.Contains(x.Key)).ToDictionary(o => o.Key, o => o.Value);
            }

            lock (_statusLock)
            {
                // remove obsolete entries
                _itemStatus = _itemStatus.Where(x => updatedServices.Contains(x.Key)).ToDictionary(o => o.Key, o => o.Value);
            }
        }

        /// <summary>
        /// Save and update Item.
        /// </summary>
        private static bool SaveAndUpdateItem(Item item, string name)
        {
            // An empty or null name is refused before anything is unregistered.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // unregister and register
            ServerId serverId = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;
            Guid instance = item.FQID.ObjectId;
            Uri uri = item.FQID.ServerId.Uri;
            item.Properties.TryGetValue("Description", out string description);
            item.Properties.TryGetValue("ServiceData", out string serviceData);
            try
            {
                // A rename is done by unregistering and then registering again under the same
                // instance, URI, description and service data.
                VideoOS.Platform.Configuration.Instance.UnRegisterServiceUri(serverId, instance);
                VideoOS.Platform.Configuration.Instance.RegisterServiceUri(Constants.LPRServerServiceType, serverId, instance, uri, name, description, serviceData);
            }
            catch (CommunicationDRARIVELException ex)
            {
                EnvironmentManager.Instance.ExceptionDialog(VideoOS.LPR.ClientResources.ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(VideoOS.LPR.ClientResources.ClientStrings.ErrorDialogImageServerConnectionFailed));
                EnvironmentManager.Instance.Log(true, "LPRServerItemManager",
                    string.Format(CultureInfo.InvariantCulture, "Communication exception: {0}", ex));
                return false;
            }

            // update item
            item.Name = name;
            return true;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison against every item, including the one being renamed,
        /// and without taking _serverLock.
        /// </summary>
        private bool IsUniqueName(string name)
        {
            foreach (var item in _serverItems.Values)
            {
                if (item.Name.Equals(name))
                {
                    return false;
                }
            }
            return true;
        }

        private void ServiceSignalConfigurationChanged(object stateInfo)
        {
            // Checks the volatile flag before each post and waits 5 seconds between posts.
            while (!_configLoaded)
            {
                // The message targets the system-defined LPR Servers folder of the LPR server
                // kind, not a single server item.
                FQID adminItemFQID = new FQID(new ServerId("LPR Servers", "", 0, Guid.Empty), Guid.Empty, VideoOS.LPR.Common.Constants.LPRServerKind, FolderType.SystemDefined, VideoOS.LPR.Common.Constants.LPRServerKind);
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.ConfigurationChangedIndication", adminItemFQID));
                System.Threading.Thread.Sleep(5000);
            }
        }
    }
}
