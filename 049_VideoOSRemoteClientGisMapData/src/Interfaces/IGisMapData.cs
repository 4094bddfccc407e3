/*
 * Provides a check for whether a map layer is bound to a building level. It also defines event
 * argument types that carry the items whose visibility changed and the newly active level.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public static class LevelBindingHelper
    {
        public static bool IsBuildingLayer(this MapLayer mapLayer)
        {
            // This returns false for a null layer, for a layer that does not implement
            // ILevelBoundMapEntity, and for one whose Level is still null.
            return (mapLayer as ILevelBoundMapEntity)?.Level != null;
        }
    }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public IEnumerable<MapItem> Items { get; private set; }

        public VisibilityChangedEventArgs(IEnumerable<MapItem> items)
        {
            Items = items;
        }
    }

    public class ActiveLevelChangedEventArgs : EventArgs
    {
        [CanBeNull]
        public MapLevel ActiveLevel { get; }

        public ActiveLevelChangedEventArgs(MapLevel activeLevel)
        {
            ActiveLevel = activeLevel;
        }
    }
}
