/*
 * Four outcomes, one encoded digit. Only Success grades as success.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public enum SetSqlServerStatus
    {
        Success,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
    }
}
