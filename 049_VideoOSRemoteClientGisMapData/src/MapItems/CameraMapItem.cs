/*
 * Models cameras on the GIS map. It has a base camera item that tracks dependent view zones, turns
 * view-zone edit mode on or off from selection and setup state, and exposes camera actions. It
 * also has device-backed variants that sync with the server's camera configuration. On Load, the
 * device variants build a plain datagram from a Camera object. On Save, they send any changed
 * position, icon or coverage through the server command controller, restore the local values from
 * the cached Camera if the server rejects, and then throw DeviceMapItemException.
 * ViewZoneDeviceMapItem reads and writes coverage through the CameraDeviceMapItem it depends on. A
 * server icon index maps to an icon Guid by its position in the key order of the OEM camera icon
 * dictionary.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.GisMapData.Annotations;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Exceptions;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;


namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// Datagram that carries the live Camera object. CameraDeviceMapItem.Load reads only Camera
    /// from it, and Save returns one with the Camera and the current item fields filled in.
    /// </summary>
    internal class CameraDeviceMapItemData : CameraMapItemData, ILocalDatagram
    {
        public Camera Camera { get; set; }
    }

    [Datagram(typeof(CameraDeviceMapItemData))]
    [DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class CameraDeviceMapItem : CameraMapItem
    {
        private Camera _camera;

        public Camera Camera
        {
            get { return _camera; }
        }

        /// <summary>
        /// Loading constructor: _camera stays null until Load runs, so Camera, CameraName and Save
        /// can only be used after Load.
        /// </summary>
        public CameraDeviceMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
        }

        public override string CameraName
        {
            get
            {
                // Always the camera's full Name, even when Load gave the item the camera's
                // ShortName.
                return Camera.Name;
            }
        }

        public CameraDeviceMapItem(IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            // Position, icon and device id come from the caller, while the cached Camera is looked
            // up from the server configuration by deviceId.
            _camera = Model.ServerConfiguration.GetCamera(deviceId);
        }

        public override bool Load(object datagram, UIContext context)
        {
            // The datagram must be a CameraDeviceMapItemData, or the cast throws
            // InvalidCastException.
            _camera = ((CameraDeviceMapItemData)datagram).Camera;
            // Id and DeviceId both take the camera's DeviceId. The name prefers ShortName unless
            // it is null or whitespace: a ShortName of " " gives Name. Position maps longitude to
            // X, latitude to Y and altitude to Z.
            var resultDatagram = new CameraMapItemData
            {
                Id = _camera.DeviceId,
                DeviceId = _camera.DeviceId,
                IconId = GetIconByIndex(_camera.Icon),
                Name = string.IsNullOrWhiteSpace(_camera.ShortName) ? _camera.Name : _camera.ShortName,
                Position = new Position {X = _camera.GisPoint.Longitude, Y = _camera.GisPoint.Latitude, Z = _camera.GisPoint.Altitude},
                Note = _camera.Description
            };

            // The base Load result is discarded, and this override always returns false.
            base.Load(resultDatagram, context);

            return false;
        }

        private Guid GetIconByIndex(int iconIndex)
        {
            // Maps a server icon index to the key at that position. An index outside the key range
            // yields Guid.Empty: with 3 icons, index 5 returns Guid.Empty.
            return OemResourcesWrapper.CameraIcons.Keys.ElementAtOrDefault(iconIndex);
        }

        /// <summary>
        /// Inverse of GetIconByIndex, found by a linear scan over the same key order. An icon Guid
        /// that is not a key throws ArgumentException.
        /// </summary>
        private int GetIconIndexBy(Guid iconId)
        {
            int index = 0;
            foreach (var id in OemResourcesWrapper.CameraIcons.Keys)
            {
                if (id == iconId)
                    return index;
                index++;
            }

            throw new ArgumentException("iconId");
        }

        public override object Save(UIContext context)
        {
            var serverCmdControl = Layer.Model.ControllerManager.ServerCommandController;
            bool failed = false;
            // Only a position that differs from the cached camera GisPoint is sent to the server.
            if(Position != (MapPoint)Camera.GisPoint)
            {
                bool accepted = serverCmdControl.UpdateDevicePosition(Camera.DeviceId, (GisPoint)Position, true);
                if (!accepted)
                {
                    // On rejection the item snaps back to the server position, and Save goes on so
                    // that the icon change is still attempted.
                    Position = (MapPoint)Camera.GisPoint;
                    failed = true;
                }
                else
                {
                    // The cached Camera is updated only after the server accepts, so the next Save
                    // compares against the accepted value.
                    Camera.UpdateGisPoint((GisPoint)Position);
                }

            }

            // Runs after any position update. An IconId that is not in the icon dictionary throws
            // here, before the icon is sent.
            int icon = GetIconIndexBy(IconId);
            if (icon != Camera.Icon)
            {
                bool accepted = serverCmdControl.UpdateDeviceIcon(Camera.DeviceId, icon, true);
                if (!accepted)
                {
                    IconId = GetIconByIndex(Camera.Icon);
                    failed = true;
                }
                else
                {
                    Camera.UpdateIcon(icon);
                }

            }

            // The throw comes only after both updates have been tried, so one rejection does not
            // block the other change. IsDirty then stays true.
            if (failed)
            {
                throw new DeviceMapItemException("Associated CameraDevice update was rejected by server.");
            }

            IsDirty = false;

            // The returned datagram carries the Camera itself, so a later Load can rebuild the
            // item from it.
            return new CameraDeviceMapItemData
            {
                Camera = _camera,
                Id = Id,
                DeviceId = DeviceId,
                LayerId = Layer.Id,
                IconId = IconId,
                Position = (Position) Position,
                Name = Name,
                Note = Note
            };
        }
    }

    /// <summary>
    /// Datagram for a view zone backed by a device. Load casts Device to Camera, so only camera
    /// devices load correctly.
    /// </summary>
    internal class ViewZoneDeviceMapItemData : DeviceMapItemData, ILocalDatagram
    {
        public Device Device { get; set; }
    }

    [Datagram(typeof(ViewZoneDeviceMapItemData))]
    public class ViewZoneDeviceMapItem : ViewZoneMapItem
    {

        /// <summary>
        /// Fallback coverage used by the user-creation constructor when the camera value is
        /// effectively zero (absolute value below 1e-8).
        /// </summary>
        private static double _defaultCoverageDepth = 20.0;
        private static double _defaultFieldOfView = 0.2;

        /// <summary>
        /// Loading constructor: DependsOn is not set here, but Save casts DependsOn to
        /// CameraDeviceMapItem.
        /// </summary>
        public ViewZoneDeviceMapItem(MapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
            
        }

        /// <summary>
        /// Creates a user-drawn view zone for a camera item and seeds its depth, direction and
        /// field of view from the camera's stored coverage.
        /// </summary>
        public ViewZoneDeviceMapItem(MapLayer hostLayer, [NotNull] MapItem dependentsOnDevice)
            : base(hostLayer, MapItemConstructorActions.CreatedByUser)
        {
            if (dependentsOnDevice == null) throw new ArgumentNullException("dependentsOnDevice");
            if (!(dependentsOnDevice is CameraDeviceMapItem))
                throw new ArgumentException(
                    "dependentsOnDevice",
                    String.Format("Expected argument type is: {0}.",
                                  typeof (CameraDeviceMapItem).Name));

            DependsOn = dependentsOnDevice;
            var cam = ((CameraDeviceMapItem) DependsOn).Camera;
            // For example, a CoverageDepth of 0 gives 20.0, and a CoverageDepth of 35 stays 35.
            ViewDepth = Math.Abs(cam.CoverageDepth) < 1e-08 ? _defaultCoverageDepth : cam.CoverageDepth;
            ViewDirection = GisUtility.ToDenormalizedDirection(cam.CoverageDirection);
            // A zero field of view is replaced by 0.2 before denormalizing. A nonzero value is
            // used as stored.
            FieldOfView = GisUtility.ToDenormalizedFieldOfView(Math.Abs(cam.CoverageFieldOfView) < 1e-08 ? _defaultFieldOfView : cam.CoverageFieldOfView);
        }

        public override bool Load(object datagram, UIContext context)
        {
            // Unlike the constructor, Load applies no defaults, so zero coverage values load as
            // zero.
            var cam = (Camera)((ViewZoneDeviceMapItemData) datagram).Device;
            // The zone keeps its own Id and points to the camera through DependsOnId.
            var resultDatagram = new ViewZoneMapItemData
            {
                Id = Id,
                DependsOnId = cam.DeviceId,
                FieldOfView = GisUtility.ToDenormalizedFieldOfView(cam.CoverageFieldOfView),
                ViewDepth = cam.CoverageDepth,
                ViewDirection = GisUtility.ToDenormalizedDirection(cam.CoverageDirection),
                Name = string.Empty,
                LayerId = Layer.Id
            };

            return base.Load(resultDatagram, context);
        }

        private double SnapToTwoDecimals(double value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Rounds a normalized value (a fraction of 360) to two decimal places of a degree. For
        /// example, 0.123456 → 44.44416° → 44.44° → 0.12344.
        /// </summary>
        private double SnapNormalizedToTwoDegreeDecimals(double normalized)
        {
            return SnapToTwoDecimals(normalized*360)/360;
        }

        public override object Save(UIContext context)
        {
            var serverCmdControl = Layer.Model.ControllerManager.ServerCommandController;
            var dependentOn = (CameraDeviceMapItem) DependsOn;

            // Direction and field of view are normalized and then snapped, and depth is rounded to
            // two decimals. The same snapped values are sent to the server and written to the
            // cached Camera, so the two stay equal.
            double direction = GisUtility.ToNormalizedDirection(ViewDirection);
            direction = SnapNormalizedToTwoDegreeDecimals(direction);

            double fieldOfView = GisUtility.ToNormalizedFieldOfView(FieldOfView);
            fieldOfView = SnapNormalizedToTwoDegreeDecimals(fieldOfView);

            double depth = SnapToTwoDecimals(ViewDepth);

            bool accepted = serverCmdControl.UpdateDeviceCoverage(dependentOn.DeviceId,
                                                                  direction,
                                                                  depth,
                                                                  fieldOfView,
                                                                  true);
            if(!accepted)
            {
                // On rejection the zone is restored from the camera's cached coverage, and
                // FireStateResetEvent is raised before the throw. IsDirty stays true.
                ViewDirection = GisUtility.ToDenormalizedDirection(dependentOn.Camera.CoverageDirection);
                FieldOfView = GisUtility.ToDenormalizedFieldOfView(dependentOn.Camera.CoverageFieldOfView);
                ViewDepth = dependentOn.Camera.CoverageDepth;
                FireStateResetEvent();

                throw new DeviceMapItemException("Associated CameraDevice update was rejected by server (ViewZoneDeviceMapItem).");
            }

            // The cached coverage is updated only after the server accepts it.
            dependentOn.Camera.UpdateViewZoneCoverage(direction, depth, fieldOfView);

            IsDirty = false;

            // Only DeviceId, Device and LayerId are filled in; Load rebuilds the other fields from
            // Device.
            return new ViewZoneDeviceMapItemData
                {
                    DeviceId = dependentOn.Camera.DeviceId,
                    Device = dependentOn.Camera,
                    LayerId = Layer.Id
                };
        }
    }

    [Datagram(typeof(CameraMapItemData))]
    [DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class CameraMapItem : DeviceMapItem, IDependable
    {
        /// <summary>
        /// Items that depend on this camera. Adding a view zone makes it the active zone and
        /// subscribes to its property changes.
        /// </summary>
        private readonly ObservableCollection<MapItem> _dependencies = new ObservableCollection<MapItem>();
        private ViewZoneMapItem _activeViewZone;
        private bool _isViewZoneEditMode;

        public DelegateCommand ShowLiveStreamCommand { get; private set; }
        public DelegateCommand ItemDragStartCommand { get; private set; }
        public DelegateCommand LevelVisibilityChangedCommand { get; private set; }

        private void InitializeCommands()
        {
            ShowLiveStreamCommand = new DelegateCommand(ShowLiveStream);
            ItemDragStartCommand = new DelegateCommand(ItemDragStart);
        }

        private void ShowLiveStream(object arg)
        {
            Layer.Model.ModelController.ShowPreviewOfSelectedCameras();
        }

        private void ItemDragStart(object context)
        {
            // Drags every selected camera item of this layer, and context must be a
            // DependencyObject.
            Layer.Model.ModelController.StartCameraDrag((DependencyObject)context, Layer.SelectedItems.OfType<CameraMapItem>());
        }

        public void StartManualRecording()
        {
            Layer.Model.ModelController.StartManualRecording(this);
        }

        public void StopManualRecording()
        {
            Layer.Model.ModelController.StopManualRecording(this);
        }

        public void SendToWindow(SendToTargets target = SendToTargets.MainWindow)
        {
            // Sends the camera items in the model controller's whole selection, not only this
            // item.
            Layer.Model.ModelController.SendSelectedCameraToWindow(Layer.Model.ModelController.SelectedItems.OfType<CameraMapItem>(), target);
        }

        public CameraMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            :base(hostLayer, constructorAction)
        {
            Initialize();
        }

        public CameraMapItem(IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            var cam = Layer.Model.ServerConfiguration.GetCamera(deviceId);
            // Writes the _name field directly because the Name setter always throws. An unknown
            // camera gets a localized placeholder name and an empty note.
            _name = cam?.Name ?? Strings.CameraTitleUnspecifiedCamera;
            Note = cam?.Description ?? "";
            Initialize();
        }

        /// <summary>
        /// Called once by each constructor. Close removes the subscription made here.
        /// </summary>
        private void Initialize()
        {
            _dependencies.CollectionChanged += DependenciesOnCollectionChanged;

            InitializeCommands();
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // Every assignment throws ApplicationException, so camera names change only
                // through _name or the server.
                ReportNameCouldNotBeEdited();
            }
        }

        public override void OnSelect(SelectionOptions selectionOptions)
        {
            // Edit mode is recomputed first. When more than one item is selected, the first
            // selected item is then taken out of edit mode.
            SetViewZoneEditModeOnSelect(selectionOptions);

            // The cast assumes that the first selected item is a CameraMapItem; any other type
            // throws.
            if (IsSelected && Layer.SelectedItems.Count > 1)
            {
                ((CameraMapItem)Layer.SelectedItems.First()).IsViewZoneEditMode = false;
            }

            //Update the hotspot camera of video control pane
            if (selectionOptions.SelectionType == SelectionType.SingleItem && selectionOptions.ControlKeyModified == false)
            {
                // Only a plain single-item selection without Ctrl updates the hotspot camera, and
                // a device unknown to the server configuration is skipped.
                var selectedDevice = Layer.Model.ServerConfiguration.GetCamera(DeviceId);
                if (selectedDevice != null)
                {
                    Model.ControllerManager.ApplicationController.UpdateHotspotCamera(Model.ControllerManager, selectedDevice);
                }
            }
        }

        private void SetViewZoneEditMode()
        {
            // All four conditions must hold: setup mode, an active view zone, the Idle interaction
            // state, and exactly one selected item.
            IsViewZoneEditMode = IsInSetupMode &&
                                 _activeViewZone != null &&
                                 Layer.Model.InteractionStateController.ActiveInteractionState == InteractionStates.Idle &&
                                 Layer.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Any selection that is not a single item always clears edit mode.
        /// </summary>
        private void SetViewZoneEditModeOnSelect(SelectionOptions selectionOptions)
        {
            if (selectionOptions.SelectionType == SelectionType.SingleItem)
            {
                SetViewZoneEditMode();
            }
            else
            {
                IsViewZoneEditMode = false;
            }
        }

        public override void Deselect()
        {
            base.Deselect();
            IsViewZoneEditMode = false;
        }

        public virtual string CameraName
        {
            get { return Name; }
        }

        public bool IsViewZoneEditMode
        { 
            get
            {
                return _isViewZoneEditMode;
            }
            private set
            {
                // The layer calls run only when SetProperty reports a change, which puts an item
                // in edit mode outside clustering and brings it back afterwards. Layer must be a
                // CameraItemsMapLayer, or the cast throws.
                if (SetProperty(ref _isViewZoneEditMode, value))
                {
                    var cameraLayer = (CameraItemsMapLayer)Layer;
                    if (_isViewZoneEditMode)
                    {
                        cameraLayer.ExcludeFromClustering(this);
                    }
                    else
                    {
                        cameraLayer.IncludeInClustering(this);
                    }
                }
            }
        }

        /// <summary>
        /// The setter recomputes edit mode and raises ViewDirection, because ViewDirection is read
        /// from the active zone.
        /// </summary>
        [Datafield]
        public ViewZoneMapItem ActiveViewZone
        {
            get
            {
                return _activeViewZone;
            }
            set
            {
                _activeViewZone = value;
                SetViewZoneEditMode();
                OnPropertyChanged("ViewDirection");
            }
        }

        public double ViewDirection
        {
            get
            {
                // Returns 0 when there is no active view zone.
                return ActiveViewZone != null ? ActiveViewZone.ViewDirection : 0;
            }
        }

        public override bool CanSelect
        {
            get
            {
                return true;
            }
        }

        public override void OnApplicationSetupModeChanged(bool isApplicationInSetupMode)
        {
            // Setup mode counts for this item only while it is selected.
            IsInSetupMode = IsSelected && isApplicationInSetupMode;
            SetViewZoneEditMode();
        }

        public override bool Load(object datagram, UIContext context)
        {
            // After the base load, an item with a real device id leaves edit mode, and an item
            // with EmptyDeviceId keeps it.
            var result = base.Load(datagram, context);
            //Turn off edit mode for auto generated camera.
            if (IsEditMode && DeviceId != DeviceMapItemData.EmptyDeviceId)
                IsEditMode = false;
            return result;
        }

        internal void ReportNameCouldNotBeEdited()
        {
            throw new ApplicationException("Camera Name is not editable. Use Management Client to update camera name.");
        }

        public override Guid IconId
        {
            get
            {
                return base.IconId;
            }
            set
            {
                base.IconId = value;
                IconImage = GetCameraImageBy(base.IconId);
            }
        }

        private ImageSource GetCameraImageBy(Guid iconId)
        {
            // An unknown icon Guid falls back to the first key. If the dictionary is empty, id is
            // Guid.Empty and the fallback image is used.
            var id = OemResourcesWrapper.CameraIcons.ContainsKey(iconId) ? iconId : OemResourcesWrapper.CameraIcons.Keys.FirstOrDefault();
            return id != default(Guid) ? ((CameraItemsMapLayer)Layer).CameraIcons[id] : _fallbackImage.Value;
        }

        /// <summary>
        /// Order: the camera layer is made visible, the item is selected, and then its building is
        /// activated. If the building levels are still loading, level selection waits for
        /// LevelsLoaded.
        /// </summary>
        public override async void ForceActivateAsync()
        {
            base.ForceActivateAsync();
            if (Layer is CameraItemsMapLayer)
            {
                EnsureCameraLayerIsVisible();

                Select(new SelectionOptions { SelectionType = SelectionType.SingleItem} );

                var mapBuilding = ((IIndexerHost)Layer).Indexer.IsInBuilding(this);
                if (mapBuilding != null)
                {
                    bool res = await mapBuilding.Host.ActivateBuildingAsync(mapBuilding);
                    if (res)
                    {
                        if (mapBuilding.LevelsLoadState == LoadStates.Fetching)
                        {
                            mapBuilding.LevelsLoaded += MapBuilding_LevelsLoaded;
                        }
                        else
                        {
                            SelectMapItemBuildingLevel(mapBuilding);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handler unsubscribes itself, so it selects the level once.
        /// </summary>
        private void MapBuilding_LevelsLoaded(object sender, EventArgs e)
        {
            SelectMapItemBuildingLevel((IMapBuilding)sender);
            ((IMapBuilding)sender).LevelsLoaded -= MapBuilding_LevelsLoaded;
        }

        private void EnsureCameraLayerIsVisible()
        {
            var cameraLayer = (CameraItemsMapLayer)Layer;
            cameraLayer.IsVisible = true;
            cameraLayer.IsCameraTitleVisible = true;
            cameraLayer.IsCameraBackgroundDiskVisible = true;
        }

        /// <summary>
        /// Selects the first level whose items contain this item's Id. If no level does, the
        /// selection is left unchanged.
        /// </summary>
        private void SelectMapItemBuildingLevel(IMapBuilding mapBuilding)
        {
            if (mapBuilding != null)
            {
                foreach (var level in mapBuilding.Levels)
                {
                    if (level.Items.FirstOrDefault(x => x.Id == Id) != null)
                    {
                        //Select Building Level where camera resides
                        mapBuilding.SelectedLevel = level;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The setter ignores every value, so the collection instance never changes and the
        /// CollectionChanged subscription stays attached to it.
        /// </summary>
        public ObservableCollection<MapItem> Dependencies
        {
            get
            {
                return _dependencies;
            }
            
            // ReSharper disable ValueParameterNotUsed
            private set { }
            // ReSharper restore ValueParameterNotUsed
        }

        private void DependenciesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            switch (notifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Each added view zone becomes active in turn, so when several are added
                        // in one change the last one wins. Remove only unsubscribes and leaves
                        // ActiveViewZone as it is.
                        notifyCollectionChangedEventArgs.NewItems.OfType<ViewZoneMapItem>().ForEach(viewZone =>
                        {
                            ActiveViewZone = viewZone;
                            viewZone.PropertyChanged += DependentItem_PropertyChanged;
                        });
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in notifyCollectionChangedEventArgs.OldItems)
                        {
                            var viewZone = item as ViewZoneMapItem;
                            if (viewZone != null)
                            {
                                viewZone.PropertyChanged -= DependentItem_PropertyChanged;
                            }
                        }
                        break;
                    }
            }
        }

        private void DependentItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ViewDirection is forwarded, because the camera's own ViewDirection reads
            // through the active zone.
            if (sender is ViewZoneMapItem && e.PropertyName == "ViewDirection")
            {
                OnPropertyChanged(e.PropertyName);
            }
        }
        
        public override void Close()
        {
            _dependencies.CollectionChanged -= DependenciesOnCollectionChanged;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Close detaches the collection handler before Clear, so the clear is not handled by
            // DependenciesOnCollectionChanged.
            Close();
            _dependencies.Clear();
            base.Dispose(disposing);
        }
    }
}
