namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Used for representing app pool state 
    /// </summary>
    public enum AppPoolState
    {
        /// <summary>
        /// Only the first four states map to a real pool state; Unknown is the fallback when none
        /// applies.
        /// </summary>
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }
}
