/*
 * Adds input devices to the GIS map at one point through a single input layer. It reuses the
 * model's layer or creates one, keeps only the ids that CanAddToMap accepts, and builds one item
 * per accepted id with a fresh top-most z-index. The items are added on the target level, and a
 * newly created layer is registered only afterwards. Unlike cameras, no companion items are built
 * and the layer's visibility is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems
{
    public sealed class AddInputMapItemsStrategy : AddDeviceMapItemsStrategyBase
    {
        public override async Task<IEnumerable<Guid>> AddMapItemsAsync([NotNull] IGisMapModel gisMapModel, [NotNull] IItemsMapLayerOverlay overlay,
            IEnumerable<Guid> deviceIds, MapPoint gisPoint, MapLevel toLevel, UIContext uiContext, MapItemConstructorActions constructorAction)
        {
            gisMapModel.NullCheck();
            overlay.NullCheck();

            // A new layer stays outside gisMapModel.Layers unless some input is accepted, so a
            // call that accepts nothing changes no layers.
            var inputItemsMapLayer = gisMapModel.Layers.FirstOrDefault(layer => layer is InputItemsMapLayer) as InputItemsMapLayer ??
                new InputItemsMapLayer(gisMapModel, gisMapModel.AlarmsObservable);

            // The filter is materialized once. Ids with no input in the configuration, or already
            // in the layer, are dropped, and duplicate ids are each checked against the layer as
            // it was before this call.
            List<Guid> inputDeviceIdsToBeAdded = deviceIds.Where(deviceId => CanAddToMap(gisMapModel, deviceId, inputItemsMapLayer)).ToList();

            if (inputDeviceIdsToBeAdded.Any())
            {
                var inputItems = inputItemsMapLayer.ItemsFactory(inputDeviceIdsToBeAdded, gisPoint,
                    (item) =>
                    {
                        // The overlay hands each new item the next top-most z-index, so it draws
                        // above the existing markers.
                        item.ZIndex = overlay.GetNextTopMostZIndex();
                    }).ToList();

                // Items are added before the layer is registered, so the layer already holds them
                // when it joins the model.
                await gisMapModel.AddItems(inputItems, toLevel, uiContext, constructorAction);

                if (!gisMapModel.Layers.Any(layer => layer is InputItemsMapLayer))
                {
                    // Nothing follows this await except the return, so continuing off the original
                    // context does not affect later steps.
                    await gisMapModel.AddLayersAsync(new List<MapLayer> { inputItemsMapLayer }, uiContext).ConfigureAwait(false);
                }
            }

            // An empty list means nothing was added and the model was not changed.
            return inputDeviceIdsToBeAdded;
        }

        protected override Device GetDevice(IGisMapModel model, Guid deviceId)
        {
            // A null result makes CanAddToMap reject the id.
            return model.ServerConfiguration.GetInput(deviceId);
        }

        protected override bool IsDeviceInLayer(Guid deviceId, MapItemLayer mapItemLayer)
        {
            // False for any layer that is not an input layer.
            return mapItemLayer is InputItemsMapLayer inputItemsMapLayer && inputItemsMapLayer.HasDevice<InputMapItem>(deviceId);
        }

        #region
        public override string GetCannotAddDevicesMessageBoxText(int nonAddedDevicesCount, int expectedAddedDevicesCount, string deviceNames)
        {
            // The counts are rendered with the invariant culture and fill the template in this
            // order: non-added count, expected count, then device names.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, resources.Strings.CannotAddInputsMessageBoxText,
                nonAddedDevicesCount.ToString("G", System.Globalization.CultureInfo.InvariantCulture),
                expectedAddedDevicesCount.ToString("G", System.Globalization.CultureInfo.InvariantCulture),
                deviceNames);
        }

        public override string GetCannotAddDeviceMessageBoxText()
        {
            // The single-input message ends with the contact-administrator text.
            return resources.Strings.CannotAddInputMessageBoxText + resources.Strings.ContactSystemAdministrator;
        }
        public override string GetCannotAddDeviceMessageBoxTitle()
        {
            return resources.Strings.CannotAddInputMessageBoxTitle;
        }
        public override string GetCannotAddDevicesMessageBoxTitle()
        {
            return resources.Strings.CannotAddInputsMessageBoxTitle;
        }
        #endregion
    }
}
