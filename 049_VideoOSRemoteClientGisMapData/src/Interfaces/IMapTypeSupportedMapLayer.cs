using System.Collections.Generic;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A tile-server layer with map types (road, aerial, ...) to choose from.
    /// </summary>
    public interface IMapTypeSupportedMapLayer
    {
        int MapType { get; set; }

        Dictionary<int, string> MapTypes { get; }
    }
}
