namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// The progress of an export as its State reports it (and the clients read it): below Active it failed,
    /// from Active to Completed it is queued or in progress, ProcessingSucceeded (101) means ready.
    /// </summary>
    public enum ServerState
    {
        InvalidRequest = -1,
        Active = 0,
        Completed = 100,
        ProcessingSucceeded = 101
    }
}
