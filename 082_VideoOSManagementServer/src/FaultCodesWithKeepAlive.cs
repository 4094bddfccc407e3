namespace VideoOS.Management.Server
{
    /// <summary>
    /// The fault codes with which the WCF services refuse a call while the client's session is kept alive. The
    /// codes stand nowhere in the tree (no client here reads them): these are this build's own values.
    /// </summary>
    internal enum FaultCodesWithKeepAlive
    {
        CommunicationsLayer = 1,
        UnauthorizedAccess = 2,
        UserNotAuthorized = 3,
        UserNotAllowedToAuthorize = 4,
        UserSelfAuthorize = 5,
        TimeBasedAccess = 6,
    }
}
