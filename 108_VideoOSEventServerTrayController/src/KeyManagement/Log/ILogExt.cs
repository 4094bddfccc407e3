using VideoOS.Diagnostics.Logging;

namespace VideoOS.Event.Server.TrayController.KeyManagement.Log
{
    /// <summary>
    /// A log that also tells the file it writes to, so that a message can point the user at it.
    /// </summary>
    public interface ILogExt : ILog
    {
        string LogFilePath { get; }
    }

    /// <summary>
    /// Hands out the tray controller's log.
    /// </summary>
    internal interface ILogExtProvider
    {
        ILogExt Logger { get; }
    }
}
