namespace VideoOS.Event.Server.TrayController.Service
{
    /// <summary>
    /// The event server's status as the tray shows it. Indeterminate, the first value, is also the
    /// status that the tray starts with (its first icon).
    /// </summary>
    internal enum ServiceStatus
    {
        Indeterminate,
        Running,
        Starting,
        Stopping,
        Stopped
    }
}
