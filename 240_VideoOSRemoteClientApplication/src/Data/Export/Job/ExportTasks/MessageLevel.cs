namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Higher values mean more severe messages, so levels can be compared by number.
    /// </summary>
    public enum MessageLevel
    {
        Info = 1,
        ImportantInfo = 4,
        Error = 10
    }
}
