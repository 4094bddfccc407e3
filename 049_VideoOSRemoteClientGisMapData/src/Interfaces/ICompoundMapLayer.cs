/*
 * Marks a layer built from sub-layers, exposed as a read-only list.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface ICompoundMapLayer
    {
        IReadOnlyList<MapLayer> SubLayers { get; }
    }
}
