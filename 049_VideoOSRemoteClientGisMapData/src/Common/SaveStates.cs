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
        Faulted,

        // The same states under the names that the Smart Map plug-in (093) reads and sets.
        NotModified = Unknown,
        Saved = Persisted,
        Failed = Faulted,
        SaveFailedInvalidDataInLayer = Faulted
    }
}
