/*
 * Datagram for output map items that adds the server Output object to the inherited output map
 * item data, and implements ILocalDatagram.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Exceptions;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Outputs
{
    internal sealed class OutputDeviceMapItemData : OutputMapItemData, ILocalDatagram
    {
        public Output Output { get; set; }
    }
}
