using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Something with a place on the map that the map can zoom or navigate to.
    /// </summary>
    public interface IMapPosition
    {
        MapPoint Position { get; }

        /// <summary>
        /// The scale to navigate at, or null to keep the current one.
        /// </summary>
        double? ZoomScale { get; }
    }
}
