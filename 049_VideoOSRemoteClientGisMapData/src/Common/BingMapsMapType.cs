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
        Aerial = 4
    }
}
