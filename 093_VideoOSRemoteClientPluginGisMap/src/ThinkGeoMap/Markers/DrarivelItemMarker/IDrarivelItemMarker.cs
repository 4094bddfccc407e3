/*
 * Describes a disposable marker for a DrarivelMapItem, with a PresentInData flag, item removal,
 * and a z-index getter and setter.
 */
using System;

using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker
{
    internal interface IDrarivelItemMarker : IDisposable
    {
        bool PresentInData { get; set; }

        DrarivelMapItem MapItem { get; }

        void RemoveDrarivelMapItem();

        int ZIndex { get; }
        int SetZIndex(int zIndexValue);
    }
}
