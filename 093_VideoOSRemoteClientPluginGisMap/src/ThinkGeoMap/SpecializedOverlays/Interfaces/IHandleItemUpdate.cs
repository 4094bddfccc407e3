/*
 * Receives a changed map item together with the PropertyChangedEventArgs naming the property that
 * changed.
 */
using System.ComponentModel;

using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    internal interface IHandleItemUpdate
    {
        void HandleUpdateItem(IMapItem mapItem, PropertyChangedEventArgs e);
    }
}
