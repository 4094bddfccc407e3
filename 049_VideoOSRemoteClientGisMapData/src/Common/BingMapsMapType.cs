namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// The explicit numbers are kept stable, so renumbering would change the meaning of values that
    /// were already stored.
    /// </summary>
    public enum BingMapsMapType
    {
        Road = 0,
        BirdseyeWithLabels = 1,
        Birdseye = 2,
        AerialWithLabels = 3,
        Aerial = 4,

        // The further map types that the Smart Map's Bing overlay (093) tells apart.
        CanvasLight = 5,
        Shaded = 6
    }
}
