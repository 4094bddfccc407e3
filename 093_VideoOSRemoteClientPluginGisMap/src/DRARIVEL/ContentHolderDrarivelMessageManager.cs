/*
 * Connects one smart map content holder to the platform's smart map messages. Incoming
 * go-to-position, go-to-area, go-to-location, select-item, position-request and navigate-to-camera
 * or device messages are type-checked and filtered to this map's window and view slot. They then
 * become navigation calls on the parent control, with UI work marshalled to the WPF dispatcher. In
 * the other direction, each map extent change becomes a position record pushed through a delaying
 * event buffer. Initialize registers the receivers and waits for MapInitialized, which resolves
 * the window and view index and opens a wait gate; Close undoes registrations and releases
 * waiters, and Dispose frees the gate and buffer.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using VideoOS.Platform;
    using VideoOS.Platform.ConfigurationItems;
    using VideoOS.Platform.Messaging;
    using VideoOS.Platform.Telemetry;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
    using VideoOS.RemoteClient.Application.Controllers.Workroom;
    using VideoOS.RemoteClient.Application.Data.Configuration;
    using VideoOS.RemoteClient.Application.UI.SmartMap;
    using VideoOS.RemoteClient.Application.Util;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices;
    using VideoOS.RemoteClient.Plugin.GisMap.Controls;
    using VideoOS.UI.Common.WPF.Annotations;
    using VideoOS.Shared;
    using VideoOS.UI.Common.Facilitators;
    using VideoOS.Utilities.Validation;

    using ThinkGeo.Core;

    using resources = RemoteClient.Plugin.GisMap.resources;

    internal class ContentHolderDrarivelMessageManager : IDisposable
    {
        [NotNull]
        private readonly IGisMapContentHolderViewControl _parent;

        #region Workroom related
        [NotNull]
        private readonly IWorkroom _workroom;

        [NotNull]
        private readonly IControllerManager _controllerManager;
        #endregion

        [NotNull]
        private readonly IDeviceController _deviceController;

        /// <summary>
        /// Receives every outgoing position record to throttle them; Dispose disposes it along with
        /// this manager.
        /// </summary>
        [NotNull]
        private readonly IEventDrivenBufferWithDelay<SmartMapPositionData> _eventBuffer;

        /// <summary>
        /// Gate that device navigation waits on until the map is ready. It starts unsignalled and
        /// is set both when the map initializes and on Close, so a waiter must recheck
        /// _mapInitialized to tell the two apart.
        /// </summary>
        [NotNull]
        private readonly ManualResetEventSlim _manualResetEventSlim;

        /// <summary>
        /// Workroom window id captured at construction; navigate-to-device messages are accepted
        /// only when their UniqueSmartMapIdentifier equals it, independently of _windowId and
        /// IsForMe.
        /// </summary>
        private Guid _controllerWindowId;

        /// <summary>
        /// _windowId can be compared against <see cref="ViewContextClosedData.WindowId"/>,
        /// because it was used as: ((VideoOS.Platform.Messaging.ViewContextMulti)viewContext).WindowId
        /// when creating <see cref="ViewContextClosedData"/>
        /// </summary>
        private Guid _windowId = Guid.Empty;

        /// <summary>
        /// Position of this content holder among the selected view's items, -1 while unknown;
        /// copied as Index into outgoing position records and compared in IsForMe.
        /// </summary>
        private int _viewIndex = -1;

        /// <summary>
        /// Window identity placed in outgoing position records; set by the second constructor or
        /// built in ResolveWindow.
        /// </summary>
        private FQID _window;

        private List<object> _registeredDrarivelReceivers = new List<object>();

        /// <summary>
        /// Set only by MapControl_MapInitialized; device navigation checks it both before and after
        /// waiting on the gate.
        /// </summary>
        private bool _mapInitialized;

        private bool _disposed;

        #region Constructor & Initalize() and Close()

        internal ContentHolderDrarivelMessageManager(
            [NotNull] IGisMapContentHolderViewControl parent,
            [NotNull] IWorkroom workroom,
            [NotNull] IEventDrivenBufferWithDelay<SmartMapPositionData> eventBuffer)
        {
            parent.NullCheck();
            workroom.NullCheck();
            eventBuffer.NullCheck();

            _parent = parent;
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _eventBuffer = eventBuffer;

            _controllerWindowId = workroom.WindowManager.WindowId;

            // Each manager creates its own DeviceController, used here only to decide which item
            // kinds skip the DRARIVEL item lookup.
            _deviceController = new DeviceController();
            _manualResetEventSlim = new ManualResetEventSlim(false);
        }

        internal ContentHolderDrarivelMessageManager(
            [NotNull] IGisMapContentHolderViewControl parent,
            [NotNull] IWorkroom workroom,
            [NotNull] IEventDrivenBufferWithDelay<SmartMapPositionData> eventBuffer,
            FQID window,
            int viewIndex)
            : this(parent, workroom, eventBuffer)
        {
            // A non-empty _windowId set here makes ResolveWindow keep this window and index
            // instead of deriving them from the workroom, and lets IsForMe accept requests before
            // the map initializes.
            _windowId = window.ObjectId;
            _viewIndex = viewIndex;
            _window = window;
        }

        /// <summary>
        /// Every receiver handle is kept so UnregisterDrarivelMessages can release exactly the ones
        /// registered here. Calling this twice without unregistering registers each handler twice.
        /// </summary>
        internal void RegisterDrarivelMessages()
        {
            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapGoToPositionHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapGoToPositionCommand)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapGoToAreaHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapGoToAreaCommand)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapGoToLocationHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapGoToLocationCommand)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapSelectItemHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapSelectItemCommand)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapGetPositionRequestHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapGetPositionRequest)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapNavigateToCameraHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapNavigateToCamera)));

            _registeredDrarivelReceivers.Add(EnvironmentManager.Instance.RegisterReceiver(SmartMapNavigateToDeviceHandler, new MessageIdFilter(MessageId.SmartClient.SmartMapNavigateToDevice)));
        }

        /// <summary>
        /// Releases every stored handle and empties the list, so a later RegisterDrarivelMessages
        /// starts fresh and a second call here does nothing.
        /// </summary>
        internal void UnregisterDrarivelMessages()
        {
            foreach (object receiver in _registeredDrarivelReceivers)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(receiver);
            }

            _registeredDrarivelReceivers.Clear();
        }

        /// <summary>
        /// Receivers are live from this point, but until a window is resolved (or passed to the
        /// constructor) IsForMe rejects every addressed request, so early messages are dropped;
        /// device navigation instead waits on the gate.
        /// </summary>
        internal void Initialize()
        {
            RegisterDrarivelMessages();
            _parent.MapInitialized += MapControl_MapInitialized;
        }

        /// <summary>
        /// CurrentExtentChanged is subscribed only in MapControl_MapInitialized and
        /// MapExtentManager may be null here, so that unsubscribe is guarded.
        /// </summary>
        internal void Close()
        {
            UnregisterDrarivelMessages();
            _parent.MapInitialized -= MapControl_MapInitialized;

            if (_parent.MapExtentManager != null)
            {
                _parent.MapExtentManager.CurrentExtentChanged -= SmartMapPositionChanged;
            }

            // Setting the gate wakes any device navigation still waiting for the map; it finds
            // _mapInitialized false and returns without navigating.
            _manualResetEventSlim.Set();
        }

        /// <summary>
        /// Order matters: identity is resolved first so IsForMe works, extent changes are forwarded
        /// next, and the gate opens last so waiters see _mapInitialized as true.
        /// </summary>
        private void MapControl_MapInitialized(object sender, EventArgs e)
        {
            ResolveWindow();
            _parent.MapExtentManager.CurrentExtentChanged += SmartMapPositionChanged;
            _mapInitialized = true;
            _manualResetEventSlim.Set();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Snapshots the visible extent's corners, the center and the zoom as a 0..1 fraction,
        /// tagged with this view's index and window. It serves both outgoing indications and
        /// position-request replies, and reads map state, so callers run it on the dispatcher.
        /// </summary>
        private SmartMapPositionData CreateSmartMapPositionChangedIndicationData()
        {
            MapPoint center = _parent.GetCenter();
            MapRectangle extent = _parent.MapExtentManager.CurrentExtent;

            return new SmartMapPositionData
            {
                UpperLeftLatitude = extent.UpperLeft.Latitude,
                UpperLeftLongitude = extent.UpperLeft.Longitude,
                LowerRightLatitude = extent.LowerRight.Latitude,
                LowerRightLongitude = extent.LowerRight.Longitude,
                CenterLatitude = center.Latitude,
                CenterLongitude = center.Longitude,
                ZoomLevel = ConvertScaleToZoom(),
                Index = _viewIndex,
                Window = _window
            };
        }

        private static bool IsLatitudeValid(double latitude)
        {
            return (latitude >= -90) && (latitude <= 90);
        }

        private static bool IsLongitudeValid(double longitude)
        {
            return (longitude >= -180) && (longitude <= 180);
        }

        /// <summary>
        /// Maps a zoom fraction onto the parent's scale list by truncation: with 5 scales, zoom 0.5
        /// gives index (int)(0.5 * 4) = 2 and zoom 1 gives the last index 4. Its one caller passes
        /// only zooms already checked to lie in 0..1.
        /// </summary>
        private double ConvertZoomToScale(double zoomLevel)
        {
            int index = (int)(zoomLevel * (_parent.Scales.Count - 1));

            return _parent.Scales[index];
        }

        /// <summary>
        /// Inverse of ConvertZoomToScale: the current scale's index divided by the last index, so
        /// index 3 of 5 scales gives 3 / 4 = 0.75. One or zero scales yield 0 instead of a division
        /// by zero.
        /// </summary>
        private double ConvertScaleToZoom()
        {
            int index = _parent.Scales.IndexOf(_parent.CurrentScale);

            if (_parent.Scales.Count <= 1)
            {
                return 0;
            }

            return (double)index / (_parent.Scales.Count - 1);
        }

        /// <summary>
        /// Fills in window identity and view index once; a non-empty _windowId from the constructor
        /// or an earlier call is left untouched.
        /// </summary>
        private void ResolveWindow()
        {
            if (_windowId != Guid.Empty)
            {
                return;
            }

            if (_workroom.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager)
            {
                // The main window is identified by the Kind.Window guid itself rather than by a
                // window manager id.
                _windowId = Kind.Window; // main window
            }
            else
            {
                _windowId = _workroom.WindowManager.WindowId;
            }

            _window = new FQID
            {
                ObjectId = _windowId,
                Kind = Kind.Window
            };
            // Index of the item in the selected view whose content holder is this parent; -1 when
            // no view is selected or no item matches.
            _viewIndex = _workroom.ViewSelector.SelectedView?.ViewItems.FindIndex(vi => (vi as ViewItemBase)?.GetContentHolder(_workroom) == _parent) ?? -1;
        }

        /// <summary>
        /// Nothing matches before a window is resolved; a null request window matches every map;
        /// otherwise the window ids must be equal and an index of -1 accepts any view slot.
        /// Example: with _windowId W and _viewIndex 2, requests (W, -1) and (W, 2) match, (W, 1)
        /// does not.
        /// </summary>
        private bool IsForMe(FQID requestWindowId, int requestIndex)
        {
            if (_windowId == Guid.Empty)
            {
                return false;
            }

            return (requestWindowId == null) || ((_windowId == requestWindowId.ObjectId) && ((requestIndex == -1) || (_viewIndex == requestIndex)));
        }

        #endregion

        #region DRARIVEL messages

        #region Incoming

        /// <summary>
        /// Re-posts itself onto the dispatcher when called from another thread and returns null at
        /// once; the re-posted run does the work. Latitude must lie in [-90, 90], longitude in
        /// [-180, 180] and zoom in [0, 1], bounds inclusive; any violation is logged and ignored.
        /// </summary>
        private object SmartMapGoToPositionHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            if (!(Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SmartMapGoToPositionHandler(message, destination, sender)));
                return null;
            }

            // Telemetry goes out for every received command, before the payload type and target
            // checks.
            new TrackEventData(MessageId.SmartClient.SmartMapGoToPositionCommand.ToString(), false, null).Send();

            if (!(message.Data is SmartMapGoToPositionCommandData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToPositionHandler), $"Message.Data must be of type {nameof(SmartMapGoToPositionCommandData)} when sending {MessageId.SmartClient.SmartMapGoToPositionCommand} message");
                return null;
            }

            if (!IsForMe(data.Window, data.Index))
            {
                return null;
            }

            if (!IsLatitudeValid(data.Latitude) || !IsLongitudeValid(data.Longitude))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToPositionHandler), "Invalid coordinates given");
                return null;
            }

            if ((data.ZoomLevel < 0) || (data.ZoomLevel > 1))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToPositionHandler), "Invalid zoom level given");
                return null;
            }

            // MapPoint takes longitude first, then latitude.
            _parent.NavigateTo(new MapPoint(data.Longitude, data.Latitude), ConvertZoomToScale(data.ZoomLevel));

            return null;
        }

        private object SmartMapGoToAreaHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            if (!(Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SmartMapGoToAreaHandler(message, destination, sender)));
                return null;
            }

            new TrackEventData(MessageId.SmartClient.SmartMapGoToAreaCommand.ToString(), false, null).Send();

            if (!(message.Data is SmartMapGoToAreaCommandData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToAreaHandler), $"Message.Data must be of type {nameof(SmartMapGoToAreaCommandData)} when sending {MessageId.SmartClient.SmartMapGoToAreaCommand} message");
                return null;
            }

            if (!IsForMe(data.Window, data.Index))
            {
                return null;
            }

            // No ordering between the corners is checked here, but equal latitudes or equal
            // longitudes describe a zero-height or zero-width area and are rejected.
            if (!IsLatitudeValid(data.UpperLeftLatitude) ||
                !IsLongitudeValid(data.UpperLeftLongitude) ||
                !IsLatitudeValid(data.LowerRightLatitude) ||
                !IsLongitudeValid(data.LowerRightLongitude) ||
                (data.UpperLeftLatitude == data.LowerRightLatitude) ||
                (data.UpperLeftLongitude == data.LowerRightLongitude))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToAreaHandler), "Invalid coordinates given");
                return null;
            }

            MapPoint upperLeft = new MapPoint(data.UpperLeftLongitude, data.UpperLeftLatitude);
            MapPoint lowerRight = new MapPoint(data.LowerRightLongitude, data.LowerRightLatitude);
            _parent.NavigateTo(new MapRectangle(upperLeft, lowerRight));

            return null;
        }

        private object SmartMapGoToLocationHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            if (!(Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SmartMapGoToLocationHandler(message, destination, sender)));
                return null;
            }

            new TrackEventData(MessageId.SmartClient.SmartMapGoToLocationCommand.ToString(), false, null).Send();

            if (!(message.Data is SmartMapGoToLocationCommandData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToLocationHandler), $"Message.Data must be of type {nameof(SmartMapGoToLocationCommandData)} when sending {MessageId.SmartClient.SmartMapGoToLocationCommand} message");
                return null;
            }

            if (!IsForMe(data.Window, data.Index))
            {
                return null;
            }

            // NavigateTo by object id reports false when it cannot find the location; that case is
            // only logged.
            if (!_parent.NavigateTo(data.Location.ObjectId))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGoToLocationHandler), "Location can not be found");
            }

            return null;
        }

        /// <summary>
        /// Unlike the other handlers, the payload type is checked first, on the calling thread. A
        /// call arriving on the dispatcher sends telemetry and moves the lookup to the thread pool;
        /// a call from any other thread runs it directly and sends no telemetry.
        /// </summary>
        private object SmartMapSelectItemHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            if (!(message.Data is SmartMapSelectItemCommandData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapSelectItemHandler), $"Message.Data must be of type {nameof(SmartMapSelectItemCommandData)} when sending {MessageId.SmartClient.SmartMapSelectItemCommand} message");
                return null;
            }

            bool inDispatcherThread = Application.Current.Dispatcher.CheckAccess();
            if (inDispatcherThread)
            {
                new TrackEventData(MessageId.SmartClient.SmartMapSelectItemCommand.ToString()).Send();
                Task.Run(() => SmartMapSelectItemHandler(data));
            }
            else
            {
                SmartMapSelectItemHandler(data);
            }

            return null;
        }

        private void SmartMapSelectItemHandler(SmartMapSelectItemCommandData data)
        {
            // Guards the rule that TryGetDrarivelItem runs off the UI thread. The navigation itself is
            // then marshalled back.
            bool inDispatcherThread = Application.Current.Dispatcher.CheckAccess();
            if (inDispatcherThread)
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapSelectItemHandler), $"Not supposed to be in the dispatcher thread here!");
                return;
            }

            // A lookup failure is logged through the callback and ends the request; for kinds
            // TryGetDrarivelItem skips, drarivelItem stays null yet counts as success.
            if (!TryGetDrarivelItem(data.Item, out DRARIVELItem drarivelItem, (error) =>
            EnvironmentManager.Instance.Log(true, nameof(SmartMapSelectItemHandler), $"Error getting DRARIVEL Item: {error}")))
            {
                return;
            }

            // Executing asynchronous operation on the dispatcher
            _ = Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                await SmartMapSelectItemHandlerAsync(data, drarivelItem);
            });
        }

        /// <summary>
        /// Target scale is the smaller of the configured clustering threshold and 1500, mapped
        /// through GetFirstZoomGreaterThan. The window check runs here on the dispatcher, after the
        /// item lookup has already happened.
        /// </summary>
        private async Task SmartMapSelectItemHandlerAsync(SmartMapSelectItemCommandData data, DRARIVELItem drarivelItem)
        {
            double desiredScale = Math.Min(ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster, 1500);
            double usedScale = GetFirstZoomGreaterThan(desiredScale);


            if (!IsForMe(data.Window, data.Index))
            {
                return;
            }

            bool success = await _parent.NavigateAndSelectAsync(data.Item, drarivelItem, usedScale);
            if (!success)
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapSelectItemHandler), "No item can be found on the map for the given object id: " + data.Item.ObjectId.ToString());
            }
        }

        /// <summary>
        /// The only handler that returns a value: on the dispatcher, for this map, it replies with
        /// the current position record. A call from another thread is re-posted and returns null,
        /// and the re-posted run's result is discarded, so such callers get no position.
        /// </summary>
        private object SmartMapGetPositionRequestHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            if (!(Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SmartMapGetPositionRequestHandler(message, destination, sender)));
                return null;
            }

            new TrackEventData(MessageId.SmartClient.SmartMapGetPositionRequest.ToString(), false, null).Send();

            if (!(message.Data is SmartMapGetPositionRequestData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(SmartMapGetPositionRequestHandler), $"Message.Data must be of type {nameof(SmartMapGetPositionRequestData)} when sending {MessageId.SmartClient.SmartMapGetPositionRequest} message");
                return null;
            }

            if (IsForMe(data.Window, data.Index))
            {
                return CreateSmartMapPositionChangedIndicationData();
            }

            return null;
        }

        /// <summary>
        /// Copies Source and UniqueSmartMapIdentifier into device navigation data so both message
        /// types share one path; a wrong payload type is dropped without a log entry.
        /// </summary>
        private object SmartMapNavigateToCameraHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            new TrackEventData(MessageId.SmartClient.SmartMapNavigateToCamera.ToString(), false, null).Send();

            if (!(message.Data is SmartMapNavigateToCameraData data))
            {
                return null;
            }

            SmartMapNavigateToDeviceData smartMapNavigateToDeviceData = new SmartMapNavigateToDeviceData { Source = data.Source, UniqueSmartMapIdentifier = data.UniqueSmartMapIdentifier };

            return HandleSmartMapNavigateToDeviceHandler(smartMapNavigateToDeviceData);
        }

        private object SmartMapNavigateToDeviceHandler(
            Message message,
            FQID destination,
            FQID sender)
        {
            new TrackEventData(MessageId.SmartClient.SmartMapNavigateToDevice.ToString(), false, null).Send();

            return HandleSmartMapNavigateToDeviceHandler(message.Data as SmartMapNavigateToDeviceData);
        }

        /// <summary>
        /// Runs on the calling thread: a null payload, from a missing or mismatched type, and
        /// messages for another workroom window are dropped, the item is resolved, and navigation
        /// is queued on the dispatcher.
        /// </summary>
        private object HandleSmartMapNavigateToDeviceHandler(SmartMapNavigateToDeviceData deviceData)
        {
            if (deviceData == null)
            {
                return null;
            }

            if (deviceData.UniqueSmartMapIdentifier != _controllerWindowId)
            {
                return null;
            }

            if (!TryGetDrarivelItem(deviceData.Source, out DRARIVELItem drarivelItem, (error) =>
                EnvironmentManager.Instance.Log(true, nameof(HandleSmartMapNavigateToDeviceHandler), $"Error getting DRARIVEL Item: {error}")))
            {
                return null;
            }

            // Executing asynchronous operation on the dispatcher
            _ = Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                await SmartMapNavigateToDeviceHandlerAsync(deviceData, drarivelItem);
            });

            return null;
        }

        private async Task SmartMapNavigateToDeviceHandlerAsync(SmartMapNavigateToDeviceData data, DRARIVELItem drarivelItem)
        {
            double desiredScale = Math.Min(ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster, 1500);
            double usedScale = GetFirstZoomGreaterThan(desiredScale);

            // Avoid handling requests when the map is not yet fully functional
            if (!_mapInitialized)
            {
                // Blocking on a pool thread keeps the dispatcher free while waiting; the gate also
                // opens on Close, hence the second check.
                await Task.Run(() => _manualResetEventSlim.Wait());
                if (!_mapInitialized)
                {
                    return;
                }
            }

            // Preserve layer features
            ILayerFeatures featuresDataBackup = _parent.GetFeatures(data.Source.Kind);
            // Features of the source's kind captured just before are put back after navigation,
            // whether it succeeded or failed.
            bool success = await _parent.NavigateAndSelectAsync(data.Source, drarivelItem, usedScale);
            if (!success)
            {
                _parent.ShowNotificationMessage(resources.Strings.AlarmSourceMissingInMap);
                // On failure the user is told the source is missing and the map falls back to
                // point (0, 0) at the first zoom-level scale.
                double minimumZoom = ThinkGeoMap.Settings.ZoomLevels.GetZoomLevels<ZoomLevelSet>().First();
                _parent.NavigateTo(new MapPoint(0, 0), minimumZoom);
            }
            else if (_parent.IsNotificationMessageShown && _parent.NotificationMessage.Equals(resources.Strings.AlarmSourceMissingInMap))
            {
                // A later successful navigation hides the missing-source notice, but only when
                // that exact message is the one shown.
                _parent.HideNotificationMessage();
            }

            // Restore layer features
            _parent.SetFeatures(data.Source.Kind, featuresDataBackup);
        }

        #endregion

        #region Outgoing

        /// <summary>
        /// Fires on each extent change; the record is built on the dispatcher, re-posting if
        /// needed, because it reads live map state.
        /// </summary>
        private void SmartMapPositionChanged(object sender, CurrentExtentChangedMapViewEventArgs e)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                SmartMapPositionData data = CreateSmartMapPositionChangedIndicationData();

                // Avoids sending too many SmartMapPositionChangedIndication from fast moving across the map.
                _eventBuffer.Execute(data);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SmartMapPositionChanged(sender, e)));
            }
        }

        /// <summary>
        /// Returns the first zoom-level scale, in the order ThinkGeo lists them, that is less than
        /// or equal to desiredScale; if none qualifies, FirstOrDefault yields 0.
        /// </summary>
        private double GetFirstZoomGreaterThan(double desiredScale)
        {
            double selectedZoomLevel = ThinkGeoMap.Settings.ZoomLevels
                .GetZoomLevels<ZoomLevelSet>()
                .FirstOrDefault(scale => scale <= desiredScale);
            return selectedZoomLevel;
        }

        /// <summary>
        /// Returns true with a null item for kinds the DeviceController supports and for access
        /// control units. Other kinds are looked up by object id on the current site's server; any
        /// exception is passed to errorCallback as text and yields false.
        /// </summary>
        private bool TryGetDrarivelItem(FQID itemId, out DRARIVELItem drarivelItem, Action<string> errorCallback)
        {
            drarivelItem = null;

            // Not supporting Cameras and AccessControlUnits
            if (_deviceController.IsDeviceSupported(itemId.Kind) || (itemId.Kind == Kind.AccessControlUnit))
            {
                return true;
            }

            try
            {
                drarivelItem = new DRARIVELItem(EnvironmentManager.Instance.CurrentSite.ServerId, itemId.ObjectId);
                return true;
            }
            catch (PathNotFoundDRARIVELException)
            {
                errorCallback($"Only Camera or DrarivelItem is supported in this command, but apparently the following kind was neither: {itemId?.Kind}");
            }
            catch (Exception ex)
            {
                errorCallback(ex.Message);
            }

            return false;
        }
        #endregion

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes the gate and the event buffer once; repeat calls, or calls with disposing
        /// false, do nothing. Receivers and event subscriptions are released by Close, not here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;
                _manualResetEventSlim.Dispose();
                _eventBuffer.Dispose();
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
