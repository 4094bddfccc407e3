namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Category of an url reservation
    /// </summary>
    public enum UrlReservationCategory
    {
        /// <summary>
        /// A reservation with strong wildcard (meaning a reservation for a path containing the plus symbol which possibly includes subpaths)
        /// </summary>
        StrongWildcard,
        /// <summary>
        /// An explicit reservation. Meaning a reservation for a path with no plus symbol. This includes the exact same path and that it applies to subpaths.
        /// </summary>
        Explicit,
        /// <summary>
        /// An ip-bound weak wildcard reservation. Meaning a reservation for a path without a plus sigh with the addition of an IP address and defining the scope on the machine.
        /// </summary>
        IPBoundWeakWildcard,
        /// <summary>
        /// A weak reservation. Meaning an explicit reservation to any address for only that exact path.
        /// </summary>
        WeakWildcard,
    }
}
