namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    /// <summary>
    /// Where a layer stands in the z-order: among the map's global layers, a building's layers or a level's layers.
    /// </summary>
    public enum LayerPlacementType
    {
        Global,
        Building,
        Level
    }
}
