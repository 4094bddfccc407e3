/*
 * Gives device-specific strategies a shared template for adding map items. Subclasses supply how a
 * device is looked up and how layer membership is tested. CanAddToMap combines the two with server
 * checks to accept or reject each id. The abstract text methods let each device kind phrase its
 * own message-box titles and bodies for devices that could not be added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems
{
    public abstract class AddDeviceMapItemsStrategyBase
    {
        public abstract Task<IEnumerable<Guid>> AddMapItemsAsync([NotNull] IGisMapModel gisMapModel, [NotNull] IItemsMapLayerOverlay overlay,
            IEnumerable<Guid> deviceIds, MapPoint gisPoint, MapLevel toLevel, UIContext uiContext, MapItemConstructorActions constructorAction);
        protected abstract Device GetDevice(IGisMapModel model, Guid deviceId);

        protected abstract bool IsDeviceInLayer(Guid deviceId, MapItemLayer mapItemLayer);
        /// <summary>
        /// Accepts an id only when the device is found, is not already in the layer, and its server
        /// is either the master server or supports device position info. Because of
        /// short-circuiting, a null device returns false before VersionHelper is consulted. A
        /// device already on the map is rejected even if its server qualifies.
        /// </summary>
        protected virtual bool CanAddToMap(IGisMapModel model, Guid deviceId, MapItemLayer mapItemLayer)
        {
            Device device = GetDevice(model, deviceId);
            return device != null && !IsDeviceInLayer(deviceId, mapItemLayer)
                && (model.VersionHelper.IsMasterServerId(device.ServerId) || model.VersionHelper.DoesServerSupportDevicePositionInfo(device.ServerId));
        }

        #region
        public abstract string GetCannotAddDevicesMessageBoxText(int nonAddedDevicesCount, int expectedAddedDevicesCount, string deviceNames);
        public abstract string GetCannotAddDeviceMessageBoxText();
        public abstract string GetCannotAddDeviceMessageBoxTitle();
        public abstract string GetCannotAddDevicesMessageBoxTitle();
        #endregion
    }
}
