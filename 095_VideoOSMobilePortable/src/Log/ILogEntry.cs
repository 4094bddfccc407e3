namespace VideoOS.Mobile.Portable.Log
{
    /// <summary>
    /// An entry queued in BaseLogger: its level decides whether it is written, GetLogEntry gives
    /// the line.
    /// </summary>
    public interface ILogEntry
    {
        LogContent LogLevel { get; }

        string GetLogEntry();
    }
}
