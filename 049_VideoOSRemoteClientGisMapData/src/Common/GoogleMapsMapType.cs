namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// The members have no explicit values, so inserting or reordering them shifts the numbers
    /// behind every later member.
    /// </summary>
    public enum GoogleMapsMapType
    {
        RoadMap,
        Mobile,
        Satellite,
        Terrain,
        Hybrid,

        // The names under which the Smart Map's Google overlay (093) reads the layer's map type (Custom: a styled map).
        Roadmap = RoadMap,
        Custom
    }
}
