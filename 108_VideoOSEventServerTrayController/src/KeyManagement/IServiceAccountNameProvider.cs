using VideoOS.Diagnostics.Logging;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    /// <summary>
    /// The account that the server's services run as, which the stored password must be readable by.
    /// </summary>
    internal interface IServiceAccountNameProvider
    {
        string GetAccountName(ILog logger);
    }
}
