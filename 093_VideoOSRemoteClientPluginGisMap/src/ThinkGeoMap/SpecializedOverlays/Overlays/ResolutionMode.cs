namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    /// <summary>
    /// Contains information used by external sources to determine how we should draw our tiles
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// Ordered from smallest thumbnail to full resolution tiles.
        /// </summary>
        SmallThumb = 0,
        LargeThumb = 1,
        FullRes = 2,
    }
}
