/*
 * Adds camera devices to the GIS map at one point, together with their view zones. It reuses the
 * model's existing camera and view-zone layers, or creates them. It filters the requested ids
 * through the base class's CanAddToMap and builds one camera item per accepted id, then view-zone
 * items from those cameras. All the items are added to the model on the target level, and any
 * newly created layers are registered only after that. The accepted ids are returned, and the text
 * methods format the messages about devices that were not added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems
{
    public sealed class AddCameraMapItemsStrategy : AddDeviceMapItemsStrategyBase
    {
        public override async Task<IEnumerable<Guid>> AddMapItemsAsync([NotNull] IGisMapModel gisMapModel, [NotNull] IItemsMapLayerOverlay overlay,
            IEnumerable<Guid> deviceIds, MapPoint gisPoint, MapLevel toLevel, UIContext uiContext, MapItemConstructorActions constructorAction)
        {
            gisMapModel.NullCheck();
            overlay.NullCheck();

            // A newly created layer is not yet in gisMapModel.Layers. It is registered below only
            // when at least one camera is accepted, so a call that accepts nothing leaves the
            // model's layers untouched.
            var cameraItemsMapLayer = gisMapModel.Layers.FirstOrDefault(layer => layer is CameraItemsMapLayer) as CameraItemsMapLayer ??
                new CameraItemsMapLayer(gisMapModel, gisMapModel.AlarmsObservable);
            // The view-zone layer is registered below only together with a new camera layer,
            // because only the camera layer's presence is tested there.
            var viewZoneItemsMapLayer = gisMapModel.Layers.FirstOrDefault(layer => layer is ViewZoneItemsMapLayer) as ViewZoneItemsMapLayer ??
                new ViewZoneItemsMapLayer(gisMapModel);

            // ToList runs the filter once, so later steps reuse the same ids. For example, with
            // ids {A, B, C}, where B is already in the layer and C has no camera in the
            // configuration, the result is {A}. Duplicate ids are each checked against the layer
            // as it was before this call.
            List<Guid> cameraDeviceIdsToBeAdded = deviceIds.Where(deviceId => CanAddToMap(gisMapModel, deviceId, cameraItemsMapLayer)).ToList();

            if (cameraDeviceIdsToBeAdded.Any())
            {
                // The layer is made visible before items are created, so the new cameras show even
                // if the layer was hidden.
                cameraItemsMapLayer.IsVisible = true;
                var cameraItems = cameraItemsMapLayer.ItemsFactory(cameraDeviceIdsToBeAdded, gisPoint,
                    (item) =>
                    {
                        // The callback asks the overlay for the next top-most z-index for each
                        // created item, so new cameras stack above what is already drawn.
                        item.ZIndex = overlay.GetNextTopMostZIndex();
                    }).ToList();
                // View-zone items are derived from the camera items, so they must be built after
                // the cameras.
                var viewZoneItems = viewZoneItemsMapLayer.ItemsFactory(cameraItems).ToList();

                // The camera and view-zone items are merged into one IMapItem sequence, so a
                // single AddItems call places both on the level.
                await gisMapModel.AddItems(cameraItems.Cast<IMapItem>().Concat(viewZoneItems), toLevel, uiContext, constructorAction);

                // This test runs after AddItems, so the items exist before their layers are
                // registered.
                if (!gisMapModel.Layers.Any(layer => layer is CameraItemsMapLayer))
                {
                    await gisMapModel.AddLayersAsync(new List<MapLayer> { cameraItemsMapLayer, viewZoneItemsMapLayer }, uiContext).ConfigureAwait(false);
                }
            }

            return cameraDeviceIdsToBeAdded;
        }

        protected override Device GetDevice(IGisMapModel model, Guid deviceId)
        {
            // A null result here makes CanAddToMap reject the id.
            return model.ServerConfiguration.GetCamera(deviceId);
        }

        protected override bool IsDeviceInLayer(Guid deviceId, MapItemLayer mapItemLayer)
        {
            // Returns false for any layer that is not a camera layer.
            return mapItemLayer is CameraItemsMapLayer cameraItemsMapLayer && cameraItemsMapLayer.HasDevice<CameraMapItem>(deviceId);
        }

        #region Text
        public override string GetCannotAddDevicesMessageBoxText(int nonAddedDevicesCount, int expectedAddedDevicesCount, string deviceNames)
        {
            // The counts are formatted with the invariant culture, while the template itself uses
            // the current culture. The values fill the template in this order: the non-added
            // count, the expected count, then the device names. For example, 2 and 5 become "2"
            // and "5".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.CannotAddCamerasMessageBoxText,
                nonAddedDevicesCount.ToString("G", System.Globalization.CultureInfo.InvariantCulture),
                expectedAddedDevicesCount.ToString("G", System.Globalization.CultureInfo.InvariantCulture),
                deviceNames);
        }
        public override string GetCannotAddDevicesMessageBoxTitle()
        {
            return resources.Strings.CannotAddCamerasMessageBoxTitle;
        }
        public override string GetCannotAddDeviceMessageBoxText()
        {
            // The contact-administrator text is appended to the single-device message only.
            return resources.Strings.CannotAddCameraMessageBoxText + resources.Strings.ContactSystemAdministrator;
        }
        public override string GetCannotAddDeviceMessageBoxTitle()
        {
            return resources.Strings.CannotAddCameraMessageBoxTitle;
        }
        #endregion
    }
}
