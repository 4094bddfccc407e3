/*
 * Imports the devices listed in a legacy map's XML onto a GIS map, after that map's image has been
 * placed as an image layer. The constructor takes three corners of the placed image and works out
 * its size and rotation. GetGpsPosition uses these to turn each device's legacy coordinates into a
 * map position. DoFlowAsync runs the dialogs in order: import the devices, then optionally move
 * devices that were already on the map, then keep or delete the image layer, and finally show a
 * toast. ImportDevice sends each XML element to a camera, microphone, output, access control unit
 * or Drarivel import path. Those paths fill _devicesAlreadyOnMap and the success counters, which
 * later steps and the telemetry read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

using ThinkGeo.Core;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using static VideoOS.RemoteClient.GisMapData.Extensions;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.View.Drarivel;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.TransformLayer;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared;
using VideoOS.Shared.Gis;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.DrarivelDevice;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.Common;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Common;
using VideoOS.Platform.UI.Controls;
using ItemCanBeNullAttribute = VideoOS.RemoteClient.Plugin.GisMap.Annotations.ItemCanBeNullAttribute;

namespace VideoOS.RemoteClient.Plugin.GisMap.Controllers
{
    /// <summary>
    /// This class handles the importing of a legacy map.
    /// </summary>
    internal class LegacyMapImportController : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// A full circle in radians.
        /// </summary>
        private const double _twoPi = 2.0 * Math.PI;

        /// <summary>
        /// Devices from the XML are stored in this variable. This variable is mainly
        /// here for performance reasons so the devices do not to be extracted from the XML
        /// on every use.
        /// </summary>
        private IEnumerable<XElement> _devicesFromXML;

        /// <summary>
        /// Gis map view model.
        /// </summary>
        [NotNull]
        private readonly IGisMapViewModel _viewModel;
        
        /// <summary>
        /// Xml element of all devices on the map.
        /// </summary>
        [NotNull]
        private readonly XElement _devicesXml;

        /// <summary>
        /// The <see cref="IGisMapModel"/> this <see cref="LegacyMapImportController"/> will operate on.
        /// </summary>
        [NotNull]
        private readonly IGisMapModel _model;
        
        /// <summary>
        /// Access to the map control.
        /// </summary>
        [NotNull]
        private readonly ThinkGeoMap.IThinkGeoMapControl _control;

        /// <summary>
        /// Map layer of the overlay we are operating on.
        /// </summary>
        [NotNull]
        private readonly MapLayer _mapLayer;

        /// <summary>
        /// Floor level we are importing the devices to.
        /// </summary>
        [CanBeNull]
        private readonly MapLevel _floorLevel;

        /// <summary>
        /// We need these points to determine the dimensions and rotation of the map.
        /// </summary>
        private readonly PointShape _psTopLeft;
        /// <summary>
        /// Together with _psTopLeft, these corners are in the projected coordinates returned by
        /// PointShapeExtensions.FromLatLongToBing. GetGpsPosition offsets from the top-left corner,
        /// and the other two corners only feed _size.
        /// </summary>
        private readonly PointShape _psTopRight;
        private readonly PointShape _psBottomLeft;
        /// <summary>
        /// Radians, with the sign flipped from the degrees passed to the constructor.
        /// GetGpsPosition uses it as the rotation about the top-left corner, and
        /// UpdateCameraFieldOfView adds it to each camera's view direction.
        /// </summary>
        private readonly double _rotation;
        /// <summary>
        /// Width is the distance from top-left to top-right and height is the distance from
        /// top-left to bottom-left, both in projected units. Legacy coordinates are scaled against
        /// this size.
        /// </summary>
        private readonly Size _size;

        /// <summary>
        /// Field for the toast time span.
        /// </summary>
        private TimeSpan _toastTimeSpan;

        /// <summary>
        /// Holds a SelectDrarivelPluginDialog for later use if any drarivel plugins need to be plotted.
        /// </summary>
        private SelectDrarivelPluginDialog _selectDrarivelPluginDialog;

        #endregion

        #region Properties

        /// <summary>
        /// Property to grab the devices from the xml.
        /// </summary>
        public IEnumerable<XElement> DevicesFromXML => _devicesFromXML;

        /// <summary>
        /// List of devices that are already present on the map, these devices are not draggable like new devices.
        /// </summary>
        private IList<XElement> _devicesAlreadyOnMap = new List<XElement>();

        /// <summary>
        /// DRARIVEL items map layers.
        /// </summary>
        private List<Guid> _plottableDrarivelItemsMapLayers = new List<Guid>();

        /// <summary>
        /// Cashed drarivel tree view items.
        /// </summary>
        private readonly DrarivelTreeViewItemDataCache _drarivelTreeViewItemDataCache = new DrarivelTreeViewItemDataCache();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor also sets up the dimensions of the map.
        /// </summary>
        public LegacyMapImportController(
            [NotNull] AddLayerViewModel addLayerViewModel,
            [NotNull] IGisMapViewModel viewModel,
            [NotNull] XElement devicesXml,
            ImageMapLayer mapLayer,
            double rotation,
            bool didAddMapIdToImportedAlreadyMaps)
        {
            // Only these three arguments are checked. mapLayer is dereferenced a few lines below,
            // so a null layer fails at its TransformInfo access.
            ValidationExtensions.NullCheck(addLayerViewModel, nameof(addLayerViewModel));
            ValidationExtensions.NullCheck(viewModel, nameof(viewModel));
            ValidationExtensions.NullCheck(devicesXml, nameof(devicesXml));
            _viewModel = viewModel;
            _devicesXml = devicesXml;
            _mapLayer = mapLayer;

            // The model and map control come from the add-layer view model's GisMapViewModel, not
            // from the viewModel parameter. The viewModel parameter is used only for the Drarivel
            // dialog and for overlay access.
            _model = addLayerViewModel.GisMapViewModel.GisMapModel;
            _control = addLayerViewModel.GisMapViewModel.MapControl;

            // Outside a building _floorLevel stays null, and the import paths then skip assigning
            // imported items to a level.
            if (addLayerViewModel.IsInBuilding)
            {
                _floorLevel = addLayerViewModel.Building.SelectedLevel;
            }

            // The transform holds the image's corners in latitude and longitude. They are
            // projected so that distances and offsets can be computed in planar units.
            var transform = mapLayer.TransformInfo;

            _psTopLeft = PointShapeExtensions.FromLatLongToBing(transform.TopLeftCornerPoint);
            _psTopRight = PointShapeExtensions.FromLatLongToBing(transform.TopRightCornerPoint);
            _psBottomLeft = PointShapeExtensions.FromLatLongToBing(transform.BottomLeftCornerPoint);

            // Example: if top-right lies 200 units from top-left and bottom-left lies 100 units
            // away, _size is 200 by 100.
            _size = new Size(
                MathHelper.DistanceBetweenTwoPoints(_psTopLeft.ToPoint(), _psTopRight.ToPoint()),
                MathHelper.DistanceBetweenTwoPoints(_psTopLeft.ToPoint(), _psBottomLeft.ToPoint()));

            // Degrees to radians, negated: a rotation of 90 gives -π/2, and a rotation of 0 leaves
            // the positions unrotated.
            _rotation = -rotation * Math.PI / 180;

            // Elements() is lazy, so each Count() or ElementAt() on this sequence walks the
            // children of _devicesXml again rather than reading a stored list.
            _devicesFromXML = GetDevicesFromXML();
            
            // A negative configured duration falls back to 5 seconds. Zero or a positive value is
            // used as it is.
            _toastTimeSpan = ClientApplicationConfiguration.Toast_FixedToastDurationSeconds < 0 ? TimeSpan.FromSeconds(5) : TimeSpan.FromSeconds(ClientApplicationConfiguration.Toast_FixedToastDurationSeconds);

            // The flag is the inverse of the constructor argument. If the map id was newly added
            // to the list of imported maps, the map is treated as not imported before; this value
            // is only reported in telemetry.
            _mapPreviouslyImported = !didAddMapIdToImportedAlreadyMaps;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method triggers the flow
        /// </summary>
        public async Task DoFlowAsync()
        {
            // With no device elements, no dialog is shown and the flow goes straight to the
            // "overlay was placed" toast.
            if (DevicesFromXML.Any())
            {
                var positionImportedDevice = new PositionImportedDevice();
                // ShowDialog returns a nullable bool. A null result is treated the same as
                // declining, which leads to the overlay-only toast.
                if (positionImportedDevice.ShowDialog() ?? false)
                {
                    // import all available devices.
                    ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position imported device import devices clicked");

                    // Set inside the busy dialog's action. It stays false if that action never
                    // assigns it, and false sends the flow into the already-on-map question.
                    var didImportAllDevices = false;
                    var mapImportBusyDialog = new MapImportBusyDialog(Strings.AddLegacyMapBusyImportingDevices) {Owner = System.Windows.Application.Current.MainWindow};
                    // ImportAllDevicesAsync runs while the busy dialog is shown. Its result must
                    // be captured before the next step, because it decides whether the
                    // already-on-map dialog appears.
                    await mapImportBusyDialog.ShowDialogWhileActionAsync(async () =>
                    {
                        didImportAllDevices = await ImportAllDevicesAsync();
                    }, TimeSpan.FromSeconds(1));

                    // False means at least one device was already on the map. That device was
                    // reselected rather than moved, so the user chooses between keeping its old
                    // position and taking the legacy one.
                    if (!didImportAllDevices)
                    {
                        var positionMapAlreadyHasDevices = new PositionMapAlreadyHasDevices(_devicesAlreadyOnMap);
                        // Accepting keeps the current positions, and only telemetry is recorded.
                        // Declining reimports every element in _devicesAlreadyOnMap in update
                        // mode.
                        if (positionMapAlreadyHasDevices.ShowDialog() ?? false)
                        {
                            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position map already has devices keep position clicked");
                        }
                        else
                        {
                            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position map already has devices update position clicked");

                            mapImportBusyDialog = new MapImportBusyDialog(Strings.AddLegacyMapBusyUpdatingDevicePositions) {Owner = System.Windows.Application.Current.MainWindow};
                            await mapImportBusyDialog.ShowDialogWhileActionAsync(async () =>
                            {
                                await UpdatePositionOnDevicesAsync();
                            }, TimeSpan.FromSeconds(1));
                        }
                    }

                    // This question is asked whether or not devices had to be repositioned.
                    var positionKeepImage = new PositionKeepImage();
                    if (positionKeepImage.ShowDialog() ?? false)
                    {
                        ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position keep image keep image and devices clicked");
                    }
                    else
                    {
                        ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position keep image only keep devices clicked");
                        // Only the image layer is deleted. Devices imported above stay on their
                        // own device layers.
                        await _mapLayer.Model.DeleteLayerAsync(new[] {_mapLayer}, _mapLayer.Model.LoadTokenFactory());
                    }

                    // Reached on every path where the user chose to import devices, so the "all
                    // devices were placed" toast is shown.
                    ToastComplete(false, true);
                }
                else
                {
                    // no need to import the devices, user already has them. Only import the image, user can drag the devices onto the map from the device selection.
                    ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position imported device only add overlay clicked");
                    // The user kept the devices already on the map, so no import ran and the "no
                    // devices were placed" toast is shown.
                    ToastComplete(true, false);
                }
            }
            else
            {
                // No device elements were found in the XML. This gives the "overlay was placed"
                // toast.
                ToastComplete(false, false);
            }
        }

        /// <summary>
        /// Send out a toast with instructions to the user.
        /// </summary>
        /// <param name="withoutDevices">true on button click 'place only the overlay' and begin positioning or no devices were found</param>
        /// <param name="didAddDevices">true when devices were imported or moved</param>
        private void ToastComplete(bool withoutDevices, bool didAddDevices)
        {
            string toastSecondaryText = string.Empty;
            string toastTitleText = string.Empty;

            // withoutDevices is checked first, so it wins when both flags are true. Each branch
            // also sends the flow-ended telemetry with the current counters.
            if (withoutDevices)
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Completed state toast no devices", BuildMapMigrationFlowEndedProperties());

                toastSecondaryText = Strings.ToastNoDevicesWerePlacedSecondary;
                toastTitleText = Strings.ToastNoDevicesWerePlacedPrimary;
            }
            else if (didAddDevices)
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Completed state toast did add devices", BuildMapMigrationFlowEndedProperties());

                toastSecondaryText = Strings.ToastAllDevicesWerePlacedSecondary;
                toastTitleText = Strings.ToastAllDevicesWerePlacedPrimary;
            }
            else
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Completed state toast did not add devices", BuildMapMigrationFlowEndedProperties());

                toastSecondaryText = Strings.ToastOverlayWasPlacesSecondary;
                toastTitleText = Strings.ToastOverlayWasPlacesPrimary;
            }

            // The icon is loaded from a pack URI in the application assembly, not from this
            // plugin.
            var iconSource = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastConfirmation.png") };
            // The toast gets a new id and the configured duration from the constructor. The title
            // and secondary text chosen above fill the two text slots.
            TextToast toast = new TextToast(Guid.NewGuid(), _toastTimeSpan, null, null, null, iconSource, toastSecondaryText, toastTitleText, string.Empty);
            Application.Application.ControllerManager.ApplicationController.ToastManager.AddToast(toast);
        }

        /// <summary>
        /// Update the positions for devices.
        /// </summary>
        public async Task UpdatePositionOnDevicesAsync()
        {
            // Every element is reimported with the remove/update flag set. The item found for each
            // one is taken off its levels and layer, then added again at the legacy position.
            foreach (var elem in _devicesAlreadyOnMap)
            {
                var mapItem = await ImportDevice(elem, true);

                // A null result matches no case and is skipped. For any other result the first
                // matching type pattern wins, and only items not already selected are selected, so
                // the whole imported set ends up selected together.
                switch (mapItem)
                {
                    case DeviceMapItem deviceMapItem:
                        if (!deviceMapItem.IsSelected)
                        {
                            deviceMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                    case AccessControlUnitMapItem accessControlUnitMapItem:
                        if (!accessControlUnitMapItem.IsSelected)
                        {
                            accessControlUnitMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                    case PointMapItem pointMapItem:
                        if (!pointMapItem.IsSelected)
                        {
                            pointMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                }
            }

            // One refresh runs after all items are updated, rather than one per device.
            await _control.RefreshAsync();
        }

        /// <summary>
        /// Import all devices.
        /// </summary>
        /// <returns>true: no devices need to be updated.</returns>
        public async Task<bool> ImportAllDevicesAsync()
        {
            // Each element is imported in XML order. An element whose type attribute is missing or
            // unknown makes ImportDevice throw, which ends the loop and the whole import.
            for (var i = 0; i < _devicesFromXML.Count(); i++)
            {
                var xelem = _devicesFromXML.ElementAt(i);
                var mapItem = await ImportDevice(xelem);

                switch (mapItem)
                {
                    case DeviceMapItem deviceMapItem:
                        if (!deviceMapItem.IsSelected)
                        {
                            deviceMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                    case AccessControlUnitMapItem accessControlUnitMapItem:
                        if (!accessControlUnitMapItem.IsSelected)
                        {
                            accessControlUnitMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                    case PointMapItem pointMapItem:
                        if (!pointMapItem.IsSelected)
                        {
                            pointMapItem.Select(new SelectionOptions(SelectionType.Custom));
                        }
                        break;
                }
            }

            // One redraw runs after the loop so all new and selected items appear at once.
            await _control.RefreshAsync();

            // The import paths append elements to _devicesAlreadyOnMap when they find an existing
            // item and do not move it. Any such entry makes this method report false.
            if (_devicesAlreadyOnMap.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// These counters go up on each successful import call, including the reimports done by
        /// UpdatePositionOnDevicesAsync. A device that is repositioned can therefore be counted
        /// twice.
        /// </summary>
        private int devicesSuccessfullyImported = 0;
        private int drarivelDevicesSuccessfullyImported = 0;
        private bool _mapPreviouslyImported = false;

        /// <summary>
        /// Builds the telemetry properties sent with each completion toast. All numbers are
        /// formatted with the invariant culture so the values do not depend on the user's locale.
        /// </summary>
        private IDictionary<string, string> BuildMapMigrationFlowEndedProperties()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "Devices already on map", _devicesAlreadyOnMap.Count().ToString(CultureInfo.InvariantCulture) },
                { "Devices", _devicesFromXML.Count().ToString(CultureInfo.InvariantCulture) },
                { "Devices successfully imported", devicesSuccessfullyImported.ToString(CultureInfo.InvariantCulture) },
                { "Drarivel devices successfully imported", drarivelDevicesSuccessfullyImported.ToString(CultureInfo.InvariantCulture) },
                { "Map previously imported", _mapPreviouslyImported.ToString(CultureInfo.InvariantCulture) }
            };

            return dictionary;
        }

        /// <summary>
        /// Get devices from the xml.
        /// </summary>
        /// <returns>Devices found.</returns>
        private IEnumerable<XElement> GetDevicesFromXML()
        {
            // Only direct "device" children are returned; nested elements are ignored.
            return _devicesXml.Elements("device");
        }

        /// <summary>
        /// Imports the device indicated by the xml element to the map.
        /// </summary>
        /// <param name="xelem">The xml element for the device to import.</param>
        /// <returns>A <see cref="MapItem"/> if the device was imported.</returns>
        [ItemCanBeNull]
        private async Task<MapItem> ImportDevice([NotNull] XElement xelem, bool removeDevice = false)
        {
            // The type attribute is compared with the enum member names. A missing attribute
            // yields null, matches no branch and reaches the exception below.
            var xType = xelem.Attribute("type")?.Value;

            if (xType == LayerTypes.DeviceType.Camera.ToString())
            {
                // If the model has no camera layer, a new one is built but not added to the model
                // here. The import still goes through the strategy using this new layer's Items.
                var mapLayer = _model.Layers.OfType<CameraItemsMapLayer>().FirstOrDefault() ?? new CameraItemsMapLayer(_model, _model.AlarmsObservable);
                var cameraMapItem = await ImportDevice<CameraMapItem, AddCameraMapItemsStrategy>(mapLayer, xelem, removeDevice);
                return cameraMapItem;
            }
            else if (xType == LayerTypes.DeviceType.Microphone.ToString())
            {
                var mapLayer = _model.Layers.OfType<MicrophoneItemsMapLayer>().FirstOrDefault() ?? new MicrophoneItemsMapLayer(_model, _model.AlarmsObservable);
                var microphoneMapItem = await ImportDevice<MicrophoneMapItem, AddMicrophoneMapItemsStrategy>(mapLayer, xelem, removeDevice);
                return microphoneMapItem;
            }
            else if (xType == LayerTypes.DeviceType.Output.ToString())
            {
                var mapLayer = _model.Layers.OfType<OutputItemsMapLayer>().FirstOrDefault() ?? new OutputItemsMapLayer(_model, _model.AlarmsObservable);
                var outputMapItem = await ImportDevice<OutputMapItem, AddOutputMapItemsStrategy>(mapLayer, xelem, removeDevice);
                return outputMapItem;
            }
            else if (xType == LayerTypes.DeviceType.AcUnit.ToString())
            {
                // Access control units and Drarivel items are imported synchronously. Their
                // results are returned directly inside this async method.
                return ImportAcUnitItem(xelem, removeDevice);
            }
            else if (xType == LayerTypes.DeviceType.Plugin.ToString())
            {
                return ImportDrarivelItem(xelem, removeDevice);
            }

            // The exception leaves through ImportAllDevicesAsync or UpdatePositionOnDevicesAsync,
            // so an unsupported type stops the remaining imports.
            throw new NotImplementedException($"Given device type {xType} is not supported.");
        }

        /// <summary>
        /// Get access control unit map item.
        /// </summary>
        /// <param name="xelem">Access control unit map item from xml.</param>
        /// <param name="update">update position.</param>
        /// <returns>Access control unit map item.</returns>
        [ItemCanBeNull]
        private AccessControlUnitMapItem ImportAcUnitItem([NotNull] XElement xelem, bool update)
        {
            // A missing or empty id attribute means no item is imported. Any other text that is
            // not a valid Guid makes Guid.Parse throw.
            var id = xelem.Attribute("id")?.Value ?? string.Empty;
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            var acUnitId = Guid.Parse(id);

            // A new access unit layer is created when the model has none. It is registered with
            // the model only at the end of this method.
            var mapLayer = _model.Layers.OfType<AccessUnitMapLayer>().FirstOrDefault() ?? new AccessUnitMapLayer(_model, _model.AlarmsObservable);

            // Cast assumes every item on an access unit layer is an AccessControlUnitMapItem. If
            // one is not, the cast throws.
            var alreadyHasItem = mapLayer.Items.Cast<AccessControlUnitMapItem>().FirstOrDefault(i => i.AcUnitId == acUnitId);
            
            if (alreadyHasItem != null)
            {
                // In update mode the existing item is detached and a fresh item is created below
                // at the legacy position. If the layer refuses the removal, the old item is
                // returned unchanged instead.
                if (update)
                {
                    alreadyHasItem.RemoveFromAllLevels();
                    if (!mapLayer.Items.Remove(alreadyHasItem))
                    {
                        return alreadyHasItem;
                    }
                }
                else
                {
                    // Outside update mode the existing item is only reselected and recorded, so
                    // the caller later offers to move it.
                    alreadyHasItem.Select(new SelectionOptions(SelectionType.Custom, true));
                    _devicesAlreadyOnMap.Add(xelem);
                    return alreadyHasItem;
                }
            }

            var connector = _model.AccessControlConnector;
            var gseAcCollection = connector.AccessControlSystemManagers.AsReadOnly();
            var priorityId = Guid.Empty;
            
            // The first manager that knows the unit supplies the priority id. If none knows it,
            // priorityId keeps its initial value.
            foreach (var acManager in gseAcCollection)
            {
                var acControlElement = acManager.GetAccessControlElement(acUnitId);
                if (acControlElement != null)
                {
                    priorityId = acManager.Id;
                    break;
                }
            }
            
            // The layer is made visible so the imported unit can be seen straight away.
            mapLayer.IsVisible = true;

            // A missing X or Y attribute makes .Value throw a NullReferenceException. Numbers are
            // parsed with the invariant culture, so a decimal point is expected.
            var x = double.Parse(xelem.Attribute("X").Value, CultureInfo.InvariantCulture);
            var y = double.Parse(xelem.Attribute("Y").Value, CultureInfo.InvariantCulture);

            var point = new Point(x, y);
            MapPoint position = GetGpsPosition(point);

            var acUnitMapItem = new AccessControlUnitMapItem(mapLayer, connector, priorityId, position, acUnitId);

            // The Reload constructor action is passed on to the model when it builds the item. The
            // floor level may be null.
            _model.AddItems(
                new[] { acUnitMapItem },
                _floorLevel,
                _model.LoadTokenFactory(),
                constructorAction: MapItemConstructorActions.Reload);

            // The layer is added only if the model still has no access unit layer. The returned
            // task is not awaited, so the method returns before the layer is added.
            if (!_model.Layers.Any(l => l is AccessUnitMapLayer))
            {
                _model.AddLayersAsync(new List<IMapLayer> { mapLayer }, _model.LoadTokenFactory()).ConfigureAwait(false);
            }
            
            devicesSuccessfullyImported++;
            return acUnitMapItem;
        }

        /// <summary>
        /// Imports the drarivel device defined by the xml element to the map.
        /// </summary>
        /// <param name="xelem">The element defining the drarivel device.</param>
        /// <param name="removeDevice">true to remove device.</param>
        /// <returns>A <see cref="DrarivelMapItem"/> if the drarivel device was imported.</returns>
        [ItemCanBeNull]
        private PointMapItem ImportDrarivelItem([NotNull] XElement xelem, bool removeDevice)
        {
            // If the id parses to the default Guid, nothing is imported. Text that is not a valid
            // Guid makes Guid.Parse throw.
            var id = Guid.Parse(xelem.Attribute("id")?.Value ?? "00000000-0000-0000-0000-000000000000");
            if (id == default)
            {
                return null;
            }

            var pluginId = Guid.Parse(xelem.Attribute("pluginId")?.Value ?? "00000000-0000-0000-0000-000000000000");
            if (pluginId == default)
            {
                return null;
            }

            // The dialog is built once per controller and reused for every Drarivel element. The
            // layer ids it receives are the ones registered just before it is first created.
            if (this._selectDrarivelPluginDialog == null)
            {
                // Each Drarivel layer id is added to the plottable list only once, even if this
                // code runs again.
                _model.Layers.Where(l => l is DrarivelItemsMapLayer).ForEach(ml =>
                {
                    if (!_plottableDrarivelItemsMapLayers.Contains(ml.Id))
                    {
                        _plottableDrarivelItemsMapLayers.Add(ml.Id);
                    }
                });
                this._selectDrarivelPluginDialog = new SelectDrarivelPluginDialog(
                    _model.QuadaRo,
                    new DRARIVELKindFolder(_model.ServerId).DRARIVELKinds,
                    _plottableDrarivelItemsMapLayers,
                    _drarivelTreeViewItemDataCache,
                    new AddDrarivelItemRequestEventArgs(new MapPoint(0, 0)),
                    _viewModel);
            }

            // The element's pluginId is matched against the layer's Id. If no layer matches, the
            // method returns null further down.
            var mapLayer = _model.Layers.OfType<DrarivelItemsMapLayer>().FirstOrDefault(i => i.Id == pluginId);
            DrarivelMapItem drarivelMapItem = null;
            DrarivelTreeViewItemData data = null;

            if (mapLayer != null)
            {
                // The first tree item the dialog returns for the layer's plugin is used. If there
                // is none, nothing is imported.
                data = this._selectDrarivelPluginDialog.GetItemsByPluginId(Guid.Parse(mapLayer.DrarivelKind.PluginId)).FirstOrDefault();
                if (data == null)
                {
                    return null;
                }
                mapLayer.IsVisible = true;
                drarivelMapItem = mapLayer.Items.Cast<DrarivelMapItem>().FirstOrDefault(i => i.DrarivelItemId == id);

                // An existing item is reselected and recorded unless removeDevice is set. In that
                // case it falls through and is moved to the legacy position.
                if (drarivelMapItem != null)
                {
                    if (!removeDevice)
                    {
                        drarivelMapItem.Select(new SelectionOptions(SelectionType.Custom, true));
                        _devicesAlreadyOnMap.Add(xelem);
                        return drarivelMapItem;
                    }
                }
                else if (data.HasPositionDefined && !removeDevice)
                {
                    // The drarivel item has a position in the plugin, do not change that position.
                    _devicesAlreadyOnMap.Add(xelem);
                    return null;
                }
            }
            else
            {
                return null;
            }

            // The name is taken only for newly created items. Items that already exist keep their
            // own name.
            var name = xelem.Attribute("name")?.Value;

            var x = double.Parse(xelem.Attribute("X").Value, CultureInfo.InvariantCulture);
            var y = double.Parse(xelem.Attribute("Y").Value, CultureInfo.InvariantCulture);

            var point = new Point(x, y);
            var position = GetGpsPosition(point);

            // An existing item is moved and saved. Otherwise a new item is created on the matched
            // layer, added to it and saved.
            if (drarivelMapItem != null)
            {
                drarivelMapItem.Position = position;
                drarivelMapItem.Save(_model.UiContext);
            }
            else
            {
                drarivelMapItem = new DrarivelMapItem(mapLayer, id, position) { Name = name };
                mapLayer.AddItem(drarivelMapItem);
                drarivelMapItem.Save(_model.UiContext);
            }

            // The map itself is saved after the item is saved.
            _model.SaveMap(_model.UiContext);

            // Custom selection is started before the item is selected.
            _viewModel.MapControl.OverlaysManager.SelectionHelper.StartSelection(new SelectionOptions(SelectionType.Custom, false));
            drarivelMapItem.Select(new SelectionOptions(SelectionType.Custom, true));

            // With a floor level, the item is removed from any level it belonged to and put only
            // on the importing level. Without one, its levels are left as they are.
            if (_floorLevel != null)
            {
                // remove from any levels it might belong to since we just imported and assign to the level we originally imported from.
                drarivelMapItem.RemoveFromAllLevels();
                drarivelMapItem.AddItemToLevel(_floorLevel, false);
            }

            drarivelDevicesSuccessfullyImported++;
            return drarivelMapItem;
        }

        /// <summary>
        /// Imports the device indicated by the xml element to the map.
        /// </summary>
        /// <typeparam name="TDevice">The device type to import.</typeparam>
        /// <typeparam name="TAddStrategy">The strategy for importing the device.</typeparam>
        /// <param name="layer">The layer to import the device into.</param>
        /// <param name="xelem">The xml element for the device to import.</param>
        /// <param name="updateDevice">true to update device position.</param>
        /// <returns>A <typeparamref name="TDevice"/> if the device was imported.</returns>
        [ItemCanBeNull]
        private async Task<TDevice> ImportDevice<TDevice, TAddStrategy>(
            [NotNull] DeviceSubscriptionMapItemLayer layer, [NotNull] XElement xelem, bool updateDevice)
            where TDevice : DeviceMapItem where TAddStrategy : AddDeviceMapItemsStrategyBase, new()
        {
            // A missing id attribute falls back to a Guid string, so no lookup fails. Text that is
            // not a valid Guid makes Guid.Parse throw.
            var id = Guid.Parse(xelem.Attribute("id")?.Value ?? "00000000-0000-0000-0000-000000000000");

            // device is null when the layer has no item for this id.
            var device = layer.Items.Cast<TDevice>().FirstOrDefault(i => i.DeviceId == id);

            var x = double.Parse(xelem.Attribute("X").Value, CultureInfo.InvariantCulture);
            var y = double.Parse(xelem.Attribute("Y").Value, CultureInfo.InvariantCulture);

            // The position is computed before branching because both the server update and the add
            // strategy need it.
            var point = new Point(x, y);
            MapPoint position = GetGpsPosition(point);

            if (updateDevice)
            {
                // A false result from the server, or a type that UpdateDevicePosition does not
                // handle, returns the existing item without re-adding it.
                if (!UpdateDevicePosition(layer, id, position, xelem.Attribute("type")?.Value))
                {
                    return device;
                }
                // The item is taken off its levels and its layer so that the strategy below adds
                // it again at the new position.
                device.RemoveFromAllLevels();
                layer.Items.Remove(device);
                if (device is CameraMapItem camera)
                {
                    // Only cameras carry a field of view, and it is updated from the element's fov
                    // child.
                    UpdateCameraFieldOfView(camera, xelem);
                }
            }
            else
            {
                // An existing device is selected and recorded, but the strategy below still runs
                // for it. The caller's return value therefore reflects _devicesAlreadyOnMap, not
                // whether an add happened.
                if (device != null)
                {
                    device.Select(new SelectionOptions(SelectionType.Custom, true));
                    _devicesAlreadyOnMap.Add(xelem);
                }
            }

            var cmd = new TAddStrategy();

            var overlay = _viewModel.MapControl.OverlaysManager.GetOverlay<MapItemsOverlay>();
            // The strategy adds the single device id at the legacy position and on the floor
            // level. It returns the ids it added.
            var addedItemsIds = (await cmd.AddMapItemsAsync(_model, overlay, new[]{ id }, position, _floorLevel, _model.LoadTokenFactory(), constructorAction: MapItemConstructorActions.Reload)).ToList();

            id = addedItemsIds.FirstOrDefault();
            // If no id was added, the earlier item is returned, which may be null.
            if (id == default)
            {
                return device;
            }

            // The freshly added item is preferred. If the layer has no item with that id, the
            // earlier reference is used instead.
            device = layer.Items.Cast<TDevice>().FirstOrDefault(i => i.DeviceId == id) ?? device;

            if (device == null)
            {
                return null;
            }

            // The position is set on the item again after the strategy has added it.
            device.Position = position;

            // add camera to selected floor after importing.

            if (_floorLevel != null)
            {
                device.AddItemToLevel(_floorLevel, false);
            }
            
            devicesSuccessfullyImported++;
            return device;
        }

        private bool UpdateDevicePosition(DeviceSubscriptionMapItemLayer layer, Guid id, GisPoint position, string type)
        {
            // Each case runs its server update on the thread pool and blocks until the result
            // arrives. The returned flag is the server's own result.
            var controller = layer.Model.ControllerManager.ServerCommandController;
            switch (type)
            {
                // The strings match the type attribute values passed in from ImportDevice.
                case "Output":
                    var outputTask = Task.Run(async () =>
                    {
                        var result = await controller.UpdateOutputPositionAsync(id, position, _model.UiContext.Token, true).ConfigureAwait(false);
                        return result;
                    });
                    return outputTask.Result;

                case "Input":
                    var inputTask = Task.Run(async () =>
                    {
                        var result = await controller.UpdateInputPositionAsync(id, position, _model.UiContext.Token, true).ConfigureAwait(false);
                        return result;
                    });
                    return inputTask.Result;

                case "Camera":
                    var cameraTask = Task.Run(async () =>
                    {
                        var result = await controller.UpdateCameraPositionAsync(id, position, _model.UiContext.Token, true).ConfigureAwait(false);
                        return result;
                    });
                    return cameraTask.Result;

                case "Microphone":
                    var microphoneTask = Task.Run(async () =>
                    {
                        var result = await controller.UpdateMicrophonePositionAsync(id, position, _model.UiContext.Token, true).ConfigureAwait(false);
                        return result;
                    });
                    return microphoneTask.Result;
                
                // Any other type string returns false, which makes the caller keep the existing
                // item.
                default:
                    return false;
            }
        }

        private void UpdateCameraFieldOfView(CameraMapItem cmi, XElement xelem)
        {
            // In-place edit mode is off while the view zone is replaced and is turned back on at
            // the end.
            cmi.IsInPlaceEditMode = false;
            // Without a fov child, the camera's active view zone is cleared.
            var fov = xelem.Element("fov");
            if (fov != null)
            {
                var direction = double.Parse(fov.Attribute("direction").Value, CultureInfo.InvariantCulture);
                var depth = double.Parse(fov.Attribute("depth").Value, CultureInfo.InvariantCulture);
                var width = double.Parse(fov.Attribute("width").Value, CultureInfo.InvariantCulture);
                // The direction is added to the radian rotation, so it is treated as radians.
                cmi.ActiveViewZone.ViewDirection = CalculateViewZoneViewDirection(direction, _rotation);
                cmi.ActiveViewZone.FieldOfView = width;
                // Depth is scaled by the image width over 999. Example: depth 333 on an image 300
                // wide gives a view depth of 100.
                cmi.ActiveViewZone.ViewDepth = depth * _size.Width / 999d;
                // The view zone's layer is updated with the edited zone so the new values are used
                // for display.
                cmi.ActiveViewZone.Layer.UpdateItems(new List<IMapItem> { cmi.ActiveViewZone }, _model.UiContext);
            }
            else
            {
                cmi.ActiveViewZone = null;
            }

            cmi.IsInPlaceEditMode = true;
        }

        private double CalculateViewZoneViewDirection(double direction, double rotation)
        {
            // In C#, % keeps the sign of the left operand. Example: direction 0.5 with rotation
            // -1.0 gives -0.5, not 2π - 0.5.
            return (direction + rotation) % _twoPi;
        }

        private MapPoint GetGpsPosition(Point localPoint)
        {
            // The top-left corner is the origin. Legacy coordinates run from 0 to 1000 across the
            // width and down the height of the image.
            var lXCoordinateOfLeftCorner = _psTopLeft.X;
            var lYCoordinateOfLeftCorner = _psTopLeft.Y;
            // Example: width 200, height 100, X 500, Y 250 give offsets of 100 and -25. The y
            // offset is negative because image y grows downward while the projected y grows
            // upward.
            var xOffSet = _size.Width * localPoint.X / 1000d;
            var yOffSet = -_size.Height * localPoint.Y / 1000d;
            // The offset is rotated by _rotation about the top-left corner. With rotation 0 the
            // example above lands at top-left plus (100, -25).
            var x = lXCoordinateOfLeftCorner + xOffSet * Math.Cos(_rotation) - yOffSet * Math.Sin(_rotation);
            var y = lYCoordinateOfLeftCorner + xOffSet * Math.Sin(_rotation) + yOffSet * Math.Cos(_rotation);

            // The projected point is converted back to latitude and longitude for the map item.
            var result = new PointShape(x, y).FromBingToLatLong();
            return result;
        }

        #endregion
    }
}
