/*
 * Places output devices on the map through one output layer. AddMapItemsAsync checks the model and
 * the overlay, then finds the model's output layer or makes an unattached one. It filters the
 * requested ids through CanAddToMap, has the layer build items at the drop point with z-indexes
 * from the overlay, and adds them to the target level. The layer is attached afterwards if the
 * model held none. It returns the accepted ids, and the other methods supply device lookup, layer
 * membership and refusal messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems
{
    public sealed class AddOutputMapItemsStrategy : AddDeviceMapItemsStrategyBase
    {
        public override async Task<IEnumerable<Guid>> AddMapItemsAsync([NotNull] IGisMapModel gisMapModel,
                                                [NotNull] IItemsMapLayerOverlay overlay,
                                                IEnumerable<Guid> deviceIds,
                                                MapPoint gisPoint,
                                                MapLevel toLevel,
                                                UIContext uiContext,
                                                MapItemConstructorActions constructorAction)
        {
            gisMapModel.NullCheck(nameof(gisMapModel));
            overlay.NullCheck(nameof(overlay));
            // A newly created layer stays outside the model until items have been added, so an
            // empty layer is never attached.
            var outputItemsMapLayer = gisMapModel.Layers.FirstOrDefault(layer => layer is OutputItemsMapLayer) as OutputItemsMapLayer ?? new OutputItemsMapLayer(gisMapModel, gisMapModel.AlarmsObservable);
            // ToList evaluates CanAddToMap once per id, so the later Any call, the factory and the
            // returned value all share one filtered list.
            var outputDeviceIdsToBeAdded = deviceIds.Where(deviceId => CanAddToMap(gisMapModel, deviceId, outputItemsMapLayer)).ToList();

            if (outputDeviceIdsToBeAdded.Any())
            {
                // The z-index setter runs for each item as the layer builds it, so items are
                // stacked in the order the factory creates them.
                var outputItems = outputItemsMapLayer.ItemsFactory(outputDeviceIdsToBeAdded, gisPoint, item => item.ZIndex = overlay.GetNextTopMostZIndex()).ToList();
                await gisMapModel.AddItems(outputItems, toLevel, uiContext, constructorAction);

                if(!gisMapModel.Layers.Any(layer => layer is OutputItemsMapLayer))
                {
                    // if outputItemsMapLayer is not part of the map yet (could be created above, or not) then add it to the map as well
                    await gisMapModel.AddLayersAsync(new List<MapLayer>() { outputItemsMapLayer }, uiContext).ConfigureAwait(false);
                }
            }

            // Can be an empty list when every id was refused; in that case nothing was added to
            // the model.
            return outputDeviceIdsToBeAdded;
        }

        protected override Device GetDevice(IGisMapModel model, Guid deviceId)
        {
            return model.ServerConfiguration.GetOutput(deviceId);
        }

        protected override bool IsDeviceInLayer(Guid deviceId, MapItemLayer mapItemLayer)
        {
            var outputItemsMapLayer = mapItemLayer as OutputItemsMapLayer;
            // Any non-output layer yields false, so only output items count toward the membership
            // check.
            return outputItemsMapLayer != null && outputItemsMapLayer.HasDevice<OutputMapItem>(deviceId);
        }

        public override string GetCannotAddDevicesMessageBoxText(int nonAddedDevicesCount, int expectedAddedDevicesCount, string deviceNames)
        {
            // The template gets the non-added count, the expected count and the names, in that
            // order; the numbers are rendered culture-invariant inside a current-culture format.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.CannotAddOutputsMessageBoxText, nonAddedDevicesCount.ToString(System.Globalization.CultureInfo.InvariantCulture), expectedAddedDevicesCount.ToString(System.Globalization.CultureInfo.InvariantCulture), deviceNames);
        }

        public override string GetCannotAddDeviceMessageBoxText()
        {
            return Strings.CannotAddOutputMessageBoxText + Strings.ContactSystemAdministrator;
        }

        public override string GetCannotAddDeviceMessageBoxTitle()
        {
            return Strings.CannotAddOutputMessageBoxTitle;
        }

        public override string GetCannotAddDevicesMessageBoxTitle()
        {
            return Strings.CannotAddOutputsMessageBoxTitle;
        }
    }
}
