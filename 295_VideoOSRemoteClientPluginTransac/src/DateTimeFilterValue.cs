namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Current date range selection
    /// </summary>
    public enum DateTimeFilterValue
    {
        ///<summary>Today </summary>
        Today = 0,
        /// <summary>Last 7 days </summary>
        Weekly = 1,
        /// <summary>No date filter, show all transactions </summary>
        All = 2,
        /// <summary>Custom from/to selection </summary>
        Custom = 3
    }
}
