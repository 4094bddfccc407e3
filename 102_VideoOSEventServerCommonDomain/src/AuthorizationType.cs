namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Ok is zero, so an unassigned AuthorizationType reads as granted.
    /// </summary>
    public enum AuthorizationType
    {
        Ok,
        NotOk,
        Error,
        Unknown,
        /// <summary>
        /// Access to part of the item only (inherited from the items it holds): the alarms domain
        /// (170) lets it pass as access, but re-checks the lines it shows.
        /// </summary>
        Partial,
        // The names the events (087) and alarms (170) domains use.
        Permit = Ok,
        Authorized = Ok,
        Unauthorized = NotOk,
        Full = Ok,
        Allow = Ok,
        AccessGranted = Ok,
        AccessDenied = NotOk,
        PartiallyAllow = Partial,
        AccessInherited = Partial,
        // and the maps domain (146): no answer (no permission set, or no handler for the item),
        // and a check that was given no users.
        Allowed = Ok,
        Denied = NotOk,
        NotSet = Unknown,
        None = Unknown,
        NoUsersSpecified = Error,
        // and the access-control plug-in (092): the users hold the permission.
        Both = Ok,
        // and the maps status elements (153): a refused read, and one refused for want of a
        // permission set.
        Deny = NotOk,
        DenyByDefault = Unknown,
        // and the event server (026): a refused check.
        NotAuthorized = NotOk,
        No = NotOk,
        // Values the event server (026) uses: a check that timed out, an item that does not exist,
        // and a right given explicitly.
        Timeout = 10,
        NonExisting = 11,
        Explicit = 12
    }
}
