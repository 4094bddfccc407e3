/*
 * Lists the outcomes a database check can report, from login and server lookup failures to SQL
 * service restarts, update failures and unsupported SQL Server versions.
 */
using System.Data.SqlClient;

namespace VideoOS.Installer.UI.Framework
{
    public enum DataBaseErrorString
    {
        LoginError,
        ServerNotFound,
        DatabaseNotFound,
        ImpossibleOverwrite,
        UnknownError,
        LoginDoesNotHaveSysAdmin,
        Empty,
        NeedRestartService,
        CannotStartService,
        DbupdateExceprion,
        DbupdateFailed,
        DotNetRequired,
        SQLServiceRestartTimeout,
        DatabaseExists,
        SQLServerNotSupported
    }
}
