namespace VideoOS.RemoteClient.Plugin.GisMap.SessionState;

/// <summary>
/// Describes a store that can save and restore the last known SmartMap session state.
/// </summary>
internal interface ISmartMapTransientStateStore
{
    /// <summary>
    /// Tries to load previously saved state for a SmartMap identified by <paramref name="key"/>.
    /// </summary>
    /// <param name="key">Instance identity.</param>
    /// <param name="snapshot">Persisted state when found.</param>
    /// <returns><see langword="true"/> if a valid persisted state was found and deserialized; otherwise <see langword="false"/>.</returns>
    bool TryGet(SmartMapStateKey key, out SmartMapTransientSnapshot snapshot);

    /// <summary>
    /// Saves current state bound to <paramref name="key"/>.
    /// </summary>
    /// <param name="key">Instance identity.</param>
    /// <param name="snapshot">State snapshot captured from runtime presentation.</param>
    void Save(SmartMapStateKey key, SmartMapTransientSnapshot snapshot);

    /// <summary>
    /// Removes previously stored state for <paramref name="key"/>.
    /// </summary>
    /// <param name="key">Instance identity.</param>
    void Remove(SmartMapStateKey key);
}
