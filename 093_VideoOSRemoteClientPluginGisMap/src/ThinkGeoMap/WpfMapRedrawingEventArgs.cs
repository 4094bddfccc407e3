/*
 * Carries the target extent of a draw pass to listeners of the ThinkGeoWpfMap Redrawing event.
 */
using System;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public class WpfMapRedrawingEventArgs : EventArgs
    {
        public WpfMapRedrawingEventArgs(RectangleShape newExtent)
        {
            NewExtent = newExtent;
        }

        public RectangleShape NewExtent { get; private set; }
    }
}
