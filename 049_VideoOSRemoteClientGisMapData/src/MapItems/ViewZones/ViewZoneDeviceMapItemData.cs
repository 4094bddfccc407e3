/*
 * Datagram for a view zone that carries the server Device object alongside inherited device map
 * item data.
 */
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.Shared.ServerAPI;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.RemoteClient.GisMapData.MapItems.ViewZones
{
    internal class ViewZoneDeviceMapItemData : DeviceMapItemData, ILocalDatagram
    {
        public Device Device { get; set; }
    }
}
