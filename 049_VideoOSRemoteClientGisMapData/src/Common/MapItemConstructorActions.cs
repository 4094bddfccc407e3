namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Says how a map item came to exist: loaded from stored data, created by the system, or placed
    /// by a user.
    /// </summary>
    public enum MapItemConstructorActions
    {
        Loaded,
        CreatedAutomatically,
        CreatedByUser
    }
}
