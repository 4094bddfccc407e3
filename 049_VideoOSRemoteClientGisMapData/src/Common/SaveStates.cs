namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// The save state of a map object's data (<see cref="Interfaces.ISaveState"/>).
    /// </summary>
    public enum SaveStates
    {
        Unknown,
        Saving,
        Persisted,
        Faulted
    }
}
