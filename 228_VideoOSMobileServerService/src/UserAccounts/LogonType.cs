/*
 * Logon kinds numbered 2 to 5 (Interactive to Service), then 7 to 9 (Unlock to NewCredentials).
 */
using System.Runtime.ConstrainedExecution;

namespace VideoOS.Mobile.Server.Service.UserAccounts
{
    public enum LogonType
    {
        Interactive = 2,
        Network,
        Batch,
        Service,
        Unlock = 7,
        NetworkCleartText,
        NewCredentials
    }
}
