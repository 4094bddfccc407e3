namespace VideoOS.RemoteClient.Application.Managers.AuditLog
{
    /// <summary>
    /// The level of an audit log entry; written to the log server by its display text (<see cref="LogLevelExtensions"/>).
    /// </summary>
    public enum LogLevel
    {
        Info,
        Error
    }
}
