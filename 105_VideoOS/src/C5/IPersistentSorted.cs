namespace C5
{
    /// <summary>
    /// An expert level sorted collection alowing O(1) expert clients to get a
    /// (cheap) snapshot of the (sorted) collection.
    /// </summary>
    public interface IPersistentSorted<T> : ISorted<T>, System.IDisposable
    {
        /// <summary>
        /// Make a readonly snapshot of the undelying tree data structure.
        /// <para>Subsequent updates to this Sorted collection does not change
        /// the snapshot which is not available for updates at all.</para>
        /// </summary>
        /// <returns></returns>
        ISorted<T> Snapshot();
    }
}
