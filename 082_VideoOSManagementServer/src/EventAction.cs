namespace VideoOS.Management.Server
{
    /// <summary>
    /// Passed to Integration.FireConfigurationChanged to say what happened to the changed item.
    /// </summary>
    internal enum EventAction
    {
        /// <summary>
        ///     Which means that a new item was added.
        /// </summary>
        Added = 0,

        /// <summary>
        ///     Which means that an existing item was updated.
        /// </summary>
        Updated,

        /// <summary>
        ///     Which means that an existing item was deleted.
        /// </summary>
        Deleted,
    }
}
