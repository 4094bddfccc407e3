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
        CreatedByUser,

        // The same actions under the names that the Smart Map plug-in (093) passes: items reloaded from the map's data,
        // items that the user drops on the map (and on a building), and items made for the user's request in full.
        Reload = Loaded,
        SkipInitialize = CreatedAutomatically,
        SetBuildingEntry = CreatedByUser,
        CreateNewItemAndAddItToOverlay = CreatedByUser,
        All = CreatedByUser
    }
}
