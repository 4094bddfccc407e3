/*
 * Event data for a context-menu request, carrying the map point, the screen point and the list of
 * buildings as given to the constructor. The list is stored by reference, not copied, and nothing
 * stops it from being null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class ContextMenuRequestEventArgs : EventArgs
    {
        public ContextMenuRequestEventArgs(List<IMapBuilding> buildings, MapPoint mapPoint, Point screenPoint)
        {
            Buildings = buildings;
            MapPoint = mapPoint;
            ScreenPoint = screenPoint;
        }



        public MapPoint MapPoint { get; set; }
        public Point ScreenPoint { get; set; }
        public List<IMapBuilding> Buildings { get; set; }
    }
}
