/*
 * Holds a settable session token and the session's command service.
 */
namespace VideoOS.EventServer.Common.Infrastructure
{
    using VideoOS.Common.CommandApi;

    public interface IServerSessionInfo
    {
        string Token { get; set; }

        CommandService CommandService { get; }
    }
}
