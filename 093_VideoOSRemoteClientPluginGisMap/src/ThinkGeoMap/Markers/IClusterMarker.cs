namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    /// <summary>
    /// A marker that stands for a cluster of map items (ClusterMarkerBase).
    /// </summary>
    public interface IClusterMarker : ISelectableMarker
    {
    }
}
