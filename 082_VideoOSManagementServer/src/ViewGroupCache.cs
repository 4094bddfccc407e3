namespace VideoOS.Management.Server
{
    /// <summary>
    /// Dropped after each view change. Nothing in this build caches view groups
    /// (ServerIViewGroupCollection loads them per request), so Clear has nothing to drop.
    /// </summary>
    internal static class ViewGroupCache
    {
        internal static void Clear()
        {
        }
    }
}
