namespace VideoOS.RemoteClient.Plugin.CentralizedSearch
{
    /// <summary>
    /// The orders the search results can be shown in. The results view offers Relevance, BeginningTime, EndTime, Source
    /// and Title; the search view model and the order converter also name the start and trigger time orders.
    /// </summary>
    public enum SearchOrderResultsByEnum
    {
        Relevance,
        BeginningTime,
        EndTime,
        Source,
        Title,
        OldestFirst,
        NewestFirst,
        OldestStartTime,
        NewestStartTime,
        TriggerTimeAscending,
        TriggerTimeDescending,
        OldestTriggerTime,
        NewestTriggerTime
    }
}
