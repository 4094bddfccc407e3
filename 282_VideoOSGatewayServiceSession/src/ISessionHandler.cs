using VideoOS.Platform;

namespace VideoOS.GatewayService.Session
{
    /// <summary>
    /// Dispense ongoing sessions to valid connections.
    /// </summary>
    public interface ISessionHandler
    {
        UserContext GetUserContext(string externalSessionId, string oauthToken);
    }
}
