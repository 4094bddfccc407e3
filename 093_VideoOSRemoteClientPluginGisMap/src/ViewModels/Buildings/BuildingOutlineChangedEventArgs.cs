/*
 * Carries one building together with its new outline geometry as event data. Both values are set
 * once in the constructor and exposed read-only.
 */
using System;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    public class BuildingOutlineChangedEventArgs : EventArgs
    {
        public BuildingOutlineChangedEventArgs(IMapBuilding building, StreamGeometry newOutline)
        {
            Building = building;
            NewOutline = newOutline;
        }

        public IMapBuilding Building { get; }
        public StreamGeometry NewOutline { get; }
    }
}
