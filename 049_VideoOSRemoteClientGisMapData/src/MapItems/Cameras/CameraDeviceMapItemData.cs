/*
 * Camera map item data that also carries the resolved Camera object and is marked as a local
 * datagram.
 */
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Cameras
{
    internal sealed class CameraDeviceMapItemData : CameraMapItemData, ILocalDatagram
    {
        public Camera Camera { get; set; }
    }
}
