/*
 * Mediates between the GIS map model and the surrounding client windows, handling selection,
 * camera previews, drags, sending cameras to displays or a video wall, and adding or deleting map
 * items, layers and buildings. It listens for workspace state changes on the workroom and, when
 * setup mode toggles, updates selected items and layers, switches alarm notification, and either
 * saves the map or rolls back unsaved changes. In offline mode it fills camera positions and view
 * zones once from a local offline configuration before positioned cameras are returned.
 * Long-running saves run on the model's task scheduler or the thread pool, and failures are
 * reported back through the model's error and load-state members. Dispose unsubscribes from the
 * workspace event and hides any open preview.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.GisMapData.Windows;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using CameraContentType = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.GisMapData.Utilities;

namespace VideoOS.RemoteClient.GisMapData {
    /// <summary>
    /// Holds the workroom it was built for, the model it drives and at most one live camera preview
    /// window; the workspace subscription made in the constructor stays active until Dispose runs.
    /// </summary>
    public class GisMapModelController : IGisMapModelController, IDisposable {
        /// <summary>
        /// Upper bound on cameras passed to a preview window; with 40 selected cameras only the
        /// first 25 in layer order are previewed.
        /// </summary>
        private const int ShowPreviewOfCamerasCount = 25;
        /// <summary>
        /// Deletion is confirmed only when the items span at most this many layers; items from two
        /// or more layers get no dialog and are not deleted.
        /// </summary>
        private const int ItemsClassCountForQuestion = 1;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        [NotNull]
        private IWorkroom _workroom;
        [NotNull]
        private readonly IGisMapModel _model;
        /// <summary>
        /// Only the most recent preview controller is kept; each preview call hides the previous
        /// one before replacing this reference.
        /// </summary>
        private PreviewFloatingWindowController _previewFloatingWindowController;
        /// <summary>
        /// Seeded in the constructor without running the setup-mode handler; later changes go
        /// through the IsApplicationInSetupMode setter so the handler runs only on real
        /// transitions.
        /// </summary>
        private bool _isApplicationInSetupMode;
        /// <summary>
        /// Set once the offline positions have been copied onto recorder cameras, so that copy runs
        /// at most once per controller instance and is guarded by _lock.
        /// </summary>
        private bool _offlineInitialized;
        private bool _disposed;
        /// <summary>
        /// Reads the offline configuration only on first access; when the application is online it
        /// yields an empty array, and the result is cached for the controller's lifetime.
        /// </summary>
        private Lazy<(CameraDeviceMapItemData cam, ViewZoneMapItemData camViewZone)[]> _lazyOfflineDevices = new(() => {
            if (Application.Application.ControllerManager.ApplicationController.IsOffline) {
                var cfg = new OfflineConfiguration();
                return cfg.CameraOfflineConfigItems;
            } else {
                return Array.Empty<(CameraDeviceMapItemData cam, ViewZoneMapItemData camViewZone)>();
            }
        });
        /// <summary>
        /// Serializes the one-time offline position initialization in GetCamerasWithPosition.
        /// </summary>
        private object _lock = new object();
        public GisMapModelController([NotNull] IWorkroom workroom, [NotNull] IGisMapModel model) {
            workroom.NullCheck();
            model.NullCheck();
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _model = model;
            // Subscribing before reading the state means a state change is delivered to the
            // handler even if it fires right after construction.
            Subscribe();
            _isApplicationInSetupMode = _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
        }
        /// <summary>
        /// Collects selected camera items across all camera layers, caps them at
        /// ShowPreviewOfCamerasCount, and opens a new preview; returns false when nothing is
        /// selected, though the old preview is still hidden and telemetry is still sent.
        /// </summary>
        public bool ShowPreviewOfSelectedCameras() {
            // Hiding first guarantees an earlier preview does not stay open alongside the new one
            // or after an empty selection.
            HidePreviewOfCameras();
            var cameraIds = _model.Layers
                .OfType<CameraItemsMapLayer>()
                .SelectMany(camLayer => camLayer.SelectedItems)
                .OfType<CameraMapItem>()
                .Take(ShowPreviewOfCamerasCount)
                .Select(cam => cam.DeviceId)
                .ToList();
            var success = cameraIds.Any();
            if (success) {
                _model.Logger.LogDebug("GisMapModelController.ShowPreviewOfSelectedCameras for camera ids: {CameraIDs}", string.Join(", ", cameraIds.Select(i => i.ToString())));

                _previewFloatingWindowController = new PreviewFloatingWindowController(_workroom.WindowManager, cameraIds);
                _previewFloatingWindowController.ShowPreview();
            }
            ClientControl.Instance.TelemetryClient.TrackEvent("Camera preview clicked");
            return success;
        }
        /// <summary>
        /// Unlike ShowPreviewOfSelectedCameras, an empty list returns immediately and leaves any
        /// existing preview open; no telemetry event is recorded here.
        /// </summary>
        public void ShowPreviewOfCameras(List<CameraMapItem> camerasToPreview) {
            if (camerasToPreview.Count == 0) {
                return;
            }

            HidePreviewOfCameras();

            var cameraIds = camerasToPreview
                .Take(ShowPreviewOfCamerasCount)
                .Select(cam => cam.DeviceId)
                .ToList();

            _previewFloatingWindowController = new PreviewFloatingWindowController(_workroom.WindowManager, cameraIds);
            _previewFloatingWindowController.ShowPreview();
        }
        /// <summary>
        /// Returns every recorder camera that has a GIS point, deduplicated; in offline mode it
        /// first copies positions and view zones from the offline configuration onto matching
        /// cameras.
        /// </summary>
        public IEnumerable<Camera> GetCamerasWithPosition(ReadOnlyCollection<Recorder> recorders) {
            lock (_lock) {
                // The offline check comes first, so the lazy configuration is evaluated only in
                // offline mode; the flag then makes this block run once even if several callers
                // arrive together.
                if (_controllerManager.ApplicationController.IsOffline && _lazyOfflineDevices.Value.Any() && !_offlineInitialized) {
                    // A DeviceId reported by several recorders maps to every matching camera.
                    var dict = recorders.SelectMany(r => r.Cameras).ToLookup(i => i.DeviceId);
                    // Offline entries whose id matches no recorder camera yield an empty lookup
                    // group and are skipped.
                    foreach (var offline in _lazyOfflineDevices.Value) {
                        //Skip if device is not added in offline cache - probably it is a source for layer of real devices
                        foreach (var camInList in dict[offline.cam.Id]) {
                            var pos = new GisPoint(offline.cam.Position.X, offline.cam.Position.Y, offline.cam.Position.Z);
                            camInList.UpdateGisPoint(pos);
                            // Angles are converted from radians to fractions of a full turn, with
                            // the direction rotated a quarter turn: a direction of 0 gives 0.25
                            // and a field of view of PI/2 gives 0.25, while depth passes
                            // unchanged.
                            camInList.UpdateViewZoneCoverage((offline.camViewZone.ViewDirection + Math.PI / 2) / (Math.PI * 2), offline.camViewZone.ViewDepth, offline.camViewZone.FieldOfView/(Math.PI *2));
                        }
                    }

                    _offlineInitialized = true;
                }
            }
            return GetDeviceWithPosition(recorders.SelectMany(r => r.Cameras));
        }
        /// <summary>
        /// Filters devices to those with a GIS point and removes duplicates by the device type's
        /// equality, so a device listed by two recorders appears once; ToList returns a
        /// materialized snapshot rather than a deferred query.
        /// </summary>
        private IEnumerable<TDevice> GetDeviceWithPosition<TDevice>(IEnumerable<TDevice> devices)
            where TDevice : Device {
            return devices.Where(device => device.HasGisPoint).Distinct().ToList();
        }
        public IEnumerable<Input> GetInputsWithPosition(ReadOnlyCollection<Recorder> recorders) {
            return GetDeviceWithPosition(recorders.SelectMany(r => r.Inputs));
        }

        public IEnumerable<Output> GetOutputsWithPosition(ReadOnlyCollection<Recorder> recorders) {
            return GetDeviceWithPosition(recorders.SelectMany(r => r.Outputs));
        }

        public IEnumerable<Microphone> GetMicrophonesWithPosition(ReadOnlyCollection<Recorder> recorders) {
            return GetDeviceWithPosition(recorders.SelectMany(r => r.Microphones));
        }

        /// <summary>
        /// Builds a drag payload from the items whose device id resolves to a camera in the server
        /// configuration; items that do not resolve are dropped, and no drag starts when none
        /// remain.
        /// </summary>
        public void StartCameraDrag(DependencyObject dragSource, IEnumerable<CameraMapItem> items) {
            var payload = new DraggedDeviceIdList();
            foreach (var item in items) {
                var cam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(item.DeviceId);
                if (cam != null) {
                    payload.Add(cam.DeviceId);
                }
            }
            if (payload.Count > 0) {
                // The payload is stored under its own type as the format key, so a drop target
                // must request DraggedDeviceIdList to read it.
                System.Windows.Forms.DataObject d = new System.Windows.Forms.DataObject();
                d.SetData(typeof(DraggedDeviceIdList), payload);
                DragDropHelper.DoDragDropSafe(dragSource, d, DragDropEffects.Copy); // Move is useless on GIS as we can't delete device (cameras) from server and it is the only possibility to remove "placed" camera from GIS
            }
        }

        /// <summary>
        /// Builds a view from the items' device ids and routes it by target; numeric targets beyond
        /// the named ones address secondary screens, so a target whose numeric value exceeds the
        /// secondary screen count is logged and ignored.
        /// </summary>
        public void SendSelectedCameraToWindow(IEnumerable<CameraMapItem> items, SendToTargets target) {
            if ((int)target > _controllerManager.MultiWindowController.SecondaryScreens.Count()) {
                _model.Logger.LogDebug("GisMapModelController.SendToWindow: Secondary display index is out of range: [{SendToTarget}].", (int)target);
                return;
            }
            var view = ViewHelper.CreateView(_controllerManager, items.Select(i => i.DeviceId));
            var status = "OK";
            try {
                switch (target) {
                    case SendToTargets.FullScreen:
                        SendMapItemsToPrimaryDisplay(view);
                        break;

                    case SendToTargets.FloatingWindow:
                        // Opens the floating window in whichever live or playback workspace is
                        // currently selected in this workroom.
                        var (selectedWorkSpace, selectedWorkSpaceMode) = WorkSpaceController.GetLiveOrPlaybackSelection(_workroom);
                        _controllerManager.MultiWindowController.OpenFloatingWindow(view, selectedWorkSpace, selectedWorkSpaceMode);
                        break;

                    case SendToTargets.SelectedView: {
                            _workroom.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
                        }
                        break;
                    case SendToTargets.MainWindow:
                        // Uses the application-wide main window manager rather than this workroom,
                        // so the view lands in the main window even when the map sits in another
                        // window.
                        SelectViewFix(Application.Application.ControllerManager.MultiWindowController.MainUIWindowManager, view);
                        break;

                    default:
                        SendMapItemsToSecondaryDisplay(target, view);
                        break;
                }
            }
            catch (FloatingWindowNoWorkroomsException) {
                status = @"FAIL";
            }
            // Telemetry records the target name and OK or FAIL once per call that reaches this
            // point.
            HandleTelemetry_SendSelectedCameraToWindow(target.ToString(), status);
        }

        /// <summary>
        /// Switches the given window manager to its master workroom for the workspace view id and
        /// selects the view there; nothing happens when no workroom is returned.
        /// </summary>
        private void SelectViewFix(IRegularWindowManager windowManager, Application.Data.Configuration.View view) {
            // Fix for the Bug 17076118 - Task 17076371: DESIGN: To keep consistent design and to have a simple fix,
            // deselect the currently selected view and then select the new view.
            var tabWindowManager = windowManager.WorkroomController.TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
            // Selecting null before the real view forces a selection change even when the same
            // view was already selected.
            tabWindowManager?.ViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);
            tabWindowManager?.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
        }
        /// <summary>
        /// Places the camera on a video wall monitor found by view id; when no monitor matches, the
        /// call does nothing.
        /// </summary>
        public void SendSelectedCameraToSmartWall(CameraMapItem item, Guid viewId, int position) {
            var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(viewId);
            if (monitor != null) {
                var viewItem = (CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                viewItem.DefaultCameraId = item.DeviceId;
                viewItem.CameraId = item.DeviceId;
                // The position argument is one-based while the wall API takes a zero-based slot,
                // so position 1 writes slot 0.
                _controllerManager.ApplicationController.VideoWallManager.SetViewItem(monitor.Parent.Id, monitor.Id, viewItem, position - 1);
            }
        }
        private void SendMapItemsToPrimaryDisplay(Application.Data.Configuration.View view) {
            // Opens a full-screen window on the primary screen, then selects the view inside it
            // through SelectViewFix when the window can be found by its id.
            var id = _controllerManager.MultiWindowController.OpenFullScreenWindow(view, _controllerManager.MultiWindowController.PrimaryScreen);
            var window = _controllerManager.MultiWindowController.GetWindow(id);
            if (window != null) {
                // Fix for the Bug 17076118 - Task 17076371: DESIGN: To keep consistent design and to have a simple fix,
                // deselect the currently selected view and then select the new view.
                var createdWindowManager = window.WindowManager;
                SelectViewFix(createdWindowManager, view);
            }
        }
        private void SendMapItemsToSecondaryDisplay(SendToTargets target, Application.Data.Configuration.View view) {
            // Target values count secondary screens from one, so a target of numeric value 1 opens
            // on SecondaryScreens[0]; the caller's range check keeps the index within the list.
            var id = _controllerManager.MultiWindowController.OpenFullScreenWindow(view, _controllerManager.MultiWindowController.SecondaryScreens[(int)target - 1]);
            var window = _controllerManager.MultiWindowController.GetWindow(id);
            if (window != null) {
                // Fix for the Bug 17076118 - Task 17076371: DESIGN: To keep consistent design and to have a simple fix,
                // deselect the currently selected view and then select the new view.
                var createdWindowManager = window.WindowManager;
                SelectViewFix(createdWindowManager, view);
            }
        }
        /// <summary>
        /// Being async void, the caller cannot await or catch failures; the telemetry event is sent
        /// only after the start request completes.
        /// </summary>
        public async void StartManualRecording([NotNull]CameraMapItem camera) {
            camera.NullCheck();
            await _controllerManager.ApplicationController.ManualRecordingManager.StartManualRecording(camera.DeviceId);
            ClientControl.Instance.TelemetryClient.TrackEvent("Manual recording started");
        }
        /// <summary>
        /// Keeps only items that are also IMapItem, groups them by layer and deletes each group
        /// through its own layer after the user confirms; returns false for null or empty input, a
        /// declined dialog, or items spread across several layers.
        /// </summary>
        public bool DeleteMapItems(IEnumerable<IDeletableMapItem> itemsToDelete) {
            var itemsToDeleteOriginal = itemsToDelete?.OfType<IMapItem>().ToList();

            if (itemsToDeleteOriginal == null || !itemsToDeleteOriginal.Any()) {
                return false;
            }

            // Materialized so the dialog and the deletion loop see the same groups and the source
            // is enumerated once.
            var groupedItems = itemsToDeleteOriginal.GroupBy(i => i.Layer).ToList();

            if (AcknowledgeDeletionOfItems(groupedItems)) {
                foreach (var grouping in groupedItems) {
                    grouping.Key.DeleteItems(grouping, _model.UiContext);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Asks for confirmation only when the items come from a single layer; the layer supplies
        /// caption and text, singular or plural by item count, and a null caption or text means
        /// deletion is not allowed.
        /// </summary>
        private bool AcknowledgeDeletionOfItems(List<IGrouping<IMapLayer, IMapItem>> itemsGroupedByLayers) {
            if (itemsGroupedByLayers.Count <= ItemsClassCountForQuestion) {
                // Single cannot fail here because DeleteMapItems never passes an empty grouping,
                // so the count is exactly one.
                var group = itemsGroupedByLayers.Single();
                var names = group.Select(i => i.Name);
                var plural = group.Count() > 1;
                var (caption, text) = group.Key.GetDeleteItemCaptionAndText(plural);

                if (caption != null && text != null) {
                    // A dismissed dialog yields null, which GetValueOrDefault turns into false, so
                    // closing the dialog counts as cancel.
                    return _model.DialogController.ShowMessageAsRemoveCancel(caption, text,
                        names, _model.DialogController.GetWindowContextFromSelectedWindow()).GetValueOrDefault();
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors StartManualRecording: not awaitable by callers, and telemetry follows completion
        /// of the stop request.
        /// </summary>
        public async void StopManualRecording([NotNull]CameraMapItem camera) {
            camera.NullCheck();
            await _controllerManager.ApplicationController.ManualRecordingManager.StopManualRecording(camera.DeviceId);
            ClientControl.Instance.TelemetryClient.TrackEvent("Manual recording stopped");
        }
        /// <summary>
        /// Passes false to the preview controller and is safe to call when no preview has been
        /// opened.
        /// </summary>
        public void HidePreviewOfCameras() {
            _previewFloatingWindowController?.HidePreview(false);
        }
        /// <summary>
        /// Applies external changes to the model: adds and deletes are applied, updates need no
        /// action here, and any other enum value throws.
        /// </summary>
        public void Refresh(RefreshEnum updateType, IEnumerable<IMapItem> changedMapItems, UIContext context) {
            switch (updateType) {
                case RefreshEnum.Add:
                    LoadMapItems(changedMapItems);
                    break;
                case RefreshEnum.Delete:
                    RemoveMapItems(changedMapItems);
                    break;
                case RefreshEnum.Update:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(updateType), updateType, null);
            }
        }
        /// <summary>
        /// Adds items to their layers, binding dependent items against everything already in the
        /// model plus items added earlier in the same batch, then marks the touched layers as
        /// pending in the model; returns false only for null input.
        /// </summary>
        internal bool LoadMapItems(IEnumerable<IMapItem> items) {
            if (items == null) {
                return false;
            }

            // Snapshot of current items that grows as the batch is added, so a dependent item can
            // bind to a parent appearing earlier in the same call.
            var existingItems = _model.GetItems().ToList();

            items.GroupBy(i => i.Layer).ForEach(layerGrouping => {
                // Each item's layer must already be among the model's layers; First throws when it
                // is not.
                var layer = _model.Layers.First(i => i == layerGrouping.Key);
                layer.Items.AddRange(layerGrouping.Select(item => {
                    // Binding happens inside the selector, which AddRange enumerates, so each item
                    // is bound before it is appended to existingItems.
                    if (item is IDependentItem) {
                        layer.BindDependentItem(item, existingItems);
                    }
                    existingItems.Add(item);
                    return item;
                }));
            });
            // Enumerates items a second time, so the argument must be re-enumerable and yield the
            // same layers.
            _model.AddPendingItems(items.Select(i => i.Layer).Distinct());
            return true;
        }
        /// <summary>
        /// Removes the given items and every dependency of items that implement IDependable, each
        /// from its own layer.
        /// </summary>
        private void RemoveMapItems(IEnumerable<IMapItem> mapItems) {

            var itemsToDelete = mapItems.Concat(mapItems.OfType<IDependable>().SelectMany(dependable => dependable.Dependencies));

            itemsToDelete
                .GroupBy(mi => mi.Layer)
                .ForEach(layerGrouping => {
                    var layer = layerGrouping.Key;
                    layer.Items.RemoveRange(layerGrouping);
                });
        }
        public void DeselectAllMapItems() {
            // A set so an indexer shared by several layers is told to re-include its items only
            // once.
            var indexers = new HashSet<IBuildingsAwareIndexer>();
            foreach (var layer in _model.Layers) {
                // Copied to a list because deselecting changes the layer's selected items while
                // they are being iterated.
                var selectedMapItems = layer.SelectedItems.OfType<ISelectableMapItem>().ToList();
                if (selectedMapItems.Any()) {
                    selectedMapItems.ForEach(item => item.Deselect());
                }
                if (layer is IIndexerHost mapItemHost) {
                    indexers.Add(mapItemHost.Indexer);
                }
            }
            // Re-including excluded items runs after all deselection so the indexers see the final
            // selection state.
            indexers.ForEach(i => i.IncludeAllExcludedItems());
        }
        /// <summary>
        /// Same as DeselectAllMapItems except the given items stay selected and stay excluded from
        /// their indexers; the keep list is materialized so it can be enumerated once per layer.
        /// </summary>
        public void DeselectAllMapItemsExcept([NotNull] IEnumerable<ISelectableMapItem> itemsToKeepSelected) {
            itemsToKeepSelected.NullCheck();

            var items = itemsToKeepSelected.ToList();
            var indexers = new HashSet<IBuildingsAwareIndexer>();
            foreach (var layer in _model.Layers) {
                var selectedMapItems = layer.SelectedItems.OfType<ISelectableMapItem>().ToList();
                if (selectedMapItems.Any()) {
                    // Except uses default equality, so only selections that are the same kept item
                    // survive.
                    selectedMapItems.Except(items).ForEach(item => item.Deselect());
                }
                if (layer is IIndexerHost mapItemHost) {
                    indexers.Add(mapItemHost.Indexer);
                }
            }
            indexers.ForEach(i => i.IncludeAllExcludedItemsExcept(items.Select(smi => smi.MapItem)));
        }
        /// <summary>
        /// Deselects a single item and gives only that item back to its layer's indexer when the
        /// layer hosts one.
        /// </summary>
        public void DeselectMapItem(ISelectableMapItem mapItem) {
            mapItem.Deselect();
            if (mapItem.MapItem.Layer is IIndexerHost mapItemHost) {
                mapItemHost.Indexer.IncludeExcludedItems(new IPointMapItem[] { mapItem.MapItem });
            }
        }
        /// <summary>
        /// Computed on every read from the current layer selections; callers that need a stable
        /// count or order should copy it.
        /// </summary>
        public IEnumerable<ISelectableMapItem> SelectedItems =>
    _model.Layers.SelectMany(l => l.SelectedItems).OfType<ISelectableMapItem>();
        public IEnumerable<ISelectableMapLayer> SelectedLayers =>
    _model.Layers.OfType<ISelectableMapLayer>().Where(x => x.IsSelected);

        private void Subscribe() {
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
        }
        private void Unsubscribe() {
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
        }
        /// <summary>
        /// The setter runs the enter or leave handling only when the value actually changes, so
        /// repeated events with the same state do nothing.
        /// </summary>
        public bool IsApplicationInSetupMode {
            get => _isApplicationInSetupMode;
            private set {
                if (_isApplicationInSetupMode != value) {
                    _isApplicationInSetupMode = value;
                    HandleEnterLeaveSetupMode(_isApplicationInSetupMode);
                }
            }
        }
        public bool IsApplicationNotInSetupMode => !IsApplicationInSetupMode;

        /// <summary>
        /// Ignores the placeholder model; otherwise updates setup mode, which triggers
        /// HandleEnterLeaveSetupMode on a change, before this method's own steps.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e) {
            if (_model.Id == GisMapModel.NotAnObject.Id) {
                return;
            }

            IsApplicationInSetupMode = e.WorkSpaceState == WorkSpaceState.Setup;

            // Leaving setup: the handler has already re-enabled alarms and saved the map, after
            // which every indexer host re-includes all items it had excluded.
            if (IsApplicationInSetupMode == false) {
                foreach (var indexerHost in _model.Layers.OfType<IIndexerHost>()) {
                    indexerHost.Indexer.IncludeAllExcludedItems();
                }
            } else {
                // Entering setup discards edits not yet persisted by reverting to the last
                // persisted datagram, after the handler has begun edit on a single selected item.
                _model.RollbackUnsavedChanges(_model.PersistedDatagram);
            }
        }

        /// <summary>
        /// Notifies selected items and layers and the buildings controller of the mode change;
        /// entering setup also starts editing a lone selected editable item and mutes alarms, while
        /// leaving restores alarms and saves the map.
        /// </summary>
        private void HandleEnterLeaveSetupMode(bool isEnteringSetup) {
            try {
                //Have to copy the items to a list because otherwise borrowed enumerable has wrong Count
                var selectedItemsOriginal = SelectedItems.ToList();

                foreach (var item in selectedItemsOriginal) {
                    item.OnWorkspaceStateChanged(isEnteringSetup);
                }

                // Editing begins automatically only when exactly one item is selected; with zero
                // or several selected, no item enters edit mode.
                if (isEnteringSetup && selectedItemsOriginal.Count == 1) {
                    var singleItem = selectedItemsOriginal.Single();

                    if (singleItem is IEditableMapItem editable) {
                        editable.BeginEdit(MapItemEditContext.EnterSetupMode);
                    }
                }

                //Have to copy the layers to a list because otherwise borrowed enumerable has wrong Count
                var selectedLayersOriginal = SelectedLayers.ToList();

                foreach (var layer in selectedLayersOriginal) {
                    layer.OnWorkspaceStateChanged(isEnteringSetup);
                }

                // We need to instruct BuildingsController to refresh selected layer
                _model.BuildingsController.OnSetupModeChanged(isEnteringSetup);

                if (isEnteringSetup) {
                    _model.Layers.OfType<DeviceSubscriptionMapItemLayer>().ToList().ForEach(l => l.DisableAlarmsNotification());
                    _model.Layers.OfType<AccessUnitMapLayer>().ToList().ForEach(l => l.DisableAlarmsNotification());
                } else {
                    _model.Layers.OfType<DeviceSubscriptionMapItemLayer>().ToList().ForEach(l => l.EnableAlarmsNotification());
                    _model.Layers.OfType<AccessUnitMapLayer>().ToList().ForEach(l => l.EnableAlarmsNotification());

                    // Saving happens only when leaving setup, after alarms are restored; a
                    // cancellation from the save or earlier steps is caught below and marks the
                    // model as faulted.
                    _model.SaveMap(_model.UiContext);
                }
            }
            catch (OperationCanceledException ec) {
                ReportOperationCancelled(ec);
            }
        }
        /// <summary>
        /// Marks the model load as faulted, reports the cancellation as a data error and
        /// re-evaluates loading status, in that order.
        /// </summary>
        private void ReportOperationCancelled(OperationCanceledException ec) {
            _model.LoadState = LoadStates.Faulted;
            _model.ReportDataError(ec);
            _model.CheckLoadingStatus();
        }
        private void HandleTelemetry_SendSelectedCameraToWindow(string viewString, string statusString) {
            var telemetry = new Dictionary<string, string> {
                { "View", viewString },
                { "Status", statusString }
            };
            ClientControl.Instance.TelemetryClient.TrackEvent("Camera sent to view", telemetry);
        }
        /// <summary>
        /// Deselects everything, reuses the model's location layer or creates one, adds the new
        /// item, and adds a newly created layer to the model afterwards; the item is returned even
        /// when adding the layer failed.
        /// </summary>
        public async Task<LocationMapItem> AddLocationMapItem(string name, MapPoint worldLocation, double scale, UIContext uiContext, MapItemConstructorActions constructorAction = MapItemConstructorActions.CreatedByUser) {
            DeselectAllMapItems();
            var layer = _model.Layers.FirstOrDefault(layer => layer is LocationItemsMapLayer) as LocationItemsMapLayer
                        ?? new LocationItemsMapLayer(_model);

            var resultItem = new LocationMapItem(layer, name, scale, worldLocation, "#FFFF5611");

            // The item is added before the layer joins the model, so a new layer is registered
            // already holding it.
            layer.AddItems(new List<IMapItem> { resultItem }, uiContext, constructorAction);

            if (!_model.Layers.Any(layer => layer is LocationItemsMapLayer)) {
                try {
                    await _model.AddLayersAsync(new List<MapLayer> { layer }, uiContext);
                } catch (OperationCanceledException ec) {
                    ReportOperationCancelled(ec);
                } catch (Exception e) {
                    // Non-cancellation failures are reported by their inner exception when
                    // present, which surfaces the underlying cause.
                    _model.ReportDataError(e.InnerException ?? e);
                }
            }
            return resultItem;
        }
        /// <summary>
        /// Same flow as AddLocationMapItem for link items, but only cancellation is caught; other
        /// exceptions from adding the layer propagate to the awaiting caller.
        /// </summary>
        public async Task AddLinkMapItem(string name, MapPoint worldLocation, UIContext uiContext, string color) {
            DeselectAllMapItems();

            var layer = _model.Layers.FirstOrDefault(layer => layer is LinkItemsMapLayer) as LinkItemsMapLayer
                        ?? new LinkItemsMapLayer(_model);

            layer.AddItems(new List<IMapItem> { new LinkMapItem(layer, name, color, worldLocation) }, uiContext, MapItemConstructorActions.CreatedByUser);

            if (!_model.Layers.Any(layer => layer is LinkItemsMapLayer)) {
                try {
                    await _model.AddLayersAsync(new List<MapLayer> { layer }, uiContext);
                } catch (OperationCanceledException ec) {
                    ReportOperationCancelled(ec);
                }
            }
        }
        /// <summary>
        /// Same flow as AddLinkMapItem for legacy link items, with the same single cancellation
        /// handler.
        /// </summary>
        public async Task AddLegacyLinkMapItem(string name, MapPoint worldLocation, UIContext uiContext, string color) {
            DeselectAllMapItems();

            var layer = _model.Layers.FirstOrDefault(layer => layer is LegacyLinkItemsMapLayer) as LegacyLinkItemsMapLayer
                        ?? new LegacyLinkItemsMapLayer(_model);

            layer.AddItems(new List<IMapItem> { new LegacyLinkMapItem(layer, name, color, worldLocation) }, uiContext, MapItemConstructorActions.CreatedByUser);

            if (!_model.Layers.Any(layer => layer is LegacyLinkItemsMapLayer)) {
                try {
                    await _model.AddLayersAsync(new List<MapLayer> { layer }, uiContext);
                } catch (OperationCanceledException ec) {
                    ReportOperationCancelled(ec);
                }
            }
        }
        /// <summary>
        /// Saves the item and adds it to the given layer on a thread-pool thread; returns true on
        /// success and false after reporting a cancellation or other failure.
        /// </summary>
        public async Task<bool> AddDrarivelMapItem(DrarivelMapItem drarivelMapItem, DrarivelItemsMapLayer drarivelItemKindLayer) {
            var result = await Task.Run(() => {
                try {
                    // Saving comes first, so an item whose save throws is never added to the
                    // layer.
                    drarivelMapItem.Save(_model.UiContext);
                    drarivelItemKindLayer.AddItem(drarivelMapItem);
                    return true;
                } 
                catch (OperationCanceledException ec) {
                    ReportOperationCancelled(ec);
                }
                catch (Exception e) {
                    _model.ReportDataError(e.InnerException != null ? e.InnerException : e);
                }

                return false;
            });

            return result;
        }
        /// <summary>
        /// Starts an asynchronous save of the buildings and returns before it finishes; null input
        /// throws, and an empty list does nothing.
        /// </summary>
        public void AddBuildings(IEnumerable<MapBuilding> buildings, UIContext context) {
            if (buildings == null) {
                throw new ArgumentNullException(nameof(buildings));
            }

            var items = buildings.ToList();
            if (!items.Any()) {
                return;
            }
            var buildingsLayer = _model.BuildingsController.BuildingsLayer;
            // The save runs on the model's scheduler; the continuations use the caller's
            // synchronization context, so this must be called from a thread that has one.
            Task.Factory.StartNew(() => {
                    buildingsLayer.SaveState = SaveStates.Saving;
                    IEnumerable<MapBuildingData> result = items
                        .ConvertAll(x => (MapBuildingData)x.Save(context));

                    var param = new AddBuildingsParams {
                        Keys = result.Where(i => !(i is ILocalDatagram)).ToArray()
                    };
                    if (param.Keys.Any()) {
                        var res = _model.BuildingClient.AddBuildings(param);
                        _model.VersionHelper.ReportUnsupportedData(GetType(), nameof(_model.BuildingClient.AddBuildings), res);
                    }
                    return result;

                }, CancellationToken.None, TaskCreationOptions.None, _model.TaskScheduler)
                .ContinueWith((task) => {
                    // A failed save sets the layer to Faulted and loads nothing; otherwise the
                    // saved data becomes new map items and the layer is marked Persisted.
                    if (_model.ReportIfTaskFailed(task)) {
                        buildingsLayer.SaveState = SaveStates.Faulted;
                        return;
                    }
                    _model.LoadNewItems(task.Result, context, MapItemConstructorActions.CreatedByUser);
                    buildingsLayer.SaveState = SaveStates.Persisted;

                }, TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith((task) => _model.ReportIfTaskFailed(task), TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Deletes buildings on the server first and only then removes them from the buildings
        /// layer, so a failed request leaves them on the map; null throws, and an empty list
        /// returns without touching state.
        /// </summary>
        public async Task DeleteBuildingsAsync([NotNull] IEnumerable<IMapBuilding> buildings, UIContext context) {
            if (buildings == null) {
                throw new ArgumentNullException(nameof(buildings));
            }

            var buildingsList = buildings.ToList();
            if (!buildingsList.Any()) {
                return;
            }

            var ids = buildingsList.Select(x => x.Id).ToArray();

            try {
                _model.SaveState = SaveStates.Saving;
                var param = new DeleteBuildingsParams {
                    Keys = ids
                };
                await _model.BuildingClient.DeleteBuildingsAsync(param);
                _model.SaveState = SaveStates.Persisted;
                _model.BuildingsController.BuildingsLayer.RemoveBuildings(buildingsList, context);
                ForceUiRefresh();
            } catch (Exception e) {
                _model.SaveState = SaveStates.Faulted;
                _model.ReportDataError(e);
            }
            finally {
                // Runs on success and failure alike so loading status is re-evaluated after every
                // save state change.
                _model.CheckLoadingStatus();
            }
        }
        /// <summary>
        /// Passing null as the active level makes the buildings controller redraw after buildings
        /// were removed.
        /// </summary>
        private void ForceUiRefresh() {
            _model.BuildingsController.OnActiveLevelChanged(null);
        }
        /// <summary>
        /// Runs the cleanup only on the first call; later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool notInUse) {
            if (_disposed) {
                return;
            }
            _disposed = true;
            //Unsubscribe and cleanup
            Unsubscribe();
            HidePreviewOfCameras();
        }
        /// <summary>
        /// Suppressing finalization is the standard dispose pattern; all cleanup happens in
        /// Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
