/*
 * Places microphone devices on the map as items of a single microphone layer. AddMapItemsAsync
 * reuses the model's microphone layer or builds a new one, keeps only the ids CanAddToMap accepts,
 * and has the layer create items at the given point with z-indexes taken from the overlay. It adds
 * those items to the target level and only then attaches the layer if the model lacked one. The
 * accepted ids are returned, and the message methods supply the texts for refused microphones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems
{
    public sealed class AddMicrophoneMapItemsStrategy : AddDeviceMapItemsStrategyBase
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
            // A layer created here is not yet part of the model; it is attached further down, and
            // only if items were added.
            var microphoneItemsMapLayer =
                gisMapModel.Layers.FirstOrDefault(layer => layer is MicrophoneItemsMapLayer) as MicrophoneItemsMapLayer ?? new MicrophoneItemsMapLayer(gisMapModel, gisMapModel.AlarmsObservable);
            // ToList runs the CanAddToMap check once per id, so Any, the factory and the caller
            // all see the same filtered list.
            var microphoneDeviceIdsToBeAdded =
                deviceIds.Where(deviceId => CanAddToMap(gisMapModel, deviceId, microphoneItemsMapLayer)).ToList();

            if (microphoneDeviceIdsToBeAdded.Any())
            {
                // Each item built by the factory takes its z-index from the overlay's next
                // top-most value as it is created.
                var microphoneItems = microphoneItemsMapLayer.ItemsFactory(microphoneDeviceIdsToBeAdded, gisPoint, item => item.ZIndex = overlay.GetNextTopMostZIndex()).ToList();
                await gisMapModel.AddItems(microphoneItems, toLevel, uiContext, constructorAction);

                if(!gisMapModel.Layers.Any(layer => layer is MicrophoneItemsMapLayer))
                {
                    // if microphoneItemsMapLayer is not part of the map yet (could be created above, or not) then add it to the map as well
                    await gisMapModel.AddLayersAsync(new List<MapLayer>() { microphoneItemsMapLayer }, uiContext).ConfigureAwait(false);
                }
            }
            // Returns the filtered ids even when the list is empty; comparing them with the
            // requested ids shows which were refused.
            return microphoneDeviceIdsToBeAdded;
        }

        public override string GetCannotAddDeviceMessageBoxText()
        {
            return Strings.CannotAddMicrophoneMessageBoxText + Strings.ContactSystemAdministrator;
        }

        public override string GetCannotAddDeviceMessageBoxTitle()
        {
            return Strings.CannotAddMicrophoneMessageBoxTitle;
        }

        public override string GetCannotAddDevicesMessageBoxText(int nonAddedDevicesCount, int expectedAddedDevicesCount, string deviceNames)
        {
            // The counts are formatted with the invariant culture and the template with the
            // current culture. The template receives the non-added count, the expected count and
            // the device names, in that order.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.CannotAddMicrophonesMessageBoxText, nonAddedDevicesCount.ToString(System.Globalization.CultureInfo.InvariantCulture), expectedAddedDevicesCount.ToString(System.Globalization.CultureInfo.InvariantCulture), deviceNames);
        }

        public override string GetCannotAddDevicesMessageBoxTitle()
        {
            return Strings.CannotAddMicrophonesMessageBoxTitle;
        }

        protected override Device GetDevice(IGisMapModel model, Guid deviceId)
        {
            return model.ServerConfiguration.GetMicrophone(deviceId);
        }

        /// <summary>
        /// Returns false for any layer that is not a microphone layer, so a device held by another
        /// kind of layer is not counted here.
        /// </summary>
        protected override bool IsDeviceInLayer(Guid deviceId, MapItemLayer mapItemLayer)
        {
            var microphoneItemsMapLayer = mapItemLayer as MicrophoneItemsMapLayer;
            return microphoneItemsMapLayer != null && microphoneItemsMapLayer.HasDevice<MicrophoneMapItem>(deviceId);
        }
    }
}
