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
        // The names the events domain (087) uses.
        Permit = Ok,
        Authorized = Ok,
        Unauthorized = NotOk
    }
}
