namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Higher values mean more severe messages, so levels can be compared by number.
    /// </summary>
    public enum MessageLevel
    {
        Info = 1,
        ImportantInfo = 4,
        // The newer export tasks' level between important info and error (their merged-video exports report it); this build's own value.
        Warning = 7,
        Error = 10
    }
}
