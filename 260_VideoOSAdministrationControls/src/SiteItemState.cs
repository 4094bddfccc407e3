namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Specifies the state of a siteitem
    /// </summary>
    public enum SiteTreeState
    {
        /// <summary>Follow the node state</summary>
        None = 0,
        /// <summary>served/clientserver state, fully attached.</summary>
        Attached = 1,
        /// <summary>own pending state, locally unauthorized and pending registration.</summary>
        AttachPending = 2,
        /// <summary>client/clientserver state when client has been authorized, may (does) change node state, moving state.</summary>
        Unauthorized = 3,
        /// <summary>remote authorize pending</summary>
        WaitRemoteAuthorize = 4,
        /// <summary>the server may no longer be reachable, as the site's connection state says</summary>
        PossiblyUnavailable = 5,
        /// <summary>Pseudo Added for drag drop</summary>
        PseudoAdded = 11,
        /// <summary>Pseudo Deleted for drag drop</summary>
        PseudoDeleted = 12,
        /// <summary>Pseudo Attaching for drag drop</summary>
        PseudoAttaching = 13
    }
    /// <summary>Specifies if node is 'self' or descendant</summary>
    public enum SiteTreeNodeType
    {
        /// <summary>Home Site</summary>
        HomeSite = 0,
        /// <summary>Child Site</summary>
        ChildSite = 1,
        /// <summary>Group</summary>
        Group = 2,
        /// <summary>Camera</summary>
        Camera = 3
    }
}
