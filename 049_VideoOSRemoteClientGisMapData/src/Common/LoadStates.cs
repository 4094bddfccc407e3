namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// The load state of a map object's data (<see cref="Interfaces.ILoadState"/>).
    /// </summary>
    public enum LoadStates
    {
        Init,
        NotLoaded,
        Fetching,
        DataReady,
        Faulted,

        // The same states under the names that the Smart Map plug-in (093) reads and sets: its view model merges the
        // map's and the hierarchy's load states by the larger value, and its overlays report their failures.
        Unknown = Init,
        Unintialised = Init,
        Loading = Fetching,
        Loaded = DataReady,
        LoadComplete = DataReady,
        Failed = Faulted,
        Error = Faulted,
        LoadDataError = Faulted,
        LoadMapError = Faulted,
        WebLoadError = Faulted
    }
}
