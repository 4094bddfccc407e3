namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// The state of a smart search operation that its panel shows.
    /// </summary>
    public enum SmartSearchOperationStatus
    {
        UnspecifiedServerError,
        SearchInProgress,
        ConnectionFailedError,
        SearchResultReady,
        SearchDatabaseEndReached,
        SearchDatabaseStartReached,
        SearchCanceledServerError
    }
}
