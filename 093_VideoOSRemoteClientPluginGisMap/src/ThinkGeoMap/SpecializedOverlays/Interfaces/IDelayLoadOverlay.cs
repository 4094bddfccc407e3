namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    /// <summary>
    /// An overlay whose content loads after it is added to the map (CAD, shape file, image).
    /// </summary>
    public interface IDelayLoadOverlay : IMapLayerOverlay
    {
    }
}
