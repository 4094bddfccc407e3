using System;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    /// <summary>
    /// Carries the map items built from one response to DrarivelItemsReady subscribers.
    /// </summary>
    internal class DrarivelMapItemArgs : EventArgs
    {
        public DrarivelMapItem[] DrarivelMapItems { get; set; }
    }
}
