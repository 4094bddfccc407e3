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
        Faulted
    }
}
